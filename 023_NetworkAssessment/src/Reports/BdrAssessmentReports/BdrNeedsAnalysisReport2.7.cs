/*
 * Appends sections to a Word report as part of BdrNeedsAnalysisReport2: a network speed test
 * section with speed labels and gauge images, a cloud services table, SQL Server tables, and
 * On-Premises Exchange Server tables. Each section method writes a heading prefixed with the
 * caller's section number, then adds its tables or a "None detected" line to doc.Body, so sections
 * appear in the order the caller invokes them. All visible text goes through IL8NHelper._getstring
 * with the class-level category value, a key and an English fallback. The remaining helpers
 * collect the issue details that apply to the assessment data, turn a SQL Server version string
 * into a product name, and build a table row from an array of paragraphs and column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using MindFusion.Gauges.WinForms;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Message text for when no device matches the requirements; it is static but not readonly,
        /// so it can be reassigned at run time.
        /// </summary>
        private static string NO_OBVENIA_SOLUTION = "No devices found that match the requirements.";

        /**************************************************************************/

        public static void AddSpeedtestGauges(WordDocument doc, AssessmentData data, int num)
        {
            // Both speeds are required; if either is missing the method returns before writing
            // anything, so no heading or page break appears.
            if (String.IsNullOrEmpty(data.uploadSpeed))
            {
                return;
            }
            if (String.IsNullOrEmpty(data.downloadSpeed))
            {
                return;
            }
            // Starts a new page with a numbered heading, for example num 5 gives "5 - Network
            // Speed Test".
            OfficeWordAPIUtil.AddPageBreakH1(doc, num + " - " + IL8NHelper._getstring(category, "S87", "Network Speed Test"));

            List<Ndt> ndtServers = data.GetNdtServer();
            // The error message replaces the whole section only when at least one NDT server is
            // recorded and at least one error was counted; with an empty server list the gauges
            // are still drawn from the stored speeds.
            if (ndtServers.Count > 0 && data.GetNdtErrorCount() > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S88", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", HorizontalAlignmentType.Left, false, false, false);
                return;
            }


            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S89", "This section displays upload and download speed from various locations world-wide.  The tests were performed at a particular point in time and may be affected by current network conditions.") + " ", HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);

            // The first row holds the text labels, with download in the left cell and upload in
            // the right; both branches below add a second row of images in the same cell order.
            Table gaugesTable = new Table();
            Row gaugesdownloadRow = new Row();
            Cell gaugesdownloadCell = new Cell();

            Paragraph gaugesdownloadParagraph = new Paragraph();

            Run gaugesdownloadLabelRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S171", "Download Speed") + ": ");
            Run gaugesdownloadDataRun = OfficeWordAPIUtil.CreateRun(data.downloadSpeed, true);

            gaugesdownloadParagraph.Add(gaugesdownloadLabelRun);
            gaugesdownloadParagraph.Add(gaugesdownloadDataRun);
            gaugesdownloadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            gaugesdownloadCell.Add(gaugesdownloadParagraph);

            Cell gaugesuploadCell = new Cell();

            Paragraph gaugesuploadParagraph = new Paragraph();

            Run gaugesuploadLabelRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S172", "Upload Speed") + ": ");
            Run gaugesuploadDataRun = OfficeWordAPIUtil.CreateRun(data.uploadSpeed, true);

            gaugesuploadParagraph.Add(gaugesuploadLabelRun);
            gaugesuploadParagraph.Add(gaugesuploadDataRun);
            gaugesuploadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            gaugesuploadCell.Add(gaugesuploadParagraph);

            gaugesdownloadRow.Add(gaugesdownloadCell);
            gaugesdownloadRow.Add(gaugesuploadCell);

            gaugesTable.Add(gaugesdownloadRow);

            // The modernization flag picks the image style: speedometer bitmaps from
            // RiskMeterUtil, or OvalGauge controls rendered to PNG.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The speed string must be "<number> <units>", for example "94.3 Mbps" gives 94.3
                // and "Mbps"; with no space, reading element [1] throws, and a non-numeric first
                // part makes float.Parse throw, using the current culture's number format.
                string[] uploadFloatParsed = data.uploadSpeed.Split(' ');
                float uploadFloatVal = float.Parse(uploadFloatParsed[0]);
                string uploadFloatUnits = uploadFloatParsed[1];

                Bitmap uploadSpeedometerImage = RiskMeterUtil.DrawInternetSpeedometer2020(uploadFloatVal, uploadFloatUnits);
                byte[] uploadImageBytes = OfficeWordAPIUtil.BmpToBytes(uploadSpeedometerImage);
                // Each speedometer image is placed at a fixed size of 312 by 297, whatever the
                // bitmap's own size.
                DrawingObject uploadImageDrawingObject = Graphics.GetPicture(uploadImageBytes, 312, 297);
                Paragraph uploadImageDrawingParagraph = new Paragraph();
                Run uploadImageDrawingRun = new Run();
                uploadImageDrawingRun.Add(uploadImageDrawingObject);
                uploadImageDrawingParagraph.Add(uploadImageDrawingRun);

                string[] downloadFloatParsed = data.downloadSpeed.Split(' ');
                float downloadFloatVal = float.Parse(downloadFloatParsed[0]);
                string downloadFloatUnits = downloadFloatParsed[1];

                Bitmap downloadSpeedometerImage = RiskMeterUtil.DrawInternetSpeedometer2020(downloadFloatVal, downloadFloatUnits);
                byte[] downloadImageBytes = OfficeWordAPIUtil.BmpToBytes(downloadSpeedometerImage);
                DrawingObject downloadImageDrawingObject = Graphics.GetPicture(downloadImageBytes, 312, 297);
                Paragraph downloadImageDrawingParagraph = new Paragraph();
                Run downloadImageDrawingRun = new Run();
                downloadImageDrawingRun.Add(downloadImageDrawingObject);
                downloadImageDrawingParagraph.Add(downloadImageDrawingRun);
                
                // Only the upload image paragraph is right-aligned; the download image keeps the
                // default alignment.
                uploadImageDrawingParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;

                Row speedometerRow = new Row();
                Cell speedometerDownloadCell = new Cell();
                Cell speedometerUploadCell = new Cell();
                speedometerDownloadCell.Add(downloadImageDrawingParagraph);
                speedometerUploadCell.Add(uploadImageDrawingParagraph);
                speedometerRow.Add(speedometerDownloadCell);
                speedometerRow.Add(speedometerUploadCell);
                gaugesTable.Add(speedometerRow);
                // The whole table is centered only in this branch; the legacy branch leaves the
                // table's alignment as it is.
                gaugesTable.Alignment = HorizontalAlignmentType.Center;
                doc.Body.Add(gaugesTable);

            }
            else
            {
                // The legacy gauge uses only the numeric part of the speed, so a units part is not
                // required here and a bare number such as "94.3" also works.
                string[] uploadFloatParsed = data.uploadSpeed.Split(' ');
                float uploadFloatVal = float.Parse(uploadFloatParsed[0]);
                // Both gauges are requested at 500 by 380, so the upload and download images match
                // in size.
                int figureWidthUpload = 500;
                int figureHeightUpload = 380;
                OvalGauge uploadBandwidthMeter = NetworkClientRiskReport.GetBandwidthMeter(uploadFloatVal, figureWidthUpload, figureHeightUpload);
                // The bitmap is 50 pixels larger than the gauge in each direction. Drawing the
                // gauge at offset (25, 25) below leaves a 25-pixel margin on every side; for
                // example, a 500 by 380 gauge gives a 550 by 430 bitmap.
                Bitmap uploadGaugeForImage = new Bitmap(uploadBandwidthMeter.Width + 50, uploadBandwidthMeter.Height + 50);
                System.Drawing.Graphics uploadGraphicsForImage = System.Drawing.Graphics.FromImage(uploadGaugeForImage);

                // The bitmap is filled with white first, so the margin and any area the gauge does
                // not paint show as white rather than transparent in the PNG.
                uploadGraphicsForImage.FillRectangle(Brushes.White, 0, 0, uploadBandwidthMeter.Width + 50, uploadBandwidthMeter.Height + 50);
                uploadBandwidthMeter.DrawToBitmap(uploadGaugeForImage, new Rectangle(25, 25, uploadBandwidthMeter.Width, uploadBandwidthMeter.Height));
                MemoryStream uploadGaugeMemoryStream = new MemoryStream();
                uploadGaugeForImage.Save(uploadGaugeMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
                byte[] uploadGaugeImageBytes = uploadGaugeMemoryStream.ToArray();
                // The picture is inserted 100 smaller than the bitmap in each direction, for
                // example 550 by 430 becomes 450 by 330.
                DrawingObject uploadImageDrawingObject = Graphics.GetPicture(uploadGaugeImageBytes, uploadGaugeForImage.Width-100, uploadGaugeForImage.Height-100);
                Paragraph uploadImageDrawingParagraph = new Paragraph();
                Run uploadImageDrawingRun = new Run();
                uploadImageDrawingRun.Add(uploadImageDrawingObject);
                uploadImageDrawingParagraph.Add(uploadImageDrawingRun);

                // The download gauge repeats the upload steps, with the same size, margin and PNG
                // encoding.
                string[] downloadFloatParsed = data.downloadSpeed.Split(' ');
                float downloadFloatVal = float.Parse(downloadFloatParsed[0]);

                OvalGauge downloadBandwidthMeter = NetworkClientRiskReport.GetBandwidthMeter(downloadFloatVal, figureWidthUpload, figureHeightUpload);
                Bitmap downloadGaugeForImage = new Bitmap(downloadBandwidthMeter.Width + 50, downloadBandwidthMeter.Height + 50);
                System.Drawing.Graphics downloadGraphicsForImage = System.Drawing.Graphics.FromImage(downloadGaugeForImage);

                downloadGraphicsForImage.FillRectangle(Brushes.White, 0, 0, downloadBandwidthMeter.Width + 50, downloadBandwidthMeter.Height + 50);
                downloadBandwidthMeter.DrawToBitmap(downloadGaugeForImage, new Rectangle(25, 25, downloadBandwidthMeter.Width, downloadBandwidthMeter.Height));
                MemoryStream downloadGaugeMemoryStream = new MemoryStream();
                downloadGaugeForImage.Save(downloadGaugeMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
                byte[] downloadGaugeImageBytes = downloadGaugeMemoryStream.ToArray();
                DrawingObject downloadImageDrawingObject = Graphics.GetPicture(downloadGaugeImageBytes, downloadGaugeForImage.Width-100, downloadGaugeForImage.Height-100);
                Paragraph downloadImageDrawingParagraph = new Paragraph();
                Run downloadImageDrawingRun = new Run();
                downloadImageDrawingRun.Add(downloadImageDrawingObject);
                downloadImageDrawingParagraph.Add(downloadImageDrawingRun);

                Row gaugesRow = new Row();
                Cell downloadCell = new Cell();
                Cell uploadCell = new Cell();
                downloadCell.Add(downloadImageDrawingParagraph);
                uploadCell.Add(uploadImageDrawingParagraph);
                gaugesRow.Add(downloadCell);
                gaugesRow.Add(uploadCell);
                gaugesTable.Add(gaugesRow);
                // Unlike the modernized branch, the table is added without setting its alignment.
                doc.Body.Add(gaugesTable);
            }
            
        }

        /**************************************************************************/
        private static void CloudServices(WordDocument doc, AssessmentData ad, List<CloudService> cloudServices, int num)
        {
            // The heading uses the "Heading 1" style without a page break, so this section follows
            // the previous one on the same page.
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S17", "Cloud Services"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Table cloudServicesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Column widths are percentages, and the three values add up to 100.
            int[] pctWidth = new int[] { 33, 34, 33 };

            //add header
            Paragraph[] headerContents = new Paragraph[3];
            headerContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S148", "Detected Cloud Service"), HorizontalAlignmentType.Left);
            headerContents[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S149", "Service Type"), HorizontalAlignmentType.Left);
            headerContents[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S150", "Systems"), HorizontalAlignmentType.Left);
            ReportModernUtil.CreateHeaderRowReportModernization(headerContents, pctWidth, "", cloudServicesTable, false, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // The header array is reused for every data row and refilled before each row is
            // created.
            foreach (CloudService cs in cloudServices)
            {
                string computerNames = string.Empty;
                StringBuilder builder = new StringBuilder();

                // A service with null Computers gets an empty Systems cell instead of an
                // exception.
                if (cs.Computers != null)
                {
                    foreach (Computer c in cs.Computers)
                    {
                        if (!String.IsNullOrEmpty(c.Name))
                        {
                            // Names are joined with a comma and no space, and null or empty names
                            // are skipped; for example, "PC1", "" and "PC2" give "PC1,PC2".
                            builder.Append(c.Name).Append(",");
                        }
                    }
                }

                if (builder.Length > 0)
                {
                    // Drops the trailing comma that the loop leaves after the last name.
                    builder.Length -= 1;
                }
                computerNames = builder.ToString();

                headerContents[0] = OfficeWordAPIUtil.CreateParagraph(cs.Name, HorizontalAlignmentType.Left);
                headerContents[1] = OfficeWordAPIUtil.CreateParagraph(cs.ServiceType, HorizontalAlignmentType.Left);
                headerContents[2] = OfficeWordAPIUtil.CreateParagraph(computerNames, HorizontalAlignmentType.Left);
                ReportModernUtil.CreateRowReportModernization(headerContents, pctWidth, cloudServicesTable, "", 1);
            }

            // A count above one is taken as the header plus at least one service row; otherwise
            // the "None detected" line is written instead of the table.
            if( cloudServicesTable.Content.Count > 1 )
            {
                doc.Body.Add(cloudServicesTable);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S173", "None detected"), HorizontalAlignmentType.Left, false, true);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /**************************************************************************/
        private static void SqlServers(WordDocument doc, AssessmentData ad, int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S18", "SQL Servers"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Servers come grouped under string keys; each key is written as a paragraph above its
            // own table.
            var sqls = ad.GetSqlServers();
            foreach (string note in sqls.Keys)
            {
                OfficeWordAPIUtil.AddParagraph(doc, note, HorizontalAlignmentType.Left, true);

                //make a table.  this is an expected placement for this sort of stuff
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Three columns of 33/34/33 percent, matching the Server Name, Instance and
                // Version headers.
                int[] pctWidth = new int[] { 33, 34, 33 };

                //add header
                Paragraph[] headerContents = new Paragraph[3];
                headerContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S116", "Server Name"), HorizontalAlignmentType.Left);
                headerContents[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S117", "Instance"), HorizontalAlignmentType.Left);
                headerContents[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S118", "Version"), HorizontalAlignmentType.Left);
                ReportModernUtil.CreateHeaderRowReportModernization(headerContents, pctWidth, "", table, false, false, OfficeWordAPIUtil.ReportModernizationTableType);

                foreach (SqlServer cmi in sqls[note])
                {
                    // The Instance column shows the server alone, or server/instance when an
                    // instance name is present, for example "SRV01/SQLEXPRESS".
                    string instance = cmi.Server;
                    if (!String.IsNullOrEmpty(cmi.Instance))
                    {
                        instance += "/" + cmi.Instance;
                    }

                    headerContents[0] = OfficeWordAPIUtil.CreateParagraph(cmi.Server, HorizontalAlignmentType.Left);
                    headerContents[1] = OfficeWordAPIUtil.CreateParagraph(instance, HorizontalAlignmentType.Left);
                    // The Version column shows the product name from GetSqlServerEdition, or the
                    // raw version string when no prefix matches.
                    headerContents[2] = OfficeWordAPIUtil.CreateParagraph(GetSqlServerEdition(cmi.Version), HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(headerContents, pctWidth, table, "", 1);
                }

                // A table is added for every key, even if that key's list is empty, in which case
                // the table has only its header.
                doc.Body.Add(table);
            }

            // "None detected" appears only when there are no keys at all.
            if (sqls.Keys.Count() == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S173", "None detected"), HorizontalAlignmentType.Left, false, true);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }


        /**************************************************************************/
        private static void ExchangeServers(WordDocument doc, AssessmentData ad, int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S19", "On-Premises Exchange Servers"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Records whether any group was written, so the "None detected" line is shown only
            // when the server collection has no keys.
            bool added = false;

            var exchsList = ad.GetExchangeServers(true);
            foreach (string exch in exchsList.Keys)
            {
                OfficeWordAPIUtil.AddParagraph(doc, exch, HorizontalAlignmentType.Left, true);

                //make a table.  this is an expected placement for this sort of stuff
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Two equal columns for name and version.
                int[] pctWidth = new int[] { 50, 50 };

                //add header
                Paragraph[] headerContents = new Paragraph[2];
                headerContents[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S119", "Exchange Server Name"), HorizontalAlignmentType.Left);
                headerContents[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S118", "Version"), HorizontalAlignmentType.Left);
                ReportModernUtil.CreateHeaderRowReportModernization(headerContents, pctWidth, "", table, false, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Each server adds one row, reusing the header array as the other sections do.
                foreach (ExchangeServer exsrv in exchsList[exch])
                {
                    headerContents[0] = OfficeWordAPIUtil.CreateParagraph(exsrv.Name, HorizontalAlignmentType.Left);
                    headerContents[1] = OfficeWordAPIUtil.CreateParagraph(exsrv.Version, HorizontalAlignmentType.Left);
                    ReportModernUtil.CreateRowReportModernization(headerContents, pctWidth, table, "", 1);
                }

                doc.Body.Add(table);

                added = true;
            }

            // Unlike the other sections, this one adds no empty paragraphs after its content.
            if (!added)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S173", "None detected"), HorizontalAlignmentType.Left, false, true);
            }
        }

        /// <summary>
        /// Holds four values set together by the constructor. Until the constructor assigns them,
        /// the integer fields default to -1 and ExpectedResult to an empty string.
        /// </summary>
        private class ObveniaTestObject
        {
            public int Offsite = -1;
            public int Current = -1;
            public int Max = -1;
            public string ExpectedResult = "";

            public ObveniaTestObject(int offsite, int current, int max, string expectedResult)
            {
                Offsite = offsite;
                Current = current;
                Max = max;
                ExpectedResult = expectedResult;
            }
        }

        /// <summary>
        /// Returns only the issue types that Issue.HasIssue reports as present, in the order the
        /// enum declares them.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, Issue.ReportParameterCollection reportParameterCollection)
        {
            List<IssueDetail> list = new List<IssueDetail>();
            Dictionary<string, string> mitigationDictionary = new Dictionary<string, string>();
            // Each value of BdrIssueType gets its own new BdrIssueDetail, so the details in the
            // list are separate objects.
            foreach (Issue.BdrIssueType value in System.Enum.GetValues(typeof(Issue.BdrIssueType)))
            {
                BdrIssueDetail issueDetail = new BdrIssueDetail();
                issueDetail.IssueType = value;
                if (mitigationDictionary.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = mitigationDictionary[issueDetail.IssueType.ToString()];
                }
                BdrIssueDetail tempIssue = null;
                // issueDetail is passed by ref, so the object added to the list is whatever the
                // call leaves in that variable.
                if (Issue.HasIssue(ref issueDetail, data, surveys, tempIssue, isQuick, reportParameterCollection))
                {
                    list.Add(issueDetail);
                }
            }
            return list;


        }

        /// <summary>
        /// Maps a version string to a product name by its prefix. For example, "10.50.1600.1"
        /// matches "10.5" and gives "SQL Server 2008 R2", while "10.0.5500.0" gives "SQL Server
        /// 2008". Null or empty input returns an empty string, and a version with no matching
        /// prefix, such as "13.0.1601.5", is returned unchanged.
        /// </summary>
        public static string GetSqlServerEdition(string version)
        {
            string sqlQuery = version;
            if (string.IsNullOrEmpty(version))
            {
                sqlQuery = string.Empty;
            }
            else if (version.StartsWith("6.5"))
            {
                sqlQuery = "SQL Server 6.5";
            }
            else if (version.StartsWith("7."))
            {
                sqlQuery = "SQL Server 7.0";
            }
            else if (version.StartsWith("8."))
            {
                sqlQuery = "SQL Server 2000";
            }
            else if (version.StartsWith("9."))
            {
                sqlQuery = "SQL Server 2005";
            }
            else if (version.StartsWith("10.0"))
            {
                sqlQuery = "SQL Server 2008";
            }
            else if (version.StartsWith("10.5"))
            {
                sqlQuery = "SQL Server 2008 R2";
            }
            else if (version.StartsWith("11."))
            {
                sqlQuery = "SQL Server 2012";
            }
            else if (version.StartsWith("12."))
            {
                sqlQuery = "SQL Server 2014";
            }
            return sqlQuery;
        }

        /// <summary>
        /// Builds one cell per paragraph, taking the widths from pctWidth by position, so pctWidth
        /// needs at least as many entries as contents or indexing throws.
        /// </summary>
        public static Row AddRow(Paragraph[] contents, int[] pctWidth, Table table, int overrideRowCount = -1)
        {
            Row row = new Row();
            int cellNum = 0;
            foreach (Paragraph p in contents)
            {
                Cell c = OfficeWordAPIUtil.CreateCell(p, pctWidth[cellNum++]);
                row.Add(c);
            }

            // Adds the row through the modernization helper with the current table type and passes
            // overrideRowCount through, -1 by default; the helper's return value is returned to
            // the caller.
            return ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, overrideRowCount);
        }
    }
}
