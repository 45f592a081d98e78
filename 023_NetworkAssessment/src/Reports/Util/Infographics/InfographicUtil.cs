/*
 * Draws infographic bitmaps pixel by pixel with GDI+ and wraps them, along with text boxes, shaded
 * cells and tables, into Independentsoft Word elements for the reports. The Get*Image methods
 * build new bitmaps, most of them through GetShapeImage, which asks a selector function whether
 * each (x, y) belongs to the shape. The Scribe* methods paint onto an existing bitmap through
 * ScribeSimpleShape or ScribeSimpleShapeVariableAlpha inside a clamped rectangle, and the selector
 * gets coordinates local to that rectangle. Most pixel code follows one pattern: lock the bits,
 * copy them to a managed byte array, edit pixels as B, G, R, A bytes at Stride-based offsets, copy
 * the array back, then unlock. The Word helpers place images and text boxes in runs and
 * paragraphs, build bordered tables, return the highest score among detected issues, and shrink a
 * font until text fits.
 */
using Independentsoft.Office;
using Independentsoft.Office.Vml;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.CyberattackRiskAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace NetworkAssessment.Reports.Util.Infographics
{
    /// <summary>
    /// Has no fields, so every method works only on its arguments and on the bitmaps or Word
    /// objects passed in. No setup or call order is needed between methods.
    /// </summary>
    public static class InfographicUtil
    {
        /// <summary>
        /// Nests the VML shape in a VmlObject, then a Run, then a Paragraph, so the shape can be
        /// added wherever a paragraph is accepted, such as a table cell or the document body.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateShapePara(Independentsoft.Office.Vml.Shape shape)
        {
            var drawing = new VmlObject();
            drawing.Content.Add(shape);
            var run = new Independentsoft.Office.Word.Run();
            run.Add(drawing);
            var para = new Independentsoft.Office.Word.Paragraph();
            para.Add(run);

            return para;
        }

        /// <summary>
        /// Builds a VML shape of pxWidth by pxHeight that holds a text box filled with the given
        /// block elements, and returns it wrapped by CreateShapePara. Margins are written only when
        /// greater than zero, so both the default -1 and an explicit 0 leave them unset.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateTextBoxPara(IEnumerable<IBlockElement> contents, int pxWidth, int pxHeight, int leftMargin=-1, int rightMargin=-1)
        {
            var txtbox = new Independentsoft.Office.Vml.TextBox();

            var style = new Independentsoft.Office.Vml.ShapeStyle();
            // Absolute positioning takes the shape out of the normal line flow.
            // AddTextBoxWithBackgroundImage uses this to lay the text box over the picture
            // paragraph it adds right after it.
            style.Position = Independentsoft.Office.Vml.Position.Absolute;
            style.Width = String.Format("{0}px", pxWidth);
            style.Height = String.Format("{0}px", pxHeight);

            if (leftMargin > 0)
            {
                style.LeftMargin = String.Format("{0}px", leftMargin);
            }

            if (rightMargin > 0)
            {
                style.RightMargin = String.Format("{0}px", rightMargin);
            }

            var shape = new Independentsoft.Office.Vml.Shape(style);
            shape.Content.Add(txtbox);

            foreach (var content in contents)
            {
                txtbox.Content.Add(content);
            }

            return InfographicUtil.CreateShapePara(shape);
        }

        /// <summary>
        /// Adds two paragraphs to the cell: first the text box built by CreateTextBoxPara, then the
        /// background picture. The picture always uses pxWidth by pxHeight. txtBoxWidth and
        /// txtBoxHeight, when positive, resize only the text box; for example, pxWidth 300 with
        /// txtBoxWidth 360 gives a 300-pixel image and a 360-pixel box. The other three overloads
        /// repeat these steps for a single element or for the document body.
        /// </summary>
        public static void AddTextBoxWithBackgroundImage(Independentsoft.Office.Word.Tables.Cell cell, IEnumerable<IBlockElement> contents, int pxWidth, int pxHeight, byte[] bkgImage, 
            Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignment = HorizontalAlignmentType.Center, int txtBoxWidth = -1, int txtBoxHeight = -1, int tbLeftMargin = -1, int tbRightMargin = -1)
        {
            // The text box parameters
            int htxtb = pxHeight;
            int wtxtb = pxWidth;

            // Optional (allows for text to overflow background image)
            if (txtBoxHeight > 0)
            {
                htxtb = txtBoxHeight;
            }
            if (txtBoxWidth > 0)
            {
                wtxtb = txtBoxWidth;
            }

            var txtbPara = InfographicUtil.CreateTextBoxPara(contents, wtxtb, htxtb, tbLeftMargin, tbRightMargin);
            
            // All four overloads add the text box paragraph first and the picture paragraph
            // second.
            cell.Add(txtbPara);

            // Graphics.GetPicture receives the raw image bytes and the full background size, never
            // the text box overrides.
            var imgDrw = Graphics.GetPicture(bkgImage, pxWidth, pxHeight);
            var imgRun = new Independentsoft.Office.Word.Run();
            imgRun.Add(imgDrw);
            var imgPara = new Independentsoft.Office.Word.Paragraph();
            imgPara.Add(imgRun);
            // Alignment applies only to the picture paragraph. The text box keeps its absolute
            // placement and its margins.
            imgPara.HorizontalTextAlignment = horizontalAlignment;
            cell.Add(imgPara);
        }

        /// <summary>
        /// Same steps as the list overload, except that the single element is wrapped in a one-item
        /// array so CreateTextBoxPara can take it.
        /// </summary>
        public static void AddTextBoxWithBackgroundImage(Independentsoft.Office.Word.Tables.Cell cell, IBlockElement contents, int pxWidth, int pxHeight, byte[] bkgImage,
            Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignment = HorizontalAlignmentType.Center, int txtBoxWidth = -1, int txtBoxHeight = -1, int tbLeftMargin = -1, int tbRightMargin = -1)
        {
            // The text box parameters
            int htxtb = pxHeight;
            int wtxtb = pxWidth;

            // Optional (allows for text to overflow background image)
            if (txtBoxHeight > 0)
            {
                htxtb = txtBoxHeight;
            }
            if (txtBoxWidth > 0)
            {
                wtxtb = txtBoxWidth;
            }

            var txtbPara = InfographicUtil.CreateTextBoxPara(new IBlockElement[] { contents }, wtxtb, htxtb, tbLeftMargin, tbRightMargin);

            cell.Add(txtbPara);

            var imgDrw = Graphics.GetPicture(bkgImage, pxWidth, pxHeight);
            var imgRun = new Independentsoft.Office.Word.Run();
            imgRun.Add(imgDrw);
            var imgPara = new Independentsoft.Office.Word.Paragraph();
            imgPara.Add(imgRun);
            imgPara.HorizontalTextAlignment = horizontalAlignment;
            cell.Add(imgPara);
        }

        /// <summary>
        /// Document-body variant. The text box paragraph and then the picture paragraph are
        /// appended to doc.Body, so they land after whatever the body already holds.
        /// </summary>
        public static void AddTextBoxWithBackgroundImage(Independentsoft.Office.Word.WordDocument doc, IEnumerable<IBlockElement> contents, int pxWidth, int pxHeight, byte[] bkgImage,
            Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignment = HorizontalAlignmentType.Center, int txtBoxWidth = -1, int txtBoxHeight = -1, int tbLeftMargin = -1, int tbRightMargin = -1)
        {
            // The text box parameters
            int htxtb = pxHeight;
            int wtxtb = pxWidth;

            // Optional (allows for text to overflow background image)
            if (txtBoxHeight > 0)
            {
                htxtb = txtBoxHeight;
            }
            if (txtBoxWidth > 0)
            {
                wtxtb = txtBoxWidth;
            }

            var txtbPara = InfographicUtil.CreateTextBoxPara(contents, wtxtb, htxtb, tbLeftMargin, tbRightMargin);

            doc.Body.Add(txtbPara);

            var imgDrw = Graphics.GetPicture(bkgImage, pxWidth, pxHeight);
            var imgRun = new Independentsoft.Office.Word.Run();
            imgRun.Add(imgDrw);
            var imgPara = new Independentsoft.Office.Word.Paragraph();
            imgPara.Add(imgRun);
            imgPara.HorizontalTextAlignment = horizontalAlignment;
            doc.Body.Add(imgPara);
        }

        /// <summary>
        /// Single-element document-body variant: it combines the one-item array wrapping with
        /// appending to doc.Body.
        /// </summary>
        public static void AddTextBoxWithBackgroundImage(Independentsoft.Office.Word.WordDocument doc, IBlockElement contents, int pxWidth, int pxHeight, byte[] bkgImage,
            Independentsoft.Office.Word.HorizontalAlignmentType horizontalAlignment = HorizontalAlignmentType.Center, int txtBoxWidth = -1, int txtBoxHeight = -1, int tbLeftMargin = -1, int tbRightMargin = -1)
        {
            // The text box parameters
            int htxtb = pxHeight;
            int wtxtb = pxWidth;

            // Optional (allows for text to overflow background image)
            if (txtBoxHeight > 0)
            {
                htxtb = txtBoxHeight;
            }
            if (txtBoxWidth > 0)
            {
                wtxtb = txtBoxWidth;
            }

            var txtbPara = InfographicUtil.CreateTextBoxPara(new IBlockElement[] { contents }, wtxtb, htxtb, tbLeftMargin, tbRightMargin);

            doc.Body.Add(txtbPara);

            var imgDrw = Graphics.GetPicture(bkgImage, pxWidth, pxHeight);
            var imgRun = new Independentsoft.Office.Word.Run();
            imgRun.Add(imgDrw);
            var imgPara = new Independentsoft.Office.Word.Paragraph();
            imgPara.Add(imgRun);
            imgPara.HorizontalTextAlignment = horizontalAlignment;
            doc.Body.Add(imgPara);
        }

        /// <summary>
        /// Rounds only the top-left and bottom-right corners; the other two stay square because the
        /// selector has no branch for them. Each corner test checks the squared distance from the
        /// arc's centre, which is (roundRadius, roundRadius) or (width - roundRadius, height -
        /// roundRadius). With roundRadius 10, pixel (0,0) gives 10² + 10² = 200 &gt; 100 and stays
        /// unset, while (3,3) gives 7² + 7² = 98 and is filled.
        /// </summary>
        public static Bitmap GetRoundedRectImage(int width, int height, int roundRadius, Color color, Bitmap sourceImage=null, float sourceHScale = 1, float sourceVScale = 1)
        {
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) =>
            {
                bool draw = false;
                if (x < roundRadius && y < roundRadius)
                { // top left corner
                    int deltaX = roundRadius - x;
                    int deltaY = roundRadius - y;
                    if (deltaX * deltaX + deltaY * deltaY > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else if (x > width - roundRadius && y > height - roundRadius)
                { // bottom right corner
                    // Only pixels past width - roundRadius and height - roundRadius reach this
                    // test. With width 100 and radius 10, x = 99 gives deltaX 9.
                    int deltaX = x - width + roundRadius;
                    int deltaY = y - height + roundRadius;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else
                { // in the middle
                    draw = true;
                }
                return draw;
            },
            sourceImage, sourceHScale, sourceVScale);

            return image;
        }

        /// <summary>
        /// Makes a rectangle with all the corners rounded.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="roundRadius"></param>
        /// <param name="color"></param>
        /// <param name="sourceImage"></param>
        /// <param name="sourceHScale"></param>
        /// <param name="sourceVScale"></param>
        /// <returns></returns>
        public static Bitmap GetRoundedRectImageAllCorners(int width, int height, int roundRadius, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            // Delegates the per-pixel test to RoundedRectSelectorFunc. ScribeRoundedRectangle and
            // GetRoundedRectBoxImage use the same selector, so all four corners are rounded by one
            // shared rule.
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) => RoundedRectSelectorFunc(x, y, width, height, roundRadius),
            sourceImage, sourceHScale, sourceVScale);

            return image;
        }

        /// <summary>
        /// Returns whether local pixel (x, y) lies inside a width by height rectangle whose four
        /// corners are cut to quarter circles of roundRadius. Coordinates outside 0..width or
        /// 0..height return false. GetRoundedRectBoxImage depends on this when it shifts
        /// coordinates by the border thickness, because pixels in the border band then fall outside
        /// the inner rectangle. An x equal to width or a y equal to height still counts as inside.
        /// </summary>
        private static bool RoundedRectSelectorFunc(int x, int y, int width, int height, int roundRadius)
        {
            bool draw;
            if (x < 0 || y < 0 || x > width || y > height)
            {
                draw = false;
            }
            else if (x < roundRadius && y < roundRadius)
            { // top left corner
                int deltaX = roundRadius - x;
                int deltaY = roundRadius - y;
                if (deltaX * deltaX + deltaY * deltaY > roundRadius * roundRadius)
                {
                    draw = false;
                }
                else
                {
                    draw = true;
                }
            }
            else if (x > width - roundRadius && y > height - roundRadius)
            { // bottom right corner
                int deltaX = x - width + roundRadius;
                int deltaY = y - height + roundRadius;
                if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                {
                    draw = false;
                }
                else
                {
                    draw = true;
                }
            }
            else if (x < roundRadius && y > height - roundRadius)
            { // bottom left corner
                int deltaX = roundRadius - x;
                int deltaY = y - height + roundRadius;
                if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                {
                    draw = false;
                }
                else
                {
                    draw = true;
                }
            }
            else if (x > width - roundRadius && y < roundRadius)
            { // top right corner
                int deltaX = x - width + roundRadius;
                int deltaY = roundRadius - y;
                if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                {
                    draw = false;
                }
                else
                {
                    draw = true;
                }
            }
            else
            { // in the middle
                draw = true;
            }
            return draw;
        }

        /// <summary>
        /// Makes a rectangle with the right two corners rounded.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="roundRadius"></param>
        /// <param name="color"></param>
        /// <param name="sourceImage"></param>
        /// <param name="sourceHScale"></param>
        /// <param name="sourceVScale"></param>
        /// <returns></returns>
        public static Bitmap GetRoundedRectImageRightCorners(int width, int height, int roundRadius, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            // Only the bottom-right and top-right branches exist, so the left edge stays square.
            // Both right corners are cut with the same squared-distance test as
            // RoundedRectSelectorFunc.
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) =>
            {
                bool draw = false;
                if (x > width - roundRadius && y > height - roundRadius)
                { // bottom right corner
                    int deltaX = x - width + roundRadius;
                    int deltaY = y - height + roundRadius;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else if (x > width - roundRadius && y < roundRadius)
                { // top right corner
                    int deltaX = x - width + roundRadius;
                    int deltaY = roundRadius - y;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else
                { // in the middle
                    draw = true;
                }
                return draw;
            },
            sourceImage, sourceHScale, sourceVScale);

            return image;
        }

        /// <summary>
        /// Rounds the bottom-left and top-right corners, the mirror pair of GetRoundedRectImage;
        /// top-left and bottom-right stay square.
        /// </summary>
        public static Bitmap GetRoundedRectImageReversed(int width, int height, int roundRadius, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) =>
            {
                bool draw = false;
                if (x < roundRadius && y > height - roundRadius)
                { // bottom left corner
                    int deltaX = roundRadius - x;
                    int deltaY = y - height + roundRadius;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else if (x > width - roundRadius && y < roundRadius)
                { // top right corner
                    int deltaX = x - width + roundRadius;
                    int deltaY = roundRadius - y;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else
                { // in the middle
                    draw = true;
                }
                return draw;
            },
            sourceImage, sourceHScale, sourceVScale);

            return image;
        }


        /// <summary>
        /// Rounds only the bottom-right corner. Every other pixel passes the selector and gets the
        /// colour, or the source-image blend, from GetShapeImage.
        /// </summary>
        public static Bitmap GetRoundedRectLowerRightImage(int width, int height, int roundRadius, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) =>
            {
                bool draw = false;
                if (x > width - roundRadius && y > height - roundRadius)
                { // bottom right corner
                    int deltaX = x - width + roundRadius;
                    int deltaY = y - height + roundRadius;
                    if ((deltaX * deltaX) + (deltaY * deltaY) > roundRadius * roundRadius)
                    {
                        draw = false;
                    }
                    else
                    {
                        draw = true;
                    }
                }
                else
                { // in the middle
                    draw = true;
                }
                return draw;
            },
            sourceImage, sourceHScale, sourceVScale);

            return image;
        }

        /// <summary>
        /// Draws a rounded outline of the given thickness. A pixel is filled when it is inside the
        /// outer rounded rectangle and not inside an inner one that is shrunk by thickness on each
        /// side and has its radius reduced by thickness. With width 100, height 60, radius 12 and
        /// thickness 4, the inner shape is 92 by 52 with radius 8. Pixel (2, 30) maps to inner (-2,
        /// 26) and is filled as border; pixel (50, 30) maps to (46, 26), lies inside and stays
        /// empty. No source image is passed, so the outline is plain colour.
        /// </summary>
        public static Bitmap GetRoundedRectBoxImage(int width, int height, int roundRadius, int thickness, Color color)
        {
            int innerWidth = width - (2 * thickness);
            int innerHeight = height - (2 * thickness);
            int innerRadius = roundRadius - thickness;

            return GetShapeImage(width, height, color, (x, y) =>
            {
                // Shifting by thickness puts the inner rectangle's origin at (thickness,
                // thickness) in outer coordinates, which matches the inner width and height
                // computed above.
                return RoundedRectSelectorFunc(x, y, width, height, roundRadius) &&
                    !RoundedRectSelectorFunc(x - thickness, y - thickness, innerWidth, innerHeight, innerRadius);
            });
        }

        /// <summary>
        /// The selector accepts every pixel, so the whole width by height bitmap is filled with
        /// color, or with the source image blended over color when sourceImage is given.
        /// </summary>
        public static Bitmap GetRectangleImage(int width, int height, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            Bitmap image = InfographicUtil.GetShapeImage(width, height, color, (x, y) =>
            {
                return true;
            }, sourceImage, sourceHScale, sourceVScale);

            return image;
        }

        /// <summary>
        /// Fills from the top of the bitmap down to a two-segment boundary and leaves pixels below
        /// it unset. The first segment runs from leftheight at x = 0 to height at x = point; the
        /// second from height at point to rightheight at x = width. With width 200, height 100,
        /// point 100, leftheight 40 and rightheight 60, leftSlope is 0.6 and rightSlope is -0.4.
        /// Column 50 then fills rows 0 to 69, and column 150 fills rows 0 to 79.
        /// </summary>
        public static Bitmap GetPointedSolidShape(int width, int height, int point, int leftheight, int rightheight, Color color, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            // The cast to float before dividing keeps fractional slopes; integer division would
            // turn 60 / 100 into 0. A point of 0, or one equal to width, divides by zero in float
            // arithmetic, which gives an infinity or NaN rather than an exception.
            float leftSlope = (float)(height - leftheight) / point;
            float rightSlope = (float)(rightheight - height) / (width - point);

            Func<int, int, bool> pixelFunc = (x, y) =>
            {
                // Column point itself uses the left segment, where the boundary works out to
                // exactly height.
                if (x <= point)
                { // left
                    if (y < leftheight + (x * leftSlope))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                { // right
                    if (y < height + ((x - point) * rightSlope))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            };

            return InfographicUtil.GetShapeImage(width, height, color, pixelFunc, sourceImage, sourceHScale, sourceVScale);
        }

        /// <summary>
        /// Same outline as GetPointedSolidShape, but filled through GetHorizontalGradientImage so
        /// the colour varies by column. It requires exactly colors.Length - 2 gradient points and
        /// returns null otherwise, so callers must handle null. Three colors take one point; four
        /// take two.
        /// </summary>
        public static Bitmap GetPointedGradientShape(int width, int height, int point, int leftheight, int rightheight, Color[] colors, int[] gradientPoints)
        {
            if (gradientPoints.Length != colors.Length - 2)
            {
                return null;
            }

            float leftSlope = (float)(height - leftheight) / point;
            float rightSlope = (float)(rightheight - height) / (width - point);

            Func<int, int, bool> pixelFunc = (x, y) =>
            {
                if (x <= point)
                { // left
                    if (y < leftheight + (x * leftSlope))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                { // right
                    if (y < height + ((x - point) * rightSlope))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            };

            return InfographicUtil.GetHorizontalGradientImage(width, height, pixelFunc, colors, gradientPoints);
        }

        /// <summary>
        /// Returns a square bitmap of side 2 × (radius + ringThickness); for example, radius 20 and
        /// ringThickness 5 give a 50 by 50 bitmap with a 5-pixel ring. The ring is drawn only when
        /// ringThickness is positive and ringColor is given: a full disc of the outer radius is
        /// painted in ringColor, then the main disc is painted over its centre. Drawing goes
        /// through ScribeCircle, so ScribeSimpleShape's clamping trims an area that reaches the
        /// right or bottom edge.
        /// </summary>
        public static Bitmap GetCircleImage(int radius, Color color, int ringThickness = 0, Color? ringColor = null)
        {
            var ringR = radius + ringThickness; // total radius --> outside edge of ring
            Bitmap circle = new Bitmap(ringR * 2, ringR * 2);
            if (ringThickness > 0 && ringColor != null)
            {
                // Must run before the inner circle. ScribeSimpleShape overwrites rather than
                // blends, so the later call wins where the two discs overlap.
                InfographicUtil.ScribeCircle(circle, new Point(ringR, ringR), ringR, (Color)ringColor);
            }
            // draw actual circle in center
            InfographicUtil.ScribeCircle(circle, new Point(ringR, ringR), radius, color);
            return circle;
        }

        /// <summary>
        /// Checks each x and y coord against the selector func to determine which to fill with color. Can use a source image to copy from.
        /// Generates an image of the given width and height.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="color"></param>
        /// <param name="pixelSelectorFunc"></param>
        /// <param name="sourceImage"></param>
        /// <param name="sourceHScale">Ratio of width to opacity (to compress width)</param>
        /// <param name="sourceVScale">Ratio of height to opacity (to compress height)</param>
        /// <returns></returns>
        public static Bitmap GetShapeImage(int width, int height, Color color, Func<int, int, bool> pixelSelectorFunc, Bitmap sourceImage = null, float sourceHScale = 1, float sourceVScale = 1)
        {
            // new Bitmap(width, height) uses 32-bit ARGB, which the four-byte B, G, R, A writes
            // below assume. Pixels the selector rejects keep the values the new bitmap starts
            // with.
            var image = new Bitmap(width, height);
            // The bits stay locked through the whole loop. The edited buffer is copied back before
            // UnlockBits; reversing those two steps would lose every change.
            BitmapData bmData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            int pixelSize = Image.GetPixelFormatSize(image.PixelFormat);
            // Stride can include row padding, so the buffer size and every pixel index use Stride
            // rather than width × 4.
            int by = bmData.Stride * bmData.Height;
            // copy existing image byte array
            byte[] data = new byte[by];
            Marshal.Copy(bmData.Scan0, data, 0, data.Length);

            // image params
            byte[] dataIn = new byte[0];
            int pixelSizeIn = 0;
            int strideIn = 0;
            // The source is locked read-only only long enough to copy its bytes, then unlocked at
            // once; the loop reads the managed copy. Its format must also store four bytes per
            // pixel in B, G, R, A order, because offsets 0 to 3 are read.
            if (sourceImage != null)
            {
                var inData = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), ImageLockMode.ReadOnly, sourceImage.PixelFormat);
                int byIn = inData.Stride * inData.Height;
                dataIn = new byte[byIn];
                Marshal.Copy(inData.Scan0, dataIn, 0, dataIn.Length);

                strideIn = inData.Stride;
                pixelSizeIn = Image.GetPixelFormatSize(sourceImage.PixelFormat);
                sourceImage.UnlockBits(inData);
            }

            int x = 0, y = 0;
            // draw new pixels at appropriate locations
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Columns are the outer loop and rows the inner. The selector receives
                    // (column, row), with row 0 at the top.
                    if (pixelSelectorFunc(i, j))
                    {
                        int pixelIndex = j * bmData.Stride + i * pixelSize / 8;
                        if (sourceImage != null)
                        {
                            // The scales map output pixels to source pixels. With sourceHScale
                            // 0.5, output columns 0 and 1 both read source column 0, 2 and 3 read
                            // column 1, and so on, which stretches the source to twice its width.
                            x = (int)(sourceHScale * i);
                            y = (int)(sourceVScale * j);
                        }
                        int r, g, b, a;
                        // Output pixels whose scaled position falls beyond the source's right or
                        // bottom edge use plain color, so a small source is padded with color
                        // instead of causing a failure.
                        if (sourceImage == null || x >= sourceImage.Width || y >= sourceImage.Height)
                        {
                            r = color.R;
                            g = color.G;
                            b = color.B;
                            a = color.A;
                        }
                        else
                        {
                            int pixelIndexIn = y * strideIn + x * pixelSizeIn / 8;
                            byte inB = dataIn[pixelIndexIn];
                            byte inG = dataIn[pixelIndexIn + 1];
                            byte inR = dataIn[pixelIndexIn + 2];
                            byte inA = dataIn[pixelIndexIn + 3];
                            // Blends the source over color by the source alpha, using integer
                            // arithmetic that truncates toward zero. With color R 255 and a source
                            // pixel of R 0 and alpha 128, r = (0 × 128 + 255 × 127) / 255 = 127.
                            // The output alpha is always color.A, not the source alpha.
                            r = (int)(inR * inA + color.R * (255 - inA)) / 255;
                            g = (int)(inG * inA + color.G * (255 - inA)) / 255;
                            b = (int)(inB * inA + color.B * (255 - inA)) / 255;
                            a = color.A;
                        }

                        // Bytes are stored B, G, R, A, which is the in-memory order of a 32-bit
                        // ARGB pixel on little-endian machines.
                        data[pixelIndex] = (byte)b;
                        data[pixelIndex + 1] = (byte)g;
                        data[pixelIndex + 2] = (byte)r;
                        data[pixelIndex + 3] = (byte)a;
                    }
                }
            }
            // copy back into unmanaged memory
            Marshal.Copy(data, 0, bmData.Scan0, data.Length);
            // unlock it
            image.UnlockBits(bmData);

            return image;
        }

        /// <summary>
        /// Blends overlayImage onto baseImage in place, starting at (offsetX, offsetY). The
        /// divisors shrink the overlay: base pixel i in the composite area samples overlay column i
        /// × overlayHScaleDivisor, so a divisor of 2 draws a 100-pixel overlay across 50 base
        /// pixels. alphaPct scales every overlay alpha, so 0.5 draws the overlay at half strength.
        /// </summary>
        public static void OverlayCompositeImage(Bitmap baseImage, Bitmap overlayImage, int offsetX = 0, int offsetY = 0, float overlayHScaleDivisor = 1, float overlayVScaleDivisor = 1, float alphaPct = 1)
        {
            // The composite size is the smaller of the scaled overlay and the space left in the
            // base. With a 200 by 100 base, a 100 by 100 overlay, divisors of 2 and offset (150,
            // 0), width and height both come out as 50.
            var compositeWidth = Math.Min((int)(overlayImage.Width / overlayHScaleDivisor), (baseImage.Width - offsetX));
            var compositeHeight = Math.Min((int)(overlayImage.Height / overlayVScaleDivisor), (baseImage.Height - offsetY));

            // Locking only this sub-rectangle makes index 0 of the copied buffer the pixel at the
            // area's top-left, so the loop uses coordinates local to the area.
            var area = new Rectangle(Math.Max(offsetX, 0), Math.Max(offsetY, 0), compositeWidth, compositeHeight);
            BitmapData baseData = baseImage.LockBits(area, ImageLockMode.ReadWrite, baseImage.PixelFormat);
            int baseSize = Image.GetPixelFormatSize(baseImage.PixelFormat);
            int byBase = baseData.Stride * baseData.Height;
            // copy existing image bytes
            byte[] baseDataBytes = new byte[byBase];
            Marshal.Copy(baseData.Scan0, baseDataBytes, 0, baseDataBytes.Length);

            BitmapData overlayData = overlayImage.LockBits(new Rectangle(0, 0, overlayImage.Width, overlayImage.Height), ImageLockMode.ReadOnly, overlayImage.PixelFormat);
            int byOverlay = overlayData.Stride * overlayData.Height;
            // copy existing image byte array
            byte[] overlayDataBytes = new byte[byOverlay];
            Marshal.Copy(overlayData.Scan0, overlayDataBytes, 0, overlayDataBytes.Length);
            int overlaySize = Image.GetPixelFormatSize(overlayImage.PixelFormat);
            // The overlay is copied and unlocked before blending; only the base stays locked until
            // its buffer is written back.
            overlayImage.UnlockBits(overlayData);

            for (int i = 0; i < area.Width; i++)
            {
                for (int j = 0; j < area.Height; j++)
                {
                    int x = (int)(i * overlayHScaleDivisor);
                    int y = (int)(j * overlayVScaleDivisor);
                    int pixelIndexOverlay = y * overlayData.Stride + x * overlaySize / 8;
                    byte oA = overlayDataBytes[pixelIndexOverlay + 3];
                    // Fully transparent overlay pixels are skipped, which leaves the base pixel
                    // and its alpha untouched.
                    if (oA == 0)
                    {
                        continue;
                    }
                    byte oR = overlayDataBytes[pixelIndexOverlay + 2];
                    byte oG = overlayDataBytes[pixelIndexOverlay + 1];
                    byte oB = overlayDataBytes[pixelIndexOverlay];

                    int pixelIndex = j * baseData.Stride + i * baseSize / 8;
                    byte bB = baseDataBytes[pixelIndex];
                    byte bG = baseDataBytes[pixelIndex + 1];
                    byte bR = baseDataBytes[pixelIndex + 2];
                    byte bA = baseDataBytes[pixelIndex + 3];

                    // useAlpha is clamped to 0–255, so an alphaPct above 1 cannot push the byte
                    // weights out of range. Example: overlay R 200 over base R 100, with oA 255
                    // and alphaPct 0.5, gives useAlpha 127 and r = (200 × 127 + 100 × 128) / 255 =
                    // 149.
                    int useAlpha = Math.Min(255, Math.Max(0, (int)(alphaPct * oA)));
                    int r = ((oR * useAlpha) + (bR * (255 - useAlpha))) / 255;
                    int g = ((oG * useAlpha) + (bG * (255 - useAlpha))) / 255;
                    int b = ((oB * useAlpha) + (bB * (255 - useAlpha))) / 255;

                    baseDataBytes[pixelIndex] = (byte)b;
                    baseDataBytes[pixelIndex + 1] = (byte)g;
                    baseDataBytes[pixelIndex + 2] = (byte)r;
                    // The result keeps the larger of the base alpha and the overlay alpha used. An
                    // opaque base therefore stays opaque, and a transparent base takes on the
                    // overlay's coverage.
                    baseDataBytes[pixelIndex + 3] = (byte)Math.Max(bA, useAlpha);
                }
            }
            // copy back into unmanaged memory
            Marshal.Copy(baseDataBytes, 0, baseData.Scan0, baseDataBytes.Length);
            // unlock it
            baseImage.UnlockBits(baseData);
        }

        /// <summary>
        /// overlay smaller image onto base image. Cropping smaller image using a rectangle representing crop area
        /// </summary>
        public static void OverlayCroppedImage(Bitmap baseImage, Bitmap overlayImage, Rectangle drawingArea, Rectangle cropArea)
        {
            // The ratios map drawingArea pixels to cropArea pixels. They are taken before
            // drawingArea is clamped, so a clamp trims the right or bottom of the overlay instead
            // of rescaling it. Drawing a 200 by 100 crop into a 100 by 50 area gives both ratios
            // the value 2, so every second crop pixel is sampled.
            float vRatio = (float)cropArea.Height / drawingArea.Height;
            float hRatio = (float)cropArea.Width / drawingArea.Width;

            int width = drawingArea.Width;
            int height = drawingArea.Height;
            // Clamping keeps the locked rectangle inside the base: an area at x 90 with width 20
            // on a 100-pixel base becomes width 100 - 90 - 1 = 9. The area's X and Y are not
            // clamped, so they must already lie within the base image.
            if (drawingArea.X + width >= baseImage.Width)
            {
                width = baseImage.Width - drawingArea.X - 1;
            }
            if (drawingArea.Y + height >= baseImage.Height)
            {
                height = baseImage.Height - drawingArea.Y - 1;
            }

            int X = drawingArea.X;
            int Y = drawingArea.Y;
            drawingArea = new Rectangle(X, Y, width, height);
            BitmapData baseData = baseImage.LockBits(drawingArea, ImageLockMode.ReadWrite, baseImage.PixelFormat);
            int baseSize = Image.GetPixelFormatSize(baseImage.PixelFormat);
            int byBase = baseData.Stride * baseData.Height;
            // copy existing image bytes
            byte[] baseDataBytes = new byte[byBase];
            Marshal.Copy(baseData.Scan0, baseDataBytes, 0, baseDataBytes.Length);

            // Locking cropArea makes the overlay buffer start at the crop's top-left, so overlay
            // indices are relative to the crop. cropArea must lie inside overlayImage.
            BitmapData overlayData = overlayImage.LockBits(cropArea, ImageLockMode.ReadOnly, overlayImage.PixelFormat);
            int byOverlay = overlayData.Stride * overlayData.Height;
            // copy existing image byte array
            byte[] overlayDataBytes = new byte[byOverlay];
            Marshal.Copy(overlayData.Scan0, overlayDataBytes, 0, overlayDataBytes.Length);
            int overlaySize = Image.GetPixelFormatSize(overlayImage.PixelFormat);
            overlayImage.UnlockBits(overlayData);

            for (int i = 0; i < drawingArea.Width; i++)
            {
                for (int j = 0; j < drawingArea.Height; j++)
                {
                    int x = (int)(i * hRatio);
                    int y = (int)(j * vRatio);
                    int pixelIndexOverlay = y * overlayData.Stride + x * overlaySize / 8;
                    byte oA = overlayDataBytes[pixelIndexOverlay + 3];
                    if (oA == 0)
                    {
                        continue;
                    }
                    byte oR = overlayDataBytes[pixelIndexOverlay + 2];
                    byte oG = overlayDataBytes[pixelIndexOverlay + 1];
                    byte oB = overlayDataBytes[pixelIndexOverlay];

                    int pixelIndex = j * baseData.Stride + i * baseSize / 8;
                    byte bB = baseDataBytes[pixelIndex];
                    byte bG = baseDataBytes[pixelIndex + 1];
                    byte bR = baseDataBytes[pixelIndex + 2];
                    byte bA = baseDataBytes[pixelIndex + 3];

                    // The weight is the sum of both alphas, capped at 255. Over a transparent base
                    // pixel (bA 0), an overlay pixel with oA 100 is mixed in at 100/255. Over an
                    // opaque base the sum saturates at 255, so any overlay pixel with oA above 0
                    // replaces the base colour outright. The stored alpha is that capped sum.
                    int alpha = Math.Min(255, bA + oA);
                    int r = ((oR * alpha) + (bR * (255 - alpha))) / 255;
                    int g = ((oG * alpha) + (bG * (255 - alpha))) / 255;
                    int b = ((oB * alpha) + (bB * (255 - alpha))) / 255;

                    baseDataBytes[pixelIndex] = (byte)b;
                    baseDataBytes[pixelIndex + 1] = (byte)g;
                    baseDataBytes[pixelIndex + 2] = (byte)r;
                    baseDataBytes[pixelIndex + 3] = (byte)alpha;
                }
            }
            // copy back into unmanaged memory
            Marshal.Copy(baseDataBytes, 0, baseData.Scan0, baseDataBytes.Length);
            // unlock it
            baseImage.UnlockBits(baseData);
        }

        /// <summary>
        /// Paints a filled disc of radius r centred on center, through ScribeSimpleShape with a 2r
        /// by 2r area. A centre closer than r to the top or left edge gives a negative area origin,
        /// which ScribeSimpleShape rejects without drawing.
        /// </summary>
        public static void ScribeCircle(Bitmap baseImage, Point center, int r, Color color)
        {
            int r2 = r * r;
            // The selector gets coordinates local to the area, so the disc centre is (r, r).
            // Expanding (x - r)² + (y - r)² ≤ r² and moving the r² terms gives this inequality.
            // For r 10, local (10, 10) gives 200 - 400 = -200 ≤ -100 and is painted, while (0, 0)
            // gives 0 and is not.
            Func<int, int, bool> pixelChecker = (x, y) => (x * x + y * y - 2 * r * (x + y)) <= -r2;
            Rectangle area = new Rectangle(center.X - r, center.Y - r, 2 * r, 2 * r);
            InfographicUtil.ScribeSimpleShape(baseImage, area, pixelChecker, color);
        }

        // still using r^2 = (x + ro)^2 + (y + ro)^2
        public static void ScribeRing(Bitmap baseImage, Point center, int r, int thickness, Color color)
        {
            // ro2 and ri2 are the outer and inner bounds after the same expansion as ScribeCircle.
            // res equals (x - r)² + (y - r)² - 2r², so ri2 ≤ res ≤ ro2 holds exactly when (r -
            // thickness)² ≤ distance² ≤ r². Example with r 10 and thickness 3: ri2 = 49 - 200 =
            // -151 and ro2 = -100. Local (10, 1) has distance² 81 and res -119, so it is painted;
            // the centre has res -200 and is not.
            int ro2 = -r * r;
            int ri2 = (r - thickness) * (r - thickness) + 2 * ro2;
            Rectangle area = new Rectangle(center.X - r, center.Y - r, 2 * r, 2 * r);
            // add pixel if r^2 <= (x + ro)^2 + (y + ro)^2 <= ri^2
            Func<int, int, bool> pixelChecker = (x, y) =>
            {
                int res = x * x + y * y - 2 * r * (x + y);
                return ri2 <= res && res <= ro2;
            };
            InfographicUtil.ScribeSimpleShape(baseImage, area, pixelChecker, color);
        }

        /// <summary>
        /// Fills a solid width by height rectangle at the offsets, overwriting pixels with color
        /// including its alpha. ScribeSimpleShape's clamping applies, so an area that reaches the
        /// image's right or bottom edge is trimmed.
        /// </summary>
        public static void ScribeRect(Bitmap baseImage, Color color, int width, int height, int xOffset = 0, int yOffset = 0)
        {
            var area = new Rectangle(xOffset, yOffset, width, height);
            InfographicUtil.ScribeSimpleShape(baseImage, area, (x, y) => true, color);
        }

        /// <summary>
        /// left Corners are 90deg. Right corners are horizontalSideWidth pixels from the end of the horizontal sides
        /// </summary>
        /// <param name="baseImage"></param>
        /// <param name="color"></param>
        /// <param name="horizontalSideWidth"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public static void ScribeParallellogram(Bitmap baseImage, Color color, int totalWidth, int totalHeight, int horizontalSideWidth, int xOffset = 0, int yOffset = 0)
        {
            // The shape is the band between two parallel lines with slope totalHeight /
            // (totalWidth - horizontalSideWidth): y = (x - horizontalSideWidth) × slope and y = x
            // × slope, in local coordinates with y pointing down. That gives a top side from x 0
            // to horizontalSideWidth and a bottom side from totalWidth - horizontalSideWidth to
            // totalWidth, slanting down to the right. Pixels within one unit, measured vertically,
            // of either line get a linear partial alpha for smooth edges.
            var area = new Rectangle(xOffset, yOffset, totalWidth, totalHeight);
            float slope = (float)totalHeight / (totalWidth - horizontalSideWidth);
            Func<int, int, double> alphaMap = (x, y) =>
            {
                float deltaY = y - ((x - horizontalSideWidth) * slope);
                // Example with totalWidth 100, totalHeight 50 and horizontalSideWidth 40: slope is
                // about 0.833. Pixel (60, 10) has deltaY 10 - 16.7 = -6.7, beyond the first line,
                // so its alpha is 0. Pixel (20, 10) has deltaY 26.7 and deltaY2 -6.7, so it is
                // fully inside with alpha 1.
                if (deltaY <= -1)
                {
                    return 0;
                }
                else if (deltaY <= 0)
                {
                    return 1 + deltaY;
                }
                else
                {
                    float deltaY2 = y - x * slope;
                    if (deltaY2 >= 1)
                    {
                        return 0;
                    }
                    else if (deltaY2 >= 0)
                    {
                        return 1 - deltaY2;
                    }
                    return 1;
                }
            };
            InfographicUtil.ScribeSimpleShapeVariableAlpha(baseImage, area, alphaMap, color);
        }

        /// <summary>
        /// Names the corner that holds the right angle in ScribeRightTriangle.
        /// </summary>
        public enum Corner { BottomLeft, BottomRight, TopLeft, TopRight };

        /// <summary>
        /// Paints a right triangle that fills the width by height area on the named corner's side
        /// of its diagonal. The diagonal is y = slope × x + offset. For BottomLeft and TopRight it
        /// runs from (0, 0) to (width, height); TopLeft and BottomRight negate the slope and add
        /// height, so it runs from (0, height) to (width, 0). The bottom corners fill pixels on or
        /// below that line, the top corners pixels on or above it, with a one-pixel linear fade
        /// across the line.
        /// </summary>
        public static void ScribeRightTriangle(Bitmap baseImage, Color color, int width, int height, Corner corner, int xOffset = 0, int yOffset = 0)
        {
            var area = new Rectangle(xOffset, yOffset, width, height);
            float slope = (float)height / width;
            float offset = 0;
            if (corner == Corner.TopLeft || corner == Corner.BottomRight)
            {
                slope *= -1;
                offset = height;
            }
            Func<int, int, double> alphaMap;
            if (corner == Corner.BottomLeft || corner == Corner.BottomRight)
            { // y < slope * x + offset ==> y - slope * x - offset < 0
                alphaMap = (x, y) =>
                {
                    // Example: BottomLeft with width 10 and height 5, so slope 0.5. Pixel (3, 1)
                    // has res -0.5 and gets alpha 0.5; pixel (3, 4) has res 2.5 and gets alpha 1;
                    // pixel (3, 0) has res -1.5 and gets alpha 0, which
                    // ScribeSimpleShapeVariableAlpha skips.
                    var res = y - (slope * x) - offset;
                    if (res >= 0)
                    {
                        return 1;
                    }
                    else if (res >= -1)
                    {
                        return res + 1;
                    }
                    else
                    {
                        return 0;
                    }
                };
            }
            else
            { // y > slope * x + offset ==> y - slope * x - offset > 0
                alphaMap = (x, y) =>
                {
                    // Mirror of the branch above: res ≤ 0 means on or above the line, and the fade
                    // runs over 0 < res ≤ 1.
                    var res = y - (slope * x) - offset;
                    if (res <= 0)
                    {
                        return 1;
                    }
                    else if (res <= 1)
                    {
                        return 1 - res;
                    }
                    else
                    {
                        return 0;
                    }
                };
            }
            InfographicUtil.ScribeSimpleShapeVariableAlpha(baseImage, area, alphaMap, color);
        }

        // Uses RoundedRectSelectorFunc
        public static void ScribeRoundedRectangle(Bitmap baseImage, Color color, int width, int height, int radius, int xOffset = 0, int yOffset = 0)
        {
            // RoundedRectSelectorFunc gets coordinates local to the area, so its 0..width bounds
            // test lines up with the rectangle drawn at the offsets. Pixels are overwritten with
            // color, not blended.
            var area = new Rectangle(xOffset, yOffset, width, height);
            InfographicUtil.ScribeSimpleShape(baseImage, area, (x, y) => RoundedRectSelectorFunc(x, y, width, height, radius), color);
        }


        /// <summary>
        /// Overwrites each pixel the selector accepts with shapeColor's B, G, R and A bytes inside
        /// shapeArea, with no blending. The selector receives coordinates relative to the area's
        /// top-left, which ScribeCircle and ScribeRing rely on. An area whose origin is negative,
        /// or at or past the image size, is ignored without drawing.
        /// </summary>
        public static void ScribeSimpleShape(Bitmap baseImage, Rectangle shapeArea, Func<int, int, bool> pixelSelector, Color shapeColor)
        {
            if (shapeArea.X < 0 || shapeArea.X >= baseImage.Width || shapeArea.Y < 0 || shapeArea.Y >= baseImage.Height)
            {
                return;
            }
            var width = shapeArea.Width;
            var height = shapeArea.Height;
            // Clamping uses >=, so an area ending exactly at the image edge is trimmed too. On a
            // 100-pixel image, X 0 with width 100 becomes width 99, and X 90 with width 20 becomes
            // width 9. The selector is never asked about the trimmed pixels.
            if (shapeArea.X + width >= baseImage.Width)
            {
                width = baseImage.Width - shapeArea.X - 1;
            }
            if (shapeArea.Y + height >= baseImage.Height)
            {
                height = baseImage.Height - shapeArea.Y - 1;
            }
            var shapeRect = new Rectangle(shapeArea.X, shapeArea.Y, width, height);
            // The locked rectangle is the clamped area, so index j × Stride + i × 4 addresses
            // local pixel (i, j). The +3 alpha write assumes a format with four bytes per pixel.
            BitmapData baseData = baseImage.LockBits(shapeRect, ImageLockMode.ReadWrite, baseImage.PixelFormat);
            int xOffset = Math.Min(shapeArea.X, 0);
            int yOffset = Math.Min(shapeArea.Y, 0);
            int size = Image.GetPixelFormatSize(baseImage.PixelFormat);
            int by = baseData.Stride * baseData.Height;
            byte[] data = new byte[by];
            Marshal.Copy(baseData.Scan0, data, 0, data.Length);
            for (int i = xOffset; i < shapeRect.Width; i++)
            {
                for (int j = yOffset; j < shapeRect.Height; j++)
                {
                    if (pixelSelector(i, j))
                    {
                        int pixelIndex = j * baseData.Stride + i * size / 8;
                        data[pixelIndex] = shapeColor.B;
                        data[pixelIndex + 1] = shapeColor.G;
                        data[pixelIndex + 2] = shapeColor.R;
                        data[pixelIndex + 3] = shapeColor.A;
                    }
                }
            }
            Marshal.Copy(data, 0, baseData.Scan0, data.Length);
            baseImage.UnlockBits(baseData);
        }

        /// <summary>
        /// Works like ScribeSimpleShape, with the same early return and clamping, but the selector
        /// returns a coverage from 0 to 1. Each covered pixel is blended toward shapeColor by that
        /// amount, and pixels with coverage 0 or below are left untouched. The output alpha adds
        /// 255 × coverage to the existing alpha, capped at 255.
        /// </summary>
        public static void ScribeSimpleShapeVariableAlpha(Bitmap baseImage, Rectangle shapeArea, Func<int, int, double> pixelSelector, Color shapeColor)
        {

            if (shapeArea.X < 0 || shapeArea.X >= baseImage.Width || shapeArea.Y < 0 || shapeArea.Y >= baseImage.Height)
            {
                return;
            }
            var width = shapeArea.Width;
            var height = shapeArea.Height;
            if (shapeArea.X + width >= baseImage.Width)
            {
                width = baseImage.Width - shapeArea.X - 1;
            }
            if (shapeArea.Y + height >= baseImage.Height)
            {
                height = baseImage.Height - shapeArea.Y - 1;
            }
            var shapeRect = new Rectangle(shapeArea.X, shapeArea.Y, width, height);
            BitmapData baseData = baseImage.LockBits(shapeRect, ImageLockMode.ReadWrite, baseImage.PixelFormat);
            int xOffset = Math.Min(shapeArea.X, 0);
            int yOffset = Math.Min(shapeArea.Y, 0);
            int size = Image.GetPixelFormatSize(baseImage.PixelFormat);
            int by = baseData.Stride * baseData.Height;
            byte[] data = new byte[by];
            Marshal.Copy(baseData.Scan0, data, 0, data.Length);
            for (int i = xOffset; i < shapeRect.Width; i++)
            {
                for (int j = yOffset; j < shapeRect.Height; j++)
                {
                    var alphaPct = pixelSelector(i, j);
                    if (alphaPct > 0)
                    {
                        int pixelIndex = j * baseData.Stride + i * size / 8;
                        // The locals r and b hold the blue and red bytes, because the buffer
                        // stores B first. Each is still combined with the matching channel of
                        // shapeColor below. Only shapeColor's RGB is used here; its alpha is
                        // ignored.
                        var r = data[pixelIndex];
                        var g = data[pixelIndex + 1];
                        var b = data[pixelIndex + 2];
                        var a = data[pixelIndex + 3];
                        // Example: coverage 0.5 over a transparent black pixel with shapeColor R
                        // 200. Red becomes 100, and alpha becomes 0 + 127.5, which the byte cast
                        // truncates to 127.
                        byte tR = (byte)(shapeColor.R * alphaPct + b * (1 - alphaPct));
                        byte tG = (byte)(shapeColor.G * alphaPct + g * (1 - alphaPct));
                        byte tB = (byte)(shapeColor.B * alphaPct + r * (1 - alphaPct));
                        data[pixelIndex] = tB;
                        data[pixelIndex + 1] = tG;
                        data[pixelIndex + 2] = tR;
                        data[pixelIndex + 3] = (byte)Math.Min(255, a + (255 * alphaPct));
                    }
                }
            }
            Marshal.Copy(data, 0, baseData.Scan0, data.Length);
            baseImage.UnlockBits(baseData);
        }

        // lines start at the upper left going to bottom right. horizontalFirst starts horizontally at the start end
        public static void DrawDottedLine(Bitmap baseImage, Point start, Point end, int dotSize, int dotSpace, Color color, bool horizontalFirst = true, int startAnchorSize = 0, int endAnchorSize = 0)
        {
            // Draws an elbow of round dots from start to end, plus optional filled anchor discs of
            // radius startAnchorSize and endAnchorSize at the two ends. All work happens inside
            // area, the bounding box of both points widened by the anchor sizes and clipped to the
            // image. xStart, yStart, xEnd and yEnd are the endpoints in that local frame. Dot
            // writes are not bounds-checked, so every dot and anchor disc must fit inside area.
            int xOffset = Math.Max(0, Math.Min(start.X - startAnchorSize, end.X - endAnchorSize));
            int yOffset = Math.Max(0, Math.Min(start.Y - startAnchorSize, end.Y - endAnchorSize));
            int maxX = Math.Min(baseImage.Width, Math.Max(end.X + endAnchorSize, start.X + startAnchorSize));
            int maxY = Math.Min(baseImage.Height, Math.Max(end.Y + endAnchorSize, start.Y + startAnchorSize));
            // Example: start (20, 20), end (120, 70), both anchors 5, on an image at least 125 by
            // 75. Area is then (15, 15, 110, 60), so the local start is (5, 5) and the local end
            // is (105, 55).
            Rectangle area = new Rectangle(xOffset, yOffset, Math.Abs(maxX - xOffset), Math.Abs(maxY - yOffset));
            int xStart = 0;
            int yStart = 0;
            int xEnd = 0;
            int yEnd = 0;
            // The loops below only count upward. A start to the right of or below end puts xStart
            // or yStart above the loop limits, and that leg draws no dots. Equal coordinates take
            // the else branch.
            if (start.X < end.X)
            {
                xStart = startAnchorSize;
                xEnd = area.Width - endAnchorSize;
            }
            else
            {
                xStart = area.Width - startAnchorSize;
                xEnd = endAnchorSize;
            }
            if (start.Y < end.Y)
            {
                yStart = startAnchorSize;
                yEnd = area.Height - endAnchorSize;
            }
            else
            {
                yStart = area.Height - startAnchorSize;
                yEnd = endAnchorSize;
            }
            BitmapData baseData = baseImage.LockBits(area, ImageLockMode.ReadWrite, baseImage.PixelFormat);
            int size = Image.GetPixelFormatSize(baseImage.PixelFormat);
            int by = baseData.Stride * baseData.Height;
            byte[] data = new byte[by];
            Marshal.Copy(baseData.Scan0, data, 0, data.Length);
            // Each dot is a disc: offsets are kept when k² + delta² ≤ dotSize², so dotSize acts as
            // the dot's radius, not its diameter.
            int r2 = dotSize * dotSize;

            if (horizontalFirst)
            {
                // draw horizontal part
                // start at startAnchor, horizontal first
                for (var i = xStart + startAnchorSize + dotSpace; i < xEnd - dotSize; i += dotSpace)
                {
                    // Horizontal leg along row yStart. Dot centres start one dotSpace past the
                    // start anchor's edge and stop before xEnd - dotSize. In the example, with
                    // dotSpace 10 and dotSize 2, they fall at x 20, 30, … 100, which is nine dots.
                    for (var j = yStart - dotSize; j <= yStart + dotSize; j++)
                    {
                        for (var k = -dotSize; k <= dotSize; k++)
                        {
                            var deltaY = j - yStart;
                            if (k * k + deltaY * deltaY > r2)
                            {
                                continue;
                            }
                            int pixelIndex = j * baseData.Stride + (i + k) * size / 8;
                            data[pixelIndex] = color.B;
                            data[pixelIndex + 1] = color.G;
                            data[pixelIndex + 2] = color.R;
                            data[pixelIndex + 3] = color.A;
                        }
                    }
                }
                // draw vertical part
                // start at x of end anchor
                for (var i = yStart + dotSpace; i < yEnd - dotSize; i += dotSpace)
                {
                    // Vertical leg down column xEnd, from one dotSpace below yStart to just before
                    // yEnd - dotSize. In the example its centres fall at y 15, 25, 35 and 45.
                    for (var j = xEnd - dotSize; j <= xEnd + dotSize; j++)
                    {
                        for (var k = -dotSize; k <= dotSize; k++)
                        {
                            var deltaX = j - xEnd;
                            if (k * k + deltaX * deltaX > r2)
                            {
                                continue;
                            }
                            // Here i is the row and j the column, so the index swaps roles
                            // compared with the horizontal leg.
                            int pixelIndex = (i + k) * baseData.Stride + j * size / 8;
                            data[pixelIndex] = color.B;
                            data[pixelIndex + 1] = color.G;
                            data[pixelIndex + 2] = color.R;
                            data[pixelIndex + 3] = color.A;
                        }
                    }
                }
            }
            else // vertical first
            {
                // start at startAnchor, vertical first
                for (var i = yStart + startAnchorSize + dotSpace; i < yEnd - dotSize; i += dotSpace)
                {
                    // Vertical-first mirror: this leg runs down column xStart, starting one
                    // dotSpace past the start anchor, and the horizontal leg then runs along row
                    // yEnd.
                    for (var j = xStart - dotSize; j <= xStart + dotSize; j++)
                    {
                        for (var k = -dotSize; k <= dotSize; k++)
                        {
                            var deltaX = j - xStart;
                            if (k * k + deltaX * deltaX > r2)
                            {
                                continue;
                            }
                            int pixelIndex = (i + k) * baseData.Stride + j * size / 8;
                            data[pixelIndex] = color.B;
                            data[pixelIndex + 1] = color.G;
                            data[pixelIndex + 2] = color.R;
                            data[pixelIndex + 3] = color.A;
                        }
                    }
                }
                // draw horizontal part
                // start at y of end anchor
                for (var i = xStart + dotSpace; i < xEnd - dotSize; i += dotSpace)
                {
                    // This horizontal leg starts one dotSpace from xStart without adding
                    // startAnchorSize, because it begins at the corner on row yEnd rather than at
                    // the anchor.
                    for (var j = yEnd - dotSize; j <= yEnd + dotSize; j++)
                    {
                        for (var k = -dotSize; k <= dotSize; k++)
                        {
                            var deltaY = j - yEnd;
                            if (k * k + deltaY * deltaY > r2)
                            {
                                continue;
                            }
                            int pixelIndex = j * baseData.Stride + (i + k) * size / 8;
                            data[pixelIndex] = color.B;
                            data[pixelIndex + 1] = color.G;
                            data[pixelIndex + 2] = color.R;
                            data[pixelIndex + 3] = color.A;
                        }
                    }
                }
            }
            // draw anchors
            r2 = startAnchorSize * startAnchorSize;
            // Anchors are drawn last, so they cover any dots that overlap them; r2 is reused for
            // the anchor radius.
            if (startAnchorSize > 0)
            {
                for (var j = xStart - startAnchorSize; j <= xStart + startAnchorSize; j++)
                {
                    for (var k = yStart - startAnchorSize; k <= yStart + startAnchorSize; k++)
                    {
                        var deltaX = j - xStart;
                        var deltaY = k - yStart;
                        if (deltaX * deltaX + deltaY * deltaY > r2)
                        {
                            continue;
                        }
                        int pixelIndex = k * baseData.Stride + j * size / 8;
                        data[pixelIndex] = color.B;
                        data[pixelIndex + 1] = color.G;
                        data[pixelIndex + 2] = color.R;
                        data[pixelIndex + 3] = color.A;
                    }
                }
            }
            r2 = endAnchorSize * endAnchorSize;
            // The end anchor is centred on the local end point (xEnd, yEnd), where the second leg
            // ends in either mode.
            if (endAnchorSize > 0)
            {
                for (var j = xEnd - endAnchorSize; j <= xEnd + endAnchorSize; j++)
                {
                    for (var k = yEnd - endAnchorSize; k <= yEnd + endAnchorSize; k++)
                    {
                        var deltaX = j - xEnd;
                        var deltaY = k - yEnd;
                        if (deltaX * deltaX + deltaY * deltaY > r2)
                        {
                            continue;
                        }
                        int pixelIndex = k * baseData.Stride + j * size / 8;
                        data[pixelIndex] = color.B;
                        data[pixelIndex + 1] = color.G;
                        data[pixelIndex + 2] = color.R;
                        data[pixelIndex + 3] = color.A;
                    }
                }
            }
            Marshal.Copy(data, 0, baseData.Scan0, data.Length);
            baseImage.UnlockBits(baseData);
        }

        /// <summary>
        /// Returns the colour at position t of a multi-stop gradient over 0..length. Without points
        /// it blends colors[0] to colors[1] across the whole length. With points, colors must have
        /// exactly two more entries than points, or Color.Transparent is returned; the stops sit at
        /// 0, at each point, and at length. Example: colors red, yellow, green with points [50] and
        /// length 100. t 25 gives halfway between red and yellow, and t 75 gives halfway between
        /// yellow and green.
        /// </summary>
        public static Color GetGradientColor(int t, int length, Color[] colors, int[] points)
        {
            // choose color bounds based on current timestep
            int fromIndex = 0;
            int fromPoint = 0;
            int toPoint = 0;
            if (points == null || points.Length == 0)
            {
                toPoint = length;
            }
            else
            {
                if (points.Length != colors.Length - 2)
                {
                    return Color.Transparent;
                }
                if (t < points[0])
                {
                    toPoint = points[0];
                }
                else if (t > points[points.Length - 1])
                {
                    // Past the last point, the final pair of colours is used, spread from the last
                    // point to length.
                    fromIndex = colors.Length - 2;
                    fromPoint = points[points.Length - 1];
                    toPoint = length;
                }
                else
                {
                    // Points are expected in ascending order. The loop has no break, so a t equal
                    // to a shared point takes the later segment. With points [30, 70] and t 50, i
                    // 0 matches, giving colors[1] to colors[2] and ratio (50 - 30) / 40 = 0.5.
                    for (int i = 0; i < points.Length - 1; i++)
                    {
                        if (t >= points[i] && t <= points[i + 1])
                        {
                            fromPoint = points[i];
                            toPoint = points[i + 1];
                            fromIndex = i + 1;
                        }
                    }
                }
            }

            // ratio runs from 0 at fromPoint to 1 at toPoint. Each channel is a linear mix
            // truncated to int, and Color.FromArgb with three arguments makes the result fully
            // opaque.
            float ratio = (float)(t - fromPoint) / (toPoint - fromPoint);
            var from = colors[fromIndex];
            var to = colors[fromIndex + 1];
            int gR = (int)(ratio * to.R + (1 - ratio) * from.R);
            int gG = (int)(ratio * to.G + (1 - ratio) * from.G);
            int gB = (int)(ratio * to.B + (1 - ratio) * from.B);

            return Color.FromArgb(gR, gG, gB);
        }

        /// <summary>
        /// Computes one gradient colour per column and writes every pixel of a new bitmap with
        /// SetPixel: the column colour where shapeFunc accepts the pixel, Color.Transparent
        /// elsewhere. Unlike GetShapeImage it does not lock bits, and it sets every pixel
        /// explicitly, including the transparent ones.
        /// </summary>
        public static Bitmap GetHorizontalGradientImage(int width, int height, Func<int, int, bool> shapeFunc, Color[] colors, int[] gradientPoints)
        {
            var image = new Bitmap(width, height);
            for (int i = 0; i < width; i++)
            {
                Color c = GetGradientColor(i, width, colors, gradientPoints);
                for (int j = 0; j < height; j++)
                {
                    if (shapeFunc(i, j))
                    {
                        image.SetPixel(i, j, c);
                    }
                    else
                    {
                        image.SetPixel(i, j, Color.Transparent);
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Builds a square bitmap of side 2 × outerRadius and colours each pixel strictly between
        /// innerRadius and outerRadius by the angle it makes with the centre. SortedDictionary
        /// keeps keys ascending, so a pixel takes the colour of the largest threshold key below its
        /// angle; each key starts a segment that lasts until the next key. Pixels exactly on either
        /// radius, in the hole and in the corners are not written.
        /// </summary>
        public static Bitmap GetSegmentedRingImage(int outerRadius, int innerRadius, SortedDictionary<double, Color> colorThresholds, double angleOffset = 0.0, bool reverse = false)
        // segments in clockwise order, expects threshold keys (angles) between 0 and 2*pi in radians
        // default start (0 angle) is along positive x-axis (unless angleOffset is nonzero)
        // if reverse, segments will be drawn counter-clockwise instead and given another counter-clockwise offset
        {
            var width = 2 * outerRadius;
            var image = new Bitmap(width, width);
            BitmapData baseData = image.LockBits(new Rectangle(0, 0, width, width), ImageLockMode.ReadWrite, image.PixelFormat);
            int size = Image.GetPixelFormatSize(image.PixelFormat);
            int by = baseData.Stride * baseData.Height;
            byte[] data = new byte[by];
            Marshal.Copy(baseData.Scan0, data, 0, data.Length);
            int outerR2 = outerRadius * outerRadius;
            int innerR2 = innerRadius * innerRadius;
            double twoPi = 2 * Math.PI;
            for (var i = 0; i < width; i++)
            {
                var deltaX = i - outerRadius;
                var deltaX2 = deltaX * deltaX;
                for (var j = 0; j < width; j++)
                {
                    var deltaY = j - outerRadius;
                    var deltaY2 = deltaY * deltaY;
                    if (deltaX2 + deltaY2 < outerR2 && deltaX2 + deltaY2 > innerR2)
                    {
                        // pull corresponding color
                        double angle = Math.Atan2(deltaY, deltaX); // downward deltaY is positive y in non-inverted case
                        // With image rows growing downward, Atan2 gives angles that grow from the
                        // positive x-axis toward the bottom of the image. The default branch
                        // negates the angle, so it grows toward the top instead. reverse keeps the
                        // downward direction and adds angleOffset rather than subtracting it.
                        if (reverse)
                        {
                            angle += angleOffset;
                        }
                        else
                        {
                            angle *= -1;
                            angle -= angleOffset;
                        }

                        // A single wrap brings the angle into 0..2π. Atan2 returns values between
                        // -π and π, so an angleOffset between -π and π keeps the raw angle within
                        // one turn of zero, which one wrap covers.
                        if (angle > twoPi)
                        {
                            angle -= twoPi;
                        }
                        else if (angle < 0)
                        {
                            angle += twoPi;
                        }
                        // pull color from section that this angle is in
                        var thresh = colorThresholds.Keys.LastOrDefault(t => t < angle);
                        Color color = colorThresholds[thresh];

                        int pixelIndex = j * baseData.Stride + i * size / 8;
                        var r = color.R;
                        var g = color.G;
                        var b = color.B;
                        var a = color.A;
                        data[pixelIndex] = (byte)b;
                        data[pixelIndex + 1] = (byte)g;
                        data[pixelIndex + 2] = (byte)r;
                        data[pixelIndex + 3] = (byte)a;
                    }
                }
            }
            Marshal.Copy(data, 0, baseData.Scan0, data.Length);
            image.UnlockBits(baseData);
            return image;
        }

        /// <summary>
        /// Change color of solid-colored image (watermarks, dotted lines, gauges)
        /// </summary>
        /// <param name="image"></param>
        /// <param name="color"></param>
        public static void SetSingleColorImageColor(Bitmap image, Color color)
        {
            // Every pixel with non-zero alpha gets the new RGB while its alpha byte is kept. Soft
            // anti-aliased edges therefore keep their transparency, and fully transparent pixels
            // stay as they were. The image must store four bytes per pixel with alpha at offset 3.
            var imageRect = new Rectangle(0, 0, image.Width, image.Height);
            BitmapData outb = image.LockBits(imageRect, ImageLockMode.ReadWrite, image.PixelFormat);
            int size = Image.GetPixelFormatSize(image.PixelFormat);
            int by = outb.Stride * outb.Height;
            byte[] outdata = new byte[by];
            Marshal.Copy(outb.Scan0, outdata, 0, outdata.Length);
            for (int i = 0; i < imageRect.Width; i++)
            {
                for (int j = 0; j < imageRect.Height; j++)
                {
                    int pixelIndex = j * outb.Stride + i * size / 8;
                    var a = outdata[pixelIndex + 3];
                    if (a > 0)
                    {
                        outdata[pixelIndex] = color.B;
                        outdata[pixelIndex + 1] = color.G;
                        outdata[pixelIndex + 2] = color.R;
                    }
                }
            }
            Marshal.Copy(outdata, 0, outb.Scan0, outdata.Length);
            image.UnlockBits(outb);
        }

        // ------------  Text Box graphics utilities  ---------

        /// <summary>
        /// Depends on OfficeWordAPIUtil
        /// </summary>
        /// <param name="pxHeight"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Independentsoft.Office.Word.Paragraph GetHeightScaledFloatingImagePara(int pxHeight, Image img, bool centered = false, bool showInFront = false)
        {
            // Keeps the image's aspect ratio at the requested height and truncates the width: a
            // 400 by 200 image at pxHeight 50 gives width 100.
            float ratio = (float)img.Width / (float)img.Height;
            int newWidth = (int)(ratio * pxHeight);
            return InfographicUtil.GetFloatingImagePara(newWidth, pxHeight, img, centered, showInFront);
        }

        /// <summary>
        /// Depends on OfficeWordAPIUtil
        /// </summary>
        /// <param name="pxWidth"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Independentsoft.Office.Word.Paragraph GetWidthScaledFloatingImagePara(int pxWidth, Image img, bool centered = false, bool showInFront = false)
        {
            // Width-driven counterpart: a 400 by 200 image at pxWidth 100 gets height 50.
            float ratio = (float)img.Height / (float)img.Width;
            int newHeight = (int)(ratio * pxWidth);
            return InfographicUtil.GetFloatingImagePara(pxWidth, newHeight, img, centered, showInFront);
        }

        /// <summary>
        /// Returns a paragraph containing a floating image. centered True works well for text box background images. showInFront used for overlay images
        /// </summary>
        /// <param name="pxWidth"></param>
        /// <param name="pxHeight"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Independentsoft.Office.Word.Paragraph GetFloatingImagePara(int pxWidth, int pxHeight, Image img, bool centered = false, bool showInFront = false,
            bool fitContainHeight = false, bool shrinkToFit = false)
        {
            // fitContainHeight keeps the height and takes the width from the image's proportions;
            // shrinkToFit then scales the image down so it is no wider than pxWidth.
            int boxWidth = pxWidth;
            // The integer arithmetic multiplies before dividing to keep precision. Example:
            // pxWidth 100, pxHeight 60, a 400 by 200 image and both flags set. The width becomes
            // 60 × 400 / 200 = 120, which exceeds 100, so the height shrinks to 60 × 100 / 120 =
            // 50 and the width returns to 100. shrinkToFit alone changes nothing, because pxWidth
            // still equals boxWidth.
            if (fitContainHeight) pxWidth = pxHeight * img.Width / img.Height;
            if (shrinkToFit && pxWidth > boxWidth)
            {
                pxHeight = pxHeight * boxWidth / pxWidth;
                pxWidth = boxWidth;
            }
            // OfficeWordAPIUtil.ImageToByte turns the image into bytes, which go to the byte-array
            // overload that builds the floating picture.
            var bytes = OfficeWordAPIUtil.ImageToByte(img);
            Independentsoft.Office.Word.Paragraph para = InfographicUtil.GetFloatingImagePara(pxWidth, pxHeight, bytes, centered, showInFront);
            return para;
        }

        public static Independentsoft.Office.Word.Paragraph GetFloatingImagePara(int pxWidth, int pxHeight, byte[] imageBytes, bool centered = false, bool showInFront = false)
        {
            // Wraps the picture from Graphics.GetPictureFloatingBackground in a Run and a
            // Paragraph; centered and showInFront are passed straight through.
            var drw = Graphics.GetPictureFloatingBackground(imageBytes, pxWidth, pxHeight, 0, centered, showInFront);
            var run = new Independentsoft.Office.Word.Run();
            run.Add(drw);
            var para = new Independentsoft.Office.Word.Paragraph();
            para.Add(run);
            return para;
        }

        public static Independentsoft.Office.Word.Paragraph GetWidthScaledImagePara(int pxWidth, Image img)
        {
            // Inline, not floating, counterpart of GetWidthScaledFloatingImagePara; the height is
            // truncated from the aspect ratio.
            float ratio = (float)img.Height / (float)img.Width;
            int newHeight = (int)(ratio * pxWidth);
            return InfographicUtil.GetImagePara(pxWidth, newHeight, img);
        }

        public static Independentsoft.Office.Word.Paragraph GetHeightScaledImagePara(int heightPx, Image image)
        {
            // Inline counterpart of GetHeightScaledFloatingImagePara: a 300 by 150 image at
            // heightPx 40 gives width 80.
            float ratio = (float)image.Width / (float)image.Height;
            int newWidth = (int)(ratio * heightPx);
            return InfographicUtil.GetImagePara(newWidth, heightPx, image);
        }

        public static Independentsoft.Office.Word.Paragraph GetImagePara(int width, int height, Image image)
        {
            // Converts the image with OfficeWordAPIUtil.ImageToByte and defers to the byte-array
            // overload.
            var bytes = OfficeWordAPIUtil.ImageToByte(image);
            Independentsoft.Office.Word.Paragraph para = InfographicUtil.GetImagePara(width, height, bytes);
            return para;
        }

        public static Independentsoft.Office.Word.Paragraph GetImagePara(int pxWidth, int pxHeight, byte[] imageBytes)
        {
            var para = new Independentsoft.Office.Word.Paragraph();
            // Null or empty bytes give an empty paragraph instead of a picture, so a missing image
            // still leaves a paragraph in the layout.
            if (imageBytes != null && imageBytes.Length > 0)
            {
                var drw = Graphics.GetPicture(imageBytes, pxWidth, pxHeight);
                var run = new Independentsoft.Office.Word.Run();
                run.Add(drw);
                para.Add(run);
            }
            return para;
        }

        /// <summary>
        /// Will be the stock NA meter or the unique CAR meter (3)
        /// </summary>
        /// <param name="riskScore"></param>
        /// <param name="meterStyle"></param>
        /// <returns></returns>
        public static Bitmap GetRiskMeterImage(int riskScore, int meterStyle = 1)
        {
            Bitmap meterBase;
            Bitmap meterArrow;
            int arrowAnchorX;
            int arrowAnchorY;
            int baseAnchorX;
            int baseAnchorY;
            double angleOffset = 0.0;
            // GetRiskMeterParams picks the base and arrow bitmaps and their anchor points.
            // angleOffset starts at 0.0, and only style 3 replaces it.
            GetRiskMeterParams(meterStyle, out meterBase, out meterArrow, out baseAnchorX, out baseAnchorY, out arrowAnchorX, out arrowAnchorY, ref angleOffset);

            // The score maps linearly onto a half turn: 0 gives angleOffset, 100 gives angleOffset
            // + π, and 50 sits a quarter turn in. Scores outside 0..100 are not clamped and keep
            // rotating past the ends.
            double theta = (riskScore * Math.PI / 100.0) + angleOffset;
            var sinTheta = Math.Sin(theta);
            var cosTheta = Math.Cos(theta);
            double scaling = 0.9;
            // Each non-transparent arrow pixel is moved onto the base. Its offset from the arrow
            // anchor is taken as anchor minus pixel, rotated by theta, scaled by 0.9 and added to
            // the base anchor. With theta 0, a pixel 100 columns left of the arrow anchor lands 90
            // columns right of the base anchor. Pixels that land on or beyond any edge of the
            // base, including row or column 0, are dropped. The base bitmap is drawn on directly
            // and returned.
            for (int i = 0; i < meterArrow.Width; i++)
            {
                for (int j = 0; j < meterArrow.Height; j++)
                {
                    var pixel = meterArrow.GetPixel(i, j);
                    if (pixel.A == 0)
                    {
                        continue;
                    }
                    var nIPrimeX = arrowAnchorX - i;
                    var nIPrimeY = arrowAnchorY - j;
                    var nI = (int)((nIPrimeX * cosTheta - nIPrimeY * sinTheta) * scaling) + baseAnchorX;
                    var nJ = (int)((nIPrimeX * sinTheta + nIPrimeY * cosTheta) * scaling) + baseAnchorY;
                    if (nJ <= 0 || nJ >= meterBase.Height || nI <= 0 || nI >= meterBase.Width)
                    {
                        continue;
                    }
                    else
                    {
                        meterBase.SetPixel(nI, nJ, pixel);
                    }
                }
            }
            return meterBase;
        }

        /// <summary>
        /// Styles 3 and 2 have their own bitmaps and anchors; every other value, 1 included, falls
        /// through to the default meter. Each branch sets every out parameter. angleOffset is ref
        /// and is changed only for style 3, so the other styles keep whatever the caller passed in.
        /// </summary>
        private static void GetRiskMeterParams(int meterStyle, out Bitmap meterBase, out Bitmap meterArrow, out int baseAnchorX, out int baseAnchorY, out int arrowAnchorX, out int arrowAnchorY, ref double angleOffset)
        {
            if (meterStyle == 3)
            {
                meterBase = TELBEVANResources.riskmeter_gauge;
                meterArrow = TELBEVANResources.riskmeter_pointer;
                arrowAnchorX = 20;
                arrowAnchorY = 80;
                baseAnchorX = 280;
                baseAnchorY = 260;
                angleOffset = 0.670857;
            }
            else if (meterStyle == 2)
            {
                meterBase = NetworkAssessment.Properties.Resources.infographics_riskmeter2_base;
                meterArrow = NetworkAssessment.Properties.Resources.infographics_riskmeter2_arrow;
                arrowAnchorX = -40;
                arrowAnchorY = 26;
                baseAnchorX = 281;
                baseAnchorY = 270;
            }
            else
            {
                meterBase = NetworkAssessment.Properties.Resources.infographics_riskmeter_base;
                meterArrow = NetworkAssessment.Properties.Resources.infographics_riskmeter_arrow;
                arrowAnchorX = 591;
                arrowAnchorY = 77;
                baseAnchorX = 1010;
                baseAnchorY = 942;
            }
        }

        public static Independentsoft.Office.Word.Tables.Cell GetPlainShadedCell(Color color)
        {
            // Returns an empty cell shaded with color. The Clear pattern draws no hatch, so the
            // background colour shows as a solid fill.
            var shadedCell = new Independentsoft.Office.Word.Tables.Cell();
            shadedCell.Shading = new Independentsoft.Office.Word.Shading { BackgroundColor = new Independentsoft.Office.Word.Color(color), Pattern = ShadingPattern.Clear };
            return shadedCell;
        }

        // Make a list with a header, a table with header columns, and a paragraph indicating the rest
        // if maxRows == rows, don't display the more expander
        public static Independentsoft.Office.Word.Tables.Cell GetShadedInfoListCell(string font, Color background, Color textColor, string label, int maxRows, Func<int, string> moreTextFormatter, List<string>[] data, string[] headers = null)
        {
            // Builds a shaded cell that holds a centred label, two blank paragraphs, then a table
            // with one column per list in data and one row per item, capped at maxRows rows. When
            // some list is longer than the rows shown, a final row spanning all columns holds
            // moreTextFormatter(hidden count). The text colour also colours every cell border.
            var shadedCell = InfographicUtil.GetPlainShadedCell(background);
            // no margins on the cell
            shadedCell.RightMarginException = new Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = 0 };
            shadedCell.BottomMarginException = new Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = 0 };
            var whiteText = new Independentsoft.Office.Word.Color(textColor);
            var cellTextColor = new RunContentColor() { Color = whiteText };

            var header = OfficeWordAPIUtil.CreateParagraph(label, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "", 28);
            OfficeWordAPIUtil.ChangeParagraphFont(header, font);
            OfficeWordAPIUtil.ChangeParagraphTextColor(header, cellTextColor);
            shadedCell.Add(header);

            shadedCell.Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            shadedCell.Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

            // construct table containing data
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table();
            // Dxa is twentieths of a point, so the 120 margins are 6 pt and the top margin of 12
            // is 0.6 pt. The table spans the full cell width.
            table.Width = new Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percentage, Value = 100 };
            table.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 120);
            table.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 120);
            table.CellTopMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 12);
            table.CellBottomMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 120);
            // These three borders are shared by every filled cell. Empty padding cells get none,
            // so missing entries show no grid lines.
            var cellVerticalBorder = new BottomBorder() { Style = StandardBorderStyle.Single, Color = whiteText };
            var cellHorizontalBorder = new TopBorder() { Style = StandardBorderStyle.Single, Color = whiteText };
            var cellLeftBorder = new LeftBorder() { Style = StandardBorderStyle.Single, Color = whiteText };


            // The header row has one cell per data column. Header strings past data.Length are
            // ignored, and columns beyond headers.Length get an empty cell without borders.
            if (headers != null)
            {
                var hrow = new Row();
                for (int cindex = 0; cindex < data.Length; cindex++)
                {
                    var hcell = new Independentsoft.Office.Word.Tables.Cell();
                    if (cindex < headers.Length)
                    {
                        var headerPara = OfficeWordAPIUtil.CreateParagraph(headers[cindex], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "", 16);
                        OfficeWordAPIUtil.ChangeParagraphFont(headerPara, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(headerPara, cellTextColor);
                        hcell.Add(headerPara);
                        hcell.BottomBorder = cellVerticalBorder;
                        hcell.TopBorder = cellHorizontalBorder;
                        hcell.LeftBorder = cellLeftBorder;
                    }
                    hrow.Add(hcell);
                }
                table.Add(hrow);
            }

            // col per list, row per item in list
            int maxCounted = 0;
            int maxLongest = 0;

            // Exactly maxRows rows are added, even after every list is exhausted, so a short
            // dataset leaves empty trailing rows. maxLongest counts rows that hold at least one
            // value, and maxCounted tracks the longest list.
            for (int i = 0; i < maxRows; i++)
            {
                var doPrint = false;
                var r = new Row();
                for (int cindex = 0; cindex < data.Length; cindex++)
                {
                    var tcell = new Independentsoft.Office.Word.Tables.Cell();
                    if (i < data[cindex].Count)
                    {
                        doPrint = true;
                        Independentsoft.Office.Word.Paragraph tp = OfficeWordAPIUtil.CreateParagraph(data[cindex][i], Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "", 16);
                        OfficeWordAPIUtil.ChangeParagraphFont(tp, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(tp, cellTextColor);
                        tcell.Add(tp);
                        tcell.BottomBorder = cellVerticalBorder;
                        tcell.TopBorder = cellHorizontalBorder;
                        tcell.LeftBorder = cellLeftBorder;
                    }
                    r.Add(tcell);

                    // keep track of max counted: not counted items are capped at the max printed rows
                    if (data[cindex].Count > maxCounted)
                    {
                        maxCounted = data[cindex].Count;
                    }
                }
                table.Add(r);
                if (doPrint)
                {
                    maxLongest++;
                }
            }

            // Example: lists of 7 and 3 items with maxRows 5. Five rows are shown, maxLongest is 5
            // and maxCounted is 7, so diff 2 adds the summary row. With maxRows 10, the last three
            // rows are empty, maxLongest is 7 and no summary appears. A maxRows of 0 never updates
            // maxCounted, so no summary is added then either.
            var diff = Math.Max(0, maxCounted - maxLongest);
            if (diff > 0)
            {
                var pcell = new Independentsoft.Office.Word.Tables.Cell();
                // A null moreTextFormatter passes null text to CreateParagraph; the row is still
                // added with its borders.
                var p = OfficeWordAPIUtil.CreateParagraph(moreTextFormatter != null ? moreTextFormatter(diff) : null, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "", 16);
                OfficeWordAPIUtil.ChangeParagraphFont(p, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(p, cellTextColor);
                pcell.Add(p);
                // take up all spaces
                pcell.GridSpan = data.Length;
                pcell.BottomBorder = cellVerticalBorder;
                pcell.TopBorder = cellHorizontalBorder;
                pcell.LeftBorder = cellLeftBorder;

                var prow = new Row();
                prow.Add(pcell);
                table.Add(prow);
            }

            shadedCell.Add(table);
            return shadedCell;
        }

        public static Table GetBasicMarginTable(int cellMargins, Color? borderColor=null)
        {
            // Returns an empty full-width table whose four cell margins all equal cellMargins in
            // Dxa. With a borderColor, all outer and inside borders are single lines in that
            // colour; without one, no borders are set here.
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table();
            table.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, cellMargins);
            table.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, cellMargins);
            table.CellTopMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, cellMargins);
            table.CellBottomMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, cellMargins);
            // take entire space
            table.Width = new Width { Type = TableWidthUnit.Percentage, Value = 100 };
            if (borderColor != null)
            {
                var color = new Independentsoft.Office.Word.Color((Color)borderColor);
                table.TopBorder = new TopBorder() { Color = color, Style = StandardBorderStyle.Single };
                table.BottomBorder = new BottomBorder() { Color = color, Style = StandardBorderStyle.Single };
                table.LeftBorder = new LeftBorder() { Color = color, Style = StandardBorderStyle.Single };
                table.RightBorder = new RightBorder() { Color = color, Style = StandardBorderStyle.Single };
                table.HorizontalInsideBorder = new HorizontalInsideBorder() { Color = color, Style = StandardBorderStyle.Single };
                table.VerticalInsideBorder = new VerticalInsideBorder() { Color = color, Style = StandardBorderStyle.Single };
            }
            return table;
        }


        public static Independentsoft.Office.Word.Paragraph GetPara(string text, int fontSize, string font, Color color, Independentsoft.Office.Word.HorizontalAlignmentType alignment = HorizontalAlignmentType.Center, bool bold = false, bool italic = false, bool underline = false)
        {
            // Creates the paragraph with OfficeWordAPIUtil.CreateParagraph using the given
            // alignment, styles and size, then sets its font and applies color as the run colour.
            var p = OfficeWordAPIUtil.CreateParagraph(text, alignment, bold, italic, underline, "", fontSize);
            OfficeWordAPIUtil.ChangeParagraphFont(p, font);
            OfficeWordAPIUtil.ChangeParagraphTextColor(p, new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(color)));
            return p;
        }

        /// <summary>
        /// look for high PI count
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetHighestRiskNA(List<Issue.NetworkIssueType> issues, Issue.ReportParameterCollection reportParameterCollection, AssessmentData data, string[] savedServices)
        {
            // Returns the highest Score among the issue types for which Issue.HasIssue reports
            // true. It returns 0 when the list is empty, no type applies, or no score exceeds 0. A
            // fresh detail is made per type and passed by ref, and its Score is read only after a
            // true result.
            int detectedRisk = 0;
            foreach (Issue.NetworkIssueType issueType in issues)
            {
                var networkIssueDetail = new NetworkIssueDetail { IssueType = issueType };
                if (Issue.HasIssue(ref networkIssueDetail, data, null, savedServices, reportParameterCollection, null, false))
                {
                    if (networkIssueDetail.Score > detectedRisk)
                    {
                        detectedRisk = networkIssueDetail.Score;
                    }
                }
            }
            return detectedRisk;
        }

        /// <summary>
        /// look for high PI count
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetHighestRiskSA(List<Issue.SecurityIssueType> issues, Issue.ReportParameterCollection reportParameterCollection,
            SecurityAssessment data, OpenVasBuilder openVasBuilder = null, List<OpenVas7Scan> internalScans = null, List<WifiScan> wifiScans = null)
        {
            // Security-assessment counterpart. The optional builder and scan lists default to null
            // and go straight to Issue.HasIssue.
            int detectedRisk = 0;
            foreach (Issue.SecurityIssueType issueType in issues)
            {
                var securityIssueDetail = new SecurityIssueDetail { IssueType = issueType };
                if (Issue.HasIssue(ref securityIssueDetail, data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, null, false, null, null))
                {
                    if (securityIssueDetail.Score > detectedRisk)
                    {
                        detectedRisk = securityIssueDetail.Score;
                    }
                }
            }
            return detectedRisk;
        }


        public static Table GetFixedSizeBlock(int width, int height, IEnumerable<Independentsoft.Office.Word.IBlockContent> contents, int margins = 0, Color? borderColor=null)
        {
            // Makes a one-cell table of fixed size. The width, in Dxa, replaces the 100% width set
            // by GetBasicMarginTable, and the row height rule is Exact, so the row does not grow
            // with its content. Each item is cast to IBlockElement, and an item that is not one
            // throws InvalidCastException.
            var table = InfographicUtil.GetBasicMarginTable(margins, borderColor);
            table.Width = new Width { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = width };
            var row = new Row();
            row.Height = new RowHeight { HeightRule = Independentsoft.Office.Word.HeightRule.Exact, Value = height };
            table.Add(row);
            var cell = new Independentsoft.Office.Word.Tables.Cell();
            row.Add(cell);
            foreach (var content in contents)
            {
                cell.Add((Independentsoft.Office.Word.IBlockElement)content);
            }
            return table;
        }


        /// <summary>
        /// Finds the largest font size, starting at maxFontSize, at which the text measured at
        /// areaWidth is no taller than areaHeight. Each try shrinks the size by 10%, truncated, so
        /// from 20 the tries go 20, 18, 16, 14, 12, 10, 9, 8 and on down. If nothing fits, the loop
        /// ends at 0 and the paragraph is built with size 0.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph GetParagraphFit(int areaWidth, int areaHeight, string text, int maxFontSize, string font, Color color, Independentsoft.Office.Word.HorizontalAlignmentType alignment = HorizontalAlignmentType.Center,
            bool bold = false, bool italic = false, bool underline = false)
        {
            var desiredPnts = maxFontSize;
            bool isOversized = true;
            while (isOversized && desiredPnts > 0)
            {
                // A new TextMeasurer is built for each size and disposed by the using block before
                // the next try.
                using (var measure = new TextMeasurer(font, desiredPnts, bold, italic))
                {
                    // areaHeight must be in the same unit that MeasureTextPtHeight returns.
                    isOversized = measure.MeasureTextPtHeight(text, areaWidth) > areaHeight;
                }
                if (isOversized)
                {
                    desiredPnts = (int)(desiredPnts * .9f);
                }
            }

            return GetPara(text, desiredPnts, font, color, alignment, bold, italic, underline);
        }
    }
}
