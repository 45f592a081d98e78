/*
 * Produces a landscape Word report that maps the scanned network, with devices marked YES in the
 * cardholder-data-environment survey filled in the full map, and can also render that map alone as
 * PNG bytes. GenerateAssessmentDiagramDocument drives the work: the full diagram is built from
 * scan records and SNMP port and MAC tables, then added whole, in six sections, as a major-devices
 * map and as one map per switch, followed by two appendix tables. Each builder links a ScanRecord
 * to its node through shapeNode and resets those links first, so unplaced records must be
 * collected right after the full map. Static fields hold the resized icons, the CDE ids and nodes,
 * and the current report style.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Pen = MindFusion.Drawing.Pen;
using Point = MindFusion.Diagramming.Point;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    /// <summary>
    /// Every member is static, so the icon, CDE and style fields below are shared by all calls and
    /// all report runs in the process.
    /// </summary>
    public class CardholderDataEnvironmentNetworkDiagramReport
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup, together with a key such as "S1"
        /// and the English text of the string.
        /// </summary>
        static String category = "Cardholder Data Environment Network Diagram Report";

        /// <summary>
        /// Minimum value of data.fullDiagramElementsCreate for the six-part subdivided map and its
        /// table-of-contents entries; below it a notice paragraph is written instead of the
        /// sections.
        /// </summary>
        static int subDividedSectionElements = 10;
        /// <summary>
        /// Device icons loaded from resources; the Generate*Diagram methods overwrite these fields
        /// with resized copies, so each later call resizes the previously resized image rather than
        /// the resource.
        /// </summary>
        private static Image routerImage = global::NetworkAssessment.Properties.Resources.sd_router;
        private static Image switchImage = global::NetworkAssessment.Properties.Resources.sd_switch;
        private static Image hubImage = global::NetworkAssessment.Properties.Resources.sd_hub;
        private static Image serverImage = global::NetworkAssessment.Properties.Resources.sd_server;
        private static Image workstationImage = global::NetworkAssessment.Properties.Resources.sd_workstation;
        private static Image printerImage = global::NetworkAssessment.Properties.Resources.sd_printer;

        /// <summary>
        /// Computer ids whose CDE survey topic was answered YES; filled by GenerateFullDiagram only
        /// while cdeShapeNodes is empty, and nothing in this class clears it.
        /// </summary>
        private static List<string> cdeComputerIds = new List<string>();
        /// <summary>
        /// Scan record ids resolved from those computer ids; CreateShapeNode checks membership here
        /// to decide whether a newly created node belongs in cdeShapeNodes.
        /// </summary>
        private static List<int> cdeScanRecordIds = new List<int>();
        /// <summary>
        /// Nodes created for CDE scan records; DecorateDiagram fills each one with cdeDeviceColor,
        /// and once this list is non-empty GenerateFullDiagram stops re-reading the survey.
        /// </summary>
        private static List<ShapeNode> cdeShapeNodes = new List<ShapeNode>();

        public static Color _colorAlternateRowColor = Color.FromArgb(218, 238, 243);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        public static Color linkColorNormal = Color.FromArgb(55, 55, 55);
        public static Color linkColorTrunk = Color.FromArgb(33, 0, 0);
        public static Color linkColorCombo = Color.FromArgb(0, 0, 11);

        /// <summary>
        /// Style of the document being generated, taken from AssessmentData each time
        /// GenerateAssessmentDiagramDocument runs and switched to landscape there.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// Renders the report into a memory stream and returns its bytes.
        /// GenerateAssessmentDiagramDocument catches exceptions from its main block and saves only
        /// as its last step, so a failure inside that block yields an empty array rather than an
        /// exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, List <Survey.Model.Survey> surveys)
        {
            MemoryStream documentStream = new MemoryStream();
            GenerateAssessmentDiagramDocument(theme, data, documentStream, surveys);
            return documentStream.ToArray();
        }

        /// <summary>
        /// Renders only the full network map, fitted and centred in a width by height box, and
        /// returns it as PNG bytes; any exception makes it return null.
        /// </summary>
        public static byte[] GenerateAssessmentDiagramJpegBytes(ReportTheme theme, AssessmentData data, float width, float height, List<Survey.Model.Survey> surveys)
        {
            try
            {
                // A node distance of 10 instead of the document's 150 gives a tighter starting
                // layout; GenerateFullDiagram still widens it by 10 per retry until no nodes
                // overlap.
                Diagram diagram = GenerateFullDiagram(theme, data, 10, surveys);

                var image = diagram.CreateImage();

                //Take whichever attribute is smallest
                width = Math.Min(image.Width, width);
                height = Math.Min(image.Height, height);

                // Clamping the box to the image size above means the image is only ever shrunk,
                // never enlarged, and taking the smaller ratio keeps its aspect. Example: a
                // 2000x1000 image with a requested 800x800 box keeps width 800 and height 800,
                // scale = min(0.4, 0.8) = 0.4, so the drawn image is 800x400.
                float scale = Math.Min(width / image.Width,
                                      height / image.Height);

                // The canvas has the clamped box size, not the scaled image size, so the leftover
                // strip stays as margin and the image is centred; in the example it is drawn at
                // (0,200).
                Bitmap source = new Bitmap((int)width, (int)height);

                using (var graphic = System.Drawing.Graphics.FromImage(source))
                {
                    var destWidth = (int)(image.Width * scale);
                    var destHeight = (int)(image.Height * scale);

                    // The white fill covers the whole canvas before drawing so the margins left by
                    // centring are white rather than transparent.
                    graphic.FillRectangle(Brushes.White, graphic.VisibleClipBounds);
                    graphic.DrawImage(image, new Rectangle(((int)width - destWidth) / 2, ((int)height - destHeight) / 2, destWidth, destHeight));
                    // Only the resolution metadata changes here; the pixel size stays width by
                    // height.
                    source.SetResolution(600f, 600f);
                }

                MemoryStream ms = new MemoryStream();
                source.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Wraps a justified paragraph in one empty paragraph on each side to separate it from the
        /// surrounding headings and tables.
        /// </summary>
        public static void AddSectionDescription(String text, Independentsoft.Office.Word.WordDocument body)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(body);
            OfficeWordAPIUtil.AddParagraph(body, text, HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(body);
        }

        /// <summary>
        /// Builds the whole report into outStream. Page order is cover, table of contents, full
        /// map, subdivided map, then (only when switches or routers exist) the major-devices map
        /// and per-switch maps, and finally both appendices. Table-of-contents numbers are computed
        /// twice with the same rules, once for the links and once for the headings, so entries and
        /// headings agree.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(ReportTheme theme, AssessmentData data, Stream outStream, List<Survey.Model.Survey> surveys)
        {
            // The thread culture is swapped for the report's culture and put back at the end,
            // after the outer try/catch, so it is restored even when generation fails inside that
            // block.
            var cultureInfo = Thread.CurrentThread.CurrentCulture;

            try
            {
                // An empty culture falls back to en-US; a name CultureInfo rejects throws and is
                // swallowed, leaving the caller's culture in place for the report.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
            }
            catch { }
            // data.reportStyle must be set, since it is dereferenced here outside any try block;
            // the landscape flag and padding are set on that same style object.
            _reportStyle = data.reportStyle;

            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;

            try
            {
           
                OfficeWordAPIUtil api = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cag = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margin = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margin;
                // Page size comes from the style's landscape size, matching the IsLandscape flag
                // set above.
                section.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;

                //add our defined styles
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateStyles();
                // Header and footer text shown on every page of the report.
                _reportStyle.SetHeadersAndFooters(doc,
                    NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Cardholder Data Environment Network Diagram Report"),
                    NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "PCI ASSESSMENT"));
                _reportStyle.ReportName = (new List<String>() {NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "PCI Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "Cardholder Data Environment Network Diagram Report") });
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                // Scan records are loaded before the full diagram is built, so
                // GetSwitchesAndRouters here and BuildNetworkDiagram work from the same list.
                data.LoadAllScanRecords();
                var switchesAndRouters = AssessmentData.GetSwitchesAndRouters(data.scanRecords);

                
                // Built before the table of contents because BuildNetworkDiagram sets
                // data.fullDiagramElementsCreate, which decides just below whether the six
                // subsection links are listed.
                Diagram fullDiagram = GenerateFullDiagram(theme, data, surveys);
                //Table of Contents

                OfficeWordAPIUtil.AddParagraphStyle(doc, @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");



                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The link targets "FullDiagram", "SubDiagram", "Sub1" to "Sub6", "MajorDiagram",
                // "SwitchConnections", "Device1" onward, "Appendix" and "AppendixII" must equal
                // the bookmark names added further down for the links to reach their sections.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("FullDiagram", @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S4", "Complete Network Map"), @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "1 - "), doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SubDiagram", @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "2 - "), doc);
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    // Six entries because SubDivideImage always cuts the map into two rows of
                    // three sections.
                    for (int i = 1; i < 7; i++)
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Sub" + i.ToString(), @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S8", "Map Section") + " " + i.ToString(), "\t2." + i.ToString() + " - ", doc);
                }

                // toc numbers top-level entries after the fixed 1 and 2; toc2 numbers switches
                // under Switch Connections. Example with at least one switch or router: Major
                // Devices 3, Switch Connections 4, switches 4.1, 4.2 and so on, then Appendix I 5
                // and Appendix II 6; without any, the appendices are 3 and 4.
                int toc = 3;
                int toc2 = 1;
                // switchesAndRouters decides whether the Major Devices and Switch Connections
                // parts exist at all, both here and when the body is written.
                if (switchesAndRouters.Count > 0)
                {
                    // Postfix increment: this entry uses 3 and toc becomes 4, which the next line
                    // uses without incrementing so the per-switch subentries can share that
                    // number.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MajorDiagram", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "Major Devices"), toc++ + " - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SwitchConnections", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "Switch Connections"), toc + " - ", doc);

                    toc2 = 1;
                    foreach (var nd in switchesAndRouters)
                    {
                        // Routers are in switchesAndRouters but get no subsection; only switches
                        // have a per-device map, and toc2 counts switches only so the n-th entry
                        // matches bookmark "Device" + n written later.
                        if (!nd.scanRecord.isSwitch)
                            continue;
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Device" + toc2.ToString(), ReportLayer23Detailed.GetDeviceIpAndName(nd), "\t" + toc + "." + toc2 + " - ", doc);
                        toc2++;
                    }
                    toc++;
                }
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Appendix", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Appendix I - All Devices and IP Addresses"), toc++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AppendixII", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S12", "Appendix II - Detailed Scan Results"), toc++ + " - ", doc);


                // Target box for every diagram image; AddBmpToDoc scales each bitmap to fit within
                // 850 by 450 while keeping its aspect ratio.
                double pageWidth = 850;
                double pageHeight = 450;
                //Complete network maps

                OfficeWordAPIUtil.AddPageBreak(doc);
                // The bookmark name goes through localization with "FullDiagram" as its English
                // text, the same string the table-of-contents link points to.
                OfficeWordAPIUtil.AddBookmark(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S13", "FullDiagram"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S14", "Complete Network Map"), "Heading 1");
                AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);

                var droppedDevices = new List<ScanRecord>();
                foreach (var sr in data.scanRecords)
                {
                    if (sr.shapeNode == null)
                        droppedDevices.Add(sr);
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "SubDiagram"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S16", "Complete Network Map (Sub-divided)"), "Heading 1");
                // The threshold number is inserted between two localized halves of the sentence,
                // followed by a closing parenthesis and full stop.
                AddSectionDescription(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than") + " " + subDividedSectionElements + " " + @NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S18", "elements") + ").", doc);

                //Multiply the full diagram
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                {
                    // Same test the table of contents used, so the "Sub1" to "Sub6" links exist
                    // exactly when their bookmarks are added here.
                    AddSubDividedDiagrams(doc, fullDiagram, pageWidth, pageHeight);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "Sub-divided map not generated. Less than") + " " + subDividedSectionElements + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "connected devices were found."), HorizontalAlignmentType.Justified, false, true, false);
                }


                // Restart at 3 so the body headings reproduce the table-of-contents numbers
                // computed above.
                toc = 3;
                if (switchesAndRouters.Count > 0)
                {

                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "MajorDiagram"), doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, toc++ + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "Major Devices"), "Heading 1");
                    // Reuses the variable; the full diagram is no longer needed once the
                    // subdivided images have been added.
                    fullDiagram = GenerateMajorDevicesDiagram(data);
                    AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);

                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "SwitchConnections"), doc);
                    // No increment here, so this heading shares number 4 with its "4.n"
                    // subsections, as in the table of contents.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, toc + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S24", "Switch Connections"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);


                    toc2 = 1;
                    foreach (var nd in switchesAndRouters)
                    {
                        if (!nd.scanRecord.isSwitch)
                            continue;
                        // The section already began with a page break, so only the second and
                        // later switches need their own.
                        if (toc2 != 1)
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddBookmark(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Device") + toc2.ToString(), doc);
                        // The "4." prefix is fixed; it agrees with toc because this block runs
                        // only when switches or routers exist, and then Switch Connections is
                        // always number 4.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, "4." + toc2 + " - " + ReportLayer23Detailed.GetDeviceIpAndName(nd), "Heading 1");
                        // Each per-switch diagram resets every record's shapeNode and builds a
                        // fresh diagram centred on this device.
                        fullDiagram = GenerateDeviceDiagram(data, nd);
                        AddDiagramToDoc(fullDiagram, doc, pageWidth, pageHeight);
                        toc2++;
                    }

                    toc++;
                }

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("Appendix", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, toc++ + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "Appendix I - All Devices and IP Addresses"), "Heading 1");

                AddSectionDescription(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S27", "Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests)."), doc);
                // droppedDevices still reflects the full map, since it was captured before the
                // later diagrams reset the nodes.
                AddAppendix(data, switchesAndRouters, droppedDevices, doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("AppendixII", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, toc++ + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Appendix II - Detailed Scan Results"), "Heading 1");
                AppendixII(doc, data, switchesAndRouters);

                // Saving is the last step, so any exception above leaves outStream unwritten.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // Exceptions are only printed to the console; callers see nothing but an unwritten
                // stream.
                Console.WriteLine(e);
            }
            Thread.CurrentThread.CurrentCulture = cultureInfo;
        }

        /// <summary>
        /// Rasterises the diagram and tags the bitmap as 600 DPI before sizing it into the page
        /// box.
        /// </summary>
        public static void AddDiagramToDoc(Diagram diagram, WordDocument doc, double pageWidth, double pageHeight)
        {
            Bitmap diagramBmp = diagram.CreateImage();
            diagramBmp.SetResolution(600f, 600f);
            AddBmpToDoc(diagramBmp, doc, pageWidth, pageHeight);
        }

        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";


        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));

        /// <summary>
        /// Centres text both ways within a rectangle; SubDivideImage uses it to place each section
        /// number in the middle of its cell.
        /// </summary>
        public static StringFormat centerStringFormat = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center
        };

        /// <summary>
        /// Same as the five-argument overload, without a border.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight)
        {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false);
        }

        /// <summary>
        /// Scales the bitmap to fit inside pageWidth by pageHeight with its aspect ratio kept,
        /// embeds it as PNG, and adds it to the body as a centred paragraph of its own.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder)
        {
            double ratioWidth = 0;
            double ratioHeight = 0;
            double ratio = 0;
            int limitWidth = 0;
            int limitHeight = 0;

            limitWidth = bmp.Width;

            //setting original size
            ratio = bmp.Width / pageWidth;
            ratioWidth = bmp.Width / pageWidth;
            ratioHeight = bmp.Height / pageHeight;

            MemoryStream strmBmp = new MemoryStream();

            // The full pixel data is encoded; the width and height computed below are passed
            // separately to GetPicture.
            bmp.Save(strmBmp, System.Drawing.Imaging.ImageFormat.Png);

            // This width and height, based on the width ratio alone, are replaced a few lines
            // below by the best-fit values.
            int pcwidth = Convert.ToInt32(Math.Round(bmp.Width / ratio));
            int pcheight = Convert.ToInt32(Math.Round(bmp.Height / ratio));

            // The larger ratio is the binding side. Example: a 1700x450 bitmap in an 850x450 box
            // gives ratios 2 and 1, so it becomes 850x225; a 425x225 bitmap gives 0.5 and 0.5 and
            // is enlarged to 850x450, so small images are scaled up as well as large ones down.
            double bestRatio = Math.Max(ratioHeight, ratioWidth);

            pcwidth = Convert.ToInt32(Math.Round(bmp.Width / bestRatio)); ;
            pcheight = Convert.ToInt32(Math.Round(bmp.Height / bestRatio));

            DrawingObject pictureObject = Graphics.GetPicture(strmBmp.ToArray(), pcwidth, pcheight);

            Run run = new Run();
            run.Add(pictureObject);
            // Optional box border, used for the six subdivided sections.
            if (withBorder)
                run.Border = new Border(StandardBorderStyle.Box);

            Paragraph paragraph = new Paragraph();
            paragraph.Add(run);
            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Returns a new bitmap scaled uniformly to fit inside size, using the smaller of the two
        /// factors, so it can enlarge as well as shrink. Example: 200x80 into 100x50 gives factors
        /// 0.5 and 0.625, so the result is 100x40; running it again on that result gives 1.0 and
        /// 1.25, so the size stays 100x40 and the repeated calls on the static icons keep the same
        /// size.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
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

            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((Image)b))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return (Image)b;
        }

        /// <summary>
        /// Lightens a colour by adding count*10 to each channel, clamped at 255. Example: black
        /// with count 3 gives (30,30,30); (0,0,255) with count 20 gives (200,200,255). The result
        /// is fully opaque whatever the alpha of startColor.
        /// </summary>
        public static Color GetColorGradient(Color startColor, Int32 count)
        {
            Int32 red = startColor.R + (count * 10);
            Int32 green = startColor.G + (count * 10);
            Int32 blue = startColor.B + (count * 10);
            red = Math.Min(red, 255);
            green = Math.Min(green, 255);
            blue = Math.Min(blue, 255);
            Color newColor = Color.FromArgb(red, green, blue);
            return newColor;
        }

        /// <summary>
        /// Colours links by the kind of node at their ends, using the Tag strings set by
        /// CreateShapeNode and the hub builders, then fills CDE nodes. Colours are assigned in the
        /// order CDE, hub, switch, router, and each later loop overwrites earlier ones, so a link
        /// between a hub and a switch ends up with the switch colour.
        /// </summary>
        public static void DecorateDiagram(Diagram doc)
        {
            var borderNodes = new List<DiagramNode>();
            var switchNodes = new List<DiagramNode>();
            var routerNodes = new List<DiagramNode>();
            var cdeNodes = new List<DiagramNode>();
            // Each endpoint is added at most once per list, however many links it has.
            foreach (var link in doc.Links)
            {
                // Every link is moved to the bottom of the Z order so the device icons draw over
                // the lines.
                MindFusion.Diagramming.DiagramLink newLink = (MindFusion.Diagramming.DiagramLink)link;
                ((DiagramItem)newLink).ZBottom();

                string tag2 = ((DiagramItem)newLink.Destination).Tag?.ToString() ?? "";
                if (tag2.Equals("HUB") && !borderNodes.Contains(newLink.Destination))
                {
                    borderNodes.Add(newLink.Destination);
                }
                tag2 = ((DiagramItem)newLink.Origin).Tag?.ToString() ?? "";
                if (tag2.Equals("HUB") && !borderNodes.Contains(newLink.Origin))
                {
                    borderNodes.Add(newLink.Origin);
                }

                tag2 = ((DiagramItem)newLink.Destination).Tag?.ToString() ?? "";
                if (tag2.Equals("SWITCH") && !switchNodes.Contains(newLink.Destination))
                {
                    switchNodes.Add(newLink.Destination);
                }
                tag2 = ((DiagramItem)newLink.Origin).Tag?.ToString() ?? "";
                if (tag2.Equals("SWITCH") && !switchNodes.Contains(newLink.Origin))
                {
                    switchNodes.Add(newLink.Origin);
                }

                tag2 = ((DiagramItem)newLink.Destination).Tag?.ToString() ?? "";
                if (tag2.Equals("ROUTER") && !routerNodes.Contains(newLink.Destination))
                {
                    routerNodes.Add(newLink.Destination);
                }
                tag2 = ((DiagramItem)newLink.Origin).Tag?.ToString() ?? "";
                if (tag2.Equals("ROUTER") && !routerNodes.Contains(newLink.Origin))
                {
                    routerNodes.Add(newLink.Origin);
                }

                // Only the origin end of a link is checked for the "CDE" tag.
                tag2 = ((DiagramItem)newLink.Origin).Tag?.ToString() ?? "";
                if (tag2.Equals("CDE") && !routerNodes.Contains(newLink.Origin))
                {
                    cdeNodes.Add(newLink.Origin);
                }

            }

            int size = borderNodes.Count + switchNodes.Count + routerNodes.Count;
            var _badColors = NetworkAssessment.Util.KellyColorWheel.KellysMaxContrastSet;

            // count cycles through 0..20 for hub links; switchColorCount cycles through 0..15 and
            // is shared by switches and routers, so router colours continue where the switch
            // sequence stopped.
            int count = 0;

            int switchColorCount = 0;
            int count2 = 0;
            foreach (var node in cdeNodes)
            {
                // count is still 0 at this point, so every CDE link uses cdeDeviceColor unchanged.
                var newColor = GetColorGradient(cdeDeviceColor, count);
                foreach (DiagramLink link in node.GetAllLinks())
                {
                    ((DiagramItem)link).Brush = new MindFusion.Drawing.SolidBrush(newColor);
                    ((DiagramItem)link).Pen = new Pen(newColor);
                }
            }

            foreach (var node in borderNodes)
            {
                // Hub links start at pure blue and lighten by 10 per hub, wrapping after 21 hubs:
                // the first hub uses (0,0,255), the 21st (200,200,255), and the 22nd starts at
                // blue again.
                Color modemColor = GetColorGradient(Color.FromArgb(0,0,255), count);
                foreach (DiagramLink link in node.GetAllLinks())
                {
                    ((DiagramItem)link).Brush = new MindFusion.Drawing.SolidBrush(modemColor);
                    ((DiagramItem)link).Pen = new Pen(modemColor);
                }

                count2++;
                count++;
                if (count > 20)
                    count = 0;
            }

            foreach (var node in switchNodes)
            {
                // Switch links start black and lighten by 10 per switch through 16 shades (0 to
                // 150 added per channel), then restart; they are also drawn 2 units wide.
                Color switchColor = GetColorGradient(Color.Black, switchColorCount);
                foreach (DiagramLink link in node.GetAllLinks())
                {
                    ((DiagramItem)link).Brush = new MindFusion.Drawing.SolidBrush(switchColor);
                    ((DiagramItem)link).Pen = new Pen(switchColor);
                    ((DiagramItem)link).Pen.Width =2f;
                }

                count2++;
                switchColorCount++;
                if (switchColorCount > 15)
                    switchColorCount = 0;
            }

            foreach (var node in routerNodes)
            {
                // Routers continue the same counter and width as switches; a link between a switch
                // and a router takes the router colour because this loop runs last.
                Color routerColor = GetColorGradient(Color.Black, switchColorCount);
                foreach (DiagramLink link in node.GetAllLinks())
                {
                    ((DiagramItem)link).Brush = new MindFusion.Drawing.SolidBrush(routerColor);
                    ((DiagramItem)link).Pen = new Pen(routerColor);
                    ((DiagramItem)link).Pen.Width = 2f;
                }

                count2++;
                switchColorCount++;
                if (switchColorCount > 15)
                    switchColorCount = 0;
            }

            
            // Iterates the whole static list, so nodes added by earlier builds are given the fill
            // as well as those in this diagram.
            foreach (ShapeNode node in cdeShapeNodes)
            {
                ((DiagramItem)node).Brush = new MindFusion.Drawing.SolidBrush(cdeDeviceColor);
            }
        }

        /// <summary>
        /// Reports whether any two distinct nodes intersect. Every ordered pair is tested, so a
        /// diagram without overlaps costs n*(n-1) checks; the break only ends the inner loop and
        /// the outer loop keeps going.
        /// </summary>
        public static bool HasOverlappingBoxes(Diagram doc)
        {
            bool overlaps = false;

            foreach (DiagramNode node in doc.Nodes)
            {
                foreach (DiagramNode node2 in doc.Nodes)
                {
                    if (node2 == node)
                        continue;
                    if (node2.Intersects(node))
                    {
                        overlaps = true;
                        break;
                    }
                }
            }

            return overlaps;
        }

        /// <summary>
        /// Document variant with a starting node distance of 150.
        /// </summary>
        public static Diagram GenerateFullDiagram(ReportTheme theme, AssessmentData data, List<Survey.Model.Survey> surveys)
        {
            return GenerateFullDiagram(theme, data, 150, surveys);
        }

        /// <summary>
        /// Builds, decorates and spring-lays out the full network map. If any node boxes still
        /// overlap afterwards, the whole map is rebuilt from scratch with nodeDistance 10 larger,
        /// repeating until none overlap: 150, then 160, 170 and so on.
        /// </summary>
        public static Diagram GenerateFullDiagram(ReportTheme theme, AssessmentData data, float nodeDistance, List<Survey.Model.Survey> surveys)
        {
            // The survey is read only while no CDE node exists; once a build has produced one,
            // later calls, including the overlap retries, reuse cdeScanRecordIds as it stands.
            if (cdeShapeNodes.Count < 1)
            {
                // Takes the first survey carrying the CDE title, so the list must contain at least
                // one such survey.
                Survey.Model.Survey cdeSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
                foreach (var cat in cdeSurvey.Categories)
                {
                    foreach (var topic in cat.Topics)
                    {
                        try
                        {
                            // Each topic answered YES, in any letter case, names a computer
                            // through its first tag. A topic with a null response or no tags
                            // throws, and the outer catch simply skips it.
                            if (topic.Response.ToUpper() == "YES")
                            {
                                string computerId = topic.Tags[0];
                                cdeComputerIds.Add(computerId);
                                try
                                {
                                    // -1 means no scan record matches that computer, so it cannot
                                    // be highlighted; the id is still kept in cdeComputerIds.
                                    var scanRecordId = data.GetScanRecordIdForComputerId(computerId);
                                    if (scanRecordId != -1)
                                    {
                                        cdeScanRecordIds.Add(scanRecordId);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // MAC-to-host mapping that BuildNetworkDiagram uses to turn switch MAC table entries
            // into scan records.
            var macAddressMap = data.GetMacAddressMapping();

            Diagram diagram = new MindFusion.Diagramming.Diagram();
            // Large working area for the layout; ResizeToFitItems at the end shrinks the bounds to
            // the placed items.
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

            // Box the icons are resized into; the nodes themselves are created 50x25 by
            // CreateShapeNode.
            var width = 100;
            var height = 50;

            // hubImage is not resized here, only by the major-device and per-device generators, so
            // the hub node size in this map depends on whether those ran earlier in the process.
            serverImage = resizeImage(serverImage, new Size(width, height));
            switchImage = resizeImage(switchImage, new Size(width, height));
            routerImage = resizeImage(routerImage, new Size(width, height));
            printerImage = resizeImage(printerImage, new Size(width, height));
            workstationImage = resizeImage(workstationImage, new Size(width, height));

            BuildNetworkDiagram(diagram, data, macAddressMap);
            // Decoration runs before layout and sets only colours and Z order, not positions.
            DecorateDiagram(diagram);
            // Clustering, crossing minimisation, 1000 iterations and zero margins; NodeDistance is
            // the one value raised on each overlap retry.
            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;
            layout.RepulsionFactor = 7;
            layout.IterationCount = 1000;
            layout.Margins = new SizeF(0, 0);
            layout.NodeDistance = nodeDistance;
            
            layout.Arrange(diagram);

            // The retry discards this diagram; BuildNetworkDiagram resets every shapeNode, so the
            // new diagram gets fresh nodes and a fresh element count.
            if (HasOverlappingBoxes(diagram))
            {
                diagram = GenerateFullDiagram(theme, data, nodeDistance + 10, surveys);
            }

            // Shrinks the diagram bounds to the placed items plus a margin of 2.
            diagram.ResizeToFitItems(2);

            return diagram;
        }
        /// <summary>
        /// Fill given to switch and router nodes in every map.
        /// </summary>
        private static Color majorDeviceColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Fill that DecorateDiagram applies to nodes of CDE scan records.
        /// </summary>
        static Color cdeDeviceColor = Color.FromArgb(85, 255, 255);
        /// <summary>
        /// Creates a 50x25 node for one scan record, labels it, picks its icon and Tag, records CDE
        /// membership, and stores the node back in sr.shapeNode, which is how every builder tells
        /// that a record already has a node in the current diagram.
        /// </summary>
        public static ShapeNode CreateShapeNode(Factory factory, ScanRecord sr)
        {
            ShapeNode node = factory.CreateShapeNode(new RectangleF(0, 0, 50, 25));

            // When the hostname is just the IP, the label is the IP alone.
            if (sr.Ip == sr.Hostname)
            {
                node.Text = sr.Ip;
            }
            else
            {
                // Otherwise the label is the upper-cased hostname cut at its first dot, then the
                // IP on a second line. Example: hostname "db01.corp.local" gives "DB01" followed
                // by the IP; an empty hostname leaves the IP alone as the label.
                node.Text = sr.Hostname.ToUpper();
                if (sr.Ip=="10.0.6.47")
                    Console.WriteLine("");
                if (node.Text.Contains("."))
                {
                    node.Text = Utility.GetStringBefore(node.Text, ".");
                }

                if (sr.Ip != sr.Hostname && sr.Ip != "")
                {
                    if (node.Text == "")
                        node.Text = sr.Ip;
                    else
                        node.Text = node.Text + Environment.NewLine + sr.Ip;
                }
            }
            // Icon and Tag are chosen in priority order switch, router, Windows computer, printer.
            // A record matching none keeps the default shape with no image and no Tag, so
            // DecorateDiagram ignores its links. A Windows computer counts as a server when its
            // best OS string contains "server" in any case.
            if (sr.isSwitch)
            {
                node.Image = switchImage;
                ((DiagramItem)node).Tag = "SWITCH";
            }
            else if (sr.isRouter)
            {
                node.Image = routerImage;
                ((DiagramItem)node).Tag = "ROUTER";
            }
            else if (sr.WindowsComputer != null)
            {
                if (sr.WindowsComputer.osBestValue.ToLower().Contains("server"))
                {
                    node.Image = serverImage;
                    ((DiagramItem)node).Tag = "SERVER";
                }
                else
                {
                    node.Image = workstationImage;
                    ((DiagramItem)node).Tag = "WORKSTATION";
                }
            }
            else if (sr.Printer != null)
            {
                node.Image = printerImage;
                ((DiagramItem)node).Tag = "PRINTER";
            }

            // CDE membership is by scan record id, and the node is appended every time a node is
            // created for such a record, in any diagram.
            if (cdeScanRecordIds.Contains(sr.id))
            {
                cdeShapeNodes.Add(node);
            }

            // Black label below a top-centred icon, 10 units of top padding, and a transparent
            // shadow.
            node.TextColor = Color.Black;
            ((DiagramItem)node).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
            node.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
            ((DiagramItem)node).TextPadding = new MindFusion.Diagramming.Thickness(0, 10, 0, 0);
            sr.shapeNode = node;
            return node;
        }

        /// <summary>
        /// Clears every record's node reference so the next build creates new nodes instead of
        /// linking to nodes that belong to an earlier diagram.
        /// </summary>
        public static void ResetScanRecordAdded(List<ScanRecord> list)
        {
            foreach (var sr in list)
            {
                sr.shapeNode = null;
            }
        }

        /// <summary>
        /// Builds the full map in two passes over the scan records. The first pass links each
        /// switch to the devices its MAC table places on each port, through a hub node when a port
        /// leads to more than one device. The second pass links switches to each other where one
        /// switch's port MAC appears in another switch's MAC table. data.fullDiagramElementsCreate
        /// counts switches, hubs and newly placed devices; switch-to-switch links add nothing.
        /// </summary>
        public static void BuildNetworkDiagram(Diagram doc, AssessmentData data, Dictionary<string, MacAddressMap> macAddressMap)
        {
            // Loads records only when none are loaded yet.
            if (data.scanRecords.Count < 1)
                data.LoadAllScanRecords();

            // Reset before building: the document reads this count right after the full map is
            // generated.
            data.fullDiagramElementsCreate = 0;
            ResetScanRecordAdded(data.scanRecords);
            List<NetworkDevice> switchesAndRouters = AssessmentData.GetSwitchesAndRouters(data.scanRecords);
            // With no switch or router there is no port data to follow, so every record is hung
            // off a single hub instead.
            if (switchesAndRouters.Count < 1)
            {
                BuildNetworkDiagramNoLayer23Devices(doc, data, macAddressMap);
                return;
            }
            Factory f = doc.Factory;

            foreach (ScanRecord sr in data.scanRecords)
            {
                // Every switch gets a node in this pass, so sr.shapeNode is set for all switches
                // before the second pass runs.
                if (sr.isSwitch)
                {
                    ShapeNode me = null;
                    if (sr.shapeNode != null)
                        me = sr.shapeNode;
                    else
                    {
                        me = CreateShapeNode(f, sr);
                        ((DiagramItem)me).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                        data.fullDiagramElementsCreate++;
                    }

                    // Each MibPortToIndex key, held in macAddress, is compared with the port
                    // values of MibMacToPort below, so it identifies a port; the value is the
                    // interface index used to look up the port type.
                    foreach (var port in sr.MibPortToIndex)
                    {
                        string macAddress = port.Key;
                        string index = port.Value;
                        try
                        {
                            // Only ports whose type code is "6", "161" or "53" are followed. If
                            // the type lookup throws, the error is logged and the port is still
                            // processed, because the catch does not continue the loop.
                            string portType = sr.MibIndexToType[index];
                            if (portType != "6" && portType != "161" && portType != "53")//ethernet, radio, coax
                            {
                                continue;
                            }
                        }
                        catch (Exception e)
                        {

                            ReportLogger.Log("Error getting mib type: " + e);

                        }
                        try
                        {
                            List<ScanRecord> otherComputers = new List<ScanRecord>();
                            // added is created per port, so hostname de-duplication does not carry
                            // over between ports.
                            List<string> added = new List<string>();
                            // Collects every MAC the switch learned on this port, converts it to
                            // upper case with dashes to match macAddressMap's keys, and takes the
                            // first of the host's ';'-separated IPs that has a scan record.
                            foreach (var mib in sr.MibMacToPort)
                            {
                                if (mib.Value == macAddress)
                                {
                                    var deviceIpInMap = mib.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(deviceIpInMap))
                                    {
                                        var hostname = macAddressMap[deviceIpInMap].hostname;
                                        var ips = macAddressMap[deviceIpInMap].ip;

                                        // A mapped host without IPs cannot be matched to a scan
                                        // record and is skipped.
                                        if (ips == "")
                                        {
                                            continue;
                                        }

                                        string ip = "";
                                        foreach (string deviceMapIp in ips.Split(';'))
                                        {
                                            if (!deviceMapIp.Contains(":") && ip == "")
                                                ip = deviceMapIp;
                                            // Each address is compared as an exact string with the
                                            // IPs of the scan records.
                                            ScanRecord foundSR = GetScanRecordByIp(data.scanRecords, deviceMapIp);
                                            if (foundSR != null)
                                            {
                                                // One entry per hostname per port, so a host seen
                                                // with several MACs on the same port is linked once.
                                                if (!added.Contains(hostname))
                                                {
                                                    if (foundSR.shapeNode == null)
                                                    {
                                                        CreateShapeNode(f, foundSR);

                                                        if (foundSR.isRouter || foundSR.isSwitch)
                                                            ((DiagramItem)foundSR.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                        // Counted only on first creation; a device already
                                                        // placed from another port is linked again but not
                                                        // counted twice.
                                                        data.fullDiagramElementsCreate++;
                                                    }
                                                    added.Add(hostname); //prevent duplicates
                                                    otherComputers.Add(foundSR);
                                                }

                                                // Stops at the first IP that has a scan record,
                                                // whether or not it was added.
                                                break; //ip found so we are done
                                            }
                                        }
                                    }
                                }
                            }

                            if (otherComputers.Count == 0)
                            {
                                continue;
                            }

                            //add a hub for multiple connections
                            ShapeNode hub = null;
                            // Two or more devices on one port share a hub node tagged "HUB", sized
                            // to hubImage and linked to the switch; a single device links straight
                            // to the switch. Example: a port with three hosts gives one hub, one
                            // hub-switch link and three host-hub links, and adds 1 to the element
                            // count.
                            if (otherComputers.Count > 1)
                            {
                                hub =
                                    doc.Factory.CreateShapeNode(new RectangleF(0, 0, hubImage.Width, hubImage.Height),
                                        MindFusion.Diagramming.Shapes.Rectangle);
                                hub.Image = hubImage;
                                hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                                hub.ResizeToFitImage();
                                hub.TextColor = Color.Black;
                                hub.Transparent = true;
                                ((DiagramItem)hub).Tag = "HUB";
                               
                                DiagramLink link = f.CreateDiagramLink(hub, me);
                                // Links have no arrowhead and a transparent shadow, here and in
                                // every builder.
                                link.HeadShape = null;
                                ((DiagramItem)link).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                                data.fullDiagramElementsCreate++;
                            }


                            foreach (ScanRecord tmpComputer in otherComputers)
                            {
                                ShapeNode otherNode = tmpComputer.shapeNode;

                                DiagramLink tmpLink = null;
                                if (hub == null)
                                    tmpLink = f.CreateDiagramLink(otherNode, me);
                                else
                                    tmpLink = f.CreateDiagramLink(otherNode, hub);
                                tmpLink.HeadShape = null;
                                ((DiagramItem)tmpLink).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log("Error building diagram: " + e);
                        }
                    }
                }
            }

            // Second pass over pairs of switches with i < j, so each unordered pair is tried once.
            for (var i = 0; i < data.scanRecords.Count; i++)
            {
                ScanRecord sr = data.scanRecords[i];

                if (!sr.isSwitch)
                    continue;
                //iterate through their mibs and join them if they match up
                //find our index for this port^^
                //find the mac that matches that index
                //find who has that port as that mac
                //join me to them
                foreach (var me in sr.MibIndexToPortMac)
                {
                    string myIndex = me.Key;
                    string myMac = me.Value;

                    try
                    {
                        // Only this switch's ports whose type is not "6" are tried, and the
                        // matching port on the other switch must also not be "6".
                        string myPortType = sr.MibIndexToType[myIndex];

                        if (myPortType == "6")//ethernet, radio, coax
                        {
                            continue;
                        }

                        for (var j = i + 1; j < data.scanRecords.Count; j++)
                        {
                            ScanRecord tmpComputer = data.scanRecords[j];

                            if (!tmpComputer.isSwitch)
                                continue;

                            // Looks for this port's own MAC among the MACs the other switch has
                            // learned; a match gives the other switch's port, then its interface
                            // index and its type.
                            foreach (var mib in tmpComputer.MibMacToPort)
                            {
                                string mac = mib.Key;
                                string port = mib.Value;
                                try
                                {

                                    if (myMac != mac) //switch 1 is a 24port switch, switch 2 is directly connected and an 8 port switch. port from 1 was 50 and mac was 50 on 2... proper solution: after getting match check temp computer port state.
                                    {
                                        continue;
                                    }
                                    // If either lookup throws, the error is logged below and the
                                    // search moves on to the other switch's next MAC entry.
                                    string remotePortIndex = tmpComputer.MibPortToIndex[port];

                                    string remotePortType = tmpComputer.MibIndexToType[remotePortIndex];

                                    if (remotePortType == "6")//ethernet, radio, coax
                                    {
                                        continue;
                                    }

                                    // Both ends are switches, which received nodes in the first
                                    // pass; creation here only covers a switch that lacked one.
                                    if (tmpComputer.shapeNode == null)
                                    {
                                        CreateShapeNode(f, tmpComputer);
                                        if (tmpComputer.isRouter || tmpComputer.isSwitch)
                                            ((DiagramItem)tmpComputer.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                    }

                                    DiagramLink diagramLink = f.CreateDiagramLink(sr.shapeNode, tmpComputer.shapeNode);
                                    diagramLink.HeadShape = null;
                                    ((DiagramItem)diagramLink).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                                    // One link per port per other switch; the next port of sr is
                                    // then tried against the same switch again, so two switches
                                    // that match through several ports get several links.
                                    break;

                                }
                                catch (Exception e)
                                {

                                    ReportLogger.Log("Error building diagram: " + e);

                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {

                        ReportLogger.Log("Error building diagram: " + e);

                    }
                }
            }
        }

        /// <summary>
        /// Builds the map of switches and routers only, with the same spring layout settings as the
        /// full map but the layout's default node distance, no overlap retry and no DecorateDiagram
        /// call, so links keep default pens and CDE nodes get no fill.
        /// </summary>
        public static Diagram GenerateMajorDevicesDiagram(AssessmentData data)
        {
            Diagram diagram = new MindFusion.Diagramming.Diagram();
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

            var width = 100;
            var height = 50;

            // Unlike the full map, hubImage is resized here too.
            serverImage = resizeImage(serverImage, new Size(width, height));
            switchImage = resizeImage(switchImage, new Size(width, height));
            hubImage = resizeImage(hubImage, new Size(width, height));
            routerImage = resizeImage(routerImage, new Size(width, height));
            printerImage = resizeImage(printerImage, new Size(width, height));
            workstationImage = resizeImage(workstationImage, new Size(width, height));
            

            BuildMajorDevicesDiagram(diagram, data);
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
        /// Same two passes as BuildNetworkDiagram, restricted to neighbours that are switches or
        /// routers. Here only ports of type "6" are followed in the first pass, errors are ignored
        /// without logging, hubs are 15x15 untagged nodes, and no element count is kept.
        /// </summary>
        public static void BuildMajorDevicesDiagram(Diagram doc, AssessmentData data)
        {
            var macAddressMap = data.GetMacAddressMapping();
            ResetScanRecordAdded(data.scanRecords);
            Factory f = doc.Factory;

            foreach (ScanRecord sr in data.scanRecords)
            {
                if (sr.isSwitch)
                {
                    ShapeNode me = null;

                    if (sr.shapeNode != null)
                        me = sr.shapeNode;
                    else
                    {
                        me = CreateShapeNode(f, sr);
                        ((DiagramItem)me).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                    }

                    foreach (var port in sr.MibPortToIndex)
                    {
                        string macAddress = port.Key;
                        string index = port.Value;

                        try
                        {
                            string portType = sr.MibIndexToType[index];
                            // A failed type lookup falls through to the catch and the port is
                            // still processed.
                            if (portType != "6") //ethernet
                            {
                                continue;
                            }
                        }
                        catch
                        {

                        }
                        try
                        {
                            List<ScanRecord> otherComputers = new List<ScanRecord>();
                            List<string> added = new List<string>();
                            foreach (var mib in sr.MibMacToPort)
                            {
                                if (mib.Value == macAddress)
                                {
                                    var deviceIpInMap = mib.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(deviceIpInMap))
                                    {
                                        var hostname = macAddressMap[deviceIpInMap].hostname;
                                        var ips = macAddressMap[deviceIpInMap].ip;

                                        if (ips == "")
                                        {
                                            continue;
                                        }

                                        string ip = "";
                                        foreach (string deviceMapIp in ips.Split(';'))
                                        {
                                            if (!deviceMapIp.Contains(":") && ip == "")
                                                ip = deviceMapIp;
                                            ScanRecord foundSR = GetScanRecordByIp(data.scanRecords, deviceMapIp);
                                            if (foundSR != null)
                                            {
                                                // The break sits inside this check, so a matched
                                                // record that is neither router nor switch does not
                                                // end the search and later IPs of the same host are
                                                // still tried.
                                                if (foundSR.isRouter || foundSR.isSwitch)
                                                {
                                                    if (!added.Contains(hostname))
                                                    {
                                                        if (foundSR.shapeNode == null)
                                                        {
                                                            CreateShapeNode(f, foundSR);
                                                            if (foundSR.isSwitch || foundSR.isRouter)
                                                                ((DiagramItem)foundSR.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                        }
                                                        added.Add(hostname); //prevent duplicates
                                                        otherComputers.Add(foundSR);
                                                    }
                                                    break; //ip found so we are done
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (otherComputers.Count == 0)
                            {
                                continue;
                            }

                            //add a hub for multiple connections
                            ShapeNode hub = null;
                            // The hub keeps a 15x15 box, without ResizeToFitImage, and gets no
                            // Tag.
                            if (otherComputers.Count > 1)
                            {
                                hub =
                                    doc.Factory.CreateShapeNode(new RectangleF(0, 0, 15, 15),
                                        MindFusion.Diagramming.Shapes.Rectangle);
                                hub.Image = hubImage;
                                hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                                hub.TextColor = Color.Black;
                                hub.Transparent = true;

                                DiagramLink link = f.CreateDiagramLink(hub, me);
                                link.HeadShape = null;
                                ((DiagramItem)link).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                            }


                            foreach (ScanRecord tmpComputer in otherComputers)
                            {
                                ShapeNode otherNode = tmpComputer.shapeNode;

                                DiagramLink tmpLink = null;
                                if (hub == null)
                                    tmpLink = f.CreateDiagramLink(otherNode, me);
                                else
                                    tmpLink = f.CreateDiagramLink(otherNode, hub);
                                tmpLink.HeadShape = null;
                                ((DiagramItem)tmpLink).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                            }
                        }
                        catch
                        {
                            //ignore will just move on to next port.
                        }
                    }
                }
            }

            // Switch-to-switch pass identical to the one in BuildNetworkDiagram, with exceptions
            // swallowed instead of logged.
            for (var i = 0; i < data.scanRecords.Count; i++)
            {
                ScanRecord sr = data.scanRecords[i];

                if (!sr.isSwitch)
                    continue;
                //iterate through their mibs and join them if they match up
                //find our index for this port^^
                //find the mac that matches that index
                //find who has that port as that mac
                //join me to them
                foreach (var me in sr.MibIndexToPortMac)
                {
                    string myIndex = me.Key;
                    string myMac = me.Value;

                    try
                    {
                        string myPortType = sr.MibIndexToType[myIndex];

                        if (myPortType == "6")//ethernet, radio, coax
                        {
                            continue;
                        }

                        for (var j = i + 1; j < data.scanRecords.Count; j++)
                        {
                            ScanRecord tmpComputer = data.scanRecords[j];

                            if (!tmpComputer.isSwitch)
                                continue;

                            foreach (var mib in tmpComputer.MibMacToPort)
                            {
                                string mac = mib.Key;
                                string port = mib.Value;
                                try
                                {

                                    if (myMac != mac)//switch 1 is a 24port switch, switch 2 is directly connected and an 8 port switch. port from 1 was 50 and mac was 50 on 2... proper solution: after getting match check temp computer port state.
                                    {
                                        continue;
                                    }
                                    string remotePortIndex = tmpComputer.MibPortToIndex[port];

                                    string remotePortType = tmpComputer.MibIndexToType[remotePortIndex];

                                    if (remotePortType == "6")//ethernet, radio, coax
                                    {
                                        continue;
                                    }

                                    if (tmpComputer.shapeNode == null)
                                    {
                                        CreateShapeNode(f, tmpComputer);
                                        if (tmpComputer.isRouter || tmpComputer.isSwitch)
                                            ((DiagramItem)tmpComputer.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                    }

                                    DiagramLink link = f.CreateDiagramLink(sr.shapeNode, tmpComputer.shapeNode);
                                    link.HeadShape = null;
                                    ((DiagramItem)link).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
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
                        //do nothing
                    }
                }
            }
        }

        /// <summary>
        /// Builds the map around one device; layout settings match GenerateMajorDevicesDiagram,
        /// without an overlap retry or decoration.
        /// </summary>
        public static Diagram GenerateDeviceDiagram(AssessmentData data, NetworkDevice nd)
        {
            Diagram diagram = new MindFusion.Diagramming.Diagram();
            diagram.Bounds = new RectangleF(0, 0, 5000, 5000);
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

            var width = 100;
            var height = 50;

            serverImage = resizeImage(serverImage, new Size(width, height));
            switchImage = resizeImage(switchImage, new Size(width, height));
            hubImage = resizeImage(hubImage, new Size(width, height));
            routerImage = resizeImage(routerImage, new Size(width, height));
            printerImage = resizeImage(printerImage, new Size(width, height));
            workstationImage = resizeImage(workstationImage, new Size(width, height));


            BuildDeviceDiagram(diagram, data, nd);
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
        /// Draws nd's switch and every device its MAC table places on ports of type "6", then adds
        /// every switch-to-switch link in the network, not only those touching nd. nd is filled
        /// yellow; neighbouring switches and routers, and switches linked directly to nd, get the
        /// major-device fill, while other switches created only by the second pass keep the node's
        /// default fill.
        /// </summary>
        public static void BuildDeviceDiagram(Diagram doc, AssessmentData data, NetworkDevice nd)
        {
            var macAddressMap = data.GetMacAddressMapping();
            ResetScanRecordAdded(data.scanRecords);
            Factory f = doc.Factory;
            // If nd is not a switch only the switch-to-switch pass runs; the report calls this
            // only for switches.
            if (nd.scanRecord.isSwitch)
            {
                ShapeNode me = null;

                if (nd.scanRecord.shapeNode != null)
                    me = nd.scanRecord.shapeNode;
                else
                    me = CreateShapeNode(f, nd.scanRecord);

                ((DiagramItem)me).Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);

                foreach (var port in nd.scanRecord.MibPortToIndex)
                {
                    string macAddress = port.Key;
                    string index = port.Value;

                    try
                    {
                        string portType = nd.scanRecord.MibIndexToType[index];
                        if (portType != "6") //ethernet
                        {
                            continue;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        List<ScanRecord> otherComputers = new List<ScanRecord>();
                        List<string> added = new List<string>();
                        foreach (var mib in nd.scanRecord.MibMacToPort)
                        {
                            if (mib.Value == macAddress)
                            {
                                var deviceIpInMap = mib.Key.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(deviceIpInMap))
                                {
                                    var hostname = macAddressMap[deviceIpInMap].hostname;
                                    var ips = macAddressMap[deviceIpInMap].ip;

                                    if (ips == "")
                                    {
                                        continue;
                                    }

                                    string ip = "";
                                    foreach (string deviceMapIp in ips.Split(';'))
                                    {
                                        if (!deviceMapIp.Contains(":") && ip == "")
                                            ip = deviceMapIp;
                                        ScanRecord foundSR = GetScanRecordByIp(data.scanRecords, deviceMapIp);
                                        if (foundSR != null)
                                        {
                                            if (!added.Contains(hostname))
                                            {
                                                if (foundSR.shapeNode == null)
                                                    CreateShapeNode(f, foundSR);
                                                // Unlike the other builders, the major-device fill
                                                // is reapplied even when the neighbour's node
                                                // already existed.
                                                if (foundSR.isSwitch || foundSR.isRouter)
                                                    ((DiagramItem)foundSR.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                added.Add(hostname); //prevent duplicates
                                                otherComputers.Add(foundSR);
                                            }
                                            break; //ip found so we are done
                                        }
                                    }
                                }
                            }
                        }

                        if (otherComputers.Count == 0)
                        {
                            continue;
                        }

                        //add a hub for multiple connections
                        ShapeNode hub = null;
                        if (otherComputers.Count > 1)
                        {
                            hub =
                                doc.Factory.CreateShapeNode(new RectangleF(0, 0, 15, 15),
                                    MindFusion.Diagramming.Shapes.Rectangle);
                            hub.Image = hubImage;
                            hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                            hub.TextColor = Color.Black;
                            hub.Transparent = true;

                            DiagramLink link = f.CreateDiagramLink(hub, me);
                            link.HeadShape = null;
                            ((DiagramItem)link).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                        }


                        foreach (ScanRecord tmpComputer in otherComputers)
                        {
                            ShapeNode otherNode = tmpComputer.shapeNode;

                            DiagramLink tmpLink = null;
                            if (hub == null)
                                tmpLink = f.CreateDiagramLink(otherNode, me);
                            else
                                tmpLink = f.CreateDiagramLink(otherNode, hub);
                            tmpLink.HeadShape = null;
                            ((DiagramItem)tmpLink).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                        }
                    }
                    catch
                    {
                        //ignore will just move on to next port.
                    }
                }
            }

            // Runs over all switch pairs, creating nodes on demand for either end because switches
            // other than nd and its neighbours have none yet.
            for (var i = 0; i < data.scanRecords.Count; i++)
            {
                ScanRecord sr = data.scanRecords[i];

                if (!sr.isSwitch)
                    continue;
                //iterate through their mibs and join them if they match up
                //find our index for this port^^
                //find the mac that matches that index
                //find who has that port as that mac
                //join me to them
                foreach (var me in sr.MibIndexToPortMac)
                {
                    string myIndex = me.Key;
                    string myMac = me.Value;

                    try
                    {
                        string myPortType = sr.MibIndexToType[myIndex];

                        if (myPortType == "6")//ethernet, radio, coax
                        {
                            continue;
                        }

                        for (var j = i + 1; j < data.scanRecords.Count; j++)
                        {
                            ScanRecord tmpComputer = data.scanRecords[j];

                            if (!tmpComputer.isSwitch)
                                continue;

                            foreach (var mib in tmpComputer.MibMacToPort)
                            {
                                string mac = mib.Key;
                                string port = mib.Value;
                                try
                                {

                                    if (myMac != mac)//switch 1 is a 24port switch, switch 2 is directly connected and an 8 port switch. port from 1 was 50 and mac was 50 on 2... proper solution: after getting match check temp computer port state.
                                    {
                                        continue;
                                    }
                                    string remotePortIndex = tmpComputer.MibPortToIndex[port];

                                    string remotePortType = tmpComputer.MibIndexToType[remotePortIndex];

                                    if (remotePortType == "6")//ethernet, radio, coax
                                    {
                                        continue;
                                    }
                                    if (sr.shapeNode == null)
                                        CreateShapeNode(f, sr);
                                    if (tmpComputer.shapeNode == null)
                                        CreateShapeNode(f, tmpComputer);
                                    // Only the far end of a link that touches nd gets the
                                    // major-device fill.
                                    if (nd.scanRecord.shapeNode == sr.shapeNode)
                                    {
                                        if (tmpComputer.isRouter || tmpComputer.isSwitch)
                                            ((DiagramItem)tmpComputer.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                    }
                                    if (nd.scanRecord.shapeNode == tmpComputer.shapeNode)
                                    {
                                        if (sr.isRouter || sr.isSwitch)
                                            ((DiagramItem)sr.shapeNode).Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                    }
                                    DiagramLink link = f.CreateDiagramLink(sr.shapeNode, tmpComputer.shapeNode);
                                    link.HeadShape = null;
                                    ((DiagramItem)link).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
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
                        //do nothing
                    }
                }
            }
        }

        public static void AddAppendix(AssessmentData data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc)
        {
            var comparer = new ScanRecordComparerByIp();
            // Sorted in place, which also reorders the caller's list.
            nonConnectedDevices.Sort(comparer);

            // skip marks records whose IP is a secondary address of a multi-address network
            // device, so that device appears once under its first IP; flags from earlier runs are
            // cleared first.
            foreach (var sr in data.scanRecords)
                sr.skip = false;

            foreach (var nd in networkDevices)
            {
                // Starts at index 1: the first IP belongs to the device's own record, which stays
                // visible.
                for (var i = 1; i < nd.ipList.Count; i++)
                {
                    foreach (var sr in data.scanRecords)
                    {
                        if (nd.ipList[i] == sr.Ip)
                        {
                            sr.skip = true;
                            // Only the first record with that IP is marked.
                            break;
                        }
                    }
                }
            }

            // Keyed by upper-cased hostname in sorted order; the first record per hostname creates
            // the device, and blank or IP-only hostnames are left for the unnamed table.
            var namedComputers = new SortedDictionary<string, NetworkDevice>();
            foreach (var sr in data.scanRecords)
            {
                if (sr.skip == true)
                    continue;
                var hostName = sr.Hostname.ToUpper();
                if (hostName == "" || hostName == sr.Ip)
                    continue;
                if (namedComputers.ContainsKey(hostName))
                    continue;
                // The device starts with just this record's IP; more may be appended by the next
                // loop.
                var device = new NetworkDevice();
                device.scanRecord = sr;
                device.ipList.Add(sr.Ip);
                namedComputers.Add(hostName, device);
            }


            // Records whose hostname is already named only add their IP to that device, without
            // duplicates; the rest, with blank or IP-only hostnames, are keyed by hostname or IP.
            var unamedComputers = new Dictionary<string, NetworkDevice>();
            foreach (var sr in data.scanRecords)
            {
                if (sr.skip == true)
                    continue;
                var hostName = sr.Hostname.ToUpper();
                if (namedComputers.ContainsKey(hostName))
                {
                    if (!namedComputers[hostName].ipList.Contains(sr.Ip))
                        namedComputers[hostName].ipList.Add(sr.Ip);
                    continue;
                }
                var device = new NetworkDevice();
                device.scanRecord = sr;
                device.ipList.Add(sr.Ip);

                // No hostname: the IP becomes the key.
                if (hostName == "")
                    hostName = sr.Ip;

                //make sure the table doesn't have duplicates

                if (unamedComputers.ContainsKey(hostName))
                {

                    // Repeated keys get a numeric suffix starting at 2: with key K, the second
                    // record becomes "K #2" and a third "K #3".
                    int index = 2;
                    string tempName = hostName + " #" + index;
                    while (unamedComputers.ContainsKey(tempName))
                    {
                        index++;
                        tempName = hostName + " #" + index;
                    }
                    hostName = tempName;


                }

                unamedComputers.Add(hostName, device);
            }

            //added connected nid
            foreach (var nd in networkDevices)
            {

                // A network device's full IP list replaces the single-IP list of the entry whose
                // key equals its record's IP, so this applies to entries keyed by IP.
                if (namedComputers.ContainsKey(nd.scanRecord.Ip))
                {
                    namedComputers[nd.scanRecord.Ip].ipList = nd.ipList;
                }
                else if (unamedComputers.ContainsKey(nd.scanRecord.Ip))
                {
                    unamedComputers[nd.scanRecord.Ip].ipList = nd.ipList;
                }
            }


            // hadConnection becomes true as soon as one IP is missing from nonConnectedDevices,
            // i.e. that address had a node in the full map; an empty IP list leaves it false.
            foreach (var pair in namedComputers)
            {

                var nd = pair.Value;
                var gotConnection = false;
                foreach (var ip in nd.ipList)
                {
                    var foundMatch = false;
                    foreach (var sr in nonConnectedDevices)
                    {
                        if (sr.Ip == ip)
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (!foundMatch)
                    {
                        gotConnection = true;
                        break;
                    }
                }
                nd.hadConnection = gotConnection;
            }

            // Same connection test for the unnamed devices.
            foreach (var pair in unamedComputers)
            {

                var nd = pair.Value;
                var gotConnection = false;
                foreach (var ip in nd.ipList)
                {
                    var foundMatch = false;
                    foreach (var sr in nonConnectedDevices)
                    {
                        if (sr.Ip == ip)
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (!foundMatch)
                    {
                        gotConnection = true;
                        break;
                    }
                }
                nd.hadConnection = gotConnection;
            }

            // This list holds the unnamed devices, sorted by IP; the named ones follow afterwards
            // in hostname order from the SortedDictionary.
            var namedComputersList = new List<NetworkDevice>(unamedComputers.Values);
            var namedDeviceComparer = new NetworkDeviceComparerByIp();
            namedComputersList.Sort(namedDeviceComparer);

            var table = OfficeWordAPIUtil.BasicTable();

            // Column widths for the hostname, IP address and device type columns, in that order.
            var colWidths = new[] { 15, 35, 50 };

            var hostNameCell = OfficeWordAPIUtil.CreateCell(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Hostname"), HorizontalAlignmentType.Justified, true, false, false, colWidths[0], "");
            var ipCell = OfficeWordAPIUtil.CreateCell(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "IP Address(es)"), HorizontalAlignmentType.Justified, true, false, false, colWidths[1], "");
            var typeCell = OfficeWordAPIUtil.CreateCell(@NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "Device Type"), HorizontalAlignmentType.Justified, true, false, false, colWidths[2], "");

            Row headerRow = new Row();
            headerRow.Add(hostNameCell);
            headerRow.Add(ipCell);
            headerRow.Add(typeCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            foreach (var nd in namedComputersList)
            {
                string ips = String.Join(", ", nd.ipList.ToArray());
                // Unnamed devices have no hostname to show, so the joined IP list fills both the
                // name cell and the IP cell.
                string name = ips;
                string deviceType = data.GetGlobalSystemType(nd.scanRecord, ips);

                var nameCell = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Justified, false, false, false, colWidths[0], "");
                var ipCellVal = OfficeWordAPIUtil.CreateCell(ips, HorizontalAlignmentType.Justified, false, false, false, colWidths[1], "");
                var typeCellVal = OfficeWordAPIUtil.CreateCell(deviceType, HorizontalAlignmentType.Justified, false, false, false, colWidths[2], "");

                Row row = new Row();
                row.Add(nameCell);
                row.Add(ipCellVal);
                row.Add(typeCellVal);

                OfficeWordAPIUtil.AddRowToTable(table, row, 2);
                // Rows of devices without any placed address get the "disabled" text colour after
                // being added to the table.
                if (!nd.hadConnection)
                    OfficeWordAPIUtil.ColorRowText(row, "disabled");
            }


            foreach (var pair in namedComputers)
            {
                var nd = pair.Value;
                var ips = String.Join(", ", nd.ipList.ToArray());
                var name = pair.Key;
                var deviceType = data.GetGlobalSystemType(nd.scanRecord, ips);

                var nameCell = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Justified, false, false, false, colWidths[0], "");
                var ipCellVal = OfficeWordAPIUtil.CreateCell(ips, HorizontalAlignmentType.Justified, false, false, false, colWidths[1], "");
                var typeCellVal = OfficeWordAPIUtil.CreateCell(deviceType, HorizontalAlignmentType.Justified, false, false, false, colWidths[2], "");

                Row row = new Row();
                row.Add(nameCell);
                row.Add(ipCellVal);
                row.Add(typeCellVal);

                OfficeWordAPIUtil.AddRowToTable(table, row, 2);
                if (!nd.hadConnection)
                    OfficeWordAPIUtil.ColorRowText(row, "disabled");
            }

            // The table is added after all rows are in place, at the current end of the body.
            doc.Body.Add(table);

        }

        /// <summary>
        /// Cuts a bitmap into a grid of 2 rows by 3 columns and returns the six pieces plus the
        /// original, onto which the grid lines and the numbers 1 to 6 are drawn. Keys are "Full"
        /// and "Section-1" to "Section-6", numbered left to right, top row first.
        /// </summary>
        public static Dictionary<String, Bitmap> SubDivideImage(Bitmap orgBitmap)
        {
            Dictionary<String, Bitmap> dDiagrams = new Dictionary<String, Bitmap>();

            // Cut points are truncated, and the right column and bottom row absorb the leftover
            // pixels. Example: 3001x1001 gives cuts at x=1000 and 2000 and at y=500, so section 3
            // is 1001 wide and the bottom row is 501 high.
            Double splitV = (double)orgBitmap.Height / 2;
            Double splitH = (double)orgBitmap.Width / 3;

            int yV = (int)splitV;
            int xH = (int)splitH;
            int xH2 = (int)xH * 2;

            // Semi-transparent gray used for both the grid lines and the numbers.
            System.Drawing.Brush whiteBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(170, 170, 170, 170));
            // Used below as the font size of the section numbers.
            int OFFSET_NUMBERS_X = 300; //Position number x 
            float penWidth = 5;
            System.Drawing.Pen penWhite = new System.Drawing.Pen(whiteBrush, penWidth);

            Rectangle[] rectangles = new Rectangle[6];
            rectangles[0] = new Rectangle(0, 0, xH, yV);                    //1
            rectangles[1] = new Rectangle(xH, 0, xH, yV);                   //2
            rectangles[2] = new Rectangle(xH2, 0, orgBitmap.Width - xH2, yV);   //3
            rectangles[3] = new Rectangle(0, yV, xH, orgBitmap.Height - yV);    //4
            rectangles[4] = new Rectangle(xH, yV, xH, orgBitmap.Height - yV);   //5
            rectangles[5] = new Rectangle(xH2, yV, orgBitmap.Width - xH2, orgBitmap.Height - yV);//6

            Bitmap[] newBitmaps = new Bitmap[6];
            PixelFormat format = orgBitmap.PixelFormat;
            // Pieces are cloned before anything is drawn, so they stay free of the grid and
            // numbers that mark only the full image.
            for (int i = 0; i < newBitmaps.Length; i++)
                newBitmaps[i] = orgBitmap.Clone(rectangles[i], format);

            //to see that we properly splitted into parts
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(orgBitmap);
            // Draws the horizontal cut and the two vertical cuts on the original, which the caller
            // shows as the overview image.
            g.DrawLine(penWhite, 0, yV, orgBitmap.Width, yV);
            g.DrawLine(penWhite, xH, 0, xH, orgBitmap.Height);
            g.DrawLine(penWhite, xH2, 0, xH2, orgBitmap.Height);

            // Each number is centred in its section's rectangle, in the same order as the pieces.
            int index = 1;
            foreach (var rectImage in rectangles)
            {

                //****************************************************           
                //Adding number at filtering zones bitmaps (image)
                //****************************************************
                g.DrawString(index++.ToString(), new Font("Calibri", OFFSET_NUMBERS_X), whiteBrush, rectImage, centerStringFormat);

            }

            // The original bitmap is stored as modified, not as a copy.
            dDiagrams.Add("Full", orgBitmap); //0

            index = 1;
            foreach (var newBitmap in newBitmaps)
            {
                dDiagrams.Add("Section-" + index++, newBitmap); //1 To 6

            }

            return dDiagrams;
        }
        /// <summary>
        /// Adds the annotated full image under the current heading, then one page per section with
        /// bookmark "Sub" + n, a "2.n" level-2 heading and a bordered image sized to the same page
        /// box.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, Diagram diagram, double pageWidth, double pageHeight)
        {
            Bitmap diagramBmp = diagram.CreateImage();

            var images = SubDivideImage(diagramBmp);

            //Add first the complete network map
         
            AddBmpToDoc(images["Full"], doc, pageWidth, pageHeight);
            // index runs from 1 to 6 with the pieces and matches the table-of-contents targets
            // "Sub1" to "Sub6".
            int index = 1;
            foreach (var curBitmap in images)
            {
                // The full image was already added above, so it is skipped here.
                if (curBitmap.Key == "Full")
                    continue;

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("Sub" + index, doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "\t2." + index + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "Map Section") + " " + index++, "Heading 2");
                AddBmpToDoc(curBitmap.Value, doc, pageWidth, pageHeight, true);
            }
        }

        /// <summary>
        /// Linear search returning the first record with exactly that IP string, or null when none
        /// matches.
        /// </summary>
        public static ScanRecord GetScanRecordByIp(List<ScanRecord> scanRecords, string ip)
        {
            ScanRecord record = null;
            foreach (var sr in scanRecords)
            {
                if (sr.Ip == ip)
                {
                    record = sr;
                    break;
                }
            }
            return record;
        }

        /// <summary>
        /// Fallback when no switch or router is known: one hub node tagged "HUB" with every scan
        /// record linked to it. The element count is the records plus the hub, so 9 records give 10
        /// and reach the subdivided-map threshold.
        /// </summary>
        public static void BuildNetworkDiagramNoLayer23Devices(Diagram doc, AssessmentData data, Dictionary<string, MacAddressMap> macAddressMap)
        {
            if (data.scanRecords.Count < 1)
                data.LoadAllScanRecords();
            data.fullDiagramElementsCreate = 0;
            ResetScanRecordAdded(data.scanRecords);
            Factory f = doc.Factory;

            var hubShapeNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, hubImage.Width, hubImage.Height),
                                        MindFusion.Diagramming.Shapes.Rectangle);
            hubShapeNode.Image = hubImage;
            hubShapeNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
            // This hub is sized to hubImage as it stands at the time, which GenerateFullDiagram
            // itself does not resize.
            hubShapeNode.ResizeToFitImage();
            hubShapeNode.TextColor = Color.Black;
            hubShapeNode.Transparent = true;
            hubShapeNode.Tag = "HUB";
            data.fullDiagramElementsCreate++;

            foreach (ScanRecord sr in data.scanRecords)
            {
                var node = CreateShapeNode(f, sr);

                DiagramLink hubToDeviceLink = f.CreateDiagramLink(hubShapeNode, node);
                hubToDeviceLink.HeadShape = null;
                ((DiagramItem)hubToDeviceLink).ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                data.fullDiagramElementsCreate++;
            }


        }
        /// <summary>
        /// Writes Appendix II: a notice about limited layer-2 data when no switch or router was
        /// found, otherwise a short introduction, then the tables of systems reached and not
        /// reached via SNMP, produced by NetworkLayer23DetailedReport.
        /// </summary>
        public static void AppendixII(WordDocument doc, AssessmentData data, List<NetworkDevice> networkDevices)
        {
            // networkDevices comes from GetSwitchesAndRouters, so an empty list means no switch or
            // router was recognised among the scan records.
            if (networkDevices.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S32", "Limited Layer 2 Information."), HorizontalAlignmentType.Justified, true, false, false);
                OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "No switches or routers were accessible via SNMP. Layer 2 detection requires at least one Layer 2 device (i.e., a switching router or a managed switch). Please verify that the SNMP Read Community is valid for the device. The SNMP community string can be checked using any MIB browser. The tables below show systems that were able to be accessed via SNMP and those that were not able to be accessed. Not all computers need to be accessible via SNMP, but all primary network devices should be to get the best complete picture."), HorizontalAlignmentType.Justified, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "The following information shows additional detail for the scan. It indicates which devices were accessible via SNMP. If additional managed network devices appear in the Not Accessible via SNMP section, you may wish to enable SNMP and ensure you have the proper read community string."), HorizontalAlignmentType.Justified, false, false, false);
            }
            // Four blank paragraphs separate the introduction from the tables.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 4);
            NetworkLayer23DetailedReport.AddDiscoveredWithSnmpTable(doc, data);
            NetworkLayer23DetailedReport.AddDiscoveredWithoutTable(doc, data);
        }
    }
}
