/*
 * Adds a recovery time calculator page to a Word report: a numbered heading, a centered intro line
 * and a two-column layout with the BDR survey answers on the left and computed results on the
 * right. Answers are read as text from the BDR needs survey by topic id. The amount of critical
 * data is derived from the used disk space of servers answered YES in the critical systems survey,
 * leaving out excluded drives. These values go through one Calculate call, whose downtime, cost
 * and objective-met results fill the right-hand table. Both inner tables are nested in a single
 * row of an outer full-width table, which is added to the document body last.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Appends the page at the document's current end, so it lands wherever the caller is in
        /// the report. num becomes the heading's number prefix, e.g. 5 gives "5 - Recovery Time
        /// Calculator" with the default text. isQuick is only passed on to the excluded-drive
        /// lookup, and theme only supplies the currency symbol placed before money values.
        /// </summary>
        static void RecoveryTimeCalculator(WordDocument doc, AssessmentData ad, List<Survey.Model.Survey> surveys, bool isQuick, ReportTheme theme, int num)
        {
            Survey.Model.Survey bdrNeedsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_BDRNEEDS);
            // The critical systems survey is read directly in the loop below, outside any try, so
            // this lookup must yield a survey for the page to build.
            Survey.Model.Survey bdrCriticalSystemsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_CRITICALSYSTEMS);

            // The page break and heading start the section on a new page, and the empty paragraphs
            // space out the centered intro line.
            OfficeWordAPIUtil.AddPageBreakH1(doc, num.ToString() + " - " + IL8N.IL8NHelper._getstring(category, "S13", "Recovery Time Calculator"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S47", "This calculator helps evaluate if your recovery time and recovery point objectives are being met."), HorizontalAlignmentType.Center, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Each answer is kept as the selected choice text and shown verbatim in the tables;
            // the same strings are passed unchanged to Calculate.
            string recoveryTime = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "RECOVERY_TIME");
            string recoveryPoint = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "RECOVERY_POINT");
            string backupFrequency = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "BACKUP_FREQUENCY");
            string recoveryInitiationTime = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "RECOVERY_INITIATION");
            string recoveryLocation = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "DATA_LOCATION");
            string employeesAffected = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "EMPLOYEES_AFFECTED");
            string averageWage = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "AVERAGE_WAGE");
            string overheadCost = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "OVERHEAD_COST");
            string revenueGenerated = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "REVENUE_GENERATED");

            // Running sum of used space across critical, non-excluded disks; it stays 0 when no
            // server is answered YES or none matches an active computer.
            decimal criticalDataAmount = 0;

            // Entries are matched against "computerId|drive" strings built below, so both sides
            // must use the same format.
            List<string> excludeDriveLetters = DiskSpaceCalculator.GetExcludedDrives(surveys, isQuick);
            // Ids of servers flagged critical, kept free of duplicates so each server's disks are
            // counted once even if several topics name it.
            List<int> criticalServers = new List<int>();
            foreach (var category in bdrCriticalSystemsSurvey.Categories)
            {
                foreach (var topic in category.Topics)
                {
                    try
                    {
                        // A topic counts only when its answer equals YES in any letter case and it
                        // carries at least one tag; the first tag holds the server id, e.g. tag
                        // "17" adds server 17.
                        if (topic.Response.ToUpper() == "YES" && topic.Tags.Count > 0)
                        {
                            int serverid = Convert.ToInt32(topic.Tags[0]);
                            if (!criticalServers.Contains(serverid))
                            {
                                criticalServers.Add(serverid);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(e);
                    }

                }
            }

            // Only active computers with disk and base data loaded are considered; a critical id
            // with no matching active computer adds nothing to the total.
            List<Computer> computers = ad.GetActiveComputers(AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.Base);
            foreach (Computer computer in computers)
            {
                if (criticalServers.Contains(computer.Id))
                {
                    foreach (var disk in computer.Disks)
                    {
                        // The key has the same shape as the excluded list, e.g. computer 42 with
                        // drive value D gives "42|D"; a match skips that drive entirely.
                        string comboId = computer.Id.ToString() + "|" + disk.Drive;
                        if (excludeDriveLetters.Contains(comboId))
                        {
                            continue;
                        }
                        try
                        {
                            //adding used space for drive to total size of critical data
                            decimal available = Convert.ToDecimal(disk.Avail);
                            decimal diskTotal = Convert.ToDecimal(disk.Total);
                            // Used space is total minus available, e.g. Total 500 and Avail 120
                            // add 380. A value that cannot be converted is logged and that disk is
                            // left out of the sum.
                            criticalDataAmount += diskTotal - available;
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }
                }
            }
            decimal bandwidth = 0;
            ad.GetNdtServer();
            string uploadDetail = ad.uploadSpeed;
            string[] speedInfo = uploadDetail.Split(' ');
            if (speedInfo.Count() > 1)
            {
                try
                {
                    string amount = speedInfo[0];
                    string units = speedInfo[1];
                    decimal ula = Convert.ToDecimal(amount);
                    if (units.ToUpper().Contains("M"))
                    {
                        bandwidth = ula * 1024;
                    }
                    else if (units.ToUpper().Contains("G"))
                    {
                        bandwidth = ula * 1024 * 1024;
                    }
                    else if (units.ToUpper().Contains("K"))
                    {
                        bandwidth = ula;
                    }
                }
                catch (Exception)
                {

                }
            }
            //Calculate estimated downtime
            RecoveryTimeCalculator rc = new RecoveryTimeCalculator();
            // Runs once with all answers and the computed data amount. Every rc result read
            // further down (downtime, hourly and total cost, RTO and RPO met flags) depends on
            // this call coming first.
            rc.Calculate(recoveryTime, recoveryPoint, criticalDataAmount, backupFrequency, recoveryInitiationTime, recoveryLocation, employeesAffected,
                    averageWage, overheadCost, revenueGenerated);
            //build page content
            Table reportTable = ReportModernUtil.BasicTableReportModernization();
            reportTable.Width = new Width(TableWidthUnit.Percentage, 100);
            // Left-hand table of survey answers; section headers span both columns, while answer
            // rows use the 60/40 split below.
            Table dataTable = ReportModernUtil.BasicTableReportModernization();
            int[] columnRatios = { 60, 40 };
            // One two-slot buffer is refilled before every row call: slot 0 holds the question or
            // label, slot 1 the answer.
            Paragraph[] rowContents = new Paragraph[2];
            //RTO Row
            Row objectives = new Row();
            // GridSpan 2 lets the section title cover both the question and the answer column.
            Cell objectivesHeader = new Cell() { GridSpan = 2};
            objectivesHeader.Content.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S48", "Recovery Objectives"), HorizontalAlignmentType.Center));
            objectives.Content.Add(objectivesHeader);
            ReportModernUtil.AddHeaderRowToTableReportModernization(dataTable, objectives);

            Paragraph rtoHead = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S49", "Recovery Time Objective"), HorizontalAlignmentType.Center);
            Paragraph rtoQuestion = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S50", "How much time can your business go without accessing its critical systems/servers?"), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.ChangeParagraphFontSize(rtoQuestion, 16);
            // The RTO answer is followed by the localized hour suffix, e.g. "4 hr.".
            Paragraph rto = OfficeWordAPIUtil.CreateParagraph(recoveryTime + " " + IL8N.IL8NHelper._getstring(category, "S58", "hr."), HorizontalAlignmentType.Center);
            rowContents[0] = rtoHead;
            rowContents[1] = rto;
            Row rtoRow = ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);
            // The longer question goes under the RTO label by adding it to the first cell only;
            // break keeps it out of the answer cell.
            foreach (var item in rtoRow.Content)
            {
                if (item is Cell)
                {
                    ((Cell)item).Content.Add(rtoQuestion);
                    break;
                }
            }

            //RPO Row
            Paragraph rpoHead = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S51", "Recovery Point Objective"), HorizontalAlignmentType.Center);
            Paragraph rpoQuestion = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S52", "How much production time on those servers are you willing to lose?"), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.ChangeParagraphFontSize(rpoQuestion, 16);
            // Same layout as the RTO row: the label with the question appended in the first cell,
            // and the answer with an hour suffix in the second.
            Paragraph rpo = OfficeWordAPIUtil.CreateParagraph(recoveryPoint + " " + IL8N.IL8NHelper._getstring(category, "S58", "hr."), HorizontalAlignmentType.Center);
            rowContents[0] = rpoHead;
            rowContents[1] = rpo;
            Row rpoRow = ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);
            // Only the first cell of the RPO row receives the question, as with the RTO row.
            foreach (var item in rpoRow.Content)
            {
                if (item is Cell)
                {
                    ((Cell)item).Content.Add(rpoQuestion);
                    break;
                }
            }


            //HEADING
            Row recoveryHeading = new Row();
            Cell recoveryProcess = new Cell() { GridSpan = 2};
            recoveryProcess.Content.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S53", "Recovery Process"), HorizontalAlignmentType.Center));
            recoveryHeading.Content.Add(recoveryProcess);
            // Second section header, again spanning both columns.
            ReportModernUtil.AddHeaderRowToTableReportModernization(dataTable, recoveryHeading);


            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S54", "How much data is on your critical business systems?"));
            // Rounded to two decimals for this table, e.g. 123.456 becomes 123.46; the results
            // table further down prints the unrounded sum.
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(Math.Round(criticalDataAmount, 2).ToString() + " GB");
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S55", "How often do you currently backup these systems?"));
            // The answer is built from pieces, e.g. "Every 24 hours" with the default strings.
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S56", "Every") + " " + backupFrequency + " " + IL8N.IL8NHelper._getstring(category, "S51", "hours"));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S57", "How long does it take to initiate your recovery process?"));
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(recoveryInitiationTime + " " + IL8N.IL8NHelper._getstring(category, "S58", "hr."));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S59", "Are you recovering data from a local network or the cloud?"));
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(recoveryLocation);
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            Row downtimeHeader = new Row();
            Cell dtcHeader = new Cell() { GridSpan = 2 };
            dtcHeader.Content.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S60", "Downtime Costs"), HorizontalAlignmentType.Center));
            downtimeHeader.Content.Add(dtcHeader);
            // Third section header, introducing the cost inputs.
            ReportModernUtil.AddHeaderRowToTableReportModernization(dataTable, downtimeHeader);


            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S61", "How many employees would be affected if the critical systems failed?"));
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(employeesAffected + " " + IL8N.IL8NHelper._getstring(category, "S62", "employees"));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S63", "How many employees would be affected if the critical systems failed?"));
            // Money answers get theme's currency symbol in front and a per-hour suffix, e.g.
            // "$25/hr." when the symbol is $.
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(theme.CurrencySymbol + averageWage + "/" + IL8N.IL8NHelper._getstring(category, "S58", "hr."));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S65", "What is the overhead cost of these employees?"));
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(theme.CurrencySymbol + overheadCost + "/" + IL8N.IL8NHelper._getstring(category, "S58", "hr."));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);

            rowContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S66", "What is the revenue generated per hour of these employees?"));
            rowContents[1] = OfficeWordAPIUtil.CreateParagraph(theme.CurrencySymbol + revenueGenerated + "/" + IL8N.IL8NHelper._getstring(category, "S58", "hr."));
            ReportModernUtil.CreateRowReportModernization(rowContents, columnRatios, dataTable);



            // The right-hand results table has one column; each row holds a single cell.
            Table resultsTable = ReportModernUtil.BasicTableReportModernization();
            //HEADINGS
            Row headerRow = new Row();
            // The title row gets a fixed height, so it keeps that size whatever its content.
            headerRow.Height = new RowHeight(HeightRule.Exact, 500);
            Cell results_Header = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S67", "RESULTS"), HorizontalAlignmentType.Center, true, false, false, 100, "");
            headerRow.Add(results_Header);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, headerRow);
            //RECOVERY PROCESS
            Row rp_1Row = new Row();
            Cell recoveryProcessHeader = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S68", "RECOVERY PROCESS"), HorizontalAlignmentType.Center, true, false, false, 100, "");
            rp_1Row.Add(recoveryProcessHeader);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_1Row);

            Row rp_2Row = new Row();
            // Shows the same critical data sum that was fed to Calculate, with " GB" appended.
            Cell rp_2c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S69", "CRITICAL SYSTEM DATA") + ": " + criticalDataAmount.ToString() + " GB", HorizontalAlignmentType.Center);
            rp_2Row.Add(rp_2c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_2Row);

            Row rp_3 = new Row();
            Cell rp_3c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S70", "TIME BETWEEN BACKUPS") + ": " + backupFrequency + " " + IL8N.IL8NHelper._getstring(category, "S71", "HOURS"), HorizontalAlignmentType.Center);
            rp_3.Add(rp_3c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_3);

            Row rp_4 = new Row();
            Cell rp_4c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S72", "RECOVERY PROCESS START") + ": " + recoveryInitiationTime + " " + IL8N.IL8NHelper._getstring(category, "S71", "HOURS"), HorizontalAlignmentType.Center);
            rp_4.Add(rp_4c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_4);

            Row rp_5 = new Row();
            // Only the days, hours and minutes parts of the estimate are printed, e.g. 1 day 6
            // hours 30 minutes gives "1 DAYS 6 HOURS 30 MINUTES"; any seconds are dropped.
            Cell rp_5c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S73", "ESTIMATE DOWNTIME") + ": " + rc.DowntimeEstimate.Days.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S74", "DAYS")
                + " " + rc.DowntimeEstimate.Hours.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S71", "HOURS")
                + " " + rc.DowntimeEstimate.Minutes.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S75", "MINUTES"), HorizontalAlignmentType.Center);
            rp_5.Add(rp_5c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_5);

            Row rp_1r = new Row();
            // A blank one-cell row separates the recovery process block from the downtime cost
            // block.
            Cell emptyRow = OfficeWordAPIUtil.CreateCell("");
            rp_1r.Add(emptyRow);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_1r);


            //DOWNTIME COST
            Row rp_6 = new Row();
            // Reuses the S60 header text from the left table, upper-cased to match the other
            // results headings.
            Cell downtimeHeader1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S60", "Downtime Costs").ToUpper(), HorizontalAlignmentType.Center, true, false, false, 100, "");
            rp_6.Add(downtimeHeader1);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_6);

            Row rp_7 = new Row();
            // The cost rows repeat the raw survey answers, with the currency symbol and "/HR"
            // added to money values.
            Cell rp_7c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S76", "EMPLOYEES AFFECTED") + ": " + employeesAffected, HorizontalAlignmentType.Center);
            rp_7.Add(rp_7c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_7);

            Row rp_8 = new Row();
            Cell rp_8c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S77", "AVERAGE WAGE") + ": " + theme.CurrencySymbol + averageWage + "/" + IL8N.IL8NHelper._getstring(category, "S78", "HR"), HorizontalAlignmentType.Center);
            rp_8.Add(rp_8c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_8);

            Row rp_9 = new Row();
            Cell rp_9c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S79", "OVERHEAD COSTS") + ": " + theme.CurrencySymbol + overheadCost + "/" + IL8N.IL8NHelper._getstring(category, "S78", "HR"), HorizontalAlignmentType.Center);
            rp_9.Add(rp_9c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_9);

            Row rp_10 = new Row();
            Cell rp_10c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S80", "REVENUE LOST") + ": " + theme.CurrencySymbol + revenueGenerated + "/" + IL8N.IL8NHelper._getstring(category, "S78", "HR"), HorizontalAlignmentType.Center);
            rp_10.Add(rp_10c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_10);

            Row rp_11 = new Row();
            // TotalCostPerHour comes from the calculator and is printed with its default ToString,
            // not with the grouped format used for the total below.
            Cell rp_11c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S81", "TOTAL COST") + ": " + theme.CurrencySymbol + rc.TotalCostPerHour.ToString() + "/" + IL8N.IL8NHelper._getstring(category, "S78", "HR"), HorizontalAlignmentType.Center);
            rp_11.Add(rp_11c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_11);

            Row emptyRow2 = new Row();
            Cell emptyRowCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 100, "");
            emptyRow2.Add(emptyRowCell);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, emptyRow2);

            Row rp_12 = new Row();
            Cell rp_12c = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S82", "TOTAL COST TO BUSINESS"), HorizontalAlignmentType.Center, true, false, false, 100, "");
            rp_12.Add(rp_12c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_12);

            Row rp_13 = new Row();
            // The n2 format adds group separators and two decimals following the current culture,
            // e.g. 12345.6 prints as 12,345.60 under an English culture.
            Cell rp_13c = OfficeWordAPIUtil.CreateCell(theme.CurrencySymbol + String.Format("{0:n2}", rc.TotalCost), HorizontalAlignmentType.Center);
            rp_13.Add(rp_13c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_13);

            Row emptyRow3 = new Row();
            Cell emptyRowCell3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 100, "");
            emptyRow3.Add(emptyRowCell3);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, emptyRow3);

            Row rp_14 = new Row();
            // The label paragraph gets the MET or NOT MET word appended as a separate bold run, so
            // that word can be styled apart from the label.
            Paragraph rtolabel = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S83", "RECOVERY TIME OBJECTIVE") + " ", HorizontalAlignmentType.Center,true);
            string met = rc.RecoveryTimeObjectiveMet ? IL8N.IL8NHelper._getstring(category, "S84", "MET") : IL8N.IL8NHelper._getstring(category, "S85", "NOT MET");
            Run rtoresultrun = OfficeWordAPIUtil.CreateRun(met, true);
            rtolabel.Add(rtoresultrun);
            Cell rp_14c = OfficeWordAPIUtil.CreateCell(rtolabel, 100);
            rp_14.Add(rp_14c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_14);
            // Styling of the result word is applied to the finished cell. It is keyed by the
            // word's text and by whether the objective was met.
            OfficeWordAPIUtil.ChangeWordColor(rp_14c, met, rc.RecoveryTimeObjectiveMet);


            Row rp_15 = new Row();
            Paragraph rpolabel = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S86", "RECOVERY POINT OBJECTIVE") + " ", HorizontalAlignmentType.Center, true);
            // Same pattern for the RPO line, driven by the second met flag.
            string met2 = rc.RecoveryPointObjectiveMet ? IL8N.IL8NHelper._getstring(category, "S84", "MET") : IL8N.IL8NHelper._getstring(category, "S85", "NOT MET");
            Run rporesultrun = OfficeWordAPIUtil.CreateRun(met2, true);
            rpolabel.Add(rporesultrun);
            Cell rp_15c = OfficeWordAPIUtil.CreateCell(rpolabel, 100);
            rp_15.Add(rp_15c);
            ReportModernUtil.AddRowToTableReportModernization(resultsTable, rp_15);
            // As with the RTO line, the result word's styling is applied after the row has been
            // added to the table.
            OfficeWordAPIUtil.ChangeWordColor(rp_15c, met2, rc.RecoveryPointObjectiveMet);

            Row masterRow = new Row(); //create container
            // The three widths add up to 100 percent: 50 for the answers, 8 as a gap and 42 for
            // the results.
            Cell surveyDataCell = new Cell() { Width = new Width(TableWidthUnit.Percentage, 50) };
            Cell emptyCell = new Cell() { Width = new Width(TableWidthUnit.Percentage, 8) };
            Cell insightsCell = new Cell() { Width = new Width(TableWidthUnit.Percentage, 42) };
            surveyDataCell.Content.Add(dataTable);
            // A Word table cell must contain a paragraph, so the gap cell gets one holding a
            // single space.
            emptyCell.Content.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
            // The results table fills its 42 percent cell.
            resultsTable.Width = new Width(TableWidthUnit.Percentage, 100);
            insightsCell.Content.Add(resultsTable);


            masterRow.Content.Add(surveyDataCell);
            masterRow.Content.Add(emptyCell);
            masterRow.Content.Add(insightsCell);
            // Nesting both tables in one outer row places them side by side instead of one after
            // another.
            ReportModernUtil.AddRowToTableReportModernization(reportTable, masterRow);



            // Nothing is written to the body between the intro paragraphs and this table, so the
            // whole layout follows them directly.
            doc.Body.Add(reportTable);
        }
    }
}
