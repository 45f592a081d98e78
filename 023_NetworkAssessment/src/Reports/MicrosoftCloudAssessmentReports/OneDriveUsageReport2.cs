/*
 * Builds a landscape Word report of OneDrive usage from CloudData and writes it to a stream or
 * returns it as bytes. GenerateAssessmentDocumentBytes wraps the optional template in a variables
 * object and hands a MemoryStream to GenerateAssessmentDocument. That method sets the thread
 * culture, configures the shared report style, then adds headers, a cover, a table of contents, an
 * overview with a three-metric summary table, and three chart sections. Headings and
 * table-of-contents links each turn the same text into a bookmark id through
 * SurveyResults.GetBookmarkId, so the numbering counters in both places must stay in step.
 * Failures are logged rather than thrown, and the caller's culture is restored afterwards.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Figures;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Sections;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Stateless apart from its constants and shared static runs; all per-report state travels in
    /// an OneDriveUsageReportVariables instance passed between the methods.
    /// </summary>
    public class OneDriveUsageReport2
    {
        /// <summary>
        /// Carries per-call settings so concurrent reports do not share a style or template through
        /// static fields.
        /// </summary>
        public class OneDriveUsageReportVariables
        {
            /// <summary>
            /// Assigned from the reportStyle argument at the start of GenerateAssessmentDocument;
            /// every later style call goes through this field.
            /// </summary>
            public IReportStyle _reportStyle;

            /// <summary>
            /// Filled from the optional template argument of GenerateAssessmentDocumentBytes and
            /// stays null when none is given.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup, so all localized strings here
        /// come from the same group.
        /// </summary>
        public const String category = "Microsoft Cloud";
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");



        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);


        /// <summary>
        /// Returns whatever GenerateAssessmentDocument wrote. If generation throws before Save, the
        /// exception is logged inside that method and this returns an empty array instead of
        /// failing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            OneDriveUsageReportVariables vars = new OneDriveUsageReportVariables();
            vars.customReportTemplate = passedCustomReportTemplate;

            MemoryStream mem = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, mem, data, currentSurveys, vars);
            return mem.ToArray();
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, OneDriveUsageReportVariables oneDriveUsageReportVariables)
        {
            // Saved so the thread culture can be put back after the report, since culture is
            // switched below for number formatting.
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            oneDriveUsageReportVariables._reportStyle = reportStyle;
            try
            {
                // A null or empty culture falls back to en-US. An unknown culture name throws,
                // which the catch below logs, so no document is produced.
                if (String.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These settings change the caller's reportStyle object itself, so landscape and
                // the padding of 80 remain on it after this call returns.
                oneDriveUsageReportVariables._reportStyle.IsLandscape = true;
                oneDriveUsageReportVariables._reportStyle.HeaderPadding = 80;

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument document = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                // Read after IsLandscape is set, so the section gets the landscape page size.
                section.PageSize = oneDriveUsageReportVariables._reportStyle.GetLandscapePageSize();
                document.Body.Section = section;

                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The header and the report name look up the same two keys; the header pair goes
                // to the header/footer call, the name pair to ReportName below.
                String pageheaderText = IL8N.IL8NHelper._getstring(category, "S310", "OneDrive Usage Report");
                String pageheaderTextBold = IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                String loginaudit_reportName = IL8N.IL8NHelper._getstring(category, "S310", "OneDrive Usage Report");
                String loginaudit_reportNameBold = IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // Modernized layout takes the theme and the regular style; the older path only
                // needs the two header strings.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    oneDriveUsageReportVariables._reportStyle.SetHeadersAndFootersReportModernization(document, pageheaderText, pageheaderTextBold, reportStyle, theme, "");
                else
                    oneDriveUsageReportVariables._reportStyle.SetHeadersAndFooters(document, pageheaderText, pageheaderTextBold);

                //report name stuff
                oneDriveUsageReportVariables._reportStyle.ReportName = new List<string> { loginaudit_reportNameBold, loginaudit_reportName };

                // ReportName is assigned on the line before, so it is already set when the cover
                // table is added.
                oneDriveUsageReportVariables._reportStyle.AddCoverTable(document);

                OfficeWordAPIUtil.AddPageBreak(document);

                //TOC
                TableOfContents(document, data);
                // These counters must follow the same sequence as TableOfContents, since heading
                // text built here must equal the text used there for bookmark ids.
                int section1 = 1;
                int subSection1 = 1;

                // With section1 = 1, the heading reads "1 - Overview" after NumDots adds its
                // prefix.
                AddH1(document, NumDots(section1) + IL8NHelper._getstring(category, "S3", "Overview"));
                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S313", "OneDrive is the cloud-based storage solution that is part of the Microsoft Cloud offering. This report is designed to provide a high-level overview of the current file and storage requirements for OneDrive. While OneDrive has virtually limitless storage, some backup solutions perform backups of OneDrive; this increases the importance of understanding and managing the growth of OneDrive usage.  Three primary categories of usage are tracked including Total Files, Active Files, and Storage Use."));
                AddEmptyPara(document);
                AddEmptyPara(document);
                // NumDots(1, 1) gives "1.1 - Current Usage"; section1 then moves to 2 for the next
                // heading.
                AddH2Real(document, NumDots(section1, subSection1) + IL8NHelper._getstring(category, "S314", "Current Usage"));
                section1++;

                AddEmptyPara(document);
                AddEmptyPara(document);

                Dictionary<DateTime, long> filesFreqDict = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> activeFilesFreqDict = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> storageFreqDict = new Dictionary<DateTime, long>();
                // The helper fills the three date-keyed dictionaries through ref, using the same
                // 7-day window as the shortest chart below.
                MicrosoftCloudReportHelperNA.PopulateOneDriveSummaryData(data, 7, ref filesFreqDict, ref activeFilesFreqDict, ref storageFreqDict);

                // Each metric shows "N/A" with no date when its dictionary comes back empty.
                string totalFiles = "N/A";
                string totalFilesDate = "";
                string activeFiles = "N/A";
                string activeFilesDate = "";
                string storageTotal = "N/A";
                string storageTotalDate = "";
                if (filesFreqDict.Count > 0)
                {
                    KeyValuePair<DateTime, long> last = new KeyValuePair<DateTime, long>();
                    // Last() takes the final entry in the dictionary's enumeration order, not the
                    // largest date key, so this is the newest reading only when the helper adds
                    // dates in ascending order.
                    last = filesFreqDict.Last();
                    totalFiles = last.Value.ToString() ?? "";
                    totalFilesDate = IL8NHelper._getstring(category, "S105", "As of ") + last.Key.ToString("yyyy-MM-dd");
                }
                if (activeFilesFreqDict.Count > 0)
                {
                    KeyValuePair<DateTime, long> last = new KeyValuePair<DateTime, long>();
                    last = activeFilesFreqDict.Last();
                    activeFiles = last.Value.ToString() ?? "";
                    // The "As of" prefix is localized, while the date always uses the fixed
                    // yyyy-MM-dd pattern.
                    activeFilesDate = IL8NHelper._getstring(category, "S105", "As of ") + last.Key.ToString("yyyy-MM-dd");
                }
                if (storageFreqDict.Count > 0)
                {
                    KeyValuePair<DateTime, long> last = new KeyValuePair<DateTime, long>();
                    last = storageFreqDict.Last();
                    // Unlike the file counts, storage is passed through SizeSuffix rather than
                    // printed as a raw number.
                    storageTotal = MicrosoftCloudReportHelperNA.SizeSuffix(last.Value, 1000, 1) ?? "";
                    storageTotalDate = IL8NHelper._getstring(category, "S105", "As of ") + last.Key.ToString("yyyy-MM-dd");
                }
                // One row of three columns, each with a label, its value and its "As of" date.
                Independentsoft.Office.Word.Tables.Table summaryMetricTable = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowThreeColTable(IL8NHelper._getstring(category, "S316", "Total Files"), totalFiles, totalFilesDate,
                                                                                                                                IL8NHelper._getstring(category, "S317", "Active Files"), activeFiles, activeFilesDate,
                                                                                                                                IL8NHelper._getstring(category, "S318", "Storage Use"), storageTotal, storageTotalDate);
                document.Body.Add(summaryMetricTable);

                // Page break then "2 - Total Files"; the heading number must be 2 to match the
                // link built in TableOfContents.
                AddPageBreakH1(document, NumDots(section1) + IL8NHelper._getstring(category, "S316", "Total Files"));
                section1++;

                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S319", "The following graphs display trends in the total number of files stored on OneDrive across all users.  Trending is shown at 7, 30, 90, and 180-day windows."));
                AddEmptyPara(document);
                AddEmptyPara(document);

                // Four charts per metric, at 7, 30, 90 and 180 days, matching the windows named in
                // the paragraph above.
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);


                // Third top-level heading, "3 - Active Files", bookmarked through AddPageBreakH1.
                AddPageBreakH1(document, NumDots(section1) + IL8NHelper._getstring(category, "S317", "Active Files"));
                section1++;

                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S320", "The following graphs display trends in Active Files by day.  Files are considered active if they are created or modified."));
                AddEmptyPara(document);
                AddEmptyPara(document);

                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);


                // Fourth top-level heading, "4 - Storage Use"; section1 ends at 5 and is not used
                // afterwards.
                AddPageBreakH1(document, NumDots(section1) + IL8NHelper._getstring(category, "S318", "Storage Use"));
                section1++;

                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S321", "The following graphs display trends in actual Storage Use. The values should be considered uncompressed values representing download file sizes."));
                AddEmptyPara(document);
                AddEmptyPara(document);

                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);

                // remove trailing empty lines at end of doc
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

                // Reached only if every step above succeeded; the stream belongs to the caller and
                // is not closed here.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                // Errors are swallowed here, so callers see no exception and get no saved
                // document.
                ReportLogger.Log("Error generating document: " + ex);
            }
            // Runs after both the success path and the logged-failure path, returning the thread
            // to its earlier culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Both branches emit links for Overview, Current Usage, Total Files, Active Files and
        /// Storage Use, numbered 1, 1.1, 2, 3 and 4. The modernized branch nests Current Usage
        /// under Overview through hierarchicalText; the other lists all five as separate links.
        /// </summary>
        public static void TableOfContents(WordDocument doc, CloudData data)
        {
            if (NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int section = 1;
                int subSec = 1;

                List<KeyValuePair<string, string>> hierarchicalText = new List<KeyValuePair<string, string>>();
                var subSecText = IL8N.IL8NHelper._getstring(category, "S314", "Current Usage");
                // The id comes from "1.1 - Current Usage", the exact text AddH2Real bookmarks,
                // while the visible entry reads "1.1 Current Usage" without the dash.
                var bmSubSec = SurveyResults.GetBookmarkId(NumDots(section, subSec) + subSecText);
                hierarchicalText.Add(new KeyValuePair<string, string>(bmSubSec, section.ToString() + "." + subSec.ToString() + " " + subSecText));

                subSec++;
                
                var overviewText = IL8N.IL8NHelper._getstring(category, "S3", "Overview");
                // Overview's id is built from "1 - Overview" to match AddH1, and the child list
                // built above is passed along with it.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(NumDots(section) + overviewText), overviewText, section, doc, hierarchicalText, null);
                section++;
                subSec = 1;

                // The helper rebuilds "2 - Total Files" from the section number, so section must
                // be 2, 3 and 4 on these calls for the ids to match the page-break headings.
                AddBookmarkHyperlinkReportModernization(doc, "", IL8N.IL8NHelper._getstring(category, "S316", "Total Files"), section);
                section++;
                AddBookmarkHyperlinkReportModernization(doc, "", IL8N.IL8NHelper._getstring(category, "S317", "Active Files"), section);
                section++;
                AddBookmarkHyperlinkReportModernization(doc, "", IL8N.IL8NHelper._getstring(category, "S318", "Storage Use"), section);
                section++;
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int section = 1;
                int subSec = 1;
                // Here the link text itself carries the NumDots prefix, because
                // AddBookmarkHyperlink derives the id from the displayed text; the sub-section
                // passes 1 as its last argument, top-level entries pass 0.
                AddBookmarkHyperlink(doc, "", NumDots(section) + IL8N.IL8NHelper._getstring(category, "S3", "Overview"), 0);
                AddBookmarkHyperlink(doc, "", NumDots(section, subSec) + IL8N.IL8NHelper._getstring(category, "S314", "Current Usage"), 1);
                section++;
                AddBookmarkHyperlink(doc, "", NumDots(section) + IL8N.IL8NHelper._getstring(category, "S316", "Total Files"), 0);
                section++;
                AddBookmarkHyperlink(doc, "", NumDots(section) + IL8N.IL8NHelper._getstring(category, "S317", "Active Files"), 0);
                section++;
                AddBookmarkHyperlink(doc, "", NumDots(section) + IL8N.IL8NHelper._getstring(category, "S318", "Storage Use"), 0);
                section++;
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Joins the numbers with dots and appends " - ". Any part of -1 or less is skipped, so
        /// NumDots(2) gives "2 - ", NumDots(1, 1) gives "1.1 - ", and NumDots(1, -1, 5) gives "1.5
        /// - ". Zero is kept, as in "0 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            String str = count.ToString() ?? "";
            if (count2 > -1)
            {
                str = str + "." + count2.ToString();
            }
            if (count3 > -1)
            {
                str = str + "." + count3.ToString();
            }
            str = str + " - ";
            return str;
        }

        /// <summary>
        /// The bookmark is added before the heading paragraph, so it lands immediately ahead of the
        /// heading; the id comes from the full text including the number prefix.
        /// </summary>
        public static void AddH2Real(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Same bookmark-then-heading order as AddH1, but the heading paragraph also carries a page
        /// break before it.
        /// </summary>
        public static void AddPageBreakH1(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }
        /// <summary>
        /// Top-level heading without a page break; used only for the Overview section.
        /// </summary>
        public static void AddH1(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Left-aligned body paragraph; the three false flags are passed unchanged to
        /// OfficeWordAPIUtil.AddParagraph.
        /// </summary>
        public static void AddPara(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The bookmark id is derived from hyperlinkText, so callers must pass the heading text
        /// exactly as written, prefix included.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int count)
        {
            String bmText = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmText, hyperlinkText, nonBMText, doc, count);
        }

        /// <summary>
        /// Unlike AddBookmarkHyperlink, the id gets NumDots(count) prepended while the displayed
        /// text stays unnumbered, so count must equal the target heading's section number.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModernization(WordDocument doc, string nonBMText, string hyperlinkText, int count)
        {
            String bmText = SurveyResults.GetBookmarkId(NumDots(count) + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bmText, hyperlinkText, count, doc, null, null);
        }

        /// <summary>
        /// The shared path from heading text to bookmark id; headings and links both go through
        /// GetBookmarkId, which is what ties them together.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
    }
}
