// Stand-in for the MindFusion.Charting data types (not served), written from 023's calls: series of values,
// label lists, number formats, margins and axis settings. The code assigns plain lists to chart properties, so
// each collection converts from the list types that 023 assigns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace MindFusion.Charting
{
    /// <summary>One or more series of values (numbers or dates). A list assigned to it is one series.</summary>
    public class SeriesCollection
    {
        readonly List<IList> series = new List<IList>();

        public SeriesCollection() { }

        /// <summary>"1,2,3;4,5,6": series split by ';', values by ','.</summary>
        public SeriesCollection(string text)
        {
            foreach (string s in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                series.Add(s.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToList());
        }

        SeriesCollection(IEnumerable<IList> lists) { series.AddRange(lists); }

        public void Add(IList values) => series.Add(values);

        public void Clear() => series.Clear();

        internal int Count => series.Count;

        internal List<double> Values(int index) => series[index].Cast<object>().Select(ToDouble).ToList();

        internal IList Raw(int index) => series[index];

        internal static double ToDouble(object value)
        {
            if (value is DateTime d) return d.ToOADate();
            if (value is string s)
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN;
            return value == null ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static implicit operator SeriesCollection(List<int> values) => new SeriesCollection(new IList[] { values });
        public static implicit operator SeriesCollection(List<long> values) => new SeriesCollection(new IList[] { values });
        public static implicit operator SeriesCollection(List<double> values) => new SeriesCollection(new IList[] { values });
        public static implicit operator SeriesCollection(List<DateTime> values) => new SeriesCollection(new IList[] { values });
        public static implicit operator SeriesCollection(List<List<int>> values) => new SeriesCollection(values);
        public static implicit operator SeriesCollection(List<List<double>> values) => new SeriesCollection(values);
        public static implicit operator SeriesCollection(List<List<DateTime>> values) => new SeriesCollection(values);
    }

    /// <summary>The values of a pie chart; a List&lt;double&gt; assigned to it is used as it is.</summary>
    public class DoubleCollection : Collection<double>
    {
        public DoubleCollection() { }

        DoubleCollection(IList<double> values) : base(values) { }

        public static implicit operator DoubleCollection(List<double> values) => new DoubleCollection(values);
        public static implicit operator DoubleCollection(List<int> values) => new DoubleCollection(values.Select(v => (double)v).ToList());
    }

    /// <summary>Label texts, one list per series; a single list assigned to it serves the first series.</summary>
    public class LabelCollection
    {
        readonly List<IList> lists = new List<IList>();

        public LabelCollection() { }

        LabelCollection(IEnumerable<IList> values) { lists.AddRange(values); }

        public void Add(IList labels) => lists.Add(labels);

        public void Add(string label)
        {
            if (lists.Count == 0) lists.Add(new List<string>());
            lists[0].Add(label);
        }

        public void Clear() => lists.Clear();

        /// <summary>The label of item <paramref name="index"/> of series <paramref name="series"/>, or null.</summary>
        internal string Get(int series, int index)
        {
            if (lists.Count == 0) return null;
            IList list = lists[Math.Min(series, lists.Count - 1)];
            if (index < 0 || index >= list.Count || list[index] == null) return null;
            return list[index] is DateTime d ? d.ToString("d", CultureInfo.CurrentCulture) : Convert.ToString(list[index], CultureInfo.CurrentCulture);
        }

        internal int Length => lists.Count == 0 ? 0 : lists.Max(l => l.Count);

        public static implicit operator LabelCollection(List<string> labels) => new LabelCollection(new IList[] { labels });
        public static implicit operator LabelCollection(List<double> labels) => new LabelCollection(new IList[] { labels });
        public static implicit operator LabelCollection(List<DateTime> labels) => new LabelCollection(new IList[] { labels });
        public static implicit operator LabelCollection(ArrayList labels) => new LabelCollection(new IList[] { labels });
        public static implicit operator LabelCollection(List<List<string>> labels) => new LabelCollection(labels);
    }

    /// <summary>A .NET numeric format string under the names 023 uses.</summary>
    public class NumberFormat
    {
        readonly string format;

        NumberFormat(string format) { this.format = format; }

        internal string Format(double value) => value.ToString(format, CultureInfo.CurrentCulture);

        public static NumberFormat Integer { get; } = new NumberFormat("0");
        public static NumberFormat Int => Integer;
        public static NumberFormat Decimal { get; } = new NumberFormat("0.00");
        public static NumberFormat Fixed_point => Decimal;
        public static NumberFormat FixedDec => Decimal;
        public static NumberFormat Float => Decimal;
        public static NumberFormat Standard => Decimal;
        public static NumberFormat Number => Decimal;
        public static NumberFormat General { get; } = new NumberFormat("G");
        public static NumberFormat Normal => General;
        public static NumberFormat Auto => General;
        public static NumberFormat Common => General;
        public static NumberFormat Percent { get; } = new NumberFormat("0.#'%'");
        public static NumberFormat SignedDecimal { get; } = new NumberFormat("+0.00;-0.00;0.00");
        public static NumberFormat Thousands { get; } = new NumberFormat("#,##0");
        public static NumberFormat ThousandsNatural => Thousands;
    }

    public class Margins
    {
        public Margins(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        internal float Left, Top, Right, Bottom;
    }

    /// <summary>The settings of one axis. Min/MaxValue left unset follow the data.</summary>
    public class AxisSettings
    {
        double? min, max;

        public float AxisLength { get; set; }
        public AxisLabelType LabelType { get; set; }
        public DataFormat DataFormat { get; set; }
        public NumberFormat NumberFormat { get; set; }
        public double MaxValue { get => max ?? 0; set => max = value; }
        public double MinValue { get => min ?? 0; set => min = value; }
        public double AxisDelta { get; set; }
        public bool DrawZero { get; set; }
        public int DivisionCoef { get; set; }
        public float DivMarkerLength { get; set; } = 5;
        public Font LabelFont { get; set; }
        public MindFusion.Drawing.Brush LabelBrush { get; set; }
        public float LabelOffset { get; set; }
        public bool LabelAtTheAxis { get; set; }
        public StringAlignment LabelAlignment { get; set; }
        public float RotationAngle { get; set; }
        public string TitleLabel { get; set; }
        public Font TitleLabelFont { get; set; }
        public MindFusion.Drawing.Brush TitleLabelBrush { get; set; }
        public DateTimeFormat DateTimeFormat { get; set; }
        public string CustomDateTimeFormat { get; set; }
        public TimeSpan TimeSpan { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public bool DrawTicksUniformly { get; set; }

        internal bool HasMin => min.HasValue;
        internal bool HasMax => max.HasValue;

        /// <summary>A value as the axis shows it: a date for DateTime data, else a number in NumberFormat.</summary>
        internal string Text(double value)
        {
            if (DataFormat == DataFormat.DateTime)
            {
                DateTime d = DateTime.FromOADate(value);
                switch (DateTimeFormat)
                {
                    case DateTimeFormat.HourMinute: return d.ToString("HH:mm", CultureInfo.CurrentCulture);
                    case DateTimeFormat.YearMonth: return d.ToString("yyyy-MM", CultureInfo.CurrentCulture);
                    case DateTimeFormat.MonthYear: return d.ToString("MM/yyyy", CultureInfo.CurrentCulture);
                    case DateTimeFormat.CustomFormat when !string.IsNullOrEmpty(CustomDateTimeFormat):
                        return d.ToString(CustomDateTimeFormat, CultureInfo.CurrentCulture);
                    default: return d.ToString("d", CultureInfo.CurrentCulture);
                }
            }
            return (NumberFormat ?? NumberFormat.General).Format(value);
        }
    }
}
