/*
 * Builds a Word IT SWOT report from a survey and either writes it to a caller's stream or returns
 * it as a byte array. GenerateSwotDocument sets up the page section, headers, footers, cover table
 * and an introductory page. It then calls AddSwotTable, which collects the survey's key points
 * into a four-quadrant table, numbers them, and returns a map from swot Id to key-point number.
 * That map goes to AddSwotDetail, which writes one page per qualifying category; each bullet from
 * GetSwotParagraph is tagged with its key-point number when its Id is in the map. The report style
 * is stored in a static field before the document is built, and any exception raised while
 * building is written to the console instead of being rethrown.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using static NetworkAssessment.Survey.Util.SurveyHelper;
using Color = Independentsoft.Office.Word.Color;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Every member is static, so generation needs no instance. The report style for a run is kept
    /// in a class-level field rather than passed between the helper methods.
    /// </summary>
    public class NetworkITSWOTReport
    {
        /// <summary>
        /// Resource category passed as the first argument to each IL8NHelper._getstring call in
        /// this class. The keys used with it range from S1 to S28.
        /// </summary>
        static string categoryResx = "Swot Docx";

        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";

        public static bool withHyperLinks = true;

        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };

        public static string _defaultFontName = "Calibri";
        public static int tableFontSize = 18;

        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");
        public static int _spacesBetweenSections = 5;

        /// <summary>
        /// Assigned at the start of each GenerateSwotDocument call and read by that call's
        /// page-size, header, footer and cover steps. Because it is static, it keeps the style from
        /// the most recent call.
        /// </summary>
        static NetworkAssessment.style.IReportStyle _reportStyle = null;

        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static Color _gray50 = new Color(System.Drawing.Color.FromArgb(128, 128, 128));

        /// <summary>
        /// Generates the report into an in-memory stream and returns the stream's contents.
        /// GenerateSwotDocument catches its own exceptions, so a failure before doc.Save reaches
        /// this method as an empty array rather than as an exception.
        /// </summary>
        public static byte[] GenerateSwotDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessment.Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateSwotDocument(theme, reportStyle, ms, data);
            // MemoryStream.ToArray copies the whole buffer regardless of the stream's current
            // position, so the position left by doc.Save does not matter here.
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the full report and saves it into outStream. The order is: page setup, styles,
        /// headers and footers, cover table, an About page, the SWOT summary table, then the
        /// per-category detail. Exceptions are caught and logged, so the caller cannot tell from
        /// this method whether outStream received a document.
        /// </summary>
        public static void GenerateSwotDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, NetworkAssessment.Survey.Model.Survey data)
        {
            // Must be set before the try block, because every style call below goes through this
            // static field rather than through the reportStyle parameter.
            _reportStyle = reportStyle;
             // Captured so the thread culture can be put back after generation. The restore comes
             // after the catch, which handles any Exception, so it runs on both the success and
             // the failure path.
             CultureInfo oldCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                OfficeWordAPIUtil officeHelper = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsGraphs = new ChartsAndGraphs(theme);


                // Create a new Word document
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                // The section takes the shared margins from OfficeWordAPIUtil and the portrait
                // page size from the report style. It is assigned to the body before the styles,
                // headers and content are added.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;
                // Add unique Word document styles  
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Set before SetHeadersAndFooters and AddCoverTable so that both of those calls
                // see this padding value.
                _reportStyle.HeaderPadding = 81f;

                // The module description is used twice: uppercased as header text, and as the
                // first entry of the report name that the cover table uses.
                string domainName = data.GetModuleDescription();
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis"), domainName.ToUpper());

                // ReportName must be filled before AddCoverTable, which is the next call. It holds
                // the module description followed by the localized report title.
                _reportStyle.ReportName = new List<string>{ domainName, IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis") };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                // The introductory page is a Heading 1 followed by three justified paragraphs from
                // keys S5, S6 and S7, separated by empty paragraphs.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categoryResx, "S4", "About this Report"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S5", "The IT SWOT analysis is a structured method used to evaluate the Strengths, Weaknesses, Opportunities, and Threats affecting an IT network. The analysis involves identifying internal and external issues that are favorable and unfavorable to increasing the overall network health and security of the environment. After the SWOT analysis has been performed, a list of recommendations and suggestions will be developed based upon achievable goals and objectives of the organization."), horizontalAlignment: HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S6", "Strengths and Weaknesses are internal to the organization and include issues the organization has direct control over. For example, deciding whether to replace old computer hardware, moving to a hosted mail service, or allowing mobile device use or upgrading to a new operating system. "+
                " Opportunities and Threats are external to the organization and therefore cannot be controlled directly. For example, evaluating carrier bandwidth, identifying security issues associated with wireless communications, or recognizing risks of being located in geographically unstable areas prone to earthquake or hurricane."), horizontalAlignment: HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S7", "Identification of SWOTs is important because they form the basis in planning to achieve realistic IT objectives."), horizontalAlignment: HorizontalAlignmentType.Justify);
                
                // The page break puts the SWOT summary table on its own page after the
                // introduction.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
                // AddSwotTable must run before AddSwotDetail. It assigns the key-point numbers and
                // returns the Id-to-number map that the detail bullets use for their KP tags.
                var keyPointDictionary = AddSwotTable(doc, data);
                AddSwotDetail(doc, data, keyPointDictionary);

                // Saving is the last step in the try block, so nothing is written to outStream if
                // any earlier step throws.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                
                // The exception is written to the console and not rethrown.
                // GenerateSwotDocumentBytes then returns whatever the stream holds, which is empty
                // if the failure came before Save.
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = oldCultureInfo;

        }
       
        /// <summary>
        /// Builds one bullet paragraph for a swot from two runs: a padded bullet glyph, then the
        /// note. When the swot's Id is in keyPointDictionary, the S8 label and the number are
        /// appended to the note. For example, Id mapped to "3" with note "Old servers" gives "Old
        /// servers (KP3) ", where KP is whatever S8 returns. Dictionary.ContainsKey throws on a
        /// null key, so swot.Id must not be null.
        /// </summary>
        private static Independentsoft.Office.Word.Paragraph GetSwotParagraph(Swot swot, Dictionary<string, string> keyPointDictionary)
        {
            string bullet = "    ●    ";
            string paraText = swot.Note;
            if (keyPointDictionary.ContainsKey(swot.Id))
            {
                string number = keyPointDictionary[swot.Id];
                paraText = paraText + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + number + ") ";
            }
            // The bullet and the text are separate runs, each with bold, italic and underline set
            // off, so the bullet's padding spaces stay outside the note text.
            Run run1 = OfficeWordAPIUtil.CreateRun(bullet, bold:false, italic: false, underline: false);
            Run run2 = OfficeWordAPIUtil.CreateRun(paraText, bold: false, italic: false, underline: false);
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            para.Add(run1);
            para.Add(run2);
            return para;
        }

        /// <summary>
        /// Writes the detail pages, one per category whose enabled topics hold at least one swot.
        /// Each gets a page break and a Heading 1 with the category name. Then, for each SwotType
        /// that is a key in SurveyHelper.GetCategorySwots, it writes an underlined label and one
        /// bullet per swot. Sections appear in the order Strengths, Weaknesses, Opportunities,
        /// Threats.
        /// </summary>
        public static void AddSwotDetail(WordDocument doc, NetworkAssessment.Survey.Model.Survey data, Dictionary<string, string> keyPointDictionary)
        {
            // A null category list produces no detail pages. cat.Topics, and Swots on each enabled
            // topic, are used without a null check, so they must not be null.
            if (data.Categories != null)
            {
                foreach (Category cat in data.Categories)
                {
                    // Disabled topics are ignored in this check. A category whose swots all sit in
                    // disabled topics is skipped entirely, page break included.
                    bool hasTopics = false;
                    foreach (var topic in cat.Topics)
                    {
                        if (topic.Enabled)
                        {
                            if (topic.Swots.Count > 0)
                            {
                                hasTopics = true;
                            }
                        }

                    }
                    if (!hasTopics)
                    {
                        continue;
                    }

                    // Each qualifying category starts on a new page with its name as a Heading 1
                    // and one empty paragraph below it.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, cat.Name, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // GetCategorySwots is called for the whole category. The enabled-topic check
                    // above only decides whether the category gets a page; which sections are
                    // written depends on the keys of the map returned here.
                    var catSwots = SurveyHelper.GetCategorySwots(cat);

                    {
                        // A SwotType missing from catSwots writes no label, no bullets and no
                        // spacing for that section.
                        if (catSwots.ContainsKey(SurveyHelper.SwotType.Strength))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S9", "Strengths") + ":", horizontalAlignment: HorizontalAlignmentType.Justify, underline: true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                            foreach (var swot in catSwots[SurveyHelper.SwotType.Strength])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            // Strengths are followed by two empty paragraphs, while each of the
                            // other three sections is followed by one.
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 2);

                        }

                        if (catSwots.ContainsKey(SurveyHelper.SwotType.Weakness))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S10", "Weaknesses") + ":", horizontalAlignment: HorizontalAlignmentType.Justify, underline: true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                            foreach (var swot in catSwots[SurveyHelper.SwotType.Weakness])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                        }

                        if (catSwots.ContainsKey(SurveyHelper.SwotType.Opportunity))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S11", "Opportunities") + ":", horizontalAlignment: HorizontalAlignmentType.Justify, underline: true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                            foreach (var swot in catSwots[SurveyHelper.SwotType.Opportunity])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                        }

                        if (catSwots.ContainsKey(SurveyHelper.SwotType.Threat))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S12", "Threats") + ":", horizontalAlignment: HorizontalAlignmentType.Justify, underline: true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                            foreach (var swot in catSwots[SurveyHelper.SwotType.Threat])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, empties: 1);

                        }
                    }

                }
            }
            
        }


        /// <summary>
        /// Builds the four-quadrant summary table from SurveyHelper.GetKeyPoints(data), appends it
        /// to the body, and returns a map from swot Id to key-point number as a string. Numbers
        /// start at 0 and run across the quadrants in the order Strength, Weakness, Opportunity,
        /// Threat. With two strengths and one weakness, the strengths are KP0 and KP1 and the
        /// weakness is KP2. Each item also carries a 1-based position that restarts in every
        /// quadrant.
        /// </summary>
        public static Dictionary<string, string> AddSwotTable(WordDocument doc, NetworkAssessment.Survey.Model.Survey data)
        {
            // Maps swot Id to KP number. Dictionary.Add throws ArgumentException if two key points
            // share an Id, and the caller's catch then drops the whole report.
            Dictionary<string, string> values = new Dictionary<string, string>();
            // Running counter shared by all four quadrant loops. After each item it holds the next
            // KP number to hand out.
            int keyPointsNumber = 0;
            List<NetworkAssessment.Survey.Model.Swot> keyPoints = NetworkAssessment.Survey.Util.SurveyHelper.GetKeyPoints(data);

            // All four buckets are created up front so the quadrant loops can index them without a
            // key check, even for a type with no key points.
            Dictionary<SwotType, List<NetworkAssessment.Survey.Model.Swot>> swotsDictionary = new Dictionary<SwotType, List<NetworkAssessment.Survey.Model.Swot>>();
            swotsDictionary.Add(SurveyHelper.SwotType.Opportunity, new List<NetworkAssessment.Survey.Model.Swot>());
            swotsDictionary.Add(SurveyHelper.SwotType.Weakness, new List<NetworkAssessment.Survey.Model.Swot>());
            swotsDictionary.Add(SurveyHelper.SwotType.Strength, new List<NetworkAssessment.Survey.Model.Swot>());
            swotsDictionary.Add(SurveyHelper.SwotType.Threat, new List<NetworkAssessment.Survey.Model.Swot>());

            // Each key point goes into the bucket matching its Type and keeps its order from
            // GetKeyPoints. A key point whose Type is none of the four appears neither in the
            // table nor in the returned map. The mixed if and else-if tests act as one chain,
            // because a Type can satisfy only one of them.
            foreach (NetworkAssessment.Survey.Model.Swot kp in keyPoints)
            {
                if (kp.Type == SurveyHelper.SwotType.Strength)
                {
                    swotsDictionary[SurveyHelper.SwotType.Strength].Add(kp);
                }
                else if (kp.Type == SurveyHelper.SwotType.Opportunity)
                {
                    swotsDictionary[SurveyHelper.SwotType.Opportunity].Add(kp);
                }
                if (kp.Type == SurveyHelper.SwotType.Weakness)
                {
                    swotsDictionary[SurveyHelper.SwotType.Weakness].Add(kp);
                }
                if (kp.Type == SurveyHelper.SwotType.Threat)
                {
                    swotsDictionary[SurveyHelper.SwotType.Threat].Add(kp);
                }
            }


            // Background shades for the Helpful and Harmful header cells and for the Internal and
            // External origin label cells.
            Color cdYellowGray = new Color(System.Drawing.Color.FromArgb(234, 241, 221));
            Color cdRedLight = new Color(System.Drawing.Color.FromArgb(242, 219, 219));
            Color cdGrayBlue = new Color(System.Drawing.Color.FromArgb(184, 204, 228));
            Color cdGrayPurp = new Color(System.Drawing.Color.FromArgb(204, 192, 217));


            // Top-left corner cell with the centered SWOT title. It has no explicit width, so it
            // gets whatever the two 40 percent columns leave of the full-width table.
            Cell cellSwotSurrounders = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx, "S13", "SWOT"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            cellSwotSurrounders.VerticalAlignment = VerticalAlignmentType.Center;

            Run runHelpful = OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S14", "Helpful"), 28);
            Independentsoft.Office.Word.Paragraph paraHelpful = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: false, underLine: false);
            paraHelpful.Add(runHelpful);
            // The subtitle starts with an ellipsis character so it reads as a continuation of the
            // bold Helpful line above it.
            Independentsoft.Office.Word.Paragraph paraHelpfulSub = OfficeWordAPIUtil.CreateParagraph("…" + IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"), HorizontalAlignmentType.Center, bold: false, italic: true, underLine: false);

            Cell cellHelpful = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            cellHelpful.Add(paraHelpful);
            cellHelpful.Add(paraHelpfulSub);
            cellHelpful.Shading = new Shading
            { BackgroundColor = cdYellowGray, Pattern = ShadingPattern.Clear };
            cellHelpful.VerticalAlignment = VerticalAlignmentType.Center;

            // The Harmful header mirrors the Helpful cell but uses the red shade. Both subtitles
            // reuse resource key S15.
            Run runHarm = OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S16", "Harmful"), 28);
            Independentsoft.Office.Word.Paragraph paraHarmful = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: false, underLine: false);
            paraHarmful.Add(runHarm);
            Independentsoft.Office.Word.Paragraph paraHarmfulSub = OfficeWordAPIUtil.CreateParagraph("…" + IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"), HorizontalAlignmentType.Center, bold: false, italic: true, underLine: false);

            Cell cellHarmful = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            cellHarmful.Add(paraHarmful);
            cellHarmful.Add(paraHarmfulSub);
            cellHarmful.Shading = new Shading
            { BackgroundColor = cdRedLight, Pattern = ShadingPattern.Clear };
            cellHarmful.VerticalAlignment = VerticalAlignmentType.Center;

            Run runInternal = OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S17", "Internal Origin"), 28);
            Independentsoft.Office.Word.Paragraph paraInternal = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: false, italic: true, underLine: false);
            paraInternal.Add(runInternal);
            Independentsoft.Office.Word.Paragraph paraInternalSub = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S18", "(Attributes of the organization)"), HorizontalAlignmentType.Center, bold: false, italic: true, underLine: false);

            // Row label for the internal quadrants, with a non-default text direction
            // (LeftToRight180). MergeCellType.Start opens a vertical merge that cellIntro1
            // continues in the next row, so this label spans both the quadrant-title row and the
            // Strengths/Weaknesses detail row.
            Cell cellnternal = new Cell
            {
                TextDirection = TextDirection.LeftToRight180,
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start)
            };
            cellnternal.VerticalAlignment = VerticalAlignmentType.Center;
            cellnternal.Add(paraInternal);
            cellnternal.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false));
            cellnternal.Add(paraInternalSub);
            cellnternal.Shading = new Shading
            { BackgroundColor = cdGrayBlue, Pattern = ShadingPattern.Clear };
            // NoWrap is set to False so the label text can wrap inside the narrow first column.
            cellnternal.NoWrap = Independentsoft.Office.ExtendedBoolean.False;


            // Quadrant title: a colored run is resized to 40 by ChangeRunFont and placed centered
            // in a 40 percent cell. The same pattern repeats for the other three quadrants with
            // their own colors.
            Independentsoft.Office.Word.Run runStrengths = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S19", "STRENGTHS"), true, true, false, "olive");
            runStrengths = OfficeWordAPIUtil.ChangeRunFont(runStrengths, 40, false);
            Independentsoft.Office.Word.Paragraph paraStrengths = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: true, underLine: false);
            paraStrengths.Add(runStrengths);
            Cell cellStrengths = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                },
                VerticalAlignment = VerticalAlignmentType.Center
            };
            cellStrengths.Add(paraStrengths);

            Independentsoft.Office.Word.Run runWeaknesses = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S20", "WEAKNESSES"), true, true, false, "orange");
            runWeaknesses = OfficeWordAPIUtil.ChangeRunFont(runWeaknesses, 40, false);

            Independentsoft.Office.Word.Paragraph paraWeaknesses = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: true, underLine: false);
            paraWeaknesses.Add(runWeaknesses);
            Cell cellWeaknesses = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                },
                VerticalAlignment = VerticalAlignmentType.Center
            };
            cellWeaknesses.Add(paraWeaknesses);

            //  ---------------------
            // First table row data
            //  ---------------------
            // Create cell
            Cell cellIntro1 = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue)
            };

            // Detail cells hold one paragraph per key point, or a notice plus padding when the
            // quadrant is empty.
            Cell cellStrengthDetail = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            // Number of empty paragraphs added under the "none identified" line of a quadrant that
            // has no key points.
            int extraRows = 15;

            // Each strength shows its position in the quadrant and the current KP number. For
            // example, the first strength with note "Patched servers" and counter 0 reads "1.
            // Patched servers (KP0)", where KP is the S8 text.
            for (int i = 0; i < swotsDictionary[SwotType.Strength].Count; i++)
            {
                Swot curSwot = swotsDictionary[SwotType.Strength][i];

                Independentsoft.Office.Word.Paragraph para = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + curSwot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") +keyPointsNumber.ToString()+")", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false);
                cellStrengthDetail.Add(para);

                // The post-increment stores the number that was just printed, then advances the
                // counter for the next item or quadrant. This keeps the table text and the
                // returned map in agreement.
                values.Add(curSwot.Id, (keyPointsNumber++).ToString() ?? "");
            }
            
            // An empty quadrant gets an italic notice followed by extraRows blank paragraphs,
            // which gives the cell extra vertical space.
            if (swotsDictionary[SwotType.Strength].Count == 0)
            {
                cellStrengthDetail.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S21", "No strengths identified"), HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                for (int i = 0; i < extraRows; i++)
                {
                    cellStrengthDetail.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                }
            }


            Cell cellWeaknessesDetail = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            // Weakness numbering continues from where the strengths left the counter, while the
            // leading item position restarts at 1.
            for (int i = 0; i < swotsDictionary[SwotType.Weakness].Count; i++)
            {
                Swot curSwot = swotsDictionary[SwotType.Weakness][i];

                var paraOppItem = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + curSwot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPointsNumber.ToString() + ")", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false);
                cellWeaknessesDetail.Add(paraOppItem);

                values.Add(curSwot.Id, (keyPointsNumber++).ToString() ?? "");


            }
            if (swotsDictionary[SwotType.Weakness].Count == 0)
            {
                cellWeaknessesDetail.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S22", "No weaknesses identified"), HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                for (int i = 0; i < extraRows; i++)
                {
                    cellWeaknessesDetail.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                }
            }

            // ---------------------
            // External origin row
            // ---------------------
            Independentsoft.Office.Word.Run runExternal = OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S23", "External Origin"), 28);
            // The External origin label mirrors the internal one: it starts a vertical merge that
            // cellIntro1Copy continues in the last row, and it uses the purple shade.
            Independentsoft.Office.Word.Paragraph paraExternal = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: false, underLine: false);
            paraExternal.Add(runExternal);
            Independentsoft.Office.Word.Paragraph paraExternalSub = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S24", "(Attributes of the environment)"), HorizontalAlignmentType.Center, bold: false, italic: true, underLine: false);

            Cell cellExternal = new Cell
            {
                TextDirection = TextDirection.LeftToRight180,
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start)
            };
            cellExternal.VerticalAlignment = VerticalAlignmentType.Center;
            cellExternal.Add(paraExternal);
            cellExternal.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false));
            cellExternal.Add(paraExternalSub);
            cellExternal.Shading = new Shading
            { BackgroundColor = cdGrayPurp, Pattern = ShadingPattern.Clear };
            cellExternal.NoWrap = Independentsoft.Office.ExtendedBoolean.False;


            Independentsoft.Office.Word.Run runOpps = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S25", "OPPORTUNITIES"), true, true, false, "green");
            runOpps = OfficeWordAPIUtil.ChangeRunFont(runOpps, 40, false);
            Independentsoft.Office.Word.Paragraph paraOpp = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: true, underLine: false);
            paraOpp.Add(runOpps);
            Cell cellOpp = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                },
                VerticalAlignment = VerticalAlignmentType.Center
            };
            cellOpp.Add(paraOpp);

            Independentsoft.Office.Word.Run runThreats = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S26", "THREATS"), true, true, false, "maroon");
            runThreats = OfficeWordAPIUtil.ChangeRunFont(runThreats, 40, false);
            Independentsoft.Office.Word.Paragraph paraThreat = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, bold: true, italic: true, underLine: false);
            paraThreat.Add(runThreats);
            Cell cellThreat = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                },
                VerticalAlignment = VerticalAlignmentType.Center
            };
            cellThreat.Add(paraThreat);

            // Create cell
            Cell cellIntro1Copy = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue)
            };

            Cell cellOpportunitiesDetails = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            // Opportunities continue the same counter after the weaknesses.
            for (int i = 0; i < swotsDictionary[SwotType.Opportunity].Count; i++)
            {
                Swot curSwot = swotsDictionary[SwotType.Opportunity][i];
                var paraOppItem = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + curSwot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPointsNumber.ToString() + ")", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false);
                cellOpportunitiesDetails.Add(paraOppItem);

                values.Add(curSwot.Id, (keyPointsNumber++).ToString() ?? "");


            }
            if (swotsDictionary[SwotType.Opportunity].Count == 0)
            {
                cellOpportunitiesDetails.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S27", "No opportunities identified"), HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                for (int i = 0; i < extraRows; i++)
                {
                    cellOpportunitiesDetails.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                }
            }
            Cell cellThreatsDetail = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 40
                }
            };
            // Threats take the last KP numbers. After this loop the counter equals the total
            // number of key points placed in the table.
            for (int i = 0; i < swotsDictionary[SwotType.Threat].Count; i++)
            {
                Swot curSwot = swotsDictionary[SwotType.Threat][i];

                var paraThreatsItem = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + curSwot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPointsNumber.ToString() + ")", HorizontalAlignmentType.Justify, bold: false, italic: false, underLine: false);
                cellThreatsDetail.Add(paraThreatsItem);

                values.Add(curSwot.Id, (keyPointsNumber++).ToString() ?? "");

            }
            if (swotsDictionary[SwotType.Threat].Count == 0)
            {
                cellThreatsDetail.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S28", "No threats identified"), HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                for (int i = 0; i < extraRows; i++)
                {
                    cellThreatsDetail.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, bold: false, italic: true, underLine: false));
                }
            }

            // The table uses the library's GridTable2Accent1BorderStyle6 border style and is
            // stretched to the full text width.
            Table swotTable = new Table(StandardBorderStyle.GridTable2Accent1BorderStyle6);
            swotTable.Width = new Width
            {
                Type = TableWidthUnit.Percent,
                Value = 100
            };

            // Create table row
            Independentsoft.Office.Word.Tables.Row firstRow = new Independentsoft.Office.Word.Tables.Row();
            // Configure row height
            firstRow.Height = new RowHeight { HeightRule = HeightRule.Exact, Value = 680 };
            // Add row heading to table
            firstRow.Add(cellSwotSurrounders);
            // In the first row, Helpful sits over the first data column and Harmful over the
            // second. This fixes the meaning of those columns for every row below.
            firstRow.Add(cellHelpful);
            firstRow.Add(cellHarmful);

            // Add row to table header
            swotTable.Content.Add(firstRow);

            // Create second table row
            Independentsoft.Office.Word.Tables.Row secondRow = new Independentsoft.Office.Word.Tables.Row();
            // An Exact height keeps this title row at a fixed size whatever its content.
            // cellnternal opens the vertical merge in the first column.
            secondRow.Height = new RowHeight { HeightRule = HeightRule.Exact, Value = 680 };
            secondRow.Add(cellnternal);
            secondRow.Add(cellStrengths);
            secondRow.Add(cellWeaknesses);

            // Add row to table header
            swotTable.Content.Add(secondRow);

            // Create third table row
            Independentsoft.Office.Word.Tables.Row thirdRow = new Independentsoft.Office.Word.Tables.Row();
            // cellIntro1 continues the merge from cellnternal, so it must stay the first cell in
            // this row. The detail cells follow in the same Strength then Weakness order as the
            // title row above.
            thirdRow.Add(cellIntro1);
            thirdRow.Add(cellStrengthDetail);
            thirdRow.Add(cellWeaknessesDetail);
            // An AtLeast height of 3000 gives the detail row a minimum height but lets it grow
            // with the number of key points, unlike the Exact title rows.
            thirdRow.Height = new RowHeight { HeightRule = Independentsoft.Office.Word.HeightRule.AtLeast, Value = 3000 };

            swotTable.Content.Add(thirdRow);

            // Create fourth table row
            Independentsoft.Office.Word.Tables.Row fiveRow = new Independentsoft.Office.Word.Tables.Row();
            // Opportunities sit under Helpful and Threats under Harmful, matching the column
            // headings in the first row.
            fiveRow.Height = new RowHeight { HeightRule = HeightRule.Exact, Value = 680 };
            fiveRow.Add(cellExternal);
            fiveRow.Add(cellOpp);
            fiveRow.Add(cellThreat);
            // Add row to table header
            swotTable.Content.Add(fiveRow);

            //SWOT Detail
            // Create fifth table row
            Independentsoft.Office.Word.Tables.Row sixRow = new Independentsoft.Office.Word.Tables.Row();
            // cellIntro1Copy continues the merge begun by cellExternal in the previous row, so it
            // too must stay first in its row.
            sixRow.Add(cellIntro1Copy);
            sixRow.Add(cellOpportunitiesDetails);
            sixRow.Add(cellThreatsDetail);
            sixRow.Height = new RowHeight { HeightRule = Independentsoft.Office.Word.HeightRule.AtLeast, Value = 3000 };

            swotTable.Content.Add(sixRow);

            // Add table to document
            doc.Body.Add(swotTable);
            // The map is returned only after the table is added to the body. Keys are swot Ids and
            // values are KP numbers as decimal strings starting at "0".
            return values;
        }

    }
}
