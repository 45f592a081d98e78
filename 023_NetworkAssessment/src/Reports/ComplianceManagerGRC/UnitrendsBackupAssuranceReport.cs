/*
 * Builds a landscape Word report that lists Unitrends backup status for each asset, using a JSON
 * string passed in as uniview. GenerateDocument lays the document out in a fixed order: styles,
 * header and footer, cover, table of contents, summary, then the backup status table, and saves
 * the result to the caller's stream. The table of contents links to bookmarks named "Summary" and
 * "BackupStatus", which DisplaySummary and DisplayBackupStatus create, so those names must stay in
 * step. The JSON is read into the nested UniView, Asset and LastBackup classes. Empty or
 * unparseable input produces a "no backups" message instead of a table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class UnitrendsBackupAssuranceReport
    {
        /// <summary>
        /// Category passed to every IL8NHelper lookup below, so the S1–S14 keys are resolved under
        /// this name; each lookup also carries its English fallback text.
        /// </summary>
        public string category = "Unitrends Backup Assurance Report";

        /// <summary>
        /// Writes the report into a MemoryStream and returns its contents. GenerateDocument logs
        /// exceptions and does not rethrow them, so a failure before doc.Save leaves the stream
        /// empty and this returns a zero-length array instead of throwing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, string uniview)
        {
            var stream = new MemoryStream();
            GenerateDocument(theme, reportStyle, stream, uniview);
            return stream.ToArray();
        }

        public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, string uniview)
        {
            // dataDAO is the same object as reportStyle, so the IsLandscape, HeaderPadding and
            // ReportName settings below all land on the caller's style instance.
            var dataDAO = reportStyle;
            // The thread culture is saved here and restored after the try/catch. Because the catch
            // does not rethrow, the restore runs both after a normal save and after a logged
            // failure.
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                var reportUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphsUtil = new ChartsAndGraphs(theme);

                var doc = new WordDocument();
                // Set before the header and footer are built and before the landscape page size is
                // applied, so the style object reports landscape while those steps run.
                reportStyle.IsLandscape = true;
                var margins = OfficeWordAPIUtil.Margins;
                var sect = new Section { PageMargins = margins };
                doc.Body.Section = sect;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // create header and footer
                var projectName = IL8NHelper._getstring(category, "S1", "Technical Review");
                // The upper-cased title becomes the header field, while the unmodified title goes
                // into ReportName.
                var fieldName = projectName.ToUpper();
                var documentCategory = IL8NHelper._getstring(category, "S2", "Unitrends Backup Assurance Report");

                dataDAO.HeaderPadding = 81;
                dataDAO.SetHeadersAndFootersReportModernization(doc, documentCategory, fieldName, dataDAO, theme, "");
                dataDAO.ReportName = new List<string> { projectName, documentCategory };

                // The page size comes from the style object in landscape form; the cover, table of
                // contents and sections are all added after this point.
                doc.Body.Section.PageSize = dataDAO.GetLandscapePageSize();
                dataDAO.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // A page break follows every section except the last, so the backup status table
                // ends the document.
                TableOfContent(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                DisplaySummary(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                DisplayBackupStatus(doc, uniview);

                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex.ToString());
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        private void TableOfContent(WordDocument doc)
        {
            // pageNumber is the section number, 1 for Summary and 2 for Backup Status, matching
            // the "1 - " and "2 - " prefixes in the section headings rather than a counted page.
            var pageNumber = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The modern path passes the number as an int, while the legacy path builds the prefix
            // string itself, so 1 becomes "1 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", IL8NHelper._getstring(category, "S4", "Summary"), pageNumber, doc, null, null);
                pageNumber++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("BackupStatus", IL8NHelper._getstring(category, "S5", "Backup Status"), pageNumber, doc, null, null);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", IL8NHelper._getstring(category, "S4", "Summary"), pageNumber + " - ", doc);
                pageNumber++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BackupStatus", IL8NHelper._getstring(category, "S5", "Backup Status"), pageNumber + " - ", doc);
            }
        }

        private void DisplaySummary(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S4", "Summary"), "Heading 1");
            // This bookmark name must match the "Summary" link target in TableOfContent.
            OfficeWordAPIUtil.AddBookmark("Summary", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "This report provides details on the latest backup statuses from Unitrends, which consolidates multiple backup solutions, and is designed to provide documentation of backup activity and assurance of backups. Data for this report is imported directly from the Unitrends console."), HorizontalAlignmentType.Center, false, false, false);
        }

        private void DisplayBackupStatus(WordDocument doc, string uniview)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S5", "Backup Status"), "Heading 1");
            // This bookmark name must match the "BackupStatus" link target in TableOfContent.
            OfficeWordAPIUtil.AddBookmark("BackupStatus", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The following table lists backup status from the various types of devices being backed up by Unitrends backup solutions. In some cases, individual instances may be backed up through host level backups or another means and not contain an individual backup status."), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // A null or empty string skips parsing, and parse errors are caught inside
            // DeserializeUniView, which also returns an empty UniView. In both cases assets starts
            // null and is replaced with an empty list next, so the Any check decides between the
            // table and the message.
            var data = !String.IsNullOrEmpty(uniview) ? DeserializeUniView(uniview) : new UniView();

            if (data.assets == null)
                data.assets = new List<Asset>();

            if (data.assets.Any())
            {
                // Column widths for the six header cells, in the same order as headerPara; both
                // arrays must stay six long if a column is added or removed.
                int[] phislength = { 20, 20, 20, 10, 10, 10 };

                Table Table1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                var headerPara = new Paragraph[6];
                headerPara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Type"), HorizontalAlignmentType.Center, true);
                headerPara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Name"), HorizontalAlignmentType.Center, true);
                headerPara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Appliance"), HorizontalAlignmentType.Center, true);
                headerPara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Last Backup Size (MB)"), HorizontalAlignmentType.Center, true);
                headerPara[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Last Backup Completed"), HorizontalAlignmentType.Center, true);
                headerPara[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Last Backup Status"), HorizontalAlignmentType.Center, true);

                ReportModernUtil.CreateHeaderRowReportModernization(headerPara, phislength, "", Table1, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Rows are sorted by asset name with LINQ's stable ordering and the default string
                // comparer, so assets with equal names keep their JSON order.
                data.assets = data.assets.OrderBy(x => x.name).ToList();

                foreach (var item in data.assets)
                {
                    var r1 = new Row();
                    var c1 = new Cell();
                    var c2 = new Cell();
                    var c3 = new Cell();
                    var c4 = new Cell();
                    var c5 = new Cell();
                    var c6 = new Cell();
                    c1.Add(OfficeWordAPIUtil.CreateParagraph(item.type, HorizontalAlignmentType.Center));
                    c2.Add(OfficeWordAPIUtil.CreateParagraph(item.name, HorizontalAlignmentType.Center));
                    c3.Add(OfficeWordAPIUtil.CreateParagraph(item.appliance, HorizontalAlignmentType.Center));
                    // Assets without a last_backup object get "N/A" in all three backup columns.
                    if (item.last_backup != null)
                    {
                        c4.Add(OfficeWordAPIUtil.CreateParagraph(item.last_backup.size.ToString(), HorizontalAlignmentType.Center));
                        var dateColor = "";
                        // Backups finished more than 30 days before the current local time are
                        // shown in red. A backup completed 31 days ago is red, and one completed
                        // 29 days ago is not.
                        if (item.last_backup.complete_time < DateTime.Now.AddDays(-30))
                            dateColor = "red";
                        // In this custom format "/" is replaced by the current culture's date
                        // separator, so the printed date depends on the thread culture.
                        c5.Add(OfficeWordAPIUtil.CreateParagraph(item.last_backup.complete_time.ToString("MM/dd/yyyy HH:mm"), HorizontalAlignmentType.Center, false, false, false, dateColor));

                        var statusColor = "";
                        // Only the exact, case-sensitive status "Failure" is colored red; any
                        // other value keeps the default color.
                        if (item.last_backup.status.Equals("Failure"))
                            statusColor = "red";
                        c6.Add(OfficeWordAPIUtil.CreateParagraph(item.last_backup.status, HorizontalAlignmentType.Center, false, false, false, statusColor));
                    }
                    else
                    {
                        c4.Add(OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center));
                        c5.Add(OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center));
                        c6.Add(OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center));
                    }

                    r1.Add(c1);
                    r1.Add(c2);
                    r1.Add(c3);
                    r1.Add(c4);
                    r1.Add(c5);
                    r1.Add(c6);

                    ReportModernUtil.AddRowToTableReportModernization(Table1, r1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }

                doc.Body.Add(Table1);
            }
            else
            {
                // Shown in place of the table when there are no assets.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "No Unitrends backups reported."), HorizontalAlignmentType.Center, false, true);
            }
        }

        public class Link
        {
            public string rel { get; set; }
            public string href { get; set; }
        }

        /// <summary>
        /// Mirrors one entry of the JSON assets array; Newtonsoft matches these snake_case property
        /// names to JSON keys. The report reads only type, name, appliance and last_backup.
        /// </summary>
        public class Asset
        {
            public string customer_id { get; set; }
            public string asset_tag { get; set; }
            public string name { get; set; }
            public string type { get; set; }
            public string ip { get; set; }
            public string key { get; set; }
            public List<Link> links { get; set; }
            public string appliance { get; set; }
            public string mac { get; set; }
            public LastBackup last_backup { get; set; }
        }

        public class LastBackup
        {
            public DateTime start_time { get; set; }
            public DateTime complete_time { get; set; }
            /// <summary>
            /// Written directly into the "Last Backup Size (MB)" column with no unit conversion.
            /// </summary>
            public int size { get; set; }
            public string type { get; set; }
            public string status { get; set; }
            public string replication_status { get; set; }
        }

        /// <summary>
        /// Root of the JSON given to DeserializeUniView; assets may be null after parsing, which
        /// DisplayBackupStatus normalizes.
        /// </summary>
        public class UniView
        {
            public List<Asset> assets { get; set; }
            /// <summary>
            /// Parsed as an int but not shown in the report.
            /// </summary>
            public int last_import_dt { get; set; }
        }

        /// <summary>
        /// If the JSON cannot be parsed, logs the exception and returns a new UniView with null
        /// assets, so callers never receive the exception.
        /// </summary>
        public static UniView DeserializeUniView(string serializedUniView)
        {
            try
            {
                return JsonConvert.DeserializeObject<UniView>(serializedUniView);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error deserializing poam json: " + ex);
                return new UniView();
            }
        }
    }
}
