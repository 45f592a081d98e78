/*
 * Builds three sections of a Word assessment report: internet access results, one block per
 * external domain, and a speed test table. Each method creates a table with OfficeWordAPIUtil and
 * adds a header row. It then fills the table from a SQLite query or from AssessmentData fields,
 * sizes its text with TableTextSize, and hands it to AddTableMultiOrSingleCountingColumns along
 * with the shared PageChunkManager. Text columns stored as Base64 are decoded when possible, or
 * else kept as read, and GetRuns splits them into runs. When data.onlySummary is set, WHOIS text
 * is shortened, MX rows are capped, and notes point to the full report.
 */
using Autofac;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using ProtoBuf;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Utility;
using Utility.Network;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// Adds the internet access table. A header row is followed by one cell holding the Google
        /// and Yahoo retrieval times in milliseconds and the trace route. All three values come
        /// from the first row of internetAccess, by column position 1, 2 and 3.
        /// </summary>
        public static void AddInternetTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Table tbl = OfficeWordAPIUtil.BasicTable();

            int[] widths = new int[1];
            widths[0] = 100;


            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"), HorizontalAlignmentType.Left, false, false, false) }, widths, "", tbl);

            DataTable internetAccessTbl = new DataTable();
            data.db.GetDataTable("select * from internetAccess", ref internetAccessTbl);

            // With no rows the method returns early, so the header row built above is never added
            // to the document and the closing Profiler.Trace is not reached.
            if (internetAccessTbl.Rows.Count < 1)
                return;

            string google = SQLiteDatabase.GetStringFromDataRow(internetAccessTbl.Rows[0], 1);
            string yahoo = SQLiteDatabase.GetStringFromDataRow(internetAccessTbl.Rows[0], 2);
            string internetTrace = SQLiteDatabase.GetStringFromDataRow(internetAccessTbl.Rows[0], 3);
            try
            {
                // If the stored trace is not valid Base64, the exception is swallowed and the raw
                // column text is used as is.
                internetTrace = Utility.DecodeFrom64(internetTrace);
            }
            catch
            {
                //N/A
            }

            Cell cell = new Cell();
            cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S187", "Latency Tests") + ": ", HorizontalAlignmentType.Left, true, true, false));
            cell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring("Full Detail Report", "S188", "Retrieval time for Google.com") + ": " + google + " " + IL8NHelper._getstring("Full Detail Report", "S189", "ms"), HorizontalAlignmentType.Left, false, false, false));
            cell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring("Full Detail Report", "S190", "Retrieval time for Yahoo.com") + ": " + yahoo + " " + IL8NHelper._getstring("Full Detail Report", "S189", "ms"), HorizontalAlignmentType.Left, false, false, false));
            cell.Add(OfficeWordAPIUtil.CreateParagraph("      ", HorizontalAlignmentType.Left, false, false, false));
            cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S191", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Left, true, true, false));
            // The bottom and right borders of this cell are set to none, and the table's left
            // border is set to none further down.
            cell.BottomBorder = new BottomBorder(StandardBorderStyle.NilBorder);
            cell.RightBorder = new RightBorder(StandardBorderStyle.NilBorder);
            // Each run from the trace goes into its own paragraph, indented one level, below the
            // bold trace-route label.
            foreach (var run in GetRuns(internetTrace))
            {
                Paragraph newParagraph = new Paragraph();
                newParagraph = OfficeWordAPIUtil.ParagraphIndentation(newParagraph, 1);
                newParagraph.Add(run);
                cell.Add(newParagraph);
            }
            // This single-cell row becomes the table's second row, under the header created
            // earlier.
            Row secondRow = new Row();
            secondRow.Add(cell);
            OfficeWordAPIUtil.AddRowToTable(tbl, secondRow);

            OfficeWordAPIUtil.TableTextSize(tbl);

            tbl.LeftBorder = new LeftBorder(StandardBorderStyle.NilBorder);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, tbl);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one block per row of externalDomains, sorted case-insensitively by domain. Each
        /// block has a Heading 2 with the domain name, a WHOIS table, and, when the domain has MX
        /// records, an MX table with optional summary notes.
        /// </summary>
        public static void AddExternalDomainsTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            bool first = true;
            // add the whois record and mx records of each external domain
            DataTable domains = new DataTable();
            data.db.GetDataTable("select id, domain, whois from externalDomains order by domain COLLATE NOCASE", ref domains);

            foreach (DataRow v in domains.Rows)
            {
                string id = SQLiteDatabase.GetStringFromDataRow(v, 0);
                string domain = SQLiteDatabase.GetStringFromDataRow(v, 1);
                string whois = SQLiteDatabase.GetStringFromDataRow(v, 2);
                try
                {
                    whois = Utility.DecodeFrom64(whois);
                }
                catch
                {
                    //N/A
                }

                // An extra empty paragraph goes before every domain except the first, to separate
                // it from the previous domain's tables.
                if (!first)
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, false, true, false);
                first = false;


                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                #region WHOIS DB

                Table whoisTbl = OfficeWordAPIUtil.BasicTable();

                int[] whoisWidths = new int[1];
                whoisWidths[0] = 100;

                OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S192", "WHOIS Record"), HorizontalAlignmentType.Left, true, false, false) }, whoisWidths, "", whoisTbl);
                // Summary mode cuts the text to 300 characters before the filtering below, so the
                // TERMS OF USE cut only happens if both markers fall inside those 300 characters.
                if (data.onlySummary && whois != null && whois.Length > 300)
                {
                    // display only first 300 chars
                    whois = whois.Substring(0, 300);
                }

                string filteredWhois = String.Empty;
                if (whois != null)
                {
                    // cut off text like this, if present
                    // TERMS OF USE: You are not authorized to access or query our 
                    // .. clipped ...
                    // Registrant:
                    // REDACTED FOR PRIVACY
                    // REDACTED FOR PRIVACY

                    int cutFrom = whois.IndexOf("TERMS OF USE:");
                    // The cut needs both markers found past position 0. Everything from TERMS OF
                    // USE: up to, but not including, Registrant: is dropped. For example, "A TERMS
                    // OF USE: x Registrant: y" becomes "A Registrant: y". Text that starts with
                    // the TERMS OF USE marker is kept whole.
                    int cutTo = whois.IndexOf("Registrant:");

                    filteredWhois = whois;
                    if (cutFrom > 0 && cutTo > 0)
                    {
                        filteredWhois = whois.Substring(0, cutFrom) + whois.Substring(cutTo);
                    }
                }

                Cell whoisCell = new Cell();
                // Each side of the WHOIS cell gets a 50-twip inner margin.
                whoisCell.LeftMarginException = new Width(TableWidthUnit.Twips, 50);
                whoisCell.RightMarginException = new Width(TableWidthUnit.Twips, 50);
                whoisCell.TopMarginException = new Width(TableWidthUnit.Twips, 50);
                whoisCell.BottomMarginException = new Width(TableWidthUnit.Twips, 50);
                foreach (var run in GetRuns(filteredWhois))
                {
                    // Each run of the filtered WHOIS text goes into its own empty paragraph styled
                    // "tabletext".
                    Paragraph newParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    newParagraph.Add(run);
                    whoisCell.Add(newParagraph);
                }
                whoisCell.RightBorder = new RightBorder(StandardBorderStyle.NilBorder);
                whoisCell.BottomBorder = new BottomBorder(StandardBorderStyle.NilBorder);
                Row whoisSecondRow = new Row();
                whoisSecondRow.Add(whoisCell);
                whoisTbl.Add(whoisSecondRow);

                whoisTbl.LeftBorder = new LeftBorder(StandardBorderStyle.NilBorder);

                OfficeWordAPIUtil.TableTextSize(whoisTbl);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, whoisTbl);

                #endregion
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                long domainId;
                // If the id does not parse as a long, the MX part is skipped for this domain,
                // although its WHOIS table has already been written. Only the parsed number is put
                // into the query text.
                if (!long.TryParse(id, out domainId))
                    continue;

                DataTable mxRecords = new DataTable();
                data.db.GetDataTable("select * from mxRecords where externalDomainId = " + domainId, ref mxRecords);

                // With no MX records, neither the summary note nor the MX table appears for this
                // domain.
                if (mxRecords.Rows.Count < 1)
                    continue; // no mx records

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                // In summary mode a note saying full information is in the full report appears
                // just above the MX table.
                if (data.onlySummary)
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S193", "Complete information available with Full Report."), HorizontalAlignmentType.Left, false, true, false);
                #region MX Records

                Table mxTbl = OfficeWordAPIUtil.BasicTable();

                int[] mxWidths = new int[2];
                mxWidths[0] = 50;
                mxWidths[1] = 50;


                OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S194", "MXMailServer (Preference)"), HorizontalAlignmentType.Left, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S195", "TTL"), HorizontalAlignmentType.Left, true, false, false) }, mxWidths, "", mxTbl);

                // GetMaxRows gives the row limit for this mode and record count, and the loop
                // stops as soon as i reaches it.
                int max = ComplianceHelper.GetMaxRows(data.onlySummary, mxRecords.Rows.Count);
                int i = 0;

                foreach (DataRow dr in mxRecords.Rows)
                {
                    if (i >= max)
                        break;
                    // Columns are read by position: 2 is the host, 3 the preference and 4 the TTL.
                    // Columns 0 and 1 are not used here.
                    string host = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                    string preference = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                    string ttl = SQLiteDatabase.GetStringFromDataRow(dr, 4);
                    // The host and preference share one cell, for example "mx.example.com (10)",
                    // and the TTL goes in the second column.
                    OfficeWordAPIUtil.CreateRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(host + " (" + preference + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"), OfficeWordAPIUtil.CreateParagraph(ttl, HorizontalAlignmentType.Left, false, false, false, "tabletext") }, mxWidths, mxTbl, "", 1);
                    i++;
                }
                OfficeWordAPIUtil.TableTextSize(mxTbl);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, mxTbl);

                #endregion


                if (data.onlySummary)
                {
                    // show count of all other records
                    int other = mxRecords.Rows.Count - max;
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, "" + other + " " + IL8NHelper._getstring("Full Detail Report", "S196", "additional MX Record") + ComplianceHelper.HasS(other, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
                }
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Adds a two-column speed test table. The header row holds the download and upload figures
        /// as large text, and a white second row holds the meter paragraphs that
        /// SpeedMeterUtil.TestSpeed produces.
        /// </summary>
        public static void AddSpeedtestGauges(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // uploadSpeed is read as a number and an optional unit separated by a space, such as
            // "512 kbps". float.Parse is outside the try, so a non-numeric first token throws out
            // of this method.
            var uploadSpeedValueTokens = data.uploadSpeed.Split(' ');
            float uploadSpeedValue = float.Parse(uploadSpeedValueTokens[0]);
            string uploadSpeedUnit = "mbps";
            // With no unit token, the index throws, the exception is caught, and the unit stays
            // "mbps". A unit starting with "kb" in any case is converted, so "512 kbps" becomes
            // 0.512 Mbps. Any other unit is kept as written and the value is left unchanged.
            try
            {
                uploadSpeedUnit = uploadSpeedValueTokens[1];
                if (uploadSpeedUnit.ToLower().StartsWith("kb"))
                {
                    uploadSpeedValue = uploadSpeedValue / 1000.0f;
                    uploadSpeedUnit = "Mbps";
                }
            }
            catch (Exception ex)
            {
            }

            // Download speed is parsed the same way as upload: "2048 Kbps" becomes 2.048 "Mbps",
            // and a missing unit defaults to "mbps".
            var downloadSpeedValueTokens = data.downloadSpeed.Split(' ');
            float downloadSpeedValue = float.Parse(downloadSpeedValueTokens[0]);
            string downloadSpeedUnit = "mbps";
            try
            {
                downloadSpeedUnit = downloadSpeedValueTokens[1];
                if (downloadSpeedUnit.ToLower().StartsWith("kb"))
                {
                    downloadSpeedValue = downloadSpeedValue / 1000.0f;
                    downloadSpeedUnit = "Mbps";
                }
            }
            catch (Exception ex)
            {
            }

            Table speedTestTbl = OfficeWordAPIUtil.BasicTable();

            int[] widths = new int[2];
            widths[0] = 50;
            widths[1] = 50;


            speedTestTbl.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            speedTestTbl.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            speedTestTbl.Width = new Width(TableWidthUnit.Pct, 100);
            Paragraph uploadSpeedText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            Run uploadSpeedPrefix = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S435", "Upload Speed") + ": ", false, false, false);

            OfficeWordAPIUtil.ChangeRunFont(uploadSpeedPrefix, 32, true);
            // The value shows two decimals by default. When HasNewNDT7SpeedTestFormat is true this
            // run is replaced by one with a single decimal, so 0.512 shows as "0.51" or "0.5". The
            // formatting follows the current culture.
            Run uploadSpeedRun = OfficeWordAPIUtil.CreateRun($"{uploadSpeedValue:0.00} " + uploadSpeedUnit, true, false, false);

            if (data.HasNewNDT7SpeedTestFormat())
            {
                uploadSpeedRun = OfficeWordAPIUtil.CreateRun($"{uploadSpeedValue:0.0} " + uploadSpeedUnit, true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(uploadSpeedRun, 32, true);

            uploadSpeedText.Add(uploadSpeedPrefix);
            uploadSpeedText.Add(uploadSpeedRun);



            Paragraph downloadSpeedText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            Run downloadSpeedPrefix = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("Full Detail Report", "S436", "Download Speed") + ": ", false, false, false);
            OfficeWordAPIUtil.ChangeRunFont(downloadSpeedPrefix, 32, true);
            // Same two-decimal default and one-decimal NDT7 switch as the upload run above.
            Run downloadSpeedRun = OfficeWordAPIUtil.CreateRun($"{downloadSpeedValue:0.00} " + downloadSpeedUnit, true, false, false);
            if (data.HasNewNDT7SpeedTestFormat())
            {
                downloadSpeedRun = OfficeWordAPIUtil.CreateRun($"{downloadSpeedValue:0.0} " + downloadSpeedUnit, true, false, false);
            }
            OfficeWordAPIUtil.ChangeRunFont(downloadSpeedRun, 32, true);
            downloadSpeedText.Add(downloadSpeedPrefix);
            downloadSpeedText.Add(downloadSpeedRun);

            // The header row puts the download text in the first column and the upload text in the
            // second, each at 50 percent width.
            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { downloadSpeedText, uploadSpeedText }, widths, "", speedTestTbl);

            Paragraph downloadParagraph = null;
            Paragraph uploadParagraph = null;
            // TestSpeed fills both paragraphs through ref. They are used right after without a
            // null check, so it must set both.
            SpeedMeterUtil.TestSpeed(uploadSpeedValue, downloadSpeedValue, ref downloadParagraph, ref uploadParagraph);

            downloadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            uploadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            OfficeWordAPIUtil.CreateRow(new Paragraph[] { uploadParagraph, downloadParagraph }, widths, speedTestTbl, "", 1);
            // Row index 1, the meter row under the header, is given a white background.
            OfficeWordAPIUtil.SetRowColor(speedTestTbl, 1, "white");
            OfficeWordAPIUtil.TableTextSize(speedTestTbl);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, speedTestTbl);
            // An empty paragraph follows the table so the next content does not sit directly
            // against it.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Profiler.Trace("End");
        }
    }
}
