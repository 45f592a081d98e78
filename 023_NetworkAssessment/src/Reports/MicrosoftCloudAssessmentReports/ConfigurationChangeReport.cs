/*
 * Builds a landscape Word report of property changes per target resource from CloudData: a cover,
 * a table of contents, a numbered Overview section, then one numbered section per target resource
 * holding its modified-property table or a not-available message. GenerateAssessmentDocumentBytes
 * creates fresh per-run variables and calls GenerateAssessmentDocument, which switches the thread
 * culture for the run and restores it at the end. Table-of-contents links and section bookmarks
 * both take their ids from heading text through SurveyResults.GetBookmarkId, so both passes must
 * build identical numbered titles in the same order. The finished document is handed to the
 * PageChunkManager.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.IL8N;
using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class ConfigurationChangeReport
    {
        /// <summary>
        /// Per-run state threaded through generation: the style in use, an optional custom
        /// template, and the map that collects bookmark ids and targets as headings are added; the
        /// map is later given to the PageChunkManager to rewrite bookmarks in the first docx.
        /// </summary>
        public class ConfigurationChangeReportVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        }

        /// <summary>
        /// Single shared instances: RedBoldOn and UnderlineOn assign these same objects to every
        /// run they style, so changing one changes all such runs.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        //Constants
        public const string category = "Microsoft Cloud";
        /// <summary>
        /// A new variables object per call keeps bookmark ids from one report out of the next; the
        /// optional custom template is carried through on it.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme,
                                                                     IReportStyle reportStyle,
                                                                     CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            ConfigurationChangeReportVariables reportVariables = new ConfigurationChangeReportVariables();
            reportVariables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream mem = new MemoryStream();
            GenerateAssessmentDocument(pcm, theme, reportStyle, mem, data, currentSurveys, reportVariables);
            return mem.ToArray();
        }

        public static void GenerateAssessmentDocument(PageChunkManager pcm,
                                                        ReportTheme theme,
                                                        IReportStyle reportStyle,
                                                        Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys,
                                                                    ConfigurationChangeReportVariables configurationChangeReportVariables)
        {
            // Captured before the try so the restore at the end runs both after success and after
            // an error caught by the outer catch.
            CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            configurationChangeReportVariables._reportStyle = reportStyle;


            try
            {
                //if the culture for the report is null or empty set it to "en-US"
                // otherwise fill it with the SQLITE DB CIE Report Culture value
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // These settings change the caller's reportStyle object itself, so it stays
                // landscape with this header padding after the report is built;
                // GetLandscapePageSize below supplies the matching page size.
                configurationChangeReportVariables._reportStyle.IsLandscape = true; ;
                configurationChangeReportVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil theWordDocument = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Create document
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;
                // Set our sections
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = configurationChangeReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                // Add our styles to the document
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Create our paragraphs and their styles
                string headerPrefix = IL8NHelper._getstring("Microsoft Cloud", "S66", "Configuration Change Report");
                string footerSuffix = IL8NHelper._getstring("Microsoft Cloud", "S2", "MICROSOFT CLOUD ASSESSMENT");

                // SetHeadersAndFooters
                string title1 = IL8NHelper._getstring("Microsoft Cloud", "S66", "Configuration Change Report");
                string title2 = IL8NHelper._getstring("Microsoft Cloud", "S2", "MICROSOFT CLOUD ASSESSMENT");
                // The two titles come from the same localized keys as the header and footer
                // strings above; ReportName lists the assessment name first and the report title
                // second.
                reportStyle.SetHeadersAndFooters(doc, title1, title2);
                reportStyle.ReportName = new List<string> { title2, title1 };
                reportStyle.AddCoverTable(doc);

                // Puts the table of contents on the page after the cover.
                OfficeWordAPIUtil.AddPageBreak(doc);

                //page break is added at end of Main Overview
                // Now, for each Target Resource, create a dict with an array of the 5 TR columns and all their 6 columns of Modified Properties

                Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> dictTargetResourceIdAndModifiedPropertiesRow = new Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>>();

                // Fills the map from target resource id to its modified-property rows. Both loops
                // below read Value[0], so each list is expected to hold at least one row.
                MicrosoftCloudReportHelperNA.PopulateTargetResourcesDicts(data, ref dictTargetResourceIdAndModifiedPropertiesRow);

                Dictionary<string, string> directoryAuditIdAndUserPrincipalNames = new Dictionary<string, string>();
                // Maps directory audit ids to user principal names; GetTargetResourceTable
                // receives this map when building each resource table.
                MicrosoftCloudReportHelperNA.PopulateDirectoryAuditIdAndUserPrincipalNamesDict(data, ref directoryAuditIdAndUserPrincipalNames);

               

                // TARGET RESOURCE FOR-EACH BOOKMARKS - had to do this a different way as we didn't know how many there were when creating the intro section.
                //   this is the extra bookmark fix for that part

                List<string> tableOfContentsTargetResourceTitles = new List<string>();
                // First pass only builds titles, because the table of contents comes before the
                // sections. Both loops walk the same unchanged dictionary, so the order matches
                // the sections. Example: display name "Policy A" and id "abc" give "Policy A
                // (abc)"; an empty display name gives "(abc)".
                foreach (KeyValuePair<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> kvTRModifiedProperties in dictTargetResourceIdAndModifiedPropertiesRow)
                {
                    string targetResourceId = kvTRModifiedProperties.Value[0].TargetResourcesId;
                    string targetResourceDisplayName = MicrosoftCloudReportHelperNA.GetTargetResourceDisplayNameFromList(kvTRModifiedProperties.Value);


                    string targetResourceType = kvTRModifiedProperties.Value[0].Type;
                    var finalTocTargetResourceTitle = targetResourceDisplayName + " (" + targetResourceId + ")";
                    if (String.IsNullOrEmpty(targetResourceDisplayName))
                    {
                        finalTocTargetResourceTitle = "(" + targetResourceId + ")";
                    }
                    tableOfContentsTargetResourceTitles.Add(finalTocTargetResourceTitle);
                }

                //Table of Contents code?    
                TableOfContents(doc, tableOfContentsTargetResourceTitles);


                //Start overview at 1 and add to it
                int num0 = 1;

                // Overview is section 1: NumDots(1) gives "1 - ", so the heading "1 - Overview"
                // matches the first table-of-contents link. Passing the map and pcm records its
                // bookmark for later rewriting.
                AddH1(doc, NumDots(num0, -1, -1) + IL8NHelper._getstring(category, "S3", "Overview"), configurationChangeReportVariables.bookmarkidAndTargetDict, pcm);
                // The first target resource gets number 2, matching the table of contents. Inside
                // the loop num0 is passed by ref to the output helper, so numbering of later
                // sections depends on that helper advancing it, just as TableOfContents adds one
                // per title.
                num0++;
                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S69", "This report shows property changes per Target Resource for audit, change management and verification purposes. For each resource, recent changes are listed along with the old value and the new value. If a Target Resource has over 5000 changes, only 5000 are displayed."));


                //continue where we left off and add the target resources
                foreach (KeyValuePair<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> kvTRModifiedProperties in dictTargetResourceIdAndModifiedPropertiesRow)
                {
                    string targetResourceId = kvTRModifiedProperties.Value[0].TargetResourcesId;
                    string targetResourceDisplayName = MicrosoftCloudReportHelperNA.GetTargetResourceDisplayNameFromList(kvTRModifiedProperties.Value);


                    string targetResourceType = kvTRModifiedProperties.Value[0].Type;
                    var finalTargetResourceTitle = targetResourceDisplayName + " (" + targetResourceId + ")";
                    if (String.IsNullOrEmpty(targetResourceDisplayName))
                    {
                        finalTargetResourceTitle = "(" + targetResourceId + ")";
                    }
                    // A failure for one resource is caught here, so the loop goes on with the
                    // remaining resources.
                    try
                    {
                        // Example: with num0 = 3 this gives "3 - Policy A (abc)". This text must
                        // equal the matching table-of-contents link text for the link to resolve.
                        var targetResourceTitleWithNumDots = NumDots(num0, -1, -1) + finalTargetResourceTitle;

                        string targetResourceTypeLabel = IL8NHelper._getstring(category, "S70", "Resource Type: ") + targetResourceType;

                        //ADD THE TABLE
                        Table targetResourceTable = MicrosoftCloudReportHelperNA.GetTargetResourceTable(doc, dictTargetResourceIdAndModifiedPropertiesRow, targetResourceId, reportStyle, directoryAuditIdAndUserPrincipalNames);

                        // Writes the numbered heading and then either the table or the message
                        // built inline, such as "Target Resource Data for Policy A (abc) is not
                        // available.". The shared bookmark map and pcm are passed so the section's
                        // bookmark is recorded.
                        MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, targetResourceTitleWithNumDots, configurationChangeReportVariables.bookmarkidAndTargetDict, ref num0, targetResourceTypeLabel, targetResourceTable, IL8NHelper._getstring(category, "S71", "Target Resource Data for ") + finalTargetResourceTitle + IL8NHelper._getstring(category, "S72", " is not available."), pcm);
                        //return page/% movement saving check
                        
                        bool pcmCheck = false;

                        if (pcmCheck)
                        {
                            pcm.SaveChunk(doc);
                            // we'd like to continue, but the page number is not updating.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strr = "";
                    }
                }

                // With no changes, the table of contents lists only the Overview, and this note
                // follows the Overview text.
                if (dictTargetResourceIdAndModifiedPropertiesRow.Count == 0)
                {
                    AddEmptyPara(doc);
                    AddParaItalics(doc, IL8NHelper._getstring(category, "S73", "No Configuration Changes Detected."));
                }

                // Trailing page breaks and newlines are removed before the general cleanup and the
                // final save, so the document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                OfficeApiUtil.CleanDoc(doc);

                // The last chunk is saved before the first docx is rewritten with the bookmark map
                // gathered from every heading added in this run.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(configurationChangeReportVariables.bookmarkidAndTargetDict);

            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers get no exception.
                ReportLogger.Log("Error generating document: " + ex);
            }
            // Restores the culture captured on entry, so later work on this thread is not
            // formatted in the report's culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes a "Heading 1" title, then one hyperlink per section with no leading plain text
        /// and no indent: "1 - Overview" first, then each given title numbered from 2 in list
        /// order. The link ids come from this numbered text, which is why the same numbering is
        /// repeated when the sections are written. Ends with a page break so the Overview starts on
        /// a new page.
        /// </summary>
        public static void TableOfContents(WordDocument doc, List<string> targetResourceTitles)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //a hyperlink needs a nonbreaking text title and the bookmark gets added to the destination scenario (step 6)
            //done this way to preserve heirarchical order

            int num0 = 1;
            AddBookmarkHyperlink(doc, "", NumDots(num0, -1, -1) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
            num0++;


            foreach (String targetResourceTitle in targetResourceTitles)
            {
                AddBookmarkHyperlink(doc, "", NumDots(num0, -1, -1) + targetResourceTitle, 0);
                num0++;
            }



            OfficeWordAPIUtil.AddPageBreak(doc);


        }

        /// <summary>
        /// Each sub-number is appended on its own when it is above -1. Examples: NumDots(2) gives
        /// "2 - ", NumDots(2, 1) gives "2.1 - ", NumDots(2, -1, 3) gives "2.3 - ", and NumDots(2,
        /// 0) gives "2.0 - ", because 0 passes the test.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            var returnString = count + "";

            if (count2 > -1)
            {
                returnString += "." + count2;
            }

            if (count3 > -1)
            {
                returnString += "." + count3;
            }
            returnString += " - ";

            return returnString;
        }


        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true, false);
        }

        /// <summary>
        /// The bookmark is inserted before the heading paragraph, with an id derived from the same
        /// text. When a map and pcm are given, the bookmark is also recorded for rewriting across
        /// chunks.
        /// </summary>
        public static void AddH1(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
           
        }

        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Uses the "Heading 3" style. No map or pcm is passed to AddBM, so this bookmark is not
        /// recorded in the per-run map.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph p = new Paragraph();

            Run r = new Run(boldtext);
            r.Bold = ExtendedBoolean.True;
            p.Add(r);
            p.Add(new Run(normaltext));
            doc.Body.Add(p);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Adds a bookmark derived from the text, then the shaded bold paragraph from
        /// CreateBorderParagraph; AddBorderParagraphNoReturn does exactly the same.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            //outlined table figure box not just colored - wide
            
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));            
        }

        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// Passes 360, the same value AddPara25Bullet sets as its left indent; AddPara50 and
        /// AddPara100 pass 720 and 1440, double and four times this.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// In Word, a left indent of 360 twentieths of a point is a quarter inch (1440 make one
        /// inch). The bullet run comes before the text inside the same paragraph.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph p = new Paragraph();
            p.Indentation = new Indentation();
            p.Indentation.Left = 360;
            p.Add(OfficeWordAPIUtil.GetBulletRun());
            p.Add(new Run(text));
            doc.Body.Add(p);
        }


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
        /// Each string becomes its own indented paragraph followed by an empty one; an empty list
        /// adds nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25Return(doc, s);
            }
        }

        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25BulletReturn(doc, s);
            }
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddPara50Return(WordDocument doc, string text)
        {            
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara50Return(doc, s);
            }
        }

        public static void AddPara100(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 1440);
        }

        public static void AddPara100Return(WordDocument doc, string text)
        {           
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara100Return(doc, s);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Same as AddPara, followed by one empty paragraph.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Only the style name is set: blue titles use "Heading 3" and light blue titles use
        /// "Heading 2". The colours come from the style definitions added to the document.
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
        /// Changes the run it is given and returns that same run, so calls can be chained; every
        /// run styled here shares the static colour object.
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
        /// Builds a bold paragraph with a clear shading pattern and an RGB 255, 242, 204
        /// background. Spacing of 120 before and 240 after is in twentieths of a point, that is 6
        /// pt and 12 pt.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paragraphPara = new Paragraph();
            Run runForHeadingChick = new Run(text);
            runForHeadingChick.Bold = ExtendedBoolean.True;
            paragraphPara.Add(runForHeadingChick);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphPara, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            ShadingPattern shp = ShadingPattern.Clear;
            Shading sh = new Shading(shp);
            sh.BackgroundColor = new Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraphPara.Shading = sh;
            paragraphPara.Spacing = new Spacing();
            paragraphPara.Spacing.Before = 120;
            paragraphPara.Spacing.After = 240;
            return paragraphPara;
        }

        /// <summary>
        /// The id comes from hyperlinkText through the same GetBookmarkId used by AddBM, so a link
        /// reaches its heading only when both texts are identical.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {

            var bmid = SurveyResults.GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmid, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The optional map and pcm are passed through to OfficeWordAPIUtil.AddBookmark; without
        /// them the bookmark is only placed in the document.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid, Dictionary <string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, bookmarkidAndTargetDict, pcm);
        }

    }
}
