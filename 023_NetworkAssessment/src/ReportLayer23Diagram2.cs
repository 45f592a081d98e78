/*
 * Builds a Word report of network topology maps from scan data, and can also export the full map
 * as a centered JPEG or as zipped Visio pages. GenerateFullDiagram, GenerateMajorDevicesDiagram
 * and GenerateDeviceDiagram each resize the shared static icons, call a matching Build method that
 * turns switch forwarding tables (learned MAC to port) into shape nodes and links, then arrange
 * the result with a spring layout and fit the canvas to it. The Build methods store each node on
 * its ScanRecord.shapeNode after clearing those fields, so the scan records are shared mutable
 * state and only one diagram's placements exist at a time. GenerateAssessmentDiagramDocument
 * drives the document: cover, table of contents of bookmark links, full map, sub-divided map,
 * major devices map, one map per switch and an appendix table.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using Ionic.Zip;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using Drawing = Independentsoft.Office.Word.Drawing;
using WdColor = Independentsoft.Office.Word.Color;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using System.Globalization;
using System.Threading;
using System.Drawing.Imaging;
using Independentsoft.Office.Word.ListParagraphs;

using Independentsoft.Office;
namespace NetworkAssessment {
    /// <summary>
    /// Every member is static. Building a diagram overwrites the icon fields and the shapeNode
    /// field of every ScanRecord in the model, and the document path mutates the shared
    /// _reportStyle, so two generations running at the same time in one process would see each
    /// other's changes.
    /// </summary>
    public class ReportLayer23Diagram2 {

        /// <summary>
        /// Element count threshold for the sub-divided map, compared with
        /// data.fullDiagramElementsCreate as filled by BuildNetworkDiagram. With 9 counted elements
        /// the table of contents omits the 2.x entries and section 2 prints a notice instead; with
        /// 10 or more, six map sections are produced. The same number is printed in the section
        /// description and in the notice text.
        /// </summary>
        private static int subDividedSectionElements = 10;

        /// <summary>
        /// Device icons read by CreateShapeNode. Each Generate*Diagram call replaces these fields
        /// with resized copies of their current values before building, so a node always gets the
        /// most recently resized version; the hub icon is used by the Build methods for ports with
        /// several devices.
        /// </summary>
        static System.Drawing.Image routerImage = Properties.Resources.sd_router;
        static System.Drawing.Image switchImage = Properties.Resources.sd_switch;
        static System.Drawing.Image hubImage = Properties.Resources.sd_hub;
        static System.Drawing.Image serverImage = Properties.Resources.sd_server;
        static System.Drawing.Image workstationImage = Properties.Resources.sd_workstation;
        static System.Drawing.Image printerImage = Properties.Resources.sd_printer;


        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(218, 238, 243);
        /// <summary>
        /// Header fill set on the appendix table's first row by AddAppendix;
        /// ApplyTableStyleForAppendix later repaints that row with its own header color before the
        /// table is added to the document.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        public static System.Drawing.Color linkColorNormal = System.Drawing.Color.FromArgb(55, 55, 55);
        public static System.Drawing.Color linkColorTrunk = System.Drawing.Color.FromArgb(33, 0, 0);
        public static System.Drawing.Color linkColorCombo = System.Drawing.Color.FromArgb(0, 0, 11);

        /// <summary>
        /// Style shared by the document and Visio entry points. It is assigned on each call and
        /// then mutated (landscape flag, header padding, report name), so those changes remain on
        /// the caller's style object after the call returns.
        /// </summary>
        private static style.IReportStyle _reportStyle = null;

        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        /// <summary>
        /// Centers the large section numbers both ways inside each tile rectangle when
        /// SubDivideImage annotates the full map.
        /// </summary>
        public static StringFormat centerStringFormat = new StringFormat()
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center
        };
        /// <summary>
        /// Fill color for switch and router nodes in all three diagram kinds; BuildDeviceDiagram
        /// paints the focused switch yellow so it differs from these.
        /// </summary>
        static System.Drawing.Color majorDeviceColor = System.Drawing.Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Font name passed to every heading, paragraph and table row this class adds.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static WdColor _gray65 = new WdColor(System.Drawing.Color.FromArgb(89, 89, 89));

        /// <summary>
        /// Runs the document generator into a memory stream and returns its contents.
        /// GenerateAssessmentDiagramDocument catches and logs its own exceptions, so a failure
        /// before the save gives an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle,NetworkAssessmentModel data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDiagramDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Exports the full network diagram as Visio .vdx pages packed into a zip whose bytes are
        /// copied to outStream. The intermediate files page0.vdx and tmpzip.zip are written into
        /// workingDirectory, which must exist and be writable, and are deleted after use. outStream
        /// is written to but neither flushed nor closed here; the caller owns it.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdzip(style.IReportStyle reportStyle,
            Stream outStream, NetworkAssessmentModel data, string workingDirectory)
        {
            _reportStyle = reportStyle;
            List<Diagram> vdxList = new List<Diagram>();

            // Only the full diagram is exported; each list entry becomes its own page file named
            // after its index, so adding diagrams to this list adds page1.vdx, page2.vdx and so on
            // to the archive.
            MindFusion.Diagramming.Diagram fullDiagram = GenerateFullDiagram(data);
            vdxList.Add(fullDiagram);

            // The path is joined with a backslash, so workingDirectory is given as a plain
            // directory path. The zip is built on disk and read back afterwards rather than built
            // in memory.
            string tempWorkingDirectory = workingDirectory + @"\tmpzip.zip";
            List<string> vdxFilesAdded = new List<string>();
            using (ZipFile zip = new ZipFile())
            {
                for (int i = 0; i < vdxList.Count; i++)
                {
                    string fileName = workingDirectory + @"\page" + i + ".vdx";
                    Diagram diagram = vdxList[i];

                    MindFusion.Diagramming.Export.VisioExporter vdxe = new MindFusion.Diagramming.Export.VisioExporter();
                    // Library export options: shape groups are kept as Visio groups and items
                    // marked invisible are written as well.
                    vdxe.CreateVisioGroups = true;
                    vdxe.ExportInvisibleItems = true;
                    vdxe.Export(diagram, fileName);

                    // Stored at the archive root, so the zip holds page0.vdx with no directory
                    // prefix.
                    zip.AddFile(fileName, @"/");
                    vdxFilesAdded.Add(fileName);
                }
                zip.Save(tempWorkingDirectory);

                // The page files are deleted only after zip.Save, because the save reads them from
                // disk.
                foreach (string fileName in vdxFilesAdded)
                {
                    File.Delete(fileName);
                }

                // The whole archive is loaded into memory and written in one call before the
                // temporary zip is removed.
                byte[] fileBytes = File.ReadAllBytes(tempWorkingDirectory);
                outStream.Write(fileBytes, 0, fileBytes.Length);
                File.Delete(tempWorkingDirectory);
            }
        }

        /// <summary>
        /// Returns the first codec from GetImageDecoders whose FormatID equals the format's Guid,
        /// or null when none matches.
        /// </summary>
        public static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
                if (codec.FormatID == format.Guid)
                    return codec;
            return null;
        }

        /// <summary>
        /// Writes the JPEG produced by GenerateAssessmentDiagramJpegBytes to fname, replacing any
        /// existing file; the canvas handed to it is a fixed 10002 by 10002 pixels.
        /// </summary>
        public static void GenerateAssessmentDiagramJpegFile(NetworkAssessmentModel data, float width, float height, string fname)
        {
            byte[] imageBytes = GenerateAssessmentDiagramJpegBytes(data, 10002, 10002);
            System.IO.File.WriteAllBytes(fname, imageBytes);
        }

        /// <summary>
        /// Renders the full diagram, scales it uniformly to fit a width by height canvas, centers
        /// it on white and returns JPEG bytes. Any exception, including one from building or
        /// rendering the diagram, is caught and null is returned, so callers must check for null.
        /// </summary>
        public static byte[] GenerateAssessmentDiagramJpegBytes(NetworkAssessmentModel data, float width, float height)
        {
            try
            {
                Diagram fullDiagram = GenerateFullDiagram(data);
                Bitmap fullBitmap = fullDiagram.CreateImage();

                // The smaller ratio keeps the aspect ratio and the whole picture inside the
                // canvas. Example: a 2000 by 1000 render on a 10002 by 10002 canvas gives
                // min(5.001, 10.002) = 5.001, so it is drawn 10002 by 5001 at a top offset of
                // (10002 - 5001) / 2 = 2500. The ratio can exceed 1, enlarging small renders.
                float scale = Math.Min(width / fullBitmap.Width, height / fullBitmap.Height);

                Bitmap newBmp = new Bitmap((int)width, (int)height);
                System.Drawing.Graphics newBmpGraph = System.Drawing.Graphics.FromImage(newBmp);

                int scaledWidth = (int)(fullBitmap.Width * scale);
                int scaledHeight = (int)(fullBitmap.Height * scale);

                // JPEG has no alpha channel, so the margins around the centered picture are
                // painted white first instead of being left as the new bitmap's empty pixels.
                newBmpGraph.FillRectangle(System.Drawing.Brushes.White, newBmpGraph.VisibleClipBounds);
                newBmpGraph.DrawImage(fullBitmap, new System.Drawing.Rectangle(((int)width - scaledWidth) / 2,
                    ((int)height - scaledHeight) / 2, scaledWidth, scaledHeight));

                MemoryStream tmpStream = new MemoryStream();
                newBmp.Save(tmpStream, ImageFormat.Jpeg);
                return tmpStream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Creates or truncates fileName and writes the document into it through
        /// GenerateAssessmentDiagramDocument.
        /// </summary>
        public static void GenerateAssessmentDocumentFile(string fileName, style.IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            FileStream fs = new FileStream(fileName, FileMode.Create);
            GenerateAssessmentDiagramDocument(reportStyle, fs, data);
        }


        /// <summary>
        /// Justified body text framed by an empty paragraph on each side, used for the explanatory
        /// text under section headings.
        /// </summary>
        public static void AddSectionDescription(string text, Independentsoft.Office.Word.WordDocument body)
        {
            OfficeApiUtil.AddEmptyParagraph(body);
            OfficeApiUtil.AddParagraph(body, text, HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(body);
        }

        /// <summary>
        /// Builds the whole Word report and saves it to outStream. The thread culture is switched
        /// to data.Culture (en-US when that is null or empty) for the run and restored at the end.
        /// Section order is fixed: cover, table of contents, full map, sub-divided map, major
        /// devices, one page per switch, appendix. Table of contents links point at bookmark names
        /// added later, so a renamed bookmark or heading number must change in both places. Any
        /// exception while building is written to the console.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            //this is a hack because autorun application is lingering in another cultur not en-US, this fixes that.
            CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;

            // An unknown culture name makes the CultureInfo constructor throw; the empty catch
            // then leaves the thread's existing culture in place.
            try
            {
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
            }
            catch { }

            _reportStyle = reportStyle;

            _reportStyle = reportStyle;
            // These two settings are written onto the caller's style object before the headers,
            // footers and cover table are produced from it.
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;

            try
            {
                WordDocument doc = new WordDocument();

                // One section with shared margins and the style's landscape page size governs the
                // whole document.
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section sect = new Section();
                sect.PageMargins = margins;
                sect.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = sect;



                // Reuses the style definitions of the detailed layer 2/3 report.
                ReportLayer23Detailed.CreateStyles(doc);
                _reportStyle.SetHeadersAndFooters(doc
                    , "Layer 2/3 Network Diagram"
                    , "NETWORK ASSESSMENT"
                    );

                // ReportName is set on the style just before AddCoverTable is called with that
                // same style object.
                _reportStyle.ReportName = new List<string> { "Network Assessment" , "Layer 2/3 Network Diagram" };
                _reportStyle.AddCoverTable(doc);
                OfficeApiUtil.AddPageBreak(doc);

                // networkDevices, built from the GetNonAdDevices records, drives the switch list
                // in the table of contents, the per-switch sections and the appendix merge.
                List<ScanRecord> possibleDevices = data.GetNonAdDevices();
                List<NetworkDevice> networkDevices = data.GetNetworkDevices(possibleDevices, true);

                // Built before the table of contents because BuildNetworkDiagram sets
                // data.fullDiagramElementsCreate, which the check below reads to decide whether
                // the 2.x entries are listed. It also leaves shapeNode set on every placed record,
                // which the scan for unplaced devices depends on.
                Diagram fullDiagram = GenerateFullDiagram(data);

                OfficeApiUtil.AddParagraph(doc, "Table of Contents", "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Each link targets a bookmark name added later with AddBookmark; the third
                // argument is the number prefix shown in the entry.
                OfficeApiUtil.AddHyperlinkToBookmark("FullDiagram", "Complete Network Map",
                "1 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark("SubDiagram", "Complete Network Map (Sub-divided)",
                "2 - ", doc);

                // Same test as in the section 2 body, so the entries 2.1 to 2.6 are listed exactly
                // when AddSubDividedDiagrams creates the bookmarks Sub1 to Sub6.
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    for (int x = 1; x <= MAX_SUB_DIVIDED_SECTIONS; x++)
                        OfficeApiUtil.AddHyperlinkToBookmark("Sub" + x, "Map Section " + x, "\t2." + x + " - ", doc);
                }
                OfficeApiUtil.AddHyperlinkToBookmark("MajorDiagram", "Major Devices",
                 "3 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark("SwitchConnections", "Switch Connections",
                "4 - ", doc);

                // Numbers switches 4.1, 4.2 and so on in networkDevices order. The switch section
                // loop below restarts at 1 with the same filter, so the Device bookmarks and these
                // links line up.
                int count = 1;
                foreach (NetworkDevice nd in networkDevices)
                {
                    if (nd.scanRecord.isSwitch == false)
                        continue;

                    OfficeApiUtil.AddHyperlinkToBookmark("Device" + count, ReportLayer23Detailed.GetDeviceIpAndName(nd), "\t4." + count + " - ",
                        doc);
                    count++;
                }
                OfficeApiUtil.AddHyperlinkToBookmark("Appendix", "Appendix I - All Devices and IP Addresses",
                "5 - ", doc);

                // Bounding box handed to AddBmpToDoc for every picture; each image is scaled to
                // fit inside it while keeping its aspect ratio.
                double pageWidth = 850;
                double pageHeight = 450;


                #region FULL_DIAGRAM
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("FullDiagram", doc);
                OfficeApiUtil.AddParagraph(doc, "1 - Complete Network Map", "Heading11", _defaultFontName);

                AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);
                #endregion

                //devices that were not placed on the full map
                List<ScanRecord> nonConnectedDevices = new List<ScanRecord>();
                // This must run before GenerateMajorDevicesDiagram and GenerateDeviceDiagram,
                // because each of them clears every shapeNode and rebuilds it for its own diagram;
                // at this point the fields still reflect the full map.
                foreach (ScanRecord sr in data.ScanRecords)
                    if (sr.shapeNode == null)
                        nonConnectedDevices.Add(sr);

                #region SUBDIVIDED DIAGRAM
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("SubDiagram", doc);
                OfficeApiUtil.AddParagraph(doc, "2 - Complete Network Map (Sub-divided)", "Heading11", _defaultFontName);

                AddSectionDescription("A high number of devices " +
                    "can make it difficult to view the details of the Complete Network Map in its entirety. " +
                    "For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. " +
                    "(Sub-divided network maps are not generated for networks containing less than " +
                    subDividedSectionElements + " elements).", doc);

                // The section 2 heading and description are always present, even below the
                // threshold, so its table of contents link stays valid; only the map pages depend
                // on the count.
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    AddSubDividedDiagrams(doc, fullDiagram, pageWidth, pageHeight);
                }
                else
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, "Sub-divided map not generated. Less than " + subDividedSectionElements + " connected devices were found.", HorizontalAlignmentType.Justify, _defaultFontName, 22, false, true);
                }
                #endregion

                #region MAJOR DEVICES MAP
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("MajorDiagram", doc);
                OfficeApiUtil.AddParagraph(doc, "3 - Major Devices", "Heading11", _defaultFontName);

                // Reuses the variable; this rebuild clears and replaces every shapeNode, so the
                // full map's placements are no longer on the records after this call.
                fullDiagram = GenerateMajorDevicesDiagram(data);
                AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);
                #endregion

                #region INDIVIDUAL SWITCH CONNECTIONS
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("SwitchConnections", doc);
                OfficeApiUtil.AddParagraph(doc, "4 - Switch Connections", "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc);
                count = 1;
                foreach (NetworkDevice nd in networkDevices)
                {
                    if (nd.scanRecord.isSwitch == false)
                        continue;

                    // The first switch follows its section heading on the same page; each later
                    // switch starts on a new page.
                    if (count != 1)
                        OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddBookmark("Device" + count, doc);

                    OfficeApiUtil.AddParagraph(doc, "4." + count + " - " + ReportLayer23Detailed.GetDeviceIpAndName(nd), "Heading11",
                        _defaultFontName);
                    // A fresh diagram for each switch; building it resets the records' shapeNode
                    // fields again.
                    fullDiagram = GenerateDeviceDiagram(data, nd);

                    AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);
                    count++;
                }
                #endregion

                #region APPENDIX
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("Appendix", doc);
                OfficeApiUtil.AddParagraph(doc, "5 - Appendix I - All Devices and IP Addresses", "Heading11", _defaultFontName);
                AddSectionDescription("Below is a list of all discovered computers and network devices including those " +
                    "that we were unable to find connectivity information (gray text). This may be due a lack of " +
                    "responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices " +
                    "that did not respond to SNMP requests).", doc);

                // nonConnectedDevices decides which appendix rows are shown in gray.
                AddAppendix(data, networkDevices, nonConnectedDevices, doc);

                #endregion

                // Reached only when every step above succeeded; the document is written in a
                // single save.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown; unless the failure happens during the
                // save itself, nothing is written to outStream.
                Console.WriteLine(e);
            }
            //this is a hack because autorun application is lingering in another cultur not en-US, this fixes that.
            Thread.CurrentThread.CurrentCulture = oldCI;
        }

        /// <summary>
        /// Renders the diagram to a bitmap and places it as a centered picture scaled to the given
        /// box.
        /// </summary>
        public static void AddDiagramToDoc(MindFusion.Diagramming.Diagram diagram, WordDocument doc, double pageWidth, double pageHeight)
        {
            Bitmap source = diagram.CreateImage();
            AddBmpToDoc(source, doc, pageWidth, pageHeight);
        }

        /// <summary>
        /// Borderless form used for the full, major devices and per-switch maps.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight)
        {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false);
        }
        /// <summary>
        /// Adds the bitmap as a centered inline PNG picture scaled to fit inside pageWidth by
        /// pageHeight while keeping its aspect ratio. The run gets a single border when withBorder
        /// is set, as for the sub-divided tiles.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder)
        {
            double inchWidthMax = 0.0;
            double inchHeightMax = 0.0;
            double widthRatio = 0.0;
            int reportWidthEMU = 0;

            reportWidthEMU = bmp.Width;
            widthRatio = reportWidthEMU / pageWidth;

            // Pixels per page unit on each axis; the larger of the two is the divisor that makes
            // both sides fit.
            inchWidthMax = bmp.Width / pageWidth;
            inchHeightMax = bmp.Height / pageHeight;

            MemoryStream s = new MemoryStream();
            bmp.Save(s, ImageFormat.Png);

            int wide = Convert.ToInt32(Math.Round(bmp.Width / widthRatio));
            int high = Convert.ToInt32(Math.Round(bmp.Height / widthRatio));

            double maxRatio = Math.Max(inchHeightMax, inchWidthMax);

            // Example: a 1700 by 600 bitmap in an 850 by 450 box gives ratios 2 and 1.33, so it is
            // placed at 850 by 300. A 425 by 225 bitmap gives 0.5 on both axes and is enlarged to
            // 850 by 450, so small maps are stretched up to the box as well.
            wide = Convert.ToInt32(Math.Round(bmp.Width / maxRatio));
            high = Convert.ToInt32(Math.Round(bmp.Height / maxRatio));

            // The picture object is created from the PNG bytes and the computed display size.
            DrawingObject drawingObj = global::NetworkAssessment.Graphics.GetPicture(s.ToArray(), wide, high);
            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            run.Add(drawingObj);

            if(withBorder)
                run.Border = new Independentsoft.Office.Word.Border(StandardBorderStyle.Single);

            Paragraph paragraph = new Paragraph();
            paragraph.Add(run);

            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Returns a new bitmap with the image scaled uniformly to fit inside size, using the
        /// smaller of the width and height ratios. Example: a 200 by 200 icon fitted to 100 by 50
        /// gives ratios 0.5 and 0.25, so it becomes 50 by 50. Sizes are truncated to whole pixels,
        /// and a ratio above 1 enlarges small images. The input image is left as it is.
        /// </summary>
        public static System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;


            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;


            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            System.Drawing.Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }


            return b;
        }

        /// <summary>
        /// Returns the smallest rectangle enclosing the Bounds of all given nodes by tracking the
        /// left, top, right and bottom extremes. With an empty list the sentinel values remain, so
        /// the result starts at float.MaxValue with a negative infinite size; at least one node is
        /// needed for a meaningful result.
        /// </summary>
        static RectangleF GetOuterBounds(List<ShapeNode> nodes)
        {
            float minX = float.MaxValue; //x, left
            float minY = float.MaxValue; //y, top
            float maxX = float.MinValue; //right
            float maxY = float.MinValue; //bottom

            foreach (ShapeNode n in nodes)
            {
                if (n.Bounds.X < minX)
                {
                    minX = n.Bounds.X;
                }

                if (n.Bounds.Y < minY)
                {
                    minY = n.Bounds.Y;
                }

                if (n.Bounds.X + n.Bounds.Width > maxX)
                {
                    maxX = n.Bounds.X + n.Bounds.Width;
                }

                if (n.Bounds.Y + n.Bounds.Height > maxY)
                {
                    maxY = n.Bounds.Y + n.Bounds.Height;
                }
            }

            RectangleF newRect = new RectangleF(minX, minY, (maxX - minX), (maxY - minY));
            return newRect;
        }


        /// <summary>
        /// Builds the complete topology map: fetches the MAC-to-host mapping, builds nodes and
        /// links with BuildNetworkDiagram, then lets a spring layout position everything and fits
        /// the canvas to the items. Setting data.fullDiagramElementsCreate and every placed
        /// record's shapeNode are side effects the document generator reads.
        /// </summary>
        public static MindFusion.Diagramming.Diagram GenerateFullDiagram(NetworkAssessmentModel data)
        {
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();
            MindFusion.Diagramming.Diagram diagram = new MindFusion.Diagramming.Diagram();
            // Large starting canvas so the layout has room; ResizeToFitItems trims it afterwards
            // to the items plus a margin of 2.
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.White);

            int imageWidth = 100;
            int imageHeight = 50;

            // Icons are resized before BuildNetworkDiagram because CreateShapeNode assigns the
            // current field values to nodes.
            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            hubImage = resizeImage(hubImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));

            BuildNetworkDiagram(diagram, data, macAddressMap);

            //  Arrange the diagram using SpringLayout
            SpringLayout layout = new SpringLayout();
            // The same layout settings are used by all three Generate methods, so changing them
            // here leaves the other maps laid out differently unless they are changed there too.
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;

            //this sets the longer links
            //larger the number more space widths.
            layout.RepulsionFactor = 7;

            // More iterations give the force simulation more steps to settle, at a higher layout
            // cost.
            layout.IterationCount = 1000;

            layout.Margins = new SizeF(0, 0);
            layout.Arrange(diagram);
            diagram.ResizeToFitItems(2);
            return diagram;
        }

        //Occues when a exclude macs contains a host devies mac such as the loop-back-mac or secondary mac address
        //this is created in a ScanRecord and can blow-out the list of links.
        //this function will remove nodes wihtout any connected links.
        public static void RemoveNodesWithoutLinks(MindFusion.Diagramming.Diagram doc, Dictionary<string,ScanRecord> items)
        {
            // Removes from the diagram the node of each record whose node has neither incoming nor
            // outgoing links. Every record in items must already have a shapeNode, otherwise the
            // property access throws. The record keeps its shapeNode reference after removal, so
            // code that tests shapeNode for null still treats it as placed.
            foreach (KeyValuePair<string, ScanRecord> entry in items)
            {
                string key = entry.Key;
                ScanRecord sr = entry.Value;

                if (sr.shapeNode.IncomingLinks.Count == 0 && sr.shapeNode.OutgoingLinks.Count == 0)
                    doc.Nodes.Remove(sr.shapeNode);
            }
        }

        /// <summary>
        /// Creates a 50 by 25 node for the record, labels it, picks an icon from its flags and
        /// stores it in sr.shapeNode. Label: the IP when hostname and IP are equal; otherwise the
        /// lower-cased hostname, followed by a line break and the IP when the IP is not empty, or
        /// the IP alone when the hostname is empty. Icon priority is switch, router, Windows
        /// computer (server icon if its OS string contains "server", workstation otherwise), then
        /// printer; any other record gets no image.
        /// </summary>
        public static ShapeNode CreateShapeNode(MindFusion.Diagramming.Factory factory, ScanRecord sr)
        {
            // Every node starts at 0,0; the spring layout moves them later.
            ShapeNode node = factory.CreateShapeNode(0, 0, 50, 25);

            if (sr.Ip == sr.Hostname)
            {
                node.Text = sr.Ip;
            }
            else
            {
                node.Text = sr.Hostname.ToLower();
                if (sr.Ip != sr.Hostname && sr.Ip != "")
                {
                    if (node.Text == "")
                        node.Text = sr.Ip;
                    else
                        node.Text = node.Text + Environment.NewLine + sr.Ip;
                }
            }

            if (sr.isSwitch)
                node.Image = switchImage;
            else if (sr.isRouter)
                node.Image = routerImage;
            else if (sr.WindowsComputer != null)
            {
                // The OS string is lower-cased first, so the "server" test ignores case.
                if (sr.WindowsComputer.osBestValue.ToLower().Contains("server"))
                    node.Image = serverImage;
                else
                    node.Image = workstationImage;

            }
            else if (sr.Printer != null)
                node.Image = printerImage;

            node.TextColor = System.Drawing.Color.Black;
            node.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);

            node.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
            // The image sits at the top center and the 10-unit top padding pushes the label below
            // it.
            node.TextPadding = new Thickness(0, 10, 0, 0);

            // Storing the node on the record lets the Build methods reuse one node per device
            // across ports and switches, and lets the document find records that were never
            // placed.
            sr.shapeNode = node;

            return node;
        }

        /// <summary>
        /// Clears every record's shapeNode so a new diagram does not reuse nodes that belong to a
        /// previous Diagram object. Each Build method calls this first.
        /// </summary>
        public static void ResetScanRecordAdded(List<ScanRecord> list)
        {
            foreach (ScanRecord sr in list)
            {
                sr.shapeNode = null;
            }
        }
        /// <summary>
        /// Builds nodes and links for the full map in two passes. Pass one walks each switch port,
        /// resolves the MACs learned on it to scan records through macAddressMap and
        /// GetScanRecordByIp, and links them to the switch, through a hub node when a port has more
        /// than one device. Pass two links a switch to a later switch in the list when one of its
        /// interface MACs appears in that later switch's MAC-to-port table.
        /// </summary>
        public static void BuildNetworkDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessmentModel data, Dictionary<string, MacAddressMap> macAddressMap)
        {
            //this is a hack, the sub-divided map doesnt show up below ten elements.
            data.fullDiagramElementsCreate = 0;

            ResetScanRecordAdded(data.ScanRecords);
            MindFusion.Diagramming.Factory factory = doc.Factory;
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (sr.isSwitch == false)
                    continue;

                ShapeNode node = null;

                //if added before add it as major device.
                if (sr.shapeNode != null)
                    node = sr.shapeNode;
                else
                {
                    // A switch not yet placed as another switch's attached device gets its own
                    // node, the major-device fill and a count; one already placed keeps its node
                    // and is not counted again.
                    node = CreateShapeNode(factory, sr);
                    node.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                    data.fullDiagramElementsCreate++;

                }

                // Every port in the switch's port-to-index table is examined; the index selects
                // the interface type.
                foreach (string mibport in sr.MibPortToIndex.Keys)
                {
                    //look for routers / switches
                    string index = sr.MibPortToIndex[mibport];


                    // Only ports of type "6" or "161" continue. A port with no entry in
                    // MibIndexToType throws KeyNotFoundException, which the empty catch swallows,
                    // so such ports are processed as well.
                    try
                    {
                        string type = sr.MibIndexToType[index];

                        if (type != "6" && type != "161")
                            continue;
                    }
                    catch { }

                    //look for x > 1 mac addies on each port
                    try
                    {
                        // attachedDevices collects the records seen on this port and finddupes
                        // their hostnames, so one host with several MACs on the port is added
                        // once. Both start empty for every port.
                        List<ScanRecord> attachedDevices = new List<ScanRecord>();
                        List<string> finddupes = new List<string>();

                        // Scans the whole MAC-to-port table for entries learned on the current
                        // port.
                        foreach (string mibmac in sr.MibMacToPort.Keys)
                        {
                            if (sr.MibMacToPort[mibmac] == mibport)
                            {
                                // Normalizes to the mapping's key form, upper case with hyphens,
                                // so a lower-case colon-separated MAC still matches.
                                string mac = mibmac.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac))
                                {
                                    // MACs absent from the mapping are ignored.
                                    string hostname = macAddressMap[mac].hostname;
                                    string ip = macAddressMap[mac].ip;

                                    // The ip field can hold several addresses separated by ';'; an
                                    // empty field means the MAC has no address and is skipped.
                                    if (ip == "")
                                        continue;

                                    string firstip = "";

                                    // Tries each address in order; the first one that resolves to
                                    // a scan record ends the loop through the break below, whether
                                    // or not that record was added.
                                    foreach (string singleip in ip.Split(new char[] { ';' }))
                                    {
                                        if (!singleip.Contains(":") && firstip == "")
                                            firstip = singleip;

                                        ScanRecord foundsr = data.GetScanRecordByIp(singleip);
                                        if (foundsr != null)
                                        {
                                            // Example: a host with two MACs on the same port
                                            // resolves twice with the same hostname; the second
                                            // time it is skipped here, but the break still ends
                                            // the address loop.
                                            if (!finddupes.Contains(hostname))
                                            {
                                                // A record already placed on another port or switch
                                                // keeps its node, so it gets several links rather
                                                // than a second node.
                                                if (foundsr.shapeNode == null)
                                                {
                                                    CreateShapeNode(factory, foundsr);

                                                    //colorize major devices
                                                    if (foundsr.isRouter || foundsr.isSwitch)
                                                        foundsr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);

                                                    data.fullDiagramElementsCreate++;
                                                }

                                                finddupes.Add(hostname);
                                                attachedDevices.Add(foundsr);
                                            }

                                            break;
                                        }
                                    }

                                }
                            }
                        }

                        //check for hyperv machines
                        CheckForHyperVMachines(factory, attachedDevices);

                        // Ports with no resolved device draw nothing.
                        if (attachedDevices.Count == 0)
                            continue;

                        ShapeNode diagHubnode = null;

                        // Example: three devices on one port give one hub linked to the switch
                        // plus three device-to-hub links; a single device is linked straight to
                        // the switch. The hub has no label and counts as one element.
                        if (attachedDevices.Count > 1)
                        {
                            diagHubnode = factory.CreateShapeNode(0, 0, 15, 15,
                                MindFusion.Diagramming.Shapes.Rectangle); //Topology hub
                            diagHubnode.Image = hubImage;
                            diagHubnode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                            diagHubnode.TextColor = System.Drawing.Color.Black;
                            diagHubnode.Transparent = true;

                            DiagramLink linkHub = factory.CreateDiagramLink(diagHubnode, node);
                            // No arrowhead and no visible shadow, so links are drawn as plain
                            // lines.
                            linkHub.HeadShape = null;
                            linkHub.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);

                            data.fullDiagramElementsCreate++;
                        }

                        foreach (ScanRecord childnode in attachedDevices)
                        {
                            //hub (Many garaph)
                            ShapeNode diagChildNode = childnode.shapeNode;

                            //link
                            DiagramLink diagLinkOutlet = null;

                            //link
                            if (diagHubnode == null)
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, node);
                            else
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, diagHubnode);

                            diagLinkOutlet.HeadShape = null;

                            diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);
                        }

                    }
                    catch
                    {
                    }
                }
            }

            //compleate the topology by finding other switches on the same vlan to draw link
            //to the major devices.
            //this might not be perfected yet because Vlans are not yet implemeneted.
            for (int x = 0; x < data.ScanRecords.Count; x++)
            {
                // Pass two: each switch is compared only with switches after it in ScanRecords, so
                // each pair is examined once, with the earlier switch as the link's origin.
                ScanRecord base_sr = data.ScanRecords[x];

                //check only switches
                if (base_sr.isSwitch == false)
                    continue;

                // Key is an interface index and value that interface's MAC, which is matched
                // against other switches' learned MACs.
                foreach (KeyValuePair<string, string> entry in base_sr.MibIndexToPortMac)
                {
                    string key = entry.Key;
                    string value = entry.Value;


                    try
                    {
                        // Unlike pass one, a missing type here throws to the outer catch and skips
                        // this interface.
                        string type = base_sr.MibIndexToType[key];

                        //uplinks are 6
                        if (type == "6")
                            continue;

                        //search for matching ports
                        //we want to find slaves....
                        for (int y = x + 1; y < data.ScanRecords.Count; y++)
                        {
                            ScanRecord matching_sr = data.ScanRecords[y];

                            //only switches allowed
                            if (matching_sr.isSwitch == false)
                                continue;

                            foreach (KeyValuePair<string, string> mac_port in matching_sr.MibMacToPort)
                            {
                                string localmac_key = mac_port.Key;
                                string localmac_value = mac_port.Value;

                                try
                                {
                                    // The base switch's interface MAC was learned on one of the
                                    // matching switch's ports, so the two are treated as
                                    // connected.
                                    if (value == localmac_key)
                                    {
                                        //now make shure the mac has uplinks
                                        string matching_mac_indextogenericinfo_key =
                                            matching_sr.MibPortToIndex[localmac_value];
                                        string matching_mac_indextogenericinfo_value =
                                            matching_sr.MibIndexToType[matching_mac_indextogenericinfo_key];
                                        // A match on a type "6" port of the matching switch is
                                        // ignored and the search continues with the next MAC
                                        // entry.
                                        if (matching_mac_indextogenericinfo_value == "6")
                                            continue;

                                        //create the node if it doesnt exist
                                        if (matching_sr.shapeNode == null)
                                        {
                                            // Creates the node, with the major-device fill, when
                                            // the matching switch has none yet.
                                            CreateShapeNode(factory, matching_sr);

                                            //color it because its a major device
                                            if (matching_sr.isRouter || matching_sr.isSwitch)
                                                matching_sr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                        }

                                        //find the children
                                        DiagramLink diagLinkOutlet = factory.CreateDiagramLink(base_sr.shapeNode, matching_sr.shapeNode);
                                        diagLinkOutlet.HeadShape = null;

                                        diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);

                                        // Stops at the first matching MAC in this switch's table,
                                        // giving at most one link per base interface and matching
                                        // switch; the search then continues with the next switch.
                                        break;
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Same canvas, icon resizing and spring layout as GenerateFullDiagram, but filled by
        /// BuildMajorDevicesDiagram, so only switches, routers and hub nodes appear. It does not
        /// change data.fullDiagramElementsCreate.
        /// </summary>
        public static MindFusion.Diagramming.Diagram GenerateMajorDevicesDiagram(NetworkAssessmentModel data)
        {
            MindFusion.Diagramming.Diagram diagram = new MindFusion.Diagramming.Diagram();
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.White);

            int imageWidth = 100;
            int imageHeight = 50;

            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            hubImage = resizeImage(hubImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));

            BuildMajorDevicesDiagram(diagram, data);

            //  Arrange the diagram using SpringLayout
            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;

            layout.RepulsionFactor = 7;

            layout.IterationCount = 1000;

            layout.Margins = new SizeF(0, 0);
            layout.Arrange(diagram);
            diagram.ResizeToFitItems(2);
            return diagram;
        }

        /// <summary>
        /// Same two passes as BuildNetworkDiagram with these differences: pass one keeps only ports
        /// of type "6" (or with no type entry), keeps only attached records that are routers or
        /// switches, counts nothing, and makes no Hyper-V check.
        /// </summary>
        public static void BuildMajorDevicesDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessmentModel data)
        {
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

            ResetScanRecordAdded(data.ScanRecords);
            MindFusion.Diagramming.Factory factory = doc.Factory;
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (sr.isSwitch == false)
                    continue;

                ShapeNode node = null;

                //if added before add it as major device.
                if (sr.shapeNode != null)
                    node = sr.shapeNode;
                else
                {
                    node = CreateShapeNode(factory, sr);
                    node.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                }

                foreach (string mibport in sr.MibPortToIndex.Keys)
                {
                    //look for routers / switches
                    string index = sr.MibPortToIndex[mibport];


                    try
                    {
                        string type = sr.MibIndexToType[index];
                        // Type "161" ports, accepted by the full map, are skipped here.
                        if (type != "6")
                            continue;
                    }
                    catch { }

                    //look for x > 1 mac addies on each port
                    try
                    {
                        List<ScanRecord> attachedDevices = new List<ScanRecord>();
                        List<string> finddupes = new List<string>();

                        foreach (string mibmac in sr.MibMacToPort.Keys)
                        {
                            if (sr.MibMacToPort[mibmac] == mibport)
                            {
                                string mac = mibmac.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac))
                                {
                                    string hostname = macAddressMap[mac].hostname;
                                    string ip = macAddressMap[mac].ip;

                                    if (ip == "")
                                        continue;

                                    string firstip = "";

                                    foreach (string singleip in ip.Split(new char[] { ';' }))
                                    {
                                        if (!singleip.Contains(":") && firstip == "")
                                            firstip = singleip;

                                        ScanRecord foundsr = data.GetScanRecordByIp(singleip);
                                        if (foundsr != null)
                                        {
                                            // A resolved record that is neither router nor switch
                                            // does not break the loop, so the MAC's next address
                                            // is tried; the first major device found wins.
                                            if (foundsr.isRouter || foundsr.isSwitch)
                                            {
                                                if (!finddupes.Contains(hostname))
                                                {
                                                    if (foundsr.shapeNode == null)
                                                    {
                                                        CreateShapeNode(factory, foundsr);

                                                        if (foundsr.isSwitch || foundsr.isRouter)
                                                            foundsr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                    }

                                                    finddupes.Add(hostname);
                                                    attachedDevices.Add(foundsr);
                                                }

                                                break;
                                            }
                                        }
                                    }

                                }
                            }
                        }

                        if (attachedDevices.Count == 0)
                            continue;

                        ShapeNode diagHubnode = null;

                        if (attachedDevices.Count > 1)
                        {
                            diagHubnode = factory.CreateShapeNode(0, 0, 15, 15,
                                MindFusion.Diagramming.Shapes.Rectangle); //Topology hub
                            diagHubnode.Image = hubImage;
                            diagHubnode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                            diagHubnode.TextColor = System.Drawing.Color.Black;
                            diagHubnode.Transparent = true;

                            DiagramLink linkHub = factory.CreateDiagramLink(diagHubnode, node);
                            linkHub.HeadShape = null;

                            linkHub.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);
                        }

                        foreach (ScanRecord childnode in attachedDevices)
                        {
                            //hub (Many garaph)
                            ShapeNode diagChildNode = childnode.shapeNode;

                            //link
                            DiagramLink diagLinkOutlet = null;

                            //link
                            if (diagHubnode == null)
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, node);
                            else
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, diagHubnode);

                            diagLinkOutlet.HeadShape = null;

                            diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);
                        }

                    }
                    catch
                    {
                    }
                }
            }

            //compleate the topology by finding other switches on the same vlan to draw link
            //to the major devices.
            //this might not be perfected yet because Vlans are not yet implemeneted.
            for (int x = 0; x < data.ScanRecords.Count; x++)
            {
                ScanRecord base_sr = data.ScanRecords[x];


                //check only switches
                if (base_sr.isSwitch == false)
                    continue;

                foreach (KeyValuePair<string, string> entry in base_sr.MibIndexToPortMac)
                {
                    string key = entry.Key;
                    string value = entry.Value;


                    try
                    {
                        string type = base_sr.MibIndexToType[key];

                        //uplinks are 6
                        if (type == "6")
                            continue;

                        //search for matching ports
                        //we want to find slaves....
                        for (int y = x + 1; y < data.ScanRecords.Count; y++)
                        {
                            ScanRecord matching_sr = data.ScanRecords[y];

                            //only switches allowed
                            if (matching_sr.isSwitch == false)
                                continue;

                            foreach (KeyValuePair<string, string> mac_port in matching_sr.MibMacToPort)
                            {
                                string localmac_key = mac_port.Key;
                                string localmac_value = mac_port.Value;

                                try
                                {
                                    if (value == localmac_key)
                                    {
                                        //now make shure the mac has uplinks
                                        string matching_mac_indextogenericinfo_key =
                                            matching_sr.MibPortToIndex[localmac_value];
                                        string matching_mac_indextogenericinfo_value =
                                            matching_sr.MibIndexToType[matching_mac_indextogenericinfo_key];
                                        if (matching_mac_indextogenericinfo_value == "6")
                                            continue;

                                        //create the node if it doesnt exist
                                        if (matching_sr.shapeNode == null)
                                        {
                                            CreateShapeNode(factory, matching_sr);

                                            //color it because its a major device
                                            if (matching_sr.isRouter || matching_sr.isSwitch)
                                                matching_sr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                        }

                                        //find the children
                                        DiagramLink diagLinkOutlet = factory.CreateDiagramLink(base_sr.shapeNode, matching_sr.shapeNode);
                                        diagLinkOutlet.HeadShape = null;

                                        diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);

                                        break;
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Builds the map for one switch with the same canvas, icons and layout as the other
        /// Generate methods, using BuildDeviceDiagram.
        /// </summary>
        public static MindFusion.Diagramming.Diagram GenerateDeviceDiagram(NetworkAssessmentModel data, NetworkDevice nd)
        {
            MindFusion.Diagramming.Diagram diagram = new MindFusion.Diagramming.Diagram();
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.White);
            int imageWidth = 100;
            int imageHeight = 50;

            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            hubImage = resizeImage(hubImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));

            BuildDeviceDiagram(diagram, data, nd);

            //  Arrange the diagram using SpringLayout
            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;

            layout.RepulsionFactor = 7;

            layout.IterationCount = 1000;

            layout.Margins = new SizeF(0, 0);
            layout.Arrange(diagram);
            diagram.ResizeToFitItems(2);
            return diagram;
        }

        /// <summary>
        /// Builds the map around nd. Pass one runs only for nd's own record and only when it is a
        /// switch: it paints that node yellow and links the records found on its type "6" ports (or
        /// ports without a type entry), with any device type allowed. Pass two then runs over every
        /// switch pair in the model, so links between other switches appear too; switches directly
        /// linked to nd in pass two get the major-device fill.
        /// </summary>
        public static void BuildDeviceDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessmentModel data, NetworkDevice nd)
        {
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

            ResetScanRecordAdded(data.ScanRecords);
            MindFusion.Diagramming.Factory factory = doc.Factory;

            // When nd is not a switch, pass one is skipped and the diagram holds only pass-two
            // switch links, with no yellow node.
            if (nd.scanRecord.isSwitch)
            {
                ShapeNode node = null;

                if (nd.scanRecord.shapeNode != null)
                    node = nd.scanRecord.shapeNode;
                else
                    node = CreateShapeNode(factory, nd.scanRecord);
                // Yellow marks the focused switch; it is applied even when the node already
                // exists.
                node.Brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Yellow);

                foreach (string mibport in nd.scanRecord.MibPortToIndex.Keys)
                {
                    //look for routers / switches
                    string index = nd.scanRecord.MibPortToIndex[mibport];


                    try
                    {
                        string type = nd.scanRecord.MibIndexToType[index];
                        if (type != "6")
                            continue;
                    }
                    catch { }

                    //look for x > 1 mac addies on each port
                    try
                    {
                        List<ScanRecord> attachedDevices = new List<ScanRecord>();
                        List<string> finddupes = new List<string>();

                        foreach (string mibmac in nd.scanRecord.MibMacToPort.Keys)
                        {
                            if (nd.scanRecord.MibMacToPort[mibmac] == mibport)
                            {
                                string mac = mibmac.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac))
                                {
                                    string hostname = macAddressMap[mac].hostname;
                                    string ip = macAddressMap[mac].ip;

                                    if (ip == "")
                                        continue;

                                    string firstip = "";

                                    foreach (string singleip in ip.Split(new char[] { ';' }))
                                    {
                                        if (!singleip.Contains(":") && firstip == "")
                                            firstip = singleip;

                                        ScanRecord foundsr = data.GetScanRecordByIp(singleip);
                                        if (foundsr != null)
                                        {
                                            if (!finddupes.Contains(hostname))
                                            {
                                                // Unlike the other builds, the major-device fill is
                                                // applied to every switch or router found here, not
                                                // only to newly created nodes.
                                                if (foundsr.shapeNode == null)
                                                    CreateShapeNode(factory, foundsr);

                                                if (foundsr.isSwitch || foundsr.isRouter)
                                                    foundsr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                finddupes.Add(hostname);
                                                attachedDevices.Add(foundsr);
                                            }

                                            break;
                                        }
                                    }

                                }
                            }
                        }

                        if (attachedDevices.Count == 0)
                            continue;

                        ShapeNode diagHubnode = null;

                        if (attachedDevices.Count > 1)
                        {
                            diagHubnode = factory.CreateShapeNode(0, 0, 15, 15,
                                MindFusion.Diagramming.Shapes.Rectangle); //Topology hub
                            diagHubnode.Image = hubImage;
                            diagHubnode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                            diagHubnode.TextColor = System.Drawing.Color.Black;
                            diagHubnode.Transparent = true;

                            DiagramLink linkHub = factory.CreateDiagramLink(diagHubnode, node);
                            linkHub.HeadShape = null;

                            linkHub.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);
                        }

                        foreach (ScanRecord childnode in attachedDevices)
                        {
                            //hub (Many garaph)
                            ShapeNode diagChildNode = childnode.shapeNode;

                            //link
                            DiagramLink diagLinkOutlet = null;

                            //link
                            if (diagHubnode == null)
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, node);
                            else
                                diagLinkOutlet = factory.CreateDiagramLink(diagChildNode, diagHubnode);

                            diagLinkOutlet.HeadShape = null;

                            diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);
                        }

                    }
                    catch
                    {
                    }
                }
            }
            //compleate the topology by finding other switches on the same vlan to draw link
            //to the major devices.
            //this might not be perfected yet because Vlans are not yet implemeneted.
            for (int x = 0; x < data.ScanRecords.Count; x++)
            {
                ScanRecord base_sr = data.ScanRecords[x];


                //check only switches
                if (base_sr.isSwitch == false)
                    continue;

                foreach (KeyValuePair<string, string> entry in base_sr.MibIndexToPortMac)
                {
                    string key = entry.Key;
                    string value = entry.Value;


                    try
                    {
                        string type = base_sr.MibIndexToType[key];

                        //uplinks are 6
                        if (type == "6")
                            continue;

                        //search for matching ports
                        //we want to find slaves....
                        for (int y = x + 1; y < data.ScanRecords.Count; y++)
                        {
                            ScanRecord matching_sr = data.ScanRecords[y];

                            //only switches allowed
                            if (matching_sr.isSwitch == false)
                                continue;

                            foreach (KeyValuePair<string, string> mac_port in matching_sr.MibMacToPort)
                            {
                                string localmac_key = mac_port.Key;
                                string localmac_value = mac_port.Value;

                                try
                                {
                                    if (value == localmac_key)
                                    {
                                        //now make shure the mac has uplinks
                                        string matching_mac_indextogenericinfo_key =
                                            matching_sr.MibPortToIndex[localmac_value];
                                        string matching_mac_indextogenericinfo_value =
                                            matching_sr.MibIndexToType[matching_mac_indextogenericinfo_key];
                                        if (matching_mac_indextogenericinfo_value == "6")
                                            continue;

                                        //create the node if it doesnt exist
                                        if (base_sr.shapeNode == null)
                                            CreateShapeNode(factory, base_sr);

                                        if (matching_sr.shapeNode == null)
                                            CreateShapeNode(factory, matching_sr);

                                        // Node references tell whether nd is the base or the
                                        // matching end; only the other end of a link touching nd
                                        // gets the major-device fill, and other switch nodes keep
                                        // their default brush.
                                        if (nd.scanRecord.shapeNode == base_sr.shapeNode)
                                        {
                                            //color it because its a major device
                                            if (matching_sr.isRouter || matching_sr.isSwitch)
                                                matching_sr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                        }

                                        if (nd.scanRecord.shapeNode == matching_sr.shapeNode)
                                        {
                                            //color it because its a major device
                                            if (base_sr.isRouter || base_sr.isSwitch)
                                                base_sr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                        }

                                        //find the children
                                        DiagramLink diagLinkOutlet = factory.CreateDiagramLink(base_sr.shapeNode, matching_sr.shapeNode);
                                        diagLinkOutlet.HeadShape = null;

                                        diagLinkOutlet.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.Transparent);

                                        break;
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Builds the appendix table from every scan record merged by hostname. Records for a
        /// network device's secondary addresses are skipped; the rest split into standard devices
        /// (a real hostname, sorted by it) and non-standard ones (no hostname, or hostname equal to
        /// the IP, keyed by IP). Rows for devices none of whose addresses were placed on the full
        /// map are shown in gray. Non-standard rows come first, ordered by IP, then standard rows.
        /// </summary>
        public static void AddAppendix(NetworkAssessmentModel data,
            List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc)
        {
            ScanRecordComparerByIp sortByIp = new ScanRecordComparerByIp();
            nonConnectedDevices.Sort(sortByIp);

            //add non discovery devices
            foreach (ScanRecord sr in data.ScanRecords)
                sr.skip = false;

            // Index 0 is the device's primary address, so its record stays listed; each later
            // address marks the first record with that IP as skip, keeping it out of both
            // dictionaries.
            foreach (NetworkDevice nd in networkDevices)
            {
                for (int x = 1; x < nd.ipList.Count; x++)
                {
                    foreach (ScanRecord sr in data.ScanRecords)
                    {
                        if (nd.ipList[x] == sr.Ip)
                        {
                            sr.skip = true;
                            break;
                        }
                    }
                }
            }

            SortedDictionary<string, NetworkDevice> standardDevices = new SortedDictionary<string, NetworkDevice>();
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (sr.skip)
                    continue;

                // Standard devices are keyed by upper-cased hostname; records without a hostname
                // or whose hostname equals their IP are left for the non-standard list.
                string key = sr.Hostname.ToUpper();
                if (key == "" || key == sr.Ip)
                    continue;

                // The first record per hostname creates the entry; later records with that
                // hostname contribute their IPs in the next loop.
                if (standardDevices.ContainsKey(key))
                    continue;

                NetworkDevice newNd = new NetworkDevice();
                newNd.scanRecord = sr;
                newNd.ipList.Add(sr.Ip);

                standardDevices.Add(key, newNd);
            }

            // Keys must be unique among unskipped non-standard records: a repeated key, such as
            // two records with the same IP and no hostname, makes Add throw ArgumentException.
            Dictionary<string, NetworkDevice> nonStandardDevices = new Dictionary<string, NetworkDevice>();
            //add if it has an ip address
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (sr.skip)
                    continue;

                string key = sr.Hostname.ToUpper();

                if (standardDevices.ContainsKey(key))
                {
                    // The record that created the entry finds its own IP already listed, so only
                    // other records' addresses are appended.
                    if (standardDevices[key].ipList.Contains(sr.Ip) == false)
                        standardDevices[key].ipList.Add(sr.Ip);
                }
                else
                {
                    NetworkDevice newNd = new NetworkDevice();
                    newNd.scanRecord = sr;
                    newNd.ipList.Add(sr.Ip);

                    // An empty hostname falls back to the IP as the key.
                    if (key == "")
                        key = sr.Ip;

                    nonStandardDevices.Add(key, newNd);
                }
            }

            //bring over the iplist from the networkdevices found
            foreach (NetworkDevice nd in networkDevices)
            {
                // When a key equals the network device's primary IP, that entry takes the network
                // device's ipList object itself; the list is shared, not copied, so a later change
                // through either reference shows in both.
                if (standardDevices.ContainsKey(nd.scanRecord.Ip))
                    standardDevices[nd.scanRecord.Ip].ipList = nd.ipList;
                else if (nonStandardDevices.ContainsKey(nd.scanRecord.Ip))
                    nonStandardDevices[nd.scanRecord.Ip].ipList = nd.ipList;
            }

            // hadConnection becomes true as soon as one address is not among nonConnectedDevices.
            // Example: addresses A and B with only A unplaced gives true; both unplaced gives
            // false and a gray row. An empty ipList gives false.
            foreach (KeyValuePair<string, NetworkDevice> entry in standardDevices)
            {
                NetworkDevice n = entry.Value;

                bool foundIpnon = false;

                foreach (string ip in n.ipList)
                {
                    bool foundIp = false;
                    foreach (ScanRecord nsr in nonConnectedDevices)
                    {
                        if (nsr.Ip == ip)
                        {
                            foundIp = true;
                            break;
                        }
                    }
                    if (foundIp == false)
                    {
                        foundIpnon = true;
                        break;
                    }
                }
                n.hadConnection = foundIpnon;
            }

            // Same test for the non-standard devices.
            foreach (KeyValuePair<string, NetworkDevice> entry in nonStandardDevices)
            {
                NetworkDevice n = entry.Value;

                bool foundIpnon = false;

                foreach (string ip in n.ipList)
                {
                    bool foundIp = false;
                    foreach (ScanRecord nsr in nonConnectedDevices)
                    {
                        if (nsr.Ip == ip)
                        {
                            foundIp = true;
                            break;
                        }
                    }
                    if (foundIp == false)
                    {
                        foundIpnon = true;
                        break;
                    }
                }
                n.hadConnection = foundIpnon;
            }

            List<NetworkDevice> ipList = new List<NetworkDevice>();
            foreach (KeyValuePair<string, NetworkDevice> entry in nonStandardDevices)
            {
                ipList.Add(entry.Value);
            }
            // Non-standard devices are ordered with NetworkDeviceComparerByIp; standard ones
            // follow the SortedDictionary key order, which uses the default string comparer and
            // therefore the thread culture set by the document generator.
            NetworkDeviceComparerByIp nsoc = new NetworkDeviceComparerByIp();
            ipList.Sort(nsoc);

            //Create your first table
            Table table = new Table(StandardBorderStyle.Single);

            // Column widths, summing to 100, passed with every row so all rows share the same
            // columns.
            int[] widths = new int[3];
            widths[0] = 15;
            widths[1] = 35;
            widths[2] = 50;

            // Header row text is size 22; data rows below use size 20.
            Row row =
                OfficeApiUtil.AddRowToTable(table, new string[] { "Hostname", "IP Address(es)", "Device Type" }, HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false, widths);

            // 50 twips of left and right padding in each cell; the table spans the full text
            // width.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);

            table.Width = new Width(TableWidthUnit.Percentage, 100);
            row.Header = ExtendedBoolean.False;
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            foreach (NetworkDevice nd in ipList)
            {
                // All of a device's addresses are joined with ", " into one cell.
                string ipstr = string.Join(", ", nd.ipList.ToArray());

                // Non-standard devices have no distinct hostname, so the first and second columns
                // both show the address list.
                string col = ipstr;
                string col2 = ipstr;

                // The device type text comes from the model's classification of the record.
                string col3 = data.GetGlobalSystemType(nd.scanRecord);

                Row rrow =
                    OfficeApiUtil.AddRowToTable(table, new string[] { col, col2, col3 }, HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);

                if (nd.hadConnection == false)
                {
                    OfficeApiUtil.SetRowTextColor(rrow, "Gray");
                }
            }

            foreach (KeyValuePair<string, NetworkDevice> entry in standardDevices)
            {
                NetworkDevice nd = entry.Value;
                string ipstr = string.Join(", ", nd.ipList.ToArray());

                string col = entry.Key;
                string col2 = ipstr;

                string col3 = data.GetGlobalSystemType(nd.scanRecord);

                Row rrow =
                    OfficeApiUtil.AddRowToTable(table, new string[] { col, col2, col3 }, HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);

                if (nd.hadConnection == false)
                {
                    OfficeApiUtil.SetRowTextColor(rrow, "Gray");
                }
            }

            // Colors are applied after all rows exist because the style pass counts rows to
            // alternate them.
            ApplyTableStyleForAppendix(table);

            //Add the table to the document body
            doc.Body.Add(table);
        }

        /// <summary>
        /// Paints row 0 with the header color and white text in its three cells, then tints rows 1,
        /// 3, 5 and so on, leaving even data rows as they are. Because the header is row 0, the
        /// first data row is tinted.
        /// </summary>
        private static void ApplyTableStyleForAppendix(Table table)
        {
            var headerColor = System.Drawing.Color.FromArgb(146, 205, 220);
            var oddRowColor = System.Drawing.Color.FromArgb(218, 238, 243);
            int x = 0;
            foreach (Row row in table.Content)
            {
                if (x == 0)
                {
                    OfficeApiUtil.SetRowColor(table, x, headerColor);
                    OfficeApiUtil.SetCellTextColor(row, 0, System.Drawing.Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 1, System.Drawing.Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 2, System.Drawing.Color.White);
                }
                else if (x % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, x, oddRowColor);
                }
                x += 1;
            }
        }

        /// <summary>
        /// Treats two records as the same device when their interface-to-MAC maps have the same
        /// non-zero size and identical entries. Example: both holding {1: m1, 2: m2} match; one
        /// extra entry, a different MAC, or two empty maps give false.
        /// </summary>
        public static bool IsSameNetworkDevice(ScanRecord sr1, ScanRecord sr2)
        {
            if (sr1.MibIndexToPortMac.Count != sr2.MibIndexToPortMac.Count)
                return false;

            if (sr1.MibIndexToPortMac.Count == 0)
                return false;

            foreach (string key in sr1.MibIndexToPortMac.Keys)
            {
                if (!sr2.MibIndexToPortMac.ContainsKey(key) || sr1.MibIndexToPortMac[key] != sr2.MibIndexToPortMac[key])
                    return false;

            }

            return true;
        }

        /// <summary>
        /// Splits the bitmap into a 2 by 3 grid of tiles and annotates the original with grid lines
        /// and large section numbers. Returns the annotated original under "Full" and copies of the
        /// six tiles under "Section-1" to "Section-6", numbered left to right, top row first. Tiles
        /// are cloned before drawing, so they carry no lines or numbers; the bitmap passed in is
        /// changed in place.
        /// </summary>
        public static Dictionary<string, Bitmap> SubDivideImage(Bitmap orgBitmap)
        {
            Dictionary<string, Bitmap> dict = new Dictionary<string, Bitmap>();

            // The last column and the bottom row absorb the remainder. Example: 1000 by 601 pixels
            // gives columns 333, 333 and 334 wide and rows 300 and 301 high.
            double height = orgBitmap.Height / 2.0;
            double width = orgBitmap.Width / 3.0;

            int intHeight = (int)height;
            int intWidth = (int)width;
            int intWidthThree = intWidth * 2;


            // Semi-transparent gray (alpha 170) shared by the grid lines and the numbers.
            var solidBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(170, 170, 170, 170));
            int size=300;
            float lineThickness=5;

            var pen = new System.Drawing.Pen(solidBrush, lineThickness);

            // The array length comes from MAX_SUB_DIVIDED_SECTIONS, but the six rectangles are set
            // one by one; changing the constant requires matching rectangles, and the table of
            // contents loop uses the same constant.
            System.Drawing.Rectangle[] dests = new System.Drawing.Rectangle[MAX_SUB_DIVIDED_SECTIONS];
            dests[0] = new System.Drawing.Rectangle(0, 0, intWidth, intHeight);
            dests[1] = new System.Drawing.Rectangle(intWidth, 0, intWidth, intHeight);
            dests[2] = new System.Drawing.Rectangle(intWidthThree, 0, orgBitmap.Width - intWidthThree, intHeight);

            dests[3] = new System.Drawing.Rectangle(0, intHeight, intWidth, orgBitmap.Height - intHeight);
            dests[4] = new System.Drawing.Rectangle(intWidth, intHeight, intWidth, orgBitmap.Height - intHeight);
            dests[5] = new System.Drawing.Rectangle(intWidthThree, intHeight, orgBitmap.Width - intWidthThree, orgBitmap.Height - intHeight);

            Bitmap[] bmps = new Bitmap[MAX_SUB_DIVIDED_SECTIONS];
            PixelFormat format1 = orgBitmap.PixelFormat;

            for (int x = 0; x < bmps.Length; x++)
            {
                // Clone copies each region with the source pixel format, giving bitmaps
                // independent of the later drawing on the original.
                bmps[x] = orgBitmap.Clone(dests[x], format1);
            }

            var g = System.Drawing.Graphics.FromImage(orgBitmap);
            // One horizontal line between the rows and two vertical lines between the columns.
            g.DrawLine(pen, 0, intHeight, orgBitmap.Width, intHeight);
            g.DrawLine(pen, intWidth, 0, intWidth, orgBitmap.Height);
            g.DrawLine(pen, intWidthThree, 0, intWidthThree, orgBitmap.Height);

            int cnum = 1;
            foreach (System.Drawing.Rectangle r in dests)
            {
                // Draws 1 to 6 centered in each tile's rectangle in 300-point type.
                g.DrawString("" + cnum++, new System.Drawing.Font("Calibri", size),
                    solidBrush, r, centerStringFormat);
            }


            dict.Add("Full", orgBitmap);

            cnum = 1;
            foreach (Bitmap bmp in bmps)
                dict.Add("Section-" + cnum++, bmp);

            return dict;
        }

        /// <summary>
        /// Adds the annotated full map without a border, then each tile on its own page with
        /// bookmark SubN and heading 2.N, with a border. The bookmark names match the table of
        /// contents entries created for sections 1 to MAX_SUB_DIVIDED_SECTIONS.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, MindFusion.Diagramming.Diagram diagram, double pageWidth, double pageHeight)
        {
            Bitmap bmp = diagram.CreateImage();
            var bmpList = SubDivideImage(bmp);

            int subDivideCount = 1;
            AddBmpToDoc(bmpList["Full"], doc, pageWidth, pageHeight);

            foreach (KeyValuePair<string, Bitmap> bmp2 in bmpList)
            {
                // The full image was already added above, so it is skipped here.
                if (bmp2.Key == "Full")
                    continue;

                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("Sub" + subDivideCount, doc);
                OfficeApiUtil.AddParagraph(doc, "\t2." + subDivideCount + " - Map Section " + subDivideCount++, "Heading11",
                    _defaultFontName);

                AddBmpToDoc(bmp2.Value, doc, pageWidth, pageHeight, true);
            }
        }
        /// <summary>
        /// Returns the hostname, or the IP when the hostname is empty or equals the IP, upper-cased
        /// either way.
        /// </summary>
        public static string GetKeyFromScanRecord(ScanRecord sr)
        {
            string name = sr.Ip;

            if (sr.Hostname != "" && sr.Hostname != sr.Ip)
            {
                name = sr.Hostname;
            }

            return name.ToUpper();
        }

        /// <summary>
        /// Number of map sections, matching the six rectangles of the grid in SubDivideImage.
        /// </summary>
        const int MAX_SUB_DIVIDED_SECTIONS = 6;

        /// <summary>
        /// Walks each attached record that hosts Hyper-V guests and compares each guest's address
        /// with the records after it in the list; the list itself is not changed.
        /// </summary>
        public static void CheckForHyperVMachines(MindFusion.Diagramming.Factory factory, List<ScanRecord> attachedDevices)
        {
            List<ScanRecord> newDevicesToAdd = new List<ScanRecord>();

            for (int x = 0; x < attachedDevices.Count; x++)
            {
                ScanRecord sr = attachedDevices[x];

                if (sr.WindowsComputer == null || sr.WindowsComputer.hyperVHost.guestList.Count == 0)
                    continue;


                foreach (HyperVGuest hvg in sr.WindowsComputer.hyperVHost.guestList)
                {
                    for (int y = x + 1; y < attachedDevices.Count; y++)
                    {
                        ScanRecord sr2 = attachedDevices[y];
                        //mark it as a loose end
                        if (hvg.ipAddress == sr2.Ip)
                        {
                            Console.WriteLine("HERE");
                        }
                    }
                }
            }
        }
    }
}
