/*
 * Builds a Word SWOT report for a survey and writes it to a stream, a byte array or a file.
 * GenerateSwotDocument sets up the page, styles, header, footer and cover through the given report
 * style, writes a fixed introductory section, and then calls AddSwotTable and AddSwotDetail in
 * that order. The table numbers each key point of the four SWOT types and returns a map from swot
 * Id to that number, and the detail pages append those numbers to the matching notes. The report
 * style is kept in a static field during a call, so all callers share that state. The bookmark and
 * hyperlink helpers add named anchors, and links that jump to them, at the end of a document body.
 */
namespace NetworkAssessment.Survey.Reports
{
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Fonts;
    using Independentsoft.Office.Word.Sections;
    using Independentsoft.Office.Word.Styles;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.style;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public class SwotDocx
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper lookup in this class; each lookup also
        /// gives a key and the English text used as its default.
        /// </summary>
        private static string categoryResx = "Swot Docx";
        public static string alternateRowColor = "FFFFDC";

        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";


        /// <summary>
        /// When false, AddBookmark adds nothing; AddHyperlinkToBookmark does not check this flag
        /// and writes its link either way.
        /// </summary>
        public static bool withHyperLinks = true;

        public static string[] printerExcludes = new string[] {"xps", "document image", "snagit", "fax" };

        /// <summary>
        /// Font name passed to the paragraph, run and cell helpers here, and set as the document's
        /// default ASCII font in CreateStyles.
        /// </summary>
        public static String _defaultFontName = "Calibri";
        public static int tableFontSize = 18;
        /// <summary>
        /// Default text color for the whole document, applied through the default run properties in
        /// CreateStyles.
        /// </summary>
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Text color, and for Heading31 also the bottom-border color, of the heading styles built
        /// in CreateStyles.
        /// </summary>
        public static Color _black = new Color(System.Drawing.Color.Black);
        /// <summary>
        /// Color given to the link text run in AddHyperlinkToBookmark.
        /// </summary>
        public static Color hyperLinkColor = new Color("Blue");

        public static int _spacesBetweenSections = 5;

        /// <summary>
        /// Assigned at the start of each GenerateSwotDocument call and read only there; being
        /// static, it is a single slot shared by all calls in the process.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static Color _gray50 = new Color(System.Drawing.Color.FromArgb(128, 128, 128));

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateSwotDocument catches
        /// and only prints failures, so a failed build returns whatever was written before the
        /// failure, often an empty array, instead of throwing.
        /// </summary>
        public static byte[] GenerateSwotDocumentBytes(IReportStyle reportStyle, Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateSwotDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before generation starts,
        /// so a failed build still leaves an empty or partial file behind; the using block closes
        /// the stream in both cases.
        /// </summary>
        public static void GenerateSwotDocumentFile(String fileName, IReportStyle reportStyle, Model.Survey data)
        {
            using (FileStream outStream = new FileStream(fileName, System.IO.FileMode.Create))
            {
                GenerateSwotDocument(reportStyle, outStream, data);
            }
        }

        /// <summary>
        /// Page setup, styles and the cover come first, then the fixed About section, then the SWOT
        /// table, then one detail page per category that has swots. Any exception is written to the
        /// console and swallowed, so the caller gets no failure signal and the stream may stay
        /// empty.
        /// </summary>
        public static void GenerateSwotDocument(IReportStyle reportStyle, System.IO.Stream outStream, Model.Survey data)
        {
            _reportStyle = reportStyle;
            // The thread culture is captured here and restored after the try/catch, so it is put
            // back whether generation succeeds or a caught exception occurs.
            System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                WordDocument doc = new WordDocument();
                PageMargins documentMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section mainSection = new Independentsoft.Office.Word.Sections.Section();

                mainSection.PageMargins = documentMargins;
                mainSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = mainSection;
                // Replaces the document's style definitions; the Heading11 style defined there is
                // the one the AddParagraph calls below and in AddSwotDetail refer to by name.
                CreateStyles(doc);
                // Set on the shared style object before the header and footer are built from it.
                _reportStyle.HeaderPadding = 81;
                // Used twice: upper-cased with the current culture's rules as header and footer
                // text, and unchanged as the first entry of ReportName, which is set before
                // AddCoverTable reads the style.
                String moduleDescription = data.GetModuleDescription();
                _reportStyle.SetHeadersAndFooters(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis"), moduleDescription.ToUpper());
                _reportStyle.ReportName = new List<String>() { moduleDescription, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S1", "IT SWOT Analysis") };
                _reportStyle.AddCoverTable(doc);
                // The About section starts on its own page after the cover; the blank paragraphs
                // between its three texts act as paragraph gaps, since the default styles set no
                // space after paragraphs.
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S4", "About this Report"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S5", "The IT SWOT analysis is a structured method used to evaluate the Strengths, Weaknesses, Opportunities, and Threats affecting an IT network. The analysis involves identifying internal and external issues that are favorable and unfavorable to increasing the overall network health and security of the environment. After the SWOT analysis has been performed, a list of recommendations and suggestions will be developed based upon achievable goals and objectives of the organization."), HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S6", "Strengths and Weaknesses are internal to the organization and include issues the organization has direct control over.   For example, deciding whether to replace old computer hardware, moving to a hosted mail service, allowing mobile device use or upgrading to a new operating system.  Opportunities and Threats are external to the organization and therefore cannot be controlled directly.  For example, evaluating carrier bandwidth, identifying security issues associated with wireless communications, recognizing risks of being located in geographically unstable areas prone to earthquake or hurricane."), HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S7", "Identification of SWOTs is important because they form the basis in planning to achieve realistic IT objectives."), HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
                // The SWOT table starts on a new page.
                OfficeApiUtil.AddPageBreak(doc);

                // AddSwotTable has to run first: it assigns the key point numbers, and
                // AddSwotDetail needs the returned Id-to-number map to tag its notes. For example,
                // with two strengths and one weakness as key points, the map holds the strength
                // Ids as "0" and "1" and the weakness Id as "2".
                Dictionary<String, String> swotKeypointMap = AddSwotTable(doc, data);
                AddSwotDetail(doc, data, swotKeypointMap);


                // Saving happens only after the whole document is built, so a failure in any
                // earlier step writes nothing to outStream.
                doc.Save(outStream);
            }
            catch (Exception exp)
            {
                // The exception is printed and not rethrown; execution falls through to the
                // culture restore.
                Console.WriteLine(exp.ToString());
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }


        /// <summary>
        /// Builds one bullet line for a swot: an indented bullet run at size 22 followed by the
        /// note at size 20. If the swot's Id was numbered in the SWOT table, the note gets a suffix
        /// with the localized label and number, for example " (KP3) "; swots that were not key
        /// points appear without a suffix.
        /// </summary>
        private static Paragraph GetSwotParagraph(Swot swot, Dictionary<String, String> keyPointDictionary)
        {
            String bullet = "    ●    ";
            String note = swot.Note;
            String keyPoint = null;
            Run bulletRun, noteRun;
            if (keyPointDictionary.ContainsKey(swot.Id))
            {
                keyPoint = keyPointDictionary[swot.Id];
                note += " (" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPoint + ") ";
            }
            bulletRun = OfficeApiUtil.CreateRun(bullet, _defaultFontName, 22, false, false);
            noteRun = OfficeApiUtil.CreateRun(note, _defaultFontName, 20, false, false);
            Paragraph noteParagraph = new Paragraph();
            noteParagraph.Add(bulletRun);
            noteParagraph.Add(noteRun);
            return noteParagraph;
        }

        /// <summary>
        /// For each category with swots, adds a page with the category name as a Heading11
        /// paragraph. It then adds up to four labelled groups in the fixed order Strengths,
        /// Weaknesses, Opportunities, Threats, each listing the swots of that type returned by
        /// SurveyHelper.GetCategorySwots. A group is written only when the returned map has a key
        /// for its type.
        /// </summary>
        public static void AddSwotDetail(WordDocument doc, Model.Survey data, Dictionary<String, String> keyPointDictionary)
        {
            // A null category list adds nothing to the document.
            if (data.Categories != null)
            {
                foreach (Category category in data.Categories)
                {
                    // Becomes true when at least one enabled topic in the category has a swot. It
                    // stays false, and the category is skipped without a page break, when every
                    // topic is disabled or has no swots.
                    bool skipDomain = false;

                    foreach (Topic topic in category.Topics)
                    {
                        if (topic.Enabled && topic.Swots.Count > 0)
                        {
                            skipDomain = true;

                        }
                    }
                    if (!skipDomain)
                    {
                        continue;
                    }
                    // Each category that is written starts on a new page.
                    OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddParagraph(doc, category.Name, "Heading11", _defaultFontName);
                    // The grouping by type comes from SurveyHelper; only the types present as keys
                    // get a section below, and a category can show fewer than four groups.
                    Dictionary<SurveyHelper.SwotType, List<Swot>> swots = SurveyHelper.GetCategorySwots(category);


                    if (swots.ContainsKey(SurveyHelper.SwotType.Strength))
                    {
                        OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S9", "Strengths") + ":", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        foreach (Swot swotNote in swots[SurveyHelper.SwotType.Strength])
                        {
                            doc.Body.Add(GetSwotParagraph(swotNote, keyPointDictionary));
                        }
                        // The strengths group is followed by two empty paragraphs; the other
                        // groups are followed by one.
                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    }
                    if (swots.ContainsKey(SurveyHelper.SwotType.Weakness))
                    {
                        OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S10", "Weaknesses") + ":", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        foreach (Swot swotNote in swots[SurveyHelper.SwotType.Weakness])
                        {
                            doc.Body.Add(GetSwotParagraph(swotNote, keyPointDictionary));
                        }
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    }
                    if (swots.ContainsKey(SurveyHelper.SwotType.Opportunity))
                    {
                        OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S11", "Opportunities") + ":", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        foreach (Swot swotNote in swots[SurveyHelper.SwotType.Opportunity])
                        {
                            doc.Body.Add(GetSwotParagraph(swotNote, keyPointDictionary));
                        }
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    }
                    if (swots.ContainsKey(SurveyHelper.SwotType.Threat))
                    {
                        OfficeApiUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S12", "Threats") + ":", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        foreach (Swot swotNote in swots[SurveyHelper.SwotType.Threat])
                        {
                            doc.Body.Add(GetSwotParagraph(swotNote, keyPointDictionary));
                        }
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    }

                }
            }
        }

        /// <summary>
        /// Builds a 3-column, 5-row SWOT grid from the survey's key points and appends it to the
        /// body. Row 1 holds the title and the Helpful and Harmful headers. Rows 2 and 4 hold the
        /// Internal and External origin labels with the quadrant titles. Rows 3 and 5 hold the
        /// numbered key point lists, and their first cell is merged vertically into the origin
        /// label above. Returns the map from swot Id to its key point number as a string.
        /// </summary>
        public static Dictionary<String, String> AddSwotTable(WordDocument doc, Model.Survey data)
        {
            Dictionary<String, String> keyPointDictionary = new Dictionary<string, string>();
            // One counter runs across all four quadrants, starting at 0, in the order strengths,
            // weaknesses, opportunities, threats, while each quadrant's list numbers (i + 1)
            // restart at 1. For example, 2 strengths, no weaknesses and 1 opportunity give "1. …
            // (KP0)", "2. … (KP1)" and then "1. … (KP2)" for the opportunity.
            int keyPoint = 0;
            List<Swot> keyPoints = SurveyHelper.GetKeyPoints(data);
            Dictionary<SurveyHelper.SwotType, List<Swot>> typedKeyPoints = new Dictionary<SurveyHelper.SwotType, List<Swot>>();
            // All four lists are created up front, so the lookups by type below find a list even
            // for a type with no key points.
            typedKeyPoints.Add(SurveyHelper.SwotType.Opportunity, new List<Swot>());
            typedKeyPoints.Add(SurveyHelper.SwotType.Weakness, new List<Swot>());
            typedKeyPoints.Add(SurveyHelper.SwotType.Strength, new List<Swot>());
            typedKeyPoints.Add(SurveyHelper.SwotType.Threat, new List<Swot>());
            // Sorts the key points into the four lists, keeping the order GetKeyPoints returned; a
            // swot whose type is none of the four lands in no list, so it is neither shown nor
            // numbered.
            foreach (Swot swot in keyPoints)
            {
                if (swot.Type == SurveyHelper.SwotType.Strength)
                {
                    typedKeyPoints[SurveyHelper.SwotType.Strength].Add(swot);
                }
                else if (swot.Type == SurveyHelper.SwotType.Opportunity)
                {
                    typedKeyPoints[SurveyHelper.SwotType.Opportunity].Add(swot);
                }
                if (swot.Type == SurveyHelper.SwotType.Weakness)
                {
                    typedKeyPoints[SurveyHelper.SwotType.Weakness].Add(swot);
                }
                if (swot.Type == SurveyHelper.SwotType.Threat)
                {
                    typedKeyPoints[SurveyHelper.SwotType.Threat].Add(swot);
                }
            }
            Color strengthsColor      = new Color(System.Drawing.Color.FromArgb(0, 176, 80));
            Color weaknessesColor     = new Color(System.Drawing.Color.FromArgb(192, 0, 0));
            Color opportunitiesColor  = new Color(System.Drawing.Color.FromArgb(227, 108, 10));
            Color threatsColor        = new Color(System.Drawing.Color.FromArgb(148,54,52));
            Color harmfulColor        = new Color(System.Drawing.Color.FromArgb(0,112,192));
            Color helpfulColor        = new Color(System.Drawing.Color.FromArgb(112,48,160));
            Color gray35              = new Color(System.Drawing.Color.FromArgb(79,98,40));
            Color headerRowColor      = new Color(System.Drawing.Color.FromArgb(234, 241,221));
            Color helpfulHeaderColor  = new Color(System.Drawing.Color.FromArgb(242, 219,219)); // F2DBDB
            Color bodyRowColor        = new Color(System.Drawing.Color.FromArgb(184, 204,228)); // B8CC E4
            Color dataRowColor        = new Color(System.Drawing.Color.FromArgb(204, 192,217)); // CCC0D9
            // Top-left title cell, centered vertically as well as horizontally.
            Cell swotTitleCell        = OfficeApiUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S13", "SWOT"), HorizontalAlignmentType.Center, _defaultFontName, 40, true,  false, 20, ShadingPattern.Clear);
            swotTitleCell.VerticalAlignment = VerticalAlignmentType.Center;
            Paragraph p               = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S14", "Helpful"), HorizontalAlignmentType.Center, _defaultFontName, 28, true, false);
            Paragraph p2              = OfficeApiUtil.CreateParagraph("…"+ NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"),HorizontalAlignmentType.Center, _defaultFontName, 28, false, true);
            // The Helpful and Harmful header cells each take 40% of the table width; the first
            // column gets no width of its own here.
            Cell goalHelpfulCell      = new Independentsoft.Office.Word.Tables.Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 40 } };
            goalHelpfulCell.Add(p);
            goalHelpfulCell.Add(p2);
            goalHelpfulCell.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = headerRowColor, Pattern = ShadingPattern.Clear };
            Paragraph p3              = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S16", "Harmful"), HorizontalAlignmentType.Center, _defaultFontName, 28, true, false);
            Paragraph p4              = OfficeApiUtil.CreateParagraph("…" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S15", "to achieving the objective"), HorizontalAlignmentType.Center, _defaultFontName, 28, false, true);
            Cell goalHarmfulCell      = new Independentsoft.Office.Word.Tables.Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 } };
            goalHarmfulCell.Add(p3);
            goalHarmfulCell.Add(p4);
            goalHarmfulCell.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = helpfulHeaderColor, Pattern = ShadingPattern.Clear };
            //************************** Bodies Data
            
            Paragraph crop        = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S17", "Internal Origin"), HorizontalAlignmentType.Center, _defaultFontName, 28, true, false);
            Paragraph attributes  = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S18", "(Attributes of the organization)"), HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);
            // Restart opens a vertical merge; the Continue cell placed first in row 3
            // (strengthsRowMergedC1) joins it, so the Internal Origin label spans rows 2 and 3.
            Cell bodiesCell       = new Cell { TextDirection = TextDirection.Horizontal, VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart) };
            bodiesCell.VerticalAlignment = VerticalAlignmentType.Center;
            bodiesCell.Add(crop);
            // An empty paragraph gives a blank line between the origin label and its subtitle.
            bodiesCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false));
            bodiesCell.Add(attributes);
            bodiesCell.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = bodyRowColor, Pattern = ShadingPattern.Clear };
            bodiesCell.NoWrap = Independentsoft.Office.ExtendedBoolean.False;

            Paragraph strengths   = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S19", "STRENGTHS"), HorizontalAlignmentType.Center, _defaultFontName, 44, true, true, gray35);
            //gray35 - Color =  {Name=FF4F6228 ArgbValue=-12293336}
            Cell strengthsCell    = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            strengthsCell.Add(strengths);
            Paragraph weakness    = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S20", "WEAKNESSES"), HorizontalAlignmentType.Center, _defaultFontName, 44, true, true, opportunitiesColor);
            Cell weaknessCell     = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            weaknessCell.Add(weakness);


            // When a quadrant has no key points, its cell gets a "No … identified" line followed
            // by this many blank paragraphs.
            int keypointSpaceToFill = 15;
            // This Continue cell merges into bodiesCell above, so it has to stay the first cell of
            // row 3 to line up under it.
            Cell strengthsRowMergedC1 = new Cell { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue) };
            Cell strengthRowC2 = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 } };
            for (int i = 0; i < typedKeyPoints[SurveyHelper.SwotType.Strength].Count; i++) {
                Swot swot = typedKeyPoints[SurveyHelper.SwotType.Strength][i];

                // Each line is the 1-based position within the quadrant, the note, and the shared
                // key point number, for example "2. <note> (KP5)".
                Paragraph strengthLine = OfficeApiUtil.CreateParagraph((i + 1) + ". " + swot.Note + " (" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPoint + ")", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false);
                strengthRowC2.Add(strengthLine);
                // Dictionary.Add throws on an Id that was already added, such as a swot returned
                // twice by GetKeyPoints. When this runs from GenerateSwotDocument, the exception
                // reaches its catch and no document is saved.
                keyPointDictionary.Add(swot.Id, keyPoint + "");
                keyPoint++;
            }

            // Empty Box
            if (typedKeyPoints[SurveyHelper.SwotType.Strength].Count == 0)
            {
                strengthRowC2.Add(OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S21", "No strengths identified"), HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                for (int i = 0; i < keypointSpaceToFill; i++)
                {
                    strengthRowC2.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                }
            }

            // This cell in the third column of row 3 receives the weakness list, which is numbered
            // on from where the strengths stopped.
            Cell strengthRowC3 = new Cell {
            Width = new Independentsoft.Office.Word.Tables.Width {
                            Type  = TableWidthUnit.Percent, Value = 40 } };
            for (int i = 0; i < typedKeyPoints[SurveyHelper.SwotType.Weakness].Count; i++)
            {
                Swot swot = typedKeyPoints[SurveyHelper.SwotType.Weakness][i];
                Paragraph weaknessLine = OfficeApiUtil.CreateParagraph((i + 1) + ". " + swot.Note + " (" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPoint + ")", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false);
                strengthRowC3.Add(weaknessLine);
                keyPointDictionary.Add(swot.Id, keyPoint + "");
                keyPoint++;
            }


            if (typedKeyPoints[SurveyHelper.SwotType.Weakness].Count == 0)
            {
                strengthRowC3.Add(OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S22", "No weaknesses identified"), HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                for (int i = 0; i < keypointSpaceToFill; i++)
                {
                    strengthRowC3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                }
            }
            Paragraph crop2 = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S23", "External Origin"), HorizontalAlignmentType.Center, _defaultFontName, 28, true, false);
            Paragraph attributes2 = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S24", "(Attributes of the environment)"), HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);
            // A second vertical merge: it starts at the External Origin label in row 4 and is
            // continued by bodyOpprowCell1 in row 5.
            Cell bodiesCell2 = new Cell { TextDirection = TextDirection.Horizontal, VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart) };
                bodiesCell2.VerticalAlignment = VerticalAlignmentType.Center;
                bodiesCell2.Add(crop2);
                bodiesCell2.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false));
                bodiesCell2.Add(attributes2);
                bodiesCell2.Shading = new Independentsoft.Office.Word.Shading {BackgroundColor = dataRowColor, Pattern       = ShadingPattern.Clear };
                bodiesCell2.NoWrap = Independentsoft.Office.ExtendedBoolean.False;

            Paragraph opps        = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S25", "OPPORTUNITIES"), HorizontalAlignmentType.Center, _defaultFontName, 44, true, true, strengthsColor);
            Cell oppCell          = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            oppCell.Add(opps);
            Paragraph threats     = OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S26", "THREATS"), HorizontalAlignmentType.Center, _defaultFontName, 44, true, true, threatsColor);
            Cell threatCell       = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 }, VerticalAlignment = VerticalAlignmentType.Center };
            threatCell.Add(threats);

            Cell bodyOpprowCell1 = new Cell { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue ) };

            // Opportunity list cell of row 5; its key point numbers continue after the last
            // weakness.
            Cell opportunityRowMergedC2 = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 } };
            for (int i = 0; i < typedKeyPoints[SurveyHelper.SwotType.Opportunity].Count; i++)
            {
                Swot swot = typedKeyPoints[SurveyHelper.SwotType.Opportunity][i];
                Paragraph opportunityLine = OfficeApiUtil.CreateParagraph((i + 1) + ". " + swot.Note + " (" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPoint + ")", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false);
                opportunityRowMergedC2.Add(opportunityLine);
                keyPointDictionary.Add(swot.Id, keyPoint + "");
                keyPoint++;
            }


            if (typedKeyPoints[SurveyHelper.SwotType.Opportunity].Count == 0)
            {
                opportunityRowMergedC2.Add(OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S27", "No opportunities identified"), HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                for (int i = 0; i < keypointSpaceToFill; i++)
                {
                    opportunityRowMergedC2.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                }
            }


            // Threat list cell of row 5; threats get the highest key point numbers because they
            // are numbered last.
            Cell opportunityRowMergedC3 = new Cell { Width = new Independentsoft.Office.Word.Tables.Width { Type = TableWidthUnit.Percent, Value = 40 } };
            for (int i = 0; i < typedKeyPoints[SurveyHelper.SwotType.Threat].Count; i++)
            {
                Swot swot = typedKeyPoints[SurveyHelper.SwotType.Threat][i];
                Paragraph opportunityLine = OfficeApiUtil.CreateParagraph((i + 1) + ". " + swot.Note + " (" + NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S8", "KP") + keyPoint + ")", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, false);
                opportunityRowMergedC3.Add(opportunityLine);
                keyPointDictionary.Add(swot.Id, keyPoint + "");
                keyPoint++;
            }


            if (typedKeyPoints[SurveyHelper.SwotType.Threat].Count == 0)
            {
                opportunityRowMergedC3.Add(OfficeApiUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S28", "No threats identified"), HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                for (int i = 0; i < keypointSpaceToFill; i++)
                {
                    opportunityRowMergedC3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, 20, false, true));
                }
            }



            // The table spans the full text width, which the 40% widths of the second and third
            // columns are measured against.
            Table swotTable = new Table(StandardBorderStyle.LightShadingAccent1);
            swotTable.Width = new Width { Type = TableWidthUnit.Percent, Value = 100 };

            // Top Row
            Row row1 = new Row();
            // Header rows use an exact height of 680 twentieths of a point (34 pt), so they keep
            // that height whatever they contain.
            row1.Height = new RowHeight(HeightRule.Exact, 680);
            row1.Add(swotTitleCell);
            row1.Add(goalHelpfulCell);
            row1.Add(goalHarmfulCell);
            swotTable.Content.Add(row1);
            // End Top Row

            // Second Row
            Row row2 = new Row();
            row2.Height = new RowHeight(HeightRule.Exact, 680);
            row2.Add(bodiesCell);
            row2.Add(strengthsCell);
            row2.Add(weaknessCell);
            swotTable.Content.Add(row2);
            // End Second Row

            Row row3 = new Row();
            row3.Add(strengthsRowMergedC1);
            row3.Add(strengthRowC2);
            row3.Add(strengthRowC3);
            // List rows set only a minimum height of 3000 (150 pt), so they can grow to fit long
            // lists; the padding for empty quadrants fills this space.
            row3.Height = new RowHeight{ HeightRule = HeightRule.AtLeast, Value = 3000};
            swotTable.Content.Add(row3);
           // End row 3

            //Row 4
            Row row4 = new Row();
            row4.Height = new RowHeight(HeightRule.Exact,680);
            row4.Add(bodiesCell2);
            row4.Add(oppCell);
            row4.Add(threatCell);
            swotTable.Content.Add(row4);
            //End 4

            Row rowSecondBody = new Row();
            rowSecondBody.Add(bodyOpprowCell1);
            rowSecondBody.Add(opportunityRowMergedC2);
            rowSecondBody.Add(opportunityRowMergedC3);
            rowSecondBody.Height = new RowHeight{ HeightRule = HeightRule.AtLeast, Value = 3000};
            swotTable.Content.Add(rowSecondBody);
            


            // The table is appended at the current end of the body, after the page break that
            // closes the About section.
            doc.Body.Add(swotTable);
            return keyPointDictionary;
        }

        /// <summary>
        /// Adds an empty bookmark, with its start immediately followed by its end, at the current
        /// end of the body. It is named bookmarkName, so a hyperlink whose Anchor equals that name
        /// can jump here. Start and end share an ID taken from the absolute hash of the name, so
        /// two names with equal hash codes get the same ID. Math.Abs throws OverflowException if
        /// the hash is int.MinValue.
        /// </summary>
        public static void AddBookmark(String bookmarkName, WordDocument document)
        {
            if (withHyperLinks == false)
                return;
            long hashCode = Math.Abs(bookmarkName.GetHashCode());
            // Create bookmark start and register its id with the bookmark.
            BookmarkStart start = new BookmarkStart();
            start.Name = bookmarkName;
            start.ID = hashCode;
            document.Body.Add(start);

            // Create a bookmark end and reference the same unique ID that was assigned to the bookmarkStart.
            BookmarkEnd end = new BookmarkEnd();
            end.ID = hashCode;
            document.Body.Add(end);
        }
        /// <summary>
        /// Adds one paragraph made of plain text followed by a link to the bookmark whose Name
        /// equals bookmarkId. The link carries a tooltip of the localized "Jump to" plus the link
        /// text. This method does not check withHyperLinks, so it writes the link even when no
        /// bookmark was added.
        /// </summary>
        public static void AddHyperlinkToBookmark(String bookmarkId, String hyperlinkText, String nonHyperlinkText, WordDocument document)
        {
            Paragraph paragraph = new Paragraph();
            // Zero space after the paragraph keeps consecutive link lines close together.
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };

            Run run = new Run();
            // PreserveSpace keeps leading and trailing spaces of the plain text, so a separator
            // written before the link is not trimmed.
            Text text = new Text(nonHyperlinkText) { PreserveSpace = true };
            run.Add(text);

            paragraph.Add(run);

            Run runBookmark = new Run();

            // History set to false asks Word not to add the target to its list of visited links.
            Hyperlink hyperLink = new Hyperlink { History = Independentsoft.Office.ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S29", "Jump to") + " " + hyperlinkText };

            Text text2 = new Text(hyperlinkText);
            // Only the link run gets the blue color; the plain text run before it keeps the
            // document's default color.
            runBookmark.Color = new Independentsoft.Office.Word.RunContentColor(hyperLinkColor);

            runBookmark.Add(text2);
            hyperLink.Add(runBookmark);

            paragraph.Add(hyperLink);

            document.Body.Add(paragraph);
        }



        /// <summary>
        /// Replaces the document's style definitions with three paragraph styles plus the document
        /// defaults. Heading11 and Heading21 get a shaded background, and Heading31 gets a bottom
        /// border. The style IDs must match the names passed to AddParagraph, such as "Heading11"
        /// in GenerateSwotDocument and AddSwotDetail. Text without its own settings takes the
        /// defaults: _gray65 color, size 20, _defaultFontName as ASCII font and no space after
        /// paragraphs.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            // Create the style definitions element to store all of the document styles.
            StyleDefinitions definitions = new StyleDefinitions();


            // Heading 1 style
            Style heading1Style = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            definitions.Styles.Add(heading1Style);

            // Heading 2 style
            Style heading2Style = CreateStyleWithBackground("Heading21", 22, _defaultFontName,_black, System.Drawing.Color.FromArgb( 128, 128, 128));
            // Clears italic explicitly, in addition to bold, which CreateStyleWithBackground
            // already clears.
            heading2Style.RunProperties.Italic = Independentsoft.Office.ExtendedBoolean.False;
            definitions.Styles.Add(heading2Style);


            Style heading3Style = CreateStyle("Heading31", 16, _black);
            definitions.Styles.Add(heading3Style);


            definitions.DefaultProperties.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(_gray65);
            definitions.DefaultProperties.RunProperties.FontSize = 20;
            definitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            definitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };
         

           
            doc.StyleDefinitions = definitions;
        }

        /// <summary>
        /// Builds a paragraph style whose text and bottom-border line both use runColor. ID and
        /// Name are both set to name, which is what paragraphs reference. Fonts come from theme
        /// font settings for each script, the size applies to both normal and complex-script text,
        /// and bold is turned off.
        /// </summary>
        public static Style CreateStyle(String name, int fontSize, Color runColor)
        {

            Independentsoft.Office.Word.Styles.Style style = new Style();
                style.ID = name;
                style.Name = name;
                style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
                style.Primary = Independentsoft.Office.ExtendedBoolean.False;
                style.UserInterfacePriority = 9;
                 // The bottom border uses width 4 and space 2 in the library's border units,
                 // colored like the text.
                 BottomBorder border = new BottomBorder(StandardBorderStyle.LightShadingAccent1);
                 border.Space = 2;
                 border.Width = 4;
                 border.Color = runColor;
                style.ParagraphProperties.BottomBorder = border;
                style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;
                 Spacing spacing = new Spacing();
              
                 // A line value of 240 with the Auto rule means single line spacing in
                 // WordprocessingML, and 200 after adds a gap below each heading.
                 spacing.After = 200;
                 spacing.Line = 240;
                 spacing.LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto;
                 style.ParagraphProperties.Spacing = spacing;
                 style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
                 style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorLatin;
                 style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
                 style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorBidi;
                 style.RunProperties.Spacing = 5;
                style.RunProperties.FontKern = 28;
                style.RunProperties.FontSize = fontSize;
                style.RunProperties.ComplexScriptFontSize = fontSize;
                 style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
                 style.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);
            return style;
        }

        /// <summary>
        /// Uses the same run, spacing and priority settings as CreateStyle, but puts a
        /// clear-pattern paragraph shading in backgroundColor in place of a bottom border. The font
        /// face comes from the theme font settings below.
        /// </summary>
        public static Style CreateStyleWithBackground(String name, int fontSize, String fontName, Color runColor, System.Drawing.Color backgroundColor)
        {

            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = Independentsoft.Office.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            // With the Clear pattern, the shading shows backgroundColor as a solid fill behind the
            // whole paragraph.
            style.ParagraphProperties.Shading = new Independentsoft.Office.Word.Shading(Independentsoft.Office.Word.ShadingPattern.Clear) { BackgroundColor = new Independentsoft.Office.Word.Color( backgroundColor) };
            Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();

            spacing.After = 200;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing;
            style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorLatin;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorBidi;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);
            return style;
        }





    }
}
