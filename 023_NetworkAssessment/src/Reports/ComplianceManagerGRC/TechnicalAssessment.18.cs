/*
 * Builds two parts of a Word assessment report: a table of NDT speed-test results and a pair of
 * active and inactive user tables for one domain. AddSpeedtestTable picks a four-column or
 * five-column layout depending on data.HasNewNDT7SpeedTestFormat(). It adds a header row, then one
 * row per Ndt entry, colouring the download and upload values that match the stored highest and
 * lowest speeds. It then sizes the table text and adds the table to assessmentDoc through the page
 * chunk manager. AddUsersActiveInactiveTables sorts a domain's users into two lists, passes both
 * to the service-account helper, and renders each list with AddUsersTableForDomain, with an empty
 * paragraph between them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public partial class TechnicalAssessment {

        /// <summary>
        /// Renders ndtList as one table in assessmentDoc, keeping entries in list order.
        /// Highlighting relies on data.downloadSpeed, downloadSpeedMin, uploadSpeed and
        /// uploadSpeedMin holding strings that exactly equal one entry's value, because each
        /// comparison is an ordinal string match rather than a numeric one.
        /// </summary>
        public static void AddSpeedtestTable(ref WordDocument assessmentDoc, AssessmentData data, List<Ndt> ndtList,
                                                NetworkAssessment.Util.PageChunkManager pcm) {
            // Paired with the "End" trace at the bottom, so the profiler measures the whole table
            // build.
            Profiler.Trace("Start");
            // The NDT7 layout drops the slowest-link column; everything else in the two branches
            // matches, so a change to one branch usually needs the same change in the other.
            if (data.HasNewNDT7SpeedTestFormat()) {
                // Ndt Server, Location, Download, Upload
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // One width per header, in the same order; the four values sum to 100, as do the
                // five in the other layout (20+30+10+10+30).
                int[] widths = new int[] { 40, 30, 15, 15 };
                Paragraph[] headers = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S437", "NDT Server"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S369", "Location"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S438", "Download"), HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S439", "Upload"), HorizontalAlignmentType.Center, true, false, false),
                };
                // The header row is created before any data row, so it always comes first even
                // when ndtList is empty; an empty list yields a header-only table.
                ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
                int num = 1;
                // Each entry gets its own try block, so an exception in one entry is logged and
                // the loop moves on to the next entry instead of abandoning the table.
                foreach (var user in ndtList) {
                    try {
                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell server = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell location = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell download = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell upload = new Independentsoft.Office.Word.Tables.Cell();
                        row.Add(server);
                        row.Add(location);
                        row.Add(download);
                        row.Add(upload);
                        // The row is attached to the table before its cells get content; if
                        // filling the cells then throws, that row stays in the table with whatever
                        // was added so far.
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                        // An empty download string marks an entry with no measurement; its speed
                        // cells get empty centred paragraphs so the row still has one paragraph
                        // per cell. A null download is not caught here and falls through to the
                        // else branch.
                        if (user.download == "") {
                            server.Add(OfficeWordAPIUtil.CreateParagraph(user.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(user.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            download.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            upload.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        } else {
                            server.Add(OfficeWordAPIUtil.CreateParagraph(user.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(user.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                            // Download
                            if (user.download == data.downloadSpeed) {
                                // Highest value, make it green
                                var download_text = user.download.Trim();
                                // The coloured run goes into a bare Paragraph, so it does not get
                                // the centre alignment and "tabletext" style that the plain branch
                                // passes to CreateParagraph.
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(download_text, false, false, false, "green");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                download.Add(downloadIcePar);
                            } else if (user.download == data.downloadSpeedMin) {
                                // Lowest value, make it red
                                var download_text = user.download.Trim();
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(download_text, false, false, false, "red");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                download.Add(downloadIcePar);
                            } else {
                                // Any value that matches neither extreme is written as plain
                                // centred table text.
                                download.Add(OfficeWordAPIUtil.CreateParagraph(user.download, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }

                            // Upload
                            if (user.upload == data.uploadSpeed) {
                                // Highest value, make it green
                                var upload_text = user.upload.Trim();
                                // Upload mirrors the download logic, but the run is built from
                                // user.upload as stored, untrimmed.
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(user.upload, false, false, false, "green");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                upload.Add(downloadIcePar);
                            } else if (user.upload == data.uploadSpeedMin) {
                                // Lowest value, make it red
                                var upload_text = user.upload.Trim();
                                // Red marks the entry equal to data.uploadSpeedMin; as with
                                // download, green is checked first and wins a tie.
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(user.upload, false, false, false, "red");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                upload.Add(downloadIcePar);
                            } else {
                                upload.Add(OfficeWordAPIUtil.CreateParagraph(user.upload, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                        }
                        num++;

                    } catch (Exception e) {
                        // The full exception text, including its stack trace via ToString, goes to
                        // the report log; nothing is rethrown, so the report still completes.
                        ReportLogger.Log("Error adding ndt: " + e);
                    }
                }
                // Text sizing is applied once to the finished table, after all rows exist, so it
                // covers the header and every data row.
                OfficeWordAPIUtil.TableTextSize(table);
                // The table is added to the document only after it is complete; pcm decides how it
                // is placed within the document's page chunks.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            } 
            else {

                // Ndt Server, Location, Download, Upload, Slowest Link
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // Five widths for the five headers below; the slowest-link column takes as much
                // space as the location column.
                int[] widths = new int[] { 20, 30, 10, 10, 30 };
                Paragraph[] headers = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S437", "NDT Server"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S369", "Location"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S438", "Download"), HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S439", "Upload"), HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S440", "Slowest Link in End-to-End Path"), HorizontalAlignmentType.Right, true, false, false),
                };
                // Same header call as the NDT7 branch, now with five headers and widths that must
                // stay the same length.
                ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
                int num = 1;
                foreach (var user in ndtList) {
                    try {
                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell server = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell location = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell download = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell upload = new Independentsoft.Office.Word.Tables.Cell();
                        Independentsoft.Office.Word.Tables.Cell slowestLink = new Independentsoft.Office.Word.Tables.Cell();
                        row.Add(server);
                        row.Add(location);
                        row.Add(download);
                        row.Add(upload);
                        row.Add(slowestLink);
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                        // Same empty-download test as above; here it also decides whether the
                        // slowest-link cell gets the offline notice or the entry's measured value.
                        if (user.download == "") {
                            server.Add(OfficeWordAPIUtil.CreateParagraph(user.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(user.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            download.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            upload.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            // A localized message keyed "S441", with the English text as fallback,
                            // stands in for the missing path data, right-aligned like its header.
                            slowestLink.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(TechnicalAssessment.category, "S441", "NDT server offline at time of run."), HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        } else {
                            server.Add(OfficeWordAPIUtil.CreateParagraph(user.server, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            location.Add(OfficeWordAPIUtil.CreateParagraph(user.location, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                            // Download
                            if (user.download == data.downloadSpeed) {
                                // Highest value, make it green
                                var download_text = user.download.Trim();
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(download_text, false, false, false, "green");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                download.Add(downloadIcePar);
                            } else if (user.download == data.downloadSpeedMin) {
                                // Lowest value, make it red
                                var download_text = user.download.Trim();
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(download_text, false, false, false, "red");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                download.Add(downloadIcePar);
                            } else {
                                download.Add(OfficeWordAPIUtil.CreateParagraph(user.download, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }

                            // Upload
                            if (user.upload == data.uploadSpeed) {
                                // Highest value, make it green
                                var upload_text = user.upload.Trim();
                                // As in the NDT7 branch, the coloured upload run uses the
                                // untrimmed upload string.
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(user.upload, false, false, false, "green");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                upload.Add(downloadIcePar);
                            } else if (user.upload == data.uploadSpeedMin) {
                                // Lowest value, make it red
                                var upload_text = user.upload.Trim();
                                Run runIce = OfficeWordAPIUtil.CreateRunColor(user.upload, false, false, false, "red");
                                Paragraph downloadIcePar = new Paragraph();
                                downloadIcePar.Add(runIce);
                                upload.Add(downloadIcePar);
                            } else {
                                upload.Add(OfficeWordAPIUtil.CreateParagraph(user.upload, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            // Filled only for entries with a download value; offline entries got
                            // the notice text instead.
                            slowestLink.Add(OfficeWordAPIUtil.CreateParagraph(user.slowestLink, HorizontalAlignmentType.Right, false, false, false, "tabletext"));
                        }
                        num++;

                    } catch (Exception e) {
                        // Same per-entry logging as the NDT7 branch; the table is still added
                        // below even if every entry failed.
                        ReportLogger.Log("Error adding ndt: " + e);
                    }
                }
                OfficeWordAPIUtil.TableTextSize(table);
                // The same finishing steps as the NDT7 branch: size the text, then add the table
                // through pcm.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            }
            Profiler.Trace("End");
        }
    
        /// <summary>
        /// Writes two user tables for one domain, active first and inactive second.
        /// forServiceAccounts is passed to every step, so sorting, the service-account helper and
        /// rendering all work on the same kind of account.
        /// </summary>
        public static void AddUsersActiveInactiveTables(ref WordDocument assessmentDoc, AssessmentData data,
                                                        SqlDomain domain, bool forServiceAccounts, NetworkAssessment.Survey.Model.Survey userIdentificationWorksheet,
                                                        NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessment.Util.PageChunkManager pcm,
                                                        NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables) {
            Profiler.Trace("Start");
            List<NetworkAssessment.User> ACTIVE_users = new List<NetworkAssessment.User>();
            List<NetworkAssessment.User> INACTIVE_users = new List<NetworkAssessment.User>();
            // Both lists start empty and are filled by ref. data.runDate is passed as the
            // reference date for the split, so the result depends on when the assessment ran, not
            // on the current time.
            data.GetSortedUsersForDomain(domain.id, ref ACTIVE_users, ref INACTIVE_users, data.runDate, forServiceAccounts);

            // Add any to service accounts that are missing.
            NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(data, domain, ref ACTIVE_users, ref INACTIVE_users, forServiceAccounts, true);

            // The true argument marks this call as the active-users table; the call below passes
            // false for the inactive list.
            AddUsersTableForDomain(ref assessmentDoc, data, ACTIVE_users, domain, true, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);

            // A chunk-aware empty paragraph keeps the two tables apart and goes through pcm, like
            // the tables themselves.
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref assessmentDoc, pcm);

            // Rendered last, so the inactive table always follows the active one, with the same
            // worksheet, style and variables objects.
            AddUsersTableForDomain(ref assessmentDoc, data, INACTIVE_users, domain, false, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);
            // Closes the profiler span opened at the start of this method.
            Profiler.Trace("End");
        }
    }
}
