/*
 * Static helpers for building a Word report with the Independentsoft Office object model: shared
 * colors, drawing-table cell styling, pictures and floating images, headings with bookmarks,
 * paragraph and section spacing, and table insertion. Color names are resolved through SetColor,
 * and the result's ToString value becomes an RgbHexColor fill. Most heading helpers call AddBM
 * before adding the styled paragraph, so each bookmark sits just ahead of its heading text in the
 * body. The methods that take the document by ref, and pass a PageChunkManager, can save the
 * current document as a chunk and hand the caller a new one. ResourceCount is shared static state
 * that numbers every picture made by GetPicture.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Presentation.Drawing;
using Transform2D = Independentsoft.Office.Drawing.Transform2D;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Color = Independentsoft.Office.Word.Color;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;

namespace NetworkAssessment.Reports.Util
{
    /// <summary>
    /// OfficeWord API Helper Methods
    /// </summary>
    public partial class OfficeWordAPIUtil
    {
        private static string APIcategory = "OfficeWord";
        /// <summary>
        /// Each of these colors is a single static instance created once from RGB components and
        /// shared by every caller of this class.
        /// </summary>
        public static Color HyperLinkColor = new Color(System.Drawing.Color.FromArgb(0, 83, 196));
        public static Color Black = new Color(System.Drawing.Color.FromArgb(0, 0, 0));
        public static Color WhiteTextColor = new Color(System.Drawing.Color.FromArgb(255, 255, 255));
        public static Color Maroon = new Color(System.Drawing.Color.FromArgb(148, 54, 52));
        /// <summary>
        /// Used when the hexadecimal string is provided, eg: Color("7b58bb");
        /// </summary>
        public static Color DarkWebMaroon = new Color("7260D7");
        public static Color Olive = new Color(System.Drawing.Color.FromArgb(79, 98, 40));
        public static Color Orange = new Color(System.Drawing.Color.FromArgb(227, 108, 10));
        public static Color Blue = new Color(System.Drawing.Color.FromArgb(189, 214, 238));
        public static Color CheckMarkGreen = new Color(System.Drawing.Color.FromArgb(0, 150, 0));
        public static Color XMarkRed = new Color(System.Drawing.Color.FromArgb(150, 0, 0));
        /// <summary>
        /// Red color defined in System.Drawing - should be more vibrant and closer to user's familiarity with "red"
        /// </summary>
        public static Color SystemDrawingRed = new Color(System.Drawing.Color.Red);
        public static Color SystemDrawingYellow = new Color(System.Drawing.Color.FromArgb(204, 153, 0));
        public static Color CCWColor = new Color(System.Drawing.Color.FromArgb(128, 128, 128));
        /// <summary>
        /// One shared PageMargins, created with its default constructor and exposed to all callers.
        /// </summary>
        public static PageMargins Margins = new PageMargins();
        /// <summary>
        /// Incremented by GetPicture(byte[]) before each use, so the first picture gets number 1.
        /// Nothing here resets it, so numbering continues across every document built in the
        /// process.
        /// </summary>
        private static int ResourceCount = 0;
        /// <summary>
        /// Used for setting run text to red color
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Creates a drawing-table cell whose ShapeTextBody and TextListStyle are already set. Code
        /// that walks cell.ShapeTextBody.Paragraphs, such as SetCellTextColorPP and
        /// SetCellTextBold, needs that body to exist.
        /// </summary>
        public static Independentsoft.Office.Drawing.Tables.Cell GetCell()
        {
            var cell = new Independentsoft.Office.Drawing.Tables.Cell();
            cell.ShapeTextBody = new ShapeTextBody();
            cell.ShapeTextBody.TextListStyle = new TextListStyle();
            return cell;
        }

        /// <summary>
        /// Color Table Row Cells
        /// </summary>
        /// <param name="row"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Independentsoft.Office.Drawing.Tables.Row FillRow(Independentsoft.Office.Drawing.Tables.Row row, string color)
        {
            // The color name is resolved once, but every cell gets its own RgbHexColor and
            // SolidFill, so no two cells share a fill object. The row is changed in place and
            // returned so calls can be chained.
            var newColor = SetColor(color);
            var colorFromName = newColor.ToString();
            foreach (Independentsoft.Office.Drawing.Tables.Cell cell in row.Cells)
            {
                RgbHexColor rgbhexcolor = new RgbHexColor() { Value = colorFromName };
                cell.SolidFill = new SolidFill() { ColorChoice = rgbhexcolor };
            }
            return row;
        }

        public static Independentsoft.Office.Drawing.Tables.Cell FillCell(Independentsoft.Office.Drawing.Tables.Cell cell, string color)
        {

            // Same resolution as FillRow, applied to one cell. The cell is changed in place and
            // also returned.
            var newColor = SetColor(color);
            var colorFromName = newColor.ToString();
            RgbHexColor rgbhexcolor = new RgbHexColor() { Value = colorFromName };
            cell.SolidFill = new SolidFill() { ColorChoice = rgbhexcolor };
            return cell;
        }

        /// <summary>
        /// OfficeWord API Helper Method
        /// GetPicture
        /// Takes care of setting borders and image locking
        /// Compensates for OfficeWord API borders
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static Picture GetPicture(Bitmap bmp, double offsetXInches, double offsetYInches, double widthInches, double heightInches, System.Drawing.Color transparentColor)
        {
            // MakeTransparent changes the caller's bitmap itself. The image is then saved as PNG,
            // which keeps the alpha channel that transparency needs, and the bytes go to the
            // byte[] overload for naming and placement.
            bmp.MakeTransparent(transparentColor);
            MemoryStream oStream = new MemoryStream();
            bmp.Save(oStream, System.Drawing.Imaging.ImageFormat.Png);
            byte[] imgArray = oStream.ToArray();
            return GetPicture(imgArray, offsetXInches, offsetYInches, widthInches, heightInches);
        }

        /// <summary>
        /// OfficeWord API Helper Method
        /// GetPicture
        /// Takes care of setting borders and image locking
        /// Compensates for OfficeWord API borders
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static Picture GetPicture(System.Drawing.Image bmp, double offsetXInches, double offsetYInches, double widthInches, double heightInches, System.Drawing.Color transparentColor)
        {
            // The cast throws InvalidCastException for any Image that is not a Bitmap. Because it
            // is the same object, the transparency change below also affects the caller's image.
            var newBM = (Bitmap)bmp;

            newBM.MakeTransparent(transparentColor);
            MemoryStream oStream = new MemoryStream();
            newBM.Save(oStream, System.Drawing.Imaging.ImageFormat.Png);
            byte[] imgArray = oStream.ToArray();
            return GetPicture(imgArray, offsetXInches, offsetYInches, widthInches, heightInches);
        }

        public static Picture GetPicture(byte[] imageBytes, double offsetXInches, double offsetYInches, double widthInches, double heightInches)
        {
            string name = "Picture";

            // The prefix increment runs before the value is read, so the file name, ID and Name
            // all share one number. For example, a counter at 4 gives Picture5.png, ID "5" and
            // Name "Image5".
            Picture pic = new Picture(name + (++ResourceCount) + ".png", imageBytes);
            pic.ID = ResourceCount + "";
            pic.Name = "Image" + ResourceCount;
            // Stretch with a FillRectangle scales the image to fill the extents below. Locking the
            // aspect ratio keeps the box from being resized out of proportion in the editor.
            pic.Stretch = new Stretch();
            pic.Stretch.FillRectangle = new FillRectangle();
            pic.Locking = new PictureLocking();
            pic.Locking.DisallowAspectRatioChange = true;
            pic.ShapeProperties.PresetGeometry = new PresetGeometry(ShapeType.Rectangle);


            // All four values are given in inches. Offset places the top-left corner and Extents
            // sets the size, so widthInches 2 and heightInches 1 give a 2 by 1 inch box, whatever
            // the pixel size of the image.
            Unit width = new Unit(widthInches, UnitType.Inch);
            Unit height = new Unit(heightInches, UnitType.Inch);
            Unit offsetX = new Unit(offsetXInches, UnitType.Inch);
            Unit offsetY = new Unit(offsetYInches, UnitType.Inch);
            Offset offset = new Offset(offsetX, offsetY);
            Extents extents = new Extents(width, height);
            pic.ShapeProperties.Transform2D = new Transform2D();
            pic.ShapeProperties.Transform2D.Offset = offset;
            pic.ShapeProperties.Transform2D.Extents = extents;
            return pic;
        }

        public static void SetCellTextColorPP(Independentsoft.Office.Drawing.Tables.Cell cell, string color)
        {
            // Only runs already in the cell are colored, so text added later keeps its own color.
            // The foreach casts every paragraph content element to TextRun, so a paragraph that
            // holds any other kind of element throws InvalidCastException.
            var newColor = SetColor(color);
            var colorFromName = newColor.ToString();
            foreach (Independentsoft.Office.Drawing.TextParagraph paragraph in cell.ShapeTextBody.Paragraphs)
            {
                foreach (Independentsoft.Office.Drawing.TextRun run in paragraph.Content)
                {
                    RgbHexColor rgbhexcolor = new RgbHexColor() { Value = colorFromName };
                    run.SolidFill = new SolidFill() { ColorChoice = rgbhexcolor };
                }
            }
        }

        /// <summary>
        /// Works like SetCellTextColorPP: only existing runs are changed, and each content element
        /// must be a TextRun.
        /// </summary>
        public static void SetCellTextBold(Independentsoft.Office.Drawing.Tables.Cell cell, bool isBold)
        {
            foreach (TextParagraph paragraph in cell.ShapeTextBody.Paragraphs)
            {
                foreach (Independentsoft.Office.Drawing.TextRun run in paragraph.Content)
                {
                    run.Bold = isBold;
                }
            }
        }

        public static Paragraph GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(string commaSeparatedStringWithAsterisks)
        {
            // Create paragraph
            var cellParas = commaSeparatedStringWithAsterisks.Split(new string[] { ", " }, StringSplitOptions.None);

            Paragraph paraAmount = new Paragraph();
            foreach (var text in cellParas)
            {
                // The asterisk stays in the displayed text. Starred entries take the "ccw" color
                // and all others take "red", while the ", " separator runs get no color of their
                // own.
                Run run = new Run(text);
                // Determine whether text should be made red or not
                if (text.Contains("*"))
                {
                    run.Color = new RunContentColor(SetColor("ccw"));
                }
                else
                {
                    run.Color = new RunContentColor(SetColor("red"));
                }
                paraAmount.Add(run);
                // A separator goes after every entry whose text differs from the final entry,
                // which leaves no trailing comma after the last one.
                if (!text.Equals(cellParas[cellParas.Length - 1]))
                {
                    Run commaSpaceRun = new Run(", ");
                    paraAmount.Add(commaSpaceRun);
                }
            }

            return paraAmount;
        }

        public static string AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(string commaSeparatedStringWithNoAsterisks, List<string> mitigatedEntries)
        {
            // Example: input "A, B, C" with mitigatedEntries ["B"] gives "A, B*, C". Matching uses
            // List.Contains with the default string equality, so it is exact and case-sensitive.
            string output = "";

            var splitInput = commaSeparatedStringWithNoAsterisks.Split(new string[] { ", " }, StringSplitOptions.None);

            foreach (var entry in splitInput)
            {
                if (mitigatedEntries.Contains(entry))
                {
                    output = output + entry + "*";
                }
                else
                {
                    output += entry;
                }

                // Same last-entry rule as
                // GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks, so the two methods
                // round-trip the ", " layout.
                if (!entry.Equals(splitInput[splitInput.Length - 1]))
                {
                    output += ", ";
                }
            }

            return output;
        }

        /// <summary>
        /// Paragraph 
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="cellIndex">Content Index of Cell</param>
        /// <param name="mitigatedItems"></param>
        public static void ReplaceCellInRowWithRedAndCCWCell(Independentsoft.Office.Word.Tables.Row rows, int cellIndex,
            List<string> mitigatedItems)
        {
            // The element at cellIndex must be a Cell, or the cast throws. Its text is marked with
            // asterisks for mitigated items and then rebuilt as a colored paragraph.
            var cellText = TextFromCell((Cell)rows.Content[cellIndex]);
            var asteriskedCellText = AddAsterisksToMitigatedItemsInThisUnmitigatedItemsString(cellText, mitigatedItems);

            var redAndCCWParagraphWithFormatting
                = GetRedAndCCWParagraphFromCommaSeparatedStringWithAsterisks(asteriskedCellText);

            // The old cell is replaced as a whole by a new Cell. Any width, shading or borders set
            // on the old cell are not carried over.
            Cell finishedCell = new Cell();
            finishedCell.Add(redAndCCWParagraphWithFormatting);

            rows.Content[cellIndex] = finishedCell;
        }

        public static void DisableGrammarCheckOnly(WordDocument doc)
        {
            // Hides grammar marks and records the grammar proof state as clean. Spelling settings
            // are left as they are.
            doc.Settings.HideGrammaticalErrors = ExtendedBoolean.True;
            doc.Settings.ProofState = new ProofState() { GrammaticalCheckingState = ProofStateType.Clean };
        }

        public static void AddH2Real(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            // The bookmark is added first so that it comes before the heading paragraph in the
            // body. A link to it therefore lands on the heading.
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddH3(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddPageBreakH2Real(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddPageBreakParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddChunkablePageBreakParagraphStyle(ref WordDocument doc, string text, string style, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict = null)
        {
            // Without a PageChunkManager, the method only adds the page-break paragraph and no
            // bookmark.
            if (pcm != null)
            {
                // The size measure counts paragraphs plus the rows of all tables. Once it reaches
                // pcm.ChunkSize, the current document is saved as a chunk and the caller's
                // variable is pointed, through ref, at the new document from pcm. The heading then
                // goes into that new document.
                var pageChunkSize = GetParagraphsCountAndAllTablesRowCount(doc);
                if (pageChunkSize >= pcm.ChunkSize)
                {
                    pcm.SaveChunk(doc);
                    var newDoc = pcm.GetNewDocument(doc);
                    doc = null;
                    doc = newDoc;
                }
                AddBM(doc, text, bookmarkidAndTargetDict);
            }
            AddPageBreakParagraphStyle(doc, text, style);
        }

        public static void AddPageBreakH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddPageBreakH1(WordDocument doc, string text, string unusedHeadingText)
        {
            // Trailing page breaks or newlines are removed before the new page-break heading is
            // added.
            RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            AddBM(doc, text);
            AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            // Adds the text centered, bold and italic.
            AddParagraph(doc, text, HorizontalAlignmentType.Center, bold: true, italic: true);
        }

        public static void AddH1(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH4(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParagraphStyle(doc, text, "Heading 4");
        }

        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            // A bookmark is added first, then the shaded bold paragraph built by
            // CreateBorderParagraph.
            doc.Body.Add(CreateBorderParagraph(text));
        }

        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        public static void AddPara(WordDocument doc, string text)
        {
            AddParagraph(doc, text);
        }

        public static void AddParaOrangeBold(WordDocument doc, string text)
        {
            // The paragraph is centered and bold, and it is colored before it is added to the
            // body.
            var p = CreateParagraph(text, HorizontalAlignmentType.Center, bold: true, italic: false);
            ChangeParagraphTextColor(p, new RunContentColor(SetColor("orange")));
            doc.Body.Add(p);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            AddEmptyParagraph(doc);
        }

        public static void AddEmptyPara(Cell cell)
        {
            // A paragraph with no runs, added to the end of the cell.
            var p = new Paragraph();
            cell.Add(p);
        }

        public static void AddEmptyParaFontsize(WordDocument doc, int fontsize)
        {
            Paragraph p = GetEmptyParaFontsize(fontsize);
            doc.Body.Add(p);
        }

        public static void AddEmptyParaFontsize(Cell cell, int fontsize)
        {
            Paragraph p = GetEmptyParaFontsize(fontsize);
            cell.Add(p);
        }

        public static Paragraph GetEmptyParaFontsize(int fontsize)
        {
            var p = new Paragraph();
            // The run holds a single non-breaking space, so the paragraph has a run to carry the
            // requested font size.
            var run = new Run("\u00A0");
            run.FontSize = fontsize;
            p.Add(run);
            return p;
        }

        public static Paragraph AddRoundedRectangle(ref WordDocument doc, int pxWidth, int pxHeight, int pxWidthDivideByForRoundRadius, System.Drawing.Color color, int xpos, int ypos)
        {
            // The bitmap is drawn at six times the requested size and then shown at pxWidth by
            // pxHeight. The radius argument is pxWidth*6/2/divisor in integer math: pxWidth 100
            // and divisor 5 give 600/2/5 = 60.
            int scaleMultiplier = 6;
            System.Drawing.Image roundRectImage = Graphics.GetAllRoundedRectImage(pxWidth * scaleMultiplier, pxHeight * scaleMultiplier, pxWidth * scaleMultiplier / 2 / pxWidthDivideByForRoundRadius, color, null, 1, 1);
            byte[] roundedRectBytes = ImageToByte(roundRectImage);

            // The picture floats at the given pixel offset, is not centered, and sits behind text
            // rather than in front of it.
            var drawingObject = Graphics.GetPictureFloatingBackgroundXY(
                imageBytes: roundedRectBytes,
                width: pxWidth,
                height: pxHeight,
                offsetpx: xpos,
                offsetpy: ypos,
                centered: false,
                showInFront: false);

            var colorLegendRun = new Run();
            colorLegendRun.Add(drawingObject);
            var colorLegendPara = new Paragraph();
            colorLegendPara.Add(colorLegendRun);
            doc.Body.Add(colorLegendPara);
            // Zero before and after spacing, plus minimal line height, keep the anchor paragraph
            // from adding visible space. The ref document is never reassigned here.
            SetPageBreakParagraphSpacing(colorLegendPara);
            return colorLegendPara;
        }

        public static Paragraph AddBitmapXY(ref WordDocument doc, int pxWidth, int pxHeight, int xpos, int ypos, Bitmap bitmap)
        {
            // The bitmap is used as given, with no scaling, and is displayed at pxWidth by
            // pxHeight.
            byte[] imageBytes = ImageToByte(bitmap);

            var drawingObject = Graphics.GetPictureFloatingBackgroundXY(
                imageBytes: imageBytes,
                width: pxWidth,
                height: pxHeight,
                offsetpx: xpos,
                // Y coordinate of the top of the picture
                offsetpy: ypos,
                centered: false,
                showInFront: false);

            var colorLegendRun = new Run();
            colorLegendRun.Add(drawingObject);
            var colorLegendPara = new Paragraph();
            colorLegendPara.Add(colorLegendRun);
            doc.Body.Add(colorLegendPara);
            SetPageBreakParagraphSpacing(colorLegendPara);
            return colorLegendPara;
        }

        /// <summary>
        /// Adds a rounded rectangle outline with a transparent interior
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pxWidth"></param>
        /// <param name="pxHeight"></param>
        /// <param name="pxWidthDivideByForRoundRadius"></param>
        /// <param name="color"></param>
        /// <param name="xpos"></param>
        /// <param name="ypos"></param>
        /// <returns></returns>
        public static Paragraph AddRoundedRectangleFilledTrans(ref WordDocument doc, int pxWidth, int pxHeight, int pxWidthDivideByForRoundRadius, System.Drawing.Color color, int xpos, int ypos)
        {
            int scaleMultiplier = 6;

            int imageWidth = pxWidth * scaleMultiplier;
            int imageHeight = pxHeight * scaleMultiplier;
            // Integer division happens before the multiplication. pxWidth 100 and divisor 5 give
            // 100/10 = 10, then 60. pxWidth 105 also gives 60 because of truncation. A divisor of
            // 0 throws DivideByZeroException.
            int roundDiameter = pxWidth / (pxWidthDivideByForRoundRadius * 2) * scaleMultiplier;

            using (Bitmap imageBmp = new Bitmap(imageWidth, imageHeight))
            {
                using (var g = System.Drawing.Graphics.FromImage(imageBmp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    // Clear with transparency
                    g.Clear(System.Drawing.Color.Transparent);

                    // Draw the solid rounded rectangle
                    using (var outerPath = GetRoundedRectPath(new System.Drawing.Rectangle(0, 0, imageWidth, imageHeight), roundDiameter))
                    using (var brush = new SolidBrush(color))
                    {
                        g.FillPath(brush, outerPath);
                    }

                    // Inner rounded rectangle inset by the margin
                    int margin = scaleMultiplier;
                    int squareW = imageWidth - 2 * margin;
                    int squareH = imageHeight - 2 * margin;

                    // The inner square follows the same radius logic as the outer square
                    int innerRadius = roundDiameter - scaleMultiplier;
                    using (var innerPath = GetRoundedRectPath(new System.Drawing.Rectangle(margin, margin, squareW, squareH), innerRadius))
                    {
                        // Draw with CompositingMode.SourceCopy to create a hole
                        g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                        using (Brush hole = new SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0, 0))) // alpha = 0 makes it transparent
                        {
                            g.FillPath(hole, innerPath);
                        }
                        // Reset composite mode for safety
                        g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    }
                }

                // The bytes are taken inside the using block, while the bitmap is still alive. The
                // bitmap is disposed only after the paragraph is returned.
                byte[] roundedRectBytes = ImageToByte(imageBmp);
                var drawingObject = Graphics.GetPictureFloatingBackgroundXY(roundedRectBytes, pxWidth, pxHeight, xpos, ypos, false, false);

                var colorLegendRun = new Run();
                colorLegendRun.Add(drawingObject);
                var colorLegendPara = new Paragraph();
                colorLegendPara.Add(colorLegendRun);
                doc.Body.Add(colorLegendPara);
                SetPageBreakParagraphSpacing(colorLegendPara);
                return colorLegendPara;
            }
        }

        /// <summary>
        /// Convert Letter inches to A4 inches so that you can maintain paper size in one location
        /// </summary>
        /// <param name="reportStyle"></param>
        /// <param name="pxWidth"></param>
        /// <param name="pxHeight"></param>
        /// <param name="xpos"></param>
        /// <param name="ypos"></param>
        /// <param name="addToXpos"></param>
        /// <param name="addToYpos"></param>
        public static void ConvertLetterToA4Values(IReportStyle reportStyle, ref int pxWidth, ref int pxHeight, ref int xpos, ref int ypos, int addToXpos = 0, int addToYpos = 0)
        {
            // Nothing changes unless the paper size is A4. In that case even addToXpos and
            // addToYpos are ignored.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                // AwayFromZero rounds 2.5 up to 3. The add-to offsets are applied after scaling,
                // so they are never scaled: xpos becomes round(xpos*factor) + addToXpos.
                pxWidth = (int)Math.Round(pxWidth * LETTER_TO_A4_HORIZONTAL_SCALEFACTOR, MidpointRounding.AwayFromZero);
                pxHeight = (int)Math.Round(pxHeight * LETTER_TO_A4_VERTICAL_SCALEFACTOR, MidpointRounding.AwayFromZero);
                xpos = (int)Math.Round(xpos * LETTER_TO_A4_HORIZONTAL_SCALEFACTOR, MidpointRounding.AwayFromZero);
                ypos = (int)Math.Round(ypos * LETTER_TO_A4_VERTICAL_SCALEFACTOR, MidpointRounding.AwayFromZero);
                xpos = xpos + addToXpos;
                ypos = ypos + addToYpos;
            }
        }

        private static System.Drawing.Drawing2D.GraphicsPath GetRoundedRectPath(System.Drawing.Rectangle bounds, int radius)
        {
            // The argument is used as a radius, so the arc boxes are twice its size. For bounds
            // (0,0,600,300) and radius 60, the top-right arc box starts at x 480.
            int diameter = radius * 2;
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.StartFigure();
            // The arcs run clockwise from the top-left corner at 180 degrees, then top-right,
            // bottom-right and bottom-left. CloseFigure joins them with straight edges. If the
            // diameter is larger than the width or height, the arcs overlap.
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        public static Paragraph CreateBorderParagraph(string text)
        {
            var p = new Paragraph();
            var run = new Run(text);
            run.Bold = ExtendedBoolean.True;
            p.Add(run);
            // The color is set after the run is added, so it applies to that run.
            // ShadingPattern.Clear fills the background with the plain pale-yellow color.
            ChangeParagraphTextColor(p, new RunContentColor(SetColor("normal")));
            Shading shading = new Independentsoft.Office.Word.Shading(ShadingPattern.Clear);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            p.Shading = shading;
            p.Spacing = new Independentsoft.Office.Word.Spacing();
            // Spacing is in twentieths of a point, so 120 is 6 points and 240 is 12 points.
            p.Spacing.Before = 120; // 1/12 "
            p.Spacing.After = 240; // 1/6 "
            return p;
        }

        public static void AddBM(WordDocument doc, string textToConvertForBMid, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            // The bookmark ID is derived from the text. The dictionary and chunk manager are
            // passed on to AddBookmark unchanged.
            AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, bookmarkidAndTargetDict, pcm);
        }

        /// <summary>
        ///     This fixes the extra newline which forces a new page. There might
        ///     be an easier fix with Paragraph.PageBreakBefore, but I didn't see one
        ///     easily.
        /// </summary>
        /// <param name="doc"></param>
        public static void FixEndOfDocTableNewline(WordDocument doc)
        {
            RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            try
            {
                // On an empty body the index is -1. The exception is swallowed, so an empty
                // document is left unchanged.
                var lastElement = doc.Body.Content[doc.Body.Content.Count - 1];
                if (lastElement is Table)
                {
                    // The added paragraph has minimal spacing, so the paragraph that must follow a
                    // final table takes as little room as possible.
                    var p = new Paragraph();
                    SetPageBreakParagraphSpacing(p);
                    doc.Body.Add(p);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SetPageBreakParagraphSpacing(Paragraph p)
        {
            // Under the Multiple rule Word reads Line in 240ths of a line, so 1 asks for the
            // smallest line height Word will use.
            var s = new Independentsoft.Office.Word.Spacing();
            s.Before = 0;
            s.After = 0;
            s.LineRule = Independentsoft.Office.Word.LineSpacingRule.Multiple;
            s.Line = 1;
            p.Spacing = s;
        }

        /// <summary>
        /// Same zero before and after spacing as SetPageBreakParagraphSpacing. Under the Multiple
        /// rule, 240 gives single spacing and 480 gives double.
        /// </summary>
        public static void SetParagraphLineSpacing(Paragraph p, int lineSpacingTwentieths)
        {
            var s = new Independentsoft.Office.Word.Spacing();
            s.Before = 0;
            s.After = 0;
            s.LineRule = Independentsoft.Office.Word.LineSpacingRule.Multiple;
            s.Line = lineSpacingTwentieths;
            p.Spacing = s;
        }

        public static bool LastElementIsEndOfSection(WordDocument doc)
        {
            // An empty body, or a last element that is not a paragraph (for example a table),
            // returns false.
            if (doc.Body.Content.Count > 0)
            {
                if (doc.Body.Content[doc.Body.Content.Count - 1] is Paragraph p)
                {
                    return p.Section != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Section properties on a paragraph close the section that holds the content before it.
        /// Minimal spacing keeps that marker paragraph from spilling onto an extra page.
        /// </summary>
        public static void EndSection(WordDocument doc, Section section)
        {
            var p = new Paragraph();
            p.Section = section;
            SetPageBreakParagraphSpacing(p); // Fixes end of section blank page for section settings
            doc.Body.Add(p);
        }

        public static void EndSectionWithMargins(WordDocument doc, PageMargins margins)
        {
            var section = new Section();
            // The page size is taken from the body's own section, which must not be null, so only
            // the margins differ in the new section.
            section.PageSize = doc.Body.Section.PageSize;
            section.PageMargins = margins;
            EndSection(doc, section);
        }

        public static void FixMultiSectionEoDBlankPage(WordDocument doc)
        {
            // fix section settings
            if (doc.Body.Content.Count > 0)
            {
                // Nothing happens when the body is empty or ends with a table.
                if (doc.Body.Content[doc.Body.Content.Count - 1] is Paragraph lastP)
                {
                    // Remove the empty section from the last paragraph
                    // so that the orientation returns back to normal.
                    var lastParagraphSection = lastP.Section;
                    lastP.Section = null;

                    // Set the orientation of the last section to normal.
                    doc.Body.Section = lastParagraphSection;
                }
            }
        }

        // Page sizes in the unit InchesToPoints returns (twentieths of a point).
        public const int letterPageWidthPts = 12240;
        /// <summary>
        /// Letter is 8.5 by 11 inches, so 8.5×1440 = 12240 and 11×1440 = 15840. The A4 values match
        /// 210 by 297 mm in the same unit.
        /// </summary>
        public const int letterPageHeightPts = 15840;
        public const int A4PageWidthPts = 11906;
        public const int A4PageHeightPts = 16838;

        public static int InchesToPoints(float inches)
        {
            // 1440 per inch is 72 points times 20. The cast truncates toward zero, so 0.5 gives
            // 720 and 1.0001 gives 1440.
            return (int)(inches * 1440);
        }

        // returns true if a table is made and added, false if nothing is added
        public static bool AddTable(WordDocument doc, ITableBuilder tableBuilder)
        {
            // Build runs outside the try block, so exceptions it throws reach the caller. Only
            // failures while adding to the body are logged and reported as false.
            if (!tableBuilder.HasRows()) return false;
            var table = tableBuilder.Build();
            try
            {
                if (table != null)
                {
                    doc.Body.Add(table);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
                return false;
            }
        }

        public static bool AddTableChunkable(ref WordDocument doc, ITableBuilder tableBuilder, PageChunkManager pcm)
        {
            if (!tableBuilder.HasRows()) return false;
            var table = tableBuilder.Build();
            try
            {
                if (table != null)
                {
                    // The table goes through AddChunkableTable with the document by ref, so the
                    // caller's document may be replaced by a new chunk. As in AddTable, Build is
                    // outside the try block.
                    AddChunkableTable(ref doc, pcm, table, 1);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
                return false;
            }
        }

        public static void SetTableKeepOnSamePage(Table table)
        {
            // Each element of table.Content is cast to Row, so any other element type in the table
            // throws InvalidCastException.
            table.CantSplit = ExtendedBoolean.True; // Equivalent to TrPr tag "true to prevent"
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                SetTableRowKeepWithNext(row);
            }
        }

        public static void SetTableRowKeepWithNext(Independentsoft.Office.Word.Tables.Row row)
        {
            // CantSplit keeps each row whole. KeepNext on every paragraph ties each row to the
            // next one, which tends to keep the whole table on one page.
            row.CantSplit = ExtendedBoolean.True; // Equivalent to TrPr tag "true to prevent"
            foreach (Cell cell in row.Content)
            {
                foreach (Paragraph paragraph in cell.Content)
                {
                    paragraph.KeepNext = ExtendedBoolean.True; // Equivalent to pPr tag "toggle on"
                }
                // A cell with no paragraph would have nothing to carry KeepNext. Word also expects
                // every cell to contain a paragraph, so a zero-spacing paragraph is added.
                if (cell.Content.Count == 0)
                {
                    var empty = new Paragraph();
                    empty.KeepNext = ExtendedBoolean.True;
                    SetPageBreakParagraphSpacing(empty);
                    cell.Add(empty);
                }
            }
        }

        public static void SetSectionNoHeader(Section section)
        {
            // Giving the section its own header, holding one minimal empty paragraph, stops Word
            // from showing the previous section's header there.
            var sectionHeader = new Header();
            var p = new Paragraph();
            SetPageBreakParagraphSpacing(p);
            sectionHeader.Add(p);
            section.Header = sectionHeader;
        }

        public static void AddBookmarkToCell(Cell cell, string bookmarkId)
        {
            // The same name gives the same ID within a run, but different names can share an ID if
            // their hashes match. Math.Abs throws OverflowException when the hash is int.MinValue.
            long id = Math.Abs(bookmarkId.GetHashCode());
            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkId;
            bookmarkStart.ID = id; // This ID must be a number, or Word will freeze and crash when clicking links
            // The start and end are added next to each other, so the bookmark marks a point at the
            // current end of the cell rather than a range of content.
            cell.Add(bookmarkStart);
            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = id;
            cell.Add(bookmarkEnd);
        }

        public static void MakeBold(Paragraph p)
        {
            // Each content element is cast to Run, so a paragraph holding hyperlinks or other
            // elements throws InvalidCastException.
            foreach (Run run in p.Content)
            {
                run.Bold = ExtendedBoolean.True;
            }
        }

        public static bool TableHasAtLeastOneRow(Table table)
        {
            var tableHasAtLeastOneRow = false;
            // Returns at the first Row found. Other element types are skipped, so a table holding
            // only non-row elements returns false.
            foreach (var element in table.GetContentElements())
            {
                if (element is Independentsoft.Office.Word.Tables.Row)
                {
                    tableHasAtLeastOneRow = true;
                    break;
                }
            }
            return tableHasAtLeastOneRow;
        }

        /// <summary>
        /// Replaces every hyphen in the text with an em dash —
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string ReplaceHyphenWithEmDash(string text)
        {
            // Null and empty strings come back unchanged. Otherwise every hyphen-minus is
            // replaced, so "well-known" becomes "well—known" and "2-3" becomes "2—3".
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }
            return text.Replace("-", "—");
        }
    }
}
