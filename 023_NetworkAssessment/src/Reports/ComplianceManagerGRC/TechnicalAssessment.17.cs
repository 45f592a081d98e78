/*
 * Builds three sections of a Word assessment report from stored audit data: internet latency with
 * a trace route, a WHOIS and MX record block for each external domain, and upload/download speed
 * gauges. Each method reads from the assessment's SQLite database or from the speed strings on
 * AssessmentData and builds a table through the ReportModernUtil helpers. It then styles the table
 * with either double borders or the modernized layout, depending on
 * OfficeWordAPIUtil.ReportModernizationEnabled, and appends it through
 * AddTableMultiOrSingleCountingColumns with the shared PageChunkManager. The onlySummary flag
 * shortens WHOIS text, caps MX rows and adds notes pointing to the full report.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Microsoft.Win32;
using MindFusion.Charting;
using MindFusion.Charting.VisualStyles;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows.Forms;
using Utility.Profiling;
using Autofac;
using System.Diagnostics;
using System.Web;
using System.Linq.Expressions;
using NLog;
using NetworkAssessment.Reports.Util;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Security;
using System.Security;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using MindFusion.Drawing;

    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Appends one table whose single cell holds the Google and Yahoo retrieval times and the
        /// decoded trace route, one paragraph per run.
        /// </summary>
        public static void AddInternetTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // The header is built before the query. If the table has no rows, the method returns
            // early and nothing is added to the document.
            Table internetTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] headerWidths = { 100 };
            ReportModernUtil.CreateHeaderRowReportModernization(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "Internet Access"), HorizontalAlignmentType.Justified, false, false, false) }, headerWidths, "", internetTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            DataTable internetAccess = new DataTable();
            // Only the first row is read, and its columns are taken by position: 1 is the Google
            // time, 2 the Yahoo time and 3 the trace route text.
            data.db.GetDataTable("select * from internetAccess", ref internetAccess);

            if (internetAccess.Rows.Count < 1)
            {
                return;
            }

            string google = SQLiteDatabase.GetStringFromDataRow(internetAccess.Rows[0], 1);
            string yahoo = SQLiteDatabase.GetStringFromDataRow(internetAccess.Rows[0], 2);
            string trace = SQLiteDatabase.GetStringFromDataRow(internetAccess.Rows[0], 3);
            // The trace is stored Base64-encoded. If decoding throws, the raw stored value is kept
            // as is.
            try
            {
                trace = Utility.DecodeFrom64(trace);
            }
            catch
            {
                //XXX Older Audits it wasn't encoded
            }


            Cell cell1 = new Cell();
            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S187", "Latency Tests") + ": ", HorizontalAlignmentType.Justified, true, true, false));
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S188", "Retrieval time for Google.com") + ": " + google + " " + IL8NHelper._getstring(category, "S189", "ms"), HorizontalAlignmentType.Justified, false, false, false));
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S190", "Retrieval time for Yahoo.com") + ": " + yahoo + " " + IL8NHelper._getstring(category, "S189", "ms"), HorizontalAlignmentType.Justified, false, false, false));
            // Blank spacer paragraph between the latency lines and the trace route heading.
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("      ", HorizontalAlignmentType.Justified, false, false, false));
            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S191", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Justified, true, true, false));

            // The modern layout leaves borders at the table style's defaults. The classic layout
            // draws double bottom and right borders on the cell here, and a double left border on
            // the table further down.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
            }
            else
            {
                cell1.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
                cell1.RightBorder = new RightBorder(StandardBorderStyle.Double);
            }

            //XXX Temporarily adding to escape new lines, etc.
            foreach (Run run in GetRuns(trace))
            {
                // Each run gets its own indented paragraph, so every piece returned by GetRuns
                // starts on a new line inside the cell.
                Paragraph paragraph = new Paragraph();
                paragraph = OfficeWordAPIUtil.ParagraphIndentation(paragraph, 1);
                paragraph.Add(run);
                cell1.Add(paragraph);

            }

            Row row2 = new Row();
            row2.Add(cell1);

            ReportModernUtil.AddRowToTableReportModernization(internetTable, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Text sizing runs after the row is added, so it applies to the header and to the
            // content cell.
            OfficeWordAPIUtil.TableTextSize(internetTable);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
            }
            else
            {
                internetTable.LeftBorder = new LeftBorder(StandardBorderStyle.Double);
            }


            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, internetTable);
            Profiler.Trace("End");
        }

        /// <summary>
        /// For every row in externalDomains this writes a Heading 2 with the domain name, a WHOIS
        /// table, and an MX record table when numeric MX rows exist. Each domain goes straight into
        /// the document rather than into one combined table.
        /// </summary>
        public static void AddExternalDomainsTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // Makes the separator paragraph appear only between domains, never before the first
            // one.
            bool first = true;
            //XXX Switched select query to use COLLATE NOCASE which is supported by SQLite
            DataTable externalDomains = new DataTable();
            // COLLATE NOCASE orders "Bing.com" after "apple.com", as plain alphabetical order
            // would, instead of putting uppercase first.
            data.db.GetDataTable("select id, domain, whois from externalDomains order by domain COLLATE NOCASE", ref externalDomains);

            foreach (DataRow domain in externalDomains.Rows)
            {
                string id = SQLiteDatabase.GetStringFromDataRow(domain, 0);
                string name = SQLiteDatabase.GetStringFromDataRow(domain, 1);
                string whois = SQLiteDatabase.GetStringFromDataRow(domain, 2);

                // WHOIS text may be Base64-encoded. If decoding fails, the stored text is used
                // unchanged.
                try
                {
                    whois = Utility.DecodeFrom64(whois);
                }
                catch
                {
                    //XXX Older Audits it wasn't encoded
                }

                if (!first)
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Justified, false, true, false);

                first = false;
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, name, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                Table whoisTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] headerWidths = { 100 };
                ReportModernUtil.CreateHeaderRowReportModernization(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S192", "WHOIS Record"), HorizontalAlignmentType.Justified, true, false, false) }, headerWidths, "", whoisTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // In summary mode the text is cut to 300 characters before the exclusion below
                // runs. If "Registrant:" falls past that point, the exclusion no longer applies.
                if (data.onlySummary && whois != null && whois.Length > 300)
                {
                    whois = whois.Substring(0, 300);
                }

                string whoisTxt = string.Empty;
                //XXX Switched includes to excludes
                if (whois != null)
                {
                    // Drops the span from "TERMS OF USE:" up to the "Registrant:" marker. For
                    // example, with the markers at 40 and 900, characters 0–39 and 900 onward are
                    // kept.
                    int excludeBegin = whois.IndexOf("TERMS OF USE:");
                    int excludeEnd = whois.IndexOf("Registrant:");

                    whoisTxt = whois;
                    // Both markers must be found and must not sit at position 0. If either is
                    // missing (-1), the full text is kept.
                    if (excludeBegin > 0 && excludeEnd > 0)
                    {
                        whoisTxt = whois.Substring(0, excludeBegin) + whois.Substring(excludeEnd);
                    }
                }

                Cell cell = new Cell();
                // Cell margins of 50 fiftieths of a percent, which is 1% of the width, on every
                // side.
                cell.LeftMarginException = new Width(TableWidthUnit.FiftiethPercentage, 50);
                cell.RightMarginException = new Width(TableWidthUnit.FiftiethPercentage, 50);
                cell.TopMarginException = new Width(TableWidthUnit.FiftiethPercentage, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.FiftiethPercentage, 50);

                // If whois was null, whoisTxt stays empty, so the cell may end up with no
                // paragraphs.
                foreach (Run run in GetRuns(whoisTxt))
                {
                    Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                    paragraph.Add(run);
                    cell.Add(paragraph);
                }

                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                }
                else
                {
                    cell.RightBorder = new RightBorder(StandardBorderStyle.Double);
                    cell.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
                }

                Row row = new Row();
                row.Add(cell);
                // This row is added directly with Table.Add, not through
                // AddRowToTableReportModernization as in the internet table.
                whoisTable.Add(row);

                if (OfficeWordAPIUtil.ReportModernizationEnabled) { }
                else
                {
                    whoisTable.LeftBorder = new LeftBorder(StandardBorderStyle.Double);
                }

                OfficeWordAPIUtil.TableTextSize(whoisTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, whoisTable);

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                long externalDomainId;
                // The WHOIS table is already written at this point. A non-numeric id only skips
                // the MX part for this domain. Because the query below is built by string
                // concatenation, only the parsed long goes into it.
                if (!long.TryParse(id, out externalDomainId))
                {
                    continue;
                }

                DataTable externalDomainMX = new DataTable();
                data.db.GetDataTable("select * from mxRecords where externalDomainId = " + externalDomainId, ref externalDomainMX);

                // Domains without MX rows get no MX table, no summary note and no remaining-count
                // line.
                if (externalDomainMX.Rows.Count < 1)
                {
                    continue;
                }
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // The summary notice is placed above the MX table, not after it.
                if (data.onlySummary)
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S193", "Complete information available with Full Report."), HorizontalAlignmentType.Justified, false, true, false);

                Table mxTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] headerWidths2 = { 50, 50 };
                Paragraph[] paragraph11 = new Paragraph[2];
                paragraph11[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S194", "MXMailServer (Preference)"), HorizontalAlignmentType.Justified, true, false, false);
                paragraph11[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S195", "TTL"), HorizontalAlignmentType.Justified, true, false, false);

                ReportModernUtil.CreateHeaderRowReportModernization(paragraph11, headerWidths2, "", mxTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // The cap only takes effect in summary mode. In a full report, every MX row is
                // written.
                int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, externalDomainMX.Rows.Count);
                int row3Count = 0;

                foreach (DataRow mx in externalDomainMX.Rows)
                {
                    if (data.onlySummary && row3Count >= maxRows)
                        break;

                    // id, externalDomainId, mxServer, pref, ttl

                    string mxServer = SQLiteDatabase.GetStringFromDataRow(mx, 2);
                    // Columns are read by position in the order id, externalDomainId, mxServer,
                    // pref, ttl, as the comment above notes. Index 3 is the preference.
                    string pref = SQLiteDatabase.GetStringFromDataRow(mx, 3);
                    string ttl = SQLiteDatabase.GetStringFromDataRow(mx, 4);

                    Paragraph[] paragraph12 = new Paragraph[2];
                    // The server and its preference share one cell, e.g. "mail.example.com (10)".
                    paragraph12[0] = OfficeWordAPIUtil.CreateParagraph(mxServer + " (" + pref + ")", HorizontalAlignmentType.Justified, false, false, false, "tabletext");
                    paragraph12[1] = OfficeWordAPIUtil.CreateParagraph(ttl, HorizontalAlignmentType.Justified, false, false, false, "tabletext");

                    ReportModernUtil.CreateRowReportModernization(paragraph12, headerWidths2, mxTable, "", 1);

                    row3Count++;
                }

                OfficeWordAPIUtil.TableTextSize(mxTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, mxTable);

                if (data.onlySummary)
                {
                    // Counts the rows left out by the cap, e.g. 7 MX rows with maxRows 5 gives "2
                    // additional MX Record" followed by the HasS suffix and "with Full Report."
                    int remainingCount = externalDomainMX.Rows.Count - maxRows;
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingCount.ToString() + " " + IL8NHelper._getstring(category, "S196", "additional MX Record") + ComplianceHelper.HasS(remainingCount, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Justified, false, true, false);
                }



            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Shows upload and download speeds as a two-column table: a header row with the figures
        /// and a row with speedometer images. Download is on the left and upload on the right.
        /// </summary>
        public static void AddSpeedtestGauges(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {

            Profiler.Trace("Start");
            // split out mbps
            string[] splitUp = data.uploadSpeed.Split(' ');
            // The speed strings are expected as "<number> <unit>". The number is parsed before the
            // try block, and only the unit lookup is guarded.
            float upMbps = float.Parse(splitUp[0]);
            string upMeasure = "mbps";
            // If there is no unit token, indexing splitUp[1] throws. The catch keeps the default
            // "mbps" and the unconverted number.
            try
            {
                upMeasure = splitUp[1];
                if (upMeasure.ToLower().StartsWith("kb"))
                {
                    // Kilobit values are scaled to megabits, e.g. "850 Kbps" becomes 0.85 and the
                    // label becomes "Mbps".
                    upMbps = upMbps / 1000;
                    upMeasure = "Mbps";
                }
            }
            catch (Exception)
            {
                // defaults mbps
            }

            // Same unit parsing and Kbps conversion as for upload, applied to the download string.
            string[] splitUpDown = data.downloadSpeed.Split(' ');
            float downMbps = float.Parse(splitUpDown[0]);
            string downMeasure = "mbps";
            try
            {
                downMeasure = splitUpDown[1];
                if (downMeasure.ToLower().StartsWith("kb"))
                {
                    downMbps = downMbps / 1000;
                    downMeasure = "Mbps";
                }
            }
            catch (Exception)
            {
                // defaults mbps
            }

            // Create table.
            Table gaugeTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Two equal columns, one for each direction.
            int[] headerWidths = { 50, 50 };
            gaugeTable.CellLeftMargin = new Width(TableWidthUnit.FiftiethPercentage, 50);
            gaugeTable.CellRightMargin = new Width(TableWidthUnit.FiftiethPercentage, 50);

            // Create paragraph.
            Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S435", "Upload Speed") + ": ", false, false, false);
            OfficeWordAPIUtil.ChangeRunFont(run1, 32, true);

            // The default format shows two decimals ("12.50 Mbps"). The NDT7 format below shows
            // one ("12.5 Mbps").
            Run run2 = OfficeWordAPIUtil.CreateRun(string.Format("{0:0.00} " + upMeasure, upMbps), true, false, false);
            if (data.HasNewNDT7SpeedTestFormat())
            {
                run2 = OfficeWordAPIUtil.CreateRun(string.Format("{0:0.0} " + upMeasure, upMbps), true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(run2, 32, true);

            paragraph1.Add(run1);
            paragraph1.Add(run2);


            Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

            Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S436", "Download Speed") + ": ", false, false, false);
            OfficeWordAPIUtil.ChangeRunFont(run3, 32, true);
            Run run4 = OfficeWordAPIUtil.CreateRun(string.Format("{0:0.00} " + downMeasure, downMbps), true, false, false);
            if (data.HasNewNDT7SpeedTestFormat())
            {
                run4 = OfficeWordAPIUtil.CreateRun(string.Format("{0:0.0} " + downMeasure, downMbps), true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(run4, 32, true);

            paragraph2.Add(run3);
            paragraph2.Add(run4);


            // The header lists paragraph2 (download) before paragraph1 (upload), so download goes
            // in the left column.
            ReportModernUtil.CreateHeaderRowReportModernization(new Paragraph[] { paragraph2, paragraph1 }, headerWidths, "", gaugeTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph paragraph11 = null;
            Paragraph paragraph12 = null;
            // The modern layout draws a bitmap speedometer for each direction with RiskMeterUtil
            // and embeds it at 312x297. The classic layout lets SpeedMeterUtil fill both
            // paragraphs.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                paragraph11 = new Paragraph();
                Run mbpsRun = new Run();

                // The unit token is passed as written in the source string, e.g. "Kbps", while
                // upMbps may already have been converted.
                string speedType = splitUp[1];
                Bitmap speedo = RiskMeterUtil.DrawInternetSpeedometer2020(upMbps, speedType);
                var image = OfficeWordAPIUtil.BmpToBytes(speedo);
                DrawingObject drawingObject = Graphics.GetPicture(image, 312, 297);
                mbpsRun.Add(drawingObject);

                paragraph11.Add(mbpsRun);

                // Despite the names, paragraph12 holds the download gauge and paragraph11 the
                // upload gauge.
                paragraph12 = new Paragraph();
                Run mpbsRunUp = new Run();
                string speedTypeUp = splitUpDown[1];
                Bitmap speedoDown = RiskMeterUtil.DrawInternetSpeedometer2020(downMbps, speedTypeUp);
                var imageDown = OfficeWordAPIUtil.BmpToBytes(speedoDown);
                DrawingObject drawingObjectDown = Graphics.GetPicture(imageDown, 312, 297);
                mpbsRunUp.Add(drawingObjectDown);

                paragraph12.Add(mpbsRunUp);
            }
            else
            {
                // Both paragraphs start as null and are assigned through the ref parameters. The
                // alignment lines below need them set by one of the two branches.
                SpeedMeterUtil.TestSpeed(upMbps, downMbps, ref paragraph11, ref paragraph12);
            }
            paragraph11.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            paragraph12.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            Paragraph[] speedoParagraphs = new Paragraph[2];
            // The gauges follow the header order: download at index 0 on the left, upload at index
            // 1 on the right.
            speedoParagraphs[0] = paragraph12;
            speedoParagraphs[1] = paragraph11;
            ReportModernUtil.CreateRowReportModernization(speedoParagraphs, headerWidths, gaugeTable, "", 1);

            // Row 1, the gauge row, is forced to white.
            OfficeWordAPIUtil.SetRowColor(gaugeTable, 1, "white");
            OfficeWordAPIUtil.TableTextSize(gaugeTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, gaugeTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Profiler.Trace("End");
        }
    }
}
