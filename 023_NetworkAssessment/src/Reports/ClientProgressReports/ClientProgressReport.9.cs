/*
 * Builds pieces of a Word report with the Independentsoft library: table cells for a computer-name
 * column and a letter-grade column, plus helpers that append headings, indented or styled
 * paragraphs, bullets and shaded callout paragraphs to a document body. Most helpers delegate to
 * OfficeWordAPIUtil and differ only in the style, emphasis flags or indent they pass. The "Return"
 * variants then append an empty paragraph, and the list variants call those once per string.
 * Headings and shaded paragraphs place a bookmark whose id SurveyResults.GetBookmarkId derives
 * from their text, and AddBookmarkHyperlink derives its target id through the same call.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.Reports.Consolidated;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.ClientProgressReports
    {
    public partial class ClientProgressReport
        {
        /// <summary>
        /// Twelve shared column widths, indexed by column, whose entries sum to 100
        /// (13+7+5+8+7+8+8+7+12+8+8+9). ComputerNameCell uses entry 0 (13) and OverallGradeCell
        /// entry 1 (7). The array is public, mutable and static, so any change reaches every cell
        /// built afterwards in the process.
        /// </summary>
        public static int[] pctWidthShared = new int[] { 13, 7, 5, 8, 7, 8, 8, 7, 12, 8, 8, 9 };

        // https://coolors.co/70ad47-a2b344-ffc000-ff6700-748f7c
        public static Color gradeFColorRed = new Color("FF6700");
        public static Color gradeCColorOrange = new Color("FFC000");
        public static Color gradeBColorLightGreen = new Color("A2B344");
        public static Color gradeAColorGreen = new Color("70AD47");
        public static Color gradeNAColorLightGray = new Color("D7D7D7");
        public static Color gradeExtVulLowGray = new Color("748F7C");

        /// <summary>
        /// One default-constructed color instance that RedBoldOn assigns to every run it is given,
        /// so all those runs reference this same object.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Single-line underline instance shared by every run passed through UnderlineOn.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Builds the first-column cell for a computer row: domain short name and computer name
        /// joined by a backslash, then a line break and the IPv4 addresses in parentheses, all at
        /// size 14. Shading alternates with the number of rows the table already holds.
        /// </summary>
        public static Cell ComputerNameCell(ClientProgressDomainComputer cpdc, Table rubricTable)
            {
            Computer computer = cpdc.ClientProgressComputer;
            Cell cell = new Cell();
            Color borderColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
            Color backgroundColor = new Color();
            Paragraph para = OfficeWordAPIUtil.CreateParagraph(cpdc.ClientProgressDomain.ShortName + "\\" + computer.Name, HorizontalAlignmentType.Left, false, false, false, "", 14);
            Run breakRun = new Run();
            // A text-wrapping break puts the address list on its own line inside the cell.
            breakRun.AddBreak(BreakType.TextWrapping);
            para.Add(breakRun);
            string ipv4 = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
            // With no IPv4 address found, the break is still added but nothing follows it.
            if (!string.IsNullOrWhiteSpace(ipv4))
                {
                para.Add(OfficeWordAPIUtil.CreateRun("(" + ipv4 + ")", false, false, false, 14));
                }
            // Example: Content.Count 3 gives rowIndex 2, which is even, so the darker blue
            // (189,214,238) is used; Count 4 gives 3 and the lighter (222,234,246). An empty table
            // gives -1, and -1 % 2 is -1 in C#, so it takes the lighter branch.
            int rowIndex = rubricTable.Content.Count - 1;
            if (rowIndex % 2 == 0)
                {
                backgroundColor = new Color(System.Drawing.Color.FromArgb(189, 214, 238));
                cell = OfficeWordAPIUtil.CreateCellPoints(para, pctWidthShared[0], "center", borderColor, backgroundColor);
                return cell;
                }
            else
                {
                backgroundColor = new Color(System.Drawing.Color.FromArgb(222, 234, 246));
                cell = OfficeWordAPIUtil.CreateCellPoints(para, pctWidthShared[0], "center", borderColor, backgroundColor);
                return cell;
                }
            }
        /// <summary>
        /// Builds the grade cell: the letter centered at size 18 with the first flag set, width
        /// pctWidthShared[1]. CellColor must return at least two colors, or the indexing throws;
        /// index 1 is passed fourth and index 0 fifth.
        /// </summary>
        public static Cell OverallGradeCell(string letter)
            {
            Cell cell = new Cell();
            List<Color> cellColors = new List<Color>();
            Paragraph para = new Paragraph();
            cellColors = ConsolidatedSecurityReportCardReport.CellColor(letter);
            para = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, true, false, false, "", 18);
            cell = OfficeWordAPIUtil.CreateCell(para, ClientProgressReport.pctWidthShared[1], "center", cellColors[1], cellColors[0]);
            return cell;
            }
        public static void AddH1(WordDocument doc, string text)
            {
            // The bookmark goes in before the heading paragraph, so it sits directly ahead of it;
            // a hyperlink made from the same text targets this id.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
            }
        public static void AddH1Return(WordDocument doc, string text)
            {
            AddH1(doc, text);
            AddEmptyPara(doc);
            }
        public static void AddH2(WordDocument doc, string text)
            {
            AddBM(doc, text);
            // Uses the "Heading 3" style, the same one AddBlueTitle uses, but unlike AddBlueTitle
            // it places a bookmark first.
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
            }
        public static void AddH2Return(WordDocument doc, string text)
            {
            AddH2(doc, text);
            AddEmptyPara(doc);
            }
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
            {
            Paragraph para = new Paragraph();
            Run boldRun = new Run(boldtext);
            // The first run gets an explicit ExtendedBoolean.False for Bold; the second run keeps
            // its default formatting.
            boldRun.Bold = ExtendedBoolean.False;
            para.Add(boldRun);
            para.Add(new Run(normaltext));
            doc.Body.Add(para);
            }
        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
            {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
            }
        public static void AddBorderParagraph(WordDocument doc, string text)
            {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
            }
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
            {
            AddBorderParagraph(doc, text);
            }
        public static void AddPara25(WordDocument doc, string text)
            {
            // The last argument is 360; AddPara50 passes 720 and AddPara100 1440, so each step
            // doubles the value.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
            }
        public static void AddPara25Bullet(WordDocument doc, string text)
            {
            Paragraph para = new Paragraph();
            para.Indentation = new Indentation();
            // Sets the 360 left indentation directly, in twentieths of a point as WordprocessingML
            // uses (a quarter inch), with the bullet run placed before the text.
            para.Indentation.Left = 360;
            para.Add(OfficeWordAPIUtil.GetBulletRun());
            para.Add(new Run(text));
            doc.Body.Add(para);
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
        public static void AddPara25s(WordDocument doc, List<string> text)
            {
            // Each string is followed by an empty paragraph, so three strings produce six
            // paragraphs; an empty list adds nothing.
            foreach (string t in text)
                {
                AddPara25Return(doc, t);
                }
            }
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
            {
            foreach (string t in text)
                {
                AddPara25BulletReturn(doc, t);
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
        public static void AddParaReturn(WordDocument doc, string text)
            {
            // Repeats the AddPara call inline rather than calling AddPara.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
            }
        public static void AddParaItalics(WordDocument doc, string text)
            {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
            }
        public static void AddParaRedBold(WordDocument doc, string text)
            {
            // The three flags follow the positions seen in AddParaBold, AddParaItalics and
            // AddParaUnderline, so only the first is set here, and the red variant of the utility
            // call is used.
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
        public static void AddBlueTitle(WordDocument doc, string text)
            {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
            }
        public static void AddLightBlueTitle(WordDocument doc, string text)
            {
            // Applies "Heading 2" with no bookmark, so no hyperlink can target it.
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
            }
        /// <summary>
        /// Mutates the run passed in and returns that same run, so the call can be nested inside
        /// para.Add; it sets the shared color and Bold to ExtendedBoolean.False.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
            {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.False;
            return theRun;
            }
        public static Run UnderlineOn(Run theRun)
            {
            theRun.Underline = singleUnderline;
            return theRun;
            }
        public static Paragraph CreateBorderParagraph(string text)
            {
            Paragraph para = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.False;
            para.Add(run);
            // The text color is changed after the run has been added to the paragraph.
            OfficeWordAPIUtil.ChangeParagraphTextColor(para, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            ShadingPattern shadingPattern = ShadingPattern.Clear;
            Shading shading = new Shading(shadingPattern);
            // A Clear shading pattern with a (255,242,204) background fills the paragraph area
            // behind the text.
            shading.BackgroundColor = new Color(System.Drawing.Color.FromArgb(255, 242, 204));
            para.Shading = shading;
            para.Spacing = new Spacing();
            // Spacing is in twentieths of a point: 120 before is 6 pt and 240 after is 12 pt.
            para.Spacing.Before = 120;
            para.Spacing.After = 240;
            return para;
            }
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
            {
            // The id comes from the same GetBookmarkId call that AddBM uses, so passing the text
            // given to a heading or border paragraph links to its bookmark.
            string bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
            }
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
            {
            // Both trailing arguments are passed as null.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
            }
        public static void AddEmptyParaNew(WordDocument doc)
            {
            // Delegates to a separate utility method, not the one AddEmptyPara calls.
            OfficeWordAPIUtil.AddEmptyParaNew(doc);
            }
        public static void AddTwoEmptyParaNew(WordDocument doc)
            {
            OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
            }
        }
    }
