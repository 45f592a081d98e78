/*
 * Builds a landscape Word report of Layer 2/3 network maps from a NetworkAssessmentModel, and can
 * also export the full map alone as PNG bytes. GenerateAssessmentDiagramDocument drives the
 * report: it sets the thread culture, writes the cover and contents, then renders the full map, a
 * six-part split of it, a map of switches and routers, one map per switch, and an appendix table
 * of devices. Each map is built by a Build method that walks switch MAC and port tables to create
 * MindFusion nodes and links, then a spring layout arranges it and it is rasterised into the
 * document. ScanRecord.shapeNode is the shared state linking these steps: each Build method clears
 * it and sets it as nodes are created, and the report reads it right after the full map to find
 * devices that were never placed.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Color = System.Drawing.Color;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using ImageAlign = MindFusion.Drawing.ImageAlign;

namespace NetworkAssessment
{
    /// <summary>
    /// All members are static, so the device images, colors and the current report style are shared
    /// by every call into this class.
    /// </summary>
    public class ReportLayer23Diagram
    {
        /// <summary>
        /// Category name passed to every IL8NHelper._getstring lookup; each call also supplies its
        /// string key and an English default.
        /// </summary>
        static string category = "Layer23DiagramReport";

        /// <summary>
        /// Element threshold for the sub-divided map: the contents entries and the six section
        /// pages are produced only when the full diagram created at least this many elements.
        /// </summary>
        static int subDividedSectionElements = 10;

        /// <summary>
        /// Device icons used by CreateShapeNode and the hub nodes; each Generate*Diagram call
        /// replaces them with copies resized to fit 100 by 50 pixels.
        /// </summary>
        private static System.Drawing.Image routerImage = Properties.Resources.sd_router;
        private static System.Drawing.Image switchImage = Properties.Resources.sd_switch;
        private static System.Drawing.Image hubImage = Properties.Resources.sd_hub;
        private static System.Drawing.Image serverImage = Properties.Resources.sd_server;
        private static System.Drawing.Image workstationImage = Properties.Resources.sd_workstation;
        private static System.Drawing.Image printerImage = Properties.Resources.sd_printer;

        /// <summary>
        /// Shading for table rows in Word tables, used here for the appendix header row before
        /// ApplyTableStyleForAppendix recolors it.
        /// </summary>
        public static Color _colorAlternateRowColor = Color.FromArgb(218, 238, 243);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color linkColorNormal = Color.FromArgb(55, 55, 55);
        public static System.Drawing.Color linkColorTrunk = Color.FromArgb(33, 0, 0);
        public static System.Drawing.Color linkColorCombo = Color.FromArgb(0, 0, 11);

        /// <summary>
        /// Report style of the current document, assigned in GenerateAssessmentDiagramDocument and
        /// forced to landscape there.
        /// </summary>
        static IReportStyle _reportStyle = null;

        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        /// <summary>
        /// Writes the full report into an in-memory stream and returns its contents; because
        /// GenerateAssessmentDiagramDocument catches its own exceptions, a failure before saving
        /// gives an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDiagramDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Renders the full network map and fits it, centered on a white background, into a bitmap
        /// of exactly width by height; the bytes are PNG-encoded, and null is returned if anything
        /// throws.
        /// </summary>
        public static byte[] GenerateAssessmentDiagramJpegBytes(NetworkAssessmentModel data, float width, float height)
        {
            try
            {
                // Building the full diagram also resets and sets every ScanRecord.shapeNode and
                // data.fullDiagramElementsCreate as a side effect.
                var diagram = GenerateFullDiagram(data);
                // The scaling factor below is the smaller of the two axis ratios, so the whole map
                // fits; e.g. a 1600x800 image in an 800x600 box gives min(0.5, 0.75) = 0.5, a
                // 800x400 picture drawn 100 pixels down from the top.
                var img = diagram.CreateImage();
                
                // Determine scaling
                float scalingFactor = Math.Min(width / img.Width, height / img.Height);
                
                // Create a new image with the containing boundaries provided
                Bitmap resized = new Bitmap((int) width, (int) height);
                // Integer casts truncate the scaled size, so the drawn image may be up to one
                // pixel smaller than the box on either axis.
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resized);
                var scaledImgWidth = (int) (img.Width * scalingFactor);
                var scaledImgHeight = (int) (img.Height * scalingFactor);
                // Draw a white background color
                g.FillRectangle(Brushes.White, g.VisibleClipBounds);
                // Draw the new resized image
                g.DrawImage(img, new Rectangle(((int) width - scaledImgWidth) / 2, ((int)height - scaledImgHeight) / 2, scaledImgWidth, scaledImgHeight));

                // Save boundary size (we assume the image is 600 dpi in size)
                resized.SetResolution(600, 600); 
                // SetResolution above changes only the DPI metadata stored with the PNG, not its
                // pixel size.
                MemoryStream ms = new MemoryStream();
                resized.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
            catch
            {
            }
            // Reached only when the try block threw, since every successful path returns inside
            // it.
            return null;
        }
        /// <summary>
        /// Adds a centered size-22 paragraph in the default font with an empty paragraph above and
        /// below it.
        /// </summary>
        public static void AddSectionDescription(string text, Independentsoft.Office.Word.WordDocument body)
        {
            OfficeApiUtil.AddEmptyParagraph(body);
            OfficeApiUtil.AddParagraph(body, text, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(body);
        }

        /// <summary>
        /// Builds the complete report and saves it to outStream. The order is fixed: the full
        /// diagram must be built before the contents are written because its element count decides
        /// whether the sub-section links appear, and the list of unconnected devices must be taken
        /// right after that diagram, before later diagrams reset ScanRecord.shapeNode. Exceptions
        /// during building are written to the console and leave outStream without a document; the
        /// thread culture is restored in either case.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // Captured so the culture can be put back at the end; the culture set here affects
            // number formatting and string comparison for everything that runs on this thread
            // until then.
            var previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Use the report's culture, defaulting to en-US
            try
            {
                // An empty Culture means en-US; an unknown culture name throws and is ignored, so
                // the thread keeps its previous culture.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
            }
            catch
            {
                // Never mind
            }

            _reportStyle = reportStyle;
            _reportStyle = reportStyle;
            // These settings are written onto the caller's style object, so it stays in landscape
            // with this header padding after the call.
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;

            try
            {
                // Every page uses a single section with the shared margins and the style's
                // landscape size.
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;
                
                // Paragraph styles such as "Heading11", used for the headings below, come from
                // ReportLayer23Detailed.CreateStyles.
                ReportLayer23Detailed.CreateStyles(doc);

                // The header title and the second line of the report name use the same S1 string.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Diagram"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Diagram") };

                // The cover table is added first, followed by a page break, so the contents start
                // on the second page.
                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);

                // networkDevices is used three times below and must list switches in the same
                // order each time, since the contents links and bookmarks for switches are
                // numbered by position.
                var ungrouped = data.GetNonAdDevices();
                var networkDevices = data.GetNetworkDevices(ungrouped, true);

                // Must run before the contents check on fullDiagramElementsCreate below, which
                // this call sets.
                var diagramDoc = GenerateFullDiagram(data);

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddHyperlinkToBookmark("FullDiagram", IL8NHelper._getstring(category, "S5", "Complete Network Map"), "1 - ", doc);

                OfficeApiUtil.AddHyperlinkToBookmark("SubDiagram", IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), "2 - ", doc);
                // The six links match the six sections SubDivideImage always produces; their
                // literal names Sub1 to Sub6 have to equal the bookmark names created in
                // AddSubDividedDiagrams.
                if(data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    for (int i = 1; i < 7; i++)
                        OfficeApiUtil.AddHyperlinkToBookmark("Sub" + i, IL8NHelper._getstring(category, "S7", "Map Section") + " " + i, "\t2." + i + " - ", doc);
                }

                OfficeApiUtil.AddHyperlinkToBookmark("MajorDiagram", IL8NHelper._getstring(category, "S8", "Major Devices"), "3 - ", doc);

                OfficeApiUtil.AddHyperlinkToBookmark("SwitchConnections", IL8NHelper._getstring(category, "S9", "Switch Connections"), "4 - ", doc);
                // Counts only switches, so Device1 is the first switch in networkDevices, not the
                // first device; the Switch Connections section repeats the same filter to produce
                // matching bookmarks.
                int num = 1;
                foreach (var networkDevice in networkDevices)
                {
                    if (!networkDevice.scanRecord.isSwitch)
                        continue;
                    OfficeApiUtil.AddHyperlinkToBookmark("Device" + num, ReportLayer23Detailed.GetDeviceIpAndName(networkDevice), "\t4." + num + " - ", doc);
                    num++;
                }
                // Bookmarks named in these contents links are created further down with localized
                // names, so each localized bookmark string must resolve to the same literal text
                // for the link to work.
                OfficeApiUtil.AddHyperlinkToBookmark("Appendix", IL8NHelper._getstring(category, "S10", "Appendix I - All Devices and IP Addresses"), "5 - ", doc);

                //////////////////////////////////////////////////////////////////////////////////////////////
                var pageWidth = 850; var pageHeight = 450;

                // The fixed 850 by 450 box above is the space each diagram picture is scaled into
                // by AddBmpToDoc.
                OfficeApiUtil.AddPageBreak(doc);

                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S11", "FullDiagram"), doc);

                OfficeApiUtil.AddParagraph(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Complete Network Map"), "Heading11", _defaultFontName);
                // Adds the full map as one picture; the same diagram object is reused for the
                // sub-divided section below.
                AddDiagramToDoc(diagramDoc, doc, pageWidth, pageHeight);

                // Any scan record with no node after the full diagram was not linked to a switch
                // port or to another switch; these are shown in gray in the appendix.
                List<ScanRecord> unconnected = new List<ScanRecord>();
                foreach (var item in data.ScanRecords)
                {
                    if (item.shapeNode == null)
                        unconnected.Add(item);
                }

                //////////////////////////////////////////////////////////////////////////////////////////////

                OfficeApiUtil.AddPageBreak(doc);

                // For example, with 8 created elements the section shows only the description and
                // the not-generated notice; with 10 or more it holds the master map and six
                // section pages.
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S13", "SubDiagram"), doc);

                OfficeApiUtil.AddParagraph(doc, "2 - " + IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), "Heading11", _defaultFontName);
                AddSectionDescription(IL8NHelper._getstring(category, "S12", "A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than") + " " + subDividedSectionElements + " " + IL8NHelper._getstring(category, "S14", "elements") + ").", doc);
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    AddSubDividedDiagrams(doc, diagramDoc, pageWidth, pageHeight);
                }
                else
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "Sub-divided map not generated. Less than") + " " + subDividedSectionElements + " " + IL8NHelper._getstring(category, "S16", "connected devices were found."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
                }
                //////////////////////////////////////////////////////////////////////////////////////////////

                OfficeApiUtil.AddPageBreak(doc);

                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S17", "MajorDiagram"), doc);

                OfficeApiUtil.AddParagraph(doc, "3 - " + IL8NHelper._getstring(category, "S8", "Major Devices"), "Heading11", _defaultFontName);
                // GenerateMajorDevicesDiagram resets every shapeNode, which is why the unconnected
                // list had to be collected before this call.
                diagramDoc = GenerateMajorDevicesDiagram(data);
                AddDiagramToDoc(diagramDoc, doc, pageWidth, pageHeight);

                //Switch Connections Report
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S18", "SwitchConnections"), doc);
                OfficeApiUtil.AddParagraph(doc, "4 - " + IL8NHelper._getstring(category, "S9", "Switch Connections"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc);

                // Restarts at 1 so each Device bookmark here matches the contents entry built with
                // the same filter and order above.
                num = 1;
                foreach (var networkDevice in networkDevices)
                {
                    if (!networkDevice.scanRecord.isSwitch)
                        continue;
                    // Only the first switch skips the page break, so it sits directly under the
                    // section heading.
                    if (num != 1)
                        OfficeApiUtil.AddPageBreak(doc);
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "Device") + num, doc);
                    OfficeApiUtil.AddParagraph(doc, "4." + num + " - " + ReportLayer23Detailed.GetDeviceIpAndName(networkDevice), "Heading11", _defaultFontName);
                    // Each switch gets its own diagram built from scratch, highlighting that
                    // switch and its directly attached devices.
                    diagramDoc = GenerateDeviceDiagram(data, networkDevice);
                    
                    AddDiagramToDoc(diagramDoc, doc, pageWidth, pageHeight);

                    num++;
                }
                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "Appendix"), doc);
                OfficeApiUtil.AddParagraph(doc, "5 - " + IL8NHelper._getstring(category, "S10", "Appendix I - All Devices and IP Addresses"), "Heading11", _defaultFontName);

                AddSectionDescription(IL8NHelper._getstring(category, "S20", "Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests)."), doc);
                // Passes the same networkDevices list used for the contents and the unconnected
                // list taken after the full map.
                AddAppendix(data, networkDevices, unconnected, doc);

                // Saving is the final step, so nothing is written to outStream if any earlier step
                // throws.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            // Runs after both success and the caught exception, restoring the culture captured at
            // the start.
            System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Rasterises the diagram and inserts it as a picture paragraph scaled into the given page
        /// box.
        /// </summary>
        public static void AddDiagramToDoc(Diagram diagram, WordDocument doc, double pageWidth, double pageHeight)
        {
            // Generate an image from the diagram, will use the first page if there are multiple
            System.Drawing.Bitmap bmp = diagram.CreateImage();
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight);
        }
        public static void AddBmpToDoc(System.Drawing.Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight)
        {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false);
        }
        /// <summary>
        /// Scales the bitmap so it fits inside pageWidth by pageHeight while keeping its aspect
        /// ratio, embeds it as PNG, and optionally draws a border around its run.
        /// </summary>
        public static void AddBmpToDoc(System.Drawing.Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder)
        {
            // Only the second scaling below decides the size; the earlier width-only factor is
            // replaced before use.
            double diagWidth = 0, diagHeight = 0, imgScaleFactor = 0;
            int imgWidth = 0;
            // Get image sizes
            imgWidth = bmp.Width;
            // Calculate scaling
            imgScaleFactor = imgWidth / pageWidth;

            // Calculate the width and height scale factors against the page
            diagWidth = (bmp.Width) / pageWidth;
            // Each ratio says how many times the bitmap exceeds the box on that axis; a ratio
            // below 1 means the bitmap is smaller and will be enlarged.
            diagHeight = bmp.Height / pageHeight;


            // Turn the image into MemoryStream
            MemoryStream ms = new MemoryStream();
            // The stream holds the PNG encoding whose bytes are passed to GetPicture below.
            bmp.Save(ms, ImageFormat.Png);
            // Calculate image width
            int image_w = Convert.ToInt32(Math.Round(bmp.Width / imgScaleFactor));
            int image_h = Convert.ToInt32(Math.Round(bmp.Height / imgScaleFactor));

            // Dividing by the larger ratio makes the limiting side match the box; e.g. a 1700x600
            // bitmap in 850x450 gives ratios 2 and 1.33, so it is inserted at 850x300.
            double largestScaleFactor = Math.Max(diagHeight, diagWidth);
            image_w = Convert.ToInt32(Math.Round(bmp.Width / largestScaleFactor));
            image_h = Convert.ToInt32(Math.Round(bmp.Height / largestScaleFactor));

            // Insert chart here
            DrawingObject chart = Graphics.GetPicture(ms.ToArray(), image_w, image_h);
            // Add chart to Word document
            Run run = new Run();
            run.Add(chart);
            // Only the sub-section pictures pass true, giving them a border.
            if (withBorder)
                run.Border = new Border(StandardBorderStyle.ThinThickMediumGap3);
            var para = new Paragraph();
            para.Add(run);
            // The paragraph holding the picture uses justified alignment.
            para.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Justify;
            doc.Body.Add(para);
        }
        /// <summary>
        /// Returns a new bitmap scaled to fit within size while keeping aspect ratio, using the
        /// smaller of the two axis ratios; e.g. a 200x80 image into 100x50 gives ratios 0.5 and
        /// 0.625, so 0.5 and a 100x40 result.
        /// </summary>
        public static System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // A zero source width or height would make these ratios infinite and the Bitmap
            // constructor below would get an invalid size.
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            // Choosing the smaller ratio keeps both sides inside the requested box.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // The result has exactly the truncated scaled size, with no padding to the requested
            // box.
            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b))
            {
                // Bicubic interpolation smooths the icons when they are shrunk.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }
            return ((System.Drawing.Image)b);
        }
        /// <summary>
        /// Builds the map of all switches, every device found on their ports and the links between
        /// switches, lays it out and trims it. As a side effect it overwrites the shared icons with
        /// resized copies and sets ScanRecord.shapeNode and data.fullDiagramElementsCreate, which
        /// the report reads afterwards.
        /// </summary>
        public static Diagram GenerateFullDiagram(NetworkAssessmentModel data)
        {
            // The map is keyed by uppercase, dash-separated MAC strings, the form the Build
            // methods convert switch MAC entries into before lookup.
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();
            Diagram doc = new Diagram();

            // The initial bounds can be as large as you want as they are resized before rendering
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);

            // A white background keeps the rasterised image opaque in the document.
            doc.BackBrush = new SolidBrush(System.Drawing.Color.White);

            int diagramWidth = 100;
            int diagramHeight = 50;

            // The nodes below take their icons from these static fields, so the resize must happen
            // before BuildNetworkDiagram.
            serverImage = resizeImage(serverImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            switchImage = resizeImage(switchImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            hubImage = resizeImage(hubImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            routerImage = resizeImage(routerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            printerImage = resizeImage(printerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            workstationImage = resizeImage(workstationImage, new System.Drawing.Size(diagramWidth, diagramHeight));


            // Nodes are created at the origin; their positions come only from the layout step that
            // follows.
            BuildNetworkDiagram(doc, data, macAddressMap);

            // The same spring layout settings are used by all three diagram generators, so the
            // maps look consistent.
            SpringLayout springLayout = new SpringLayout();
            springLayout.EnableClusters = true;
            springLayout.MinimizeCrossings = true;
            // A repulsion factor of 7 with 1000 iterations spreads nodes apart; changing these
            // changes every map in the report.
            springLayout.RepulsionFactor = 7;
            springLayout.IterationCount = 1000;
            springLayout.Margins = new SizeF(0, 0);
            springLayout.Arrange(doc);
            // Shrinks the bounds from 5000 by 5000 to the placed items plus a margin of 2, so
            // CreateImage renders only the occupied area.
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// Creates a node for a scan record, sets its label and icon, and stores it in
        /// sr.shapeNode; that stored node is how the Build methods tell whether the device is
        /// already in the current diagram.
        /// </summary>
        public static ShapeNode CreateShapeNode(Factory factory, ScanRecord sr)
        {
            // The 50 by 25 size is the initial node size handed to the factory.
            var shapeNode = factory.CreateShapeNode(0, 0, 50, 25);
            // We'll example the sr's IP and hostname. If the hostname is the same as the IP address, we'll just use the IP, else we'll display the Hostname followed by the IP
            if (sr.Ip == sr.Hostname)
            {
                // When hostname and IP are the same string, the label is just the IP.
                shapeNode.Text = sr.Ip;
            }
            else
            {
                shapeNode.Text = sr.Hostname.ToUpper();
                // If hostname has a '.' in it, remove the period and the characters after it
                shapeNode.Text = Utility.GetStringBefore(shapeNode.Text, ".");
                // Falls back to the IP alone when nothing is left of the hostname; an empty IP
                // leaves only the hostname text.
                if (sr.Ip != sr.Hostname && sr.Ip != "")
                {
                    if (shapeNode.Text == "")
                        shapeNode.Text = sr.Ip;
                    else
                        shapeNode.Text = shapeNode.Text + Environment.NewLine + sr.Ip;
                }
            }
            // Icon priority is switch, then router, then Windows computer, then printer; a device
            // matching none gets no icon.
            if (sr.isSwitch)
                shapeNode.Image = switchImage;
            else if (sr.isRouter)
                shapeNode.Image = routerImage;
            else if (sr.WindowsComputer != null)
            {
                // A Windows computer is drawn as a server when its OS string contains "server" in
                // any letter case, otherwise as a workstation.
                if (sr.WindowsComputer.osBestValue.ToLower().Contains("server"))
                    shapeNode.Image = serverImage;
                else
                    shapeNode.Image = workstationImage;
            }
            else if (sr.Printer != null)
                shapeNode.Image = printerImage;
            shapeNode.TextColor = System.Drawing.Color.Black;

            // A transparent shadow brush hides the node shadow.
            shapeNode.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
            shapeNode.ImageAlign = ImageAlign.TopCenter;

            // Top padding of 10 keeps the label text below the top-aligned icon.
            shapeNode.TextPadding = new MindFusion.Diagramming.Thickness(0, 10, 0, 0);
            // Setting this marks the record as present in the diagram owned by this factory;
            // ResetScanRecordAdded clears it before the next diagram.
            sr.shapeNode = shapeNode;
            return shapeNode;
        }

        /// <summary>
        /// Clears every record's node so a new diagram starts with no devices placed; nodes from a
        /// previous diagram must not be reused because they belong to that diagram.
        /// </summary>
        public static void ResetScanRecordAdded(List<ScanRecord> list)
        {
            foreach (var item in list)
            {
                item.shapeNode = null;
            }
        }

        /// <summary>
        /// Fill color given to switch and router nodes across all three diagram builders.
        /// </summary>
        static System.Drawing.Color majorDeviceColor = System.Drawing.Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Fills doc in two passes. First, for each switch it creates a node and, port by port,
        /// finds the devices whose MACs were learned on that port and links them to the switch,
        /// through a hub node when a port has several. Second, it links pairs of switches that see
        /// each other's port MAC on non-"6" ports. It counts created nodes and hub links in
        /// data.fullDiagramElementsCreate.
        /// </summary>
        public static void BuildNetworkDiagram(Diagram doc, NetworkAssessmentModel data, Dictionary<string, MacAddressMap> macAddressMap)
        {
            // Reset so the count reflects only this diagram; the report compares it with
            // subDividedSectionElements.
            data.fullDiagramElementsCreate = 0;
            // Without this reset, nodes left from an earlier diagram would be treated as already
            // placed.
            ResetScanRecordAdded(data.ScanRecords);
            var factory = doc.Factory;
            foreach (var scanRecord in data.ScanRecords)
            {
                // Only process if the device is a switch
                if (scanRecord.isSwitch)
                {
                    /////////// Create the node for the device ///////////
                    ShapeNode shapeNode = null;
                    // A switch may already have a node when an earlier switch found it on one of
                    // its ports.
                    if (scanRecord.shapeNode != null)
                        shapeNode = scanRecord.shapeNode;
                    else
                    {
                        shapeNode = CreateShapeNode(factory, scanRecord);
                        shapeNode.Brush = new SolidBrush(majorDeviceColor);
                        // Only newly created switch nodes are counted, so a switch already added
                        // from another switch's port is not counted twice.
                        data.fullDiagramElementsCreate++;
                    }
                    /////////// Add connected devices ///////////
                    foreach (KeyValuePair<string, string> entry in scanRecord.MibPortToIndex)
                    {
                        // key is the port entry used to match MibMacToPort values; value is the
                        // interface index used to look up the port type.
                        string key = entry.Key;
                        string value = entry.Value;
                        try
                        {
                            // If the index has no type entry the lookup throws, the exception is
                            // swallowed and the port is processed anyway.
                            var type = scanRecord.MibIndexToType[value];
                            // Only ports of type "6" or the two aggregate types named here are
                            // examined for attached devices; all other types are skipped.
                            if (type != "6" && type != "161" && type != "117") // 161 and 117 are LAG and port-channels
                            {
                                continue;
                            }
                        }
                        catch
                        {
                        }
                        // An exception anywhere in this block abandons the rest of this port;
                        // links already created for it stay in the diagram.
                        try
                        {
                            List<ScanRecord> scanRecords = new List<ScanRecord>();
                            // Need this to guard against duplicate entries (I found this can happen with IP and Virtual IPs)
                            List<string> hostnames = new List<string>();
                            // Scans every learned MAC on the switch and keeps those learned on the
                            // current port.
                            foreach (KeyValuePair<string, string> entry2 in scanRecord.MibMacToPort)
                            {
                                if (entry2.Value == key)
                                {
                                    // Converts a MAC like "aa:bb:cc:dd:ee:ff" to
                                    // "AA-BB-CC-DD-EE-FF" to match the keys of macAddressMap.
                                    var mac = entry2.Key.ToUpper().Replace(":", "-");
                                    // MACs with no mapping or with an empty IP field contribute
                                    // nothing to this port.
                                    if (macAddressMap.ContainsKey(mac))
                                    {
                                        var hostname = macAddressMap[mac].hostname;
                                        var ip = macAddressMap[mac].ip;
                                        if (ip == "")
                                            continue;
                                        var first = "";
                                        // The IP field may hold several addresses separated by
                                        // ';'; the first one that resolves to a scan record is
                                        // used and the loop stops there.
                                        foreach (var s in ip.Split(';'))
                                        {
                                            if (!s.Contains(":") && first == "")
                                                first = s;
                                            // Addresses with no matching scan record are passed
                                            // over and the next one is tried.
                                            var sr = data.GetScanRecordByIp(s);

                                            if (sr != null)
                                            {
                                                // hostnames is per port, so a second MAC on the same
                                                // port that maps to an already added hostname is not
                                                // linked again.
                                                if (!(hostnames.Contains(hostname)))
                                                {
                                                    // Reuses an existing node so a device seen on
                                                    // several switch ports is drawn once with several
                                                    // links.
                                                    if (sr.shapeNode == null)
                                                    {
                                                        CreateShapeNode(factory, sr);
                                                        // Was this device already added as a Major device? If so give it the Major device color
                                                        if (sr.isRouter || sr.isSwitch)
                                                            sr.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                                        // Counts only nodes created here, not repeat
                                                        // sightings.
                                                        data.fullDiagramElementsCreate++;
                                                    }
                                                    hostnames.Add(hostname);
                                                    scanRecords.Add(sr);
                                                }
                                                // Stops after the first resolving address even when
                                                // the hostname was a duplicate, so one MAC adds at
                                                // most one device.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // A port with no resolved devices adds nothing to the diagram.
                            if (scanRecords.Count == 0)
                                continue;
                            ShapeNode hubNode = null;
                            // With two or more devices on one port they share a hub node linked to
                            // the switch; a single device links straight to the switch.
                            if (scanRecords.Count > 1)
                            {
                                // The hub is a small transparent 15 by 15 rectangle showing the
                                // hub icon.
                                hubNode = factory.CreateShapeNode(0, 0, 15, 15, MindFusion.Diagramming.Shapes.Rectangle);
                                hubNode.Image = hubImage;
                                hubNode.ImageAlign = ImageAlign.Center;
                                hubNode.TextColor = System.Drawing.Color.Black;
                                hubNode.Transparent = true;

                                // Links have no arrow head and a transparent shadow, so they draw
                                // as plain lines.
                                var link = factory.CreateDiagramLink(hubNode, shapeNode);
                                link.HeadShape = null;
                                link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                                // Each hub adds one to the element count, alongside the device
                                // nodes.
                                data.fullDiagramElementsCreate++;
                            }

                            // Every device on the port gets its own link, to the hub or directly
                            // to the switch.
                            foreach (var sr in scanRecords)
                            {
                                var node = sr.shapeNode;
                                MindFusion.Diagramming.DiagramLink link = null;
                                if (hubNode == null)
                                    link = factory.CreateDiagramLink(node, shapeNode);
                                else
                                    link = factory.CreateDiagramLink(node, hubNode);

                                link.HeadShape = null;
                                link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Link switches to each other
            for (int incomingDevice = 0; incomingDevice < data.ScanRecords.Count; incomingDevice++)
            {
                // Compares each switch with every switch after it in ScanRecords, so each pair is
                // examined once in one direction.
                var firstDevice = data.ScanRecords[incomingDevice];
                if (firstDevice.isSwitch == false)
                    continue;
                // Walk through all the ports on the incoming device
                foreach (KeyValuePair<string, string> entry in firstDevice.MibIndexToPortMac)
                {
                    // Entries map an interface index to that port's own MAC.
                    string incomingDeviceMibIndex = entry.Key;
                    string incomingDeviceMacAddress = entry.Value;
                    try
                    {
                        // A missing type entry throws and the whole port is skipped by the outer
                        // catch, unlike the first pass.
                        var type = firstDevice.MibIndexToType[incomingDeviceMibIndex];
                        // Ports of type "6" are not compared here; only ports of other types, such
                        // as the aggregates, can link two switches.
                        if (type == "6")
                        {
                            continue;
                        }
                        // 2nd loop - walk through the remaining devices
                        for (int outgoingDevice = incomingDevice + 1; outgoingDevice < data.ScanRecords.Count; outgoingDevice++)
                        {
                            // Non-switch records never take part in switch-to-switch links.
                            var secondDevice = data.ScanRecords[outgoingDevice];
                            if (secondDevice.isSwitch == false)
                                continue;
                            // Walk through all the MAC addresses on the outgoing device
                            foreach (KeyValuePair<string, string> entry2 in secondDevice.MibMacToPort)
                            {
                                string secondDeviceMacAddress = entry2.Key;
                                string secondDeviceMibIndex = entry2.Value;
                                try
                                {
                                    // A link is made when the second switch has learned the first
                                    // switch's port MAC on a port that is not type "6".
                                    if (incomingDeviceMacAddress != secondDeviceMacAddress)
                                        continue;

                                    // If they share a MAC Address, get the type and index of the outgoing MAC Address
                                    string outgoingDeviceMibIndex = secondDevice.MibPortToIndex[secondDeviceMibIndex];
                                    // Either lookup throwing skips only this MAC entry through the
                                    // inner catch.
                                    string outgoingType = secondDevice.MibIndexToType[outgoingDeviceMibIndex];
                                    if (outgoingType == "6")
                                        continue;
                                    // Every switch already has a node from the first pass, so this
                                    // creates a node only as a fallback and does not count it.
                                    if (secondDevice.shapeNode == null)
                                    {
                                        CreateShapeNode(factory, secondDevice);
                                        // Was this device already added as a Major device? If so give it the Major device color
                                        if (secondDevice.isRouter || secondDevice.isSwitch)
                                            secondDevice.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }
                                    // firstDevice.shapeNode was set in the first pass, since every
                                    // switch gets a node there.
                                    MindFusion.Diagramming.DiagramLink link = factory.CreateDiagramLink(firstDevice.shapeNode, secondDevice.shapeNode);
                                    link.HeadShape = null;
                                    link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                                    // Only the first matching MAC on the second switch produces a
                                    // link, so each port adds at most one link per pair of
                                    // switches.
                                    break;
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
        /// Builds a map limited to switches and routers, with the same icon resizing, spring layout
        /// settings and trimming as the full map; it resets every ScanRecord.shapeNode.
        /// </summary>
        public static Diagram GenerateMajorDevicesDiagram(NetworkAssessmentModel data)
        {
            Diagram doc = new Diagram();

            // The initial bounds can be as large as you want as they are resized before rendering
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);

            doc.BackBrush = new SolidBrush(Color.White);

            int diagramWidth = 100;
            int diagramHeight = 50;

            // Resizing again before each diagram keeps the icons within 100 by 50 whatever size
            // they had before.
            serverImage = resizeImage(serverImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            switchImage = resizeImage(switchImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            hubImage = resizeImage(hubImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            routerImage = resizeImage(routerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            printerImage = resizeImage(printerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            workstationImage = resizeImage(workstationImage, new System.Drawing.Size(diagramWidth, diagramHeight));


            // Does not touch data.fullDiagramElementsCreate, so the count from the full map stays
            // for the rest of the report.
            BuildMajorDevicesDiagram(doc, data);

            SpringLayout springLayout = new SpringLayout();
            springLayout.EnableClusters = true;
            springLayout.MinimizeCrossings = true;
            springLayout.RepulsionFactor = 7;
            springLayout.IterationCount = 1000;
            springLayout.Margins = new SizeF(0, 0);
            springLayout.Arrange(doc);
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// Same two passes as BuildNetworkDiagram, but devices found on switch ports are kept only
        /// when they are routers or switches, and nothing is counted.
        /// </summary>
        public static void BuildMajorDevicesDiagram(Diagram doc, NetworkAssessmentModel data)
        {
            // The mapping is fetched here, unlike BuildNetworkDiagram which receives it from its
            // caller.
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();
            // Needed because the full diagram left nodes from another Diagram in every record.
            ResetScanRecordAdded(data.ScanRecords);
            var factory = doc.Factory;
            foreach (var scanRecord in data.ScanRecords)
            {
                // Only process if the device is a switch
                if (scanRecord.isSwitch)
                {
                    /////////// Create the node for the device ///////////
                    ShapeNode shapeNode = null;
                    // A switch may already have a node from another switch's port scan.
                    if (scanRecord.shapeNode != null)
                        shapeNode = scanRecord.shapeNode;
                    else
                    {
                        shapeNode = CreateShapeNode(factory, scanRecord);
                        shapeNode.Brush = new SolidBrush(majorDeviceColor);
                    }
                    /////////// Add connected devices ///////////
                    foreach (KeyValuePair<string, string> entry in scanRecord.MibPortToIndex)
                    {
                        string key = entry.Key;
                        string value = entry.Value;
                        try
                        {
                            // A missing type entry is ignored and the port is still processed.
                            var type = scanRecord.MibIndexToType[value];
                            if (type != "6" && type != "161" && type != "117") // 161 and 117 are LAG and port-channels
                            {
                                continue;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            List<ScanRecord> scanRecords = new List<ScanRecord>();
                            // Need this to guard against duplicate entries (I found this can happen with IP and Virtual IPs)
                            List<string> hostnames = new List<string>();
                            foreach (KeyValuePair<string, string> entry2 in scanRecord.MibMacToPort)
                            {
                                if (entry2.Value == key)
                                {
                                    var mac = entry2.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(mac))
                                    {
                                        var hostname = macAddressMap[mac].hostname;
                                        var ip = macAddressMap[mac].ip;
                                        if (ip == "")
                                            continue;
                                        var first = "";
                                        foreach (var s in ip.Split(';'))
                                        {
                                            if (!s.Contains(":") && first == "")
                                                first = s;
                                            var sr = data.GetScanRecordByIp(s);

                                            // Only the first address resolving to a scan record is
                                            // considered; if that record is neither router nor
                                            // switch, the following addresses are still tried.
                                            if (sr != null)
                                            {
                                                // Only Switches and Routers
                                                if (sr.isRouter || sr.isSwitch)
                                                {
                                                    if (!(hostnames.Contains(hostname)))
                                                    {
                                                        if (sr.shapeNode == null)
                                                        {
                                                            // New switch and router nodes get the shared fill
                                                            // color.
                                                            CreateShapeNode(factory, sr);
                                                            // Was this device already added as a Major device? If so give it the Major device color
                                                            if (sr.isSwitch || sr.isRouter)
                                                                sr.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                                        }
                                                        hostnames.Add(hostname);
                                                        scanRecords.Add(sr);
                                                    }
                                                    // The break sits inside the router or switch check,
                                                    // so a non-major match does not stop the address
                                                    // loop.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Ports with only non-major devices attached add nothing.
                            if (scanRecords.Count == 0)
                                continue;
                            ShapeNode hubNode = null;
                            if (scanRecords.Count > 1)
                            {
                                hubNode = factory.CreateShapeNode(0, 0, 15, 15, MindFusion.Diagramming.Shapes.Rectangle);
                                hubNode.Image = hubImage;
                                hubNode.ImageAlign = ImageAlign.Center;
                                hubNode.TextColor = System.Drawing.Color.Black;
                                hubNode.Transparent = true;

                                var link = factory.CreateDiagramLink(hubNode, shapeNode);
                                link.HeadShape = null;
                                link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                            }

                            foreach (var sr in scanRecords)
                            {
                                var node = sr.shapeNode;
                                MindFusion.Diagramming.DiagramLink link = null;
                                if (hubNode == null)
                                    link = factory.CreateDiagramLink(node, shapeNode);
                                else
                                    link = factory.CreateDiagramLink(node, hubNode);

                                link.HeadShape = null;
                                link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Link switches to each other
            for (int incomingDevice = 0; incomingDevice < data.ScanRecords.Count; incomingDevice++)
            {
                // The switch-to-switch pass is the same as in BuildNetworkDiagram; all switches
                // already have nodes from the first pass.
                var firstDevice = data.ScanRecords[incomingDevice];
                if (firstDevice.isSwitch == false)
                    continue;
                // Walk through all the ports on the incoming device
                foreach (KeyValuePair<string, string> entry in firstDevice.MibIndexToPortMac)
                {
                    string incomingDeviceMibIndex = entry.Key;
                    string incomingDeviceMacAddress = entry.Value;
                    try
                    {
                        // A missing type entry throws and skips the whole port.
                        var type = firstDevice.MibIndexToType[incomingDeviceMibIndex];
                        if (type == "6")
                        {
                            continue;
                        }
                        // 2nd loop - walk through the remaining devices
                        for (int outgoingDevice = incomingDevice + 1; outgoingDevice < data.ScanRecords.Count; outgoingDevice++)
                        {
                            var secondDevice = data.ScanRecords[outgoingDevice];
                            if (secondDevice.isSwitch == false)
                                continue;
                            // Walk through all the MAC addresses on the outgoing device
                            foreach (KeyValuePair<string, string> entry2 in secondDevice.MibMacToPort)
                            {
                                string secondDeviceMacAddress = entry2.Key;
                                string secondDeviceMibIndex = entry2.Value;
                                try
                                {
                                    if (incomingDeviceMacAddress != secondDeviceMacAddress)
                                        continue;

                                    // If they share a MAC Address, get the type and index of the outgoing MAC Address
                                    string outgoingDeviceMibIndex = secondDevice.MibPortToIndex[secondDeviceMibIndex];
                                    string outgoingType = secondDevice.MibIndexToType[outgoingDeviceMibIndex];
                                    if (outgoingType == "6")
                                        continue;
                                    if (secondDevice.shapeNode == null)
                                    {
                                        CreateShapeNode(factory, secondDevice);
                                        // Was this device already added as a Major device? If so give it the Major device color
                                        if (secondDevice.isRouter || secondDevice.isSwitch)
                                            secondDevice.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }
                                    MindFusion.Diagramming.DiagramLink link = factory.CreateDiagramLink(firstDevice.shapeNode, secondDevice.shapeNode);
                                    link.HeadShape = null;
                                    link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                                    break;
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
        /// Builds the diagram for one switch: its directly attached devices plus every
        /// switch-to-switch link in the network, laid out with the shared settings; it resets every
        /// ScanRecord.shapeNode.
        /// </summary>
        public static Diagram GenerateDeviceDiagram(NetworkAssessmentModel data, NetworkDevice nd)
        {
            Diagram doc = new Diagram();

            // The initial bounds can be as large as you want as they are resized before rendering
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);

            doc.BackBrush = new SolidBrush(Color.White);

            int diagramWidth = 100;
            int diagramHeight = 50;

            serverImage = resizeImage(serverImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            switchImage = resizeImage(switchImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            hubImage = resizeImage(hubImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            routerImage = resizeImage(routerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            printerImage = resizeImage(printerImage, new System.Drawing.Size(diagramWidth, diagramHeight));
            workstationImage = resizeImage(workstationImage, new System.Drawing.Size(diagramWidth, diagramHeight));


            // nd is expected to be a switch; for any other device the diagram holds only the
            // switch-to-switch links.
            BuildDeviceDiagram(doc, data, nd);

            SpringLayout springLayout = new SpringLayout();
            springLayout.EnableClusters = true;
            springLayout.MinimizeCrossings = true;
            springLayout.RepulsionFactor = 7;
            springLayout.IterationCount = 1000;
            springLayout.Margins = new SizeF(0, 0);
            springLayout.Arrange(doc);
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// First pass covers only nd's ports, drawing nd in yellow and its neighbours with hub
        /// nodes as in the full map; the second pass walks all switch pairs and creates nodes for
        /// both ends as needed, so other switches appear even when not attached to nd.
        /// </summary>
        public static void BuildDeviceDiagram(Diagram doc, NetworkAssessmentModel data, NetworkDevice nd)
        {
            // Fetched once per call; this method runs once for every switch in the report.
            Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();
            ResetScanRecordAdded(data.ScanRecords);
            var factory = doc.Factory;

            // Only process if the device is a switch
            if (nd.scanRecord.isSwitch)
            {
                /////////// Create the node for the device ///////////
                ShapeNode shapeNode = null;
                // After the reset above, nd has no node yet, so one is created here.
                if (nd.scanRecord.shapeNode != null)
                    shapeNode = nd.scanRecord.shapeNode;
                else
                    shapeNode = CreateShapeNode(factory, nd.scanRecord);
                // Yellow marks the switch this page is about, and is applied whether the node was
                // new or not.
                shapeNode.Brush = new SolidBrush(Color.Yellow);
                /////////// Add connected devices ///////////
                foreach (KeyValuePair<string, string> entry in nd.scanRecord.MibPortToIndex)
                {
                    string key = entry.Key;
                    string value = entry.Value;
                    try
                    {
                        var type = nd.scanRecord.MibIndexToType[value];
                        if (type != "6" && type != "161" && type != "117") // 161 and 117 are LAG and port-channels
                        {
                            continue;
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        List<ScanRecord> scanRecords = new List<ScanRecord>();
                        // Need this to guard against duplicate entries (I found this can happen with IP and Virtual IPs)
                        List<string> hostnames = new List<string>();
                        // Matches learned MACs to the current port of nd, exactly as in the full
                        // map.
                        foreach (KeyValuePair<string, string> entry2 in nd.scanRecord.MibMacToPort)
                        {
                            if (entry2.Value == key)
                            {
                                var mac = entry2.Key.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac))
                                {
                                    var hostname = macAddressMap[mac].hostname;
                                    var ip = macAddressMap[mac].ip;
                                    if (ip == "")
                                        continue;
                                    var first = "";
                                    foreach (var s in ip.Split(';'))
                                    {
                                        if (!s.Contains(":") && first == "")
                                            first = s;
                                        var sr = data.GetScanRecordByIp(s);

                                        if (sr != null)
                                        {
                                            if (!(hostnames.Contains(hostname)))
                                            {
                                                // Unlike the other builders, the major-device color
                                                // is applied to any switch or router neighbour,
                                                // including ones whose node already existed.
                                                if (sr.shapeNode == null)
                                                    CreateShapeNode(factory, sr);
                                                // Overrides the fill of a neighbour switch or router
                                                // with the shared color.
                                                if (sr.isSwitch || sr.isRouter)
                                                    sr.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                                hostnames.Add(hostname);
                                                scanRecords.Add(sr);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Nothing is drawn for a port whose MACs resolve to no scan record.
                        if (scanRecords.Count == 0)
                            continue;
                        ShapeNode hubNode = null;
                        if (scanRecords.Count > 1)
                        {
                            hubNode = factory.CreateShapeNode(0, 0, 15, 15, MindFusion.Diagramming.Shapes.Rectangle);
                            hubNode.Image = hubImage;
                            hubNode.ImageAlign = ImageAlign.Center;
                            hubNode.TextColor = System.Drawing.Color.Black;
                            hubNode.Transparent = true;

                            var link = factory.CreateDiagramLink(hubNode, shapeNode);
                            link.HeadShape = null;
                            link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                        }

                        foreach (var sr in scanRecords)
                        {
                            var node = sr.shapeNode;
                            MindFusion.Diagramming.DiagramLink link = null;
                            if (hubNode == null)
                                link = factory.CreateDiagramLink(node, shapeNode);
                            else
                                link = factory.CreateDiagramLink(node, hubNode);

                            link.HeadShape = null;
                            link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Link switches to each other
            for (int incomingDevice = 0; incomingDevice < data.ScanRecords.Count; incomingDevice++)
            {
                // Runs over every switch, not only nd, so the page also shows how the other
                // switches connect to each other.
                var firstDevice = data.ScanRecords[incomingDevice];
                if (firstDevice.isSwitch == false)
                    continue;
                // Walk through all the ports on the incoming device
                foreach (KeyValuePair<string, string> entry in firstDevice.MibIndexToPortMac)
                {
                    string incomingDeviceMibIndex = entry.Key;
                    string incomingDeviceMacAddress = entry.Value;
                    try
                    {
                        var type = firstDevice.MibIndexToType[incomingDeviceMibIndex];
                        if (type == "6")
                        {
                            continue;
                        }
                        // 2nd loop - walk through the remaining devices
                        for (int outgoingDevice = incomingDevice + 1; outgoingDevice < data.ScanRecords.Count; outgoingDevice++)
                        {
                            var secondDevice = data.ScanRecords[outgoingDevice];
                            if (secondDevice.isSwitch == false)
                                continue;
                            // Walk through all the MAC addresses on the outgoing device
                            foreach (KeyValuePair<string, string> entry2 in secondDevice.MibMacToPort)
                            {
                                string secondDeviceMacAddress = entry2.Key;
                                string secondDeviceMibIndex = entry2.Value;
                                try
                                {
                                    if (incomingDeviceMacAddress != secondDeviceMacAddress)
                                        continue;

                                    // If they share a MAC Address, get the type and index of the outgoing MAC Address
                                    string outgoingDeviceMibIndex = secondDevice.MibPortToIndex[secondDeviceMibIndex];
                                    string outgoingType = secondDevice.MibIndexToType[outgoingDeviceMibIndex];
                                    if (outgoingType == "6")
                                        continue;
                                    // Switches other than nd have no node before this pass, so
                                    // both ends are created on demand here.
                                    if (firstDevice.shapeNode == null)
                                        CreateShapeNode(factory, firstDevice);
                                    if (secondDevice.shapeNode == null)
                                        CreateShapeNode(factory, secondDevice);
                                    // Only a switch or router linked directly to nd gets the
                                    // major-device fill; other switches keep the default fill.
                                    if (nd.scanRecord.shapeNode == firstDevice.shapeNode)
                                    {
                                        // Was this device already added as a Major device? If so give it the Major device color
                                        if (secondDevice.isRouter || secondDevice.isSwitch)
                                            secondDevice.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }
                                    // Handles nd on the second side of the pair, since pairs are
                                    // visited in ScanRecords order.
                                    if (nd.scanRecord.shapeNode == secondDevice.shapeNode)
                                    {
                                        // Was this device already added as a Major device? If so give it the Major device color
                                        if (firstDevice.isRouter || firstDevice.isSwitch)
                                            firstDevice.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }
                                    // Links the pair; only the first matching MAC on the second
                                    // switch makes a link for each port.
                                    MindFusion.Diagramming.DiagramLink link = factory.CreateDiagramLink(firstDevice.shapeNode, secondDevice.shapeNode);
                                    link.HeadShape = null;
                                    link.ShadowBrush = new SolidBrush(System.Drawing.Color.Transparent);
                                    break;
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
        /// A dark gray Word color exposed for report text.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));

        /// <summary>
        /// Font used for every heading, paragraph and table row this class writes.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Writes the appendix table listing every scan record grouped into one row per device.
        /// Records whose IP is a secondary IP of a network device are folded into that device's
        /// row; the rest are grouped by uppercase hostname or by IP. A row is grayed when every IP
        /// in it belongs to a device left out of the full map.
        /// </summary>
        public static void AddAppendix(NetworkAssessmentModel data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc)
        {
            ScanRecordComparerByIp myScanRecordComparer =
    new ScanRecordComparerByIp();
            // Sorted by IP; this sorts the caller's list in place.
            nonConnectedDevices.Sort(myScanRecordComparer);

            ////////// Sort devices into groups /////////
            // First get all devices with hostnames
            SortedDictionary<string, NetworkDevice> sortedByHostnames = new SortedDictionary<string, NetworkDevice>();
            // Reset skip flags
            foreach (var item in data.ScanRecords)
                item.skip = false;
            // Find network devices that are also part of ungrouped SIDs
            foreach (var device in networkDevices)
            {
                // ipList.First() is the primary IP, while ipList.Skip(1) are the device's Virtual IPs
                for (int i = 1; i < device.ipList.Count; i++)
                {
                    // Marks scan records whose IP is a secondary IP of some network device, so
                    // those addresses do not appear as separate rows; the first IP of a device is
                    // never marked.
                    foreach (var sr in data.ScanRecords)
                    {
                        if (device.ipList[i] == sr.Ip)
                        {
                            sr.skip = true;
                            break;
                        }
                    }
                }
            }
            // First grouping: one entry per distinct real hostname, ordered by the
            // SortedDictionary's default string comparer, which follows the thread culture set for
            // the report.
            foreach (var sr in data.ScanRecords)
            {
                if (sr.skip)
                    continue;
                string hostname = sr.Hostname.ToUpper();
                // Records with no hostname, or whose hostname is just their IP, are left for the
                // remaining group.
                if (hostname == "" || hostname == sr.Ip)
                    continue;
                // The first record seen with a hostname becomes that entry's scanRecord; later
                // ones only add their IPs in the next pass.
                if (sortedByHostnames.ContainsKey(hostname))
                    continue;
                NetworkDevice nd = new NetworkDevice();
                nd.scanRecord = sr;
                nd.ipList.Add(sr.Ip);
                sortedByHostnames.Add(hostname, nd);
            }

            // Next we'll put the remaining in groups by hostname
            Dictionary<string, NetworkDevice> remainingGroupedByHostname = new Dictionary<string, NetworkDevice>();
            // Second pass: records with a known hostname add their IP to that entry if it is not
            // already listed; all others go into the remaining group.
            foreach (var sr in data.ScanRecords)
            {
                if (sr.skip)
                    continue;
                string hostname = sr.Hostname.ToUpper();
                if (sortedByHostnames.ContainsKey(hostname))
                {
                    if (!sortedByHostnames[hostname].ipList.Contains(sr.Ip))
                        sortedByHostnames[hostname].ipList.Add(sr.Ip);
                }
                else
                {
                    // Each remaining record becomes its own row, keyed by hostname, or by IP when
                    // the hostname is empty.
                    NetworkDevice nd = new NetworkDevice();
                    nd.scanRecord = sr;
                    nd.ipList.Add(sr.Ip);
                    if (hostname == "")
                        hostname = sr.Ip;
                    remainingGroupedByHostname.Add(hostname, nd);
                }
            }

            // Now that all devices are grouped, see if there are any in the groups that are also in diagram grouping
            foreach (var nd in networkDevices)
            {
                // Looks up by the device's primary IP, which matches remaining entries keyed by
                // IP; the matched entry then shares the device's full IP list object, so its
                // secondary IPs are shown in the same row.
                if (sortedByHostnames.ContainsKey(nd.scanRecord.Ip))
                    sortedByHostnames[nd.scanRecord.Ip].ipList = nd.ipList;
                else if (remainingGroupedByHostname.ContainsKey(nd.scanRecord.Ip))
                    remainingGroupedByHostname[nd.scanRecord.Ip].ipList = nd.ipList;
            }

            // Set whether a device is disconnected
            foreach (var item in sortedByHostnames)
            {
                // A device counts as connected when at least one of its IPs is missing from the
                // unconnected list; e.g. with IPs A and B where only A is unconnected, B makes it
                // connected.
                var device = item.Value;
                bool connected = false;
                foreach (var ip in device.ipList)
                {
                    bool match = false;
                    foreach (var item2 in nonConnectedDevices)
                    {
                        if (item2.Ip == ip)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match)
                    {
                        connected = true;
                        break;
                    }
                }
                // An entry with an empty IP list would be marked not connected.
                device.hadConnection = connected;
            }

            // Same connectivity test for the remaining group.
            foreach (var item in remainingGroupedByHostname)
            {
                var device = item.Value;
                bool connected = false;
                foreach (var ip in device.ipList)
                {
                    bool match = false;
                    foreach (var item2 in nonConnectedDevices)
                    {
                        if (item2.Ip == ip)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match)
                    {
                        connected = true;
                        break;
                    }
                }
                device.hadConnection = connected;
            }

            ////////// Create appendix tables /////////
            
            // List devices
            List<NetworkDevice> nondomainResourcesList = new List<NetworkDevice>();
            foreach (var item in remainingGroupedByHostname)
                nondomainResourcesList.Add(item.Value);
            NetworkDeviceComparerByIp myNetworkDeviceComparer =
                new NetworkDeviceComparerByIp();
            // Remaining entries are listed first, ordered by IP; the hostname entries follow in
            // hostname order.
            nondomainResourcesList.Sort(myNetworkDeviceComparer);

            // Table 0 is non-AD network resources
            Table nonDomainResourcesTable = new Table(StandardBorderStyle.ThinThickMediumGap3);
            // Relative column widths for Hostname, IP Address(es) and Device Type.
            var columnSizes = new int[] { 15, 35, 50 };
            // Table header
            Row tableRow;
            // The header row uses size 22 and bold; data rows below use size 20.
            tableRow = OfficeApiUtil.AddRowToTable(nonDomainResourcesTable, new string[] { IL8NHelper._getstring(category, "S22", "Hostname"), IL8NHelper._getstring(category, "S23", "IP Address(es)"), IL8NHelper._getstring(category, "S24", "Device Type") }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, columnSizes);
            nonDomainResourcesTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twip, 50);
            nonDomainResourcesTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twip, 50);
            nonDomainResourcesTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            // The first row is styled as a header but not flagged as a repeating header row.
            tableRow.Header = ExtendedBoolean.False;
            // This shading is later replaced by the header color set in
            // ApplyTableStyleForAppendix.
            OfficeApiUtil.SetRowColor(nonDomainResourcesTable, 0, _colorHeaderRowColor);

            foreach (var item in nondomainResourcesList)
            {
                var allIpAsStr = string.Join(", ", item.ipList.ToArray());
                // For entries in the remaining group the first column is filled with the joined IP
                // list as well.
                var hostname = allIpAsStr;
                var type = data.GetGlobalSystemType(item.scanRecord);
                var row = OfficeApiUtil.AddRowToTable(nonDomainResourcesTable, new string[] { hostname, allIpAsStr, type }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, columnSizes);
                // Rows for devices left out of the full map use gray text.
                if (!item.hadConnection)
                    OfficeApiUtil.SetRowTextColor(row, "Gray");
            }
            // Hostname entries show the uppercased hostname as the first column.
            foreach (var item in sortedByHostnames)
            {
                var device = item.Value;
                var allIpAsStr = string.Join(", ", device.ipList.ToArray());
                var hostname = item.Key;
                var type = data.GetGlobalSystemType(device.scanRecord);
                var row = OfficeApiUtil.AddRowToTable(nonDomainResourcesTable, new string[] { hostname, allIpAsStr, type }, Independentsoft.Office.Word.HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, columnSizes);
                if (!device.hadConnection)
                    OfficeApiUtil.SetRowTextColor(row, "Gray");
            }
            // Styling runs after all rows are added because it colors rows by their position.
            ApplyTableStyleForAppendix(nonDomainResourcesTable);
            doc.Body.Add(nonDomainResourcesTable);
        }

        /// <summary>
        /// Colors the header row with white text on a blue fill and shades every odd-numbered data
        /// row; e.g. rows 1, 3 and 5 are shaded, rows 2 and 4 are not.
        /// </summary>
        private static void ApplyTableStyleForAppendix(Table table)
        {
            Color headerColor = Color.FromArgb(146, 205, 220);
            Color alternateRowColor = Color.FromArgb(218, 238, 243);

            // We need to iterate through table items to freely modify their styles
            int count = 0;
            // Iterating table.Content assumes every item is a Row; count is the row position used
            // for coloring.
            foreach (Row row in table.Content)
            {
                // The header gets white text in its three cells, matching the three columns of the
                // appendix table.
                if (count == 0)     // Format header row
                {
                    OfficeApiUtil.SetRowColor(table, count, headerColor);
                    OfficeApiUtil.SetCellTextColor(row, 0, Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 1, Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 2, Color.White);
                }
                else
                {
                    // Odd positions counted from the header are shaded, so the first data row is
                    // shaded.
                    if (count % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(table, count, alternateRowColor);
                    }
                }

                count++;
            }
        }

        /// <summary>
        /// Adds the full map overlaid with a 3 by 2 grid and section numbers, then each of the six
        /// sections on its own page with a border and a bookmark named by its position.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, Diagram diagram, double pageWidth, double pageHeight)
        {
            // Generate an image from the diagram, will use the first page if there are multiple
            System.Drawing.Bitmap bmp = diagram.CreateImage();
            // SubDivideImage draws the grid onto bmp itself, so the "Full" entry is the marked-up
            // original.
            var dictionary = SubDivideImage(bmp);


            // The full map with the grid is added right under the section description.
            AddBmpToDoc(dictionary["Full"], doc, pageWidth, pageHeight);

            // Sections are numbered by the order the dictionary yields them, skipping "Full".
            int section = 1;

            foreach (var entry in dictionary)
            {
                if (entry.Key == "Full")
                    continue;
                OfficeApiUtil.AddPageBreak(doc);
                // The bookmark text must resolve to Sub1 to Sub6 to match the literal names linked
                // from the table of contents.
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S25", "Sub") + section, doc);
                // section is read for the bookmark and heading and incremented only at the end of
                // this line, so both use the same number.
                OfficeApiUtil.AddParagraph(doc, "\t2." + section + " - " + IL8NHelper._getstring(category, "S7", "Map Section") + " " + section++, "Heading11", _defaultFontName);
                // Sections are drawn with a border to set them apart from the full map.
                AddBmpToDoc(entry.Value, doc, pageWidth, pageHeight, true);
            }
        }

        /// <summary>
        /// Centers text both ways inside a rectangle; used to place each section number in the
        /// middle of its grid cell.
        /// </summary>
        public static System.Drawing.StringFormat centerStringFormat = new System.Drawing.StringFormat()
        {
            LineAlignment = System.Drawing.StringAlignment.Center,
            Alignment = System.Drawing.StringAlignment.Center
        };
        /// <summary>
        /// Splits a bitmap into a grid of three columns and two rows, returning the six pieces as
        /// "Section-1" to "Section-6", numbered left to right then top to bottom, plus the original
        /// as "Full" with grid lines and large section numbers drawn on it.
        /// </summary>
        public static Dictionary<string, System.Drawing.Bitmap> SubDivideImage(System.Drawing.Bitmap orgBitmap)
        {
            Dictionary<string, System.Drawing.Bitmap> dictionary = new Dictionary<string, System.Drawing.Bitmap>();
            // The last column and bottom row take the remainder; e.g. for 1000 by 501, midHeight
            // is 250 and thirdWidth 333, so the third column is 334 wide and the bottom row 251
            // tall.
            double height = orgBitmap.Height / 2d;
            double width = orgBitmap.Width / 3d;
            int midHeight = (int)height;
            int thirdWidth = (int)width;
            int twoThirdWidth = thirdWidth * 2;

            // A semi-transparent gray so the grid and numbers do not fully hide the map
            // underneath.
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(170, 170, 170, 170));
            int fontSize = 300;
            float dashWidth = 5;
            System.Drawing.Pen pen = new System.Drawing.Pen(brush, dashWidth);
            // The six rectangles tile the whole bitmap with no gaps or overlap; their order
            // defines the section numbering.
            System.Drawing.Rectangle[] Source = {
                 new System.Drawing.Rectangle(0,0, thirdWidth, midHeight)
                ,new System.Drawing.Rectangle(thirdWidth,0, thirdWidth, midHeight)
                ,new System.Drawing.Rectangle(twoThirdWidth,0, orgBitmap.Width - twoThirdWidth, midHeight)
                ,new System.Drawing.Rectangle(0, midHeight, thirdWidth, orgBitmap.Height - midHeight)
                ,new System.Drawing.Rectangle(thirdWidth, midHeight, thirdWidth, orgBitmap.Height - midHeight)
                ,new System.Drawing.Rectangle(twoThirdWidth, midHeight, orgBitmap.Width - twoThirdWidth, orgBitmap.Height - midHeight)
            };
            // Pieces are cloned before anything is drawn, so the section images carry no grid
            // lines or numbers.
            System.Drawing.Bitmap[] Destination = new System.Drawing.Bitmap[6];

            System.Drawing.Imaging.PixelFormat format = orgBitmap.PixelFormat;
            for (int i = 0; i < Destination.Length; i++)
            {
                // Clone keeps the original pixel format; a rectangle outside the bitmap would
                // throw, which the tiling above avoids.
                Destination[i] = orgBitmap.Clone(Source[i], format);
            }

            // Draws on the original bitmap, which is then returned as the "Full" entry.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(orgBitmap);
            // Horizontal line between the two rows
            g.DrawLine(pen, 0, midHeight, orgBitmap.Width, midHeight);
            // Vertical line after the first column
            g.DrawLine(pen, thirdWidth, 0, thirdWidth, orgBitmap.Height);
            // Vertical line after the second column
            g.DrawLine(pen, twoThirdWidth, 0, twoThirdWidth, orgBitmap.Height);
            // Numbers 1 to 6 are drawn in 300-point Calibri, centered in each cell in the same
            // order as the pieces.
            int section = 1;
            foreach (var s in Source)
                g.DrawString((section++).ToString(), new System.Drawing.Font("Calibri", fontSize), brush, s, centerStringFormat);

            // "Full" is added first, then the sections in order.
            dictionary.Add("Full", orgBitmap);
            section = 1;
            // The key suffix matches the number drawn in the corresponding cell of the full image.
            foreach (var bmp in Destination)
                dictionary.Add("Section-" + (section++), bmp);

            // The caller receives the original bitmap under "Full" together with the six new piece
            // bitmaps.
            return dictionary;
        }
    }
}
