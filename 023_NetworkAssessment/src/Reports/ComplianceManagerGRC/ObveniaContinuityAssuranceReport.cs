/*
 * Builds a landscape Word report of backup status from a JSON string of devices and their
 * protected assets, and writes it to a stream or returns it as bytes. GenerateDocument sets up
 * page layout, styles, headers and the cover, then adds the table of contents, the summary and the
 * backup status section in that order. Each section's heading number and bookmark name must match
 * the entries TableOfContent links to. The JSON is parsed into the nested types at the bottom of
 * the class, and only a few of their fields feed the one table of rows, one per asset. All visible
 * text comes from IL8NHelper lookups keyed by the category field.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Carries no per-document state apart from the category string, so one instance can be used
    /// for several reports.
    /// </summary>
    public class ObveniaContinuityAssuranceReport
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper lookup here, together with keys S1 to
        /// S16 and an English default, so changing it changes which translations are found.
        /// </summary>
        public string category = "Obvenia Continuity Backup Assurance Report";

        /// <summary>
        /// Any exception during generation is logged inside GenerateDocument rather than thrown, so
        /// this still returns whatever bytes reached the stream, possibly none.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, string obvenia)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, outStream, obvenia);
            return outStream.ToArray();
        }

        /// <summary>
        /// Creates an assessment document and writes it to the given stream
        /// </summary>
        public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, string obvenia)
        { 
            // This is the same object as reportStyle, not a copy, so HeaderPadding, ReportName and
            // IsLandscape set below also change the caller's style object.
            IReportStyle defaultDataStyle = reportStyle;
            // The thread culture is captured here and restored after the try block, whether
            // generation succeeds or fails.
            CultureInfo threadCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil wordAPI = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _chart = new ChartsAndGraphs(theme);

                WordDocument assessmentDoc = new WordDocument();

                // Set on the caller's style object before any headers, cover or page size are
                // produced from it.
                reportStyle.IsLandscape = true;

                Independentsoft.Office.Word.Sections.PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                assessmentDoc.Body.Section = section;

                // Style definitions and the list style are set up before any headings or
                // paragraphs are added.
                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(assessmentDoc);

                string technicalReviewCapitalized = IL8NHelper._getstring(category, "S1", "Technical Review");

                //Make my life easier, and not worry about if it's available or not upper or lower in other languages
                string technicalReviewUpper = technicalReviewCapitalized.ToUpper();

                string reportName = IL8NHelper._getstring(category, "S2", "Obvenia Continuity Backup Assurance Report");

                // Assigned before the header call, which receives this same style object.
                defaultDataStyle.HeaderPadding = 81;
                defaultDataStyle.SetHeadersAndFootersReportModernization(assessmentDoc, reportName, technicalReviewUpper, defaultDataStyle, theme, "");

                // Two entries in order: the capitalized review label, then the report name.
                defaultDataStyle.ReportName = new List<string> { technicalReviewCapitalized, reportName };

                // The page size comes from the style after IsLandscape was set to true above.
                assessmentDoc.Body.Section.PageSize = defaultDataStyle.GetLandscapePageSize();

                // The cover, table of contents and summary are each followed by a page break,
                // while the backup status section runs to the end without one.
                defaultDataStyle.AddCoverTable(assessmentDoc);

                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                TableOfContent(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                DisplaySummary(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                DisplayBackupStatus(assessmentDoc, obvenia, reportStyle);

                //This has to be ran after everything else in the doc
                OfficeWordAPIUtil.FixEndOfDocTableNewline(assessmentDoc);
                // Saving only happens if every earlier step succeeded; an exception anywhere above
                // skips it and is only logged.
                assessmentDoc.Save(outStream);
            }
            catch (Exception e)
            {
                ReportLogger.Log(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = threadCulture;
        }

        /// <summary>
        /// Writes two numbered links whose bookmark names, "Summary" and "BackupStatus", must equal
        /// the names passed to AddBookmark in DisplaySummary and DisplayBackupStatus, and whose
        /// numbers 1 and 2 match those sections' "1 - " and "2 - " headings.
        /// </summary>
        private void TableOfContent(WordDocument doc)
        {
            int TOCInt = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The modernized call takes the number itself, while the other path receives a
            // ready-made prefix such as "1 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", IL8NHelper._getstring(category, "S4", "Summary"), TOCInt, doc);
                TOCInt++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("BackupStatus", IL8NHelper._getstring(category, "S5", "Backup Status"), TOCInt, doc);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", IL8NHelper._getstring(category, "S4", "Summary"), TOCInt + " - ", doc);
                TOCInt++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BackupStatus", IL8NHelper._getstring(category, "S5", "Backup Status"), TOCInt + " - ", doc);
            }
        }

        private void DisplaySummary(WordDocument doc)
        {

            // The bookmark is added right after the heading so the table of contents link lands on
            // this section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S4", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "This report provides details on the latest backup statuses from Obvenia Continuity, which consolidates multiple backup solutions, and is designed to provide documentation of backup activity and assurance of backups. Data for this report is imported directly from the Obvenia Continuity console."), HorizontalAlignmentType.Center);
        }

        /// <summary>
        /// Adds the given count of seconds to the 1970-01-01 UTC epoch, so 86400 gives 1970-01-02
        /// 00:00 with Kind Utc, and 0 gives the epoch itself.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }

        private void DisplayBackupStatus(WordDocument doc, string obvenia, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S5", "Backup Status"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("BackupStatus", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The following table lists backup status from the various types of devices being backed up by Obvenia Continuity backup solutions. In some cases, individual instances may be backed up through host level backups or another means and not contain an individual backup status."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // A null or empty string skips parsing and yields a Devices whose list is null; that
            // list is replaced with an empty one so the Any check below works.
            Devices devices = (!string.IsNullOrEmpty(obvenia) ? DeserializeDatoDevices(obvenia) : new Devices());
            if (devices.devices == null)
                devices.devices = new List<Device>();

            if (devices.devices.Any())
            {
                // Six widths, one per header cell below and in the same order; they total 90.
                int[] obvenia_columnsWidthPercentage = new int[]
                {
                15,
                20,
                20,
                10,
                15,
                10,
                };

                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] obvenia_headerCols = new Paragraph[]
                {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Type"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Name"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Backup Device Name (Model)"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Volumes"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Last Backup Completed"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Last Backup Status"), HorizontalAlignmentType.Center, true),
                };

                // The header row goes in before any data rows, and every row added later must
                // supply its six cells in this same column order.
                ReportModernUtil.CreateHeaderRowReportModernization(obvenia_headerCols, obvenia_columnsWidthPercentage, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Devices are sorted by name with the default string comparer; assets within a
                // device keep their order from the JSON.
                devices.devices = devices.devices.OrderBy(x => x.name).ToList();

                // Emits one table row per asset, not per device, so a device with an empty asset
                // list adds no rows.
                foreach(Device device in devices.devices)
                {
                    foreach(Asset asset in device.assets)
                    {
                        Row obveniaRow = new Row();
                        Cell type = new Cell();
                        Cell name = new Cell();
                        Cell model = new Cell();
                        Cell volume = new Cell();
                        Cell completed = new Cell();
                        Cell status = new Cell();

                        // Only "share" and "agent" are mapped; any other type leaves the Type cell
                        // empty.
                        if (asset.type == "share")
                            type.Add(OfficeWordAPIUtil.CreateParagraph("Storage Snapshot", HorizontalAlignmentType.Center));
                        else if (asset.type == "agent")
                            type.Add(OfficeWordAPIUtil.CreateParagraph("Image Based Backup", HorizontalAlignmentType.Center));

                        name.Add(OfficeWordAPIUtil.CreateParagraph(asset.name, HorizontalAlignmentType.Center));

                        // The device cell reads as name followed by model in parentheses, for
                        // example "NAS1 (X100)", with the one model code CLDSVR shown as DCMA.
                        string deviceModel = device.model == "CLDSVR" ? "DCMA" : device.model;

                        model.Add(OfficeWordAPIUtil.CreateParagraph(device.name + " (" + deviceModel + ")", HorizontalAlignmentType.Center));

                        // Each protected volume name becomes its own paragraph stacked in the same
                        // cell; an empty list shows "N/A".
                        if (asset.protectedVolumeNames.Any())
                        {
                            foreach (string vol in asset.protectedVolumeNames)
                            {
                                volume.Add(OfficeWordAPIUtil.CreateParagraph(vol, HorizontalAlignmentType.Center));
                            }
                        }
                        else
                        {
                            volume.Add(OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center));
                        }

                        // The int field is widened to long; a lastSnapshot of 0 gives 1970-01-01,
                        // which is older than 30 days and so turns red.
                        DateTime fromUnix = FromUnixTime(asset.lastSnapshot);
                        string completedColor = "";
                        // A snapshot more than 30 days before the current time is coloured red; an
                        // empty colour string leaves the text with its default colour.
                        if (fromUnix < DateTime.Now.AddDays(-30))
                            completedColor = "red";

                        // The date is first formatted as month/day/year with hours and minutes,
                        // then handed to the style together with "UTC" to produce the displayed
                        // value.
                        completed.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(fromUnix.ToString("MM/dd/yyyy HH:mm"), "UTC"), HorizontalAlignmentType.Center, false, false, false, completedColor));

                        if (asset.backups.Any())
                        {
                            //Obvenia Continuity displays the last backup completed time whether it was successful or not
                            string failureText = IL8NHelper._getstring(category, "S16", "Failure");
                            // The status starts as failure and becomes successful if any one
                            // backup in the list has status "success", so statuses "failed" then
                            // "success" show Successful.
                            string stat = failureText;
                            foreach (Backups backup in asset.backups)
                            {

                                if(backup.backup.status == "success")
                                {
                                    stat = IL8NHelper._getstring(category, "S15", "Successful");
                                }
                            }

                            string statusColor = "";
                            // Red marks the failure case; the colour is decided by comparing
                            // against the localized failure text.
                            if (stat == failureText)
                                statusColor = "red";

                            status.Add(OfficeWordAPIUtil.CreateParagraph(stat, HorizontalAlignmentType.Center, false, false, false, statusColor));
                        }
                        else
                        {
                            // An asset with an empty backups list shows "N/A" with no colour,
                            // unlike the red failure case.
                            status.Add(OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center));
                        }

                        obveniaRow.Add(type);
                        obveniaRow.Add(name);
                        obveniaRow.Add(model);
                        obveniaRow.Add(volume);
                        obveniaRow.Add(completed);
                        obveniaRow.Add(status);

                        ReportModernUtil.AddRowToTableReportModernization(table, obveniaRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }

                // The table is added to the body only after every row has been built.
                doc.Body.Add(table);
            }
            else
            {
                // Shown when the input was empty, unparseable or held no devices, instead of an
                // empty table.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "No Obvenia backups reported."), HorizontalAlignmentType.Center, false, true);
            }
        }

        /// <summary>
        /// Malformed JSON is logged and turned into an empty Devices whose list is null, which
        /// DisplayBackupStatus then replaces with an empty list.
        /// </summary>
        public static Devices DeserializeDatoDevices(string serializedObvenia)
        {
            try
            {
                Devices devices = JsonConvert.DeserializeObject<Devices>(serializedObvenia);
                return devices;
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error deserializing poam json: " + e);
                return new Devices();
            }
        }

        /// <summary>
        /// The classes below are Json.NET targets whose lower-case property names are matched
        /// against the keys of the imported JSON.
        /// </summary>
        public class AdvancedVerification
        {
            public ScreenshotVerification screenshotVerification { get; set; }
        }

        /// <summary>
        /// The report reads name, type, protectedVolumeNames, lastSnapshot and backups from this
        /// class.
        /// </summary>
        public class Asset
        {
            public string name { get; set; }
            public string volume { get; set; }
            public string localIp { get; set; }
            public string os { get; set; }
            public int protectedVolumesCount { get; set; }
            public int unprotectedVolumesCount { get; set; }
            public List<string> protectedVolumeNames { get; set; }
            public List<string> unprotectedVolumeNames { get; set; }
            public string agentVersion { get; set; }
            public bool isPaused { get; set; }
            public bool isArchived { get; set; }
            public int? latestOffsite { get; set; }
            public int localSnapshots { get; set; }
            /// <summary>
            /// Seconds since the 1970 UTC epoch, converted by FromUnixTime for the Last Backup
            /// Completed column.
            /// </summary>
            public int lastSnapshot { get; set; }
            public int? lastScreenshotAttempt { get; set; }
            public bool lastScreenshotAttemptStatus { get; set; }
            public string lastScreenshotUrl { get; set; }
            public string fqdn { get; set; }
            public string type { get; set; }
            public List<Backups> backups { get; set; }
            public ProtectedMachine protectedMachine { get; set; }
        }

        /// <summary>
        /// One entry in an asset's backups list; only backup.status is read by the report.
        /// </summary>
        public class Backups
        {
            public DateTime timestamp { get; set; }
            public Backup backup { get; set; }
            public LocalVerification localVerification { get; set; }
            public AdvancedVerification advancedVerification { get; set; }
        }

        public class Backup
        {
            /// <summary>
            /// The value "success" is the only one treated as a successful backup; every other
            /// value counts toward failure.
            /// </summary>
            public string status { get; set; }
            public object errorMessage { get; set; }
        }

        /// <summary>
        /// The report reads only name, model and assets from a device.
        /// </summary>
        public class Device
        {
            public string serialNumber { get; set; }
            public string name { get; set; }
            public object region { get; set; }
            public string model { get; set; }
            public DateTime lastSeenDate { get; set; }
            public bool hidden { get; set; }
            public int activeTickets { get; set; }
            public string servicePlan { get; set; }
            public DateTime registrationDate { get; set; }
            public string servicePeriod { get; set; }
            public string warrantyExpire { get; set; }
            public LocalStorageUsed localStorageUsed { get; set; }
            public LocalStorageAvailable localStorageAvailable { get; set; }
            public OffsiteStorageUsed offsiteStorageUsed { get; set; }
            public object totalManagedDisk { get; set; }
            public string internalIP { get; set; }
            public string resellerCompanyName { get; set; }
            public string clientCompanyName { get; set; }
            public int agentCount { get; set; }
            public int shareCount { get; set; }
            public int alertCount { get; set; }
            public int uptime { get; set; }
            public string remoteWebUrl { get; set; }
            public List<Asset> assets { get; set; }
        }

        public class Error
        {
            public string errorType { get; set; }
            public string errorMessage { get; set; }
        }

        public class LocalStorageAvailable
        {
            public string units { get; set; }
            public long size { get; set; }
        }

        public class LocalStorageUsed
        {
            public string units { get; set; }
            public long size { get; set; }
        }

        public class LocalVerification
        {
            public string status { get; set; }
            public List<Error> errors { get; set; }
        }

        public class OffsiteStorageUsed
        {
            public string units { get; set; }
            public long size { get; set; }
        }

        public class ProtectedMachine
        {
            public string serial { get; set; }
            public string mac { get; set; }
        }

        /// <summary>
        /// Root of the parsed JSON; last_import_dt is not read in this class.
        /// </summary>
        public class Devices
        {
            public List<Device> devices { get; set; }
            public int last_import_dt { get; set; }
        }

        public class ScreenshotVerification
        {
            public string status { get; set; }
            public string image { get; set; }
        }

        /// <summary>
        /// Kind Utc, so every DateTime returned by FromUnixTime is marked as UTC.
        /// </summary>
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
