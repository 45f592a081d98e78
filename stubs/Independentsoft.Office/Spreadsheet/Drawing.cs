// Stand-in for Independentsoft.Office.Spreadsheet.Drawing (not served): pictures and charts anchored between two
// cells of a worksheet (a drawing part).
using System.Collections.ObjectModel;

namespace Independentsoft.Office.Spreadsheet.Drawing
{
    public class DrawingObjects
    {
        public Collection<DrawingObject> Anchors { get; } = new Collection<DrawingObject>();
    }

    /// <summary>A corner of an anchor: a cell (column and row counted from 0) and an offset into it.</summary>
    public abstract class AnchorPoint
    {
        public int Column { get; set; }

        public int Row { get; set; }

        public Unit ColumnOffset { get; set; }

        public Unit RowOffset { get; set; }
    }

    public class StartAnchorPoint : AnchorPoint
    {
    }

    public class EndAnchorPoint : AnchorPoint
    {
    }

    public class ClientData
    {
    }

    /// <summary>A drawing placed from the Start cell to the End cell. Element is a Picture or a GraphicFrame.</summary>
    public class TwoCellAnchor : DrawingObject
    {
        public StartAnchorPoint Start { get; set; }

        public EndAnchorPoint End { get; set; }

        public object Element { get; set; }

        public ClientData ClientData { get; set; }
    }

    /// <summary>A picture of a worksheet drawing.</summary>
    public class Picture : Independentsoft.Office.Drawing.Picture
    {
        public Picture()
        {
        }

        public Picture(string fileName, byte[] imageData) : base(fileName, imageData)
        {
        }
    }

    public class Transform2D
    {
        public Independentsoft.Office.Drawing.Offset Offset { get; set; }

        public Independentsoft.Office.Drawing.Extents Extents { get; set; }
    }

    /// <summary>A frame holding a chart.</summary>
    public class GraphicFrame
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public Transform2D Transform2D { get; set; }

        public Independentsoft.Office.Charts.ChartSpace GraphicObject { get; set; }
    }
}
