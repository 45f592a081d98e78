/*
 * Produces the visual pieces of generated reports: 3D pie chart anchors for spreadsheets, Word
 * drawing objects that wrap image bytes either inline or floating, and GDI+ bitmaps for progress
 * bars, segmented bars, date line charts, rounded rectangles and a gradient spacer. The pie chart
 * path runs from the AddPieChart3D overloads through CreatePieChartSerie and
 * CreateChartSpaceAnchor to CreateAnchor, which returns the finished TwoCellAnchor. Every picture
 * builder reads and advances the shared static nextId under thisLock, so each call gets its own
 * image name and IDs. The bar bitmaps build their shapes with CreateRoundedRectanglePath and cut
 * separators by painting transparent rectangles in SourceCopy mode. DateValueChart and
 * DateValueChartMonthly run the same steps in order: validate inputs, compute the Y scale, clear
 * the canvas, draw the grid, draw the date labels, then draw the series.
 */
using Independentsoft.Office.Charts;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Word.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Unit = Independentsoft.Office.Unit;
using UnitType = Independentsoft.Office.UnitType;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds only static members; the one piece of mutable state is the picture ID counter, shared
    /// across all threads and callers.
    /// </summary>
    public class Graphics
    {
        /// <summary>
        /// Screen pixel density used by InchesToPx.
        /// </summary>
        public const int PX_PER_INCH = 96;
        /// <summary>
        /// Factor by which CreateSeverityBars enlarges its bitmaps; drawing still uses logical
        /// units because the Graphics is scaled by this same factor.
        /// </summary>
        public const int SCALE_MULTIPLIER = 5;

        /// <summary>
        /// Next number used in picture file names, IDs and names; it starts at 100 and only the
        /// picture builders change it, each adding one per picture.
        /// </summary>
        private static int nextId = 100;
        /// <summary>
        /// Guards nextId so that reading it, using it and adding one form a single step, even when
        /// several pictures are built at the same time.
        /// </summary>
        private static object thisLock = new object();

        /// <summary>
        /// The cast truncates toward zero: 1.5 inches gives 144 px, and 1.01 inches gives 96.96,
        /// which becomes 96.
        /// </summary>
        public static int InchesToPx(float inches)
        {
            return (int)(inches * PX_PER_INCH);
        }

        /// <summary>
        /// Builds a single pie series with the title as its series name, items as category labels
        /// and values as slice sizes, pairing each item with the value at the same index. values
        /// must hold at least items.Length entries, or indexing it throws; extra values are
        /// ignored.
        /// </summary>
        public static Independentsoft.Office.Charts.PieChartSerie CreatePieChartSerie(
            string title,
            string[] items,
            double[] values)
        {
            Independentsoft.Office.Charts.PieChartSerie serie = new Independentsoft.Office.Charts.PieChartSerie();

            // Index and order 0, since the charts built here each hold exactly one series.
            serie.Index = 0;
            serie.Order = 0;

            serie.SeriesText = new Independentsoft.Office.Charts.SeriesText();
            serie.SeriesText.StringReference = new Independentsoft.Office.Charts.StringReference();
            serie.SeriesText.StringReference.StringCache = new Independentsoft.Office.Charts.StringCache();
            // The title is cached as string point 0 of the series text.
            StringPoint stringPoint = new Independentsoft.Office.Charts.StringPoint(0, title);
            serie.SeriesText.StringReference.StringCache.StringPoints.Add(stringPoint);

            serie.CategoryAxis = new Independentsoft.Office.Charts.CategoryAxis();
            serie.CategoryAxis.StringReference = new Independentsoft.Office.Charts.StringReference();
            serie.CategoryAxis.StringReference.StringCache = new Independentsoft.Office.Charts.StringCache();
            // Each category label is stored at the same index as its value below, which is how a
            // slice gets matched to its label.
            for (int i = 0; i < items.Length; i++)
            {
                StringPoint stringPoint2 = new Independentsoft.Office.Charts.StringPoint(i, items[i].ToString());
                serie.CategoryAxis.StringReference.StringCache.StringPoints.Add(stringPoint2);
            }

            serie.Values = new Independentsoft.Office.Charts.Values();
            serie.Values.NumberReference = new Independentsoft.Office.Charts.NumberReference();
            serie.Values.NumberReference.NumberCache = new Independentsoft.Office.Charts.NumberCache();

            // The loop runs over items.Length rather than values.Length, and each double is stored
            // as text using the current culture's number format.
            for (int i = 0; i < items.Length; i++)
            {
                Independentsoft.Office.Charts.NumericPoint numericPoint =
                    new Independentsoft.Office.Charts.NumericPoint(i, values[i].ToString());
                serie.Values.NumberReference.NumberCache.NumericPoints.Add(numericPoint);
            }

            return serie;
        }

        /// <summary>
        /// Wraps a chart space in a spreadsheet drawing anchored between two cells. It also changes
        /// the passed chartSpace, giving it a legend placed at the bottom and setting
        /// PlotVisibleOnly, so callers should not expect chartSpace to be unchanged afterward.
        /// </summary>
        public static TwoCellAnchor CreateAnchor(
            ChartSpace chartSpace,
            int anchorStartCol,
            int anchorStartRow,
            int anchorEndCol,
            int anchorEndRow)
        {
            Legend legend = new Independentsoft.Office.Charts.Legend();
            legend.Position = Independentsoft.Office.Charts.LegendPosition.Bottom;
            legend.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.Legend = legend;
            chartSpace.PlotVisibleOnly = true;

            Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor anchor =
                new Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor();

            // Both corners sit one pixel inside their cells; the chart spans from the start cell
            // to the end cell.
            anchor.Start = new Independentsoft.Office.Spreadsheet.Drawing.StartAnchorPoint();
            anchor.Start.Column = anchorStartCol;
            anchor.Start.ColumnOffset = new Unit(1, UnitType.Pixel);
            anchor.Start.Row = anchorStartRow;
            anchor.Start.RowOffset = new Unit(1, UnitType.Pixel);

            anchor.End = new Independentsoft.Office.Spreadsheet.Drawing.EndAnchorPoint();
            anchor.End.Column = anchorEndCol;
            anchor.End.ColumnOffset = new Unit(1, UnitType.Pixel);
            anchor.End.Row = anchorEndRow;
            anchor.End.RowOffset = new Unit(1, UnitType.Pixel);

            Independentsoft.Office.Spreadsheet.Drawing.GraphicFrame graphicFrame =
                new Independentsoft.Office.Spreadsheet.Drawing.GraphicFrame();
            // The frame ID and name are the same fixed values on every call.
            graphicFrame.ID = "1";
            graphicFrame.Name = "Chart 1";
            graphicFrame.GraphicObject = chartSpace;

            graphicFrame.Transform2D = new Independentsoft.Office.Spreadsheet.Drawing.Transform2D();
            // Extents and offset stay zero because a two-cell anchor takes its size and position
            // from the start and end cells, not from this transform.
            graphicFrame.Transform2D.Extents = new Independentsoft.Office.Drawing.Extents(0, 0);
            graphicFrame.Transform2D.Offset = new Independentsoft.Office.Drawing.Offset(0, 0);

            anchor.Element = graphicFrame;
            // An empty ClientData element is added to the anchor.
            anchor.ClientData = new ClientData();

            return anchor;
        }

        /// <summary>
        /// Puts the pie chart into a new chart space with a default plot area layout and hands it
        /// to CreateAnchor, which adds the legend and the cell anchor.
        /// </summary>
        public static TwoCellAnchor CreateChartSpaceAnchor(
            Pie3DChart pieChart,
            int anchorStartCol,
            int anchorStartRow,
            int anchorEndCol,
            int anchorEndRow)
        {
            Independentsoft.Office.Charts.ChartSpace chartSpace = new Independentsoft.Office.Charts.ChartSpace();
            chartSpace.PlotArea = new Independentsoft.Office.Charts.PlotArea();
            chartSpace.PlotArea.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.PlotArea.Charts.Add(pieChart);

            TwoCellAnchor anchor = CreateAnchor(chartSpace, anchorStartCol, anchorStartRow, anchorEndCol, anchorEndRow);

            return anchor;
        }

        /// <summary>
        /// Main pie chart builder that the other overloads call: it creates a 3D pie chart with one
        /// series from CreatePieChartSerie and anchors it at the given cells.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor AddPieChart3D(
                string title,
                string[] items,
                double[] values,
                int anchorStartCol,
                int anchorStartRow,
                int anchorEndCol,
                int anchorEndRow)
        {
            Independentsoft.Office.Charts.Pie3DChart pieChart = new Independentsoft.Office.Charts.Pie3DChart();
            // VaryColors lets each slice of the single series take its own color rather than one
            // color for the whole series.
            pieChart.VaryColors = true;

            Independentsoft.Office.Charts.PieChartSerie serie = CreatePieChartSerie(title, items, values);
            pieChart.Series.Add(serie);

            TwoCellAnchor anchor = CreateChartSpaceAnchor(pieChart, anchorStartCol, anchorStartRow, anchorEndCol, anchorEndRow);

            return anchor;
        }

        /// <summary>
        /// Uses the default anchor area, from column 0, row 0 to column 12, row 19.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor AddPieChart3D(
            string title,
            string[] items,
            double[] values)
        {
            return AddPieChart3D(title, items, values, 0, 0, 12, 19);
        }

        /// <summary>
        /// Dictionary form with the same default anchor area, from column 0, row 0 to column 12,
        /// row 19.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor AddPieChart3D(
            string title,
            Dictionary<string, int> dictionary)
        {
            return AddPieChart3D(title, dictionary, 0, 0, 12, 19);
        }

        /// <summary>
        /// Turns the dictionary into parallel label and value arrays, converting each int count to
        /// a double, then calls the array overload.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor AddPieChart3D(
            string title,
            Dictionary<string, int> dictionary,
            int anchorStartCol,
            int anchorStartRow,
            int anchorEndCol,
            int anchorEndRow)
        {
            // A Dictionary enumerates Keys and Values in matching order, so the label at index i
            // stays paired with its count at index i.
            List<string> keys = new List<string>(dictionary.Keys);
            List<int> valuesInt = new List<int>(dictionary.Values);

            List<double> values = new List<double>();
            foreach (int i in valuesInt)
                values.Add(i);

            var anchor = AddPieChart3D(title, keys.ToArray(), values.ToArray(), anchorStartCol, anchorStartRow, anchorEndCol, anchorEndRow);

            return anchor;
        }

        /// <summary>
        /// Shortcut for a pixel-sized picture with no outline.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPicture(
            byte[] imageBytes,
            int pixelWidth,
            int pixelHeight)
        {
            return GetPicture(imageBytes, pixelWidth, pixelHeight, null);
        }

        /// <summary>
        /// Converts the pixel sizes to Unit values and passes them to the Unit overload.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPicture(
            byte[] imageBytes,
            int pixelWidth,
            int pixelHeight,
            Independentsoft.Office.Drawing.Outline outline)
        {
            return GetPicture(
                imageBytes,
                new Unit(pixelWidth, UnitType.Pixel),
                new Unit(pixelHeight, UnitType.Pixel),
                outline);
        }

        /// <summary>
        /// Builds an inline Word picture from image bytes. When width is given in millimeters, the
        /// inline size is made 0.5 mm taller than the picture extents, and the picture is shifted
        /// down 0.1 mm with fill insets. For other units the extents and size are the same and the
        /// picture stretches to fill them.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPicture(
            byte[] imageBytes,
            Independentsoft.Office.Unit width,
            Independentsoft.Office.Unit height,
            Independentsoft.Office.Drawing.Outline outline)
        {
            Independentsoft.Office.Word.DrawingObject drawingObject = null;

            // The whole build sits inside the lock so that the file name, the IDs and the
            // increment all use the same nextId value.
            lock (thisLock)
            {
                // The image part is named from nextId with a .png extension, whatever format the
                // bytes are in.
                Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture("ImageNd" + nextId + ".png", imageBytes);

                Independentsoft.Office.Unit widthExtents = width;
                Independentsoft.Office.Unit heightExtents = height;

                Independentsoft.Office.Unit widthSize = width;
                Independentsoft.Office.Unit heightSize = height;

                Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);

                // Only width.Type is checked; height is assumed to use the same unit. For example,
                // 50 mm by 30 mm gives extents of 50×30 and an inline size of 50×30.5.
                if (width.Type == Independentsoft.Office.UnitType.Millimeter)
                {
                    widthSize = new Unit(width.Value, UnitType.Millimeter);
                    heightSize = new Unit(height.Value + 0.5, UnitType.Millimeter);

                    offset = new Independentsoft.Office.Drawing.Offset(new Unit(0, UnitType.Millimeter), new Unit(0.1, UnitType.Millimeter));
                }

                // Extents keep the requested width and height even in the millimeter case; only
                // the inline size and offset change.
                Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(widthExtents, heightExtents);
                picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
                picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);

                picture.ID = nextId.ToString();
                picture.Name = "pic" + nextId;
                // The millimeter case insets the fill rectangle at the top and bottom by 2 on each
                // side, leaving left and right at 0.
                if (width.Type == Independentsoft.Office.UnitType.Millimeter)
                {
                    picture.Stretch = new Independentsoft.Office.Drawing.Stretch()
                    {
                        FillRectangle = new Independentsoft.Office.Drawing.FillRectangle()
                        {
                            BottomOffset = 2,
                            LeftOffset = 0,
                            TopOffset = 2,
                            RightOffset = 0
                        }
                    };
                }
                else
                {
                    picture.Stretch = new Independentsoft.Office.Drawing.Stretch();
                }

                // With a null outline the shape's outline is left as the library's default.
                if (outline != null)
                {
                    picture.ShapeProperties.Outline = outline;
                }

                // An inline drawing flows with the text; its ID, name and description all come
                // from the current nextId.
                Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(picture);
                inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(widthSize, heightSize);
                inline.ID = nextId.ToString();
                inline.Name = "pic" + nextId;
                inline.Description = "pic" + nextId;

                drawingObject = new Independentsoft.Office.Word.DrawingObject(inline);

                // The increment stays inside the lock so the next caller never gets the same
                // number.
                nextId++;
            }

            return drawingObject;
        }

        /// <summary>
        /// Builds a floating picture sized in pixels that does not wrap text. By default it sits
        /// behind the text, at the left page margin or centered on it. offsetpx sets the vertical
        /// offset from the inner margin.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPictureFloatingBackground(
            byte[] imageBytes,
            int width,
            int height,
            int offsetpx = 0,
            bool centered = false,
            bool showInFront = false)
        {
            Independentsoft.Office.Word.DrawingObject drawingObject = null;

            lock (thisLock)
            {
                Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture("ImageNd" + nextId + ".png", imageBytes);
                Independentsoft.Office.Unit widthPoints = new Unit(width, UnitType.Pixel);
                Independentsoft.Office.Unit heightPoints = new Unit(height, UnitType.Pixel);
                Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);
                Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(widthPoints, heightPoints);
                picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
                picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);

                picture.ID = nextId.ToString();
                picture.Name = "pic" + nextId;
                picture.Stretch = new Independentsoft.Office.Drawing.Stretch();

                Independentsoft.Office.Word.Drawing.Anchor anchor = new Independentsoft.Office.Word.Drawing.Anchor(picture);
                anchor.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(widthPoints, heightPoints);

                anchor.ID = nextId.ToString();
                anchor.Name = "pic" + nextId;
                anchor.Description = "pic" + nextId;
                anchor.WrapType = new Independentsoft.Office.Word.Drawing.WrapNone();
                // Simple positioning coordinates are set to 0,0.
                anchor.SimplePositioningCoordinates = new Independentsoft.Office.Word.Drawing.SimplePositioningCoordinates(0, 0);
                // Without centering, the picture's left edge is at offset 0 from the page margin.
                if (!centered)
                {
                    anchor.HorizontalPositioning = new Independentsoft.Office.Word.Drawing.HorizontalPositioning(
                        Independentsoft.Office.Word.Drawing.HorizontalRelativePositioning.PageMargin,
                        0);
                }
                else
                {
                    // center picture
                    anchor.HorizontalPositioning = new Independentsoft.Office.Word.Drawing.HorizontalPositioning(
                        Independentsoft.Office.Word.Drawing.RelativeHorizontalAlignment.Center);
                    // This needs to be added or won't work in PDF
                    anchor.HorizontalPositioning.RelativePositioning = Independentsoft.Office.Word.Drawing.HorizontalRelativePositioning.PageMargin;
                }
                // showInFront false places the picture behind text; true places it in front.
                anchor.DisplayBehindText = showInFront ? false : true;
                anchor.AllowOverlap = true;
                anchor.LayoutInCell = true;
                // Despite its name, offsetpx controls the vertical position, measured in pixels
                // from the inner margin.
                Independentsoft.Office.Unit wvertPosRelative = new Independentsoft.Office.Unit(offsetpx, UnitType.Pixel);
                anchor.VerticalPositioning = new Independentsoft.Office.Word.Drawing.VerticalPositioning(
                    Independentsoft.Office.Word.Drawing.VerticalRelativePositioning.InnerMargin,
                    wvertPosRelative);

                drawingObject = new Independentsoft.Office.Word.DrawingObject(anchor);

                nextId++;
            }

            return drawingObject;
        }

        /// <summary>
        /// Variant of GetPictureFloatingBackground that takes both offsets: offsetpx is horizontal
        /// from the page margin and offsetpy is vertical from the paragraph that holds the picture.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPictureFloatingBackgroundXY(
            byte[] imageBytes,
            int width,
            int height,
            int offsetpx = 0,
            int offsetpy = 0,
            bool centered = false,
            bool showInFront = false)
        {
            Independentsoft.Office.Word.DrawingObject drawingObject = null;

            lock (thisLock)
            {
                Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture("ImageNd" + nextId + ".png", imageBytes);
                Independentsoft.Office.Unit widthPoints = new Unit(width, UnitType.Pixel);
                Independentsoft.Office.Unit heightPoints = new Unit(height, UnitType.Pixel);
                Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);
                Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(widthPoints, heightPoints);
                picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
                picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);

                picture.ID = nextId.ToString();
                picture.Name = "pic" + nextId;
                picture.Stretch = new Independentsoft.Office.Drawing.Stretch();

                Independentsoft.Office.Word.Drawing.Anchor anchor = new Independentsoft.Office.Word.Drawing.Anchor(picture);
                anchor.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(widthPoints, heightPoints);

                anchor.ID = nextId.ToString();
                anchor.Name = "pic" + nextId;
                anchor.Description = "pic" + nextId;
                anchor.WrapType = new Independentsoft.Office.Word.Drawing.WrapNone();
                anchor.SimplePositioningCoordinates = new Independentsoft.Office.Word.Drawing.SimplePositioningCoordinates(0, 0);
                if (!centered)
                {
                    anchor.HorizontalPositioning = new Independentsoft.Office.Word.Drawing.HorizontalPositioning(
                        Independentsoft.Office.Word.Drawing.HorizontalRelativePositioning.PageMargin,
                        0);
                }
                else
                {
                    // center picture
                    anchor.HorizontalPositioning = new Independentsoft.Office.Word.Drawing.HorizontalPositioning(
                        Independentsoft.Office.Word.Drawing.RelativeHorizontalAlignment.Center);
                    // This needs to be added or won't work in PDF
                    anchor.HorizontalPositioning.RelativePositioning = Independentsoft.Office.Word.Drawing.HorizontalRelativePositioning.PageMargin;
                }
                anchor.DisplayBehindText = showInFront ? false : true;
                anchor.AllowOverlap = true;
                anchor.LayoutInCell = true;
                // The horizontal position is set here from offsetpx, measured from the page
                // margin.
                Independentsoft.Office.Unit wHorizPosRelative = new Unit(offsetpx, UnitType.Pixel);
                anchor.HorizontalPositioning = new Independentsoft.Office.Word.Drawing.HorizontalPositioning(
                    Independentsoft.Office.Word.Drawing.HorizontalRelativePositioning.PageMargin,
                    wHorizPosRelative);
                // The vertical offset is measured from the anchoring paragraph, not from a margin
                // as in GetPictureFloatingBackground.
                Independentsoft.Office.Unit wvertPosRelative = new Unit(offsetpy, UnitType.Pixel);
                anchor.VerticalPositioning = new Independentsoft.Office.Word.Drawing.VerticalPositioning(
                    Independentsoft.Office.Word.Drawing.VerticalRelativePositioning.Paragraph,
                    wvertPosRelative);

                drawingObject = new Independentsoft.Office.Word.DrawingObject(anchor);

                nextId++;
            }

            return drawingObject;
        }

        // VulScan Executive Summary Report bar
        public static Bitmap CreateRedGreenBarVulScanExecutiveSummaryReport(int width, int height, float percentage)
        {
            // Draws a pill-shaped bar whose left share, equal to percentage of the width, is red
            // and whose rest is green. A transparent gap 8 px wide separates the two when both are
            // present. percentage is read as 0 to 100; values at or beyond either end give a
            // single fully rounded bar of one color.
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                // Antialiasing and half-pixel offset keep the curved ends smooth.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.Half;

                var fullRect = new RectangleF(0, 0, width, height);

                // Radius for edges → you can tune this value
                int cornerRadius = height / 2;

                // For example, width 200 and percentage 25 give a red part 50 px wide and a green
                // part 150 px wide; with height 20 the corner radius is 10.
                float redWidth = width * (percentage / 100f);

                // Define colors
                Color redColor = ColorTranslator.FromHtml("#F3523E");   // Red 
                Color greenColor = ColorTranslator.FromHtml("#33CC39"); // Green 

                // The end cases draw one path with both ends rounded, so there is no gap and no
                // square join.
                if (percentage <= 0f)
                {
                    // Fully Green
                    var fullPath = CreateRoundedRectanglePath(new RectangleF(0, 0, width, height), cornerRadius, true, true);
                    using (Brush brush = new SolidBrush(greenColor))
                        g.FillPath(brush, fullPath);
                }
                else if (percentage >= 100f)
                {
                    // Fully Red
                    var fullPath = CreateRoundedRectanglePath(new RectangleF(0, 0, width, height), cornerRadius, true, true);
                    using (Brush brush = new SolidBrush(redColor))
                        g.FillPath(brush, fullPath);
                }
                else
                {
                    // Left round corners path
                    var leftPath = CreateRoundedRectanglePath(new RectangleF(0, 0, redWidth, height), cornerRadius, true, false);

                    // Right round corners path
                    var rightPath = CreateRoundedRectanglePath(new RectangleF(redWidth, 0, width - redWidth, height), cornerRadius, false, true);

                    // Draw red portion with left rounded corners
                    using (Brush redBrush = new SolidBrush(redColor))
                        g.FillPath(redBrush, leftPath);

                    // Draw green portion with right rounded corners
                    using (Brush greenBrush = new SolidBrush(greenColor))
                        g.FillPath(greenBrush, rightPath);

                    // Cut out gap in the middle region, clearing any peaks
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    // SourceCopy writes the transparent color straight into the bitmap instead of
                    // blending it, so the strip over the join becomes fully clear.
                    using (Brush clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0)))
                    {
                        int gapSize = 8; // pixels wide, you can change this as needed
                        // gapSize / 2 is integer division, so the strip runs from redWidth − 4 to
                        // redWidth + 4, covering 4 px of each color.
                        g.FillRectangle(clearBrush, redWidth - gapSize / 2, 0, gapSize, height);
                    }
                }
            }

            return bmp;
        }

        // Helper method to construct the exact partial-rounded Rounded Rect path
        public static GraphicsPath CreateRoundedRectanglePath(
            RectangleF rect,
            float radius,
            bool roundLeft,
            bool roundRight)
        {
            // Builds a closed path around rect, going clockwise from the top-left, with
            // quarter-circle corners on the left side, the right side, both or neither. radius
            // applies to every rounded corner, so with both sides rounded rect should be at least
            // 2 × radius wide for the arcs not to overlap. For example, rect (0,0,100,20) with
            // radius 10 gives arcs in 20×20 squares at each corner and a top edge from x 10 to 90.
            var path = new GraphicsPath();
            // AddArc takes the bounding square of the full circle, so it needs the diameter.
            float diameter = radius * 2;
            float left = rect.Left;
            float top = rect.Top;
            float right = rect.Right;
            float bottom = rect.Bottom;

            if (roundLeft)
            {
                // The arc sweeps from 180° to 270°, the top-left quarter, ending where the top
                // edge begins.
                path.AddArc(left, top, diameter, diameter, 180, 90);
                path.AddLine(left + radius, top, right - (roundRight ? radius : 0), top);
            }
            else
            {
                // A square left side starts the top edge at the corner itself.
                path.AddLine(left, top, right - (roundRight ? radius : 0), top);
            }

            if (roundRight)
            {
                // The right side goes top-right arc, straight right edge, then bottom-right arc,
                // sweeping from 270° to 90° in total.
                path.AddArc(right - diameter, top, diameter, diameter, 270, 90);
                path.AddLine(right, top + radius, right, bottom - radius);
                path.AddArc(right - diameter, bottom - diameter, diameter, diameter, 0, 90);
            }
            else
            {
                // A square right side runs straight down the full height.
                path.AddLine(right, top, right, bottom);
            }

            // The bottom edge runs right to left and stops short of any rounded corner on either
            // side.
            if (roundRight)
            {
                path.AddLine(right - radius, bottom, left + (roundLeft ? radius : 0), bottom);
            }
            else
            {
                path.AddLine(right, bottom, left + (roundLeft ? radius : 0), bottom);
            }

            // The bottom-left arc sweeps 90° to 180°, then the left edge rises to just below the
            // top-left arc.
            if (roundLeft)
            {
                path.AddArc(left, bottom - diameter, diameter, diameter, 90, 90);
                path.AddLine(left, bottom - radius, left, top + radius);
            }
            else
            {
                // A square left side closes with a full-height edge back to the top-left corner.
                path.AddLine(left, bottom, left, top);
            }

            // CloseFigure joins the last point to the first, so the fill has no open seam.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Draws a horizontal bar split among three counts (internal, external, agents) in
        /// proportion to their values. The outer ends are rounded and a transparent separator sits
        /// between neighbors. Segments with a zero value are left out, so when all three are zero
        /// the bitmap stays fully transparent.
        /// </summary>
        public static Bitmap CreateIntExtAgentsBars(int internalVal, int externalVal, int agentsVal, int width, int height)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.Half;

                // --- compute widths ---
                int total = internalVal + externalVal + agentsVal;
                // Replacing a zero total with 1 avoids dividing by zero; all widths then come out
                // 0 and every segment is filtered away.
                if (total == 0) total = 1;
                // Half the height, used as the corner radius of the outer ends so they form full
                // semicircles.
                float barH = height / 2f; // lip height

                // For example, 50, 30 and 20 with width 400 give widths of 200, 120 and 80 px.
                float internalW = (internalVal / (float)total) * width;
                float externalW = (externalVal / (float)total) * width;
                float agentsW = (agentsVal / (float)total) * width;

                float x = 0f;

                Color internalColor = ColorTranslator.FromHtml("#4ECBC4");  // teal
                Color externalColor = ColorTranslator.FromHtml("#609CFC");  // blue
                Color agentsColor = ColorTranslator.FromHtml("#B2B8FF");    // lighter violet/blue

                // Only the width and color in each tuple are read below; rounding is decided from
                // each segment's position after filtering.
                var segments = new List<(float w, Color c, bool isFirst, bool isLast, bool shouldRound)>
                {
                    (internalW, internalColor, true, false, false),
                    (externalW, externalColor, false, true, false),
                    (agentsW, agentsColor, false, false, true)
                }.Where(segment => segment.w > 0).ToList();

                for (int i = 0; i < segments.Count; i++)
                {
                    var seg = segments[i];
                    float segWidth = seg.w;
                    // apply the 4px visual gap to all segment widths
                    float visualWidth = segWidth - 4;
                    // Each segment is drawn 4 px narrower than its share, with a floor of 0.
                    // Continuing the example, 196, 116 and 76 are drawn starting at x 0, 200 and
                    // 320, and the bar ends at 396.
                    if (visualWidth < 0) visualWidth = 0;
                    var rect = new RectangleF(x, 0, visualWidth, height);

                    // The first segment left after filtering gets the left rounding and the last
                    // gets the right; a single segment gets both.
                    bool left = (i == 0);
                    bool right = (i == segments.Count - 1);

                    float radius = (left || right) ? barH : 0f;
                    var path = CreateRoundedRectanglePath(rect, radius, left, right);
                    using (var brush = new SolidBrush(seg.c))
                        g.FillPath(brush, path);

                    // x moves to the end of the drawn segment; the 4 px given up is added back
                    // only between segments.
                    x += visualWidth;

                    // separator gap between segments (no rect shift)
                    if (i < segments.Count - 1)
                    {
                        // SourceCopy so the clear brush overwrites the pixels with transparency
                        // instead of blending into them.
                        g.CompositingMode = CompositingMode.SourceCopy;

                        using (var clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0)))
                        {
                            int gapSize = 6;
                            int offset = 2;
                            // The strip spans from x − 1 to x + 5, cutting 1 px into the segment
                            // just drawn and 1 px into where the next one starts at x + 4.
                            g.FillRectangle(clearBrush, x + offset - gapSize / 2, 0, gapSize, height);
                        }

                        // Blending is restored so the antialiased edges of the next segment mix
                        // with what is already drawn instead of replacing it.
                        g.CompositingMode = CompositingMode.SourceOver;

                        // consume the gap space so adjacent segments no longer overlap
                        x += 4;
                    }
                }
            }

            return bmp;
        }

        /// <summary>
        /// Draws a multi-series line chart over evenly spaced dates, with Y grid lines, dates
        /// formatted by dateFormat and rotated −45°, and one colored line with round markers per
        /// series. seriesColors needs at least one color per series, since
        /// DrawSeriesForDateValueChart indexes it by series position.
        /// </summary>
        public static Bitmap DateValueChart(
            string dateFormat,
            List<DateTime> dates,
            List<List<int>> seriesValues,
            List<Color> seriesColors,
            int width = 1728,
            int height = 672)
        {
            // Throws ArgumentException before any drawing when the dates are empty or a series is
            // null or its length differs from the number of dates.
            ValidateInputsForDateValueChart(dates, seriesValues);

            int yMax = 0, increment = 0;
            CalculateYMaxAndIncrementForDateValueChart(seriesValues, ref yMax, ref increment);

            // The large bottom margin leaves room for the rotated date labels.
            const int marginLeft = 125, marginRight = 50, marginTop = 50, marginBottom = 200;
            // With the default 1728×672 canvas, the plot area is 1553 px wide and 422 px tall.
            int graphWidth = width - marginLeft - marginRight;
            int graphHeight = height - marginTop - marginBottom;

            int numPoints = dates.Count;
            // Integer division: 13 dates give a step of 1553 / 12 = 129, leaving up to numPoints −
            // 2 px unused at the right.
            int step = graphWidth / (numPoints - 1);

            Bitmap bmp = new Bitmap(width, height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                PrepareGraphicsForDateValueChart(g);

                // The font scales with the canvas width; the default 1728 gives about 31.1.
                float fontSize = width / 100f * 1.8f;
                Font font = new Font("Roboto", fontSize);
                Brush labelBrush = new SolidBrush(System.Drawing.ColorTranslator.FromHtml("#626D7A"));

                DrawYGridLinesForDateValueChart(g, width, height, marginLeft, marginRight, marginBottom, yMax, increment, graphHeight, font, labelBrush);

                // The baseline of the X axis, drawn across the plot area at the bottom margin.
                g.DrawLine(Pens.LightGray, marginLeft, height - marginBottom, width - marginRight, height - marginBottom);

                for (int i = 0; i < numPoints; i++)
                {
                    // Each label's start point is i × step − 15 and (int)(fontSize × 5.5) below
                    // the axis; with the defaults that is 171 px below, at y 643.
                    int x = i * step - 15;
                    string label = dates[i].ToString(dateFormat);
                    g.TranslateTransform(x, height - marginBottom + (int)(fontSize * 5.5));
                    g.RotateTransform(-45);
                    g.DrawString(label, font, labelBrush, 0, 0);
                    // ResetTransform clears the translation and rotation so the next label starts
                    // from the identity transform rather than piling on top of this one.
                    g.ResetTransform();
                }

                // The series use the same integer step as the labels, starting at marginLeft.
                DrawSeriesForDateValueChart(g, seriesValues, seriesColors, yMax, graphHeight, marginLeft, height, marginBottom, step);
            }

            return bmp;
        }
        /// <summary>
        /// Monthly version of DateValueChart: the X labels are full month names centered under each
        /// point, the bottom margin is smaller because the labels are not rotated, and the points
        /// sit inset from both ends of the plot area.
        /// </summary>
        public static Bitmap DateValueChartMonthly(
           List<DateTime> dates,
           List<List<int>> seriesValues,
           List<Color> seriesColors,
           int width = 1728,
           int height = 672)
        {
            // Inset of the first and last points, given as a fraction of one step.
            float offset = 0.3f;
            ValidateInputsForDateValueChart(dates, seriesValues);

            int yMax = 0, increment = 0;
            CalculateYMaxAndIncrementForDateValueChart(seriesValues, ref yMax, ref increment);

            const int marginLeft = 125, marginRight = 50, marginTop = 50, marginBottom = 100;
            int graphWidth = width - marginLeft - marginRight;
            int graphHeight = height - marginTop - marginBottom;

            int numPoints = dates.Count;
            // The width is divided into numPoints − 1 steps plus 0.3 of a step at each end. For 12
            // months and the default canvas, step = 1553 / 11.6 ≈ 133.9; the first point falls at
            // about x 165 and the last at about x 1638.
            float step = graphWidth / (numPoints - 1 + 2 * offset);

            Bitmap bmp = new Bitmap(width, height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                PrepareGraphicsForDateValueChart(g);

                float fontSize = width / 100f * 1.8f;
                Font font = new Font("Roboto", fontSize);
                Brush labelBrush = new SolidBrush(System.Drawing.ColorTranslator.FromHtml("#626D7A"));

                DrawYGridLinesForDateValueChart(g, width, height, marginLeft, marginRight, marginBottom, yMax, increment, graphHeight, font, labelBrush);

                g.DrawLine(Pens.LightGray, marginLeft, height - marginBottom, width - marginRight, height - marginBottom);

                for (int i = 0; i < numPoints; i++)
                {
                    // Each label is centered on its point's x by taking off half its measured
                    // width.
                    float xf = marginLeft + (i + offset) * step;
                    // The month name comes from the current culture's formatting of the date.
                    string label = dates[i].ToString("MMMM"); // e.g. "January", "February"

                    SizeF strSize = g.MeasureString(label, font);
                    g.DrawString(label, font, labelBrush, xf - strSize.Width / 2, height - marginBottom + 5);
                }

                // Passing the same float step and offset keeps each point lined up with its
                // centered label.
                DrawSeriesForDateValueChart(g, seriesValues, seriesColors, yMax, graphHeight, marginLeft, height, marginBottom, step, offset, true);
            }

            return bmp;
        }
        /// <summary>
        /// Checks the preconditions shared by both chart builders. seriesColors is not checked
        /// here.
        /// </summary>
        public static void ValidateInputsForDateValueChart(List<DateTime> dates, List<List<int>> seriesValues)
        {
            if (dates == null || dates.Count == 0)
                throw new ArgumentException("Dates must be non-empty.");
            if (seriesValues == null || seriesValues.Count == 0)
                throw new ArgumentException("seriesValues must be non-empty.");
            foreach (var series in seriesValues)
            {
                if (series == null)
                    throw new ArgumentException("One of the series is null.");
                if (series.Count != dates.Count)
                    throw new ArgumentException("Each series must have the same number of values as dates.");
            }
        }
        /// <summary>
        /// Picks a round grid increment from the largest value across all series and rounds that
        /// value up to a multiple of it. For example, 37 gives increment 10 and yMax 40, 250 gives
        /// 100 and 300, and 54321 gives 1000 and 55000.
        /// </summary>
        public static void CalculateYMaxAndIncrementForDateValueChart(
            List<List<int>> seriesValues,
            ref int yMax,
            ref int increment)
        {
            // DefaultIfEmpty keeps Max from throwing when every series is empty. A maximum of zero
            // or less is treated as 100, so yMax is never 0 and later divisions by it are safe.
            int maxValue = seriesValues.SelectMany(s => s).DefaultIfEmpty(0).Max();
            if (maxValue <= 0) maxValue = 100;

            // Up to 10,000 the increment is fixed by range. Above that it is 10 to the power of
            // the value's digit count minus two, so about 10 to 100 grid steps are drawn.
            if (maxValue <= 10) increment = 1;
            else if (maxValue <= 100) increment = 10;
            else if (maxValue <= 1000) increment = 100;
            else if (maxValue <= 10000) increment = 1000;
            else increment = (int)Math.Pow(10, (int)Math.Log10(maxValue) - 1);

            // Integer ceiling: (37 + 9) / 10 × 10 = 40, while an exact multiple such as 40 stays
            // 40.
            yMax = ((maxValue + increment - 1) / increment) * increment;
        }
        /// <summary>
        /// Clears to transparent so the chart's background shows whatever is behind the image, and
        /// turns on antialiasing for lines and text.
        /// </summary>
        public static void PrepareGraphicsForDateValueChart(System.Drawing.Graphics g)
        {
            g.Clear(Color.Transparent);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
        }
        /// <summary>
        /// Draws a light grid line and a value label at each multiple of increment from 0 to yMax,
        /// giving yMax / increment + 1 lines.
        /// </summary>
        public static void DrawYGridLinesForDateValueChart(
            System.Drawing.Graphics g,
            int width,
            int height,
            int marginLeft,
            int marginRight,
            int marginBottom,
            int yMax,
            int increment,
            int graphHeight,
            Font font,
            Brush labelBrush)
        {
            for (int val = 0; val <= yMax; val += increment)
            {
                // Integer math: with yMax 40, graphHeight 422, height 672 and marginBottom 200,
                // the value 10 maps to 472 − 105 = 367.
                int y = height - marginBottom - val * graphHeight / yMax;
                g.DrawLine(Pens.LightGray, marginLeft, y, width - marginRight, y);
                // Labels sit at x 5 in the left margin, raised by half the font size so they line
                // up with their line.
                g.DrawString(val.ToString(), font, labelBrush, 5, y - font.Size / 2f);
            }
        }
        public static void DrawSeriesForDateValueChart(
            System.Drawing.Graphics g,
            List<List<int>> seriesValues,
            List<Color> seriesColors,
            int yMax,
            int graphHeight,
            int marginLeft,
            int height,
            int marginBottom,
            float step,
            float offset = 0f,
            bool isFloat = false)
        {
            for (int s = 0; s < seriesValues.Count; s++)
            {
                // A new 8 px pen and point brush are made for each series from the color at the
                // same index.
                Pen pen = new Pen(seriesColors[s], 8);
                Brush pointBrush = new SolidBrush(seriesColors[s]);
                List<int> values = seriesValues[s];

                // Each pass draws the line from point i to point i + 1, then the marker at point
                // i. By then both lines that meet at point i are drawn, so the marker cuts through
                // both.
                for (int i = 0; i < values.Count - 1; i++)
                {
                    float x1 = marginLeft + (i + offset) * step;
                    float y1 = height - marginBottom - ((float)values[i] * graphHeight) / yMax;
                    float x2 = marginLeft + (i + 1 + offset) * step;
                    float y2 = height - marginBottom - ((float)values[i + 1] * graphHeight) / yMax;

                    g.DrawLine(pen, x1, y1, x2, y2);

                    // A transparent disc 30 px across is punched out in SourceCopy mode. This
                    // erases the line ends, grid lines and any earlier series under it, leaving a
                    // 6 px clear ring around the 18 px marker.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    using (Brush clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0)))
                    {
                        g.FillEllipse(clearBrush, x1 - 15, y1 - 15, 30, 30);
                    }
                    g.CompositingMode = CompositingMode.SourceOver;
                    // Blending is back on, so the solid marker's antialiased edge mixes with the
                    // cleared ring.
                    g.FillEllipse(pointBrush, x1 - 9, y1 - 9, 18, 18);
                }

                // The last point has no following line, so its ring and marker are drawn after the
                // loop. With one value the loop does nothing and only this marker is drawn.
                int last = values.Count - 1;
                float xLast = marginLeft + (last + offset) * step;
                float yLast = height - marginBottom - ((float)values[last] * graphHeight) / yMax;

                g.CompositingMode = CompositingMode.SourceCopy;
                using (Brush clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0)))
                {
                    g.FillEllipse(clearBrush, xLast - 15, yLast - 15, 30, 30);
                }
                g.CompositingMode = CompositingMode.SourceOver;

                g.FillEllipse(pointBrush, xLast - 9, yLast - 9, 18, 18);
            }
        }

        /// <summary>
        /// Returns an image of the given size and color whose four corners are rounded by
        /// roundRadius, built through InfographicUtil.GetShapeImage. The lambda passed in reports
        /// whether pixel (x, y) belongs to the shape, and the optional source image and its scale
        /// factors are passed along unchanged.
        /// </summary>
        public static Bitmap GetAllRoundedRectImage(
            int width,
            int height,
            int roundRadius,
            System.Drawing.Color color,
            System.Drawing.Bitmap sourceImage = null,
            float sourceHScale = 1.0f,
            float sourceVScale = 1.0f)
        {
            // like for spacers
            Bitmap bmp = NetworkAssessment.Reports.Util.Infographics.InfographicUtil.GetShapeImage(width, height, color,
                (x, y) =>
                {
                    // Pixels outside the four corner squares of side roundRadius are always inside
                    // the shape. Inside a corner square, a pixel is kept only when its squared
                    // distance from that corner's circle center is at most roundRadius squared.
                    // For example, with radius 10, pixel (0,0) gives 10² + 10² = 200 > 100 and is
                    // dropped, while (3,3) gives 7² + 7² = 98 and is kept. A radius of 0 matches
                    // no corner, so the result is a plain rectangle.
                    bool inArea = true;

                    // X,Y is top left
                    if (x < roundRadius && y < roundRadius)
                    {
                        // upper left corner only

                        // inset coords
                        int ix = roundRadius - x;
                        int iy = roundRadius - y;

                        // X,Y is now bottom right of corner round area

                        // see if outside circle radius
                        if ((ix * ix) + (iy * iy) > (roundRadius * roundRadius))
                        {
                            inArea = false;
                        }
                    }
                    else if (x > width - roundRadius - 1 && y < roundRadius)
                    {
                        // upper right corner only

                        // inset coords
                        int ix = x - (width - roundRadius - 1);
                        int iy = roundRadius - y;

                        // X,Y is now bottom left of corner round area

                        // see if outside circle radius
                        if ((ix * ix) + (iy * iy) > (roundRadius * roundRadius))
                        {
                            inArea = false;
                        }

                    }
                    else if (x < roundRadius && y > height - roundRadius - 1)
                    {
                        // lower left corner only

                        // inset coords
                        int ix = roundRadius - x;
                        // The bottom corner centers sit at row height − roundRadius − 1, so the
                        // bottom edge pixel is exactly roundRadius away, the same as row 0 is from
                        // the top center.
                        int iy = y - (height - roundRadius - 1);

                        // X,Y is now top right of corner round area

                        // see if outside circle radius
                        if ((ix * ix) + (iy * iy) > (roundRadius * roundRadius))
                        {
                            inArea = false;
                        }

                    }
                    else if (x > width - roundRadius - 1 && y > height - roundRadius - 1)
                    {
                        // lower right corner only

                        // inset coords
                        int ix = x - (width - roundRadius - 1);
                        int iy = y - (height - roundRadius - 1);

                        // X,Y is now top left of corner round area

                        // see if outside circle radius
                        if ((ix * ix) + (iy * iy) > (roundRadius * roundRadius))
                        {
                            inArea = false;
                        }
                    }

                    // The same test is applied to each corner, so the result is symmetric about
                    // the image center in pixel index terms.
                    return inArea;
                }, sourceImage, sourceHScale, sourceVScale);

            return bmp;
        }

        /// <summary>
        /// Makes a strip that fades from opaque light gray at the top to fully transparent at the
        /// bottom, starting from a cleared transparent canvas.
        /// </summary>
        public static Bitmap CreateHorizontalSpacerVerticalGradient(int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                // Clear the image to transparent
                g.Clear(Color.Transparent);

                // Create a vertical gradient rectangle
                Rectangle rect = new Rectangle(0, 0, width, height);
                // Because alpha is interpolated along with color, the fade reaches full
                // transparency at the bottom row.
                using (LinearGradientBrush brush = new LinearGradientBrush(
                    rect,
                    // darker color at top
                    Color.FromArgb(255, 200, 200, 200),  // fully opaque darker gray
                    // lighter color at bottom
                    Color.FromArgb(0, 255, 255, 255),    // fully transparent white
                    LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, rect);
                }
            }

            return bmp;
        }

        // VulScan Executive Summary Report severity bars
        public static Bitmap CreateSeverityBars(
            NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryScan vess,
            NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReportVariables vars,
            int width,
            int height)
        {
            // The logical canvas is a bar band of height, a 32-unit gap, then a label band of
            // height, so height 32 gives 96 logical rows. Every bitmap is SCALE_MULTIPLIER times
            // larger in both directions.
            float padding = 32f;
            int totalLogicalHeight = height + (int)padding + height; // top bar + gap + bottom spacer

            // Handle null vess or vars - create transparent bitmap
            if (vess == null || vars == null)
            {
                // Return empty transparent bitmap
                Bitmap emptyBmp = new Bitmap(width * SCALE_MULTIPLIER, totalLogicalHeight * SCALE_MULTIPLIER, PixelFormat.Format32bppArgb);
                // The scale transform has no effect here since nothing is drawn; the result is a
                // transparent image of the same size as the other cases.
                using (var gSkip = System.Drawing.Graphics.FromImage(emptyBmp))
                {
                    gSkip.Clear(Color.Transparent);
                    gSkip.ScaleTransform(SCALE_MULTIPLIER, SCALE_MULTIPLIER);
                }
                return emptyBmp;
            }

            // Check if all severity counts are zero - create gray bar spanning full width
            if (vess.Critical == 0 && vess.High == 0 && vess.Medium == 0 && vess.Low == 0)
            {
                // With no findings, a full-width gray bar and a message are drawn instead of
                // colored segments.
                var bmpGray = new Bitmap(width * SCALE_MULTIPLIER, totalLogicalHeight * SCALE_MULTIPLIER, PixelFormat.Format32bppArgb);

                using (var g = System.Drawing.Graphics.FromImage(bmpGray))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.PixelOffsetMode = PixelOffsetMode.Half;

                    // After scaling, all coordinates below are in logical units and each is drawn
                    // as 5×5 device pixels.
                    g.ScaleTransform(SCALE_MULTIPLIER, SCALE_MULTIPLIER);

                    Color grayColor = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_SEVERITYBARGRAY; // Gray-C3
                    // The bar takes 60% of the band height and is centered in it, with radius
                    // equal to half its height; height 32 gives a bar 19.2 tall at y 6.4 with
                    // radius 9.6.
                    float barHeight = height * 0.6f;
                    float barY = (height - barHeight) / 2f;
                    float barRadius = barHeight / 2f;

                    var grayRect = new RectangleF(0f, barY, width, barHeight);
                    var grayPath = CreateRoundedRectanglePath(grayRect, barRadius, true, true);
                    using (var grayBrush = new SolidBrush(grayColor))
                        g.FillPath(grayBrush, grayPath);

                    // Draw "No vulnerabilities detected" message centered in the area at bottom
                    using (var font = new Font("Roboto", height * 0.8f, FontStyle.Bold))
                    using (var brush = new SolidBrush(NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_GRAY))
                    {
                        // The message text is looked up through IL8NHelper._getstring with a
                        // section name, a key and default text.
                        string message = NetworkAssessment.IL8N.IL8NHelper._getstring("VulScan Executive Summary Report", "S138", "No vulnerabilities detected");
                        var measured = g.MeasureString(message, font);
                        float x = 2;
                        // The message starts at x 2; its y is height + padding plus half of
                        // (height − padding − text height), the same formula used for the segment
                        // numbers.
                        float y = height + padding + (height - padding - measured.Height) / 2f;
                        g.DrawString(message, font, brush, x, y);
                    }
                }

                return bmpGray;
            }

            // Calculate actual total vulnerabilities from severity counts
            int total = vess.Critical + vess.High + vess.Medium + vess.Low;
            if (total == 0) total = 1; // avoid division by zero

            // Get highest total vulnerabilities across all reports
            int highestTotal = vars.GetHighestTotalVulnerabilities();

            // Scale bar width: if total < highestTotal, use proportional width; otherwise use full width
            float scaledWidth = highestTotal > 0 ? Math.Min(1.0f, (float)total / highestTotal) : 0f;
            // The bar's length reflects this scan's total against the highest total from vars. For
            // example, width 300, a total of 40 and a highest total of 100 give 120. When the
            // highest total is zero or less, actualWidth is 0, every segment is filtered out and
            // the bitmap is returned transparent.
            float actualWidth = scaledWidth * width;

            // --- Main bar ---
            float barHeight2 = height * 0.6f; // e.g., 19px
            // Same 60% bar geometry as the gray branch.
            float barY2 = (height - barHeight2) / 2f;
            float radius = barHeight2 / 2f;

            // Each severity's share of actualWidth: with counts 1, 3, 36 and 0 on a width of 120,
            // the shares are 3, 9, 108 and 0.
            float critW = ((float)vess.Critical / total) * actualWidth;
            float highW = ((float)vess.High / total) * actualWidth;
            float medW = ((float)vess.Medium / total) * actualWidth;
            float lowW = ((float)vess.Low / total) * actualWidth;

            // Create bitmap with height for spacing area at bottom (matching productivity bars)
            var bmp = new Bitmap(width * SCALE_MULTIPLIER, totalLogicalHeight * SCALE_MULTIPLIER, PixelFormat.Format32bppArgb);

            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.Half;

                g.ScaleTransform(SCALE_MULTIPLIER, SCALE_MULTIPLIER);

                // Use same colors as pie chart
                Color criticalColor = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_PIECRITICAL;
                Color highColor = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_PIEHIGH;
                Color mediumColor = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_PIEMEDIUM;
                Color lowColor = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.COLOR_PIELOW; // intentionally removed the alpha from this in the figma as too light

                // Prepare segments in order: Critical, High, Medium, Low (skip zero-width segments)
                var rawSegments = new List<(float w, Color color, int value)>
                {
                    (critW, criticalColor, vess.Critical),
                    (highW, highColor, vess.High),
                    (medW, mediumColor, vess.Medium),
                    (lowW, lowColor, vess.Low)
                };

                // Filter out zero-width segments so spacing/rounding apply to visible pieces only
                var activeSegments = rawSegments.Where(b => b.w > 0f && b.value > 0).ToList();

                // Padding taken off each segment's desired width
                const int horizontalPadding = 4;

                // Gap between segments (so total gaps = (n-1)*segmentGap)
                const int segmentGap = 4;

                // The return inside the using blocks still disposes the Graphics, and the caller
                // gets a blank transparent bitmap.
                if (activeSegments.Count == 0)
                {
                    // nothing visible
                    return bmp;
                }

                // First pass: compute desired widths for active segments
                var metas = new List<(Color color, int value, float desiredWidth, float minWidth)>();
                // Bold numbers 80% of the band height; the font stays open for both measuring and
                // drawing.
                using (var font = new Font("Roboto", height * 0.8f, FontStyle.Bold))
                {
                    foreach (var b in activeSegments)
                    {
                        // The minimum width of a segment is the measured width of its count plus
                        // one space, so the number under it does not run into the next segment's
                        // number.
                        string numStr = b.value.ToString() + " ";
                        float numWidth = g.MeasureString(numStr, font).Width;
                        // Desired width leaves room for the padding
                        float desired = Math.Max(0f, b.w - horizontalPadding);
                        metas.Add((b.color, b.value, desired, numWidth));
                    }

                    // Width available once the gaps between segments are taken off
                    float totalGaps = (metas.Count - 1) * segmentGap;
                    // Gaps are removed first: three segments in 120 units leave 112 for the
                    // segments.
                    float availableTotal = Math.Max(0f, actualWidth - totalGaps);

                    // Simple loop: for each segment, ensure it has at least minWidth by taking
                    // from segments to the right first, then from segments to the left. Iterate
                    // left-to-right for segments that are too small.
                    int metasCount = metas.Count;

                    // Copy current desired widths into a working array
                    var widths = new float[metasCount];
                    float[] desiredArr = metas.Select(m => m.desiredWidth).ToArray();
                    float[] minArr = metas.Select(m => m.minWidth).ToArray();
                    for (int widthIndex = 0; widthIndex < metasCount; widthIndex++) widths[widthIndex] = desiredArr[widthIndex];

                    // iterate left-to-right
                    for (int segmentIndex = 0; segmentIndex < metasCount; segmentIndex++)
                    {
                        // Segments already at their minimum are skipped. Continuing the example
                        // with desired widths 0, 5 and 104, and supposing each minimum is 12:
                        // segment 0 is short by 12, which segment 1 cannot give, so segment 2
                        // gives it (12, 5, 92). Segment 1 is then short by 7, which segment 2 also
                        // gives (12, 12, 85).
                        if (widths[segmentIndex] >= minArr[segmentIndex]) continue; // enough already
                        float deficit = minArr[segmentIndex] - widths[segmentIndex];

                        // First attempt: take from segments to the right of this one
                        for (int k = segmentIndex + 1; k < metasCount && deficit > 0f; k++)
                        {
                            // A donor only gives what it has above its own minimum, so lending
                            // never pushes it below its number's width.
                            float donorAvailable = widths[k] - minArr[k];
                            if (donorAvailable <= 0f) continue;
                            float take = Math.Min(donorAvailable, deficit);
                            widths[k] -= take;
                            widths[segmentIndex] += take;
                            deficit -= take;
                        }

                        // If still deficit, take from segments to the left (already processed)
                        for (int k = 0; k < segmentIndex && deficit > 0f; k++)
                        {
                            // Segments to the left have already been handled and are at or above
                            // their minimum, so only their surplus is taken.
                            float donorAvailable = widths[k] - minArr[k];
                            if (donorAvailable <= 0f) continue;
                            float take = Math.Min(donorAvailable, deficit);
                            widths[k] -= take;
                            widths[segmentIndex] += take;
                            deficit -= take;
                        }

                        // If still deficit, we'll let the normalization step handle shrinking
                    }

                    // Normalize to availableTotal while respecting mins as a soft constraint
                    float sumW = widths.Sum();

                    // Continuing the example, 109 fits within 112, so nothing shrinks. Had the
                    // widths been 12, 12 and 95 (sum 119), the overflow of 7 would come entirely
                    // from segment 2, the only one with slack, leaving 88.
                    if (sumW > availableTotal)
                    {
                        // compute overflow that can be taken from segments that are above their minWidth
                        float availableSlack = 0f;
                        for (int i = 0; i < metasCount; i++) if (widths[i] > minArr[i]) availableSlack += widths[i] - minArr[i];

                        float overflow = sumW - availableTotal;
                        if (availableSlack > 0f)
                        {
                            for (int i = 0; i < metasCount; i++)
                            {
                                if (widths[i] > minArr[i])
                                {
                                    float slack = widths[i] - minArr[i];
                                    // Each segment gives up overflow in proportion to its slack
                                    // above its minimum, and never drops below that minimum.
                                    float deduct = (slack / availableSlack) * overflow;
                                    widths[i] = Math.Max(minArr[i], widths[i] - deduct);
                                }
                            }
                        }
                        else
                        {
                            // no slack anywhere: simple proportional shrink
                            float f = availableTotal / sumW;
                            // With no slack anywhere, minimums cannot be kept, so every width is
                            // scaled by the same factor.
                            for (int i = 0; i < metasCount; i++) widths[i] *= f;
                        }
                    }

                    // final normalization step to guard against precision errors
                    sumW = widths.Sum();
                    // After the min-respecting shrink the total can still be over, because floors
                    // cap some deductions; a last uniform scale brings it within availableTotal.
                    if (sumW > availableTotal)
                    {
                        float f = availableTotal / sumW;
                        for (int i = 0; i < metasCount; i++) widths[i] *= f;
                    }

                    // clamp non-negatives
                    for (int i = 0; i < metasCount; i++) widths[i] = Math.Max(0f, widths[i]);

                    // Second pass: draw segments using gaps between them
                    float startX = 0f;
                    int lastIndex = metasCount - 1;
                    for (int i = 0; i < metasCount; i++)
                    {
                        var meta = metas[i];
                        Color color = meta.color;
                        int value = meta.value;
                        // The stored width is used as is; the gaps are added separately between
                        // segments.
                        float segmentWidth = widths[i];

                        // center on png so there is space at the bottom
                        var rect = new RectangleF(startX, barY2, segmentWidth, barHeight2);

                        // Determine rounded corners for this logical segment: round first & last logical segments
                        bool roundLeft = (i == 0);
                        // Only the first and last visible segments get rounded ends; middle
                        // segments are square, so the bar reads as one pill.
                        bool roundRight = (i == lastIndex);
                        float cornerRadius = (roundLeft || roundRight) ? radius : 0f;
                        var path = CreateRoundedRectanglePath(rect, cornerRadius, roundLeft, roundRight);
                        using (var brush = new SolidBrush(color))
                            g.FillPath(brush, path);

                        // Draw number below the start of the segment
                        using (var brush = new SolidBrush(System.Drawing.Color.Black))
                        {
                            string numStr = value.ToString();
                            var measured = g.MeasureString(numStr, font);
                            // Each count is left-aligned 2 units after its segment's start, in the
                            // label band below the bar.
                            float x = (startX + 2);
                            float y = height + padding + (height - padding - measured.Height) / 2f;
                            g.DrawString(numStr, font, brush, x, y);
                        }

                        // The next segment starts where this one ends, before the gap is added.
                        startX += segmentWidth;

                        // Draw separator gap between segments (skip after last logical segment)
                        if (i < metasCount - 1)
                        {
                            // Punch out a vertical gap to reveal underlying background
                            g.CompositingMode = CompositingMode.SourceCopy;
                            using (var clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0)))
                            {
                                int gapSize = 6;
                                int offset = 2;
                                // The clear strip covers only the bar band, from startX − 1 to
                                // startX + 5, so the numbers below are not cut. It reaches 1 unit
                                // into each neighbor, since the next segment begins at startX + 4.
                                g.FillRectangle(clearBrush, startX + offset - gapSize / 2, barY2, gapSize, barHeight2);
                            }

                            // Restore normal compositing and then apply the gap to startX
                            g.CompositingMode = CompositingMode.SourceOver;
                            // Adding the gap after restoring SourceOver keeps the drawn total at
                            // the segment widths plus (n − 1) × 4, which fits within actualWidth.
                            startX += segmentGap;
                        }
                    }
                }
            }

            return bmp;
        }
    }
}
