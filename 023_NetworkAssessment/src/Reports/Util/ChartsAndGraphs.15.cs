using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Drawing = Independentsoft.Office.Drawing;
using Word = Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// This gets the total Issue Score for a given dataset, a dataset sent from the ChartWithPriorities function
        /// The dataset is a SortedDictionary(Key is the Priority, Value is the List of IssueObj for that key)
        /// Returns a List<int> with the running current total for each priority, followed by the running previous total for priorities other than 1
        /// </summary>
        public static List<int> GetTotalIssueScore(SortedDictionary<int, List<IssueObj>> dataSet)
        {
            List<int> totalCount = new List<int>();

            int currSum = 0;
            int prevSum = 0;

            // Cycle thru the priorities, get the total issue score for each
            foreach (KeyValuePair<int, List<IssueObj>> item in dataSet)
            {
                // Priority 1 adds only a current total, so the result is [p1 current, then current
                // and previous pairs for each later priority]; both totals run on across
                // priorities, e.g. priority 1 sums of 3 and 4 followed by priority 2 current 5 and
                // previous 2 give [7, 12, 2].
                if (item.Key == 1)
                {
                    foreach (IssueObj issue in item.Value)
                    {
                        // Both branches add the same value, so priority 1 counts every issue's
                        // first sum whether or not it has exceptions; issueException must be
                        // non-null here or Count throws.
                        if (issue.issueException.Count == 0)
                        {
                            int tempSum = issue.issueSum.ElementAt(0);
                            currSum = tempSum + currSum;
                        }
                        else
                        {
                            int tempSum = issue.issueSum.ElementAt(0);
                            currSum = tempSum + currSum;
                        }
                    }
                    totalCount.Add(currSum);
                }
                else
                {
                    // Go thru the priority list and calculate the summary for the score
                    foreach (IssueObj issue in item.Value)
                    {
                        // For priorities other than 1, the current sum counts only issues whose
                        // first exception entry contains this marker; issues without it add
                        // nothing to the current total.
                        if (GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX"))
                        {
                            int tempCurrent = issue.issueSum.ElementAt(0);

                            currSum = tempCurrent + currSum;
                        }

                        // Separate if cases in case there's no Previous entry
                        if (GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                        {
                            int tempPrevious = issue.issueSum.ElementAt(1);

                            prevSum = tempPrevious + prevSum;
                        }
                    }
                    totalCount.Add(currSum);
                    totalCount.Add(prevSum);
                }
            }

            return totalCount;
        }

        public static string GetIssueExceptionElementOrEmpty(IssueObj issue, int elementAt)
        {
            if (issue != null)
            {
                if (issue.issueException != null)
                {
                    // Returns an empty string when the issue or list is null or the index is past
                    // the end, so callers can test Contains without guarding.
                    if (issue.issueException.Count > elementAt)
                    {
                        return issue.issueException.ElementAt(elementAt);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// This gets the total Issue Width for a given dataset, a dataset sent from the ChartWithPriorities function
        /// The dataset is a SortedDictionary(Key is the Priority, Value is the List of IssueObj for that key)
        /// Returns a List<int> with the running current width for each priority, followed by the running previous width for priorities other than 1
        /// </summary>
        public static List<int> GetTotalIssueWidth(SortedDictionary<int, List<IssueObj>> dataSet)
        {
            List<int> totalWidth = new List<int>();

            int currWidth = 0;
            int prevWidth = 0;

            // Cycle thru the priorities, get the total issue width for each
            foreach (KeyValuePair<int, List<IssueObj>> item in dataSet)
            {
                // Unlike the score total, the width adds every issue's sums with no marker checks;
                // each issue outside priority 1 must hold at least two sums.
                if (item.Key == 1)
                {
                    foreach (IssueObj issue in item.Value)
                    {
                        int tempWidth = issue.issueSum.ElementAt(0);

                        currWidth += tempWidth;
                    }

                    // Totals run on across priorities, so each entry includes all earlier
                    // priorities, and priority 1 adds a single entry while the others add a
                    // current and previous pair.
                    totalWidth.Add(currWidth);
                }
                else
                {
                    // Go thru the priority list and calculate the summary for the score
                    foreach (IssueObj issue in item.Value)
                    {
                        int tempCurrent = issue.issueSum.ElementAt(0);
                        currWidth += tempCurrent;

                        int tempPrevious = issue.issueSum.ElementAt(1);
                        prevWidth += tempPrevious;
                    }

                    totalWidth.Add(currWidth);
                    totalWidth.Add(prevWidth);
                }
            }

            return totalWidth;
        }

        /// <summary>
        /// Orders the issue data by ascending current issue sum
        /// 
        /// Assumes everything has a issueSum
        /// </summary>
        public static List<IssueObj> OrderData(List<IssueObj> data)
        {
            List<IssueObj> dataOrderedInDescOrder = new List<IssueObj>();

            // OrderBy sorts ascending even though the variable name says descending; the sort is
            // stable, so equal sums keep their input order, and an issue with no sums throws.
            dataOrderedInDescOrder = data.OrderBy(i => i.issueSum.ElementAt(0)).ToList();

            return dataOrderedInDescOrder;
        }

        public static double GetPercentage(int totalSum, int number)
        {
            // Division by zero gives NaN for 0/0 and Infinity for a nonzero count over 0; both are
            // mapped to 0 below, so a zero total always yields 0. The check compares string forms,
            // so it depends on ToString producing those exact texts.
            double percentage = Math.Round(((double)number / totalSum) * 100, 2);

            // Possible if devices value is 0, in that case, just return 0 percentage
            if (percentage.ToString() == "NaN")
                percentage = 0;
            else if (percentage.ToString() == "Infinity")
                percentage = 0;

            return percentage;
        }

        public static Bitmap BarChartBigger(List<Disk> dataSet, string title, string subTile, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            // Colors are built for the incoming disk count, so disks skipped by a parse failure
            // can leave the brushes out of step with the bars.
            List<Color> colorsMapping = BuildColorMapping(dataSet.Count, is3D, chartSettings);

            using (var chart = new BarChart())
            {
                MindFusion.Drawing.Brush labelBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));

                #region General Settings

                chart.BackColor = Color.White;
                chart.ResizeType = ResizeType.AdjustFontSize;

                //Define is the chart 3D or not
                if (is3D)
                {
                    chart.BarType = MindFusion.Charting.BarType.Rectangle3D;
                    chart.Depth3D = 36;
                    chart.TopLabelOffset = 30;
                }
                else
                {
                    chart.BarType = MindFusion.Charting.BarType.Rectangle;
                }

                chart.Horizontal = true;
                chart.ChartMargins = new Margins(180, 3, 50, 0);

                chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
                chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;
                chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
                chart.XAxisSettings.AxisDelta = 10;
                chart.XAxisSettings.MinValue = 0;
                chart.XAxisSettings.MaxValue = 100;
                chart.XAxisSettings.DrawZero = true;

                // Width of the inner chart...increase this to prevent large values and percentages from pushing the y axis values to the left
                chart.XAxisSettings.AxisLength = 1560;
                chart.XAxisSettings.DivMarkerLength = 15;
                chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Name;

                //Define title
                chart.TitleText = title;
                chart.XAxisSettings.LabelBrush = labelBrush;
                chart.YAxisSettings.LabelBrush = labelBrush;
                chart.TitleBrush = labelBrush;
                chart.LabelBrush = labelBrush;

                #endregion

                #region Chart Data

                List<double> data_list = new List<double>();
                List<string> values_list = new List<string>();
                List<string> percentages_list = new List<string>();

                /* Chart is displaying backwards (the dataset is displayed in reverse), so values and drive names 
                are inserted at the "front" of their lists. Percentages are appended to the "back" of their list 
                and the list is reversed when we are done adding to it, so the order matches. */
                foreach (Disk item in dataSet)
                {
                    try
                    {
                        // Parsing uses the current culture; a value that fails to parse throws and
                        // the whole disk is dropped by the empty catch, so the three lists stay
                        // the same length.
                        double available = double.Parse(item.Avail);
                        double total = double.Parse(item.Total);
                        double used = total - available;
                        // Used space as a percent of total, e.g. Avail 25 and Total 100 give 75; a
                        // zero total would give NaN or Infinity, so it is forced to 0 below.
                        double percentage = (used / total) * 100;

                        if (total == 0)
                            percentage = 0;

                        data_list.Insert(0, percentage);
                        values_list.Insert(0, item.Drive);
                        percentages_list.Add(Math.Round(percentage, 2).ToString() + "%");
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reversing after appending gives the same reversed order as the front inserts, so
                // each label matches its bar.
                percentages_list.Reverse();

                #endregion

                var chartColorBrushes = new MindFusion.Drawing.BrushCollection();
                foreach (var color in colorsMapping)
                {
                    chartColorBrushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
                chart.ChartBrushes = chartColorBrushes;

                chart.Data = data_list;
                chart.YLabels = values_list;

                chart.TopLabelType = MindFusion.Charting.LabelType.Value;
                chart.TopLabels = percentages_list;

                chart.GridPen = new MindFusion.Drawing.Pen(labelBrush, 5);
                chart.GridType = GridType.VerticalHorizontal;

                // The Y range is one unit per bar, so every drive gets its own slot.
                chart.YAxisSettings.MaxValue = data_list.Count;
                chart.YAxisSettings.MinValue = 0;

                int height = 120;
                // A single bar gets 120 rather than the 20 × 1 + 100 = 120 from the formula, so
                // the two give the same height; three disks give 160.
                if (data_list.Count != 1)
                {
                    height = data_list.Count * 20 + 100;
                }

                //Resize the chart area so it's not squished
                height = height * 3;
                chart.Size = new Size(1920, height);

                var chartImage = ChartsAndGraphs.GetChartImageBigger(chart, extraChartSettingsReportModernization);
                return chartImage;
            }
        }

        /// <summary>
        /// Creates a bar chart with the given data set, returns a bitmap image of the chart
        /// </summary>
        public static Bitmap BarChart(List<Disk> dataSet, string title, string subTile, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            // Colors use default chart settings and no 3D, so this smaller chart always draws flat
            // rectangles.
            List<Color> colorsMapping = BuildColorMapping(dataSet.Count, false, new ChartSettings());

            //Initialize our bar chart
            using (var chart = new BarChart())
            {
                MindFusion.Drawing.Brush labelBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));
                #region General Settings

                //Modify our general settings
                chart.BackColor = Color.White;
                chart.ResizeType = ResizeType.AdjustFontSize;
                chart.BarType = MindFusion.Charting.BarType.Rectangle;
                chart.Horizontal = true;

                chart.ChartMargins = new Margins(7, 1, 9, 0);

                //Configure our x axis format
                chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
                chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;
                chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
                chart.XAxisSettings.AxisDelta = 10;
                chart.XAxisSettings.MinValue = 0;
                chart.XAxisSettings.MaxValue = 100;
                chart.XAxisSettings.DrawZero = true;

                //Width of the inner chart...increase this to prevent large values and percentages from pushing the y axis values to the left
                chart.XAxisSettings.AxisLength = 520;
                chart.XAxisSettings.DivMarkerLength = 5;

                //Configure our y axis format
                chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Name;

                //Configure our title
                chart.TitleText = title;

                // Configure our labels and title's color/brush
                chart.XAxisSettings.LabelBrush = labelBrush;
                chart.YAxisSettings.LabelBrush = labelBrush;
                chart.TitleBrush = labelBrush;
                chart.LabelBrush = labelBrush;

                #endregion

                #region Chart Data

                //Information for our chart
                List<double> data_list = new List<double>();
                List<string> values_list = new List<string>();
                List<string> percentages_list = new List<string>();

                /* Chart is displaying backwards (the dataset is displayed in reverse), so values and drive names 
                are inserted at the "front" of their lists. Percentages are appended to the "back" of their list 
                and the list is reversed when we are done adding to it, so the order matches. */

                //Run through our dataset and extract our information!
                foreach (Disk item in dataSet)
                {
                    try
                    {
                        double available = double.Parse(item.Avail);
                        double total = double.Parse(item.Total);
                        double used = total - available;
                        double percentage = (used / total) * 100;

                        if (total == 0)
                            percentage = 0;

                        // Insert at the start of the list object
                        data_list.Insert(0, percentage);
                        values_list.Insert(0, item.Drive);

                        // Append to the end of the list object
                        percentages_list.Add(Math.Round(percentage, 2).ToString() + "%");
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reverse our percentages_list
                percentages_list.Reverse();

                #endregion

                var chartColorBrushes = new MindFusion.Drawing.BrushCollection();
                foreach (var color in colorsMapping)
                {
                    chartColorBrushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
                chart.ChartBrushes = chartColorBrushes;

                chart.Data = data_list;
                chart.YLabels = values_list;

                chart.TopLabelType = MindFusion.Charting.LabelType.Value;
                chart.TopLabels = percentages_list;

                chart.GridPen = new MindFusion.Drawing.Pen(labelBrush, 0);
                chart.GridType = GridType.VerticalHorizontal;

                chart.YAxisSettings.MaxValue = data_list.Count;
                chart.YAxisSettings.MinValue = 0;

                //We will do a 20 width point for each bar, 100 for padding and for the first
                int height = 120;
                if (data_list.Count != 1)
                {
                    // Twenty pixels per bar plus 100 for title and axis; five disks give 200.
                    height = data_list.Count * 20 + 100;
                }

                chart.Size = new Size(640, height);

                //Now Generate a Bitmap to Return!
                var chartImage = ChartsAndGraphs.GetChartImage(chart, extraChartSettingsReportModernization);
                return chartImage;
            }
        }

        /// <summary>
        /// Converts a chart bitmap image into a Paragraph to be inputted into the word.docx file
        /// </summary>
        public static Word.Paragraph GetParagraphFromImage(System.Drawing.Image bmp, Word.HorizontalAlignmentType horizontalAlignmentType = Word.HorizontalAlignmentType.Center)
        {
            return GetParagraphFromImage(bmp, bmp.Width, bmp.Height, horizontalAlignmentType);
        }

        public static Word.Paragraph GetParagraphFromImageScale(System.Drawing.Image bmp, int width, int height, Word.HorizontalAlignmentType horizontalAlignmentType = Word.HorizontalAlignmentType.Center)
        {
            Drawing::Picture picture = new Drawing::Picture();

            using (MemoryStream stream = new MemoryStream())
            {
                bmp.Save(stream, ImageFormat.Png);

                byte[] imageBytes = stream.ToArray();

                // uniqueNumber is shared static state, so every picture gets a distinct file name
                // as long as calls are not made concurrently.
                picture = new Drawing::Picture(uniqueNumber.ToString() + ".png", imageBytes);

                // The counter goes up before the IDs are set, so the picture ID is one more than
                // the number in its file name.
                uniqueNumber += 1;
            }

            // Size comes from the arguments, not the image, so the picture is stretched to the
            // requested pixel box.
            Independentsoft.Office.Unit width_unit = new Independentsoft.Office.Unit(width, Independentsoft.Office.UnitType.Pixel);
            Independentsoft.Office.Unit height_unit = new Independentsoft.Office.Unit(height, Independentsoft.Office.UnitType.Pixel);
            Drawing::Offset new_offset = new Drawing::Offset(0, 0);
            Drawing::Extents new_extents = new Drawing::Extents(width_unit, height_unit);

            picture.ShapeProperties.PresetGeometry = new Drawing::PresetGeometry(Drawing::ShapeType.Rectangle);
            picture.ShapeProperties.Transform2D = new Drawing::Transform2D(new_offset, new_extents);

            picture.ID = uniqueNumber.ToString();
            // Random names keep pictures distinct inside the document even when IDs repeat across
            // counters.
            picture.Name = Path.GetRandomFileName();

            Drawing::Stretch stretch = new Drawing::Stretch();
            stretch.FillRectangle = new Drawing::FillRectangle();
            picture.Stretch = stretch;

            Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(picture);
            inline.Size = new Word.Drawing.DrawingObjectSize(width_unit, height_unit);
            inline.ID = uniqueNumber.ToString();
            inline.Name = Path.GetRandomFileName();

            Word.Paragraph paragraph_image = new Word.Paragraph();
            paragraph_image.HorizontalTextAlignment = horizontalAlignmentType;
            Word.Run r2 = new Word.Run();
            Word.DrawingObject drawing = new Word.DrawingObject(inline);

            r2.Add(drawing);
            paragraph_image.Add(r2);

            return paragraph_image;
        }

        /// <summary>
        /// Converts a chart bitmap image into a Paragraph to be inputted into the word.docx file
        /// </summary>
        public static Word.Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height, Word.HorizontalAlignmentType horizontalAlignmentType = Word.HorizontalAlignmentType.Center)
        {
            return GetParagraphFromImage(bmp, width, height, horizontalAlignmentType, ImageFormat.Png);
        }

        public static Word.Paragraph GetParagraphFromImage(System.Drawing.Image bmp, int width, int height, Word.HorizontalAlignmentType horizontalAlignmentType, ImageFormat imageFormat)
        {
            Word.Paragraph image_paragraph = new Word.Paragraph();
            image_paragraph.HorizontalTextAlignment = horizontalAlignmentType;

            // The stream is not disposed; the bytes are copied out with ToArray before the image
            // is released.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, imageFormat);
            ms.Flush();
            byte[] bmpBytes = ms.ToArray();

            // The source image is disposed here, so callers cannot use it after this call.
            bmp.Dispose();

            Word.DrawingObject drawingObject = Graphics.GetPicture(bmpBytes, width, height);

            Word.Run r2 = new Word.Run();

            r2.Add(drawingObject);
            image_paragraph.Add(r2);

            return image_paragraph;
        }

        /// <summary>
        /// Converts an image stream into a Paragraph to be inputted into the word.docx file
        /// </summary>
        public static Word.Paragraph GetParagraphFromImageStreamScale(MemoryStream memoryStream, int width, int height, Word.HorizontalAlignmentType horizontalAlignmentType = Word.HorizontalAlignmentType.Center)
        {
            Drawing.Picture picture = new Drawing.Picture();

            // ToArray copies the whole buffer no matter the stream position, so the caller need
            // not rewind first.
            byte[] imageBytes = memoryStream.ToArray();
            picture = new Drawing.Picture(uniqueNumber.ToString() + ".png", imageBytes);

            uniqueNumber += 1;

            Independentsoft.Office.Unit width_unit = new Independentsoft.Office.Unit(width, Independentsoft.Office.UnitType.Pixel);
            Independentsoft.Office.Unit height_unit = new Independentsoft.Office.Unit(height, Independentsoft.Office.UnitType.Pixel);
            Drawing.Offset new_offset = new Drawing.Offset(0, 0);
            Drawing.Extents new_extents = new Drawing.Extents(width_unit, height_unit);

            picture.ShapeProperties.PresetGeometry = new Drawing.PresetGeometry(Drawing::ShapeType.Rectangle);
            picture.ShapeProperties.Transform2D = new Drawing.Transform2D(new_offset, new_extents);

            picture.ID = uniqueNumber.ToString();
            picture.Name = Path.GetRandomFileName();

            Drawing.Stretch stretch = new Drawing.Stretch();
            stretch.FillRectangle = new Drawing.FillRectangle();
            picture.Stretch = stretch;

            Word.Drawing.Inline inline = new Word.Drawing.Inline(picture);
            inline.Size = new Word.Drawing.DrawingObjectSize(width_unit, height_unit);
            inline.ID = uniqueNumber.ToString();
            inline.Name = Path.GetRandomFileName();

            Word.Paragraph paragraph_image = new Word.Paragraph();
            paragraph_image.HorizontalTextAlignment = horizontalAlignmentType;
            Word.Run r2 = new Word.Run();
            Word.DrawingObject drawing = new Word.DrawingObject(inline);

            r2.Add(drawing);
            paragraph_image.Add(r2);

            return paragraph_image;
        }

        /// <summary>
        /// Converts a chart bitmap image into a Run to be inputted into the word.docx file
        /// </summary>
        public static Word.Run GetRunFromImage(System.Drawing.Image bmp, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, imageFormat);
            ms.Flush();

            byte[] bmpBytes = ms.ToArray();

            // The Word picture takes the image's own pixel size, and the image is left open for
            // the caller.
            Word.DrawingObject drawingObject = Graphics.GetPicture(bmpBytes, bmp.Width, bmp.Height);

            Word.Run r2 = new Word.Run();
            r2.Add(drawingObject);

            return r2;
        }

        #region CHART BUILDERS

        public static Bitmap GetChartImage(MindFusion.Charting.WinForms.BarChart chart, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            // The size is captured before drawing so the final bitmap restores the full control
            // size after the border crop.
            int WIDTH = chart.Width;
            int HEIGHT = chart.Height;

            MindFusion.Drawing.Brush chart_title_brush = new MindFusion.Drawing.SolidBrush(TitleColor.SystemColor);

            MindFusion.Drawing.Brush chart_title_short_brush = new MindFusion.Drawing.SolidBrush(SubTitleColor.SystemColor);

            MindFusion.Drawing.Brush x_axis_label_brush = new MindFusion.Drawing.SolidBrush(XAxisColor.SystemColor);
            MindFusion.Drawing.Brush y_axis_label_brush = new MindFusion.Drawing.SolidBrush(YAxisColor.SystemColor);

            MindFusion.Drawing.Brush gray_brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(221, 221, 221));

            MindFusion.Drawing.Brush black_brush = new MindFusion.Drawing.SolidBrush(Color.Black);

            //configure our bar settings
            if (chart.DistBtwBars == 20)
                chart.DistBtwBars = 100;

            // DistBtwBars is always divided by 10; the value 20 is first replaced by 100, so that
            // value ends up as 10 and any other value is scaled down the same way, e.g. 50 becomes
            // 5.
            chart.DistBtwBars = chart.DistBtwBars / 10;

            //These two both look way too big. So I am reducing all three by a factor of 10
            if (chart.BarWidth == 30)
                chart.BarWidth = 150;

            // BarWidth 30 is first replaced by 150, so it ends at 15; any other width is divided
            // by 10 with integer division, e.g. 45 becomes 4.
            chart.BarWidth = chart.BarWidth / 10;

            if (chart.Offset == 5)
                chart.Offset = 150;

            // Offset 5 is first replaced by 150, so it ends at 15; any other value is divided by
            // 10, e.g. 8 becomes 0 through integer division.
            chart.Offset = chart.Offset / 10;

            // Note: Any value under 7 will print an "Arial" like font
            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            //configure font, font size, font styles (updated all values to be 'scaled' to a dynamic font, and then set it accordingly)
            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, defaultFontSize * 4 / 9, System.Drawing.FontStyle.Bold);
            // Sizes are integer fractions of the default size less 4 and round down; with a
            // default of 22 the base is 18, giving 8 for 4/9, 10 for 5/9, 14 for 8/10 and 12 for
            // 6/9.
            chart.XAxisSettings.TitleLabelFont = new Font(DefaultFontName, defaultFontSize * 5 / 9, System.Drawing.FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, defaultFontSize * 5 / 9, System.Drawing.FontStyle.Bold);
            chart.LabelFont = new Font(DefaultFontName, defaultFontSize * 5 / 9, System.Drawing.FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, defaultFontSize * 8 / 10, System.Drawing.FontStyle.Bold);
            chart.SubTitleFont = new Font(DefaultFontName, defaultFontSize * 6 / 9, System.Drawing.FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, defaultFontSize * 4 / 9);

            //configure our colors and miscellaneous
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.None;
            chart.TitleBrush = chart_title_brush;
            chart.SubTitleBrush = chart_title_short_brush;
            chart.XAxisSettings.LabelBrush = x_axis_label_brush;
            chart.YAxisSettings.LabelBrush = y_axis_label_brush;
            chart.XAxisSettings.TitleLabelBrush = x_axis_label_brush;

            //We want our dark axes (set line below to black)
            chart.AxisPen = new MindFusion.Drawing.Pen(black_brush, 1);

            //We want our light gray chart lines (Set to gray)
            chart.GridPen = new MindFusion.Drawing.Pen(gray_brush, 1);

            if (extraChartSettingsReportModernization != null)
            {
                // A white axis pen and white shadow hide the axes against the white background
                // instead of removing them.
                if (extraChartSettingsReportModernization.RemoveBlackLines)
                {
                    MindFusion.Drawing.Brush white_brush = new MindFusion.Drawing.SolidBrush(Color.White);

                    chart.AxisPen = new MindFusion.Drawing.Pen(white_brush, 0);
                    chart.AxisShadowBrush = white_brush;
                }

                if (extraChartSettingsReportModernization.RemoveGrayLinesAndAxisLabels)
                {
                    MindFusion.Drawing.Brush white_brush = new MindFusion.Drawing.SolidBrush(Color.White);

                    chart.GridPen = new MindFusion.Drawing.Pen(white_brush, 1);
                }

                if (extraChartSettingsReportModernization.RemoveXAxisValues)
                {
                    MindFusion.Drawing.Brush white_brush = new MindFusion.Drawing.SolidBrush(Color.White);

                    // Painting the X axis labels white hides the values while keeping the space
                    // they take in the layout.
                    chart.XAxisSettings.LabelBrush = white_brush;
                }
            }

            Bitmap bitmap = null;

            try
            {
                //16 to remove border
                //Done first, bc the 'white ones will output as white) Resize to prevent border problems
                Bitmap img = new Bitmap(chart.Width - 16, chart.Height - 16);
                // The control is drawn 16 pixels short in each direction to leave its border out
                // of the capture; a chart 16 pixels or less in either direction makes the Bitmap
                // constructor throw, the catch swallows it and the method returns null.
                chart.DrawToBitmap(img, new Rectangle(0, 0, chart.Width - 16, chart.Height - 16));

                //Set up for our quality renders
                bitmap = new Bitmap(WIDTH, HEIGHT);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
                graphics.CompositingQuality = CompositingQuality.HighQuality;

                //Seems to give text/images a smoother look
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.Flush();

                //Draw the chart to fit to new size
                graphics.DrawImage(img, new Rectangle(0, 0, WIDTH, HEIGHT));
                img.Dispose();

                //Dispose our image bits
                graphics.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure while rendering is only written to the console; callers must handle
                // a null bitmap.
                System.Console.WriteLine(ex);
            }

            return bitmap;
        }
        #endregion
    }
}
