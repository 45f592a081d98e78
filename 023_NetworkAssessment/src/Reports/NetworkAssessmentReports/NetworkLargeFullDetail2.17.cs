/*
 * Builds three parts of a Word assessment report. The first is a one-cell internet access table
 * with latency times and a trace route. The second is a WHOIS table and an MX record table for
 * each external domain. The third is a two-column table of download and upload speeds with gauges.
 * The two table methods read SQLite rows through data.db, while the speed method parses
 * data.uploadSpeed and data.downloadSpeed. Each method draws the older thin black borders only
 * when ReportModernizationEnabled is off, sizes the table text, and passes the table to
 * AddTableMultiOrSingleCountingColumns with the shared PageChunkManager. The document is passed by
 * ref so the helpers can append to it.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using Borders = Independentsoft.Office.Word.Borders;
using Document = Independentsoft.Office.Word.Document;
using ListItem = Independentsoft.Office.Word.ListItem;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Reads only the first row of internetAccess and takes its columns by position: column 1
        /// is the Google time, column 2 the Yahoo time and column 3 the trace text. All of them go
        /// into a single cell of a one-column table under an "Internet Access" header.
        /// </summary>
        public static void AddInternetTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] header_columns2 = { 100 };
            Paragraph[] par2 = { CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"), HorizontalAlignmentType.Left, false, false, false) };
            ReportModernUtil.CreateHeaderRowReportModernization(par2, header_columns2, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

            DataTable internetInfo = new DataTable();
            // The query uses select *, so the positional reads below depend on the table's column
            // order.
            data.db.GetDataTable("select * from internetAccess", ref internetInfo);
            // With no rows the method returns before adding anything to the document, and the
            // header-only table built above is dropped.
            if (internetInfo.Rows.Count < 1) return;
            string googleTime = SQLiteDatabase.GetStringFromDataRow(internetInfo.Rows[0], 1);
            string yahooTime = SQLiteDatabase.GetStringFromDataRow(internetInfo.Rows[0], 2);
            string internetTrace = SQLiteDatabase.GetStringFromDataRow(internetInfo.Rows[0], 3);
            // If decoding throws, the exception is swallowed and the raw stored string is shown as
            // the trace.
            try
            {
                internetTrace = Utility.DecodeFrom64(internetTrace);
            }
            catch (Exception) { }

            Cell cell = new Cell();
            cell.Add(CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S187", "Latency Tests") + ": ", HorizontalAlignmentType.Left, true, true, false));
            cell.Add(CreateParagraph("      " + IL8NHelper._getstring("Full Detail Report", "S188", "Retrieval time for Google.com") + ": " + googleTime + " " + IL8NHelper._getstring("Full Detail Report", "S189", "ms"), HorizontalAlignmentType.Left, false, false, false));
            cell.Add(CreateParagraph("      " + IL8NHelper._getstring("Full Detail Report", "S190", "Retrieval time for Yahoo.com") + ": " + yahooTime + " " + IL8NHelper._getstring("Full Detail Report", "S189", "ms"), HorizontalAlignmentType.Left, false, false, false));
            // An empty paragraph separates the latency lines from the trace route heading.
            cell.Add(CreateParagraph("      ", HorizontalAlignmentType.Left, false, false, false));
            cell.Add(CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S191", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Left, true, true, false));
            // The if branch is empty on purpose, so the thin black cell borders are applied only
            // in the non-modernized layout.
            if (OfficeWordAPIUtil.ReportModernizationEnabled) { } else
            {
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.BasicBlackThinLines);
                cell.RightBorder = new RightBorder(StandardBorderStyle.BasicBlackThinLines);
            }
            // Each Run that GetRuns returns gets its own indented paragraph, so every piece of the
            // trace shows on its own line inside the cell.
            var runs = GetRuns(internetTrace);
            foreach(Run r in runs)
            {
                Paragraph runP = new Paragraph();
                // ParagraphIndentation returns the paragraph it works on, and that result is
                // assigned back before the run is added.
                runP = OfficeWordAPIUtil.ParagraphIndentation(runP, 1);
                runP.Add(r);
                cell.Add(runP);
            }

            Row row = new Row();
            row.Add(cell);
            // Unlike the WHOIS table below, this row is added through the modernization helper
            // rather than by Table.Add.
            ReportModernUtil.AddRowToTableReportModernization(table, row);
            OfficeWordAPIUtil.TableTextSize(table);

            if (OfficeWordAPIUtil.ReportModernizationEnabled) { } else
            {
                table.LeftBorder = new LeftBorder(StandardBorderStyle.BasicBlackThinLines);
            }

            // The page chunk manager decides how the finished table is placed in the document.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }

        /// <summary>
        /// Walks externalDomains ordered by domain, ignoring case. For each domain it writes a
        /// Heading 2 title, then a one-cell WHOIS table, then an MX record table. The MX table
        /// appears only when the row id parses as a number and mxRecords has rows for that id.
        /// </summary>
        public static void AddExternalDomainsTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // Clears after the first domain, so the extra separator paragraph goes before every
            // domain except the first.
            bool first = true;
            DataTable externalDomainsTable = new DataTable();
            data.db.GetDataTable("select id, domain, whois from externalDomains order by domain COLLATE NOCASE", ref externalDomainsTable);
            foreach (DataRow ex in externalDomainsTable.Rows)
            {
                string id = SQLiteDatabase.GetStringFromDataRow(ex, 0);
                string domain = SQLiteDatabase.GetStringFromDataRow(ex, 1);
                string whois = SQLiteDatabase.GetStringFromDataRow(ex, 2);
                // A WHOIS value that fails to decode is kept as stored instead of stopping the
                // report.
                try
                {
                    whois = Utility.DecodeFrom64(whois);
                }
                catch (Exception) { }

                if(!first) OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, false, true, false);
                first = false;
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                Independentsoft.Office.Word.Tables.Table whoisTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] header_columns = { 100 };
                Paragraph[] par = {CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S192", "WHOIS Record"), HorizontalAlignmentType.Left, true, false, false)};
                ReportModernUtil.CreateHeaderRowReportModernization(par, header_columns, "", whoisTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

                // In summary mode the WHOIS text is cut to its first 300 characters, which can
                // also cut off the markers searched for below.
                if(data.onlySummary && whois != null && whois.Length > 300)
                {
                    whois = whois.Substring(0, 300);
                }
                // Stays empty when whois is null, so the cell then gets whatever GetRuns makes of
                // an empty string.
                string whoisUpdated = string.Empty;
                if (whois != null)
                {
                    // When both markers are found after position 0, the text from "TERMS OF USE:"
                    // up to "Registrant:" is removed. For example, with TERMS OF USE: at index 40
                    // and Registrant: at 900, characters 0–39 are kept and the text resumes at
                    // 900. A marker at index 0 or a missing one leaves the text unchanged.
                    int retirestart = whois.IndexOf("TERMS OF USE:");
                    int registrantstart = whois.IndexOf("Registrant:");
                    whoisUpdated = whois;
                    if (retirestart > 0 && registrantstart > 0)
                    {
                        whoisUpdated = whois.Substring(0, retirestart) + whois.Substring(registrantstart);
                    }
                }

                Cell whoisCell = new Cell();              
                // Cell margins of 50 dxa, which are twentieths of a point, give 2.5 points of
                // padding on each side.
                whoisCell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
                whoisCell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
                whoisCell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
                whoisCell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
                var whoisParagraphs = GetRuns(whoisUpdated);           
                foreach (Run r in whoisParagraphs)
                {
                    // Each WHOIS run gets its own paragraph in the "tabletext" style, one line per
                    // run.
                    Paragraph runP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    runP.Add(r);
                    whoisCell.Add(runP);
                }

                if (OfficeWordAPIUtil.ReportModernizationEnabled) { } else
                {
                    whoisCell.RightBorder = new RightBorder(StandardBorderStyle.BasicBlackThinLines);
                    whoisCell.BottomBorder = new BottomBorder(StandardBorderStyle.BasicBlackThinLines);
                }

                Row whoisRow = new Row();
                whoisRow.Add(whoisCell);
                // This row is added directly with Table.Add instead of through
                // ReportModernUtil.AddRowToTableReportModernization.
                whoisTable.Add(whoisRow);

                if (OfficeWordAPIUtil.ReportModernizationEnabled) { } else
                {
                    whoisTable.LeftBorder = new LeftBorder(StandardBorderStyle.BasicBlackThinLines);
                }
                OfficeWordAPIUtil.TableTextSize(whoisTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, whoisTable);

                // This empty paragraph is written even when no MX section follows.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                long idValue;
                // If the id does not parse, the MX part is skipped and the loop goes on to the
                // next domain. The WHOIS table has already been added by this point.
                if (!long.TryParse(id, out idValue)) continue;
                DataTable mxTable = new DataTable();
                // Only the parsed long value is put into the query text, so the string id itself
                // never reaches the SQL.
                data.db.GetDataTable("select * from mxRecords where externalDomainId = " + idValue, ref mxTable);
                // With no MX records for this domain, no MX table or summary note is written.
                if (mxTable.Rows.Count < 1) continue;

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // In summary mode the note about the full report is printed above the MX table.
                if(data.onlySummary) OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S193", "Complete information available with Full Report."), HorizontalAlignmentType.Left, false, true, false);

                var mxrecordTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] header_columns_2 = { 50, 50 };
                Paragraph[] par2 = { CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S194", "MXMailServer (Preference)"), HorizontalAlignmentType.Left, true, false, false), CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S195", "TTL"), HorizontalAlignmentType.Left, true, false, false) };
                ReportModernUtil.CreateHeaderRowReportModernization(par2, header_columns_2, "", mxrecordTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

                // ComplianceHelper.GetMaxRows sets the row cap from the summary flag and the total
                // count, and the loop below stops once that many rows are in.
                int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, mxTable.Rows.Count);
                int rowsAdded = 0;
                foreach (DataRow mx in mxTable.Rows)
                {
                    if (rowsAdded >= maxRows) break;
                    // Columns 2, 3 and 4 of the select * result are read as server, preference and
                    // TTL. The server and preference are combined as "server (preference)".
                    string server = SQLiteDatabase.GetStringFromDataRow(mx, 2);
                    string mxPreference = SQLiteDatabase.GetStringFromDataRow(mx, 3);
                    string ttl = SQLiteDatabase.GetStringFromDataRow(mx, 4);
                    Paragraph[] mxRow = {
                            CreateParagraph(server + " (" + mxPreference + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"),
                            CreateParagraph(ttl, HorizontalAlignmentType.Left, false, false, false, "tabletext")
                    };
                    ReportModernUtil.CreateRowReportModernization(mxRow, header_columns_2, mxrecordTable);
                    rowsAdded++;
                }

                OfficeWordAPIUtil.TableTextSize(mxrecordTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, mxrecordTable);

                // Both braces belong to the if, so the extra-records line is written only in
                // summary mode, once per domain.
                if (data.onlySummary)
                    {
                        // Counts the records left out. For example, 12 records with a cap of 5
                        // gives "7 additional MX Record", followed by the HasS suffix. The line is
                        // printed whenever summary mode is on, even when the count works out to
                        // zero.
                        int addtl = mxTable.Rows.Count - maxRows;
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, addtl.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S196", "additional MX Record") + ComplianceHelper.HasS(addtl) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
                    }
                
            }
        }

        /// <summary>
        /// Turns the stored "value unit" speed strings into Mbps figures. It then builds a
        /// two-column table whose first row holds the download and upload labels and whose second
        /// row holds a gauge for each.
        /// </summary>
        public static void AddSpeedtestGauges(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // float.Parse throws if the first space-separated token is not a number, and nothing
            // in this method catches that.
            string[] uploadSpeed = data.uploadSpeed.Split(' ');
            float upload = float.Parse(uploadSpeed[0]);
            string unitU = "mbps";
            // If there is no unit token, the index error is caught and the unit stays "mbps". For
            // "2500 kbps", upload becomes 2.5 and the unit becomes "Mbps".
            try
            {
                unitU = uploadSpeed[1];
                if (unitU.ToLower().StartsWith("kb"))
                {
                    // convert upload to mbps
                    upload = (upload / 1000);
                    unitU = "Mbps";
                }
            }
            catch (Exception) { }
            // Download is parsed the same way as upload, with the same kb-to-Mbps conversion and
            // the same fallback.
            string[] downloadSpeed = data.downloadSpeed.Split(' ');
            float download = float.Parse(downloadSpeed[0]);
            string unitD = "mbps";
            try
            {
                unitD = downloadSpeed[1];
                if (unitD.ToLower().StartsWith("kb"))
                {
                    // convert download to mbps
                    download = (download / 1000);
                    unitD = "Mbps";
                }
            }
            catch (Exception) { }

            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] header_columns2 = { 50, 50 };
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);

            Paragraph UploadPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            Run UploadLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S435", "Upload Speed") + ": ", false, false, false);
            OfficeWordAPIUtil.ChangeRunFont(UploadLabel, 32, true);            
            // Shows two decimals by default and one decimal for the NDT7 format, so 2.5 prints as
            // "2.50 Mbps" or as "2.5 Mbps".
            Run UploadText = OfficeWordAPIUtil.CreateRun(String.Format("{0:0.00} "+unitU, upload), true, false, false);
            if(data.HasNewNDT7SpeedTestFormat())
            {
                UploadText = OfficeWordAPIUtil.CreateRun(String.Format("{0:0.0} " + unitU, upload), true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(UploadText, 32, true);
            UploadPara.Add(UploadLabel);
            UploadPara.Add(UploadText);

            Paragraph DownPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            Run DownLoadLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S436", "Download Speed") + ": ", false, false, false);
            OfficeWordAPIUtil.ChangeRunFont(DownLoadLabel, 32, true);
            Run DownloadText = OfficeWordAPIUtil.CreateRun(String.Format("{0:0.00} "+unitD, download), true, false, false);
            if (data.HasNewNDT7SpeedTestFormat())
            {
                DownloadText = OfficeWordAPIUtil.CreateRun(String.Format("{0:0.0} " + unitD, download), true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(DownloadText, 32, true);
            DownPara.Add(DownLoadLabel);
            DownPara.Add(DownloadText);

            // The header row lists download first and upload second.
            Paragraph[] paragraphs = { DownPara, UploadPara };
            ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, header_columns2, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph DownAlarm = null;
            Paragraph UploadAlarm = null;
            // In the modernized layout, each gauge is a bitmap from DrawInternetSpeedometer2020.
            // It is converted to bytes and embedded as a 312 by 297 picture in its own run.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                DownAlarm = new Paragraph();
                Run downrun = new Run();
                // The unit passed here is the raw second token of the upload string, not the
                // converted unit.
                string downunit = uploadSpeed[1];
                Bitmap download_chart = RiskMeterUtil.DrawInternetSpeedometer2020(upload, downunit);
                var ddownchart = OfficeWordAPIUtil.BmpToBytes(download_chart);
                var downchart = Graphics.GetPicture(ddownchart, 312, 297);
                downrun.Add(downchart);
                DownAlarm.Add(downrun);

                UploadAlarm = new Paragraph();
                Run uprun = new Run();
                string upunit = downloadSpeed[1];
                Bitmap upload_chart = RiskMeterUtil.DrawInternetSpeedometer2020(download, upunit);
                var uuploadchart = OfficeWordAPIUtil.BmpToBytes(upload_chart);
                var uploadchart = Graphics.GetPicture(uuploadchart, 312, 297);
                uprun.Add(uploadchart);
                UploadAlarm.Add(uprun);
            }
            else
            {
                // In the other layout, SpeedMeterUtil fills both paragraphs through its ref
                // parameters.
                SpeedMeterUtil.TestSpeed(upload, download, ref DownAlarm, ref UploadAlarm);
            }
            // Centering is set after either branch, so both paragraphs must be non-null by this
            // point.
            DownAlarm.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            UploadAlarm.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The gauge row puts UploadAlarm first and DownAlarm second.
            Paragraph[] paragraphs2 = { UploadAlarm, DownAlarm };
            ReportModernUtil.CreateRowReportModernization(paragraphs2, header_columns2, table);
            // The row at index 1 gets a white background once both rows are in the table.
            OfficeWordAPIUtil.SetRowColor(table, 1, "white");
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            // A trailing empty paragraph spaces the table from whatever follows it.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
        }

    }
}
