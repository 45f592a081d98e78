// Stand-in for Independentsoft.Office (not served): small root-namespace types the callers name.
namespace Independentsoft.Office
{
    /// <summary>Axis orientation of a chart's scaling.</summary>
    public enum Orientation
    {
        MinMax,
        Landscape
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class Point
    {
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class WeekDay
    {
    }
}
