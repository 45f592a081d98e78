/*
 * Builds the IT SWOT Analysis Word document from a survey and either writes it to a stream or
 * returns it as bytes. GenerateSwotDocument sets up the page section and styles, lets the shared
 * report style add headers, footers and a cover table, and writes a fixed introduction. It then
 * calls AddSwotTable and AddSwotDetail, in that order. AddSwotTable lays out a three-column,
 * five-row grid of the survey's key points, numbers each point, and returns a map from SWOT id to
 * that number. AddSwotDetail lists the SWOTs of each category that has an enabled topic with
 * SWOTs, and uses that map through GetSwotParagraph to tag the items that also appear in the grid.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;

using System.IO;
using System;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	/// <summary>
	/// Every member is static, so the class holds no per-instance state; the report style handed to
	/// a generation call stays in a static field until the next call replaces it, and every caller
	/// sees the same layout values.
	/// </summary>
	public class NetworkITSWOTReport2
	{
	    /// <summary>
	    /// Resource category passed with each string key to IL8NHelper._getstring; the third
	    /// argument of each of those calls is English text paired with the key.
	    /// </summary>
	    private static string categoryResx = "Swot Docx";

        /// <summary>
        /// Six-digit hex RGB string: FF, FF, DC are 255, 255, 220, the same color that _altRowColor
        /// holds as a System.Drawing.Color.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        /// <summary>
        /// Kept as a string, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public static string domianHeadingSize = "28";
        /// <summary>
        /// Hex RGB with three equal channels of 0x55 (85), a dark gray.
        /// </summary>
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        /// <summary>
        /// Entries are all lower-case text fragments, so matching names against them only works
        /// case-insensitively or after lower-casing the names.
        /// </summary>
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax" };

        #region Member Fields
	    public static string _defaultFontName = "Calibri";
	    public static int tableFontSize = 18;
	    /// <summary>
	    /// Word colors in this library are wrapped from System.Drawing colors here, or from a color
	    /// name as in hyperLinkColor; 89,89,89 is a dark gray.
	    /// </summary>
	    public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
	    public static Color _black = new Color(System.Drawing.Color.Black);
	    public static Color hyperLinkColor = new Color("Blue");
        public static int _spacesBetweenSections = 5;
	    /// <summary>
	    /// Set from the reportStyle argument at the start of each GenerateSwotDocument call and
	    /// used for the rest of that call; being static, it keeps the style of the most recent
	    /// call.
	    /// </summary>
	    private static style.IReportStyle _reportStyle = null;
        /// <summary>
        /// Light gray 217,217,217 for header rows; these System.Drawing values are a different type
        /// from the Word Color wrappers above and must be wrapped before use in cell shading.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217,217,217);
        public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255,255,220);
        /// <summary>
        /// 128,128,128 is the midpoint gray on the 0 to 255 channel scale.
        /// </summary>
        public static Color _gray50 = new Color(System.Drawing.Color.FromArgb(128, 128, 128));




        #endregion

        #region Methods
        /// <summary>
        /// Writes the report into a new MemoryStream and returns its contents. Because
        /// GenerateSwotDocument catches and only prints exceptions, a failed generation still
        /// returns normally, with whatever bytes reached the stream before the failure, possibly
        /// none.
        /// </summary>
        public static byte[] GenerateSwotDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream outStream;
            outStream = new MemoryStream();
            GenerateSwotDocument(theme, reportStyle,  outStream, data);
            // ToArray returns the whole buffer regardless of the stream's position, so no rewind
            // is needed after Save.
            return outStream.ToArray();
        }

        /// <summary>
        /// Produces the full report into outStream. data must supply a module description and
        /// categories, and reportStyle must provide the page size, headers and footers and the
        /// cover table. The stream is written only by doc.Save at the end, so the whole document is
        /// assembled in memory first.
        /// </summary>
        public static void GenerateSwotDocument(ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, Survey.Model.Survey data) 
        {
            // Stored in the static field before anything else because the following steps call
            // through _reportStyle rather than the parameter.
            _reportStyle = reportStyle;
            // Captured at entry so it can be put back at the end, whatever the report-building
            // calls do to the thread's culture.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                Random random = new Random();
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil owapu = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                NetworkAssessment.Reports.Util.ChartsAndGraphs cag = new NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                PageMargins pageMargins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Section sect = new Section();
                sect.PageMargins = pageMargins;
                sect.PageSize = _reportStyle.GetPortraitPageSize();
                // The document has a single section, so this page size and these margins apply to
                // every page, cover included.
                doc.Body.Section = sect;
                // Replaces the document's style definitions; the headings below refer to styles by
                // name, such as Heading 1, and those names are looked up in this set.
                doc.StyleDefinitions = Reports.Util.ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.HeaderPadding = 81;
                // Module description is used twice: upper-cased, with the current culture, in the
                // header text, and unchanged as the first entry of ReportName.
                var domainContext = data.GetModuleDescription();
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis"), domainContext.ToUpper(), reportStyle, theme, "");
                // Two-item list, description first and localized report title second, set just
                // before AddCoverTable runs on the same style object.
                _reportStyle.ReportName = new List<string> { domainContext, IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis") };
                _reportStyle.AddCoverTable(doc);

                // Page break keeps the cover on a page of its own.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Introduction page: a Heading 1 title followed by three justified paragraphs of
                // fixed explanatory text, separated by empty paragraphs.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categoryResx, "S4", "About this Report"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S5", "The IT SWOT analysis is a structured method used to evaluate the Strengths, Weaknesses, Opportunities, and Threats affecting an IT network. The analysis involves identifying internal and external issues that are favorable and unfavorable to increasing the overall network health and security of the environment. After the SWOT analysis has been performed, a list of recommendations and suggestions will be developed based upon achievable goals and objectives of the organization."), HorizontalAlignmentType.Justified);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S6", "Strengths and Weaknesses are internal to the organization and include issues the organization has direct control over. For example, deciding whether to replace old computer hardware, moving to a hosted mail service, or allowing mobile device use or upgrading to a new operating system.  Opportunities and Threats are external to the organization and therefore cannot be controlled directly. For example, evaluating carrier bandwidth, identifying security issues associated with wireless communications, or recognizing risks of being located in geographically unstable areas prone to earthquake or hurricane."), HorizontalAlignmentType.Justified);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S7", "Identification of SWOTs is important because they form the basis in planning to achieve realistic IT objectives."), HorizontalAlignmentType.Justified);
                
                // Break so the SWOT grid starts on a fresh page.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Order matters: AddSwotTable assigns the KP numbers and returns them keyed by
                // SWOT id, and AddSwotDetail needs that map to tag the items it repeats, so the
                // table is built first.
                Dictionary<string,string> keyPointDictionary = AddSwotTable(doc, data);
                AddSwotDetail(doc, data, keyPointDictionary);
                
                // Only at this point does anything reach outStream.
                doc.Save(outStream);
            }
            catch (Exception de)
            {
                // Any exception, including an ArgumentException from AddSwotTable on a duplicate
                // SWOT id, ends generation here; it is written to the console and not rethrown,
                // and nothing further is added or saved.
                Console.WriteLine(de.ToString());
            }
            // Placed outside the try so the culture is restored both after a normal save and after
            // a caught exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
        #endregion
        
        /// <summary>
        /// Builds one bullet line for the detail pages: a run holding the bullet prefix followed by
        /// a run holding the note. If the SWOT's id was numbered in the table, the note gets the
        /// localized KP label and that number; for example, an id mapped to "3" turns "Old servers"
        /// into "Old servers (KP3) ". SWOTs that are not in the table get no tag.
        /// </summary>
        private static Paragraph GetSwotParagraph(NetworkAssessment.Survey.Model.Swot swot, Dictionary<string, string> keyPointDictionary)
        {
            // Spaces and bullet are literal text in a run, not a Word list, so the indentation
            // comes from the spaces alone.
            string prefix = "    ●    ";
            string note = swot.Note;
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for a SWOT
            // absent from the table.
            if (keyPointDictionary.ContainsKey(swot.Id))
            {
                string kp = keyPointDictionary[swot.Id];
                // Trailing space after the closing parenthesis is part of the appended text.
                note += " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + kp + ") ";
            }

            Run run = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(prefix);
            Run run2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(note);

            Paragraph ret = new Paragraph();
            ret.Add(run);
            ret.Add(run2);

            return ret;
        }

        /// <summary>
        /// Adds one page per category that has at least one enabled topic with SWOTs. Each page
        /// carries a Heading 1 with the category name and up to four labeled groups in fixed order:
        /// Strengths, Weaknesses, Opportunities, Threats. The items come from
        /// SurveyHelper.GetCategorySwots, and each is tagged through GetSwotParagraph when the
        /// table numbered it. A null Categories list adds nothing.
        /// </summary>
        public static void AddSwotDetail(WordDocument doc, NetworkAssessment.Survey.Model.Survey data, Dictionary<string, string> keyPointDictionary)
        {
            if (data.Categories != null)
            {
                foreach (NetworkAssessment.Survey.Model.Category category in data.Categories)
                {

                    // Becomes true only if some single topic is both enabled and has SWOTs; a
                    // disabled topic with SWOTs, or an enabled one without, does not qualify the
                    // category.
                    bool categoryEnabled = false;
                    foreach (NetworkAssessment.Survey.Model.Topic topic in category.Topics)
                    {
                        if (topic.Enabled && topic.Swots.Count > 0)
                        {
                            categoryEnabled = true;
                        }
                    }

                    if (!categoryEnabled)
                    {
                        continue;
                    }
                    else
                    {
                        // Page break comes before the heading, so each qualifying category starts
                        // on a new page, including the first one after the grid.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, category.Name, "Heading 1");
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Groups the category's SWOTs by type; a type missing from the result
                        // skips its whole group, label included.
                        var keypoints = SurveyHelper.GetCategorySwots(category);

                        if (keypoints.ContainsKey(SurveyHelper.SwotType.Strength))
                        {
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S9", "Strengths") + ":", HorizontalAlignmentType.Justified, true);
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            foreach (NetworkAssessment.Survey.Model.Swot swot in keypoints[SurveyHelper.SwotType.Strength])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            // Strengths group ends with two empty paragraphs; the other three
                            // groups end with one.
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }

                        if (keypoints.ContainsKey(SurveyHelper.SwotType.Weakness))
                        {
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S10", "Weaknesses") + ":", HorizontalAlignmentType.Justified, true);
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            foreach (NetworkAssessment.Survey.Model.Swot swot in keypoints[SurveyHelper.SwotType.Weakness])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }

                        if (keypoints.ContainsKey(SurveyHelper.SwotType.Opportunity))
                        {
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S11", "Opportunities") + ":", HorizontalAlignmentType.Justified, true);
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            foreach (NetworkAssessment.Survey.Model.Swot swot in keypoints[SurveyHelper.SwotType.Opportunity])
                            {
                                doc.Body.Add(GetSwotParagraph(swot,keyPointDictionary));
                            }
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }

                        if (keypoints.ContainsKey(SurveyHelper.SwotType.Threat))
                        {
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S12", "Threats") + ":", HorizontalAlignmentType.Justified, true);
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            foreach (NetworkAssessment.Survey.Model.Swot swot in keypoints[SurveyHelper.SwotType.Threat])
                            {
                                doc.Body.Add(GetSwotParagraph(swot, keyPointDictionary));
                            }
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Adds the SWOT grid to doc and returns a map from each listed SWOT's id to the KP number
        /// shown beside it. Key points from SurveyHelper.GetKeyPoints are split into four lists by
        /// type. They are numbered by one counter that starts at 0 and runs across all four lists
        /// in the order Strength, Weakness, Opportunity, Threat, while each list's visible position
        /// restarts at 1. For example, two strengths and one weakness give "1. … (KP0)", "2. …
        /// (KP1)", then "1. … (KP2)".
        /// </summary>
        public static Dictionary<string, string> AddSwotTable(WordDocument doc, NetworkAssessment.Survey.Model.Survey data)
        {
            Dictionary<string, string> keyPointDictionary = new Dictionary<string, string>();
            // Shared counter for all four lists; it is post-incremented when stored, so the number
            // written in the text and the number stored in the map are the same.
            int nextSwotNumber = 0;

            List<NetworkAssessment.Survey.Model.Swot> keypoints = SurveyHelper.GetKeyPoints(data);
            // All four type keys are created up front so the lookups below never miss, even for a
            // type with no key points.
            Dictionary<SurveyHelper.SwotType, List<NetworkAssessment.Survey.Model.Swot>> smallerkeypoints = new Dictionary<SurveyHelper.SwotType, List<NetworkAssessment.Survey.Model.Swot>>();
            smallerkeypoints.Add(SurveyHelper.SwotType.Opportunity, new List<NetworkAssessment.Survey.Model.Swot>());
            smallerkeypoints.Add(SurveyHelper.SwotType.Weakness, new List<NetworkAssessment.Survey.Model.Swot>());
            smallerkeypoints.Add(SurveyHelper.SwotType.Strength, new List<NetworkAssessment.Survey.Model.Swot>());
            smallerkeypoints.Add(SurveyHelper.SwotType.Threat, new List<NetworkAssessment.Survey.Model.Swot>());

            // Each key point lands in at most one list; a Type outside the four is left out of the
            // grid and receives no KP number.
            foreach (NetworkAssessment.Survey.Model.Swot keypoint in keypoints)
            {

                if (keypoint.Type == SurveyHelper.SwotType.Strength)
                {
                    smallerkeypoints[SurveyHelper.SwotType.Strength].Add(keypoint);
                }
                else if (keypoint.Type == SurveyHelper.SwotType.Opportunity)
                {
                    smallerkeypoints[SurveyHelper.SwotType.Opportunity].Add(keypoint);
                }

                if (keypoint.Type == SurveyHelper.SwotType.Weakness)
                {
                    smallerkeypoints[SurveyHelper.SwotType.Weakness].Add(keypoint);
                }

                if (keypoint.Type == SurveyHelper.SwotType.Threat)
                {
                    smallerkeypoints[SurveyHelper.SwotType.Threat].Add(keypoint);
                }
            }
            

            Color colorGreen = new Color(System.Drawing.Color.FromArgb(0, 176, 80));
            Color colorRed = new Color(System.Drawing.Color.FromArgb(192, 0, 0));
            Color colorOrange = new Color(System.Drawing.Color.FromArgb(227, 108, 10));
            Color colorDarkRed = new Color(System.Drawing.Color.FromArgb(148, 54, 52));
            Color colorBlue = new Color(System.Drawing.Color.FromArgb(0, 112, 192));
            Color colorPurple = new Color(System.Drawing.Color.FromArgb(112,48,160));
            Color colorDarkGreen = new Color(System.Drawing.Color.FromArgb(79, 98, 40));

            // Light tints used as cell backgrounds: green for Helpful, red for Harmful, blue for
            // the internal label, purple for the external label.
            Color colorGreenish = new Color(System.Drawing.Color.FromArgb(234, 241, 221));
            Color colorReddish = new Color(System.Drawing.Color.FromArgb(242, 219, 219));
            Color colorBluish = new Color(System.Drawing.Color.FromArgb(184, 204, 228));
            Color colorPurplish = new Color(System.Drawing.Color.FromArgb(204, 192, 217));


            // Top-left corner cell of row 1; the two other columns take 40 percent each, leaving
            // about 20 percent of the full-width table for this first column.
            var cell1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx, "S13", "SWOT"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            cell1.VerticalAlignment = VerticalAlignmentType.Center;

            // Header word is a run from ChangeRunFont appended to an otherwise empty centered
            // paragraph, so its size is set on the run itself.
            Run swotNumberRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S14", "Helpful"), 28);
            Paragraph swotNumberParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            swotNumberParagraph.Add(swotNumberRun);
            // Sub-caption starting with an ellipsis character; the same key S15 is reused for the
            // Harmful cell.
            Paragraph beyondParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("…" + IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"), HorizontalAlignmentType.Center, false,true);

            // Column 2 is the Helpful side: the Strengths and Opportunities cells sit below it in
            // the same column.
            var cell2 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 } };
            cell2.Add(swotNumberParagraph);
            cell2.Add(beyondParagraph);
            cell2.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = colorGreenish, Pattern = ShadingPattern.Clear };
            cell2.VerticalAlignment = VerticalAlignmentType.Center;

            Run swotNumberRun2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S16","Harmful"), 28);
            Paragraph swotNumberParagraph2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            swotNumberParagraph2.Add(swotNumberRun2);
            Paragraph beyondParagraph2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("…" + IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"), HorizontalAlignmentType.Center, false,true);

            // Column 3 is the Harmful side, above the Weaknesses and Threats cells.
            var cell3 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 } };
            cell3.Add(swotNumberParagraph2);
            cell3.Add(beyondParagraph2);
            cell3.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = colorReddish, Pattern = ShadingPattern.Clear };
            cell3.VerticalAlignment = VerticalAlignmentType.Center;

            Run tableInternalRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S17", "Internal Origin"), 28);

            Paragraph paragraphInternal = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false,true);
            paragraphInternal.Add(tableInternalRun);
            Paragraph paragraphInternalSub = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S18", "(Attributes of the organization)"), HorizontalAlignmentType.Center, false,true);

            // Restart begins a vertical merge; cell8, in the same column of row 3, continues it,
            // so the Internal Origin label spans the Strengths header row and the list row.
            var cell7 = new Independentsoft.Office.Word.Tables.Cell()
            {
                TextDirection = Independentsoft.Office.Word.TextDirection.LeftToRightTopToBottom,
                VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart)
            };
            cell7.VerticalAlignment = VerticalAlignmentType.Center;
            cell7.Add(paragraphInternal);
            cell7.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
            cell7.Add(paragraphInternalSub);
            cell7.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = colorBluish, Pattern = ShadingPattern.Clear };
            // NoWrap False lets the label wrap inside the narrow first column.
            cell7.NoWrap = Independentsoft.Office.ExtendedBoolean.False;

            // Each quadrant header is a run colored by a color name and then resized by
            // ChangeRunFont; the variable is reassigned to the run that ChangeRunFont returns.
            Run strengthRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S19", "STRENGTHS"), true, true, false, "olive");
            strengthRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(strengthRun, 40, false);
            Paragraph paragraphStrength = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true,true);
            paragraphStrength.Add(strengthRun);
            var cell4 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            cell4.Add(paragraphStrength);

            Run weaknessRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S20", "WEAKNESSES"), true, true, false, "orange");
            weaknessRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(weaknessRun, 40, false);
            Paragraph paragraphWeakness = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true,true);
            paragraphWeakness.Add(weaknessRun);
            var cell5 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            cell5.Add(paragraphWeakness);

            // Number of blank paragraphs added after the "none identified" line of an empty list,
            // padding that cell.
            int listSize = 15;
            // Continue cell for the merge started by cell7; a vertical merge joins cells in the
            // same column, so it has to be the first cell added to row 3.
            var cell8 = new Independentsoft.Office.Word.Tables.Cell() { VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue) };
            var strengthListCell = new Independentsoft.Office.Word.Tables.Cell() { Width=new Independentsoft.Office.Word.Tables.Width{Type=Independentsoft.Office.Word.Tables.TableWidthUnit.Percent,Value=40} };
            for (int i = 0; i < smallerkeypoints[SurveyHelper.SwotType.Strength].Count; i++)
            {
                NetworkAssessment.Survey.Model.Swot swot = smallerkeypoints[SurveyHelper.SwotType.Strength][i];
                // Visible text: the position in this list, the note, then the KP label with the
                // counter's current value, which the next line stores before incrementing.
                Paragraph output = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + swot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + nextSwotNumber.ToString() + ")", HorizontalAlignmentType.Justified);
                strengthListCell.Add(output);
                // Dictionary.Add throws ArgumentException if two key points share an Id; that
                // propagates out of this method to the catch in GenerateSwotDocument, and no
                // document is saved.
                keyPointDictionary.Add(swot.Id, (nextSwotNumber++).ToString());
            }

            // Only an empty list gets the placeholder text and padding; a non-empty list gets
            // neither.
            if (smallerkeypoints[SurveyHelper.SwotType.Strength].Count == 0)
            {
                strengthListCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S21", "No strengths identified"),HorizontalAlignmentType.Justified,false,true));
                for(int n = 0; n < listSize; n++)
                {
                    strengthListCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Justified,false,true));
                }
            }
            
            // Weakness list cell in column 3 of row 3; its numbers continue from where the
            // strengths stopped.
            var cell9 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 } };
            for (int i = 0; i < smallerkeypoints[SurveyHelper.SwotType.Weakness].Count; i++)
            {
                NetworkAssessment.Survey.Model.Swot swot = smallerkeypoints[SurveyHelper.SwotType.Weakness][i];
                Paragraph output = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + swot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + nextSwotNumber.ToString() + ")", HorizontalAlignmentType.Justified);
                cell9.Add(output);
                keyPointDictionary.Add(swot.Id, (nextSwotNumber++).ToString());
            }

            if (smallerkeypoints[SurveyHelper.SwotType.Weakness].Count == 0)
            {
                cell9.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S22", "No weaknesses identified"),HorizontalAlignmentType.Justified,false,true));
                for (int n = 0; n < listSize; n++)
                {
                    cell9.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Justified,false,true));
                }
            }

            Run tableExternalRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(IL8NHelper._getstring(categoryResx, "S23", "External Origin"), 28);

            Paragraph paragraphExternal = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            paragraphExternal.Add(tableExternalRun);
            Paragraph paragraphExternalSub = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S24", "(Attributes of the environment)"), HorizontalAlignmentType.Center, false,true);

            // Same merge pattern as cell7: cell13 in row 5 continues it, so External Origin spans
            // rows 4 and 5.
            var cell10 = new Independentsoft.Office.Word.Tables.Cell()
            {
                TextDirection = Independentsoft.Office.Word.TextDirection.LeftToRightTopToBottom,
                VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart)
            };
            cell10.VerticalAlignment = VerticalAlignmentType.Center;
            cell10.Add(paragraphExternal);
            cell10.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified));
            cell10.Add(paragraphExternalSub);
            cell10.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = colorPurplish, Pattern = ShadingPattern.Clear };
            cell10.NoWrap = Independentsoft.Office.ExtendedBoolean.False;

            Run opportunityRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S25","OPPORTUNITIES"), true, true, false, "green");
            opportunityRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(opportunityRun, 40, false);
            Paragraph paragraphOpportunity = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true,true);
            paragraphOpportunity.Add(opportunityRun);
            var cell11 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            cell11.Add(paragraphOpportunity);

            Run threatRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(categoryResx, "S26","THREATS"), true, true, false, "maroon");
            threatRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeRunFont(threatRun, 40, false);
            Paragraph paragraphThreat = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true,true);
            paragraphThreat.Add(threatRun);
            var cell12 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            cell12.Add(paragraphThreat);

            // Continue cell for the merge started by cell10; like cell8, it goes first in its row
            // so the merge stays in column 1.
            var cell13 = new Independentsoft.Office.Word.Tables.Cell() { VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue) };
            var opportunityListCell = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 } };
            // Opportunity numbers follow all strengths and weaknesses; with two strengths and one
            // weakness, the first opportunity is KP3.
            for (int i = 0; i < smallerkeypoints[SurveyHelper.SwotType.Opportunity].Count; i++)
            {
                NetworkAssessment.Survey.Model.Swot swot = smallerkeypoints[SurveyHelper.SwotType.Opportunity][i];
                Paragraph output = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + swot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + nextSwotNumber.ToString() + ")", HorizontalAlignmentType.Justified);
                opportunityListCell.Add(output);
                keyPointDictionary.Add(swot.Id, (nextSwotNumber++).ToString());
            }

            if (smallerkeypoints[SurveyHelper.SwotType.Opportunity].Count == 0)
            {
                opportunityListCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S27","No opportunities identified"),HorizontalAlignmentType.Justified,false,true));
                for (int n = 0; n < listSize; n++)
                {
                    opportunityListCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Justified,false,true));
                }
            }

            var cell14 = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 40 } };
            // Threats are numbered last, so they carry the highest KP numbers in the map.
            for (int i = 0; i < smallerkeypoints[SurveyHelper.SwotType.Threat].Count; i++)
            {
                NetworkAssessment.Survey.Model.Swot swot = smallerkeypoints[SurveyHelper.SwotType.Threat][i];
                Paragraph output = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph((i + 1).ToString() + ". " + swot.Note + " (" + IL8NHelper._getstring(categoryResx, "S8", "KP") + nextSwotNumber.ToString() + ")", HorizontalAlignmentType.Justified);
                cell14.Add(output);
                keyPointDictionary.Add(swot.Id,(nextSwotNumber++).ToString());
            }

            if (smallerkeypoints[SurveyHelper.SwotType.Threat].Count == 0)
            {
                cell14.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S28","No threats identified"),HorizontalAlignmentType.Justified,false,true));
                for (int n = 0; n < listSize; n++)
                {
                    cell14.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Justified,false,true));
                }
            }

            Independentsoft.Office.Word.Tables.Table tbl5;
            // Border style is chosen by the global ReportModernizationEnabled flag; only the
            // table's look changes, not its content.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                tbl5 = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.CustomColor2);
            }
            else
            {
                tbl5 = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Grid5DarkAccent4);
            }
            tbl5.Width = new Independentsoft.Office.Word.Tables.Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 100 };

            var tableRow1 = new Independentsoft.Office.Word.Tables.Row();
            // Row heights are in twentieths of a point: 17 * 40 = 680, which is 34 points, set as
            // a minimum so the header rows can grow with their text.
            tableRow1.Height = new Independentsoft.Office.Word.Tables.RowHeight(Independentsoft.Office.Word.HeightRule.AtLeast, 17 * 40);
            // Row 1 holds the corner, Helpful and Harmful cells; every row gets three cells added
            // left to right so the columns line up.
            tableRow1.Add(cell1);
            tableRow1.Add(cell2);
            tableRow1.Add(cell3);
            tbl5.Content.Add(tableRow1);

            var tableRow2 = new Independentsoft.Office.Word.Tables.Row();
            tableRow2.Height = new Independentsoft.Office.Word.Tables.RowHeight(Independentsoft.Office.Word.HeightRule.AtLeast, 17 * 40);
            // Row 2 holds the start of the Internal Origin merge, then the Strengths and
            // Weaknesses headers.
            tableRow2.Add(cell7);
            tableRow2.Add(cell4);
            tableRow2.Add(cell5);
            tbl5.Content.Add(tableRow2);

            var tableRow3 = new Independentsoft.Office.Word.Tables.Row();
            tableRow3.Add(cell8);
            tableRow3.Add(strengthListCell);
            tableRow3.Add(cell9);
            // Exact height 60 * 50 = 3000 twentieths of a point, which is 150 points; the list row
            // keeps this height whatever the number of entries, so the grid's size does not follow
            // the list length.
            tableRow3.Height = new Independentsoft.Office.Word.Tables.RowHeight() { HeightRule = HeightRule.Exactly, Value = 60 * 50 };
            tbl5.Content.Add(tableRow3);

            var tableRow4 = new Independentsoft.Office.Word.Tables.Row();
            tableRow4.Height = new Independentsoft.Office.Word.Tables.RowHeight(Independentsoft.Office.Word.HeightRule.AtLeast, 17 * 40);
            tableRow4.Add(cell10);
            tableRow4.Add(cell11);
            tableRow4.Add(cell12);
            // Row 4 mirrors row 2 for the external side: the start of the External Origin merge,
            // then the Opportunities and Threats headers.
            tbl5.Content.Add(tableRow4);

            var tableRow5 = new Independentsoft.Office.Word.Tables.Row();
            tableRow5.Add(cell13);
            tableRow5.Add(opportunityListCell);
            tableRow5.Add(cell14);
            // Same fixed 150-point height as row 3, so both list rows are equal.
            tableRow5.Height = new Independentsoft.Office.Word.Tables.RowHeight() { HeightRule = HeightRule.Exactly, Value = 60 * 50 };
            tbl5.Content.Add(tableRow5);

            // Table is appended after the current body content, directly after the page break that
            // GenerateSwotDocument adds before calling this method.
            doc.Body.Add(tbl5);

            // Holds an entry for every key point placed in the grid and nothing else;
            // AddSwotDetail reads it to tag those items on the category pages.
            return keyPointDictionary;
        }
    }
}
