/*
 * Builds and edits the XML of Visio drawing pages in memory with LINQ to XML. The nested option
 * classes (Shape, TextRun, Connector, ImageShape, DropShadow, ConnectorControlPoint) hold plain
 * settings, and the Add methods turn them into Shape elements made of Cell, Section and Row
 * children built by CreateCell, CreateSection and CreateRow. Each Add method finds or creates the
 * page's Shapes element, takes one more than the highest numeric ID as the new ID, and returns it
 * so later calls can pin shapes to it or connect it; connectors must therefore be added after both
 * shapes they join. Reads go through GetCellValue, or GetShapeCellValue, which falls back to the
 * shape's master in the VisioDocument. ResizePageToMatchContents measures the shapes already on a
 * page, sizes the page in grid steps and shifts shapes into positive coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.Util.Visio
{
    /// <summary>
    /// Stateless helpers: every method works only on the VisioDocument, XDocument or XElement
    /// passed in, so callers own all page state and the order of edits.
    /// </summary>
    public static class VisioXMLUtil
    {
        /// <summary>
        /// Settings read in full by AddShape and in part by AddBackgroundShape; fields left at -1
        /// are not written, so no cell exists and reads through GetShapeCellValue fall back to the
        /// master.
        /// </summary>
        public class Shape
        {
            /// <summary>
            /// Absolute page coordinates when PinToId is negative; otherwise offsets added to the
            /// pin of the shape with that ID.
            /// </summary>
            public float PinX;
            public float PinY;
            /// <summary>
            /// Only a positive Width or Height is written, together with LocPinX or LocPinY at half
            /// its value; the -1 default leaves all of these out.
            /// </summary>
            public float Width = -1;
            public float Height = -1;
            public string Text;
            /// <summary>
            /// Used only when Text is null or empty, so a non-empty Text always wins over the runs.
            /// </summary>
            public List<TextRun> TextRuns;
            /// <summary>
            /// When set, becomes an FillForegnd colour written as #rrggbb with its alpha dropped,
            /// plus FillPattern 1.
            /// </summary>
            public Color? FillColor;
            public Color? LineColor;
            /// <summary>
            /// Written as LineWeight only when positive and only while DisableOutline is false.
            /// </summary>
            public float LineThickness = -1;
            /// <summary>
            /// Written verbatim as the Master attribute, including the default 0; GetShapeMaster
            /// parses it back to look up inherited cell values.
            /// </summary>
            public int Master;
            /// <summary>
            /// When true, only LinePattern 0 is written and LineColor and LineThickness are
            /// ignored.
            /// </summary>
            public bool DisableOutline;
            /// <summary>
            /// Always written as the VerticalAlign cell, so the default 1 is stored even when the
            /// caller never sets it.
            /// </summary>
            public int VerticalTextAlign = 1;
            /// <summary>
            /// Null means no shadow cells; see DropShadowBottomRight for a ready-made value.
            /// </summary>
            public DropShadow Shadow;
            /// <summary>
            /// -1 places the shape at PinX/PinY directly; any value of 0 or more makes AddShape
            /// write pin formulas that follow that shape.
            /// </summary>
            public int PinToId = -1;
        }

        /// <summary>
        /// One formatted piece of text: AddShape turns its position in the list into both a
        /// Character row IX and the matching cp marker in the text.
        /// </summary>
        public class TextRun
        {
            public string Text;
            public bool Bold;
            public bool Italic;
            public bool Underline;
            /// <summary>
            /// Written as #rrggbb, so any alpha in the colour is lost.
            /// </summary>
            public Color TextColor = Color.Black;
            /// <summary>
            /// 10 divided by 72, about 0.139, written unchanged into the Size cell of the run's
            /// Character row.
            /// </summary>
            public float FontSize = (float)(10 / 72.0);
        }

        /// <summary>
        /// Settings for a line joining two shapes already on the page, read by the connector Add
        /// methods, CreateConnectionNodes and CreateConnectionShape.
        /// </summary>
        public class Connector
        {
            /// <summary>
            /// Shape1 is the begin shape and Shape2 the end shape; both must be IDs returned by
            /// earlier Add calls on the same page, since they are looked up and placed into
            /// formulas.
            /// </summary>
            public int Shape1;
            public int Shape2;
            /// <summary>
            /// When set, written as LineColor in #rrggbb form.
            /// </summary>
            public Color? Color;
            /// <summary>
            /// Written as LineWeight only when positive.
            /// </summary>
            public float Thickness = -1;
            /// <summary>
            /// Written as the connector shape's Master attribute.
            /// </summary>
            public int Master;
            /// <summary>
            /// 1-based connection point indexes: GetConnectionPointLocation reads Connection row IX
            /// index-1, while formulas and Connect records use the name Connections.X{index}.
            /// </summary>
            public int AnchorIndex1;
            public int AnchorIndex2;
            /// <summary>
            /// Copied unchanged into the ToPart attribute of the matching Connect record.
            /// </summary>
            public int AnchorPart1;
            public int AnchorPart2;
            /// <summary>
            /// -1 leaves the cell out; 0 or above is written as LinePattern.
            /// </summary>
            public int LinePattern = -1;
        }

        /// <summary>
        /// Gets a drop shadow that darkens the bottom and right of a shape
        /// </summary>
        /// <returns></returns>
        public static DropShadow DropShadowBottomRight()
        {
            // A new instance is built on every call, so callers can change its fields without
            // affecting other shapes; AddShape copies each field into one shadow cell.
            return new DropShadow()
            {
                ShadowPattern = 1,
                ForegroundTransparency = 0.6f,
                ShadowType = 1,
                OffsetX = 0.029462783f,
                OffsetY = -0.029462783f,
                Blur = 0.055555556f,
                Show = 2
            };
        }

        /// <summary>
        /// Adds a page to the VisioDocument and returns the page xml
        /// </summary>
        /// <param name="document">Visio document</param>
        /// <param name="pageNum">Number of the page that was added</param>
        /// <returns></returns>
        public static XDocument AddPage(VisioDocument document, ref int pageNum)
        {
            // CreateNewPageXML yields an empty PageContents root; the document registers it and
            // returns the page number through ref, which callers later pass to ResizePage or
            // ResizePageToMatchContents, while the returned XDocument goes to the Add methods.
            XDocument page = CreateNewPageXML();
            pageNum = document.AddPage(page);

            return page;
        }

        /// <summary>
        /// Adds a shape to the specified page of the specified Visio Document
        /// </summary>
        /// <param name="doc">Visio document</param>
        /// <param name="page">Page to add the shape to</param>
        /// <param name="shape">Shape to add</param>
        /// <param name="sendBack">Sends the shape to the back</param>
        /// <param name="layer">Layer to add the shape to. -1 if it shouldn't be added to a layer.</param>
        /// <returns></returns>
        public static int AddShape(VisioDocument doc, XDocument page, Shape shape, bool sendBack = false, int layer = -1) //Returns id of the shape created
        {
            // Matching on local name finds the element whatever namespace it carries; the first
            // Shapes element anywhere in the page is used.
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            // A page with no Shapes element gets one appended to its root on the first add.
            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            // The new ID is one more than the highest integer ID among the direct children of
            // Shapes; missing or non-numeric IDs throw inside the loop and are skipped. Example:
            // children with IDs 1, 2 and 5 give 6; an empty Shapes gives 1.
            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            // Attributes go on before any cells; Master is always written, even when it is 0.
            XElement visioShape = new XElement("Shape");
            visioShape.Add(new XAttribute("ID", id));
            visioShape.Add(new XAttribute("Type", "Shape"));
            visioShape.Add(new XAttribute("Master", shape.Master));

            // Absolute placement writes only values; pinned placement below also writes formulas.
            if (shape.PinToId < 0)
            {
                visioShape.Add(CreateCell("PinX", shape.PinX));
                visioShape.Add(CreateCell("PinY", shape.PinY));
            }
            else
            {
                // The pinned shape's pin is read with master fallback; if the shape is absent or a
                // value will not parse, the catch leaves 0 for that axis.
                XElement pinToShape = GetShapeById(page, shape.PinToId);
                float tempX = 0, tempY = 0;
                try
                {
                    tempX = float.Parse(GetShapeCellValue(pinToShape, doc, "PinX"));
                    tempY = float.Parse(GetShapeCellValue(pinToShape, doc, "PinY"));
                }
                catch { }

                // V holds the computed position and F keeps it tied to the other shape. Example:
                // PinToId 4 with PinX 3 and offset 0.5 gives V 3.5 and F Sheet.4!PinX+0.5.
                visioShape.Add(CreateCell("PinX", tempX + shape.PinX, $"Sheet.{shape.PinToId}!PinX+{shape.PinX}"));
                visioShape.Add(CreateCell("PinY", tempY + shape.PinY, $"Sheet.{shape.PinToId}!PinY+{shape.PinY}"));
            }


            // Size cells are written only for positive sizes, and each LocPin is half the size
            // with formula Inh. Example: Width 2 gives LocPinX 1.
            if (shape.Width > 0)
                visioShape.Add(CreateCell("Width", shape.Width));
            if (shape.Height > 0)
                visioShape.Add(CreateCell("Height", shape.Height));
            if (shape.Width > 0)
                visioShape.Add(CreateCell("LocPinX", shape.Width / 2, "Inh"));
            if (shape.Height > 0)
                visioShape.Add(CreateCell("LocPinY", shape.Height / 2, "Inh"));
            // ObjType 1 and VerticalAlign are written for every shape built here.
            visioShape.Add(CreateCell("ObjType", 1));
            visioShape.Add(CreateCell("VerticalAlign", shape.VerticalTextAlign));

            // A plain Text element holds the whole string with no Character section.
            if(!string.IsNullOrEmpty(shape.Text))
            {
                XElement text = new XElement("Text");
                text.Add(shape.Text);
                visioShape.Add(text);
            }
            else if(shape.TextRuns != null)
            {
                // First pass: one Character row per run, with IX equal to the run's list index.
                List<XElement> rows = new List<XElement>();

                for(int i = 0; i < shape.TextRuns.Count; i++)
                {
                    List<XElement> cells = new List<XElement>();

                    TextRun run = shape.TextRuns[i];
                    // ToArgb packs the colour as AARRGGBB, x8 formats it as eight lowercase hex
                    // digits and Substring(2, 6) drops the alpha. Example: Color.Red gives
                    // ffff0000, then #ff0000.
                    string col = "#" + run.TextColor.ToArgb().ToString("x8").Substring(2, 6);

                    cells.Add(CreateCell("Color", col));
                    cells.Add(CreateCell("Size", run.FontSize));
                    cells.Add(CreateCell("Underline", run.Underline ? 1 : 0));
                    cells.Add(CreateCell("Bold", run.Bold ? 1 : 0));
                    cells.Add(CreateCell("Italic", run.Italic ? 1 : 0));
                    // FontScale is fixed at 1 for every run.
                    cells.Add(CreateCell("FontScale", 1)); //changes font size
                    XElement row = CreateRow(cells, IX: i.ToString());
                    rows.Add(row);
                }
                // The Character section is added to the shape before any Text element.
                XElement character = CreateSection("Character", rows);
                visioShape.Add(character);

                // Second pass: one Text element per run, each led by a cp element whose IX points
                // at the Character row with the same index.
                for (int i = 0; i < shape.TextRuns.Count; i++)
                {
                    XElement text = new XElement("Text");

                    XElement cp = new XElement("cp");
                    cp.Add(new XAttribute("IX", i));

                    text.Add(cp);
                    text.Add(shape.TextRuns[i].Text);
                    visioShape.Add(text);
                }
            }

            // LayerMember is written only for a layer index of 0 or more.
            if (layer >= 0)
                visioShape.Add(CreateCell("LayerMember", layer));

            // Fill is written only when FillColor is set, so an unset value leaves fill to the
            // master.
            if (shape.FillColor.HasValue)
            {
                string col = "#" + shape.FillColor.Value.ToArgb().ToString("x8").Substring(2, 6);
                visioShape.Add(CreateCell("FillForegnd", col));
                visioShape.Add(CreateCell("FillPattern", 1));
            }

            // DisableOutline takes precedence over LineColor and LineThickness.
            if(shape.DisableOutline)
            {
                visioShape.Add(CreateCell("LinePattern", 0));
            }
            else
            {
                if (shape.LineColor.HasValue)
                {
                    string col = "#" + shape.LineColor.Value.ToArgb().ToString("x8").Substring(2, 6);
                    visioShape.Add(CreateCell("LineColor", col));
                }

                if (shape.LineThickness > 0)
                    visioShape.Add(CreateCell("LineWeight", shape.LineThickness));
            }

            

            // Each DropShadow field maps to one shadow cell; none are written when Shadow is null.
            if(shape.Shadow != null)
            {
                visioShape.Add(CreateCell("ShdwPattern", shape.Shadow.ShadowPattern));
                visioShape.Add(CreateCell("ShdwForegndTrans", shape.Shadow.ForegroundTransparency));
                visioShape.Add(CreateCell("ShapeShdwType", shape.Shadow.ShadowType));
                visioShape.Add(CreateCell("ShapeShdwOffsetX", shape.Shadow.OffsetX));
                visioShape.Add(CreateCell("ShapeShdwOffsetY", shape.Shadow.OffsetY));
                visioShape.Add(CreateCell("ShapeShdwBlur", shape.Shadow.Blur));
                visioShape.Add(CreateCell("ShapeShdwShow", shape.Shadow.Show));
            }

            // sendBack puts the element first in Shapes instead of last; the ID is still max+1
            // because it was computed from all children.
            if (sendBack)
                shapes.AddFirst(visioShape);
            else
                shapes.Add(visioShape);

            // The returned ID is what PinToId, Connector.Shape1 and Connector.Shape2 refer to.
            return id;
        }


        /// <summary>
        /// Adds a shape that is a image to the specified page of the specified Visio Document
        /// </summary>
        /// <param name="doc">Visio document</param>
        /// <param name="page">Page to add the shape to</param>
        /// <param name="image">Image shape to add</param>
        /// <returns></returns>
        public static int AddImageShape(VisioDocument doc, XDocument page, ImageShape image)
        {
            // Same Shapes lookup and creation as AddShape.
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            // Same max+1 ID rule as AddShape; the ID cannot be set before this because
            // CreateImageShape builds the element without one.
            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            // The image element is complete apart from its ID, which is added here, and it is
            // always appended at the end of Shapes.
            XElement visioShape = CreateImageShape(image, page, doc);
            visioShape.Add(new XAttribute("ID", id));
            shapes.Add(visioShape);

            return id;
        }

        /// <summary>
        /// Like AddImageShape, but also gives the image one connection point at its centre, so a
        /// Connector can use AnchorIndex 1 on it.
        /// </summary>
        public static int AddImageShapeWithConnectionPoint(VisioDocument doc, XDocument page, ImageShape image)
        {
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            XElement visioShape = CreateImageShape(image, page, doc);
            visioShape.Add(new XAttribute("ID", id));

            // Width and Height come back from the cells CreateImageShape just wrote; if either
            // will not parse the catch leaves it at 0.
            float width = 0, height = 0;
            string strWidth, strHeight;
            try
            {
                strWidth = GetShapeCellValue(visioShape, doc, "Width");
                strHeight = GetShapeCellValue(visioShape, doc, "Height");
                if (!string.IsNullOrEmpty(strWidth))
                    width = float.Parse(strWidth);
                if (!string.IsNullOrEmpty(strHeight))
                    height = float.Parse(strHeight);
            }
            catch { }

            // One Connection row with IX 0, which GetConnectionPointLocation finds for
            // connectionIndex 1; its formulas keep it centred after a resize. Example: a 2 by 1
            // image gives X 1 and Y 0.5.
            XElement connectionPoints = CreateSection("Connection", new XElement[]{ CreateRow(new XElement[]{ 
                //center connection point
                CreateCell("X", 0.5 * width, "Width*0.5"), 
                CreateCell("Y", 0.5 * height, "Height*0.5"), 
                CreateCell("DirX", 0), 
                CreateCell("DirY", 1), 
                CreateCell("Type", 0), 
                CreateCell("AutoGen", 0),
                CreateCell("Prompt", "", "No Formula")}, T: "Connection", IX: "0")});

            // The Connection section is inserted just before the Geometry section, which
            // CreateImageShape always adds, so the lookup finds it.
            visioShape.Elements().Where(e => e.Name.LocalName == "Section" && HasAttribute(e, "N", "Geometry")).FirstOrDefault().AddBeforeSelf(connectionPoints);

            shapes.Add(visioShape);

            return id;
        }

        /// <summary>
        /// Simpler variant of AddShape that needs no VisioDocument: it ignores PinToId, text,
        /// shadow, layer and VerticalTextAlign, and always puts the shape first in Shapes.
        /// </summary>
        public static int AddBackgroundShape(XDocument page, Shape shape)
        {
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            // Same max+1 ID rule as AddShape.
            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            XElement visioShape = new XElement("Shape");
            visioShape.Add(new XAttribute("ID", id));
            visioShape.Add(new XAttribute("Type", "Shape"));
            visioShape.Add(new XAttribute("Master", shape.Master));

            // Pin values are written as given, with no formulas.
            visioShape.Add(CreateCell("PinX", shape.PinX));
            visioShape.Add(CreateCell("PinY", shape.PinY));
            visioShape.Add(CreateCell("ObjType", 1));
            if (shape.Width > 0)
                visioShape.Add(CreateCell("Width", shape.Width));
            if (shape.Height > 0)
                visioShape.Add(CreateCell("Height", shape.Height));
            if (shape.Width > 0)
                visioShape.Add(CreateCell("LocPinX", shape.Width / 2, "Inh"));
            if (shape.Height > 0)
                visioShape.Add(CreateCell("LocPinY", shape.Height / 2, "Inh"));

            if (shape.FillColor.HasValue)
            {
                string col = "#" + shape.FillColor.Value.ToArgb().ToString("x8").Substring(2, 6);
                visioShape.Add(CreateCell("FillForegnd", col));
                visioShape.Add(CreateCell("FillPattern", 1));
            }

            if (shape.DisableOutline)
            {
                visioShape.Add(CreateCell("LinePattern", 0));
            }
            else
            {
                if (shape.LineColor.HasValue)
                {
                    string col = "#" + shape.LineColor.Value.ToArgb().ToString("x8").Substring(2, 6);
                    visioShape.Add(CreateCell("LineColor", col));
                }

                if (shape.LineThickness > 0)
                    visioShape.Add(CreateCell("LineWeight", shape.LineThickness));
            }

            // AddFirst places the shape before every shape added so far.
            shapes.AddFirst(visioShape);

            return id;
        }


        /// <summary>
        /// Both shapes named by the connector must already be on the page, since their positions
        /// and IDs feed the Connect records, formulas and geometry.
        /// </summary>
        public static int AddStraightConnector(VisioDocument doc, XDocument page, Connector connector)
        {
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            // Connects is found or created like Shapes; it holds the glue records, not shapes.
            XElement connects = page.Descendants().Where(e => e.Name.LocalName == "Connects").FirstOrDefault();

            if (connects == null)
            {
                connects = new XElement("Connects");
                page.Root.Add(connects);
            }

            // Only Shapes children count toward the ID; Connect records carry no ID.
            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            // Two Connect records glue the connector's end and begin to the two shapes; both refer
            // to the new ID before the connector shape itself is added.
            XElement[] nodes = CreateConnectionNodes(connector, id);

            connects.Add(nodes[0]);
            connects.Add(nodes[1]);

            // Route style 16 is passed through to the ShapeRouteStyle cell.
            XElement connector1D = CreateConnectionShape(connector, id, page, 16, doc);

            // Because PinX is the midpoint and LocPinX is half the width, the begin point sits at
            // the connector's local origin, so the end row is just the difference. Example: begin
            // (1, 1) and end (4, 3) give a LineTo row IX 2 of X 3, Y 2; row IX 3 is marked Del.
            Tuple<float, float> ptBegin = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape1), connector.AnchorIndex1);
            Tuple<float, float> ptEnd = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape2), connector.AnchorIndex2);

            connector1D.Add(CreateSection("Geometry", new XElement[] { CreateRow(new XElement[]{
                CreateCell("X", ptEnd.Item1 - ptBegin.Item1),
                CreateCell("Y", ptEnd.Item2 - ptBegin.Item2) 
            }, T: "LineTo", IX: "2"),
            CreateRow(new XElement[] {  }, T: "LineTo", IX: "3", del: true)}, "0"));


            // Connectors go first in Shapes, ahead of the shapes they join.
            shapes.AddFirst(connector1D);
            return id;
        }


        /// <summary>
        /// Same steps as AddStraightConnector, but with route style 1 and optional bend points from
        /// controlPoints.
        /// </summary>
        public static int AddRightAngleConnector(VisioDocument doc, XDocument page, Connector connector, List<ConnectorControlPoint> controlPoints)
        {
            XElement shapes = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();

            if (shapes == null)
            {
                shapes = new XElement("Shapes");
                page.Root.Add(shapes);
            }

            XElement connects = page.Descendants().Where(e => e.Name.LocalName == "Connects").FirstOrDefault();

            if (connects == null)
            {
                connects = new XElement("Connects");
                page.Root.Add(connects);
            }

            // Same max+1 ID rule as the other Add methods.
            int id = 1;
            foreach (XElement e in shapes.Elements())
            {
                string tempStr = e.Attributes().Where(a => a.Name.LocalName == "ID").FirstOrDefault()?.Value;
                try
                {
                    int i = int.Parse(tempStr);
                    if (i >= id)
                        id = i + 1;
                }
                catch { }
            }

            XElement[] nodes = CreateConnectionNodes(connector, id);

            connects.Add(nodes[0]);
            connects.Add(nodes[1]);

            // Route style 1 is passed through to the ShapeRouteStyle cell.
            XElement connector1D = CreateConnectionShape(connector, id, page, 1, doc);

            Tuple<float, float> ptBegin = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape1), connector.AnchorIndex1);
            Tuple<float, float> ptEnd = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape2), connector.AnchorIndex2);

            // With no control points the geometry matches the straight connector's: one LineTo to
            // the end and row IX 3 marked Del.
            if (controlPoints == null || controlPoints.Count == 0)
            {
                connector1D.Add(CreateSection("Geometry", new XElement[] { CreateRow(new XElement[]{
                CreateCell("X", ptEnd.Item1 - ptBegin.Item1),
                CreateCell("Y", ptEnd.Item2 - ptBegin.Item2)
            }, T: "LineTo", IX: "2"),
            CreateRow(new XElement[] {  }, T: "LineTo", IX: "3", del: true)}, "0"));
            }
            else
            {
                // Control points are written as given, in the same local frame where the begin
                // point is (0, 0), as LineTo rows from IX 2 on, and a last row reaches the end.
                // Example: two points give rows IX 2 and 3 and the end at IX 4.
                List<XElement> rows = new List<XElement>();

                for (int i = 0; i < controlPoints.Count; i++)
                {
                    rows.Add(CreateRow(new XElement[] { CreateCell("X", controlPoints[i].X), CreateCell("Y", controlPoints[i].Y) }, T: "LineTo", IX: (i + 2).ToString()));
                }
                rows.Add(CreateRow(new XElement[] { CreateCell("X", ptEnd.Item1 - ptBegin.Item1), CreateCell("Y", ptEnd.Item2 - ptBegin.Item2) }, T: "LineTo", IX: (controlPoints.Count + 2).ToString()));

                connector1D.Add(CreateSection("Geometry", rows, "0"));
            }
            

            shapes.AddFirst(connector1D);
            return id;
        }

        /// <summary>
        /// Returns two Connect records: index 0 ties the connector's EndX to Shape2's connection
        /// point AnchorIndex2, and index 1 ties BeginX to Shape1's AnchorIndex1.
        /// </summary>
        public static XElement[] CreateConnectionNodes(Connector connector, int id)
        {
            XElement[] nodes = new XElement[2];

            XElement node1 = new XElement("Connect");
            node1.Add(new XAttribute("FromSheet", id));
            node1.Add(new XAttribute("FromCell", "EndX"));
            // FromPart 12 here and 9 below are written as fixed values; ToPart comes from the
            // connector.
            node1.Add(new XAttribute("FromPart", 12));
            node1.Add(new XAttribute("ToSheet", connector.Shape2));
            node1.Add(new XAttribute("ToCell", $"Connections.X{connector.AnchorIndex2}"));
            node1.Add(new XAttribute("ToPart", connector.AnchorPart2));


            XElement node2 = new XElement("Connect");
            node2.Add(new XAttribute("FromSheet", id));
            node2.Add(new XAttribute("FromCell", "BeginX"));
            node2.Add(new XAttribute("FromPart", 9));
            node2.Add(new XAttribute("ToSheet", connector.Shape1));
            node2.Add(new XAttribute("ToCell", $"Connections.X{connector.AnchorIndex1}"));
            node2.Add(new XAttribute("ToPart", connector.AnchorPart1));

            nodes[0] = node1;
            nodes[1] = node2;

            return nodes;
        }

        /// <summary>
        /// Builds the connector element with both values and formulas, so the ends follow the
        /// joined shapes; Geometry is added afterwards by the caller.
        /// </summary>
        public static XElement CreateConnectionShape(Connector connector, int id, XDocument page, int shapeRouteStyle, VisioDocument doc)
        {
            Tuple<float, float> ptBegin = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape1), connector.AnchorIndex1);
            Tuple<float, float> ptEnd = GetConnectionPointLocation(doc, GetShapeById(page, connector.Shape2), connector.AnchorIndex2);


            XElement shape = new XElement("Shape");
            shape.Add(new XAttribute("ID", id));
            shape.Add(new XAttribute("Type", "Shape"));
            shape.Add(new XAttribute("Master", connector.Master));

            // Pin is the midpoint, Width and Height the signed differences and LocPin half of
            // those. Example: begin (1, 1), end (4, 3) give Pin (2.5, 2), Width 3, Height 2,
            // LocPin (1.5, 1); a begin to the right of the end gives a negative Width.
            shape.Add(CreateCell("PinX", (ptBegin.Item1 + ptEnd.Item1) / 2, "Inh"));
            shape.Add(CreateCell("PinY", (ptBegin.Item2 + ptEnd.Item2) / 2, "Inh"));
            shape.Add(CreateCell("Width", ptEnd.Item1 - ptBegin.Item1, "GUARD(EndX-BeginX)"));
            shape.Add(CreateCell("Height", ptEnd.Item2 - ptBegin.Item2, "GUARD(EndY-BeginY)"));
            shape.Add(CreateCell("LocPinX", (ptEnd.Item1 - ptBegin.Item1) / 2, "Inh"));
            shape.Add(CreateCell("LocPinY", (ptEnd.Item2 - ptBegin.Item2) / 2, "Inh"));

            // BeginX and BeginY carry the same PAR(PNT(...)) formula over the begin shape's
            // connection point; EndX and EndY below do the same for the end shape.
            shape.Add(CreateCell("BeginX", ptBegin.Item1, $"PAR(PNT(Sheet.{connector.Shape1}!Connections.X{connector.AnchorIndex1},Sheet.{connector.Shape1}!Connections.Y{connector.AnchorIndex1}))"));
            shape.Add(CreateCell("BeginY", ptBegin.Item2, $"PAR(PNT(Sheet.{connector.Shape1}!Connections.X{connector.AnchorIndex1},Sheet.{connector.Shape1}!Connections.Y{connector.AnchorIndex1}))"));

            shape.Add(CreateCell("EndX", ptEnd.Item1, $"PAR(PNT(Sheet.{connector.Shape2}!Connections.X{connector.AnchorIndex2},Sheet.{connector.Shape2}!Connections.Y{connector.AnchorIndex2}))"));
            shape.Add(CreateCell("EndY", ptEnd.Item2, $"PAR(PNT(Sheet.{connector.Shape2}!Connections.X{connector.AnchorIndex2},Sheet.{connector.Shape2}!Connections.Y{connector.AnchorIndex2}))"));
            // Every connector built here goes on layer 0.
            shape.Add(CreateCell("LayerMember", 0));

            // Both triggers hold value 2 and refer to the EventXFMod cell of their own end shape.
            shape.Add(CreateCell("BegTrigger", 2, $"_XFTRIGGER(Sheet.{connector.Shape1}!EventXFMod)"));
            shape.Add(CreateCell("EndTrigger", 2, $"_XFTRIGGER(Sheet.{connector.Shape2}!EventXFMod)"));

            // Callers choose the route style; ConLineRouteExt is always 1.
            shape.Add(CreateCell("ShapeRouteStyle", shapeRouteStyle));
            shape.Add(CreateCell("ConLineRouteExt", 1));

            shape.Add(CreateCell("TxtPinX", 0, "Inh"));
            shape.Add(CreateCell("TxtPinY", 1.5, "Inh"));

            // Thickness, colour and pattern are written only when set, following the same rules as
            // for shapes.
            if (connector.Thickness > 0)
                shape.Add(CreateCell("LineWeight", connector.Thickness));

            if (connector.Color.HasValue)
            {
                string color = "#" + connector.Color.Value.ToArgb().ToString("x8").Substring(2, 6);
                shape.Add(CreateCell("LineColor", color));
            }
            
            if(connector.LinePattern >= 0)
                shape.Add(CreateCell("LinePattern", connector.LinePattern));

            // A Control row named TextPosition with fixed X 0 and Y -2.
            shape.Add(CreateSection("Control", new XElement[] {CreateRow(new XElement[]{
                CreateCell("X", 0),
                CreateCell("Y", -2),
                CreateCell("XDyn", 0, "Inh"),
                CreateCell("YDyn", -2, "Inh"),
            }, "TextPosition") }));

            return shape;
        }

        /// <summary>
        /// Looks only at direct Cell children with a matching N and returns their V attribute; a
        /// missing cell or missing V gives null, and there is no master fallback.
        /// </summary>
        public static string GetCellValue(XElement element, string cellName)
        {
            XElement cell = element.Elements().Where(e => e.Name.LocalName == "Cell").Where(e => HasAttribute(e, "N", cellName)).FirstOrDefault();
            if (cell != null)
            {
                XAttribute val = cell.Attributes().Where(a => a.Name.LocalName == "V").FirstOrDefault();
                return val?.Value;
            }
            return null;
        }


        /// <summary>
        /// Replaces the V of an existing cell with value.ToString() and leaves its F untouched; a
        /// missing cell is added as a new one with no formula.
        /// </summary>
        public static void SetCellValue(XElement element, string cellName, object value)
        {
            XElement cell = element.Elements().Where(e => e.Name.LocalName == "Cell" && HasAttribute(e, "N", cellName)).FirstOrDefault();
            if (cell != null)
            {
                XAttribute val = cell.Attributes().Where(a => a.Name.LocalName == "V").FirstOrDefault();
                val.Value = value.ToString();
            }
            else
            {
                element.Add(CreateCell(cellName, value));
            }
        }

        /// <summary>
        /// Gets the location where a connector connecting to the Visio shape should connect to. If there are no connection points, it uses the location of the shape.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="shape">Visio shape XML</param>
        /// <param name="connectionIndex">Connection index, if shape has multiple connection points. 1 indexed.</param>
        /// <returns>Tuple containing X, Y where a connector should connect to in the visio page's coordinate system</returns>
        public static Tuple<float, float> GetConnectionPointLocation(VisioDocument doc, XElement shape, int connectionIndex)
        {
            // PinX and PinY are read from the shape only, with no master fallback; if either is
            // missing or will not parse, the result is (0, 0).
            string pinXStr = GetCellValue(shape, "PinX");
            string pinYStr = GetCellValue(shape, "PinY");

            float pinX = 0, pinY = 0;
            try
            {
                pinX = float.Parse(pinXStr);
                pinY = float.Parse(pinYStr);
            }
            catch
            {
                return new Tuple<float, float>(0, 0);
            }

            //get local pin
            string locPinXStr = GetShapeCellValue(shape, doc, "LocPinX");
            string locPinYStr = GetShapeCellValue(shape, doc, "LocPinY");

            // LocPin values use master fallback; a missing or unparsable value stays 0.
            float locPinX = 0, locPinY = 0;

            try
            {
                if (!string.IsNullOrEmpty(locPinXStr))
                    locPinX = float.Parse(locPinXStr);
                if (!string.IsNullOrEmpty(locPinYStr))
                    locPinY = float.Parse(locPinYStr);
            }
            catch { }


            string cpX = null, cpY = null;

            //find connection point
            XElement connection = shape.Elements().Where(e => e.Name.LocalName == "Section" && HasAttribute(e, "N", "Connection")).FirstOrDefault();
            // The 1-based index maps to row IX index-1, so connectionIndex 1 reads the row with IX
            // 0.
            if(connection != null)
            {
                XElement element = GetIXElement(connection.Elements(), connectionIndex - 1);
                if(element != null)
                {
                    cpX = GetCellValue(element, "X");
                    cpY = GetCellValue(element, "Y");
                }
            }

            //if this shape has a connection point, return the position it would be at inside the visio page
            if (!String.IsNullOrEmpty(cpX) && !String.IsNullOrEmpty(cpY))
            {
                try
                {
                    float x = float.Parse(cpX);
                    float y = float.Parse(cpY);

                    // Adds the point's local offset to the shape's local origin, pin minus LocPin.
                    // Example: PinX 5, LocPinX 1 and point X 1 give 5.
                    return new Tuple<float, float>(pinX + x - locPinX, pinY + y - locPinY);
                }
                catch { }
            }

            // Width and Height are also read without master fallback.
            string widthStr = GetCellValue(shape, "Width");
            string heightStr = GetCellValue(shape, "Height");

            //if the shape doesn't have connection points, just return its middle
            try
            {
                // Example: PinX 2 and Width 4 give 4.
                float x = pinX + float.Parse(widthStr) / 2;
                float y = pinY + float.Parse(heightStr) / 2;

                return new Tuple<float, float>(x, y);
            }
            catch
            {
                // When Width or Height is missing or will not parse, the pin itself is returned.
                return new Tuple<float, float>(pinX, pinY);
            }
        }

        /// <summary>
        /// Creates a shape element representing an image to be used in a Visio page
        /// </summary>
        /// <param name="img">Image shape element</param>
        /// <param name="page">Page the shape is going to</param>
        /// <param name="doc">Visio document for reference</param>
        /// <returns></returns>
        public static XElement CreateImageShape(ImageShape img, XDocument page, VisioDocument doc)
        {
            // Built without an ID; AddImageShape and AddImageShapeWithConnectionPoint add it
            // afterwards.
            XElement visioShape = new XElement("Shape");
            visioShape.Add(new XAttribute("Type", "Foreign"));
            visioShape.Add(new XAttribute("LineStyle", 2));
            visioShape.Add(new XAttribute("FillStyle", 2));
            visioShape.Add(new XAttribute("TextStyle", 2));

            // Pin placement follows the same absolute or pinned rules as AddShape.
            if (img.PinToId < 0)
            {
                visioShape.Add(CreateCell("PinX", img.PinX));
                visioShape.Add(CreateCell("PinY", img.PinY));
            }
            else
            {
                XElement pinToShape = GetShapeById(page, img.PinToId);
                float tempX = 0, tempY = 0;
                try
                {
                    tempX = float.Parse(GetShapeCellValue(pinToShape, doc, "PinX"));
                    tempY = float.Parse(GetShapeCellValue(pinToShape, doc, "PinY"));
                }
                catch { }

                visioShape.Add(CreateCell("PinX", tempX + img.PinX, $"Sheet.{img.PinToId}!PinX+{img.PinX}"));
                visioShape.Add(CreateCell("PinY", tempY + img.PinY, $"Sheet.{img.PinToId}!PinY+{img.PinY}"));
            }
          
            // Unlike AddShape, Width and Height are always written, with no positive check.
            visioShape.Add(CreateCell("Width", img.Width));
            visioShape.Add(CreateCell("Height", img.Height));
            // LocPin and ImgWidth/ImgHeight use formulas on Width and Height, so the picture and
            // its centre follow the shape when it is resized.
            visioShape.Add(CreateCell("LocPinX", img.Width / 2, "Width*0.5"));
            visioShape.Add(CreateCell("LocPinY", img.Height / 2, "Height*0.5"));
            visioShape.Add(CreateCell("Angle", 0));
            visioShape.Add(CreateCell("FlipX", 0));
            visioShape.Add(CreateCell("FlipY", 0));
            visioShape.Add(CreateCell("ResizeMode", 0));
            visioShape.Add(CreateCell("ImgOffsetX", 0));
            visioShape.Add(CreateCell("ImgOffsetY", 0));
            visioShape.Add(CreateCell("ImgWidth", img.Width, "Width*1"));
            visioShape.Add(CreateCell("ImgHeight", img.Height, "Height*1"));
            // ClippingPath is written empty; the Geometry section after it traces a closed unit
            // square with relative rows IX 1 to 5, which AddImageShapeWithConnectionPoint relies
            // on.
            visioShape.Add(CreateCell("ClippingPath", ""));

            //Visio takes the width and height from the shape geometry
            visioShape.Add(CreateSection("Geometry", new XElement[] {  CreateCell("NoFill", 0), CreateCell("NoLine", 0), 
                CreateCell("NoShow", 0), CreateCell("NoSnap", 0), CreateCell("NoQuickDrag", 0), 
                CreateRow(new XElement[]{CreateCell("X", 0), CreateCell("Y", 0) }, T: "RelMoveTo", IX: "1"),
                CreateRow(new XElement[]{CreateCell("X", 1), CreateCell("Y", 0) }, T: "RelLineTo", IX: "2"),
                CreateRow(new XElement[]{CreateCell("X", 1), CreateCell("Y", 1) }, T: "RelLineTo", IX: "3"),
                CreateRow(new XElement[]{CreateCell("X", 0), CreateCell("Y", 1) }, T: "RelLineTo", IX: "4"),
                CreateRow(new XElement[]{CreateCell("X", 0), CreateCell("Y", 0) }, T: "RelLineTo", IX: "5")}, "0"));



            // Marks the shape's data as a PNG bitmap; this method writes only the reference, not
            // the image bytes.
            XElement foreignData = new XElement("ForeignData");
            foreignData.Add(new XAttribute("ForeignType", "Bitmap"));
            foreignData.Add(new XAttribute("CompressionType", "PNG"));

            XElement rel = new XElement("Rel");
            // The r prefix is taken from the page root, which CreateNewPageXML declares, and
            // img.Rel is written as the r:id value.
            XNamespace ns = page.Root.GetNamespaceOfPrefix("r");
            rel.Add(new XAttribute(ns + "id", img.Rel));

            foreignData.Add(rel);

            visioShape.Add(foreignData);

            return visioShape;
        }

        /// <summary>
        /// Creates a Visio cell element
        /// </summary>
        /// <param name="cellName">Name of the cell</param>
        /// <param name="value">Value of the cell</param>
        /// <param name="f">Formula of the cell (cells value changes based on its formula)</param>
        /// <returns></returns>
        public static XElement CreateCell(string cellName, object value, string f = null)
        {
            // XAttribute formats the value itself and throws on a null value; F is added only when
            // not null, so an empty string still yields an F attribute.
            XElement cell = new XElement("Cell");
            cell.Add(new XAttribute("N", cellName));
            cell.Add(new XAttribute("V", value));
            if(f != null)
                cell.Add(new XAttribute("F", f));
            return cell;
        }

        /// <summary>
        /// Creates a Visio section element
        /// </summary>
        /// <param name="sectionName">Section name</param>
        /// <param name="rows">Rows belonging to the section</param>
        /// <param name="IX">Section index</param>
        /// <returns></returns>
        public static XElement CreateSection(string sectionName, IEnumerable<XElement> rows, string IX = null)
        {
            // IX is left out when null; the items are added in the given order and may be any
            // elements, as CreateImageShape passes cells and rows together.
            XElement section = new XElement("Section");
            section.Add(new XAttribute("N", sectionName));
            if(IX != null)
                section.Add(new XAttribute("IX", IX));
            foreach(XElement row in rows)
            {
                section.Add(row);
            }

            return section;
        }

        /// <summary>
        /// Creates a Visio row element
        /// </summary>
        /// <param name="cells">Cells in the row</param>
        /// <param name="N">Name, optional</param>
        /// <param name="T">Type, optional</param>
        /// <param name="IX">Index, optional</param>
        /// <returns></returns>
        public static XElement CreateRow(IEnumerable<XElement> cells, string N = null, string T = null, string IX = null, bool del = false)
        {
            // Each optional attribute is written only when given; del adds Del="1".
            XElement row = new XElement("Row");
            if(N != null)
                row.Add(new XAttribute("N", N));
            if(T != null)
                row.Add(new XAttribute("T", T));
            if(IX != null)
                row.Add(new XAttribute("IX", IX));
            if(del)
                row.Add(new XAttribute("Del", "1"));
            foreach(XElement cell in cells)
            {
                row.Add(cell);
            }

            return row;
        }

        /// <summary>
        /// Needs both a local-name match and an exact, case-sensitive value match.
        /// </summary>
        public static bool HasAttribute(XElement element, string attributeName, string attributeVal)
        {
            return element.Attributes().Any(a => a.Name.LocalName == attributeName && a.Value == attributeVal);
        }

        /// <summary>
        /// Get Visio element with "IX" attribute with specified value
        /// </summary>
        /// <param name="elements">Collection of Visio XElements to search through</param>
        /// <param name="IX">IX attribute to get</param>
        /// <returns>Element. Null if no element found</returns>
        public static XElement GetIXElement(IEnumerable<XElement> elements, int IX)
        {
            // Compares the attribute text with IX.ToString(), so a value such as 01 does not match
            // 1; the first match wins.
            return elements.Where(e => e.Attributes().Any(a => a.Name.LocalName == "IX" && a.Value == IX.ToString())).FirstOrDefault();
        }

        /// <summary>
        /// Get Visio shape element from the specified page, by ID
        /// </summary>
        /// <param name="page">Visio page</param>
        /// <param name="id">ID of the shape</param>
        /// <returns></returns>
        public static XElement GetShapeById(XDocument page, int id)
        {
            // Searches all Shape descendants, nested ones included, and returns the first whose ID
            // text matches, or null.
            return page.Descendants().Where(e => e.Name.LocalName == "Shape")
                .Where(e => e.Attributes().Where(a => a.Name.LocalName == "ID" && a.Value == id.ToString()).FirstOrDefault() != null).FirstOrDefault();
        }

        /// <summary>
        /// Get master document associated with a visio shape element
        /// </summary>
        /// <param name="shape">Visio shape element</param>
        /// <param name="doc">The visio doc</param>
        /// <returns>Master Document</returns>
        public static XDocument GetShapeMaster(XElement shape, VisioDocument doc)
        {
            // Any failure, such as no Master attribute or a non-numeric one, makes this return
            // null.
            try
            {
                int masterID = int.Parse(shape.Attributes().Where(a => a.Name.LocalName == "Master").FirstOrDefault().Value);

                return doc.GetMaster(masterID);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Get value of the specified cell in the specified shape. In contrast to GetCellValue, if the cell doesn't exist, it get's the value from the shape's master
        /// </summary>
        /// <param name="shape">Shape to get value from</param>
        /// <param name="doc">The visio doc</param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public static string GetShapeCellValue(XElement shape, VisioDocument doc, string cellName)
        {
            // The master is consulted only when the shape has no such cell or the cell has no V;
            // if the master lacks it too, null is returned.
            string val = GetCellValue(shape, cellName);
            if (val == null)
            {
                XDocument master = GetShapeMaster(shape, doc);
                val = GetMasterCellValue(master, cellName);
            }

            return val;
        }

        public static void SetShapeCellValue(XElement shape, string cellName, object value)
        {
            // Works the same way as SetCellValue: it updates V in place or appends a new cell.
            XElement cell = shape.Elements().Where(e => e.Name.LocalName == "Cell" && HasAttribute(e, "N", cellName )).FirstOrDefault();
            if (cell != null)
            {
                XAttribute val = cell.Attributes().Where(a => a.Name.LocalName == "V").FirstOrDefault();
                val.Value = value.ToString();
            }
            else
            {
                shape.Add(CreateCell(cellName, value));
            }
        }

        /// <summary>
        /// Gets value of the specified cell from the given master
        /// </summary>
        /// <param name="master">Master document</param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public static string GetMasterCellValue(XDocument master, string cellName)
        {
            // Reads from the first Shape element found anywhere in the master document.
            XElement shape = master.Descendants().Where(e => e.Name.LocalName == "Shape").FirstOrDefault();
            return GetCellValue(shape, cellName);         
        }

        /// <summary>
        /// Builds one geometry row whose X and Y default to the formula Inh.
        /// </summary>
        public static XElement CreateGeometryRow(string instruction, float x, float y, int IX, string fX = "Inh", string fY = "Inh")
        {
            return CreateRow(new XElement[]{
                VisioXMLUtil.CreateCell("X", x, fX),
                VisioXMLUtil.CreateCell("Y", y, fY)
            }, T: instruction, IX: IX.ToString());
        }

        /// <summary>
        /// Adds an A cell with unit attribute U="DL" after X and Y.
        /// </summary>
        public static XElement CreateGeometryRow(string instruction, float x, float y, float a, int IX, string fX = "Inh", string fY = "Inh", string fA = "Inh")
        {
            XElement aCell = VisioXMLUtil.CreateCell("A", a, fA);
            aCell.Add(new XAttribute("U", "DL"));
            return CreateRow(new XElement[]{
                VisioXMLUtil.CreateCell("X", x, fX),
                VisioXMLUtil.CreateCell("Y", y, fY),
                aCell

            }, T: instruction, IX: IX.ToString());
        }

        /// <summary>
        /// Both sizes are stored through the document's page properties.
        /// </summary>
        public static void ResizePage(VisioDocument doc, int page, float width, float height)
        {
            doc.SetPageProperty(page, "PageWidth", width);
            doc.SetPageProperty(page, "PageHeight", height);
        }

        /// <summary>
        /// Adjusts shapes and page, to match sizes such that no shapes have x &lt; 0 and the size of the page is large enough to fit all shapes.
        /// Page size will always be at least 8.5x11
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pageNumber"></param>
        public static void ResizePageToMatchContents(VisioDocument doc, int pageNumber, XDocument page)
        {
            // Content size is rounded up to whole 8 by 10.5 grid steps, and the page never falls
            // below 8.5 by 11.
            float gridX = 8;
            float gridY = 10.5f;

            float defWidth = (float)8.5;
            float defHeight = 11;

            // minX and minY start at 0, so the measured area always includes the origin, while
            // maxX and maxY start at float.MinValue.
            float minX = 0, maxX = float.MinValue, minY = 0, maxY = float.MinValue;
            // Includes nested shapes and connectors; the lazy query is run again by each later
            // loop.
            IEnumerable<XElement> shapes = page.Descendants().Where(e => e.Name.LocalName == "Shape");
            foreach (XElement shape in shapes)
            {
                float pinX = 0, pinY = 0, width = 0, height = 0, locPinX = 0, locPinY = 0;
                // All six values must be found, with master fallback, and parse; otherwise the
                // shape is skipped.
                try
                {
                    string pinXStr = GetShapeCellValue(shape, doc, "PinX");
                    string pinYStr = GetShapeCellValue(shape, doc, "PinY");
                    string widthStr = GetShapeCellValue(shape, doc, "Width");
                    string heightStr = GetShapeCellValue(shape, doc, "Height");
                    string locPinXStr = GetShapeCellValue(shape, doc, "LocPinX");
                    string locPinYStr = GetShapeCellValue(shape, doc, "LocPinY");

                    pinX = float.Parse(pinXStr);
                    pinY = float.Parse(pinYStr);
                    width = float.Parse(widthStr);
                    height = float.Parse(heightStr);
                    locPinX = float.Parse(locPinXStr);
                    locPinY = float.Parse(locPinYStr);
                }
                catch { continue; }

                // Example: PinX 3, LocPinX 1 and Width 2 give left 2 and right 4.
                float left = pinX - locPinX;
                float bottom = pinY - locPinY;
                float right = left + width;
                float top = bottom + height;

                minX = Math.Min(minX, left);
                maxX = Math.Max(maxX, right);
                minY = Math.Min(minY, bottom);
                maxY = Math.Max(maxY, top);
            }

            //adjust to grid line size
            float sizeX, sizeY;
            sizeY = maxY - minY;
            sizeX = maxX - minX;

            // Example: a content height of 12 gives Ceiling(12 / 10.5) = 2 steps, or 21; a width
            // of 9 gives 2 steps of 8, or 16.
            int extraSpaceV = (int)Math.Ceiling(sizeY / gridY);
            sizeY = extraSpaceV * gridY;

            int extraSpaceH = (int)Math.Ceiling(sizeX / gridX);
            sizeX = extraSpaceH * gridX;

            // The page is resized before any shape moves, and the size already covers the span
            // from minX to maxX.
            ResizePage(doc, pageNumber, Math.Max(sizeX, defWidth), Math.Max(sizeY, defHeight));


            //Move shapes if minX or minY is < 0
            if (minX < 0)
            {
                // round down minX to nearest multiple of gridX
                float minDistX = (float)Math.Floor(minX / gridX) * gridX;
                // Shifts by a whole number of grid steps and changes only PinX. Example: minX -3
                // gives Floor(-3 / 8) * 8 = -8, so each PinX grows by 8.
                foreach (XElement shape in shapes)
                {
                    try
                    {
                        string pinXStr = GetShapeCellValue(shape, doc, "PinX");
                        float pinX = float.Parse(pinXStr);
                        pinX -= minDistX;
                        SetShapeCellValue(shape, "PinX", pinX);
                    }
                    catch { }
                }
            }
            if (minY < 0)
            {
                // round down minY to nearest multiple of gridY
                float minDistY = (float)Math.Floor(minY / gridY) * gridY;
                // Example: minY -2 gives Floor(-2 / 10.5) * 10.5 = -10.5, so each PinY grows by
                // 10.5.
                foreach (XElement shape in shapes)
                {
                    try
                    {
                        string pinYStr = GetShapeCellValue(shape, doc, "PinY");
                        float pinY = float.Parse(pinYStr);
                        pinY -= minDistY;
                        SetShapeCellValue(shape, "PinY", pinY);
                    }
                    catch { }
                }
            }
        }

        private static XDocument CreateNewPageXML()
        {
            // An empty PageContents root with the Visio default namespace, the r prefix that
            // CreateImageShape needs, and xml:space preserve.
            string contents = @"<?xml version=""1.0"" encoding=""utf-8""?><PageContents xmlns=""http://schemas.microsoft.com/office/visio/2012/main"" xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships"" xml:space=""preserve""></PageContents>";

            return XDocument.Parse(contents);
        }

        /// <summary>
        /// Each field is copied into one shadow cell by AddShape.
        /// </summary>
        public class DropShadow
        {
            public int ShadowPattern;
            public float ForegroundTransparency;
            public int ShadowType;
            public float OffsetX;
            public float OffsetY;
            public float Blur;
            public int Show;
        }

        /// <summary>
        /// Bend point in the connector's local frame, where the begin point is (0, 0).
        /// </summary>
        public class ConnectorControlPoint
        {
            public float X;
            public float Y;
        }

        /// <summary>
        /// Rel is the relationship ID written into ForeignData; PinToId works as in Shape, and
        /// Width and Height are always written.
        /// </summary>
        public class ImageShape
        {
            public float Width;
            public float Height;
            public float PinX;
            public float PinY;
            public string Rel;
            public int PinToId = -1;
        }
    }
}
