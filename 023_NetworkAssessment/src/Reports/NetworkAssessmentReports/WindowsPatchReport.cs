/*
 * Builds a landscape Word report of missing Windows patches per computer and writes it to a
 * stream, or returns it as bytes. GenerateAssessmentDocument sets the thread culture and the
 * shared style, picks localized titles from reportType and adds the cover. It then either stops
 * after a no-Windows-computers note, or gets a per-domain list of computers from
 * WindowsPatchReport2.CalculateDataSet. That list drives three passes in order: the table of
 * contents, Summary (section 1, a chart and table per domain) and DispalyPatchTable (sections 2
 * onward, a subsection per computer). Summary rows link to bookmarks that DispalyPatchTable adds
 * later, so heading numbers and bookmark ids in these passes must stay in step.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office;
using System.Threading;
using System.Drawing;
using NetworkAssessment.Reports.Customization;
using System.IO;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.style.IReportStyle;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using Image = Independentsoft.Office.Word.Drawings.Image;
using Utility;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Windows Patch Report
    /// Returns a list of computers with Missing Critical, Important and Other Patches
    /// and includes the list of Missing Patches for each computer
    /// </summary>
    public class WindowsPatchReport : WindowsPatchReport2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class, so each
        /// localized string is found by this value plus its S-number key, with the English text as
        /// the fallback argument.
        /// </summary>
        public const string category = "WindowsPatch";

        /// <summary>
        /// Shared by all calls: GenerateAssessmentDocument assigns it before building anything, and
        /// Summary reads its chart quality and alpha value from it, so Summary depends on it having
        /// been set first.
        /// </summary>
        public static IReportStyle _reportStyle;

        /// <summary>
        /// Renders the report into an in-memory stream and returns its contents via ToArray.
        /// GenerateAssessmentDocument catches its own exceptions, so a failed render returns
        /// whatever was written before the failure, which can be an empty array, rather than
        /// throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, int reportType = 0)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, newData, reportType);
            var myA = outStream.ToArray();

            return myA;
        }

        /// <summary>
        /// Writes the finished document to outStream. reportType selects titles and intro text: 1
        /// NIST CSF, 2 CMMC, 3 HIPAA, 4 GDPR, 5 cyber risk, 6 UK GDPR, 7 technical review; 0 and
        /// any unlisted value keep the default consolidated titles.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, int reportType = 0)
        {
            // sets the culture to the culture in the datarow if there is one there. Otherwise defaults to en-us
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // SetRunDateAd runs on both the style passed in and the style attached to newData,
            // with false in both cases, before _reportStyle is replaced below.
            reportStyle.SetRunDateAd(newData, false);
            newData.reportStyle.SetRunDateAd(newData, false);

            // From here on this method and Summary work through the shared field rather than the
            // parameter.
            _reportStyle = reportStyle;
            try
            {
                // A null or empty culture falls back to en-US. A non-empty name that CultureInfo
                // does not recognise throws; the catch at the end absorbs it, so no document is
                // saved.
                if (string.IsNullOrEmpty(newData.culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(newData.culture);
                }

                // Landscape and a header padding of 151 are set on the shared style before headers
                // and the cover are built from it.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil ofwat = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // One section holds the whole document, using the shared margins and the style's
                // landscape page size.
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Default titles, kept for reportType 0 and any value the switch does not list.
                // repName and coverPageBottomTextTitle go to SetHeadersAndFooters; documentType
                // and repName become the style's ReportName.
                string repName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                string documentType = IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string coverPageBottomTextTitle = IL8NHelper._getstring(category, "S24", "Consolidated Assessment");

                // Types 3 to 6 keep the default report name key S21 and change only the document
                // type and cover text; types 1, 2 and 7 replace all three strings.
                switch (reportType)
                {
                    case 1: // NIST CSF
                        repName = IL8NHelper._getstring(category, "S76", "NIST CSF Windows Patch Assurance Report"); //"NIST CSF Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S77", "NIST CSF Assessment"); //"NIST CSF Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S91", "NIST CSF ASSESSMENT"); //"NIST CSF ASSESSMENT";
                        break;
                    case 7: // Technical Review
                        repName = IL8NHelper._getstring(category, "S94", "Windows Patch Assurance Report"); //"Windows Patch Assurance Report"
                        documentType = IL8NHelper._getstring(category, "S95", "Technical Review"); //"Technical Review"
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S96", "TECHNICAL REVIEW"); //"TECHNICAL REVIEW";
                        break;
                    case 2: // CMMC
                        repName = IL8NHelper._getstring(category, "S79", "CMMC Windows Patch Assurance Report"); //"CMMC Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S80", "CMMC Assessment"); //"CMMC Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S90", "CMMC ASSESSMENT"); //"CMMC ASSESSMENT";
                        break;
                    case 3: // HIPAA
                        repName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report"); //"Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S83", "HIPAA Assessment"); //"HIPAA Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S89", "HIPAA ASSESSMENT"); //"HIPAA ASSESSMENT";
                        break;
                    case 4: // GDPR
                        repName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report"); //"Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S85", "GDPR Assessment"); //"GDPR Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S88", "GDPR ASSESSMENT"); //"GDPR ASSESSMENT";
                        break;
                    case 5: //SCR
                        repName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report"); //"Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S86", "Cyber Risk Assessment"); //"Cyber Risk Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S87", "CYBER RISK ASSESSMENT"); //"CYBER RISK ASSESSMENT";
                        break;
                    case 6: //UKGDPR
                        repName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report"); //"Windows Patch Assurance Report";
                        documentType = IL8NHelper._getstring(category, "S92", "UKGDPR Assessment"); //"UKGDPR Assessment";
                        coverPageBottomTextTitle = IL8NHelper._getstring(category, "S93", "UKGDPR ASSESSMENT"); //"UKGDPR ASSESSMENT";
                        break;
                    default:
                        break;
                }
                // Headers and ReportName are set on the style before the cover table is added from
                // that same style.
                _reportStyle.SetHeadersAndFooters(doc, repName, coverPageBottomTextTitle);
                _reportStyle.ReportName = new List<string>() { documentType, repName };

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // When the helper reports it added its no-Windows-computers text, the document is
                // saved at that point with only the cover and that text; no data set, contents,
                // summary or patch sections are built.
                bool add = WindowsPatchReport2.AddNoWindowsComputerTextAndReturnAdded(ref doc, newData);
                if (add)
                {
                    doc.Save(outStream);
                    return;
                }

                Issue.LogIssueOutput("START WindowsPatchReport CalculateDataSet " + DateTime.Now + "\n");
                // This single list feeds all three passes below, so they walk the same domains in
                // the same order, which keeps section numbers and bookmark ids consistent between
                // them.
                List<WindowsPatchReport2.DomainCpus> reportDataSet = WindowsPatchReport2.CalculateDataSet(newData, reportType);

                //Output Table of Contents. All paragraph numbers need to be updated in the other
                //functions if the order is changed or new sections added
                TableOfContent(reportDataSet, doc, newData, reportType);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Output Summary Table & Paragraphs
                Issue.LogIssueOutput("START WindowsPatchReport Summary " + DateTime.Now + "\n");
                Summary(reportDataSet, doc, newData, reportType);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Output MBSA and Patching Reports
                Issue.LogIssueOutput("START WindowsPatchReport DispalyPatchTable " + DateTime.Now + "\n");
                // Produces sections 2 onward, one per domain, following the summary's section 1.
                DispalyPatchTable(reportDataSet, doc, newData, reportType);

                // Trailing page breaks or empty paragraphs left by the last pass are removed
                // before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any failure, including an unknown culture name, is written to the console and
                // not rethrown; the caller gets no error and outStream holds only what was saved
                // before, normally nothing.
                Console.WriteLine(e);
            }
        }
        #region OfficeWordReport
        //Output Table of Contents. All paragraph numbers need to be updated in the other
        //functions if the order is changed or new sections added
        private static void TableOfContent(List<WindowsPatchReport2.DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            // Only the default branch exists, so every reportType uses the non-modernized contents
            // builder in WindowsPatchReport2.
            switch (reportType)
            {
                default:
                    WindowsPatchReport2.TableOfContentNonModernized(reportDataSet, doc, newData, reportType);
                    break;
            }
        }

        // Summary table, for each domain
        public static void Summary(List<WindowsPatchReport2.DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            // Builds section 1: a heading with the summary bookmark, an intro paragraph only for
            // reportType 0, 1, 7 or 2 (other types get none), then per domain a subsection with a
            // bar chart and a computer table.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S27", "Summary"), "Heading 1"); //"Summary";
            OfficeWordAPIUtil.AddBookmark("summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            if (reportType == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S53", "The Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."), HorizontalAlignmentType.Center, false, false, false);
            }
            else if (reportType == 1) // NIST
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S78", "The NIST Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."), HorizontalAlignmentType.Center, false, false, false);
            }
            else if (reportType == 7) // Technical Review
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S97", "The Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."), HorizontalAlignmentType.Center, false, false, false);
            }
            else if (reportType == 2) // CMMC
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81", "The CMMC Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."), HorizontalAlignmentType.Center, false, false, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // i numbers the domain subsections from 1.1 and also tells the first domain from later
            // ones, which get a page break first. With domains A and B, A becomes 1.1 with no
            // break and B becomes 1.2 after a break.
            int i = 1;

            // for every domain, calculate patches and then construct a table
            foreach (WindowsPatchReport2.DomainCpus domain in reportDataSet)
            {
                if (i > 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc); //Adds page break after basic table
                }

                // Workgroup names get the localized Workgroup label; other names go through
                // GetDomainColonDomainNameOrOther, which also takes reportType.
                if (!newData.IsThisStringAWorkGroup(domain.domainName))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + i.ToString() + " - " + WindowsPatchReport2.GetDomainColonDomainNameOrOther(domain.domainName, reportType), "Heading 2");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + i.ToString() + " - " + IL8NHelper._getstring(category, "S58", "Workgroup: ") + domain.domainName, "Heading 2"); //Workgroup
                }
                // Bookmark id built from "summary" plus the domain name, distinct from the
                // "domain" prefix used for the same domain in DispalyPatchTable.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("summary" + domain.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                i++;

                // The chart gets five bars: the domain's critical, important and other counts,
                // then its MBSA security update and service pack counts. Labels are localized
                // strings used as dictionary keys, so two identical translations would make Add
                // throw.
                int yPostion = 170;
                string xTitle = IL8NHelper._getstring(category, "S28", "# Computers"); // # Computers
                Dictionary<string, int> chartData = new Dictionary<string, int>();
                chartData.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), domain.domainCritical); //Missing Critical Patches
                chartData.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), domain.domainImportant); //Missing Important Patches
                chartData.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), domain.domainOther); //Missing Other Patches
                chartData.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), domain.MSBASecurityUpdates); //Missing Security Updates
                chartData.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), domain.MSBAServicePacks); //Missing Service Packs

                // Legacy draws the bitmap at its own size; Standard2D and Transparent3D use the
                // bigger chart, differ only in the transparent3D flag, and are scaled to 750 by
                // 200. Any other quality adds no chart. Each bitmap is disposed after its
                // paragraph is added.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bit = ChartsAndGraphs.BarChartNoSort(chartData, "", xTitle, yPostion, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bit, HorizontalAlignmentType.Left));
                    bit.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap bit2 = ChartsAndGraphs.BarChartBiggerNoSort(chartData, "", xTitle, yPostion, transparent3D: false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bit2, 750, 200, HorizontalAlignmentType.Left));
                    bit2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Bitmap bit3 = ChartsAndGraphs.BarChartBiggerNoSort(chartData, "", xTitle, yPostion, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bit3, 750, 200, HorizontalAlignmentType.Left));
                    bit3.Dispose();
                }

                // A domain with exactly 35 computers gets one empty paragraph before the table;
                // any other count gets two.
                if (domain.cpuList.Count == 35)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                // Domains with an empty computer list get the chart but no table.
                if (domain.cpuList.Count > 0)
                {
                    Table tbl = OfficeWordAPIUtil.BasicTable();
                    // Seven column widths summing to 100, one per header cell below.
                    int[] pctWidth = { 15, 10, 15, 15, 15, 15, 15 };

                    Paragraph[] cells = {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "Computer"), HorizontalAlignmentType.Center, true, false, false), //"Computer", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "IP Address"), HorizontalAlignmentType.Center, true, false, false), //"IP Address", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Missing Critical"), HorizontalAlignmentType.Left, true, false, false), //"Missing Critical", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Missing Important"), HorizontalAlignmentType.Left, true, false, false), //"Missing Important", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "Missing Other"), HorizontalAlignmentType.Left, true, false, false), //"Missing Other", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), HorizontalAlignmentType.Left, true, false, false), //"Missing Security Updates", 
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), HorizontalAlignmentType.Left, true, false, false), //"Missing Service Packs"
                };

                    // The header row is created on tbl; each data row below is created against the
                    // same table with the same widths.
                    Row headerRow = OfficeWordAPIUtil.CreateHeaderRow(cells, pctWidth, "center", tbl);
                    foreach (WindowsPatchReport2.CpuData cpu in domain.cpuList)
                    {
                        Row rows = new Row();
                        // Emphasis comes from the raw counts. Critical above zero makes the IP and
                        // critical cells bold red, important bold black, security updates bold
                        // red, service packs bold black; the other column is never bold. Flags use
                        // counts even when wasScanned is false and the cells show "-". Critical 2
                        // and important 0 give a bold red IP and "2" and a plain "0".
                        bool critical = false;
                        if (cpu.critical > 0) critical = true;
                        bool important = false;
                        if (cpu.important > 0) important = true;
                        bool securityUpdates = false;
                        if (cpu.securityUpdates > 0) securityUpdates = true;
                        bool servicePacks = false;
                        if (cpu.servicePacks > 0) servicePacks = true;

                        // The computer name links to the bookmark DispalyPatchTable adds above
                        // that computer's heading, built from the same domain name plus computer
                        // name.
                        Paragraph[] rowcells = {
                    OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(SurveyResults.GetBookmarkId(domain.domainName+cpu.CpuName), cpu.CpuName, "", doc, category),  
                    OfficeWordAPIUtil.CreateParagraph(cpu.ip, HorizontalAlignmentType.Center, critical? true : false, false,false, critical ? "red" : ""),
                                    OfficeWordAPIUtil.CreateParagraph((cpu.wasScanned ? cpu.critical.ToString() : "-"), HorizontalAlignmentType.Left, critical? true : false, false,false, critical ? "red" : ""),
                                    OfficeWordAPIUtil.CreateParagraph((cpu.wasScanned ? cpu.important.ToString() : "-"), HorizontalAlignmentType.Left, important ? true : false, false, false, important ? "black" : ""),
                                    OfficeWordAPIUtil.CreateParagraph((cpu.wasScanned ? cpu.other.ToString() : "-"), HorizontalAlignmentType.Left, false,false,false),
                                    OfficeWordAPIUtil.CreateParagraph((cpu.wasScanned ? cpu.securityUpdates.ToString() : "-"), HorizontalAlignmentType.Left, securityUpdates? true : false, false,false, securityUpdates ? "red" : ""),
                                    OfficeWordAPIUtil.CreateParagraph((cpu.wasScanned ? cpu.servicePacks.ToString() : "-"), HorizontalAlignmentType.Left, servicePacks ? true : false, false, false, servicePacks ? "black" : ""),
                    };

                        rows = OfficeWordAPIUtil.CreateRow(rowcells, pctWidth, tbl, "", 1);
                    }


                    // Font size is set on the whole table after all rows are created, then the
                    // table is appended below the chart.
                    OfficeWordAPIUtil.SetTableFontSize(tbl, 18);
                    doc.Body.Add(tbl);
                }

            }
        }

        //Output MBSA and Patching Reports
        public static void DispalyPatchTable(List<WindowsPatchReport2.DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            // i counts finished domains to decide page breaks. section starts at 2 because Summary
            // uses 1, so three domains get headings 2, 3 and 4.
            int i = 0;
            int section = 2;

            foreach (WindowsPatchReport2.DomainCpus domain in reportDataSet)
            {
                Issue.LogIssueOutput("START DispalyPatchTable domain " + domain.domainName + DateTime.Now + "\n");


                if (!newData.IsThisStringAWorkGroup(domain.domainName))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + " - " + WindowsPatchReport2.GetDomainColonDomainNameOrOther(domain.domainName, reportType), "Heading 1");
                }
                else //workgroup
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + " - " + IL8NHelper._getstring(category, "S58", "Workgroup: ") + domain.domainName, "Heading 1");
                }
                // "domain" plus the domain name forms this heading's bookmark id.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("domain" + domain.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // if any computer in the domain had any missing patch, reports on all of them
                if (domain.cpuList.Count > 0)
                {
                    // j numbers computer subsections within a domain, so the third computer in
                    // section 3 is headed "3.3 - " and its name. Its bookmark must match the id
                    // the summary table links to.
                    int j = 1;
                    foreach (WindowsPatchReport2.CpuData cpu in domain.cpuList)
                    {
                        Issue.LogIssueOutput("START DispalyPatchTable domain " + domain.domainName + " # " + j.ToString() + " of " + domain.cpuList.Count.ToString() + DateTime.Now + "\n");

                        OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + j.ToString() + " - " + cpu.CpuName, "Heading 2");
                        OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(domain.domainName + cpu.CpuName), doc);
                        // Each computer heading is followed by its IP address centered and one
                        // empty paragraph.
                        OfficeWordAPIUtil.AddParagraph(doc, cpu.ip, HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        j++;
                        // Placeholders, replaced in the branches below whenever either table is
                        // present.
                        Paragraph paragraph = new Paragraph();
                        Paragraph summaryParagraph = new Paragraph();
                        Table table = new Table();

                        // With neither table present the computer gets the no-missing-patches note
                        // and no summary or table.
                        if (cpu.patchTable == null && cpu.mbsaTable == null)
                        {
                            paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Center, false, true, false); //No missing patches detected.
                            doc.Body.Add(paragraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }
                        else if (cpu.mbsaTable == null && cpu.patchTable == null)
                        {
                            paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S45", "Cannot contact Windows Update Agent on target computer, possibly due to firewall settings."), HorizontalAlignmentType.Center, false, true, false); //"Cannot contact Windows Update Agent on target computer, possibly due to firewall settings."
                            doc.Body.Add(paragraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }

                        // patchTable wins when both exist and gets the critical, important and
                        // other summary; mbsaTable is used only when patchTable is null and gets
                        // the security update and service pack summary.
                        if (cpu.patchTable != null)
                        {
                            summaryParagraph = SummaryParagraph(cpu);
                            table = cpu.patchTable;
                        }
                        else if (cpu.mbsaTable != null)
                        {
                            summaryParagraph = SummaryParagraphMsba(cpu);
                            table = cpu.mbsaTable;
                        }

                        // table refers to the object held by cpu, so this font change also applies
                        // to that object.
                        OfficeWordAPIUtil.SetTableFontSize(table, 18);

                        doc.Body.Add(summaryParagraph);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        doc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                else
                {
                    // A domain with an empty computer list gets only the Nothing detected note
                    // under its heading.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Nothing detected."), HorizontalAlignmentType.Center, false, true, false); //Nothing detected.
                }
                // A break follows every domain but the last: with three domains, i reaches 1 and 2
                // with breaks, then 3 equals Count and no break is added.
                i++;
                if (reportDataSet.Count > i)
                    OfficeWordAPIUtil.AddPageBreak(doc);

                section++;
            }
        }

        //used in DispalyPatchTable
        public static Independentsoft.Office.Word.Paragraph SummaryParagraph(WindowsPatchReport2.CpuData computer)
        {

            // Builds "Missing " plus the critical count, important count and other count joined by
            // commas. Critical above zero is bold red, important above zero bold black, other
            // always plain. Critical 3, important 0, other 5 reads "Missing 3 critical patches, 0
            // important patches, 5 other" with only "3 critical patches" emphasised.
            Independentsoft.Office.Word.Run critica11 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S26", "Missing "), false, false, false, ""); //"Missing "
            Independentsoft.Office.Word.Run critical = OfficeWordAPIUtil.CreateRunColor(computer.critical.ToString() + IL8NHelper._getstring(category, "S2", " critical patches"), false, false, false, ""); //" critical patches"
            if (computer.critical > 0)
            {
                critical = OfficeWordAPIUtil.CreateRunColor(computer.critical.ToString() + IL8NHelper._getstring(category, "S2", " critical patches"), true, false, false, "red"); //" critical patches"
            }
            int i = computer.important;
            Independentsoft.Office.Word.Run important = OfficeWordAPIUtil.CreateRunColor(computer.important.ToString() + IL8NHelper._getstring(category, "S3", " important patches"), false, false, false, ""); //" important patches"
            if (computer.important > 0)
            {
                important = OfficeWordAPIUtil.CreateRunColor(computer.important.ToString() + IL8NHelper._getstring(category, "S3", " important patches"), true, false, false, "black"); //" important patches"
            }
            int o = computer.other;
            Independentsoft.Office.Word.Run other = OfficeWordAPIUtil.CreateRunColor(o.ToString() + IL8NHelper._getstring(category, "S25", " other"), false, false, false, ""); //" other"
            Independentsoft.Office.Word.Run comma = OfficeWordAPIUtil.CreateRun(", ");

            Independentsoft.Office.Word.Paragraph cell1 = new Independentsoft.Office.Word.Paragraph();
            cell1.Add(critica11);
            cell1.Add(critical);
            cell1.Add(comma);
            cell1.Add(important);
            cell1.Add(comma);
            cell1.Add(other);

            return cell1;
        }

        //used in DispalyPatchTable
        public static Independentsoft.Office.Word.Paragraph SummaryParagraphMsba(WindowsPatchReport2.CpuData computer)
        {

            // Same layout for MBSA data: "Missing " plus the security update count and label, a
            // comma, then the service pack count and label. A positive security update count is
            // bold red and a positive service pack count bold black; zero counts stay plain.
            Independentsoft.Office.Word.Run critica11 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S26", "Missing "), false, false, false, ""); //"Missing "
            Independentsoft.Office.Word.Run securityUpdates = OfficeWordAPIUtil.CreateRunColor(computer.securityUpdates.ToString() + IL8NHelper._getstring(category, "S49", " security updates are missing"), false, false, false, ""); //" security updates are missing"
            if (computer.securityUpdates > 0)
            {
                securityUpdates = OfficeWordAPIUtil.CreateRunColor(computer.securityUpdates.ToString() + IL8NHelper._getstring(category, "S49", " security updates are missing"), true, false, false, "red"); //" security updates are missing"
            }
            Independentsoft.Office.Word.Run servicePacks = OfficeWordAPIUtil.CreateRunColor(computer.servicePacks.ToString() + IL8NHelper._getstring(category, "S50", " service packs or update rollups are missing"), false, false, false, ""); //" service packs or update rollups are missing"
            if (computer.servicePacks > 0)
            {
                servicePacks = OfficeWordAPIUtil.CreateRunColor(computer.servicePacks.ToString() + IL8NHelper._getstring(category, "S50", " service packs or update rollups are missing"), true, false, false, "black"); //" service packs or update rollups are missing"
            }
            Independentsoft.Office.Word.Run comma = OfficeWordAPIUtil.CreateRun(", ");

            Independentsoft.Office.Word.Paragraph cell1 = new Independentsoft.Office.Word.Paragraph();
            cell1.Add(critica11);
            cell1.Add(securityUpdates);
            cell1.Add(comma);
            cell1.Add(servicePacks);

            return cell1;
        }
        #endregion

        /// <summary>
        /// Seven column percentages summing to 100 for patch tables; pctWidth2 holds eight
        /// percentages that also sum to 100.
        /// </summary>
        public static int[] patchTablePctWidth = { 30, 8, 10, 14, 8, 19, 11 };
        private static int[] pctWidth2 = { 30, 7, 7, 14, 7, 7, 18, 10 };

        /// <summary>
        /// Returns null for a null computer; otherwise delegates to GetMbsa with a new empty list.
        /// </summary>
        public static Msba GetMsba(Computer computer, AssessmentData data)
        {
            return computer == null ? null : GetMbsa(computer, data, new List<Msba>());
        }

        /// <summary>
        /// Delegates to CreatePatchTable with the given patches; doc is not used, so the returned
        /// table still has to be added to a document by the caller.
        /// </summary>
        public static Table AddPatchTable(WordDocument doc, List<PatchStruct> patches)
        {
            return CreatePatchTable(patches);
        }
    }


}
