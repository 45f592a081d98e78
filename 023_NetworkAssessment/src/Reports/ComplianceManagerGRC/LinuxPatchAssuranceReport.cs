/*
 * Builds a landscape Word report of missing Linux patches, grouped by domain, and returns it as
 * bytes. GenerateAssessmentDocumentBytes sets the thread culture from ad.culture and configures
 * the shared style. It then adds styles, headers, footers and a cover page before calling
 * TableOfContent and SummarySection, and finally cleans up and saves the document. Both of those
 * methods loop over the same id-to-domain dictionary and build bookmark ids with
 * SurveyResults.GetBookmarkId, so each numbered table-of-contents link points at the matching
 * domain heading. For each domain, SummarySection builds one LinuxMissingPatches and passes it to
 * both the chart and the table.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Threading;
using Table = Independentsoft.Office.Word.Tables.Table;
using TableRow = Independentsoft.Office.Word.Tables.Row;
using ExtraChartSettings = NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Holds no state beyond the category constant, so each call builds a new document from its
    /// arguments.
    /// </summary>
    public class LinuxPatchAssuranceReport
    {
        // IL8N category should be unique for each report type
        public const string category = "Linux Patch Assurance";

        /// <summary>
        /// Nothing writes to memoryStream before doc.Save. If an exception occurs earlier, the
        /// method still returns, with an empty array.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData ad)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Backup original data values
                var cultureBackup = Thread.CurrentThread.CurrentCulture;
                // The catch below handles any Exception, so execution normally reaches the line
                // that restores the saved culture after the document is built.
                try
                {
                    // A null or empty culture falls back to en-US. An unknown culture name makes
                    // the CultureInfo constructor throw CultureNotFoundException, which the catch
                    // below logs.
                    if (String.IsNullOrEmpty(ad.culture))
                        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    else
                        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(ad.culture);

                    //  SQLite Info
                    reportStyle.SetRunDateAd(ad);
                    // The run date is set on both the passed style and the style held by ad.
                    ad.reportStyle.SetRunDateAd(ad);

                    //  Report Orientation (for the Cover page)
                    IReportStyle style = reportStyle;
                    // style is the same reference as reportStyle, so these settings change the
                    // caller's style object as well.
                    style.IsLandscape = true;
                    style.HeaderPadding = 151;

                    OfficeWordAPIUtil externspan = new OfficeWordAPIUtil(theme);
                    ChartsAndGraphs externsForCharts = new ChartsAndGraphs(theme);

                    //  Document
                    WordDocument doc = new WordDocument();
                    // The section combines the shared margins with the landscape page size, so
                    // every page that follows uses this layout.
                    PageMargins margins = OfficeWordAPIUtil.Margins;
                    Section section = new Section();
                    section.PageMargins = margins;
                    section.PageSize = style.GetLandscapePageSize();
                    //  Set the document's initial landscape orientation.
                    doc.Body.Section = section;
                    // Style definitions are assigned first, and the list style is created on the
                    // document afterwards.
                    doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                    OfficeWordAPIUtil.CreateListStyle(doc);

                    //  IL8n for 'checklist report' name and 'technical review' to be added to the footers, and correct reportName
                    string reportNameI18N = IL8NHelper._getstring(LinuxPatchAssuranceReport.category, "S1", "Linux Patch Assurance Report");
                    string technicalReview_reportTypeI18N = IL8NHelper._getstring(LinuxPatchAssuranceReport.category, "S2", "Technical Review"); //  Add to Footer(s)
                    // This repeats the S1 lookup, so it holds the same text as reportNameI18N.
                    string reportNameBeforeOverwritten = IL8NHelper._getstring(LinuxPatchAssuranceReport.category, "S1", "Linux Patch Assurance Report");
                    string technicalReview_reportTypeI18N_UPPERR = technicalReview_reportTypeI18N.ToUpper();


                    // The footer text is the upper-cased "Technical Review" string, while the
                    // header gets the report name.
                    style.SetHeadersAndFootersReportModernization(doc, reportNameI18N, technicalReview_reportTypeI18N_UPPERR, style, theme, "");

                    // ReportName is filled, report type first and report name second, before the
                    // cover table is added.
                    style.ReportName = new List<string> { technicalReview_reportTypeI18N, reportNameBeforeOverwritten };

                    style.AddCoverTable(doc);

                    OfficeWordAPIUtil.AddPageBreak(doc);

                    // The dictionary built here is the single source of domains for both the table
                    // of contents and the Summary section, which keeps their numbering in the same
                    // order.
                    List<int> domainIdsWithLinuxComputers = ad.GetDomainIdsWithLinuxComputers();

                    Dictionary<int, SqlDomain> domainIds_Domains_WithLCs = ad.GetDomainIdsDomainsWithLinuxComputersDict(domainIdsWithLinuxComputers);

                    // The method never reassigns doc, so the same document continues to receive
                    // content afterwards.
                    TableOfContent(ref doc, domainIds_Domains_WithLCs);

                    //  Summary of missing updates chart (by category, per domain) - missing critical security updates,
                    //      missing critical updates, other missing patches,
                    //      then table (Computer / IP / OS / Missing Critical Security / Missing Critical / Missing Other)
                    SummarySection(ref doc, ad, style, domainIds_Domains_WithLCs);

                    // Cleanup runs only after all content is in place, so trailing page breaks
                    // left by the last section are removed.
                    OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                    OfficeApiUtil.CleanDoc(doc);

                    //  Save document.
                    doc.Save(memoryStream);
                }
                catch (Exception e)
                {
                    // The exception is logged and not rethrown, so callers only see an empty
                    // result, not a failure.
                    ReportLogger.Log(e);
                }


                // Restore to original data values
                Thread.CurrentThread.CurrentCulture = cultureBackup;
                // ToArray copies the stream's contents, so the returned array stays valid after
                // the using block disposes the stream.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Table of Contents that will be inserted into the report after the Cover page.
        /// Includes links to the Summary heading and each domain's heading.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="domainIdsDomainsWithLinuxComputersDict"></param>
        public void TableOfContent(ref WordDocument doc, Dictionary<int, SqlDomain> domainIdsDomainsWithLinuxComputersDict)
        {

            // Both branches add the same heading and empty paragraph, but they build the links
            // differently.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                #region TOC Report Modernization
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Counter variable for prefix numbering (e.g. S1, S2, S3, etc)
                List<KeyValuePair<string, string>> headerNameAndBookmarkName_forDomains = new List<KeyValuePair<string, string>>();

                // Summary is section 1 and each domain becomes subsection 1.n. For example,
                // domains A, B and C get the prefixes "1.1", "1.2" and "1.3".
                int assessmentSectionCounter = 1;
                int activeDomainsSectionCounter = 1;

                // In this branch the domain links are only collected here. They are passed in one
                // call together with the Summary link, which is numbered with
                // assessmentSectionCounter.
                foreach (SqlDomain d in domainIdsDomainsWithLinuxComputersDict.Values)
                {
                    // The bookmark id must be computed exactly as SummarySection computes it when
                    // it places the domain bookmark, or the link has no target.
                    string headerName = SurveyResults.GetBookmarkId(d.name);
                    // Using key value pair name order inversion
                    headerNameAndBookmarkName_forDomains.Add(new KeyValuePair<string, string>(headerName, assessmentSectionCounter.ToString() + "." + activeDomainsSectionCounter.ToString() + " " + d.name));
                    activeDomainsSectionCounter += 1;
                }

                //  All rest of normal TOC sections.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", IL8NHelper._getstring(category, "S7", "Summary"), assessmentSectionCounter, doc, headerNameAndBookmarkName_forDomains, null);

                #endregion


                #region TOC Report Legacy
            } else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                //  Legacy TOC
                int assessmentSectionCounter = 1;
                // The legacy Summary link gets the prefix "1 - ". Its target "Summary" matches the
                // bookmark that SummarySection adds after the Summary heading.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", IL8NHelper._getstring(category, "S7", "Summary"),
                                          assessmentSectionCounter.ToString() + " - ", doc);

                int activeDomainsSectionCounter = 1;
                // The legacy branch adds each domain link immediately, with prefixes such as "1.1
                // - " and "1.2 - ".
                foreach (SqlDomain d in domainIdsDomainsWithLinuxComputersDict.Values)
                {
                    string headerName = SurveyResults.GetBookmarkId(d.name);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(headerName, d.name, assessmentSectionCounter.ToString() + "." + activeDomainsSectionCounter.ToString() + " - ", doc, 1);
                    activeDomainsSectionCounter += 1;
                }
                #endregion
            }
        }


        /// <summary>
        /// Summary section of this report. For each domain with Linux computers, adds a heading,
        /// a chart of the missing updates and a table of the domain's computers.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ad"></param>
        /// <param name="_reportStyle"></param>
        /// <param name="domainIds_Domains_WithLCs"></param>
        public void SummarySection(ref WordDocument doc, AssessmentData ad, IReportStyle _reportStyle, Dictionary<int, SqlDomain> domainIds_Domains_WithLCs)
        {
            //  Section Label Numbering
            int assessmentSectionCounter = 1;
            // Counts domain subsections from 1 in dictionary order, matching the numbers that
            // TableOfContent produces.
            int sectionLabelInitial = 1;

            OfficeWordAPIUtil.AddPageBreakH1(doc, assessmentSectionCounter.ToString() + " - " + IL8N.IL8NHelper._getstring(category, "S7", "Summary"));
            // The bookmark name "Summary" is the target of the Summary link in the table of
            // contents.
            OfficeWordAPIUtil.AddBookmark("Summary", doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            // Modern layout adds one extra blank paragraph before the introductory text.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }

            //	Summary Text
            OfficeWordAPIUtil.AddPara(doc, IL8N.IL8NHelper._getstring(category, "S8", "The Linux Computer Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which updates are missing on Linux computers operating within the network. The Summary section provides a high-level overview of missing security updates, recommended updates, and other updates for Linux computers across the entire network (\"-\" means that we were unable to determine update status). To view more details about missing patch information for each individual workstation, see the Linux Computer Patch Assurance Details Report generated in Microsoft Excel format. Use this information to apply security updates to reduce the overall security risk to the network."));

            // An empty dictionary leaves only the Summary heading and introductory text.
            foreach (SqlDomain domain in domainIds_Domains_WithLCs.Values)
            {

                //  Domain Header
                OfficeWordAPIUtil.AddEmptyPara(doc);

                // The heading reads "1.n - domain name", matching the table-of-contents entry for
                // that domain.
                OfficeWordAPIUtil.AddH2Real(doc, assessmentSectionCounter.ToString() + "." + sectionLabelInitial.ToString() + " - " + domain.name);
                // The bookmark id is derived from the domain name in the same way as in
                // TableOfContent.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(domain.name), doc);

                OfficeWordAPIUtil.AddEmptyPara(doc);

                // The per-domain patch data is built once and passed to both the chart and the
                // table, so both show the same counts.
                LinuxMissingPatches linuxMissingPatches = new LinuxMissingPatches(ad, domain.id);


                //  Graph
                SummaryMissingUpdatesChart(ref doc, ad, _reportStyle, domain, linuxMissingPatches);

                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddEmptyPara(doc);


                SummaryTable(ref doc, ad, domain, linuxMissingPatches);

                sectionLabelInitial += 1;
            }
        }



        /// <summary>
        /// Chart for the Summary table.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ad"></param>
        /// <param name="_reportStyle"></param>
        /// <param name="domain"></param>
        /// <param name="linuxMissingPatches"></param>
        public void SummaryMissingUpdatesChart(ref WordDocument doc, AssessmentData ad, IReportStyle _reportStyle, SqlDomain domain, LinuxMissingPatches linuxMissingPatches)
        {
            // The chart title stays empty because the domain name is already in the heading above
            // it.
            string domainNameIndex = "";
            //  Domain name appears TWICE (above both the chart and the table) so we do not need to repeat it here.


            Dictionary<string, int> chartElements = new Dictionary<string, int>();
            // Dictionary.Add throws ArgumentException if two of these translated labels are equal.
            // The bars appear in this insertion order because the chart methods called below do
            // not sort. The "Missing Critical Updates" bar shows DomainMissingImportantPatches.
            chartElements.Add(IL8N.IL8NHelper._getstring(category, "S9", "Missing Critical Security Updates"), linuxMissingPatches.DomainMissingCriticalSecurityUpdates);
            chartElements.Add(IL8N.IL8NHelper._getstring(category, "S10", "Missing Critical Updates"), linuxMissingPatches.DomainMissingImportantPatches);
            chartElements.Add(IL8N.IL8NHelper._getstring(category, "S11", "Missing Other Patches"), linuxMissingPatches.DomainMissingOtherPatches);

            //  Big annotations on the bars in the chart
            ExtraChartSettings ecs = new Reports.Util.ExtraChartSettingsReportModernization(true, true, true);

            // The color list is built from the same ChartSettings that is passed to the chart, so
            // both use the style's alpha value.
            ChartSettings cs = new ChartSettings(_reportStyle.GetAlphaValue());
            List<Color> barChartColors = ChartsAndGraphs.BuildColorMappingRedOrangeBlueOnly(cs);

            // The three checks compare one chart-quality value, so at most one chart is added. For
            // any other value, no chart appears.
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                int chartHeightExtraSmaller = 130;
                var bm3 = ChartsAndGraphs.BarChartNoSort(chartElements, domainNameIndex, "",
                    chartHeightExtraSmaller, cs, ecs, int.MaxValue, barChartColors);
                // The bitmap is disposed only after it has been turned into a paragraph and added
                // to the body.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bm3, HorizontalAlignmentType.Center));
                bm3.Dispose();

            }
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                int chartHeight = 120;

                Bitmap bi = ChartsAndGraphs.BarChartBiggerNoSort(chartElements, domainNameIndex, "",
                chartHeight, false, cs, ecs, int.MaxValue, barChartColors);

                // The image is scaled to width 750 and one third of the rendered height, using
                // integer division. For example, a bitmap 600 pixels high is placed at height 200.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bi, 750, bi.Height / 3, HorizontalAlignmentType.Center));

                bi.Dispose();
            }
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                int chartHeight = 120;

                // This is the same call as for Standard2D except that the boolean argument is
                // true.
                Bitmap bi = ChartsAndGraphs.BarChartBiggerNoSort(chartElements, domainNameIndex, "",
                chartHeight, true, cs, ecs, int.MaxValue, barChartColors);

                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bi, 750, bi.Height / 3, HorizontalAlignmentType.Center));

                bi.Dispose();
            }
        }

        /// <summary>
        /// Table showing the missing updates at the Summary level.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ad"></param>
        /// <param name="domain"></param>
        /// <param name="linuxMissingPatches"></param>
        public void SummaryTable(ref WordDocument doc, AssessmentData ad, SqlDomain domain, LinuxMissingPatches linuxMissingPatches)
        {

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Six widths match the six header cells and sum to 100.
            int[] widths = new int[] { 15, 15, 18, 18, 17, 17 };
            Paragraph[] headerRow = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S12", "Computer Name"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S13", "IP Address"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S14", "Operating System"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S09", "Missing Critical Security Updates"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S10", "Missing Critical Updates"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S11", "Missing Other Updates"), HorizontalAlignmentType.Center, true)};
            // The row is created against the table, and the data rows below are attached the same
            // way.
            var row = ReportModernUtil.CreateHeaderRowReportModernization(headerRow, widths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            // Each row is one computer from the domain's patch data.
            foreach (KeyValuePair<int, LinuxComputerPatchInfo> computerPatchPair in linuxMissingPatches.ComputerIdsAndLinuxComputerPatchInfosDict)
            {
                int computerId = computerPatchPair.Key;
                LinuxComputerPatchInfo linuxComputerPatchInfo = computerPatchPair.Value;

                TableRow tr = new TableRow();
                // Without patch data, the three count cells show "-", as the introductory Summary
                // text explains.
                if (linuxComputerPatchInfo.HasPatchData)
                {
                    bool fillRedCritSec = false;
                    // A count above zero marks the cell red. For example, 3 missing critical
                    // security updates and 0 important patches colors only the first count cell.
                    if (linuxComputerPatchInfo.MissingCriticalSecurity > 0)
                    {
                        fillRedCritSec = true;
                    }
                    bool fillRedImpPatch = false;
                    if (linuxComputerPatchInfo.MissingImportantPatches > 0)
                    {
                        fillRedImpPatch = true;
                    }

                        // The critical-security cell also passes its flag as the third argument,
                        // whereas the important-patch cell passes it only as the color. The
                        // other-patch cell is never colored.
                        Paragraph[] trVals = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.ComputerName, HorizontalAlignmentType.Left, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.IPAddress, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.OperatingSystem, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.MissingCriticalSecurity.ToString() ?? "", HorizontalAlignmentType.Center, fillRedCritSec, false, false, fillRedCritSec ? "red" : ""),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.MissingImportantPatches.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, fillRedImpPatch ? "red" : ""),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.MissingOtherPatches.ToString() ?? "", HorizontalAlignmentType.Center, false)};

                    tr = ReportModernUtil.CreateRowReportModernization(trVals, widths, table, "", 1);
                }
                else
                {
                    Paragraph[] trVals = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.ComputerName, HorizontalAlignmentType.Left, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.IPAddress, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(linuxComputerPatchInfo.OperatingSystem, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Center, false, false, false)};
                    tr = ReportModernUtil.CreateRowReportModernization(trVals, widths, table, "", 1);
                }
            }
            // The font size is applied after all rows exist, and only then is the table added to
            // the body.
            OfficeWordAPIUtil.SetTableFontSize(table, 18);
            doc.Body.Add(table);
        }

    }
}
