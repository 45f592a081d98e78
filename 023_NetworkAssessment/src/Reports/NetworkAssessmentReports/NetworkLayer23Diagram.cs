/*
 * Builds a Layer 2/3 network diagram report in two output forms: a Visio .vsdx page filled from an
 * embedded template, and a landscape Word document. Both start from the diagram returned by
 * NetworkLayer23Diagram2.GenerateFullDiagram. The node tags HUB, L2HUB, SWITCH and ROUTER decide
 * each node's colors, its shape or image, and the style of its connectors. The Word path first
 * sets the thread culture from the assessment data. It then writes, in order, the cover, a table
 * of contents, the full map, the subdivided map sections, the major-device and per-switch
 * diagrams, and two appendices, and finally restores the culture. Both generators catch any
 * exception and print it to the console, so a caller can receive an empty or partial stream.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Visio;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using NetworkAssessment.IL8N;

    /// <summary>
    /// Every member is static, and the only state is the two static fields, so calls on different
    /// threads share _reportStyle.
    /// </summary>
    public class NetworkLayer23Diagram
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup; each lookup pairs a key from S1
        /// to S33 with the English text used inline.
        /// </summary>
        private static string category = "Layer23 Diagram Report";
        /// <summary>
        /// Assigned from data.reportStyle at the start of GenerateAssessmentDiagramDocument and
        /// then configured for landscape before the headers and cover are written.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// Buffers the Word document in memory and returns its bytes; because generation swallows
        /// its own exceptions, a failure gives an empty or truncated array instead of an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, bool tryToLinkSwitches)
        {
            var outStream = new MemoryStream();

            GenerateAssessmentDiagramDocument(theme, data, outStream, tryToLinkSwitches);

            return outStream.ToArray();
        }

        /// <summary>
        /// Works in four passes that must stay in this order: classify nodes by tag, assign colors
        /// to links and switch outlines, place one Visio shape per node, then draw connectors using
        /// the shape ids collected while placing. The package is saved to tmp.vsdx in
        /// workingDirectory, copied into outStream and then deleted.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdx(AssessmentData data, Stream outStream, string workingDirectory, bool tryToLinkSwitches)
        {
            var diagram = NetworkLayer23Diagram2.GenerateFullDiagram(data, tryToLinkSwitches);

            // multiply all Diagram ActualSize by 50 to get MasterOverall visio cell
            var visioMasterOverallMultiplier = 50f;

            // Image size in page units is pixels divided by dpi, times this factor: a
            // 32-pixel-wide icon at 96 dpi gives 32/96 × 0.6 = 0.2.
            var switchIconWidth = 0.6f;// in 32x32
            var switchIconOverlay = 0.2f; // ex: 6.4px/32 in terms of Master shape's overall Y
            // Used both as the outline thickness of switch and router shapes and as the thickness
            // of every connector flagged in linkQualityLookup.
            var switchBorder = 1 / 36f; // 2px for change to Line Thickness
                                        // 1/72 is border for 72dpi

            try
            {
                // The template supplies the masters referenced by number below; only page 1 is
                // edited.
                var templateBytes = Properties.Resources.Layer23VisioTemplate;
                string tempFile = workingDirectory + "\\" + "tmp." + "vsdx";
                var vsd = VisioDocument.CreateFromTemplate(templateBytes, tempFile);
                var page = vsd.GetPage(1);

                // Maps each placed node to its Visio shape id; connectors resolve both of their
                // ends through this map. HUB nodes without an image are never placed and so get no
                // entry.
                var shapeIdLookup = new Dictionary<ShapeNode, int>();
                // Keyed by the image's hash code, so an image object shared by several nodes is
                // embedded once; the value is the relationship id returned when the image was
                // added.
                var imageLookup = new Dictionary<int, string>();
                // Only switches get entries, so only switch shapes receive a custom outline color.
                var switchIconLineColorLookup = new Dictionary<ShapeNode, Color>();
                // Per link, holds the connector color and whether the link gets the thicker
                // switchBorder line. Later loops overwrite earlier ones: hubs, then L2 hubs, then
                // switches, then routers. A hub-to-switch link therefore ends up with the switch's
                // color, and a switch-to-router link with the router's.
                var linkQualityLookup = new Dictionary<DiagramLink, Tuple<Color, bool>>();

                // hubColorCounter is shared by the HUB and L2HUB loops, and switchColorCounter by
                // the switch and router loops, so each gradient continues across both node kinds.
                var switchColorCounter = 0;
                var hubColorCounter = 0;

                var hubs = new List<ShapeNode>();
                var l2Hubs = new List<ShapeNode>();
                var switches = new List<ShapeNode>();
                var routers = new List<ShapeNode>();

                //layer hubs first
                foreach (ShapeNode node in diagram.Nodes)
                {

                    // A null Tag gives a null tag, which matches no list, so such nodes get no
                    // color assignments.
                    string tag = node.Tag?.ToString();
                    if (tag == "HUB")
                    {
                        hubs.Add(node);
                    }

                    if (tag == "L2HUB")
                    {
                        l2Hubs.Add(node);
                    }
                    if (tag == "SWITCH")
                    {
                        switches.Add(node);
                    }
                    else if (tag == "ROUTER")
                    {
                        routers.Add(node);
                    }
                }

                foreach (var hub in hubs)
                {
                    // Each hub gets the next step of the gradient that
                    // NetworkLayer23Diagram2.GetColorGradient builds from pure blue, and all of
                    // that hub's links share it.
                    var color = NetworkLayer23Diagram2.GetColorGradient(System.Drawing.Color.FromArgb(0, 0, 255), hubColorCounter);
                    foreach (var l in hub.GetAllLinks())
                    {
                        linkQualityLookup[l] = new Tuple<Color, bool>(color, false);
                    }

                    hubColorCounter++;
                    // The counter runs from 0 to 20, giving 21 steps: after the 21st hub it goes
                    // 20 → 21 → 0, so the 22nd hub reuses the first color.
                    if (hubColorCounter > 20)
                    {
                        hubColorCounter = 0;
                    }
                }
                foreach (var l2Hub in l2Hubs)
                {
                    // L2 hubs pick up the hub counter where the HUB loop left it, so their colors
                    // follow on from the last HUB's.
                    var color = NetworkLayer23Diagram2.GetColorGradient(System.Drawing.Color.FromArgb(0, 0, 255), hubColorCounter);
                    foreach (var l in l2Hub.GetAllLinks())
                    {
                        linkQualityLookup[l] = new Tuple<Color, bool>(color, false);
                    }

                    hubColorCounter++;
                    if (hubColorCounter > 20)
                    {
                        hubColorCounter = 0;
                    }
                }

                foreach (var networkSwitch in switches)
                {
                    // The same color is used for the switch's shape outline and for all of its
                    // links, which ties the links visually to their switch.
                    var color = NetworkLayer23Diagram2.GetSwitchColorGradient(System.Drawing.Color.Black, switchColorCounter);
                    switchIconLineColorLookup[networkSwitch] = color;

                    foreach (var l in networkSwitch.GetAllLinks())
                    {
                        linkQualityLookup[l] = new Tuple<Color, bool>(color, true);
                    }

                    switchColorCounter++;
                    //limit to only a few colors
                    if (switchColorCounter > 15)
                    {
                        switchColorCounter = 0;
                    }
                }

                // Routers continue the switch counter, so the first router takes the step after
                // the last switch. Routers get no outline-color entry, so their shapes keep the
                // default line color.
                foreach (var router in routers)
                {
                    var color = NetworkLayer23Diagram2.GetSwitchColorGradient(System.Drawing.Color.Black, switchColorCounter);

                    foreach (var l in router.GetAllLinks())
                    {
                        linkQualityLookup[l] = new Tuple<Color, bool>(color, true);
                    }

                    switchColorCounter++;
                    //limit to only a few colors
                    if (switchColorCounter > 15)
                    {
                        switchColorCounter = 0;
                    }
                }

                // Page extents start at zero and are raised only by non-HUB shapes; HUB images do
                // not enlarge the page.
                float maxX = 0;
                float maxY = 0;

                // add the shapes to the page
                foreach (ShapeNode node in diagram.Nodes)
                {
                    // The repaint rectangle's center, divided by the multiplier, positions each
                    // shape.
                    var repaintRect = node.GetRepaintRect(false);

                    string tag = node.Tag?.ToString();

                    // HUB nodes are drawn only as a standalone image with a connection point, not
                    // as a master shape with text.
                    if (tag == "HUB")
                    {
                        if (node.Image != null)
                        {
                            // A repeat of this key reuses the stored relationship id instead of
                            // adding the image again.
                            var key = node.Image.GetHashCode();

                            string imageRelationshipId;

                            if (imageLookup.ContainsKey(key))
                            {
                                imageRelationshipId = imageLookup[key];
                            }
                            else
                            {
                                // Files are numbered from the current count: image0.png,
                                // image1.png and so on.
                                imageRelationshipId = vsd.AddImageToPage(1, $"image{imageLookup.Count()}.png", node.Image);
                                imageLookup.Add(key, imageRelationshipId);
                            }

                            var imageShape = new VisioXMLUtil.ImageShape()
                            {
                                PinX = (repaintRect.X + repaintRect.Width / 2) / visioMasterOverallMultiplier,
                                PinY = (repaintRect.Y + repaintRect.Height / 2) / visioMasterOverallMultiplier,
                                Height = node.Image.Height / node.Image.VerticalResolution * switchIconWidth,
                                Width = node.Image.Width / node.Image.HorizontalResolution * switchIconWidth,
                                Rel = imageRelationshipId
                            };

                            // The returned id lets connectors attach to the hub image.
                            var shapeId = VisioXMLUtil.AddImageShapeWithConnectionPoint(vsd, page, imageShape);

                            shapeIdLookup.Add(node, shapeId);
                        }
                    }
                    else
                    {
                        // Every node that is not a HUB, including L2HUB and untagged nodes,
                        // becomes an instance of master 2 labeled with the node text.
                        var shape = new VisioXMLUtil.Shape()
                        {
                            PinX = (repaintRect.X + repaintRect.Width / 2) / visioMasterOverallMultiplier,
                            PinY = (repaintRect.Y + repaintRect.Height / 2) / visioMasterOverallMultiplier,
                            VerticalTextAlign = 2,
                            Text = node.Text,
                            Master = 2
                        };

                        if (switchIconLineColorLookup.ContainsKey(node))
                        {

                            shape.LineColor = switchIconLineColorLookup[node];
                        }
                        // Routers and switches get the major-device fill and the thin switchBorder
                        // outline; all other nodes get a light blue fill and the master's default
                        // outline.
                        if (tag == "ROUTER" || tag == "SWITCH")
                        {
                            shape.FillColor = NetworkLayer23Diagram2.majorDeviceColor;
                            shape.LineThickness = switchBorder;
                        }
                        else
                            shape.FillColor = System.Drawing.Color.FromArgb(220, 220, 255);
                        // The id is recorded before the icon is added, because the icon is pinned
                        // to it.
                        var shapeId = VisioXMLUtil.AddShape(vsd, page, shape);

                        shapeIdLookup.Add(node, shapeId);

                        // Right and bottom edges, not centers, so the page covers each shape
                        // entirely.
                        maxX = Math.Max(maxX, (repaintRect.X + repaintRect.Width) / visioMasterOverallMultiplier);
                        maxY = Math.Max(maxY, (repaintRect.Y + repaintRect.Height) / visioMasterOverallMultiplier);


                        // layer icons as child to the nodes
                        if (node.Image != null)
                        {
                            var key = node.Image.GetHashCode();

                            string imageRelationshipId;

                            if (imageLookup.ContainsKey(key))
                            {
                                imageRelationshipId = imageLookup[key];
                            }
                            else
                            {
                                imageRelationshipId = vsd.AddImageToPage(1, $"image{imageLookup.Count()}.png", node.Image);
                                imageLookup.Add(key, imageRelationshipId);
                            }

                            var imageShape = new VisioXMLUtil.ImageShape()
                            {
                                Height = node.Image.Height / node.Image.VerticalResolution * switchIconWidth,
                                Width = node.Image.Width / node.Image.HorizontalResolution * switchIconWidth,
                                // positioning the image overlay relative to the parent shape
                                PinX = 0,
                                PinY = switchIconOverlay,
                                Rel = imageRelationshipId,
                                PinToId = shapeId
                            };

                            VisioXMLUtil.AddImageShape(vsd, page, imageShape);
                        }
                    }
                }

                // now add the connections between them
                foreach (var sourceNode in shapeIdLookup.Keys)
                {
                    foreach (DiagramLink link in sourceNode.GetAllOutgoingLinks())
                    {
                        var destinationNode = link.Destination as ShapeNode;
                        var connector = new VisioXMLUtil.Connector()
                        {
                            Shape1 = shapeIdLookup[sourceNode],
                            Shape2 = shapeIdLookup[destinationNode],
                            AnchorIndex1 = 9,
                            AnchorIndex2 = 9,
                            AnchorPart1 = 100,
                            AnchorPart2 = 100,
                            Master = 6
                        };

                        var sourceTag = sourceNode.Tag?.ToString();
                        var destinationTag = destinationNode.Tag?.ToString();

                        // A hub end uses anchor index 1 instead of 9, matching the connection
                        // point added with the hub image. When both ends are hubs, only the source
                        // end changes, because of the else.
                        if (sourceTag == "HUB")
                        {
                            connector.AnchorIndex1 = 1;
                        }
                        else if (destinationTag == "HUB")
                        {
                            connector.AnchorIndex2 = 1;
                        }

                        // Links that touch no hub, switch or router have no entry and keep the
                        // master's default color and thickness.
                        if (linkQualityLookup.ContainsKey(link))
                        {
                            var colorAndSwitchify = linkQualityLookup[link];
                            connector.Color = colorAndSwitchify.Item1;

                            // Only links coming from the switch and router loops are flagged, so
                            // only those get the thicker line.
                            if (colorAndSwitchify.Item2)
                            {

                                connector.Thickness = switchBorder;
                            }
                        }

                        // Links between an L2HUB and a router or switch, in either direction, get
                        // line pattern 2; all other links keep the default pattern.
                        if ((sourceTag == "L2HUB" && (destinationTag == "ROUTER" || destinationTag == "SWITCH")) ||
                            (destinationTag == "L2HUB" && (sourceTag == "ROUTER" || sourceTag == "SWITCH")))
                        {
                            connector.LinePattern = 2;
                        }
                        VisioXMLUtil.AddStraightConnector(vsd, page, connector);
                    }
                }

                // The page is sized to the furthest right and bottom edges found among non-HUB
                // shapes.
                VisioXMLUtil.ResizePage(vsd, 1, maxX, maxY);
                // Saving the page and then the package writes the temp file, and this must happen
                // before its bytes are read back.
                vsd.SavePage(1, page);
                vsd.SavePackage();

                //   pull file out to stream
                byte[] fileBytes = File.ReadAllBytes(tempFile);
                outStream.Write(fileBytes, 0, fileBytes.Length);
                File.Delete(tempFile);
            }
            catch (Exception e)
            {
                // A failure anywhere above is only printed, leaving outStream untouched or
                // partially written.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// The thread culture is swapped for the report's culture and put back after the document
        /// is saved or generation fails. Section numbers are computed twice with the same rules:
        /// once for the table of contents, and once for the headings.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(ReportTheme theme, AssessmentData data, Stream outStream, bool tryToLinkSwitches)
        {
            // Saved so the caller's formatting culture is restored at the end.
            var originalThreadCultureInfo = Thread.CurrentThread.CurrentCulture;

            try
            {
                // An empty culture falls back to en-US. An unknown culture name throws, and the
                // empty catch leaves the current culture in place.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
            }
            catch
            {
            }

            // The style must be set to landscape, with its header padding, before
            // SetHeadersAndFooters and AddCoverTable read it.
            _reportStyle = data.reportStyle;
            _reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;
            try
            {

                var docUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);

                var doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                // The section gets the shared margins and the style's landscape page size, and is
                // the only section of the document.
                var section = new Section() { PageMargins = margins };
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // The header carries the localized report title and the report-family caption.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", $"Layer 2/3 Network Diagram"), IL8NHelper._getstring(category, "S2", $"NETWORK ASSESSMENT"));

                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", $"Network Assessment"), IL8NHelper._getstring(category, "S1", $"Layer 2/3 Network Diagram") };

                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Scan records must be loaded before GetSwitchesAndRouters and before
                // data.scanRecords is walked below.
                data.LoadAllScanRecords();
                var networkDevices = AssessmentData.GetSwitchesAndRouters(data.scanRecords);

                var diagram = NetworkLayer23Diagram2.GenerateFullDiagram(data, tryToLinkSwitches);
                // Tile size in pixels passed to SubDivideImageWithRetries. The result holds a
                // "Full" entry plus one bitmap per section, as AddSubDividedDiagrams expects.
                double diagramWidth = 2700;
                double diagramHeight = 1500;

                // The full image is rendered once here and reused for subdivision.
                var fullImage = NetworkLayer23Diagram2.CreateImageUnder5000(diagram);
                var subDivideImages = NetworkLayer23Diagram2.SubDivideImageWithRetries(fullImage, (int)diagramWidth, (int)diagramHeight);

                // ToC   
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", $"Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, lineBreaks: 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("FullDiagram", IL8NHelper._getstring(category, "S5", $"Complete Network Map"), "1 - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SubDiagram", IL8NHelper._getstring(category, "S6", $"Complete Network Map (Sub-divided)"), "2 - ", doc);
                // The loop stops at Count - 1 to leave out the "Full" entry. Example: Full plus
                // four sections gives Count 5 and entries 2.1 to 2.4. The same threshold of 10
                // elements decides whether the sections are written in the body.
                if (data.fullDiagramElementsCreate >= 10)
                    for (int i = 1; i < subDivideImages.Count; i++)
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Sub" + i.ToString(), IL8NHelper._getstring(category, "S7", $"Map Section") + " " + i.ToString(), "2." + i.ToString() + " - ", doc, 1);


                // With switches or routers present, Major Devices is 3 and Switch Connections is
                // 4, with entries 4.1 onward, and the appendices are 5 and 6. Without them, the
                // appendices are 3 and 4.
                var nextSection = 3;
                int nextSubSection;
                if (networkDevices.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MajorDiagram", IL8NHelper._getstring(category, "S8", $"Major Devices"), nextSection++ + " - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SwitchConnections", IL8NHelper._getstring(category, "S9", $"Switch Connections"), nextSection + " - ", doc);// nextSection is unchanged - this is desired

                    nextSubSection = 1;
                    foreach (var dev in networkDevices)
                    {
                        // Routers are skipped and do not advance nextSubSection, so the Device1,
                        // Device2… bookmarks count switches only, matching the body loop.
                        if (!dev.scanRecord.isSwitch)
                            continue;

                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Device" + nextSubSection.ToString(), ReportLayer23Detailed.GetDeviceIpAndName(dev), nextSection + "." + nextSubSection + " - ", doc, 1);
                        nextSubSection++;
                    }
                    // Advances past the Switch Connections number, which was used without
                    // incrementing above.
                    nextSection++;
                }

                OfficeWordAPIUtil.AddHyperlinkToBookmark("Appendix", IL8NHelper._getstring(category, "S10", $"Appendix I - All Devices and IP Addresses"), nextSection++ + " - ", doc);
                // Appendix II's number is used without incrementing because its two sub-entries,
                // .1 and .2, share it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AppendixII", IL8NHelper._getstring(category, "S30", $"Appendix II - Detailed Scan Results"), nextSection + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SNMP", IL8NHelper._getstring(category, "S32", $"Accessible via SNMP"), nextSection + ".1 - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NSNMP", IL8NHelper._getstring(category, "S33", $"Not Accessible via SNMP"), nextSection + ".2 - ", doc, 1);


                // Pixel widths passed to AddBmpToDoc: a bitmap wider than 864 is placed 9 inches
                // wide, and a narrower one is placed at its pixel size.
                var width = 864;
                var height = 480;

                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S11", $"FullDiagram"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S12", $"Complete Network Map"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The full map is placed at 4.5 inches high.
                AddDiagramToDoc(diagram, doc, width, height, new Unit(4.5, UnitType.Inch));
                // Records with no shapeNode count as unconnected; AddAppendix uses them to decide
                // each device's hadConnection flag.
                var unconnectedDevices = new List<ScanRecord>();
                foreach (var device in data.scanRecords)
                {
                    if (device.shapeNode == null)
                        unconnectedDevices.Add(device);
                }

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S13", $"SubDiagram"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S14", $"Complete Network Map (Sub-divided)"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The threshold of 10 is appended as text between two localized fragments, so it
                // has to be kept in step with the check below.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", $"A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than") + " " + 10.ToString() + " " + IL8NHelper._getstring(category, "S16", $"elements") + ").", alignment: HorizontalAlignmentType.Left);

                if (data.fullDiagramElementsCreate >= 10)
                {
                    AddSubDividedDiagrams(doc, subDivideImages, diagramWidth, diagramHeight);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", $"Sub-divided map not generated. Less than") + " " + 10.ToString() + " " + IL8NHelper._getstring(category, "S18", $"connected devices were found."), HorizontalAlignmentType.Left, false, true, false);
                }

                // Reset so the headings repeat the table-of-contents numbering: 3 for Major
                // Devices, 4 for Switch Connections.
                nextSection = 3;
                if (networkDevices.Count > 0)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", $"MajorDiagram"), doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, nextSection++ + " - " + IL8NHelper._getstring(category, "S8", $"Major Devices"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The diagram variable is replaced here; the full diagram is no longer needed.
                    diagram = NetworkLayer23Diagram2.GenerateMajorDevicesDiagram(data);
                    AddDiagramToDoc(diagram, doc, width, height, new Independentsoft.Office.Unit(4.56, UnitType.Inch));
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", $"SwitchConnections"), doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, nextSection + " - " + IL8NHelper._getstring(category, "S9", $"Switch Connections"), "Heading 1");

                    nextSubSection = 1;
                    foreach (var dev in networkDevices)
                    {
                        if (!dev.scanRecord.isSwitch)
                            continue;
                        // A page break goes before every switch except the first, which shares the
                        // page of the Switch Connections heading.
                        if (nextSubSection != 1)
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", $"Device") + nextSubSection.ToString(), doc);
                        // The literal 4 matches nextSection, which is 4 at this point because it
                        // was incremented after the Major Devices heading.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, "4." + nextSubSection.ToString() + " - " + ReportLayer23Detailed.GetDeviceIpAndName(dev), "Heading 1");
                        // Each switch gets its own diagram, generated from that device.
                        diagram = NetworkLayer23Diagram2.GenerateDeviceDiagram(data, dev);
                        AddDiagramToDoc(diagram, doc, width, height, new Independentsoft.Office.Unit(4.5, UnitType.Inch));
                        nextSubSection++;
                    }
                    nextSection++;
                }

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("Appendix", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, nextSection++ + " - " + IL8NHelper._getstring(category, "S10", $"Appendix I - All Devices and IP Addresses"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", $"Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests)."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // AddAppendix sorts unconnectedDevices in place and rewrites the skip flag on
                // every scan record.
                AddAppendix(data, networkDevices, unconnectedDevices, doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("AppendixII", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, nextSection++ + " - " + IL8NHelper._getstring(category, "S30", $"Appendix II - Detailed Scan Results"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AppendixII(doc, data, networkDevices);

                ((Independentsoft.Office.OfficeDocument)doc).Save(outStream);

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Runs after the catch, so the caller's culture is also restored when generation fails
            // inside the try.
            Thread.CurrentThread.CurrentCulture = originalThreadCultureInfo;
        }

        /// <summary>
        /// The diagram is rendered with CreateImageUnder5000 and set to 600 dpi before insertion
        /// without a border.
        /// </summary>
        public static void AddDiagramToDoc(MindFusion.Diagramming.Diagram diagram, WordDocument doc, double pageWidth, double pageHeight, Independentsoft.Office.Unit imageHeight)
        {
            var bmp = NetworkLayer23Diagram2.CreateImageUnder5000(diagram);
            bmp.SetResolution(600, 600);
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false, imageHeight);
        }

        /// <summary>
        /// Uses a default image height of 5 inches; AddSubDividedDiagrams uses this overload for
        /// its bordered sections.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder)
        {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, withBorder, new Independentsoft.Office.Unit() { Value = 5, Type = Independentsoft.Office.UnitType.Inch });
        }

        /// <summary>
        /// The bitmap is encoded as PNG. If it is wider than pageWidth pixels, it is placed at a
        /// fixed 9-inch width with imageHeight, or 5 inches when imageHeight is null, plus an
        /// optional dashed Accent1 border. Otherwise it is placed at its pixel size with no border.
        /// Example: a 2000-pixel bitmap with imageHeight 4.5 in becomes 9 × 4.5 inches. The picture
        /// goes into its own centered paragraph.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder, Independentsoft.Office.Unit imageHeight)
        {
            int width = 0;

            width = bmp.Width;

            DrawingObject drawObj = null;
            MemoryStream memStm = new MemoryStream();
            bmp.Save(memStm, ImageFormat.Png);
            if (width > pageWidth)
            {
                Outline border = null;
                if (withBorder)
                {
                    border = new Outline()
                    {
                        SolidFill = new SolidFill() { ColorChoice = new SchemeColor() { Value = SchemeColorValue.Accent1 } },
                        LineWidth = new Independentsoft.Office.Unit(0.25, Independentsoft.Office.UnitType.Point),
                        PresetLineDash = PresetLineDash.Dash,
                        CompoundLineType = CompoundLineType.Single
                    };
                }

                if (imageHeight != null)
                {
                    drawObj = Graphics.GetPicture(memStm.ToArray(), new Independentsoft.Office.Unit(9, Independentsoft.Office.UnitType.Inch), imageHeight, border);
                }
                else
                {
                    drawObj = Graphics.GetPicture(memStm.ToArray(), new Independentsoft.Office.Unit(9, Independentsoft.Office.UnitType.Inch), new Independentsoft.Office.Unit(5, Independentsoft.Office.UnitType.Inch), border);
                }
            }
            else
            {
                drawObj = Graphics.GetPicture(memStm.ToArray(), bmp.Width, bmp.Height);
            }


            Run run = new Run();
            run.Add(drawObj);
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            p.Add(run);
            p.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            doc.Body.Add(p);
        }

        public static void AddAppendix(AssessmentData data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc)
        {
            // Column widths passed to the header row and to every data row.
            var rowWidth = new int[] { 35, 15, 50 };

            var SortedScanRecord = new ScanRecordComparerByIp();

            // Sorting happens in place on the caller's list; below, the list is only searched by
            // IP.
            nonConnectedDevices.Sort(SortedScanRecord);

            // Reset first because the skip flags persist on the records between calls.
            foreach (var record in data.scanRecords)
                record.skip = false;

            foreach (var record in networkDevices)
            {
                // Starting at 1 keeps each network device's first address and hides the scan
                // records of its other addresses, so a multi-address switch is listed once.
                for (var i = 1; i < record.ipList.Count; ++i)
                {
                    foreach (var dataRecord in data.scanRecords)
                    {
                        if (record.ipList[i] == dataRecord.Ip)
                        {
                            dataRecord.skip = true;
                            break;
                        }
                    }
                }
            }

            //
            // Build hostname-only list.
            //

            var hostNameOnly = new SortedDictionary<string, NetworkDevice>();

            foreach (var record in data.scanRecords)
            {
                if (record.skip)
                    continue;

                // Hostnames are compared upper-cased, so names that differ only in case merge into
                // one row.
                var hostName = record.Hostname.ToUpper();

                // Only real hostnames qualify: not empty and not equal to the IP. The first record
                // with a name keeps the entry, and later ones add only their IPs in the next pass.
                if (hostName == "" || hostName == record.Ip || hostNameOnly.ContainsKey(hostName))
                    continue;

                NetworkDevice device = new NetworkDevice();
                device.scanRecord = record;
                device.ipList.Add(record.Ip);

                hostNameOnly.Add(hostName, device);
            }

            //
            // Build mixed-mode list.
            //

            var mixedMode = new Dictionary<string, NetworkDevice>();

            foreach (var record in data.scanRecords)
            {
                if (record.skip)
                    continue;

                var hostName = record.Hostname.ToUpper();

                // Every non-skipped record with a qualifying hostname adds its IP to that
                // hostname's entry, without duplicates. The others go to mixedMode, keyed by the
                // hostname, or by the IP when the hostname is empty; the first record for a key
                // wins.
                if (hostNameOnly.ContainsKey(hostName))
                {
                    if (!hostNameOnly[hostName].ipList.Contains(record.Ip))
                        hostNameOnly[hostName].ipList.Add(record.Ip);
                }
                else
                {
                    NetworkDevice device = new NetworkDevice();
                    device.scanRecord = record;
                    device.ipList.Add(record.Ip);

                    if (hostName == "") hostName = record.Ip;

                    if (!mixedMode.ContainsKey(hostName))
                    {
                        mixedMode.Add(hostName, device);
                    }
                }
            }

            // When a device's primary IP is a key in either list, that entry takes the device's
            // full address list.
            foreach (var record in networkDevices)
            {
                if (hostNameOnly.ContainsKey(record.scanRecord.Ip))
                    hostNameOnly[record.scanRecord.Ip].ipList = record.ipList;
                else if (mixedMode.ContainsKey(record.scanRecord.Ip))
                    mixedMode[record.scanRecord.Ip].ipList = record.ipList;
            }

            //
            // Mark as either having connections or not.
            //

            foreach (var entry in hostNameOnly)
            {
                // A device counts as connected if at least one of its IPs is not among the
                // unconnected records. With IPs A and B and only A unconnected, B is not found, so
                // the flag is true. An empty list gives false.
                var record = entry.Value;
                var isConnected = false;

                foreach (var ip in record.ipList)
                {
                    var wasFound = false;

                    foreach (var notConnected in nonConnectedDevices)
                    {
                        if (notConnected.Ip == ip)
                        {
                            wasFound = true;
                            break;
                        }
                    }

                    if (!wasFound)
                    {
                        isConnected = true;
                        break;
                    }
                }

                record.hadConnection = isConnected;
            }

            // Same rule as above, applied to the mixed-mode entries.
            foreach (var entry in mixedMode)
            {
                var record = entry.Value;
                var isConnected = false;

                foreach (var ip in record.ipList)
                {
                    var wasFound = false;

                    foreach (var notConnected in nonConnectedDevices)
                    {
                        if (notConnected.Ip == ip)
                        {
                            wasFound = true;
                            break;
                        }
                    }

                    if (!wasFound)
                    {
                        isConnected = true;
                        break;
                    }

                }
                record.hadConnection = isConnected;
            }

            //
            // Sort the mixed-mode list.
            //

            var mixedModeList = new List<NetworkDevice>();

            foreach (var entry in mixedMode)
                mixedModeList.Add(entry.Value);

            var sortedMixedComparer = new NetworkDeviceComparerByIp();

            mixedModeList.Sort(sortedMixedComparer);


            var table = OfficeWordAPIUtil.BasicTable();
            var header = new[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", $"Hostname"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", $"IP Address(es)"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", $"Device Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true) };

            // Mixed-mode rows are written before hostname rows, so rows without a real hostname
            // lead the table.
            OfficeWordAPIUtil.CreateHeaderRow(header, rowWidth, "", table);

            //
            // Render device tables.
            //

            foreach (var entry in mixedModeList)
            {
                // These entries have no usable hostname, so the joined IP text fills both the
                // hostname and the address columns.
                var ips = string.Join(", ", entry.ipList.ToArray());
                var hostName = ips;
                // The device type is looked up from the first record together with the joined IP
                // text.
                var systemType = data.GetGlobalSystemType(entry.scanRecord, ips);

                Independentsoft.Office.Word.Paragraph[] row = {
                    OfficeWordAPIUtil.CreateParagraph(hostName, Independentsoft.Office.Word.HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(ips, Independentsoft.Office.Word.HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(systemType, Independentsoft.Office.Word.HorizontalAlignmentType.Left) };

                OfficeWordAPIUtil.CreateRow(row, rowWidth, table);
            }


            foreach (var entry in hostNameOnly)
            {
                var record = entry.Value;
                var ips = string.Join(", ", record.ipList.ToArray());
                var hostName = entry.Key;
                var systemType = data.GetGlobalSystemType(record.scanRecord, ips);
                // A row that fails to build is dropped silently, and the rest of the table is
                // still written.
                try
                {
                    Independentsoft.Office.Word.Paragraph[] row = {
                        OfficeWordAPIUtil.CreateParagraph(hostName, Independentsoft.Office.Word.HorizontalAlignmentType.Left),
                        OfficeWordAPIUtil.CreateParagraph(ips, Independentsoft.Office.Word.HorizontalAlignmentType.Left),
                        OfficeWordAPIUtil.CreateParagraph(systemType, Independentsoft.Office.Word.HorizontalAlignmentType.Left) };
                    OfficeWordAPIUtil.CreateRow(row, rowWidth, table);
                }
                catch
                {

                }
            }

            // Text size is applied to the whole table after all rows are added.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Requires a "Full" key, which is written first at 4.5 inches high. Every other entry
        /// becomes its own numbered section page, in enumeration order.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, Dictionary<string, Bitmap> bmps, double pageWidth, double pageHeight)
        {
            var width = 864;
            var height = 480;

            AddBmpToDoc(bmps["Full"], doc, width, height, false, new Independentsoft.Office.Unit(4.5, UnitType.Inch));
            int i = 1;
            foreach (KeyValuePair<string, Bitmap> item in bmps)
            {
                if (item.Key == "Full")
                    continue;
                OfficeWordAPIUtil.AddPageBreak(doc);
                // Bookmarks Sub1, Sub2… match the table-of-contents links built from the same
                // count.
                OfficeWordAPIUtil.AddBookmark("Sub" + i.ToString(), doc);
                // The post-increment runs after both numbers are formatted, so the first heading
                // reads 2.1 … Map Section 1 and i then becomes 2.
                OfficeWordAPIUtil.AddParagraphStyle(doc, "\t2." + i.ToString() + " - " + IL8NHelper._getstring(category, "S7", $"Map Section") + " " + (i++).ToString(), "Heading 2");


                // Sections use the 5-inch-height overload with a dashed border when wider than 864
                // pixels.
                AddBmpToDoc(item.Value, doc, width, height, true);
            }
        }

        /// <summary>
        /// The intro text depends on whether any switches or routers were found. The SNMP and NSNMP
        /// bookmarks are placed just before their tables so the table-of-contents entries .1 and .2
        /// point at them.
        /// </summary>
        public static void AppendixII(WordDocument doc, AssessmentData data, List<NetworkDevice> networkDevices)
        {
            if (networkDevices.Count < 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S29", $"Limited Layer 2 Information."), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S28", $"No switches or routers were accessible via SNMP. Layer 2 detection requires at least one Layer 2 device (i.e., a switching router or a managed switch). Please verify that the SNMP Read Community is valid for the device. The SNMP community string can be checked using any MIB browser. The tables below show systems that were able to be accessed via SNMP and those that were not able to be accessed. Not all computers need to be accessible via SNMP, but all primary network devices should be to get the best complete picture."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S31", $"The following information shows additional detail for the scan. It indicates which devices were accessible via SNMP. If additional managed network devices appear in the Not Accessible via SNMP section, you may wish to enable SNMP and ensure you have the proper read community string."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBookmark("SNMP", doc);
            NetworkLayer23DetailedReport.AddDiscoveredWithSnmpTable(doc, data);
            OfficeWordAPIUtil.AddBookmark("NSNMP", doc);
            NetworkLayer23DetailedReport.AddDiscoveredWithoutTable(doc, data);

        }
    }
}
