/*
 * Builds several sections of a Word assessment report with the Independentsoft Word API: a printer
 * table per domain, the internet upload and download speeds with rendered gauge images, patch-scan
 * issue tables per IP range, a table of NDT server speed tests, and major-application tables per
 * domain. Most table builders follow one pattern. They create a bordered full-width table, add a
 * localized header row through OfficeApiUtil.AddRowToTable, mark it to repeat and give it
 * _colorHeaderRowColor, then add data rows and append the table to assessmentDoc.Body. All methods
 * share the class-level _defaultFontName, the category used for IL8NHelper lookups, and the color
 * fields. In summary mode, GetMaxRows limits the data rows and a trailing paragraph gives the
 * number of rows left out.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using MindFusion.Gauges.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Color = Independentsoft.Office.Word.Color;
using Document = Independentsoft.Office.Word.Document;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Pic = Independentsoft.Office.Word.Pictures.Pic;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Writes a centered domain heading and then a five-column table (IP, printer name,
        /// hostname, description, alerts) with one row per printer. When onlySummary is set, a
        /// closing note gives how many printers were left out.
        /// </summary>
        public static void AddNetworkedPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Printer> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            // Each table after the first one gets an empty paragraph before its heading, which
            // separates it from the table before it.
            if (!firstTable)
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Center, _defaultFontName, headingFontSize, false, true, new Color(domianHeadingColor));

            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            // Five equal width entries are passed to the header row and to every data row, so all
            // rows share the same column split.
            int[] colWidths = new int[] { 20, 20, 20, 20, 20 };

            Row row = OfficeApiUtil.AddRowToTable(table,
                new string[] {
                        IL8NHelper._getstring(category, "S154", "IP Address"),
                        IL8NHelper._getstring(category, "S365", "Printer Name"),
                        IL8NHelper._getstring(category, "S197", "Hostname"),
                        IL8NHelper._getstring(category, "S100", "Description"),
                        IL8NHelper._getstring(category, "S366", "Alerts")
                },
                HorizontalAlignmentType.Center, _defaultFontName, tableFontSize, false, false, colWidths);

            // Cell margins are set in dxa (twentieths of a point), so 50 gives 2.5 points of
            // padding on the left and right of each cell.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            // The header is table row 0, so the data rows that follow start at table index 1.
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            
            int rowIndex = 0;
            // The loop indexes printerList directly, so it relies on maxRows not exceeding
            // printerList.Count.
            int maxRows = GetMaxRows(onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; i++)
            {
                Printer printer = printerList[i];

                // Alerts are joined with newlines in list order. For example, ["Low toner", "Paper
                // jam"] becomes "Low toner\nPaper jam", and a null or empty list gives "".
                string alert = "";
                if (printer.AlertList != null && printer.AlertList.Count > 0)
                {
                    alert = printer.AlertList[0];
                    for (int j = 1; j < printer.AlertList.Count; j++)
                        alert += "\n" + printer.AlertList[j];
                }

                // A null or empty Ip is shown as an empty cell.
                string ip = "";
                if (!string.IsNullOrEmpty(printer.Ip))
                    ip = printer.Ip;

                int size = string.IsNullOrEmpty(alert) ? tableFontSize : tableFontSize;
                // A printer with any alert has its whole row in red text; a printer without alerts
                // uses _gray65.
                var color = string.IsNullOrEmpty(alert) ? _gray65 : new Color("Red");
                var ipPar = OfficeApiUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, _defaultFontName, size, false, false, color);
                var namePar = OfficeApiUtil.CreateParagraph(printer.Name, HorizontalAlignmentType.Center, _defaultFontName, size, false, false, color);
                var hostPar = OfficeApiUtil.CreateParagraph(printer.Server, HorizontalAlignmentType.Center, _defaultFontName, size, false, false, color);
                var descPar = OfficeApiUtil.CreateParagraph(printer.Comment, HorizontalAlignmentType.Center, _defaultFontName, size, false, false, color);
                var alertPar = OfficeApiUtil.CreateParagraph(alert, HorizontalAlignmentType.Center, _defaultFontName, size, false, false, color);

                // Cell order follows the header: IP, name, hostname, description (from Comment),
                // alerts.
                OfficeApiUtil.AddRowToTable(table,
                    new Paragraph[]
                    {
                        ipPar, namePar, hostPar, descPar, alertPar
                    },
                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, tableFontSize, false, false, colWidths);

                // rowIndex always equals i here, so odd data rows are shaded. For example, i = 1
                // shades table row 2, because the header is row 0.
                if (rowIndex % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));//Pale yellow
                }

                rowIndex++;
            }
            assessmentDoc.Body.Add(table);

            if (onlySummary)
            {
                // The note is added whenever onlySummary is set, even when additional is 0. For
                // example, 30 printers with maxRows 10 gives "20 additional Printer…".
                int additional = printerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, additional + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + HasS(additional) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            } //if (onlySummary)
        }


        /// <summary>
        /// Creates a BandwidthGauge control with a white background and its pointer set to
        /// speedValue, which is expected in Mbps. The control is returned as an OvalGauge so that
        /// callers can render it.
        /// </summary>
        public static OvalGauge GetBandwidthMeter(float speedValue)
        {
            BandwidthGauge meter = new BandwidthGauge();
            meter.BackColor = System.Drawing.Color.White;
            meter.SetPointerValue(speedValue);

            return meter;
        }

        /// <summary>
        /// Adds a two-column table. Its first row shows the upload and download speeds as text, and
        /// its second row shows a gauge image for each. Both speeds are normalized to Mbps first.
        /// </summary>
        public static void AddSpeedtestGauges(WordDocument assessmentDoc, NetworkAssessmentModel data)
        {
            // Nothing is added to the document when there are no speed results or either speed
            // string is empty.
            if (data.InternetAccess == null)
            {
                return; // nothing to do
            } // if (data.InternetAccess == null)

            if (string.IsNullOrEmpty(data.InternetAccess.UploadSpeed))
            {
                return; // nothing to do
            } // if (string.IsNullOrEmpty(data.InternetAccess.UploadSpeed))

            if (string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
            {
                return; // nothing to do
            } // if (string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))

            // NumberStyles.Any because of numbers with commas.
            string[] uploadParts = data.InternetAccess.UploadSpeed.Split(' ');
            // Only the first space-separated token is parsed, using the current thread culture.
            // float.Parse throws on text it cannot read, and that exception is not caught in this
            // method.
            float uploadSpeedValue = float.Parse(uploadParts[0], System.Globalization.NumberStyles.Any, Thread.CurrentThread.CurrentCulture);
            string uploadUnit = "mbps";
            // When the string has no unit token, uploadParts[1] throws, the empty catch swallows
            // it, and the value is kept with the unit "mbps".
            try
            {
                uploadUnit = uploadParts[1];
                // The unit prefix is checked case-insensitively. For example, "850 Kbps" gives 850
                // / 1000 = 0.85 with unit "Mbps", while "12.5 Mbps" is left as is.
                if (uploadUnit.ToLower().StartsWith("kb"))
                {
                    uploadSpeedValue /= 1000; // convert from Kbps to Mbps
                    uploadUnit = "Mbps";
                } // if (uploadUnit.ToLower().StartsWith("kb"))
            } // try
            catch (Exception) { } // catch

            // NumberStyles.Any because of numbers with commas.
            string[] downloadParts = data.InternetAccess.DownloadSpeed.Split(' ');
            // The download string goes through the same parsing, missing-unit fallback and kbps
            // conversion as the upload string.
            float downloadSpeedValue = float.Parse(downloadParts[0], System.Globalization.NumberStyles.Any, Thread.CurrentThread.CurrentCulture);
            string downloadUnit = "mbps";
            try
            {
                downloadUnit = downloadParts[1];
                if (downloadUnit.ToLower().StartsWith("kb"))
                {
                    downloadSpeedValue /= 1000; // convert from Kbps to Mbps
                    downloadUnit = "Mbps";
                } // if (downloadUnit.ToLower().StartsWith("kb"))
            } // try
            catch (Exception) { } // catch

            // Two equal columns: upload on the left and download on the right, in both rows.
            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            int[] colWidths = new int[] { 50, 50 };

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            Paragraph uploadText = new Paragraph();
            // Each cell paragraph is made of two runs, the localized prompt and the value, both
            // with FontSize 32.
            Run uploadPrompt = new Run(IL8NHelper._getstring(category, "S253", "Upload Speed") + ": ") { FontSize = 32 };
            // The value is shown with two decimals in the current culture, followed by the unit.
            // For example, 0.85 gives "0.85 Mbps" in an English culture.
            Run uploadRun = new Run(string.Format(Thread.CurrentThread.CurrentCulture, "{0:0.00} " + uploadUnit, uploadSpeedValue)) { FontSize = 32, Bold = Independentsoft.Office.ExtendedBoolean.False };
            uploadText.Add(uploadPrompt);
            uploadText.Add(uploadRun);

            Paragraph downloadText = new Paragraph();
            Run downloadPrompt = new Run(IL8NHelper._getstring(category, "S256", "Download Speed") + ": ") { FontSize = 32 };
            Run downloadRun = new Run(string.Format(Thread.CurrentThread.CurrentCulture, "{0:0.00} " + downloadUnit, downloadSpeedValue)) { FontSize = 32, Bold = Independentsoft.Office.ExtendedBoolean.False };
            downloadText.Add(downloadPrompt);
            downloadText.Add(downloadRun);

            Row row = OfficeApiUtil.AddRowToTable(table,
                new Paragraph[] { uploadText, downloadText },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                _defaultFontName, 32, false, false, colWidths);

            // Only the text row is marked as a repeating header and colored; the gauge row below
            // it is not.
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            OvalGauge gauge = GetBandwidthMeter(uploadSpeedValue);
            // The bitmap is 50 pixels larger than the gauge in each direction and filled white,
            // and the gauge is drawn at (25, 25). For example, a 200×200 gauge gives a 250×250
            // image with a 25-pixel white border on every side.
            Bitmap bitmap = new System.Drawing.Bitmap(gauge.Width + 50, gauge.Height + 50);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.FillRectangle(Brushes.White, 0, 0, gauge.Width + 50, gauge.Height + 50);
            // DrawToBitmap renders the WinForms control off-screen, so the gauge does not need to
            // be shown on a form.
            gauge.DrawToBitmap(bitmap, new Rectangle(25, 25, gauge.Width, gauge.Height));

            Paragraph uploadGaugeParagraph = OfficeApiUtil.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Left);

            OvalGauge gauge2 = GetBandwidthMeter(downloadSpeedValue);
            Bitmap bitmap2 = new Bitmap(gauge2.Width + 50, gauge2.Height + 50);
            System.Drawing.Graphics graphics2 = System.Drawing.Graphics.FromImage(bitmap2);
            graphics2.FillRectangle(Brushes.White, 0, 0, gauge2.Width + 50, gauge2.Height + 50);
            gauge2.DrawToBitmap(bitmap2, new Rectangle(25, 25, gauge2.Width, gauge2.Height));

            Paragraph downloadGaugeParagraph = OfficeApiUtil.GetParagraphFromImage(bitmap2, HorizontalAlignmentType.Left);

            // The second row holds the two gauge images in the same order as the text row: upload
            // first, then download.
            OfficeApiUtil.AddRowToTable(table,
                new Paragraph[] { uploadGaugeParagraph, downloadGaugeParagraph },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                _defaultFontName, 20, false, false, colWidths);

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Formats a counter as the number followed by " - ". For example, 3 gives "3 - " and 12
        /// gives "12 - ".
        /// </summary>
        public static string GetSpacingForToc(int count)
        {
            if (count < 10)
                return count.ToString() + " - ";
            else
                return count.ToString() + " - ";
        }
      
        /// <summary>
        /// Adds text as a centered paragraph at size 22, with an empty paragraph before and after
        /// it.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument body)
        {
            OfficeApiUtil.AddEmptyParagraph(body);
            OfficeApiUtil.AddParagraph(body, text, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(body);
        }

        /// <summary>
        /// For each MsbaRange, writes a heading with the range and a five-column table listing
        /// every issue of every scanned machine. Machines are sorted by IP, and the IP and computer
        /// cells are merged down over all of a machine's issue rows. In summary mode, each range
        /// gets its own note counting the rows left out.
        /// </summary>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            foreach (MsbaRange msbaRange in networkAssessment.MsbaRanges)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc,
                IL8NHelper._getstring(category, "S349", "IP Range for Patch scan") + ": " + msbaRange.Range,
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);

                Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
                // Widths 10, 15, 25, 25 and 25 add up to 100 and are shared by the header and all
                // data rows.
                int[] colWidths = new int[] { 10, 15, 25, 25, 25 };

                Row row = OfficeApiUtil.AddRowToTable(table,
                    new string[] {
                        IL8NHelper._getstring(category, "S154", "IP Address"),
                        IL8NHelper._getstring(category, "S162", "Computer Name"),
                        IL8NHelper._getstring(category, "S387", "Issue"),
                        IL8NHelper._getstring(category, "S388", "Score"),
                        IL8NHelper._getstring(category, "S386", "Assessment")
                    },
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);

                table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
                table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
                table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

                AddTableHeadingRowRepeat(row);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

                // rowIndex is not used as a position. It holds the total number of issues in the
                // range, counted over every Msba, including any later skipped for a repeated key.
                int rowIndex = 0;

                // Calculate the actual row count
                for (int i = 0; i < msbaRange.Msbas.Count; i++)
                {
                    Msba msba = msbaRange.Msbas[i];
                    rowIndex += msba.IssueList.Count;
                }

                // sort the IPs correctly
                SortedDictionary<string, Msba> sortedIps = new SortedDictionary<string, Msba>();
                for (int i = 0; i < msbaRange.Msbas.Count; i++)
                {
                    Msba msba = msbaRange.Msbas[i];
                    // Machines are keyed by the output of MakeSortableIp, so the SortedDictionary
                    // returns them in key order. If two entries produce the same key, only the
                    // first one is kept.
                    string sortableIp = NetworkAssessmentModel.MakeSortableIp(msba.Ip);
                    if (!sortedIps.ContainsKey(sortableIp))
                        sortedIps.Add(sortableIp, msba);
                }

                // maxRows is computed from the full issue count, so the row limit applies across
                // all machines of this range together.
                int maxRows = GetMaxRows(onlySummary, rowIndex);
                int currentRow = 0;
                IDictionaryEnumerator dicEnumerator = (IDictionaryEnumerator)sortedIps.GetEnumerator();
                int rowClrIndex = 0;
                while (dicEnumerator.MoveNext())
                {
                    Msba msba = (Msba)dicEnumerator.Value;
                    // A machine without issues adds no rows and does not advance rowClrIndex, so
                    // it does not affect the alternating shading.
                    if (msba.IssueList.Count < 1)
                        continue; // nothing to do

                    // critical: 0 = nothing, 1 = warn, 2 = fail
                    int overallCritical = GetOverallCritical(msba.IssueList);

                    for (int i = 0; i < msba.IssueList.Count; i++)
                    {
                        MbsaIssue issue = msba.IssueList[i];

                        Row dataRow = new Row(); // create a new row

                        Cell ipCell = new Cell();
                        Cell compCell = new Cell();
                        Cell issueCell = new Cell();
                        Cell scoreCell = new Cell();
                        Cell resultCell = new Cell();

                        bool first = true;
                        // Only a machine's first issue row shows the IP and computer name. Their
                        // style comes from overallCritical: red when it is 1, red with the flag
                        // that the issue cells set from bold when it is 2, and default otherwise.
                        if (i == 0)
                        {
                            if (overallCritical == 1)
                            {
                                Paragraph compPar = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, new Color("Red"));
                                compCell.Add(compPar);
                                Paragraph ipPar = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, new Color("Red"));
                                ipCell.Add(ipPar);
                            }
                            else if (overallCritical == 2)
                            {
                                Paragraph compPar = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red"));
                                compCell.Add(compPar);
                                Paragraph ipPar = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red"));
                                ipCell.Add(ipPar);
                            }
                            else
                            {
                                Paragraph compPar = OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                                compCell.Add(compPar);
                                Paragraph ipPar = OfficeApiUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                                ipCell.Add(ipPar);
                            }
                        }
                        else
                        {
                            // Rows after the first one for a machine continue the merged IP and
                            // computer cells.
                            first = false;

                            // Continuation cells still get an empty paragraph, because a Word
                            // table cell must contain at least one paragraph.
                            Paragraph compPar = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                            compCell.Add(compPar);
                            Paragraph ipPar = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                            ipCell.Add(ipPar);
                        }

                        // Top on the first issue row and Continuation on the rest merge each
                        // machine's IP and computer cells vertically into one cell spanning all
                        // its issue rows.
                        compCell.VerticallyMergedCell = new VerticallyMergedCell(first ? MergeCellType.Top : MergeCellType.Continuation);
                        ipCell.VerticallyMergedCell = new VerticallyMergedCell(first ? MergeCellType.Top : MergeCellType.Continuation);

                        // A Score containing "failed" in any letter case is shown in red, and it
                        // is also bold unless it contains the exact lowercase text "non-critical".
                        // For example, "Failed (critical)" is red and bold, "Failed
                        // (non-critical)" is red only, and "Passed" uses the default style.
                        if (issue.Score.ToLower().IndexOf("failed") >= 0)
                        {
                            bool bold = false;
                            if (issue.Score.IndexOf("non-critical") < 0)
                            {
                                bold = true;
                            }//if(issue.Score...)

                            Paragraph issuePar = OfficeApiUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, new Color("Red"));
                            issueCell.Add(issuePar);
                            Paragraph scorePar = OfficeApiUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, new Color("Red"));
                            scoreCell.Add(scorePar);
                            Paragraph resPar = OfficeApiUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, new Color("Red"));
                            resultCell.Add(resPar);
                        }
                        else
                        {
                            Paragraph issuePar = OfficeApiUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                            issueCell.Add(issuePar);
                            Paragraph scorePar = OfficeApiUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                            scoreCell.Add(scorePar);
                            Paragraph resPar = OfficeApiUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                            resultCell.Add(resPar);
                        }

                        // The check runs after the cells are built, so the row that would go over
                        // the limit is discarded. break leaves only the issue loop; each later
                        // machine then counts one more row and breaks again, so no row past
                        // maxRows is ever added.
                        currentRow++;
                        if (currentRow > maxRows)
                            break;

                        dataRow.Add(ipCell);
                        dataRow.Add(compCell);
                        dataRow.Add(issueCell);
                        dataRow.Add(scoreCell);
                        dataRow.Add(resultCell);

                        // rowClrIndex advances once per machine, not per row, so shading
                        // alternates by machine group: all issue rows of the second, fourth and
                        // later even-numbered machines are shaded.
                        if (rowClrIndex % 2 == 1)
                        {
                            // Shading is applied cell by cell, before the row is added to the
                            // table.
                            OfficeApiUtil.SetCellShade(ipCell, _colorAlternateRowColor);
                            OfficeApiUtil.SetCellShade(compCell, _colorAlternateRowColor);
                            OfficeApiUtil.SetCellShade(issueCell, _colorAlternateRowColor);
                            OfficeApiUtil.SetCellShade(scoreCell, _colorAlternateRowColor);
                            OfficeApiUtil.SetCellShade(resultCell, _colorAlternateRowColor);
                        }

                        table.Add(dataRow);
                        
                    } // for (int i = 0; i < msba.IssueList.Count; i++) 

                    rowClrIndex++;
                } // while (dicEnumerator.MoveNext())

                assessmentDoc.Body.Add(table);

                if (onlySummary)
                {
                    // additional is the issue count minus the limit. For example, 120 issues with
                    // maxRows 50 gives "70 additional Patch rows…". The note is added whenever
                    // onlySummary is set, even when the result is 0 or negative.
                    int additional = rowIndex - maxRows;
                    OfficeApiUtil.AddParagraph(assessmentDoc, additional + " " + IL8NHelper._getstring(category, "S389", "additional Patch row") + HasS(additional) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                } // if (onlySummary)
            }//foreach msbarange
        }

        /// <summary>
        /// Lists each NDT speed test as a row with server, location, download, upload and slowest
        /// link. Offline servers are grayed out, and results equal to the overall best or minimum
        /// speed are highlighted.
        /// </summary>
        public static void AddSpeedtestTable(WordDocument assessmentDoc, NetworkAssessmentModel data)
        {
            if (data.InternetAccess == null)
            {
                return; // nothing to do
            } // if (data.InternetAccess == null)

            if (string.IsNullOrEmpty(data.InternetAccess.UploadSpeed))
            {
                return; // nothing to do
            } // if (string.IsNullOrEmpty(data.InternetAccess.UploadSpeed))

            if (string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
            {
                return; // nothing to do
            } // if (string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))


            // The same speed checks as AddSpeedtestGauges apply here, and an empty NdtList also
            // adds no table.
            if (data.NdtList.Count < 1)
            {
                return; // nothing to do
            }

            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            int[] colWidths = new int[] { 29, 21, 10, 10, 30 };

            // The first header is fixed text; the other four headers are localized.
            Row row = OfficeApiUtil.AddRowToTable(table,
                new string[] { 
                    "NDT Server",
                    IL8NHelper._getstring(category, "S369", "Location"),
                    IL8NHelper._getstring(category, "S381", "Download"),
                    IL8NHelper._getstring(category, "S384", "Upload"),
                    IL8NHelper._getstring(category, "S398", "Slowest Link in End-to-End Path")
                },
                HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // Starts at 1 because the header occupies table row 0, so rowIndex is the table index
            // of the row being added.
            int rowIndex = 1;
            foreach (Ndt ndt in data.NdtList)
            {
                try
                {
                    Row dataRow = new Row();    // create a new row
                    Cell serverCell = new Cell();
                    Cell locationCell = new Cell();
                    Cell downloadCell = new Cell();
                    Cell uploadCell = new Cell();
                    Cell slowestCell = new Cell();
                    // An empty download string marks the server as offline. The row is drawn in
                    // gray, the speed cells are left empty, and the last column gets the localized
                    // offline message.
                    if (ndt.download == "") // Offline
                    {
                        Color gray = new Color(System.Drawing.Color.FromArgb(153, 153, 153));
                        serverCell.Add(OfficeApiUtil.CreateParagraph(ndt.server, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, gray));
                        locationCell.Add(OfficeApiUtil.CreateParagraph(ndt.location, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, gray));
                        downloadCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, gray));
                        uploadCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, gray));
                        slowestCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S399", "NDT server offline at time of run."), HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, gray));
                    }
                    else
                    {
                        serverCell.Add(OfficeApiUtil.CreateParagraph(ndt.server, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        locationCell.Add(OfficeApiUtil.CreateParagraph(ndt.location, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        // Matching uses exact string equality with the speeds stored in
                        // InternetAccess. A value equal to the overall speed is green, one equal
                        // to the minimum is red, and the green test runs first, so if both stored
                        // values are equal the cell is green.
                        if (ndt.download == data.InternetAccess.DownloadSpeed)
                        {
                            downloadCell.Add(OfficeApiUtil.CreateParagraph(ndt.download, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("DarkGreen")));
                        }
                        else if (ndt.download == data.InternetAccess.DownloadSpeedMin)
                        {
                            downloadCell.Add(OfficeApiUtil.CreateParagraph(ndt.download, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red")));
                        }
                        else
                        {
                            downloadCell.Add(OfficeApiUtil.CreateParagraph(ndt.download, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                        // Upload cells use the same exact-match coloring against UploadSpeed and
                        // UploadSpeedMin.
                        if (ndt.upload == data.InternetAccess.UploadSpeed)
                        {
                            uploadCell.Add(OfficeApiUtil.CreateParagraph(ndt.upload, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("DarkGreen")));
                        }
                        else if (ndt.upload == data.InternetAccess.UploadSpeedMin)
                        {
                            uploadCell.Add(OfficeApiUtil.CreateParagraph(ndt.upload, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Color("Red")));
                        }
                        else
                        {
                            uploadCell.Add(OfficeApiUtil.CreateParagraph(ndt.upload, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                        slowestCell.Add(OfficeApiUtil.CreateParagraph(ndt.slowestLink, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }

                    dataRow.Add(serverCell);
                    dataRow.Add(locationCell);
                    dataRow.Add(downloadCell);
                    dataRow.Add(uploadCell);
                    dataRow.Add(slowestCell);

                    table.Add(dataRow);

                    // Even table indexes (the second, fourth and later data rows) are shaded pale
                    // yellow after the row is added.
                    if (rowIndex % 2 == 0)
                    {
                        OfficeApiUtil.SetRowColor(table, rowIndex, System.Drawing.Color.FromArgb(255, 255, 220));//Pale yellow
                    }
                    rowIndex++;
                }
                catch (Exception e)
                {
                    // A failing row is logged and skipped, and the loop moves on to the next NDT
                    // entry. In that case rowIndex is not advanced.
                    ReportLogger.Log("Error adding row: " + e.ToString());
                }

            }

            assessmentDoc.Body.Add(table);
        }


        /// <summary>
        /// Writes one applications table per domain, through AddApplicationsTableForDomain, using
        /// the domain-to-applications map from GetAllMajorApps2. If the map is empty, a single
        /// message paragraph is written instead.
        /// </summary>
        public static void AddMajorAppsSection2(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data)
        {
            try
            {
            Dictionary<string, List<Application>> results = data.GetAllMajorApps2();
            if (results.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S204", "No major applications were discovered."), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
                return;
            } // if (results.Count < 1)

            bool firstTable = true; // so we can add a smaller empty paragraph for all tables except for the first one
            // Domains are visited in the order the returned Dictionary enumerates them.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)results.GetEnumerator();
            while (enumerator.MoveNext())
            {
                List<Application> applicationList = (List<Application>)enumerator.Value;
                string domain = (string)enumerator.Key;
                // Entries with a null or empty domain key are skipped, and they do not use up the
                // firstTable slot.
                if (string.IsNullOrEmpty(domain))
                    continue; // skip

                // Capitalize domain name                        
                domain = domain.ToUpper();
                // Only the first domain actually written gets firstTable = true.
                AddApplicationsTableForDomain(assessmentDoc, onlySummary, domain, applicationList, firstTable);
                firstTable = false;
            } // while(enumerator.MoveNext())  
            }
            catch (Exception e)
            {
                // Any exception stops the section and is written to the console only. Tables
                // already appended to the document stay there.
                Console.WriteLine(e.ToString());
            }
        }
    }
}
