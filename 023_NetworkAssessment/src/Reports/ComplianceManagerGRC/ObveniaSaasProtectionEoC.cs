/*
 * Builds a landscape Word report listing backed-up SaaS domains and returns it as bytes. Generate
 * turns the JSON array into SaasDomain objects, then GenerateDocument writes into a MemoryStream
 * in this order: styles, headers and cover, a table of contents, a summary page, and a backup
 * status table. The table of contents links to the bookmarks "Summary" and "BackupStatus", which
 * DisplaySummary and DisplayBackupStatus add later, so those names must stay the same in both
 * places. The report style sits in a static field that each GenerateDocument call overwrites, so
 * all calls share it.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Obvenia;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.BdrAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class ObveniaSaasProtectionEoC
    {
        /// <summary>
        /// Group key for every IL8NHelper._getstring lookup here, paired with ids S1 to S13 and the
        /// English text passed alongside each id.
        /// </summary>
        public const string category = "ObveniaSaasProtectionEoC";
        /// <summary>
        /// Set at the start of GenerateDocument and read by that method.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Each element of serializedDomains is passed to the SaasDomain constructor.
        /// GenerateDocument logs its own failures instead of throwing, so if it fails before
        /// saving, the stream stays empty and this returns a zero-length array.
        /// </summary>
        public static byte[] Generate(JArray serializedDomains,
            IReportStyle reportStyle, Customization.ReportTheme theme)
        {
            MemoryStream stream = new MemoryStream();
            // The converted domain list is materialized once and then handed to GenerateDocument.
            List<SaasDomain> domains = JsonHelper.GetObjectsFromArray(serializedDomains, jtDomain => new SaasDomain(jtDomain)).ToList();
            GenerateDocument(domains, stream, reportStyle, theme);

            byte[] bytes = new byte[] { };

            bytes = stream.ToArray();

            return bytes;
        }

        /// <summary>
        /// Writes the document into outStream only when every step succeeds, because doc.Save is
        /// the last statement in the try block. On an exception the error is logged and the method
        /// returns normally.
        /// </summary>
        public static void GenerateDocument(List<SaasDomain> domains, System.IO.MemoryStream outStream,
            IReportStyle reportStyle, Customization.ReportTheme theme)
        {
            // The caller's culture is captured here and put back after the try/catch. The catch
            // swallows exceptions, so the restore runs on success and on failure.
            System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // Set on the shared style before the headers are built and before the landscape
                // page size is read further down.
                _reportStyle.IsLandscape = true;
                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphsDevelopment = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // The shared margins go onto a new section, which becomes the body's only section
                // and later receives the landscape page size.
                PageMargins pm = OfficeWordAPIUtil.Margins;
                Section sec = new Section() { PageMargins = pm };
                doc.Body.Section = sec;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);
                // Empty, so the upper-cased copy is empty too. The first ReportName entry and the
                // header's report-name argument are therefore blank, and only the compliance title
                // carries text.
                string reportNameText = "";
                string reportNameTextUpper = reportNameText.ToUpper();
                string compliancemessage = IL8NHelper._getstring(category, "S1", "Obvenia SaaS Protection Evidence of Compliance");
                // Assigned before SetHeadersAndFootersReportModernization so the headers are built
                // with this padding.
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFootersReportModernization(doc, compliancemessage, reportNameTextUpper, _reportStyle, theme, "");
                _reportStyle.ReportName = new List<string>() { reportNameText, compliancemessage };
                doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();
                // The cover table comes before the first page break, so it fills page one on its
                // own.
                _reportStyle.AddCoverTable(doc);

                // Each page break puts the next section on a new page: contents, then summary,
                // then backup status.
                OfficeWordAPIUtil.AddPageBreak(doc);
                TableOfContent(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                DisplaySummary(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                DisplayBackupStatus(doc, domains);

                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Produces the two contents entries. Each links to a bookmark added later by
        /// DisplaySummary or DisplayBackupStatus.
        /// </summary>
        private static void TableOfContent(WordDocument doc)
        {
            // Starts at 1 and is incremented once, so Summary gets 1 and Backup Status gets 2.
            // These match the "1 - " and "2 - " prefixes hard-coded in the section headings, so a
            // new section needs both places updated.
            int sectionNum = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The modern path passes the number as an int. The classic path passes it as a text
            // prefix such as "1 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary",
                                  IL8NHelper._getstring(category, "S3", "Summary"),
                                  sectionNum, doc, null, null);
                sectionNum++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("BackupStatus",
                    IL8NHelper._getstring(category, "S4", "Backup Status"),
                    sectionNum, doc, null, null);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary",
                                  IL8NHelper._getstring(category, "S3", "Summary"),
                                  sectionNum.ToString() + " - ", doc);
                sectionNum++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("BackupStatus",
                    IL8NHelper._getstring(category, "S4", "Backup Status"),
                    sectionNum.ToString() + " - ", doc);
            }
        }

        private static void DisplaySummary(WordDocument doc)
        {
            //Summary
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S3", "Summary"), "Heading 1");
            // This bookmark name must match the first link target in TableOfContent.
            OfficeWordAPIUtil.AddBookmark("Summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S5", "This report provides details on the latest backup statuses from Obvenia SaaS Protection, which consolidates cloud backup solutions, and is designed to provide documentation of backed up domains and retention type. Data for this report is imported directly from the Obvenia Continuity console."),
                HorizontalAlignmentType.Center);
        }

        private static void DisplayBackupStatus(WordDocument doc, List<SaasDomain> domains)
        {
            //Backup Status
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S4", "Backup Status"), "Heading 1");
            // This bookmark name must match the second link target in TableOfContent.
            OfficeWordAPIUtil.AddBookmark("BackupStatus", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S6", "The following table lists backup status from the various domains being backed up by Obvenia SaaS Protection."),
                HorizontalAlignmentType.Center);

            //display findings
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // With an empty list no table is built, and the S13 message is shown in its place.
            if (domains.Any())
            {
                // Six widths, one per header column and one per cell in each row, in the same
                // order. They sum to 90.
                int[] columnWidths = new int[] { 23, 8, 15, 16, 10, 18 };
                Table saasDomainsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] headerContent = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Domain"), HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Seats Used"), HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Product Type"), HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Retention Type"), HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Active Services"), HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Active Services with Recent Backups"), HorizontalAlignmentType.Center, true)
                };
                // The header row is added before any data row, so it stays the table's first row.
                ReportModernUtil.CreateHeaderRowReportModernization(headerContent, columnWidths, "", saasDomainsTable, isBold: true, isModernized: OfficeWordAPIUtil.ReportModernizationTableType);

                // Sorts by Domain with the default string comparer, which follows the current
                // culture. Reassigning the parameter affects only this method's list, not the
                // caller's.
                domains = domains.OrderBy(x => x.Domain).ToList();
                foreach (var domain in domains)
                {
                    Row domainsRow = new Row();
                    Cell domainsRowDomain = new Cell();
                    Cell domainsRowSeatsUsed = new Cell();
                    Cell domainsRowProductType = new Cell();
                    Cell domainsRowRetentionType = new Cell();
                    Cell domainsRowActiveServicesTotal = new Cell();
                    Cell domainsRowBackupServicesTotal = new Cell();

                    domainsRowDomain.Add(OfficeWordAPIUtil.CreateParagraph(domain.Domain, HorizontalAlignmentType.Center));
                    domainsRowSeatsUsed.Add(OfficeWordAPIUtil.CreateParagraph(domain.SeatsUsed.ToString(), HorizontalAlignmentType.Center));
                    // Product and retention types are shown as localized text from the shared
                    // report helper, not as raw values.
                    domainsRowProductType.Add(OfficeWordAPIUtil.CreateParagraph(ObveniaUnifiedContinuityHeroReport.GetLocalizedProductType(domain.ProductType), HorizontalAlignmentType.Center));
                    domainsRowRetentionType.Add(OfficeWordAPIUtil.CreateParagraph(ObveniaUnifiedContinuityHeroReport.GetLocalizedRetentionType(domain.RetentionType), HorizontalAlignmentType.Center));
                    domainsRowActiveServicesTotal.Add(OfficeWordAPIUtil.CreateParagraph(domain.ActiveServicesTotal.ToString(), HorizontalAlignmentType.Center));
                    domainsRowBackupServicesTotal.Add(OfficeWordAPIUtil.CreateParagraph(domain.ActiveServicesBackedup.ToString(), HorizontalAlignmentType.Center));

                    // Cells are added in the same order as the header paragraphs and column
                    // widths. Changing one order means changing all three.
                    domainsRow.Add(domainsRowDomain);
                    domainsRow.Add(domainsRowSeatsUsed);
                    domainsRow.Add(domainsRowProductType);
                    domainsRow.Add(domainsRowRetentionType);
                    domainsRow.Add(domainsRowActiveServicesTotal);
                    domainsRow.Add(domainsRowBackupServicesTotal);
                    ReportModernUtil.AddRowToTableReportModernization(saasDomainsTable, domainsRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                // The table is added to the body only once every row is in, so it appears after
                // the intro paragraph and the blank line.
                doc.Body.Add(saasDomainsTable);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S13", "No cloud backups reported."),
                    HorizontalAlignmentType.Center, false, true);
            }
        }
    }
}
