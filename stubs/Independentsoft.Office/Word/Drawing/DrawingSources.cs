// Stand-in for Independentsoft.Office.Word.Drawing (not served): inline and floating drawings made from the
// DrawingML picture and chart types of this stand-in's other part (Independentsoft.Office.Drawing/.Charts).
namespace Independentsoft.Office.Word.Drawing
{
    public partial class Inline
    {
        public Inline(Independentsoft.Office.Drawing.Picture picture)
        {
            var source = (IPictureSource)picture;
            Content.Image = source.ImageData;
            Content.FileName = source.FileName;
        }

        public Inline(Independentsoft.Office.Charts.ChartSpace chart)
        {
            Content.Chart = (IChartSource)chart;
        }
    }

    public partial class Anchor
    {
        public Anchor(Independentsoft.Office.Drawing.Picture picture)
        {
            var source = (IPictureSource)picture;
            Content.Image = source.ImageData;
            Content.FileName = source.FileName;
        }
    }
}
