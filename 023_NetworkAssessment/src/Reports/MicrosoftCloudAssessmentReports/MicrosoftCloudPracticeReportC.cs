/*
 * Builds a landscape Word report that lists how many users, devices, applications, Azure
 * resources, SharePoint sites and Teams were collected, and returns it as bytes or writes it to a
 * stream. GenerateAssessmentDocumentBytes creates the per-run variables holder and a MemoryStream,
 * then hands both to GenerateAssessmentDocument. That method switches the thread culture,
 * configures the shared report style, and adds the cover and a heading. It then runs one count
 * query per item against the cloud or Azure SQLite databases and writes all results as a single
 * paragraph before saving. The static helpers below wrap OfficeWordAPIUtil calls for headings with
 * bookmarks, indented and styled paragraphs, and shaded callouts.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Sections;
using MindFusion.Charting;
using MindFusion.Common;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.MicrosoftCloudPracticeReportC;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class MicrosoftCloudPracticeReportC
    {
        /// <summary>
        /// Used as the IL8N lookup category and also as the fallback text for the "S1" title key.
        /// </summary>
        public const string category = "Microsoft Cloud Practice Report C";

        /// <summary>
        /// Per-run state passed into GenerateAssessmentDocument, so the static methods do not need
        /// to keep the style or template in static fields.
        /// </summary>
        public class MicrosoftCloudPracticeReportCVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Wraps GenerateAssessmentDocument with an in-memory stream. Errors are logged inside that
        /// method and not rethrown. If generation fails before doc.Save, nothing is written and the
        /// caller gets a zero-length array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, IReportStyle reportStyle, CloudData cloudData, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureData azureData, CustomReportTemplate passedCustomReportTemplate = null)
        {
            var microsoftCloudPracticeReportCVariables = new MicrosoftCloudPracticeReportCVariables();
            microsoftCloudPracticeReportCVariables.customReportTemplate = passedCustomReportTemplate;
            var outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, cloudData, currentSurveys, savedServices, azureData, microsoftCloudPracticeReportCVariables);

            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the finished document to outStream. The thread culture is swapped for the data's
        /// culture while the report is built. Because the catch handles every Exception, the
        /// culture is restored on both the success and failure paths.
        /// </summary>
        public static void GenerateAssessmentDocument(Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData cloudData, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureData azureData, MicrosoftCloudPracticeReportCVariables microsoftCloudPracticeReportCVariables)
        {
            // Saved so the collected data's culture applies only while this report is being built.
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            microsoftCloudPracticeReportCVariables._reportStyle = reportStyle;
            try
            {
                // change culture to the collected data's culture
                if (string.IsNullOrEmpty(cloudData.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cloudData.culture);

                // These settings are made on the caller's IReportStyle instance, so the change to
                // landscape and padding stays on that object after the call returns.
                microsoftCloudPracticeReportCVariables._reportStyle.IsLandscape = true;
                microsoftCloudPracticeReportCVariables._reportStyle.HeaderPadding = 80; // 60 causes a blank page at the end of the header for some reason - the header for blank page has half a header

                Reports.Util.OfficeWordAPIUtil officeWordAPIUtil = new Reports.Util.OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // Page size comes from the style's landscape size, so it matches the IsLandscape
                // flag set above.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = microsoftCloudPracticeReportCVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // headerReportTitle and reportName use the same "S1" lookup. Both fall back to the
                // category constant when no translation exists.
                string headerReportTitle = IL8NHelper._getstring(category, "S1", category);
                string headerNoReportTitle = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                var reportName = IL8NHelper._getstring(category, "S1", category);
                var reportShortName = IL8NHelper._getstring(category, "S3", "MICROSOFT CLOUD ASSESSMENT");

                // ReportName is assigned before AddCoverTable is called, so the cover table is
                // built after both the headers and the name list are in place.
                microsoftCloudPracticeReportCVariables._reportStyle.SetHeadersAndFooters(doc, headerReportTitle, headerNoReportTitle);
                microsoftCloudPracticeReportCVariables._reportStyle.ReportName = new List<string>() { reportShortName, reportName };
                microsoftCloudPracticeReportCVariables._reportStyle.AddCoverTable(doc);

                // Keeps the cover on its own page, with the body starting on the next one.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // AddH1 also places a bookmark derived from the title text, ahead of the Heading 1
                // paragraph.
                AddH1(doc, headerReportTitle);

                #region AddTenantInfo

                // The label is followed by a newline here, and every entry below adds another
                // newline before itself. This leaves a blank line after the label, for example
                // "...Results:\n\nAzure AD Users: 12\nAzure AD Devices: 40".
                var addTenantInfo = "Enterprise Application Data Collection Results:";

                var cloudInfoPara = "";
                cloudInfoPara += addTenantInfo;
                cloudInfoPara += Environment.NewLine;
                // Each key below is a distinct fixed label, so none of the Add calls can hit a
                // duplicate key.
                var ListOfData = new Dictionary<string, string>();

                // Default text for every count. It stays in place when the data source is null,
                // when the query throws, or when the returned value is -1.
                var unableToScan = "unable to scan";
                
                
                string AzureAddressUser = "Azure AD Users";
                // Set from the single count row only when GetIntFromDataRow returns something
                // other than -1. Any exception is swallowed, so one failed query does not stop the
                // others.
                string IntegerReturnedUser = unableToScan;
                try
                {
                    if (cloudData != null)
                    {
                        DataTable dtUser = new DataTable();
                        string sqlUser = @"select distinct id from user";
                        // Counts distinct user ids through a subquery. For example, user rows with
                        // ids 1, 1 and 2 give "2".
                        string nameUser = cloudData.db.GetDataTable("select count(*) from (" + sqlUser + ")", ref dtUser);
                        foreach (DataRow necr in dtUser.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntegerReturnedUser = ret + "";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(AzureAddressUser, IntegerReturnedUser);
               
                // The device count uses a helper on cloudData instead of an inline query. A throw
                // there leaves "unable to scan".
                string AzureAddressDevice = "Azure AD Devices";
                string IntegerReturnedDevice = unableToScan;
                try
                {
                    if (cloudData != null)
                    {
                        IntegerReturnedDevice = cloudData.GetDevicesTableCount() + "";
                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(AzureAddressDevice, IntegerReturnedDevice);
                
                string AzureVM = "Azure Virtual Machines";
                string IntVM = unableToScan;
                try
                {
                    // Azure resource counts read azureData.db, not cloudData.db. This line checks
                    // azureData only, so a missing Azure collection affects just these rows.
                    if (azureData != null)
                    {

                        DataTable dt = new DataTable();
                        // Counts every row in the table, with no distinct filter.
                        string sql = @"select count(*) from azureVirtualMachine";
                        string name = azureData.db.GetDataTable(sql, ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntVM = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(AzureVM, IntVM);
                
                string AzureAdApp = "Azure AD Applications";
                string IntAdApp = unableToScan;
                try
                {
                    if (cloudData != null)
                    {

                        DataTable dt = new DataTable();
                        // Counts the rows of a left join between application and Info rows
                        // labelled 'Applications'. An application with no Info row still counts
                        // once, but one with several matching Info rows counts once per match. For
                        // example, two applications, one of which has three Info rows, give 4.
                        string sql = @"select count(*) from (" + @"select a.Id as Id, a.DisplayName as DisplayName, a.AppId as AppId, a.CreatedDateTime as CreatedDateTime, a.SignInAudience as SignInAudience, a.IsFallbackPublicClient as IsFallbackPublicClient, a.PublicClient as PublicClient,ad.*  from application a "
                            + @" left join (select * from Info where Label='Applications') ad on a.Id=ad.ParentId  " + ")";
                        string name = cloudData.db.GetDataTable(sql, ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntAdApp = ret.ToString() + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }

                ListOfData.Add(AzureAdApp, IntAdApp);
                var IntWebAppService = unableToScan;
              // The label for App Services is declared after its default value, unlike the other
              // blocks, but it is added the same way.
              string azure="Azure App Services";
                try
                {
                    if (azureData != null)
                    {

                        DataTable dt = new DataTable();
                        string sql = @"select count(*) from azureAppService";
                        string name = azureData.db.GetDataTable(sql, ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntWebAppService = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(azure, IntWebAppService);
               
                string AzureCloudService = "Azure Cloud Services";
                string IntCloudService = unableToScan;
                try
                {
                    if (azureData != null)
                    {

                        DataTable dt = new DataTable();
                        // Same pattern as the App Service count: a plain row count from
                        // azureData.db, keeping the default on failure or -1.
                        string sql = @"select count(*) from azureCloudService";
                        string name = azureData.db.GetDataTable(sql, ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntCloudService = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                
                ListOfData.Add(AzureCloudService, IntCloudService);
                
                string SiteCollCount = "SharePoint Site Collections";
                string TextSiteCollCount = unableToScan;
                try
                {
                    if (cloudData != null)
                    {

                        DataTable dt = new DataTable();
                        // Counts distinct hostnames, so several site collections that share a
                        // hostname count as one.
                        string sql = @"select distinct hostname from sitecollection";
                        string name = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                TextSiteCollCount = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(SiteCollCount, TextSiteCollCount);
              
                string WebUrlCount = "SharePoint Web URLs";
                string TextWebUrlCount = unableToScan;
                try
                {
                    if (cloudData != null)
                    {

                        DataTable dt = new DataTable();
                        // Counts distinct web URLs in the site table, so repeated rows for the
                        // same URL count once.
                        string sql = @"select distinct weburl from site";
                        string name = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                TextWebUrlCount = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(WebUrlCount, TextWebUrlCount);
                
                string AzureTeams = "Teams";
                string IntTeams = unableToScan;
                try
                {
                    if (cloudData != null)
                    {

                        DataTable dt = new DataTable();
                        // Counts distinct team ids, so duplicate team rows do not inflate the
                        // total.
                        string sql = @"select distinct id from team";
                        string name = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dt);
                        foreach (DataRow necr in dt.Rows)
                        {
                            int ret = SQLiteDatabase.GetIntFromDataRow(necr, 0);
                            if (ret != -1)
                            {
                                IntTeams = ret + "";
                            }
                        }

                    }
                }
                catch (Exception ex)
                {

                }
                ListOfData.Add(AzureTeams, IntTeams);



                // Appends each "label: value" pair on its own line, in the order the dictionary
                // enumerates them.
                foreach (KeyValuePair<string, string> kvp in ListOfData)
                {
                    string key = kvp.Key;
                    string value = kvp.Value;
                    cloudInfoPara = cloudInfoPara + Environment.NewLine + key + ": " + value;


                }
                
                // The whole summary becomes one left-aligned paragraph with bold, italic and
                // underline all off. The call keeps the embedded newlines as line breaks.
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, cloudInfoPara, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

                #endregion

                // Trailing breaks are removed just before saving, so the document does not end on
                // an empty page. Save is the only step that writes to outStream.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed. Nothing is written to the stream unless
                // Save has already run.
                ReportLogger.Log("Error generating document: " + e);
            }
            // Runs after both the try and the catch, so the caller's culture is always put back.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        #region Formatting Helpers

        /// <summary>
        /// Static and shared. RedBoldOn assigns this same color instance to every run it changes.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Shared single-underline instance. UnderlineOn assigns it to each run it changes.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// The bookmark goes in before the heading, so links made by AddBookmarkHyperlink with the
        /// same text point at this heading.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Adds an empty paragraph after the heading to leave a gap before the next content.
        /// </summary>
        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Despite its name, this applies the "Heading 3" style. Like AddH1, it adds a bookmark
        /// built from the text first.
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

        /// <summary>
        /// Puts a bold run and a plain run in one paragraph, so the bold label and its value share
        /// a line.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph paragraph = new Paragraph();
            Run run = new Run(boldtext);
            run.Bold = ExtendedBoolean.True;
            paragraph.Add(run);
            paragraph.Add(new Run(normaltext));
            doc.Body.Add(paragraph);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Adds a bookmark from the text, then the shaded bold paragraph built by
        /// CreateBorderParagraph.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Behaves the same as AddBorderParagraph, since neither adds an empty paragraph
        /// afterwards.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        public static void AddPara25(WordDocument doc, string text)
        {
            // Passes 360 as the final argument, the same value AddPara25Bullet uses for its left
            // indent.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            // Indentation.Left is in twentieths of a point, so 360 gives a quarter-inch indent.
            // The bullet run comes before the text run in the same paragraph.
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Independentsoft.Office.Word.Indentation();
            paragraph.Indentation.Left = 360;
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));
            doc.Body.Add(paragraph);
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
        /// Each string becomes its own paragraph followed by an empty paragraph. An empty list adds
        /// nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string t in text)
            {
                AddPara25Return(doc, t);
            }
        }

        /// <summary>
        /// Each string becomes a quarter-inch bulleted paragraph followed by an empty paragraph.
        /// </summary>
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string t in text)
            {
                AddPara25BulletReturn(doc, t);
            }
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            // 720 is twice the AddPara25 value. AddPara100 uses 1440, four times that value.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Same per-item pattern as AddPara25s, but uses the 720 value.
        /// </summary>
        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string t in text)
            {
                AddPara50Return(doc, t);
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

        /// <summary>
        /// Same per-item pattern, using the 1440 value from AddPara100.
        /// </summary>
        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string t in text)
            {
                AddPara100Return(doc, t);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Produces the same paragraph as AddPara, then an empty paragraph as spacing.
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

        /// <summary>
        /// The flags are bold on, italic off and underline off. AddParagraphRed is used instead of
        /// AddParagraph for the red variants.
        /// </summary>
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
        /// Uses the same "Heading 3" style as AddH2, but adds no bookmark, so hyperlinks cannot
        /// target it.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// The only helper here that uses "Heading 2". It adds no bookmark either.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the run passed in and returns that same run, so calls can be chained or nested
        /// inside paragraph.Add.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }

        /// <summary>
        /// Changes the run in place and returns it, assigning the shared singleUnderline instance.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Builds a bold paragraph with clear shading and a light yellow background (RGB 255, 242,
        /// 204). Spacing is 120 before and 240 after, in twentieths of a point, which is 6 pt and
        /// 12 pt.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph para = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.True;
            para.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(para, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));
            ShadingPattern pattern = ShadingPattern.Clear;
            Shading shade = new Shading(pattern);
            shade.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            para.Shading = shade;
            para.Spacing = new Spacing();
            para.Spacing.Before = 120; 
            para.Spacing.After = 240;
            return para;
        }

        /// <summary>
        /// The bookmark id is computed from hyperlinkText with the same function AddBM uses. A link
        /// resolves only if a heading or border paragraph was added with exactly that text.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// All bookmark ids in this class come through SurveyResults.GetBookmarkId. Both trailing
        /// arguments are passed as null.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }

        #endregion
    }
}
