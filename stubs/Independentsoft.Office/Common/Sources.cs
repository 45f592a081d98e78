// Stand-in for Independentsoft.Office (not served): how a Word drawing gets its content from the DrawingML types
// (Independentsoft.Office.Drawing.Picture, Independentsoft.Office.Charts.ChartSpace) that the other part of this
// stand-in defines: those types implement these interfaces.
namespace Independentsoft.Office
{
    /// <summary>An image with its file name (the extension gives the content type).</summary>
    internal interface IPictureSource
    {
        string FileName { get; }

        byte[] ImageData { get; }
    }

    /// <summary>A chart, as the chart part's root element.</summary>
    internal interface IChartSource
    {
        DocumentFormat.OpenXml.Drawing.Charts.ChartSpace ToChartSpace();
    }
}
