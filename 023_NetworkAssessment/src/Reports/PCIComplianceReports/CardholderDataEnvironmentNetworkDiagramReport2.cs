/*
 * Produces a landscape Word report on the PCI cardholder data environment: a table of contents, a
 * full network map built from switch MIB tables and MAC-to-IP mappings, that map cut into six
 * sections, a map of switches and routers, one map per switch, and two appendices. Each
 * Generate*Diagram method creates a MindFusion Diagram, lets a Build* method add nodes and links,
 * runs SpringLayout and shrinks the canvas. AddDiagramToDoc and AddBmpToDoc then place the
 * picture. Scan records are shared by every build, and a record's shapeNode marks it as placed in
 * the current diagram until ResetScanRecordAdded clears it.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.PCIComplianceReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Pen = MindFusion.Drawing.Pen;

namespace NetworkAssessment.Reports.PCIComplianceReports {
    /// <summary>
    /// Every member is static, so the icon images, the CDE lists and _reportStyle are shared by all
    /// calls and by every thread that uses the class.
    /// </summary>
    public class CardholderDataEnvironmentNetworkDiagramReport2 {
        /// <summary>
        /// Localization category passed to every IL8NHelper._getstring call; each key there is
        /// paired with its English default text.
        /// </summary>
        static string category = "Cardholder Data Environment Network Diagram Report";
        /// <summary>
        /// Threshold on data.fullDiagramElementsCreate. The full map is cut into sections only at
        /// 10 or more counted elements, and the number is also printed in the section 2 text.
        /// </summary>
        static int subDividedSectionElements = 10;

        /// <summary>
        /// These icons are replaced in place by resizeImage in each Generate*Diagram method, so
        /// later calls scale copies that were already shrunk. Once an image fits 100 by 50, a
        /// further resize to the same box uses a factor of 1 on its limiting side and keeps its
        /// size.
        /// </summary>
        static Image routerImage = Properties.Resources.sd_router;
        static Image switchImage = Properties.Resources.sd_switch;
        static Image hubImage = Properties.Resources.sd_hub;
        static Image serverImage = Properties.Resources.sd_server;
        static Image workstationImage = Properties.Resources.sd_workstation;
        static Image printerImage = Properties.Resources.sd_printer;

        /// <summary>
        /// The computer ids and scan record ids are read from the CDE survey while cdeShapeNodes is
        /// empty. CreateShapeNode checks cdeScanRecordIds and appends matching nodes to
        /// cdeShapeNodes. Nothing in this class removes entries, so the node list grows with each
        /// build.
        /// </summary>
        static List<string> cdeComputerIds = new List<string>();
        static List<int> cdeScanRecordIds = new List<int>();
        static List<ShapeNode> cdeShapeNodes = new List<ShapeNode>();


        public static Color _colorAlternateRowColor = Color.FromArgb(218, 238, 243);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);

        public static Color linkColorNormal = Color.FromArgb(55, 55, 55);
        public static Color linkColorTrunk = Color.FromArgb(33, 0, 0);
        public static Color linkColorCombo = Color.FromArgb(0, 0, 11);

        /// <summary>
        /// Set from data.reportStyle at the start of each generation and then changed in place, so
        /// the style object held by data is altered too.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        /// <summary>
        /// Centres the large section numbers inside each grid rectangle in SubDivideImage.
        /// </summary>
        public static StringFormat centerStringFormat = new StringFormat {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center
        };

        /// <summary>
        /// Runs the whole generation into a MemoryStream and returns its bytes. A failure inside
        /// the generator's main try block is caught before Save, so it comes back as an empty array
        /// rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, AssessmentData data, List<Survey.Model.Survey> surveys) {

            var outStream = new MemoryStream();
            GenerateAssessmentDiagramDocument(theme, data, outStream, surveys);
            return outStream.ToArray();
        }

        /// <summary>
        /// Puts one empty paragraph above and one below the text, the spacing used for each
        /// section's introduction.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument body) {
            OfficeWordAPIUtil.AddEmptyParagraph(body);
            OfficeWordAPIUtil.AddParagraph(body, text);
            OfficeWordAPIUtil.AddEmptyParagraph(body);
        }

        /// <summary>
        /// majorDeviceColor (white) fills switch and router nodes in the Build methods.
        /// cdeDeviceColor fills CDE nodes in DecorateDiagram and seeds the CDE link colour there.
        /// </summary>
        private static Color majorDeviceColor = Color.FromArgb(255, 255, 255);
        private static Color cdeDeviceColor = Color.FromArgb(85, 255, 255);

        public static void GenerateAssessmentDiagramDocument(Customization.ReportTheme theme, AssessmentData data, Stream outStream, List<Survey.Model.Survey> surveys) {
            // The thread culture is switched for the whole build: to en-US when data.culture is
            // empty and otherwise to data.culture. A name that CultureInfo rejects is swallowed by
            // the empty catch, and the current culture stays. The saved culture is restored after
            // the main try/catch.
            System.Globalization.CultureInfo OldCulture = Thread.CurrentThread.CurrentCulture;
            try {
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
            } catch {
            }
            // The style is made landscape with a header padding of 179 before headers, page size
            // and the cover table are taken from it below.
            _reportStyle = data.reportStyle;

            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;

            try {
                /* build document */
                var technologiesDocument = new OfficeWordAPIUtil(theme);
                var chart = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                // A single landscape section covers the whole body. Its page size comes from the
                // style just switched to landscape, so these steps must follow that switch.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section landscapeSection = new Section();
                landscapeSection.PageMargins = pageMargins;


                landscapeSection.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = landscapeSection;

                // Styles are installed before any styled paragraph, such as the Heading 1
                // paragraphs added below, is written.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                _reportStyle.SetHeadersAndFootersReportModernization(doc,
                    IL8NHelper._getstring(category, "S1", "Cardholder Data Environment Network Diagram Report"),
                       IL8NHelper._getstring(category, "S2", "PCI ASSESSMENT"),
                    _reportStyle, theme);

                // ReportName is filled with two localized lines before AddCoverTable runs. The
                // page break after the cover makes the contents start on a new page.
                _reportStyle.ReportName = new List<string>(new string[2] {
                    IL8NHelper._getstring(category, "S35", "PCI Assessment"), IL8NHelper._getstring(category, "S36", "Cardholder Data Environment Network Diagram Report") });
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // All scan records are loaded before switches and routers are picked out.
                // networkDevices decides whether sections 3 and 4 exist and is passed on to both
                // appendices.
                data.LoadAllScanRecords();
                List<NetworkDevice> networkDevices = AssessmentData.GetSwitchesAndRouters(data.scanRecords);

                // The full diagram is built before the table of contents because building it sets
                // data.fullDiagramElementsCreate, which decides whether the six Map Section
                // entries appear. The same diagram is drawn later as section 1 and cut up for
                // section 2.
                Diagram diagram = GenerateFullDiagram(theme, data, surveys);
                // With includeHubs false, only devices whose scan record is a switch get a
                // contents entry and a device page. The same filter appears in three loops, and
                // pageShift counts only devices that pass it. The k-th Device bookmark, its
                // contents link and its 4.k heading stay paired only while the three loops agree.
                bool includeHubs = false;

                int pageNumber = 3;
                int pageShift = 1;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                double pageWidth;
                double pageHeight;

                // Both branches write the same entries and differ only in the helper used and in
                // the picture box. The box is 774 by 410 with report modernization and 850 by 450
                // without, and it is passed to every later AddDiagramToDoc and AddBmpToDoc call.
                if(OfficeWordAPIUtil.ReportModernizationEnabled) {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("FullDiagram", IL8NHelper._getstring(category, "S4", "Complete Network Map"), 1, doc);
                    List<KeyValuePair<string, string>> subDividedMap = new List<KeyValuePair<string, string>>();

                    // The six Sub1 to Sub6 entries match the six rectangles that SubDivideImage
                    // cuts. They are listed only under the same threshold test that later decides
                    // whether the sections are drawn.
                    if (data.fullDiagramElementsCreate >= subDividedSectionElements) {
                        for (int i = 1; i < 7; i++)
                            subDividedMap.Add(new KeyValuePair<string, string>("Sub" + i.ToString(), "2." + i.ToString() + " - " + IL8NHelper._getstring(category, "S8", "Map Section") + " " + i.ToString()));
                    }
                    // The sub-divided entry is written even with an empty child list, since
                    // section 2 always exists and holds a note when no sections are drawn.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SubDiagram", IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), 2, doc, subDividedMap);

                    if (networkDevices.Count > 0) {
                        // pageNumber++ gives Major Devices number 3 and leaves 4 for Switch
                        // Connections, whose children read 4.1, 4.2 and so on.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MajorDiagram", IL8NHelper._getstring(category, "S9", "Major Devices"), pageNumber++, doc);

                        pageShift = 1;
                        // The list that held the Map Section children is reused for the device
                        // children, so it is emptied first.
                        subDividedMap.Clear();
                        foreach (var device in networkDevices) {
                            if (!includeHubs) {
                                if (!device.scanRecord.isSwitch)
                                    continue;
                            }
                            subDividedMap.Add(new KeyValuePair<string, string>("Device" + pageShift.ToString(), pageNumber.ToString() + "." + pageShift.ToString() + " - " + ReportLayer23Detailed.GetDeviceIpAndName(device)));
                            pageShift++;
                        }
                        // Switch Connections is added after the loop because its children are
                        // passed together with it. Only then is pageNumber advanced to the
                        // appendix number.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SwitchConnections", IL8NHelper._getstring(category, "S10", "Switch Connections"), pageNumber, doc, subDividedMap);
                        pageNumber++;
                    }

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Appendix", IL8NHelper._getstring(category, "S11", "Appendix I - All Devices and IP Addresses"), pageNumber++, doc);
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AppendixII", IL8NHelper._getstring(category, "S12", "Appendix II - Detailed Scan Results"), pageNumber++, doc);

                    pageWidth = 774;
                    pageHeight = 410;
                } else {
                    // Without modernization, each entry is a separate hyperlink with its number
                    // passed as a prefix string. Child entries carry a leading tab in that prefix.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("FullDiagram", IL8NHelper._getstring(category, "S4", "Complete Network Map"), IL8NHelper._getstring(category, "S5", "1 - "), doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SubDiagram", IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), IL8NHelper._getstring(category, "S7", "2 - "), doc);

                    if (data.fullDiagramElementsCreate >= subDividedSectionElements) {
                        for (int i = 1; i < 7; i++)
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("Sub" + i.ToString(), IL8NHelper._getstring(category, "S8", "Map Section") + " " + i.ToString(), "\t2." + i.ToString() + " - ", doc);
                    }

                    if (networkDevices.Count > 0) {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("MajorDiagram", IL8NHelper._getstring(category, "S9", "Major Devices"), pageNumber++ + " - ", doc);
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("SwitchConnections", IL8NHelper._getstring(category, "S10", "Switch Connections"), pageNumber + " - ", doc);

                        pageShift = 1;
                        foreach (var device in networkDevices) {
                            if (!includeHubs) {
                                if (!device.scanRecord.isSwitch)
                                    continue;
                            }
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("Device" + pageShift.ToString(), ReportLayer23Detailed.GetDeviceIpAndName(device), "\t" + pageNumber.ToString() + "." + pageShift.ToString() + " - ", doc);
                            pageShift++;
                        }
                        pageNumber++;
                    }

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Appendix", IL8NHelper._getstring(category, "S11", "Appendix I - All Devices and IP Addresses"), pageNumber++ + " - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("AppendixII", IL8NHelper._getstring(category, "S12", "Appendix II - Detailed Scan Results"), pageNumber++ + " - ", doc);

                    pageWidth = 850;
                    pageHeight = 450;
                }

                /* Add complete map */
                OfficeWordAPIUtil.AddPageBreak(doc);
                // The bookmark name goes through localization with the default FullDiagram, the
                // target name used by the first contents link.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S13", "FullDiagram"), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S14", "Complete Network Map"), "Heading 1");
                AddDiagramToDoc(diagram, doc, pageWidth, pageHeight);

                // Records left without a shapeNode after the full build had no place in the map.
                // This list must be taken here, because each later Build call clears shapeNode on
                // every record and refills it for a different diagram. In the no-switch fallback
                // every record gets a node, so this list ends empty.
                List<ScanRecord> nonConnectedDevices = new List<ScanRecord>();
                foreach (ScanRecord s in data.scanRecords)
                    if (s.shapeNode is null)
                        nonConnectedDevices.Add(s);


                /* Sub diagrams, only add if enough items */
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S15", "SubDiagram"), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S16", "Complete Network Map (Sub-divided)"), "Heading 1");
                AddSectionDescription(
                    IL8NHelper._getstring(category, "S17", "A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than") +
                    " " + subDividedSectionElements + " " + IL8NHelper._getstring(category, "S18", "elements") + ").", doc);
                // Same test as in the contents: at 10 or more counted elements the map is cut into
                // sections. Otherwise a note naming the threshold is written instead.
                if (data.fullDiagramElementsCreate >= subDividedSectionElements) {
                    AddSubDividedDiagrams(doc, diagram, pageWidth, pageHeight);
                } else {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "Sub-divided map not generated. Less than") + " " + subDividedSectionElements + " " + IL8NHelper._getstring(category, "S20", "connected devices were found."), HorizontalAlignmentType.Left, false, true);
                }

                // pageNumber goes back to 3 to replay the numbering already written in the
                // contents, so each heading carries the same number as its link.
                pageNumber = 3;

                /* Add network maps, this will consist of three levels */
                if (networkDevices.Count > 0) {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "MajorDiagram"), doc, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, (pageNumber++) + " - " + IL8NHelper._getstring(category, "S22", "Major Devices"), "Heading 1");
                    // The diagram variable is reused here, since the full map has already been
                    // rendered for sections 1 and 2.
                    diagram = GenerateMajorDevicesDiagram(data);
                    AddDiagramToDoc(diagram, doc, pageWidth, pageHeight);


                    OfficeWordAPIUtil.AddPageBreak(doc);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", "SwitchConnections"), doc, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, pageNumber + " - " + IL8NHelper._getstring(category, "S24", "Switch Connections"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    pageShift = 1;
                    foreach (var device in networkDevices) {

                        if (!includeHubs) {
                            if (!device.scanRecord.isSwitch)
                                continue;
                        }
                        // The first device shares the Switch Connections page, and every later
                        // device starts on a new page.
                        if (pageShift != 1)
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S25", "Device") + pageShift.ToString(), doc, null, null);
                        // The 4. prefix is fixed. It agrees with the contents because Switch
                        // Connections is number 4 whenever this block runs.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, "4." + pageShift.ToString() + " - " + ReportLayer23Detailed.GetDeviceIpAndName(device), "Heading 1");
                        diagram = GenerateDeviceDiagram(data, device);
                        AddDiagramToDoc(diagram, doc, pageWidth, pageHeight);
                        pageShift++;
                    }
                    pageNumber++;
                }



                /* appendix */
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("Appendix", doc, null, null);
                // Appendix numbers continue from pageNumber, as in the contents: 5 and 6 after the
                // switch sections, or 3 and 4 when no switches were found.
                OfficeWordAPIUtil.AddParagraphStyle(doc, (pageNumber++) + " - " + IL8NHelper._getstring(category, "S26", "Appendix I - All Devices and IP Addresses"), "Heading 1");
                AddSectionDescription(IL8NHelper._getstring(category, "S27", "Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests)."), doc);

                // nonConnectedDevices from the full map is what turns appendix rows gray.
                AddAppendix(data, networkDevices, nonConnectedDevices, doc);
                /* appendix II*/
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("AppendixII", doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, (pageNumber++) + " - " + IL8NHelper._getstring(category, "S28", "Appendix II - Detailed Scan Results"), "Heading 1");
                AppendixII(doc, data, networkDevices);


                // Save is the last step inside the try, so a failure at any earlier step is
                // written to the console and nothing reaches outStream. The caller gets no
                // exception.
                doc.Save(outStream);
            } catch (Exception e) {
                Console.WriteLine(e);
            }

            // Runs after the catch, so the thread culture is put back both after success and after
            // a caught failure.
            Thread.CurrentThread.CurrentCulture = OldCulture;
        }

        /// <summary>
        /// CreateImage renders at the diagram's own pixel size. SetResolution only changes the
        /// stored DPI to 600, not the pixel count, and AddBmpToDoc sizes the picture from pixels
        /// alone.
        /// </summary>
        public static void AddDiagramToDoc(Diagram diagram, WordDocument doc, double pageWidth, double pageHeight) {
            Bitmap bitmap = diagram.CreateImage();

            bitmap.SetResolution(600, 600);
            AddBmpToDoc(bitmap, doc, pageWidth, pageHeight);
        }

        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight) {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false);
        }


        /// <summary>
        /// Fits the bitmap inside a pageWidth by pageHeight box without changing its aspect ratio,
        /// enlarging small images as well as shrinking large ones. The PNG is stored at full pixel
        /// size, and only the displayed size is scaled. withBorder puts a single-line border on the
        /// run; the six map sections use it.
        /// </summary>
        public static void AddBmpToDoc(Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder) {
            double reduceByWidth = 0;
            double reduceByHeight = 0;
            double widthRatio = 0;
            int pixelDimensionToUse = 0;

            pixelDimensionToUse = bmp.Width;
            widthRatio = pixelDimensionToUse / pageWidth;
            reduceByWidth = bmp.Width / pageWidth;
            reduceByHeight = bmp.Height / pageHeight;

            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            int w = Convert.ToInt32(Math.Round(bmp.Width / widthRatio));
            int h = Convert.ToInt32(Math.Round(bmp.Height / widthRatio));
            // The larger of the two ratios wins, so both sides fit. With an 850 by 450 box, a 1700
            // by 1800 bitmap gives ratios 2 and 4 and is shown at 425 by 450. A 425 by 225 bitmap
            // gives 0.5 and 0.5 and is shown at 850 by 450.
            double maxReduceRatio = Math.Max(reduceByHeight, reduceByWidth);
            w = Convert.ToInt32(Math.Round(bmp.Width / maxReduceRatio));
            h = Convert.ToInt32(Math.Round(bmp.Height / maxReduceRatio));

            // The PNG bytes become an inline picture of w by h, placed alone in a centred
            // paragraph at the end of the body.
            DrawingObject o = Graphics.GetPicture(stream.ToArray(), w, h);
            Run r = new Run();
            r.Add(o);

            if (withBorder)
                r.Border = new Border(StandardBorderStyle.Single);

            Paragraph p = new Paragraph();
            p.Add(r);
            p.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            doc.Body.Add(p);
        }

        /// <summary>
        /// Scales to fit inside size while keeping the aspect ratio, using the smaller of the two
        /// factors, and returns a new Bitmap. For example, 200 by 80 into 100 by 50 gives factors
        /// 0.5 and 0.625, so 0.5 wins and the result is 100 by 40. Sizes are truncated to whole
        /// pixels, and an image already inside the box is enlarged until one side touches it.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size) {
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
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((Image)b)) {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return b;
        }


        /// <summary>
        /// Lightens a colour by adding count times 10 to each channel, capped at 255. For example,
        /// blue (0,0,255) with count 3 gives (30,30,255), and black with count 15 gives
        /// (150,150,150).
        /// </summary>
        public static Color GetColorGradient(Color startColor, int count) {
            int r = startColor.R + (count * 10);
            int g = startColor.G + (count * 10);
            int b = startColor.B + (count * 10);

            r = Math.Min(r, 255);
            g = Math.Min(g, 255);
            b = Math.Min(b, 255);

            Color c = Color.FromArgb(r, g, b);

            return c;
        }

        /// <summary>
        /// Colours links by the tag of the nodes they touch, in four passes over the CDE, HUB,
        /// SWITCH and ROUTER node lists, then fills CDE nodes. A link touching nodes from several
        /// lists is recoloured by each pass. The last pass that reaches a link, in the order
        /// written, decides its colour.
        /// </summary>
        public static void DecorateDiagram(Diagram doc) {
            List<DiagramNode> routerNodes = new List<DiagramNode>();
            List<DiagramNode> switchNodes = new List<DiagramNode>();

            List<DiagramNode> hubNodes = new List<DiagramNode>();

            List<DiagramNode> cdeNodes = new List<DiagramNode>();

            // ZBottom sends each link behind the nodes. Each list holds a node once, found from
            // either end of any link, so nodes without links are never collected.
            foreach (DiagramLink link in doc.Links) {
                link.ZBottom();

                // Nodes tagged HUB are gathered in routerNodes and nodes tagged ROUTER in
                // hubNodes. The colour passes work by list, so HUB nodes get the blue ramp and
                // ROUTER nodes the black ramp.
                if ((link.Destination.Tag?.ToString() ?? "") == "HUB" && !routerNodes.Contains(link.Destination)) {
                    routerNodes.Add(link.Destination);
                }
                if ((link.Origin.Tag?.ToString() ?? "") == "HUB" && !routerNodes.Contains(link.Origin)) {
                    routerNodes.Add(link.Origin);
                }

                if ((link.Destination.Tag?.ToString() ?? "") == "SWITCH" && !switchNodes.Contains(link.Destination)) {
                    switchNodes.Add(link.Destination);
                }
                if ((link.Origin.Tag?.ToString() ?? "") == "SWITCH" && !switchNodes.Contains(link.Origin)) {
                    switchNodes.Add(link.Origin);
                }

                if ((link.Destination.Tag?.ToString() ?? "") == "ROUTER" && !hubNodes.Contains(link.Destination)) {
                    hubNodes.Add(link.Destination);
                }
                if ((link.Origin.Tag?.ToString() ?? "") == "ROUTER" && !hubNodes.Contains(link.Origin)) {
                    hubNodes.Add(link.Origin);
                }

                if ((link.Origin.Tag?.ToString() ?? "") == "CDE" && !hubNodes.Contains(link.Origin)) {
                    cdeNodes.Add(link.Origin);
                }
            }

            int total_nodes = routerNodes.Count + switchNodes.Count + hubNodes.Count;

            ReadOnlyCollection<Color> standardColorCoding = KellyColorWheel.KellysMaxContrastSet;
            int hueCounter = 0;
            int switchCounter = 0;
            int routerCounter = 0;

            // switchCounter is still 0 at this point, so every CDE link gets cdeDeviceColor
            // unchanged.
            foreach (var node in cdeNodes) {
                Color cdeColor = GetColorGradient(cdeDeviceColor, switchCounter);
                foreach (var link in node.GetAllLinks()) {
                    link.Brush = new SolidBrush(cdeColor);
                    link.Pen = new Pen(cdeColor);
                }
            }



            // Each node in routerNodes gives all its links a lighter blue: counts 0, 1 and 2 give
            // (0,0,255), (10,10,255) and (20,20,255). The counter wraps to 0 after 20, so 21
            // shades repeat.
            foreach (DiagramNode node in routerNodes) {
                Color hue_color = GetColorGradient(Color.FromArgb(0, 0, 255), switchCounter);
                foreach (DiagramLink link in node.GetAllLinks()) {
                    link.Brush = new SolidBrush(hue_color);
                    link.Pen = new Pen(hue_color);
                }

                hueCounter++;
                switchCounter++;

                if (switchCounter > 20) {
                    switchCounter = 0;
                }
            }

            // Switch links get a black ramp and a 2-unit pen. routerCounter runs 0 to 15 and then
            // wraps, giving 16 grays up to (150,150,150). It carries on into the next pass instead
            // of restarting.
            foreach (DiagramNode node in switchNodes) {
                Color switch_color = GetColorGradient(Color.Black, routerCounter);
                foreach (DiagramLink link in node.GetAllLinks()) {
                    link.Brush = new SolidBrush(switch_color);
                    link.Pen = new Pen(switch_color);
                    link.Pen.Width = 2f;
                }
                hueCounter++;
                routerCounter++;

                if (routerCounter > 15) {
                    routerCounter = 0;
                }
            }

            foreach (DiagramNode node in hubNodes) {
                Color router_color = GetColorGradient(Color.Black, routerCounter);
                foreach (DiagramLink link in node.GetAllLinks()) {
                    link.Brush = new SolidBrush(router_color);
                    link.Pen = new Pen(router_color);
                    link.Pen.Width = 2f;
                }
                hueCounter++;
                routerCounter++;

                if (routerCounter > 15) {
                    routerCounter = 0;
                }
            }

            // Runs after the Build step has given major devices their white fill, so a CDE switch
            // or router ends up with cdeDeviceColor.
            foreach (var node in cdeShapeNodes)
                node.Brush = new SolidBrush(cdeDeviceColor);
        }

        /// <summary>
        /// Compares every ordered pair of distinct nodes, hubs included, costing n squared
        /// Intersects calls. The break leaves only the inner loop, and the result is true once any
        /// pair overlaps.
        /// </summary>
        public static bool HasOverlappingBoxes(Diagram doc) {
            bool overlapsFound = false;
            foreach (DiagramNode aNode in doc.Nodes) {
                foreach (DiagramNode bNode in doc.Nodes) {
                    if (bNode != aNode && bNode.Intersects(aNode)) {
                        overlapsFound = true;
                        break;
                    }
                }
            }
            return overlapsFound;
        }

        /// <summary>
        /// Starts with a node distance of 150.
        /// </summary>
        public static Diagram GenerateFullDiagram(Customization.ReportTheme theme, AssessmentData data, List<Survey.Model.Survey> surveys) {
            return GenerateFullDiagram(theme, data, 150, surveys);
        }

        /// <summary>
        /// Builds, decorates and lays out the full map. While any two nodes overlap after layout,
        /// it tries again with a node distance 10 larger: 150, then 160, then 170. Each retry is a
        /// full rebuild, so the records' shapeNode values and fullDiagramElementsCreate reflect the
        /// last, accepted build.
        /// </summary>
        public static Diagram GenerateFullDiagram(Customization.ReportTheme theme, AssessmentData data, float nodeDistance, List<Survey.Model.Survey> surveys) {
            // The CDE survey is read only while no CDE node has been collected, taking the first
            // survey with the cardholder data environment title. Each topic answered YES has its
            // first tag used as a computer id and mapped to a scan record id, and ids of -1 are
            // dropped. Topics whose response or tags cannot be read are skipped by the empty
            // catches.
            if (cdeShapeNodes.Count < 1) {
                Survey.Model.Survey cde = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
                foreach (var cat in cde.Categories)
                    foreach (var top in cat.Topics) {
                        try {
                            if (top.Response.ToUpper() == "YES") {
                                string computerId = top.Tags[0];
                                cdeComputerIds.Add(computerId);
                                try {
                                    int id = data.GetScanRecordIdForComputerId(computerId);
                                    if (id != -1) {
                                        cdeScanRecordIds.Add(id);
                                    }
                                } catch {
                                }
                            }
                        } catch {
                        }
                    }
            }

            // Maps uppercase, dash-separated MAC addresses to a hostname and a semicolon-separated
            // IP list. The Build step looks up learned MACs in it.
            Dictionary<String, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

            /* create doc and add nodes */
            Diagram doc = new Diagram();
            // A 5000 by 5000 canvas gives the layout room, and ResizeToFitItems trims it at the
            // end.
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new SolidBrush(Color.White);

            // Icons are shrunk to fit 100 by 50 before nodes are created, because nodes take the
            // current static image. hubImage is not resized here, so full-map hubs take whatever
            // size hubImage currently has; the other two Generate methods shrink it.
            int imageWidth = 100;
            int imageHeight = 50;
            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));


            BuildNetworkDiagram(doc, data, macAddressMap);
            // Decoration runs before layout, since colours depend only on tags and links, not on
            // positions.
            DecorateDiagram(doc);

            /* run layout engine */
            var engine = new SpringLayout();
            engine.EnableClusters = true;
            engine.MinimizeCrossings = true;
            engine.RepulsionFactor = 7;
            engine.IterationCount = 1000;
            engine.Margins = new SizeF(0, 0);
            engine.NodeDistance = nodeDistance;
            engine.Arrange(doc);

            // The retried diagram replaces doc, and the overlapping attempt is dropped.
            if (HasOverlappingBoxes(doc)) {
                doc = GenerateFullDiagram(theme, data, nodeDistance + 10, surveys);
            }

            /* resize to content */
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// Creates a node at the origin for layout to move later, then labels it and picks its icon
        /// from the scan record. Storing it in sr.shapeNode is how the Build methods know the
        /// record is already in the diagram.
        /// </summary>
        public static ShapeNode CreateShapeNode(Factory factory, ScanRecord sr) {
            ShapeNode node = factory.CreateShapeNode(0, 0, 50, 25);
            if (sr.Ip == sr.Hostname)
                node.Text = sr.Ip;
            else {
                node.Text = sr.Hostname.ToUpper();
                if (sr.Ip == "10.0.6.47")
                    Console.WriteLine("");
                if (node.Text.Contains(".")) {
                    node.Text = Utility.GetStringBefore(node.Text, ".");
                }
                if (sr.Ip != sr.Hostname && sr.Ip != "")
                    if (node.Text == "")
                        node.Text = sr.Ip;
                    else
                        node.Text = node.Text + Environment.NewLine + sr.Ip;
            }

            // Icon and tag follow a fixed precedence: switch, then router, then Windows computer,
            // then printer. A Windows computer is SERVER when osBestValue contains server in any
            // case, and WORKSTATION otherwise. A record matching none keeps no image and no tag,
            // so DecorateDiagram colours none of its links by tag.
            if (sr.isSwitch) {
                node.Image = switchImage;
                node.Tag = "SWITCH";
            } else if (sr.isRouter) {
                node.Image = routerImage;
                node.Tag = "ROUTER";
            } else if (sr.WindowsComputer != null) {
                if (sr.WindowsComputer.osBestValue.ToLower().Contains("server")) {
                    node.Image = serverImage;
                    node.Tag = "SERVER";
                } else {
                    node.Image = workstationImage;
                    node.Tag = "WORKSTATION";
                }
            } else if (sr.Printer != null) {
                node.Image = printerImage;
                node.Tag = "PRINTER";
            }

            // Nodes for CDE scan records are collected for DecorateDiagram. The CDE ids must
            // already be loaded, which GenerateFullDiagram does before building.
            if (cdeScanRecordIds.Contains(sr.id)) {
                cdeShapeNodes.Add(node);
            }

            node.TextColor = Color.Black;
            node.ShadowBrush = new SolidBrush(Color.Transparent);
            node.ImageAlign = ImageAlign.TopCenter;
            node.TextPadding = new Thickness(0, 10, 0, 0);

            sr.shapeNode = node;
            return node;
        }

        /// <summary>
        /// Clears the placed marker on every record. Each Build method calls this first, because
        /// the records are shared and shapeNode may still point into the previous diagram.
        /// </summary>
        public static void ResetScanRecordAdded(List<ScanRecord> list) {
            foreach (ScanRecord scanRecord in list) {
                scanRecord.shapeNode = null;
            }
        }



        /// <summary>
        /// Builds the full map in two passes over the switches. The first links each switch port to
        /// the devices whose MACs the switch learned on it, through a hub node when there are
        /// several. The second links pairs of switches that see each other's port MAC on ports
        /// whose type is not 6. Created nodes and hubs are counted in fullDiagramElementsCreate.
        /// </summary>
        public static void BuildNetworkDiagram(Diagram doc, AssessmentData data, Dictionary<String, MacAddressMap> macAddressMap) {
            if (data.scanRecords.Count < 1)
                data.LoadAllScanRecords();


            // The counter restarts at 0 on each build, so a retry in GenerateFullDiagram does not
            // add to the previous total.
            data.fullDiagramElementsCreate = 0;

            ResetScanRecordAdded(data.scanRecords);

            List<NetworkDevice> layer3Devices = AssessmentData.GetSwitchesAndRouters(data.scanRecords);
            // When the helper finds no switch or router, the star-shaped fallback is drawn instead
            // and this method stops.
            if (layer3Devices.Count < 1) {
                BuildNetworkDiagramNoLayer23Devices(doc, data, macAddressMap);
                return;
            }

            Factory factory = doc.Factory;


            // First pass. Each switch gets a white node, or reuses the one created when an earlier
            // switch found it as a neighbour, and is then walked port by port.
            foreach (ScanRecord sr in data.scanRecords) {
                if (sr.isSwitch) {
                    ShapeNode sn = null;
                    if (sr.shapeNode != null)
                        sn = sr.shapeNode;
                    else {
                        sn = CreateShapeNode(factory, sr);
                        sn.Brush = new SolidBrush(majorDeviceColor);
                        data.fullDiagramElementsCreate++;
                    }

                    // MibPortToIndex maps a port to an interface index, and MibIndexToType maps
                    // that index to its type code. Ports whose type is not 6, 161 or 53 are
                    // skipped. When the type cannot be looked up, the error is logged and the port
                    // is still processed.
                    foreach (KeyValuePair<string, string> pair in sr.MibPortToIndex) {
                        string key = pair.Key; // port
                        String value = pair.Value; // index


                        // only draw connections for ports that connect to other devices. 6=ethernetCsmacd
                        try {
                            String type = sr.MibIndexToType[value];
                            if (type != "6" && type != "161" && type != "53")
                                continue;
                        } catch (Exception exception) {
                            ReportLogger.Log("Error getting mib type: " + exception.ToString());
                        }


                        try {
                            List<ScanRecord> connectSr = new List<ScanRecord>();
                            List<String> hostNames = new List<string>();

                            // A learned MAC belongs to this port when its MibMacToPort value
                            // equals the port key. It is put into the key form of macAddressMap,
                            // so aa:bb:cc:dd:ee:ff becomes AA-BB-CC-DD-EE-FF.
                            foreach (KeyValuePair<string, string> macCheck in sr.MibMacToPort) {
                                if (macCheck.Value == key) {
                                    string mac = macCheck.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(mac)) {
                                        string hostname = macAddressMap[mac].hostname;
                                        string ips = macAddressMap[mac].ip;

                                        // Entries with no IP are ignored, and this continue moves
                                        // on to the next learned MAC.
                                        if (ips == "") {
                                            continue;
                                        }
                                        string first_ip = "";
                                        // The IPs are tried in order, and the first one that
                                        // matches a scan record decides the device. The break ends
                                        // the IP loop even when that host was already counted for
                                        // this port.
                                        foreach (string ip in ips.Split(';')) {
                                            if (!ip.Contains(":") && first_ip == "")
                                                first_ip = ip;

                                            ScanRecord sysInfo = GetScanRecordByIp(data.scanRecords, ip);
                                            if (sysInfo != null) {
                                                // hostNames keeps one neighbour per hostname per
                                                // port, so several MACs of one host on the same port
                                                // give a single link. A neighbour without a node is
                                                // created and counted, and routers and switches get
                                                // the white fill.
                                                if (!(hostNames.Contains(hostname))) {
                                                    if (sysInfo.shapeNode is null) {
                                                        CreateShapeNode(factory, sysInfo);
                                                        if (sysInfo.isRouter || sysInfo.isSwitch)
                                                            sysInfo.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                                        data.fullDiagramElementsCreate++;
                                                    }
                                                    hostNames.Add(hostname);
                                                    connectSr.Add(sysInfo);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (connectSr.Count == 0) {
                                continue; // no connected systems were found for this port
                            }

                            // Two or more neighbours on one port are joined through a HUB-tagged
                            // node sized to the hub icon, linked to the switch and counted as an
                            // element. A single neighbour is linked straight to the switch. Links
                            // have no arrowhead and no shadow.
                            ShapeNode hubShape = null;
                            if (connectSr.Count > 1) {
                                // Create "hub" for multiple connections
                                hubShape = factory.CreateShapeNode(0, 0, hubImage.Width, hubImage.Height, Shapes.Rectangle);
                                hubShape.Image = hubImage;

                                hubShape.ImageAlign = ImageAlign.Center;
                                hubShape.ResizeToFitImage();
                                hubShape.TextColor = Color.Black;
                                hubShape.Transparent = true;
                                hubShape.Tag = "HUB";
                                DiagramLink destination = factory.CreateDiagramLink(hubShape, sn);
                                destination.HeadShape = null;
                                destination.ShadowBrush = new SolidBrush(Color.Transparent);

                                data.fullDiagramElementsCreate++;
                            }


                            foreach (ScanRecord s in connectSr) {

                                ShapeNode gs = s.shapeNode;
                                DiagramLink diagramLink = null;
                                if (hubShape is null)
                                    diagramLink = factory.CreateDiagramLink(gs, sn);
                                else
                                    diagramLink = factory.CreateDiagramLink(gs, hubShape);

                                diagramLink.HeadShape = null;

                                diagramLink.ShadowBrush = new SolidBrush(Color.Transparent);
                            }

                        } catch (Exception e) {
                            ReportLogger.Log("Error building diagram: " + e.ToString());
                        }
                    }
                }
            }

            // connect the switch ports to each other
            for (int i = 0; i < data.scanRecords.Count; i++) {
                var sr = data.scanRecords[i];
                if (sr.isSwitch == false)
                    continue;

                foreach (KeyValuePair<string, string> pair1 in sr.MibIndexToPortMac) {
                    String index = pair1.Key;
                    String mac = pair1.Value;

                    try {
                        string type = sr.MibIndexToType[index];
                        if (type == "6")
                            continue;

                        // Only later switches are searched. When switch j has learned switch i's
                        // port MAC on a port whose type is not 6, one link is drawn and the break
                        // moves on to the next switch j.
                        for (int j = i + 1; j < data.scanRecords.Count; j++) // only check switches that havn't been looked at yet, because connections are double ended
                        {
                            var switchRecord = data.scanRecords[j];
                            if (switchRecord.isSwitch == false)
                                continue;
                            foreach (KeyValuePair<string, string> pair2 in switchRecord.MibMacToPort) {
                                String mac2 = pair2.Key;
                                String type2 = pair2.Value;

                                try {
                                    if (mac != mac2)
                                        continue;

                                    // The port from MibMacToPort is turned into an index and then
                                    // a type. A missing entry throws and is logged, and the MAC
                                    // loop goes on.
                                    string port = switchRecord.MibPortToIndex[type2];
                                    string type3 = switchRecord.MibIndexToType[port];
                                    if (type3 == "6")
                                        continue;

                                    if (switchRecord.shapeNode == null) {
                                        CreateShapeNode(factory, switchRecord);
                                        if (switchRecord.isRouter || switchRecord.isSwitch)
                                            switchRecord.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }

                                    DiagramLink d = factory.CreateDiagramLink(sr.shapeNode, switchRecord.shapeNode);
                                    d.HeadShape = null;

                                    d.ShadowBrush = new SolidBrush(Color.Transparent);

                                    break;

                                } catch (Exception e) {
                                    ReportLogger.Log("Error building diagram: " + e.ToString());
                                }
                            }
                        }

                    } catch (Exception e) {
                        ReportLogger.Log("Error building diagram: " + e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the major-devices map with the same SpringLayout settings as the full map, but
        /// with the layout's default node distance and no overlap retry. DecorateDiagram is not
        /// called, so links keep their default pens.
        /// </summary>
        public static Diagram GenerateMajorDevicesDiagram(AssessmentData data) {
            /* create doc and add nodes */
            Diagram doc = new Diagram();
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new SolidBrush(Color.White);

            int imageWidth = 100;
            int imageHeight = 50;
            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            // Unlike the full map, hubImage is shrunk here too. Because the icons are static, this
            // also sets the hub size used by any later full map.
            hubImage = resizeImage(hubImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));


            BuildMajorDevicesDiagram(doc, data);
            var engine = new SpringLayout();
            engine.EnableClusters = true;
            engine.MinimizeCrossings = true;
            engine.RepulsionFactor = 7;
            engine.IterationCount = 1000;
            engine.Margins = new SizeF(0, 0);
            engine.Arrange(doc);
            /* resize to content */
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// Follows the same two passes as BuildNetworkDiagram, with narrower rules. Only ports of
        /// type 6 are followed, and only neighbours that are routers or switches become nodes. Hubs
        /// are small untagged 15 by 15 nodes, nothing is counted, and errors are dropped silently.
        /// </summary>
        public static void BuildMajorDevicesDiagram(Diagram doc, AssessmentData data) {
            Dictionary<String, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

            ResetScanRecordAdded(data.scanRecords);

            Factory factory = doc.Factory;


            foreach (ScanRecord sr in data.scanRecords) {
                if (sr.isSwitch) {
                    ShapeNode sn = null;
                    if (sr.shapeNode != null)
                        sn = sr.shapeNode;
                    else {
                        sn = CreateShapeNode(factory, sr);
                        sn.Brush = new SolidBrush(majorDeviceColor);
                    }

                    foreach (KeyValuePair<string, string> pair in sr.MibPortToIndex) {
                        string key = pair.Key; // port
                        String value = pair.Value; // index


                        // only draw connections for ports that connect to other devices. 6=ethernetCsmacd (only ethernet ports)
                        try {
                            String type = sr.MibIndexToType[value];
                            // Only type 6 ports pass here, but a port whose type cannot be looked
                            // up still gets through by way of the empty catch.
                            if (type != "6")
                                continue;
                        } catch { }


                        try {
                            List<ScanRecord> connectSr = new List<ScanRecord>();
                            List<String> hostNames = new List<string>();

                            foreach (KeyValuePair<string, string> macCheck in sr.MibMacToPort) {
                                if (macCheck.Value == key) {
                                    string mac = macCheck.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(mac)) {
                                        string hostname = macAddressMap[mac].hostname;
                                        string ips = macAddressMap[mac].ip;

                                        if (ips == "") {
                                            continue;
                                        }
                                        string first_ip = "";
                                        foreach (string ip in ips.Split(';')) {
                                            if (!ip.Contains(":") && first_ip == "")
                                                first_ip = ip;

                                            ScanRecord sysInfo = GetScanRecordByIp(data.scanRecords, ip);
                                            if (sysInfo != null) {

                                                // The break sits inside this test, so a device that
                                                // is neither router nor switch is passed over and
                                                // the next IP of the same MAC is tried.
                                                if (sysInfo.isRouter || sysInfo.isSwitch) {
                                                    if (!(hostNames.Contains(hostname))) {
                                                        if (sysInfo.shapeNode is null) {
                                                            CreateShapeNode(factory, sysInfo);
                                                            if (sysInfo.isSwitch || sysInfo.isRouter)
                                                                sysInfo.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                                        }
                                                        hostNames.Add(hostname);
                                                        connectSr.Add(sysInfo);
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (connectSr.Count == 0) {
                                continue; // no connected systems were found for this port
                            }

                            ShapeNode hubShape = null;
                            if (connectSr.Count > 1) {
                                // Create "hub" for multiple connections
                                hubShape = factory.CreateShapeNode(0, 0, 15, 15, Shapes.Rectangle);
                                hubShape.Image = hubImage;

                                hubShape.ImageAlign = ImageAlign.Center;
                                hubShape.TextColor = Color.Black;
                                hubShape.Transparent = true;
                                DiagramLink destination = factory.CreateDiagramLink(hubShape, sn);
                                destination.HeadShape = null;
                                destination.ShadowBrush = new SolidBrush(Color.Transparent);
                            }


                            foreach (ScanRecord s in connectSr) {

                                ShapeNode gs = s.shapeNode;
                                DiagramLink diagramLink = null;
                                if (hubShape is null)
                                    diagramLink = factory.CreateDiagramLink(gs, sn);
                                else
                                    diagramLink = factory.CreateDiagramLink(gs, hubShape);

                                diagramLink.HeadShape = null;

                                diagramLink.ShadowBrush = new SolidBrush(Color.Transparent);
                            }

                        } catch { }
                    }
                }
            }

            // connect the switch ports to each other
            for (int i = 0; i < data.scanRecords.Count; i++) {
                var sr = data.scanRecords[i];
                if (sr.isSwitch == false)
                    continue;

                foreach (KeyValuePair<string, string> pair1 in sr.MibIndexToPortMac) {
                    String index = pair1.Key;
                    String mac = pair1.Value;
                    try {
                        string type = sr.MibIndexToType[index];
                        if (type == "6")
                            continue;

                        for (int j = i + 1; j < data.scanRecords.Count; j++) // only check switches that havn't been looked at yet, because connections are double ended
                        {
                            var switchRecord = data.scanRecords[j];
                            if (switchRecord.isSwitch == false)
                                continue;
                            foreach (KeyValuePair<string, string> pair2 in switchRecord.MibMacToPort) {
                                String mac2 = pair2.Key;
                                String type2 = pair2.Value;

                                try {
                                    if (mac != mac2)
                                        continue;

                                    string port = switchRecord.MibPortToIndex[type2];
                                    string type3 = switchRecord.MibIndexToType[port];
                                    if (type3 == "6")
                                        continue;

                                    if (switchRecord.shapeNode == null) {
                                        CreateShapeNode(factory, switchRecord);
                                        if (switchRecord.isRouter || switchRecord.isSwitch)
                                            switchRecord.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }

                                    DiagramLink d = factory.CreateDiagramLink(sr.shapeNode, switchRecord.shapeNode);
                                    d.HeadShape = null;

                                    d.ShadowBrush = new SolidBrush(Color.Transparent);

                                    break;

                                } catch { }
                            }
                        }

                    } catch { }
                }
            }
        }

        /// <summary>
        /// Lays out the map for one device with the same settings as the major-devices map.
        /// </summary>
        public static Diagram GenerateDeviceDiagram(AssessmentData data, NetworkDevice nd) {
            /* create doc and add nodes */
            Diagram doc = new Diagram();
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new SolidBrush(Color.White);

            int imageWidth = 100;
            int imageHeight = 50;
            serverImage = resizeImage(serverImage, new Size(imageWidth, imageHeight));
            switchImage = resizeImage(switchImage, new Size(imageWidth, imageHeight));
            hubImage = resizeImage(hubImage, new Size(imageWidth, imageHeight));
            routerImage = resizeImage(routerImage, new Size(imageWidth, imageHeight));
            printerImage = resizeImage(printerImage, new Size(imageWidth, imageHeight));
            workstationImage = resizeImage(workstationImage, new Size(imageWidth, imageHeight));
            BuildDeviceDiagram(doc, data, nd);
            var engine = new SpringLayout();
            engine.EnableClusters = true;
            engine.MinimizeCrossings = true;
            engine.RepulsionFactor = 7;
            engine.IterationCount = 1000;
            engine.Margins = new SizeF(0, 0);
            engine.Arrange(doc);
            /* resize to content */
            doc.ResizeToFitItems(2);
            return doc;
        }

        /// <summary>
        /// Walks only nd's own ports, so its neighbours gather around it, then runs the
        /// switch-to-switch pass over all switches. The map therefore also shows every inter-switch
        /// link. nd's node is yellow, and neighbours and directly linked switches that are routers
        /// or switches are white.
        /// </summary>
        public static void BuildDeviceDiagram(Diagram doc, AssessmentData data, NetworkDevice nd) {
            Dictionary<String, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

            ResetScanRecordAdded(data.scanRecords);

            Factory factory = doc.Factory;
            // A device that is not a switch gets no node here, and its map holds only what the
            // switch pass adds.
            if (nd.scanRecord.isSwitch) {
                ShapeNode sn = null;
                if (nd.scanRecord.shapeNode != null)
                    sn = nd.scanRecord.shapeNode;
                else
                    sn = CreateShapeNode(factory, nd.scanRecord);

                // Yellow marks the device this page is about.
                sn.Brush = new SolidBrush(Color.Yellow);

                foreach (KeyValuePair<string, string> pair in nd.scanRecord.MibPortToIndex) {
                    string key = pair.Key; // port
                    String value = pair.Value; // index

                    // only draw connections for ports that connect to other devices. 6=ethernetCsmacd (only ethernet ports)
                    try {
                        String type = nd.scanRecord.MibIndexToType[value];
                        if (type != "6")
                            continue;
                    } catch { }

                    try {
                        List<ScanRecord> connectSr = new List<ScanRecord>();
                        List<String> hostNames = new List<string>();

                        foreach (KeyValuePair<string, string> macCheck in nd.scanRecord.MibMacToPort) {
                            if (macCheck.Value == key) {
                                string mac = macCheck.Key.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac)) {
                                    string hostname = macAddressMap[mac].hostname;
                                    string ips = macAddressMap[mac].ip;

                                    if (ips == "") {
                                        continue;
                                    }
                                    string first_ip = "";
                                    foreach (string ip in ips.Split(';')) {
                                        if (!ip.Contains(":") && first_ip == "")
                                            first_ip = ip;

                                        ScanRecord sysInfo = GetScanRecordByIp(data.scanRecords, ip);
                                        if (sysInfo != null) {
                                            if (!(hostNames.Contains(hostname))) {
                                                // Unlike the other Build methods, the white fill is
                                                // applied to routers and switches even when their
                                                // node already existed.
                                                if (sysInfo.shapeNode is null)
                                                    CreateShapeNode(factory, sysInfo);
                                                if (sysInfo.isSwitch || sysInfo.isRouter)
                                                    sysInfo.shapeNode.Brush = new SolidBrush(majorDeviceColor);

                                                hostNames.Add(hostname);
                                                connectSr.Add(sysInfo);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (connectSr.Count == 0) {
                            continue; // no connected systems were found for this port
                        }

                        ShapeNode hubShape = null;
                        if (connectSr.Count > 1) {
                            // Create "hub" for multiple connections
                            hubShape = factory.CreateShapeNode(0, 0, 15, 15, Shapes.Rectangle);
                            hubShape.Image = hubImage;

                            hubShape.ImageAlign = ImageAlign.Center;
                            hubShape.TextColor = Color.Black;
                            hubShape.Transparent = true;
                            DiagramLink destination = factory.CreateDiagramLink(hubShape, sn);
                            destination.HeadShape = null;
                            destination.ShadowBrush = new SolidBrush(Color.Transparent);
                        }


                        foreach (ScanRecord s in connectSr) {

                            ShapeNode gs = s.shapeNode;
                            DiagramLink diagramLink = null;
                            if (hubShape is null)
                                diagramLink = factory.CreateDiagramLink(gs, sn);
                            else
                                diagramLink = factory.CreateDiagramLink(gs, hubShape);

                            diagramLink.HeadShape = null;
                            diagramLink.ShadowBrush = new SolidBrush(Color.Transparent);
                        }

                    } catch { }
                }

            }

            // connect the switch ports
            for (int i = 0; i < data.scanRecords.Count; i++) {
                var sr = data.scanRecords[i];
                if (sr.isSwitch == false)
                    continue;

                foreach (KeyValuePair<string, string> pair1 in sr.MibIndexToPortMac) {
                    String index = pair1.Key;
                    String mac = pair1.Value;

                    try {
                        string type = sr.MibIndexToType[index];
                        if (type == "6")
                            continue;

                        for (int j = i + 1; j < data.scanRecords.Count; j++) // only check switches that havn't been looked at yet, because connections are double ended
                        {
                            var switchRecord = data.scanRecords[j];
                            if (switchRecord.isSwitch == false)
                                continue;

                            foreach (KeyValuePair<string, string> pair2 in switchRecord.MibMacToPort) {
                                String mac2 = pair2.Key;
                                String type2 = pair2.Value;

                                try {
                                    if (mac != mac2)
                                        continue;

                                    string port = switchRecord.MibPortToIndex[type2];
                                    string type3 = switchRecord.MibIndexToType[port];
                                    if (type3 == "6")
                                        continue;

                                    if (sr.shapeNode == null)
                                        CreateShapeNode(factory, sr);

                                    if (switchRecord.shapeNode == null)
                                        CreateShapeNode(factory, switchRecord);

                                    // A switch linked directly to nd gets the white fill. Other
                                    // switches added by this pass keep the fill CreateShapeNode
                                    // left them.
                                    if (nd.scanRecord.shapeNode == sr.shapeNode) {
                                        if (switchRecord.isRouter || switchRecord.isSwitch)
                                            switchRecord.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }

                                    if (nd.scanRecord.shapeNode == switchRecord.shapeNode) {
                                        if (sr.isRouter || sr.isSwitch)
                                            sr.shapeNode.Brush = new SolidBrush(majorDeviceColor);
                                    }

                                    DiagramLink d = factory.CreateDiagramLink(sr.shapeNode, switchRecord.shapeNode);
                                    d.HeadShape = null;
                                    d.ShadowBrush = new SolidBrush(Color.Transparent);

                                    break;

                                } catch { }
                            }
                        }

                    } catch { }
                }
            }
        }

        public static void AddAppendix(AssessmentData data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc) {
            ScanRecordComparerByIp scanRecordComparer = new ScanRecordComparerByIp();

            // Sorted by IP, though the code below only tests membership in this list.
            nonConnectedDevices.Sort(scanRecordComparer);

            // skip lives on the shared records, so it is reset before being set again.
            foreach (ScanRecord sysInfo in data.scanRecords)
                sysInfo.skip = false;

            foreach (NetworkDevice nd in networkDevices) {
                for (int i = 1; i < nd.ipList.Count; i++) {
                    foreach (ScanRecord sysInfo in data.scanRecords) {
                        if (nd.ipList[i] == sysInfo.Ip) {
                            sysInfo.skip = true;
                            break;
                        }
                    }
                }
            }

            // map1 keys are uppercase hostnames that are non-empty and differ from the record's
            // IP. The first record for each name supplies scanRecord and the first IP.
            SortedDictionary<String, NetworkDevice> map1 = new SortedDictionary<String, NetworkDevice>();
            foreach (ScanRecord sysInfo in data.scanRecords) {
                if (sysInfo.skip) {
                    continue;
                }
                String hostName = sysInfo.Hostname.ToUpper();
                if (hostName == "" || hostName == sysInfo.Ip || map1.ContainsKey(hostName)) {
                    continue;
                }
                NetworkDevice nd = new NetworkDevice();

                nd.scanRecord = sysInfo;
                nd.ipList.Add(sysInfo.Ip);

                map1.Add(hostName, nd);
            }

            Dictionary<String, NetworkDevice> map2 = new Dictionary<String, NetworkDevice>();
            foreach (ScanRecord sysInfo in data.scanRecords) {
                if (sysInfo.skip) {
                    continue;
                }
                String hostName = sysInfo.Hostname.ToUpper();
                if (map1.ContainsKey(hostName)) {
                    if (!map1[hostName].ipList.Contains(sysInfo.Ip))
                        map1[hostName].ipList.Add(sysInfo.Ip);
                    continue;
                }

                NetworkDevice nd = new NetworkDevice();

                nd.scanRecord = sysInfo;
                nd.ipList.Add(sysInfo.Ip);

                if (hostName == "")
                    hostName = sysInfo.Ip;

                if (map2.ContainsKey(hostName)) {
                    int counter = 2;
                    string tmpHn = hostName + " #" + counter;
                    while (map2.ContainsKey(tmpHn)) {
                        counter++;
                        tmpHn = hostName + " #" + counter;
                    }
                    hostName = tmpHn;
                }

                map2.Add(hostName, nd);
            }

            // An entry whose key equals a network device's IP takes that device's complete IP
            // list, replacing the one built above.
            foreach (NetworkDevice nd in networkDevices) {
                if (map1.ContainsKey(nd.scanRecord.Ip))
                    map1[nd.scanRecord.Ip].ipList = nd.ipList;
                else if (map2.ContainsKey(nd.scanRecord.Ip))
                    map2[nd.scanRecord.Ip].ipList = nd.ipList;
            }


            // hadConnection turns true once any IP of the entry is absent from
            // nonConnectedDevices, meaning that address had a node in the full map. An entry whose
            // IPs were all unconnected stays false.
            foreach (KeyValuePair<String, NetworkDevice> pair in map1) {
                NetworkDevice nd = pair.Value;
                bool hadConnection = false;
                foreach (String ip in nd.ipList) {
                    bool found = false;
                    foreach (ScanRecord sysInfo in nonConnectedDevices) {
                        if (sysInfo.Ip == ip) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        hadConnection = true;
                        break;
                    }
                }
                nd.hadConnection = hadConnection;
            }

            foreach (KeyValuePair<String, NetworkDevice> pair in map2) {
                NetworkDevice nd = pair.Value;
                bool hadConnection = false;
                foreach (String ip in nd.ipList) {
                    bool found = false;
                    foreach (ScanRecord sysInfo in nonConnectedDevices) {
                        if (sysInfo.Ip == ip) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        hadConnection = true;
                        break;
                    }
                }
                nd.hadConnection = hadConnection;
            }

            List<NetworkDevice> list2 = new List<NetworkDevice>();
            foreach (KeyValuePair<String, NetworkDevice> pair in map2)
                list2.Add(pair.Value);

            NetworkDeviceComparerByIp networkDeviceComparer = new NetworkDeviceComparerByIp();
            list2.Sort(networkDeviceComparer);

            // Widths 15, 35 and 50 are given to the header cells and to every data row alike.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            /* set the widths */
            int[] columnWidths = new int[] { 15, 35, 50 };
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "Hostname"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S30", "IP Address(es)"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S31", "Device Type"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);

            Row row = new Row();
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false);

            foreach (NetworkDevice nd in list2) {
                string allIps = String.Join(", ", nd.ipList.ToArray());
                // map2 entries have no usable hostname, so their rows show the joined IP list in
                // the Hostname column as well. The device type comes from GetGlobalSystemType with
                // the record and that same IP string.
                string hostName = allIps;
                string systemType = data.GetGlobalSystemType(nd.scanRecord, allIps);

                Cell c1 = OfficeWordAPIUtil.CreateCell(hostName, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                Cell c2 = OfficeWordAPIUtil.CreateCell(allIps, HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                Cell c3 = OfficeWordAPIUtil.CreateCell(systemType, HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                Row row1 = new Row();
                row1.Add(c1);
                row1.Add(c2);
                row1.Add(c3);

                ReportModernUtil.AddRowToTableReportModernization(table, row1, 2, OfficeWordAPIUtil.ReportModernizationTableType);

                // Grays the row text for devices with no connection, as the section description
                // tells the reader.
                if (!nd.hadConnection)
                    OfficeWordAPIUtil.ColorRowText(row1, "disabled");
            }

            // map1 rows follow in hostname order, with the uppercase name in the first column.
            foreach (KeyValuePair<String, NetworkDevice> pair in map1) {
                NetworkDevice nd = pair.Value;

                string allIps = String.Join(", ", nd.ipList.ToArray());
                string hostName = pair.Key;
                string systemType = data.GetGlobalSystemType(nd.scanRecord, allIps);

                Cell c1 = OfficeWordAPIUtil.CreateCell(hostName, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                Cell c2 = OfficeWordAPIUtil.CreateCell(allIps, HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                Cell c3 = OfficeWordAPIUtil.CreateCell(systemType, HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                Row row1 = new Row();
                row1.Add(c1);
                row1.Add(c2);
                row1.Add(c3);

                ReportModernUtil.AddRowToTableReportModernization(table, row1, 2, OfficeWordAPIUtil.ReportModernizationTableType);

                if (!nd.hadConnection)
                    OfficeWordAPIUtil.ColorRowText(row1, "disabled");
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Cuts the bitmap into a grid of 2 rows by 3 columns. It returns the six pieces as
        /// Section-1 to Section-6, top row left to right and then bottom row, plus the original
        /// under Full, which is now overlaid with grid lines and large section numbers.
        /// </summary>
        public static Dictionary<string, Bitmap> SubDivideImage(Bitmap orgBitmap) {

            Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

            // halfWidth is a third of the width. A 3001 by 2001 bitmap gives width 1000 and height
            // 1000. The right column and bottom row take the remainder, so the last piece is 1001
            // by 1001.
            double halfHeight = orgBitmap.Height / (2.0);
            double halfWidth = orgBitmap.Width / (3.0);

            int height = (int)halfHeight;
            int width = (int)halfWidth;

            int widthThreeFourth = width * 2;

            // One translucent gray brush (alpha 170) draws both the 5-pixel grid lines and the
            // 300-point numbers.
            var brush = new System.Drawing.SolidBrush(Color.FromArgb(170, 170, 170, 170));
            int textSize = 300;
            float penSize = 5;
            System.Drawing.Pen linesPen = new System.Drawing.Pen(brush, penSize);

            Rectangle[] rectangles =
            {
                new Rectangle(
                    0,
                    0,
                    width,
                    height),
                new Rectangle(
                    width,
                    0,
                    width,
                    height),
                new Rectangle(
                    widthThreeFourth,
                    0,
                    orgBitmap.Width - widthThreeFourth,
                    height),

                new Rectangle(
                    0,
                    height,
                    width,
                    orgBitmap.Height - height),
                new Rectangle(
                    width,
                    height,
                    width,
                    orgBitmap.Height - height),
                new Rectangle(
                    widthThreeFourth,
                    height,
                    orgBitmap.Width - widthThreeFourth,
                    orgBitmap.Height - height)
            };

            // The pieces are cloned before anything is drawn, so they stay clean and only the Full
            // image gets the overlay. Clone keeps the source pixel format.
            Bitmap[] bitmapBuilder = new Bitmap[6];
            PixelFormat format = orgBitmap.PixelFormat;
            for (int i = 0; i < bitmapBuilder.Length; i++)
                bitmapBuilder[i] = orgBitmap.Clone(rectangles[i], format);

            // One horizontal line at the row split and two vertical lines at the column splits,
            // matching the rectangles.
            System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(orgBitmap);
            graphic.DrawLine(linesPen, 0, height, orgBitmap.Width, height);
            graphic.DrawLine(linesPen, width, 0, width, orgBitmap.Height);
            graphic.DrawLine(linesPen, widthThreeFourth, 0, widthThreeFourth, orgBitmap.Height);

            // Each number is centred in its rectangle, in the same order as the Section keys added
            // below.
            int countRecs = 1;
            foreach (Rectangle rec in rectangles)
                graphic.DrawString("" + countRecs++, new System.Drawing.Font("Calibri", textSize), brush, rec, centerStringFormat);

            bitmaps.Add("Full", orgBitmap);
            countRecs = 1;
            foreach (Bitmap bmp in bitmapBuilder)
                bitmaps.Add("Section-" + countRecs++, bmp);

            return bitmaps;
        }

        /// <summary>
        /// Renders the diagram again, places the numbered overview under the current heading, then
        /// gives each piece its own page. Each page has a Sub1 to Sub6 bookmark, a 2.i heading and
        /// a bordered picture.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, Diagram diagram, double pageWidth, double pageHeight) {
            Bitmap bitmap = diagram.CreateImage();
            Dictionary<string, Bitmap> bitmaps = SubDivideImage(bitmap);

            AddBmpToDoc(bitmaps["Full"], doc, pageWidth, pageHeight);
            int i = 1;
            // The Full entry is skipped, and i counts only sections, following the Section-1 to
            // Section-6 order in which they were added.
            foreach (KeyValuePair<string, Bitmap> entry in bitmaps) {
                if (entry.Key == "Full")
                    continue;

                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("Sub" + i, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "\t2." + i + " - " + IL8NHelper._getstring(category, "S7", "Map Section") + " " + (i++), "Heading 2");
                AddBmpToDoc(entry.Value, doc, pageWidth, pageHeight, true);
            }
        }

        /// <summary>
        /// Linear search returning the first record whose IP string matches exactly, or null. The
        /// Build methods treat null as an address that no scan record has.
        /// </summary>
        public static ScanRecord GetScanRecordByIp(List<ScanRecord> scanRecords, String ip) {
            ScanRecord found = null;
            foreach (ScanRecord sysInfo in scanRecords) {
                if (sysInfo.Ip == ip) {
                    found = sysInfo;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Star fallback: one HUB-tagged hub linked to a new node for every scan record, so every
        /// record counts as connected. fullDiagramElementsCreate becomes the record count plus 1.
        /// For example, 8 records give 9, below the threshold of 10, so no sections are cut.
        /// </summary>
        public static void BuildNetworkDiagramNoLayer23Devices(Diagram doc, AssessmentData data, Dictionary<String, MacAddressMap> macAddressMap) {
            if (data.scanRecords.Count < 1)
                data.LoadAllScanRecords();

            data.fullDiagramElementsCreate = 0;

            ResetScanRecordAdded(data.scanRecords);

            Factory factory = doc.Factory;

            ShapeNode hubShape = factory.CreateShapeNode(0, 0, hubImage.Width, hubImage.Height, Shapes.Rectangle);
            hubShape.Image = hubImage;
            hubShape.ImageAlign = ImageAlign.Center;
            hubShape.ResizeToFitImage();
            hubShape.TextColor = Color.Black;
            hubShape.Transparent = true;
            hubShape.Tag = "HUB";
            data.fullDiagramElementsCreate++;

            foreach (ScanRecord s in data.scanRecords) {
                ShapeNode destinationShapeNode = CreateShapeNode(factory, s);
                DiagramLink diagramLink = factory.CreateDiagramLink(hubShape, destinationShapeNode);
                diagramLink.HeadShape = null;
                diagramLink.ShadowBrush = new SolidBrush(Color.Transparent);
                data.fullDiagramElementsCreate++;
            }

        }

        /// <summary>
        /// Chooses the intro text by whether any switch or router was found, then adds four empty
        /// paragraphs and the two SNMP tables from NetworkLayer23DetailedReport2.
        /// </summary>
        public static void AppendixII(WordDocument doc, AssessmentData data, List<NetworkDevice> networkDevices) {
            if (networkDevices.Count < 1) {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "Limited Layer 2 Information."), HorizontalAlignmentType.Left, true);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S33", "No switches or routers were accessible via SNMP. Layer 2 detection requires at least one Layer 2 device (i.e., a switching router or a managed switch). Please verify that the SNMP Read Community is valid for the device. The SNMP community string can be checked using any MIB browser. The tables below show systems that were able to be accessed via SNMP and those that were not able to be accessed. Not all computers need to be accessible via SNMP, but all primary network devices should be to get the best complete picture."), HorizontalAlignmentType.Left);
            } else {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "The following information shows additional detail for the scan. It indicates which devices were accessible via SNMP. If additional managed network devices appear in the Not Accessible via SNMP section, you may wish to enable SNMP and ensure you have the proper read community string."), HorizontalAlignmentType.Left);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 4);

            NetworkLayer23DetailedReport2.AddDiscoveredWithSnmpTable(doc, data);
            NetworkLayer23DetailedReport2.AddDiscoveredWithoutTable(doc, data);
        }

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
    }
}
