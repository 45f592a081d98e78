/*
 * Builds a landscape Word document reporting OneDrive usage from CloudData and writes it to a
 * stream or returns its bytes. The document has a cover, a table of contents, an overview with a
 * one-row table of the latest Total Files, Active Files and Storage Use values, and then one
 * section per metric holding charts at 7, 30, 90 and 180 days. Each heading helper first places a
 * bookmark whose id comes from the heading text, and TableOfContents links to ids computed from
 * the same text, so the two must build identical strings. The thread culture is switched while the
 * document is built and restored afterwards, and the remaining static helpers wrap
 * OfficeWordAPIUtil paragraph calls with fixed styles, indents and trailing empty paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class OneDriveUsageReport
    {
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Static and shared by every call in the process. RedBoldOn and UnderlineOn assign these
        /// same objects to each run they touch, so changing one of them changes every run it has
        /// been given.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Per-call state handed from GenerateAssessmentDocumentBytes to
        /// GenerateAssessmentDocument. _reportStyle is filled in at the start of generation, and
        /// customReportTemplate carries the caller's optional template.
        /// </summary>
        public class OneDriveUsageReportVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        ///     Generates the assessment document and returns its bytes
        /// </summary>
        /// <param name="reportStyle">The provided report style</param>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // Errors are caught and logged inside GenerateAssessmentDocument, so on failure this
            // returns whatever bytes reached the stream, an empty array if Save was never reached.
            // ToArray copies the whole buffer whatever the stream position is, so no rewind is
            // needed.
            var oneDriveUsageReportVariables = new OneDriveUsageReportVariables();
            oneDriveUsageReportVariables.customReportTemplate = passedCustomReportTemplate;
            var memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream,
                                       data, currentSurveys, oneDriveUsageReportVariables);
            return memoryStream.ToArray();
        }


        /// <summary>
        ///     Generates the assessment document.
        /// </summary>
        /// <param name="reportStyle">The provided report style</param>
        /// <param name="outStream">Out stream on which to write the word documents bytes</param>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
                                                      CloudData data, List<Survey.Model.Survey> currentSurveys, OneDriveUsageReportVariables oneDriveUsageReportVariables)
        {
            // Saved so that the culture can be put back after the try/catch, on success and on a
            // caught error alike.
            var startingCulture = Thread.CurrentThread.CurrentCulture;

            oneDriveUsageReportVariables._reportStyle = reportStyle;
            try
            {
                // A null or empty culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which the catch below logs, and no document is
                // saved.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                // This changes the caller's IReportStyle object itself. It must happen before
                // GetLandscapePageSize, SetHeadersAndFooters and AddCoverTable read the style.
                oneDriveUsageReportVariables._reportStyle.IsLandscape = true;
                oneDriveUsageReportVariables._reportStyle.HeaderPadding = 80;

                var word = new OfficeWordAPIUtil(theme);
                var graph = new ChartsAndGraphs(theme);
                var document = new WordDocument();
                var pageMargins = OfficeWordAPIUtil.Margins;
                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = oneDriveUsageReportVariables._reportStyle.GetLandscapePageSize();
                document.Body.Section = section;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // PIHeader2 and FooterText2 repeat the same lookups. The cover table receives them
                // in footer-then-header order through ReportName.
                string PIHeader = IL8NHelper._getstring(category, "S310", "OneDrive Usage Report");
                string FooterText = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");


                string PIHeader2 = IL8NHelper._getstring(category, "S310", "OneDrive Usage Report");
                string FooterText2 = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                //Header and footer
                oneDriveUsageReportVariables._reportStyle.SetHeadersAndFooters(document, PIHeader, FooterText);
                //The cover table
                oneDriveUsageReportVariables._reportStyle.ReportName = new List<string>() { FooterText2, PIHeader2 };
                // AddCoverTable reads the ReportName that was assigned just above, so that
                // assignment has to come first.
                oneDriveUsageReportVariables._reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);

                //Table of contents
                TableOfContents(document, data);

                //Beginning variables for section indexing
                int sectionIndex = 1;
                // subsectionIndex is only used for the single "1.1" subheading. sectionIndex is
                // raised after each top-level block, which numbers Overview 1, Current Usage 1.1,
                // Total Files 2, Active Files 3 and Storage Use 4. TableOfContents must produce
                // exactly these numbers, because the bookmark ids are derived from the full
                // heading text.
                int subsectionIndex = 1;

                //Overview
                AddH1(document, NumDots(sectionIndex) + IL8NHelper._getstring(category, "S3", "Overview"));
                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S313",
                                                        "OneDrive is the cloud-based storage solution that is part of the Microsoft Cloud offering. This report is designed to provide a high-level overview of the current file and storage requirements for OneDrive. While OneDrive has virtually limitless storage, some backup solutions perform backups of OneDrive; this increases the importance of understanding and managing the growth of OneDrive usage.  Three primary categories of usage are tracked including Total Files, Active Files, and Storage Use."));
                AddEmptyPara(document);

                AddEmptyPara(document);

                AddH2Real(document, NumDots(sectionIndex, subsectionIndex) + IL8NHelper._getstring(category, "S314", "Current Usage"));
                ++sectionIndex;
                AddEmptyPara(document);


                AddEmptyPara(document);

                //Summary data and big table
                Dictionary<DateTime, long> totalFilesDataByDate = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> activeFilesDataByDate = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> storageUseDataByDate = new Dictionary<DateTime, long>();
                // Fills the three dictionaries by ref, passing a window of 7. Each dictionary maps
                // a date to a value for its metric.
                MicrosoftCloudReportHelperNA.PopulateOneDriveSummaryData(data, 7, ref totalFilesDataByDate, ref activeFilesDataByDate, ref storageUseDataByDate);
                // These defaults stay in place when a dictionary comes back empty, so the summary
                // table shows "N/A" with a blank as-of line.
                string totalFilesData = "N/A";
                string totalFilesAsOf = "";
                string activeFilesData = "N/A";
                string activeFilesAsOf = "";
                string storageUseData = "N/A";
                string storageUseAsOf = "";

                if (totalFilesDataByDate.Count > 0)
                {
                    // Takes the entry enumerated last as the value to show, together with its
                    // date.
                    var totalFilesEntry = totalFilesDataByDate.Last();
                    // Concatenation gives the plain long as text, so 12345 becomes "12345" with no
                    // grouping separators.
                    totalFilesData = "" + totalFilesEntry.Value;
                    totalFilesAsOf = IL8NHelper._getstring(category, "S105", "As of ") + totalFilesEntry.Key.ToString("yyyy-MM-dd");
                }

                if (activeFilesDataByDate.Count > 0)
                {
                    var activeFilesEntry = activeFilesDataByDate.Last();
                    activeFilesData = "" + activeFilesEntry.Value;
                    activeFilesAsOf = IL8NHelper._getstring(category, "S105", "As of ") + activeFilesEntry.Key.ToString("yyyy-MM-dd");
                }

                if (storageUseDataByDate.Count > 0)
                {
                    var storageUseEntry = storageUseDataByDate.Last();
                    // Storage is formatted by SizeSuffix with a base of 1000 and one decimal
                    // place. A null result becomes an empty string rather than "N/A".
                    storageUseData = MicrosoftCloudReportHelperNA.SizeSuffix(storageUseEntry.Value, 1000, 1) ?? "";
                    storageUseAsOf = IL8NHelper._getstring(category, "S105", "As of ") + storageUseEntry.Key.ToString("yyyy-MM-dd");
                }

                // Each of the three columns takes a label, a value and an as-of line, in the order
                // Total Files, Active Files, Storage Use.
                Table mainCloudTable = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowThreeColTable(
                    IL8NHelper._getstring(category, "S316", "Total Files"), totalFilesData, totalFilesAsOf,
                    IL8NHelper._getstring(category, "S317", "Active Files"), activeFilesData, activeFilesAsOf,
                    IL8NHelper._getstring(category, "S318", "Storage Use"), storageUseData, storageUseAsOf);
                document.Body.Add(mainCloudTable);




                //Total Files


                AddPageBreakH1(document, NumDots(sectionIndex) + IL8NHelper._getstring(category, "S316", "Total Files"));
                ++sectionIndex;
                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S319",
                                                        "The following graphs display trends in the total number of files stored on OneDrive across all users.  Trending is shown at 7, 30, 90, and 180-day windows."));
                AddEmptyPara(document);

                AddEmptyPara(document);

                //Total files trends
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.TotalFiles);


                //Active Files

                AddPageBreakH1(document, NumDots(sectionIndex) + IL8NHelper._getstring(category, "S317", "Active Files"));
                ++sectionIndex;
                AddEmptyPara(document);

                AddPara(document, IL8NHelper._getstring(category, "S320",
                                                        "The following graphs display trends in Active Files by day.  Files are considered active if they are created or modified."));
                AddEmptyPara(document);

                AddEmptyPara(document);

                //Active files trends
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.ActiveFiles);


                //Storage Use


                AddPageBreakH1(document, NumDots(sectionIndex) + IL8NHelper._getstring(category, "S318", "Storage Use"));
                ++sectionIndex;
                AddEmptyPara(document);

                AddPara(document, IL8NHelper._getstring(category, "S321",
                                                        "The following graphs display trends in actual Storage Use. The values should be considered uncompressed values representing download file sizes."));
                AddEmptyPara(document);

                AddEmptyPara(document);

                //Storage Use trends
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 7, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 30, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 90, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);
                MicrosoftCloudReportHelperNA.AddOneDriveChart(document, reportStyle, data, 180, MicrosoftCloudReportHelperNA.OneDriveChartType.StorageUse);


            // Runs just before Save so that it works on the complete body, after the last chart
            // has been added.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

                
                // Save writes into the caller's stream. The stream is not closed here.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                // Every exception, from the culture switch through chart building and saving, is
                // logged and swallowed. The caller gets no other signal beyond missing or partial
                // output.
                ReportLogger.Log("Error generating document: " + ex);
            }

            Thread.CurrentThread.CurrentCulture = startingCulture;
        }


        /// <summary>
        /// Writes a Heading 1 title and then one hyperlink per section, with indent 0 for top-level
        /// entries and 1 for the subsection. Its numbering follows the body's order exactly. Each
        /// link targets SurveyResults.GetBookmarkId of its full text, which must equal the id AddBM
        /// built from the body heading. In the nested lookups the inner result serves only as the
        /// outer default, so the text matches a single lookup of the same key. The method ends with
        /// a page break, so the body starts on a fresh page.
        /// </summary>
        public static void TableOfContents(WordDocument doc, CloudData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int tocSectionIndex = 1;
            int tocSubsectionIndex = 1;

            AddBookmarkHyperlink(doc, "", NumDots(tocSectionIndex) +
                                              IL8NHelper._getstring(category, "S3", "Overview"), 0);
            AddBookmarkHyperlink(doc, "", NumDots(tocSectionIndex, tocSubsectionIndex) +
                                              IL8NHelper._getstring(category, "S314", "Current Usage"), 1);
            ++tocSectionIndex;


            AddBookmarkHyperlink(doc, "", NumDots(tocSectionIndex) +
                                              IL8NHelper._getstring(category, "S316", IL8NHelper._getstring(category, "S316", "Total Files")), 0);
            ++tocSectionIndex;

            AddBookmarkHyperlink(doc, "", NumDots(tocSectionIndex) +
                                              IL8NHelper._getstring(category, "S317", IL8NHelper._getstring(category, "S317", "Active Files")), 0);
            ++tocSectionIndex;

            AddBookmarkHyperlink(doc, "", NumDots(tocSectionIndex) +
                                              IL8NHelper._getstring(category, "S318", IL8NHelper._getstring(category, "S318", "Storage Use")), 0);
            ++tocSectionIndex;

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Creates the number formatting for the report using the count(s) given.
        /// </summary>
        /// <param name="count">The first count to include</param>
        /// <param name="count2">The second count to include and separate with a dot</param>
        /// <param name="count3">The third count to include and separate with a dot</param>
        /// <returns>A string representing the prefix for a given report section</returns>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            // Parts below zero are skipped, while 0 is kept. For example NumDots(1, 1) gives "1.1
            // - ", NumDots(3) gives "3 - ", and NumDots(1, -1, 2) gives "1.2 - " because count3 is
            // checked independently of count2.
            string result = count + "";

            if (count2 > -1)
            {
                result += "." + count2;
            }

            if (count3 > -1)
            {
                result += "." + count3;
            }

            result += " - ";

            return result;
        }

        ///
        /// Create and add a paragraph with bold italics text to the document.
        /// <param name="doc">Document generated will be added to them</param>		
        /// <param name="text">Text to add to the document</param>		
        public static void AddParaBoldItalicsBM(WordDocument doc, string text)
        {
            // The bookmark is placed before the paragraph so that a link to this text lands on it.
            AddBM(doc, text);
            AddParaBoldItalics(doc, text);
        }
        /// <summary>
        /// Bookmarked Heading 2, used for "Current Usage" in the body.
        /// </summary>
        public static void AddH2Real(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddPageBreakH2Real(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Same as AddH1, except that the heading paragraph also starts a new page.
        /// </summary>
        public static void AddPageBreakH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            // The three flags are bold, italics and underline, in that order, as the other helpers
            // here show by their calls.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, true, true, false);
        }

        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// The Return variants append one empty paragraph after the content for spacing.
        /// </summary>
        public static void AddH1Return(WordDocument doc, string text)
        {
            OneDriveUsageReport.AddH1(doc, text);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        /// <summary>
        /// Applies the "Heading 3" style, not "Heading 2", with a bookmark.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }


        public static void AddH2Return(WordDocument doc, string text)
        {
            OneDriveUsageReport.AddH2(doc, text);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        /// <summary>
        /// Both runs sit in one paragraph with nothing between them, so the caller must put any
        /// space at the end of boldtext or the start of normaltext.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            var p = new Paragraph();

            var boldRun = new Run(boldtext);
            boldRun.Bold = ExtendedBoolean.True;
            p.Add(boldRun);

            p.Add(new Run(normaltext));
            doc.Body.Add(p);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            OneDriveUsageReport.AddParaBoldNormal(doc, boldtext, normaltext);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        /// <summary>
        /// The bookmark id is derived from the same text that the paragraph shows.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Same behavior as AddBorderParagraph, with no empty paragraph added afterwards.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// Adds text to a paragraph with a list indent of 1
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            // Passes 360 as the indent argument, the same value that AddPara25Bullet sets directly
            // on Indentation.Left.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 360);

        }

        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            // Builds the paragraph by hand rather than through OfficeWordAPIUtil.AddParagraph, so
            // no justification or bold, italics or underline flags are applied. The bullet run
            // comes before the text.
            var p = new Paragraph();
            p.Indentation = new Indentation();
            p.Indentation.Left = 360;
            p.Add(OfficeWordAPIUtil.GetBulletRun());
            p.Add(new Run(text));
            doc.Body.Add(p);
        }

        /// <summary>
        /// Adds text to a paragraph with a list indent of 1 and an empty paragraph
        /// </summary>
        public static void AddPara25Return(WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Adds a list of paragraphs with a list indent of 1 and empty paragraphs between each one
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            // Each string becomes an indented paragraph plus an empty one, so n strings add 2n
            // paragraphs, and an empty list adds nothing.
            foreach (string indent in text)
            {
                OneDriveUsageReport.AddPara25Return(doc, indent);
            }
        }

        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string indent in text)
                AddPara25BulletReturn(doc, indent);
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            // Same as AddPara25 but with an indent argument of 720.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 720);

        }

        public static void AddPara50Return(WordDocument doc, string text)
        {
            OneDriveUsageReport.AddPara50(doc, text);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string indent in text)
            {
                OneDriveUsageReport.AddPara50Return(doc, indent);
            }
        }

        public static void AddPara100(WordDocument doc, string text)
        {
            // Same as AddPara25 but with an indent argument of 1440.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 1440);
        }

        public static void AddPara100Return(WordDocument doc, string text)
        {
            OneDriveUsageReport.AddPara100(doc, text);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string indent in text)
            {
                OneDriveUsageReport.AddPara100Return(doc, indent);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false);
        }

        /// <summary>
        /// Calls OfficeWordAPIUtil directly with the same arguments as AddPara, then adds an empty
        /// paragraph.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, true, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            // AddParagraphRed takes the same bold, italics and underline flags; here only bold is
            // set.
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Justify, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Justify, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, true);
        }

        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            OneDriveUsageReport.AddParaUnderline(doc, text);
            OneDriveUsageReport.AddEmptyPara(doc);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            // Every "Return" helper and every spacing step in the report goes through this single
            // call.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Unlike AddH2, these title helpers add no bookmark, so a table of contents link cannot
        /// target them.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the given run in place and returns it for chaining. The color object is the
        /// shared static one.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }

        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Creates a paragraph for an alert or section divider.
        /// </summary>
        /// <param name="text">The text to be used for the colored paragraph.</param>
        /// <returns>A paragraph that can be added to the word document as the alert.</returns>
        public static Paragraph CreateBorderParagraph(string text)
        {
            // A single bold run whose text color is set through OfficeWordAPIUtil. The paragraph
            // gets clear shading with a fixed RGB background, spacing of 120 before and 240 after.
            var p = new Paragraph();
            var paragraphRun = new Run(text);
            paragraphRun.Bold = ExtendedBoolean.True;
            p.Add(paragraphRun);
            OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            ShadingPattern shadingPattern = ShadingPattern.Clear;
            var shading = new Shading(shadingPattern);
            shading.BackgroundColor = new Color(System.Drawing.Color.FromArgb(255, 242, 204));
            p.Shading = shading;
            p.Spacing = new Spacing();
            p.Spacing.Before = 120;
            p.Spacing.After = 240;

            return p;
        }

        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            // The nonBMText argument is passed through unchanged, and TableOfContents always
            // passes an empty string for it.
            string bmText = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmText, hyperlinkText, nonBMText, doc, indent);
        }

        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            // The id comes from the same function that AddBookmarkHyperlink uses, so equal text
            // gives equal ids. Headings with identical text would therefore produce the same
            // bookmark id.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
    }
}
