/*
 * Turns chart settings held in this object's fields into a query URL for Google's chart image
 * service, then downloads the resulting image bytes. Callers set it up through the constructors,
 * properties and Add/Set methods, can derive the axis maximum from the loaded points, and then
 * call GetChart. GetChart builds the URL under en-US culture and stores the response in DataBytes
 * and HaveChart. BuildUrl reads nearly every field, picking pie-only or axis-only parameters by
 * chart type. ColorToHexString is a static helper that uses none of this state.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment {
    public class GoogleChart {
        /// <summary>
        /// Each member is used as an index into _chartTypeAbbr, so the order here must match that
        /// array's order.
        /// </summary>
        public enum CHART_TYPE { BAR_HORIZONTAL_STACKED, BAR_HORIZONTAL_GROUPED, BAR_VERTICAL_STACKED, BAR_VERTICAL_GROUPED, PIE, PIE3D, METER };
        private string[] _chartTypeAbbr = new string[] { "bhs", "bhg", "bvs", "bvg", "p", "p3", "gom" };

        /// <summary>
        /// Each member is used as an index into _legendPostionAbbr, so the two orders must stay
        /// aligned.
        /// </summary>
        public enum LEGEND_POSTION { BOTTOM_HORIZONTAL, BOTTOM_VERTICAL, TOP_HORIZONTAL, TOP_VERTICAL, RIGHT, LEFT };

        /// <summary>
        /// Range is a value type, so XAxisRange returns a copy. Change it through SetXAxisRange or
        /// by assigning a whole Range.
        /// </summary>
        public struct Range { public int min; public int max; }

        /// <summary>
        /// A value of 0 leaves the legend style parameter out of the URL, and LegendColor is then
        /// ignored.
        /// </summary>
        private int _legendSize;

        public int LegendSize {
            get { return _legendSize; }
            set { _legendSize = value; }
        }

        private string _legendColor;

        public string LegendColor {
            get { return _legendColor; }
            set { _legendColor = value; }
        }

        /// <summary>
        /// As with LegendSize, 0 leaves the title style parameter out and TitleColor unused.
        /// </summary>
        private int _titleSize;

        public int TitleSize {
            get { return _titleSize; }
            set { _titleSize = value; }
        }

        private string _titleColor;

        public string TitleColor {
            get { return _titleColor; }
            set { _titleColor = value; }
        }

        /// <summary>
        /// This only takes effect when SeriesColors is empty, in which case BuildUrl sends palette
        /// colors instead.
        /// </summary>
        private bool _varyColor;

        public bool VaryColor {
            get { return _varyColor; }
            set { _varyColor = value; }
        }

        /// <summary>
        /// BuildUrl reverses a copy, so the stored YAxisLabels list keeps its order.
        /// </summary>
        private bool _reverseYAxisLabels;

        public bool ReverseYAxisLabels {
            get { return _reverseYAxisLabels; }
            set { _reverseYAxisLabels = value; }
        }

        /// <summary>
        /// This is sent only for PIE and PIE3D charts, and only when it is nonzero.
        /// </summary>
        private double _rotationRadians;

        public double RotationRadians {
            get { return _rotationRadians; }
            set { _rotationRadians = value; }
        }

        /// <summary>
        /// For non-pie charts this range is sent both as the axis range and as the data scale, so
        /// bars line up with the axis.
        /// </summary>
        private Range _xAxisRange;

        public Range XAxisRange {
            get { return _xAxisRange; }
            set { _xAxisRange = value; }
        }

        private List<String> _legends;

        public List<String> Legends {
            get { return _legends; }
            set { _legends = value; }
        }

        /// <summary>
        /// These labels are sent only for pie charts, one per slice.
        /// </summary>
        private List<String> _labels;

        public List<String> Lables {
            get { return _labels; }
            set { _labels = value; }
        }

        /// <summary>
        /// Each array is one series; BuildData joins values with commas and separates series with
        /// pipes.
        /// </summary>
        private List<double[]> _points;

        public List<double[]> Points {
            get { return _points; }
            set { _points = value; }
        }

        private int _barThickness;

        public int BarThickness {
            get { return _barThickness; }
            set { _barThickness = value; }
        }

        private LEGEND_POSTION _legendPostion;

        public LEGEND_POSTION LegendPostion {
            get { return _legendPostion; }
            set { _legendPostion = value; }
        }

        private CHART_TYPE _chartType;

        public CHART_TYPE ChartType {
            get { return _chartType; }
            set { _chartType = value; }
        }

        private string[] _legendPostionAbbr = new string[] { "b", "bv", "t", "tv", "r", "l" };

        private string _url;

        public string Url {
            get { return _url; }
            set { _url = value; }
        }

        private byte[] _dataBytes;

        public byte[] DataBytes {
            get { return _dataBytes; }
            set { _dataBytes = value; }
        }

        /// <summary>
        /// GetChart(string) sets this to true only when the download returned at least one byte.
        /// </summary>
        private bool _haveChart;

        public bool HaveChart {
            get { return _haveChart; }
            set { _haveChart = value; }
        }

        private int _width;

        public int Width {
            get { return _width; }
            set { _width = value; }
        }

        private int _height;

        public int Height {
            get { return _height; }
            set { _height = value; }
        }

        private string _title;

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        private List<string> _yAxisLabels;

        public List<string> YAxisLabels {
            get { return _yAxisLabels; }
            set { _yAxisLabels = value; }
        }

        private List<string> _seriesColors;

        public List<string> SeriesColors {
            get { return _seriesColors; }
            set { _seriesColors = value; }
        }

        /// <summary>
        /// Every constructor calls this before applying its size or title. It must build colorArray
        /// here because BuildVaryColorList indexes it.
        /// </summary>
        private void Init() {
            _chartType = CHART_TYPE.BAR_VERTICAL_GROUPED;
            _haveChart = false;
            _seriesColors = new List<string>();
            _legends = new List<string>();
            _points = new List<double[]>();
            _xAxisRange = new Range();
            SetXAxisRange(0, 100);
            _barThickness = 20;
            _yAxisLabels = new List<string>();
            _labels = new List<string>();
            _rotationRadians = 0.0;
            _reverseYAxisLabels = false;
            _varyColor = true;
            colorArray = BuildColorArray();
            _legendPostion = LEGEND_POSTION.RIGHT;
            _legendColor = "555555";
            _legendSize = 0;
            _titleColor = "333333";
            _titleSize = 0;
        }

        public GoogleChart() {
            Init();
        }

        public GoogleChart(int width, int height) {
            Init();
            SetSize(width, height);
        }

        public GoogleChart(string title, int width, int height) {
            Init();
            SetSize(width, height);
            _title = title;
        }

        /// <summary>
        /// Formatting follows the current culture. GetChart switches to en-US so that 2.5 becomes
        /// "2.5" and not "2,5", which would clash with the comma separator.
        /// </summary>
        private string[] DoubleArrayToStringArray(double[] doubles) {
            string[] strings = new string[doubles.Length];
            for (int i = 0; i < strings.Length; i++)
                strings[i] = doubles[i].ToString();

            return strings;
        }

        /// <summary>
        /// For example, points {1,0} and {0,2} give "1,0|0,2". With no points the result is "" and
        /// the data parameter is sent empty.
        /// </summary>
        private string BuildData() {
            string res = "";
            if (_points.Count < 1) return res;
            res = string.Join(",", DoubleArrayToStringArray(_points[0]));

            for (int i = 1; i < _points.Count; i++)
                res += "|" + string.Join(",", DoubleArrayToStringArray(_points[i]));

            return res;
        }

        public string BuildUrl() {
            string url = "http://chart.apis.google.com/chart?"
                + "cht=" + _chartTypeAbbr[(int)_chartType]
                + "&chs=" + _width.ToString() + "x" + _height.ToString()
                + "&chd=t:" + BuildData()
                + "&chtt=" + _title
                + "&chxp=" //what X axis labels are visible
                + "&chxs=" //format the axis labels. Not used
                + "&chbh=" + _barThickness.ToString(); //bar thickness

            // Pie charts get slice labels and rotation but no axes. All other types get axes,
            // range and scaling instead.
            if (_chartType == CHART_TYPE.PIE || _chartType == CHART_TYPE.PIE3D) {
                if (_labels.Count > 0)
                    url += "&chl=" + string.Join("|", _labels.ToArray());
                if (_rotationRadians != 0.0)
                    url = url + "&chp=" + _rotationRadians.ToString();
            } else {
                // Axis 0 is x and axis 1 is y, matching the indexes used in chxr and chxl below.
                url += "&chxt=x,y";
                url = url + "&chxr=0," + _xAxisRange.min.ToString() + "," + _xAxisRange.max.ToString();

                List<string> temp = new List<string>(_yAxisLabels);
                if (_reverseYAxisLabels) temp.Reverse();

                string[] aryTemp = temp.ToArray();
                // "0:|" gives axis 0 an empty custom label list, and the labels follow "1:" for
                // the y axis.
                if (_yAxisLabels.Count > 0)
                    url += "&chxl=0:|1:|" + string.Join("|", aryTemp);

                url = url + "&chds=" + _xAxisRange.min.ToString() + "," + _xAxisRange.max.ToString();
            }

            if (_legends.Count > 0)
                url += "&chdl=" + string.Join("|", _legends.ToArray());

            // The palette is used only when no explicit colors exist and VaryColor is true.
            // Otherwise the explicit list is sent, which may be empty.
            if (_seriesColors.Count < 1 && _varyColor) {
                List<string> temp = BuildVaryColorList();
                url = url + "&chco=" + string.Join(",", temp.ToArray());
            } else url = url + "&chco=" + string.Join(",", _seriesColors.ToArray());

            url += "&chdlp=" + _legendPostionAbbr[(int)_legendPostion];
            if (_legendSize > 0)
                url = url + "&chdls=" + _legendColor + "," + _legendSize.ToString();

            if (_titleSize > 0)
                url = url + "&chts=" + _titleColor + "," + _titleSize.ToString();

            return url;
        }

        /// <summary>
        /// The culture is saved and restored around the build so that number formatting in the URL
        /// does not depend on the caller's locale.
        /// </summary>
        public bool GetChart() {
            //turn culture to en-US
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string url = BuildUrl();
            bool res = GetChart(url);
            //restore original culture
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            return res;
        }

        /// <summary>
        /// The state is reset first, so a null or empty url returns false without a request. If
        /// DownloadData throws, HaveChart stays false and DataBytes stays null.
        /// </summary>
        public bool GetChart(string url) {
            _haveChart = false;
            _dataBytes = null;
            if (string.IsNullOrEmpty(url)) return _haveChart;
            System.Net.WebClient client = new System.Net.WebClient();
            _dataBytes = client.DownloadData(url);
            if (_dataBytes.Length != 0) _haveChart = true;
            return _haveChart;
        }

        public void SetSize(int width, int height) {
            _width = width;
            _height = height;
        }

        /// <summary>
        /// The Add methods append without clearing, so calling one twice keeps both sets of
        /// entries.
        /// </summary>
        public void AddLegends(string[] ary) {
            foreach (string str in ary) _legends.Add(str);
        }

        public void AddSeriesColors(string[] ary) {
            foreach (string str in ary) _seriesColors.Add(str);
        }

        public void AddYAxisLabels(string[] ary) {
            foreach (string str in ary) _yAxisLabels.Add(str);
        }

        public void AddLabels(string[] ary) {
            foreach (string str in ary) _labels.Add(str);
        }

        public void SetXAxisRange(int min, int max) {
            _xAxisRange.min = min;
            _xAxisRange.max = max;
        }

        /// <summary>
        /// Turns n values into n series, each holding its own value at its own index and zeros
        /// elsewhere. For example {3,5,7} becomes {3,0,0}, {0,5,0} and {0,0,7}, which lets each bar
        /// take its own series color.
        /// </summary>
        public void AddSeriesPoints(double[] ary) {
            int cnt = ary.Length;
            int lnth = 0;
            foreach (double d in ary) {
                double[] tmp = new double[cnt];
                for (int i = 0; i < cnt; i++) {
                    if (i == lnth)
                        tmp[i] = d;
                    else tmp[i] = 0.0;
                }
                lnth++;
                _points.Add(tmp);
            }
        }

        /// <summary>
        /// Sets only max, to the largest value truncated to int (7.9 gives 7), and leaves min
        /// unchanged. If every value is negative, max stays 0.
        /// </summary>
        public void BuildXAxisRange() {
            if (_points.Count < 1) return;
            _xAxisRange.max = 0;
            for (int i = 0; i < _points.Count; i++) {
                double[] d = _points[i];
                foreach (double d1 in d) { _xAxisRange.max = (int)Math.Max(_xAxisRange.max, d1); }
            }
        }

        /// <summary>
        /// Meant for exactly two stacked series. It sums them index by index, so {3,4} and {2,1}
        /// give a max of 5. The second series must be at least as long as the first.
        /// </summary>
        public void BuildXAxisRangeWith2PointTotal() {
            if (_points.Count != 2) return;
            _xAxisRange.max = 0;
            double[] d1 = _points[0];
            double[] d2 = _points[1];
            for (int i = 0; i < d1.Length; i++) {
                double n = d1[i] + d2[i];
                _xAxisRange.max = (int)Math.Max(_xAxisRange.max, n);
            }
        }

        /// <summary>
        /// Gives one color per element of the first series, cycling through the 20-entry palette.
        /// With 22 elements, the last two reuse the first two colors.
        /// </summary>
        public List<string> BuildVaryColorList() {
            List<string> aryTemp = new List<string>();
            if (_points.Count < 1) return aryTemp;
            for (int i = 0; i < _points[0].Length; i++) {
                aryTemp.Add(colorArray[i % colorArray.Length]);
            }
            return aryTemp;
        }

        /// <summary>
        /// These are six-digit hex colors without a leading '#', the same form ColorToHexString
        /// produces.
        /// </summary>
        private string[] BuildColorArray() {
            string[] aryColor = new string[20];

            aryColor[0] = "cc0000";
            aryColor[1] = "ff9900";
            aryColor[2] = "ffff00";
            aryColor[3] = "00ff00";
            aryColor[4] = "00ffff";
            aryColor[5] = "3366ff";
            aryColor[6] = "ff00ff";
            aryColor[7] = "660066";
            aryColor[8] = "990000";
            aryColor[9] = "999900";
            aryColor[10] = "006600";
            aryColor[11] = "333366";
            aryColor[12] = "663300";
            aryColor[13] = "cccccc";
            aryColor[14] = "000000";
            aryColor[15] = "66ccff";
            aryColor[16] = "ffccff";
            aryColor[17] = "ffffcc";
            aryColor[18] = "ffcccc";
            aryColor[19] = "99ffcc";

            return aryColor;
        }

        private string[] colorArray;

        static char[] hexDigits = {
         '0', '1', '2', '3', '4', '5', '6', '7',
         '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        /// <summary>
        /// Only R, G and B are encoded and alpha is dropped. Each byte becomes two uppercase hex
        /// digits, high nibble first: R=255, G=128, B=0 gives "FF8000".
        /// </summary>
        public static string ColorToHexString(System.Drawing.Color color) {
            byte[] bytes = new byte[3];
            bytes[0] = color.R;
            bytes[1] = color.G;
            bytes[2] = color.B;
            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++) {
                int b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            return new string(chars);
        }
    }
}
