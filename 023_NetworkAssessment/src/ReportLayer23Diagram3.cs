/*
 * Builds a Layer 2/3 network map report from a NetworkAssessmentModel. MindFusion diagrams are
 * built from the switches' port and MAC tables, arranged with a spring layout and rendered to
 * bitmaps, which then go into a landscape Word document, a JPEG or a zip of .vdx pages.
 * GenerateAssessmentDiagramDocument drives the report: a table of contents with bookmark links,
 * the full map, its six-section split, a map of switches and routers, one map per switch and an
 * appendix table of scanned addresses. Every builder first clears each ScanRecord.shapeNode, and
 * CreateShapeNode stores new nodes back on the scan records, so those back references describe
 * only the most recently built diagram. The device icons and _reportStyle are static fields shared
 * by all calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Ionic.Zip;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace NetworkAssessment {
    public class ReportLayer23Diagram3 {

        /// <summary>
        /// Threshold on data.fullDiagramElementsCreate. At 10 or more, the report adds the six map
        /// sections and their 2.x contents entries; below it, section 2 shows a notice instead. The
        /// value also appears in both notice texts.
        /// </summary>
        private static int subDividedSectionElements = 10;
        /// <summary>
        /// Icons are read from the resources when the type loads. GenerateFullDiagram,
        /// GenerateMajorDevicesDiagram and GenerateDeviceDiagram replace them with copies scaled to
        /// fit 100 by 50, and node images are taken from these fields.
        /// </summary>
        static Image routerImage = Properties.Resources.sd_router;
        static Image switchImage = Properties.Resources.sd_switch;
        static Image hubImage = Properties.Resources.sd_hub;
        static Image serverImage = Properties.Resources.sd_server;
        static Image workstationImage = Properties.Resources.sd_workstation;
        static Image printerImage = Properties.Resources.sd_printer;

        /// <summary>
        /// Renders the Word report into memory and returns its bytes.
        /// GenerateAssessmentDiagramDocument catches its own exceptions and saves only as its last
        /// step, so a failure before saving returns an empty array instead of throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data) {
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            GenerateAssessmentDiagramDocument(reportStyle, s, data);
            return s.ToArray();
        }

        /// <summary>
        /// Writes a zip of diagram pages to outStream, using workingDirectory as scratch space for
        /// page{i}.vdx files and tmpzip.zip, both deleted afterward. Only the full network map is
        /// exported, as page0.vdx.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdzip(IReportStyle reportStyle, System.IO.Stream outStream, NetworkAssessmentModel data, String workingDirectory) {
            _reportStyle = reportStyle;
            var diagramList = new List<Diagram>();

            var mainDiagram = GenerateFullDiagram(data);
            diagramList.Add(mainDiagram);

            string tempFileName = workingDirectory + "\\tmpzip.zip";
            var fileList = new List<string>();
            var zipFile = new ZipFile();
            for (int i = 0; i < diagramList.Count; ++i) {
                var tempFile = workingDirectory + "\\page" + i.ToString() + ".vdx";
                var diagram = diagramList[i];
                VisioExporter exporter = new VisioExporter();
                exporter.CreateVisioGroups = true;
                exporter.ExportInvisibleItems = true;
                exporter.Export(diagram, tempFile);
                // Each page is stored at the archive root under its own file name.
                zipFile.AddFile(tempFile, "/");
                fileList.Add(tempFile);
            }

            // The zip is saved before the .vdx files are deleted, because DotNetZip reads the
            // added files from disk when Save runs.
            zipFile.Save(tempFileName);

            // delete temp vdx files
            foreach (var file in fileList) {
                File.Delete(file);
            }

            // add the zip to the result memory
            var tempBytes = File.ReadAllBytes(tempFileName);
            outStream.Write(tempBytes, 0, tempBytes.Length);

            // delete temp zip file
            File.Delete(tempFileName);
        }


        /// <summary>
        /// Walks the list returned by ImageCodecInfo.GetImageDecoders and returns the first codec
        /// whose FormatID equals the format's Guid. It returns null when none matches.
        /// </summary>
        public static ImageCodecInfo GetEncoder(ImageFormat format) {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs) {
                if (codec.FormatID == format.Guid) {
                    return codec;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes to fname the JPEG that GenerateAssessmentDiagramJpegBytes renders on a 10002 by
        /// 10002 pixel canvas. If rendering fails, the bytes are null and File.WriteAllBytes
        /// throws.
        /// </summary>
        public static void GenerateAssessmentDiagramJpegFile(NetworkAssessmentModel data, float width, float height, string fname) {
            Byte[] lm = GenerateAssessmentDiagramJpegBytes(data, 10002f, 10002f);
            File.WriteAllBytes(fname, lm);
        }

        /// <summary>
        /// Renders the full diagram and letterboxes it, keeping its aspect ratio, into a white JPEG
        /// of width by height pixels. Any exception along the way yields null.
        /// </summary>
        public static Byte[] GenerateAssessmentDiagramJpegBytes(NetworkAssessmentModel data, float width, float height) {
            try {
                Diagram diagram = GenerateFullDiagram(data);
                Bitmap b = diagram.CreateImage();

                // Uniform scale that fits the rendered bitmap inside the canvas. For a 2000 by
                // 1000 render on a 10002 by 10002 canvas, min(5.001, 10.002) = 5.001, which gives
                // a 10002 by 5001 image.
                float scaleToFit = Math.Min(width / b.Width, height / b.Height);

                var bitmapFull = new Bitmap((int)width, (int)height);
                System.Drawing.Graphics graphicsFull = System.Drawing.Graphics.FromImage(bitmapFull);
                int resizeWidth = (int)(b.Width * scaleToFit);
                int resizeHeight = (int)(b.Height * scaleToFit);
                graphicsFull.FillRectangle(Brushes.White, graphicsFull.VisibleClipBounds);
                // Centers the scaled image on the canvas. In the example above, the left offset is
                // 0 and the top offset is (10002 - 5001) / 2 = 2500.
                graphicsFull.DrawImage(b, new Rectangle(((int)width - resizeWidth) / 2, ((int)height - resizeHeight) / 2, resizeWidth, resizeHeight));
                MemoryStream s = new MemoryStream();
                bitmapFull.Save(s, ImageFormat.Jpeg);
                return s.ToArray();
            } catch { }
      return null;
        }

        public static void GenerateAssessmentDocumentFile(string fileName, IReportStyle reportStyle, NetworkAssessmentModel data) {
            // FileMode.Create truncates any existing file, and the using block closes the stream
            // even when generation ends early.
            using (FileStream outFile = new FileStream(fileName, FileMode.Create)) {
                GenerateAssessmentDiagramDocument(reportStyle, outFile, data);
            }
        }

        /// <summary>
        /// Shared formatting values. centerStringFormat centers text both ways; it is used for the
        /// IP rows of diagram table nodes and for the section numbers drawn by SubDivideImage.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static System.Drawing.StringFormat centerStringFormat = new System.Drawing.StringFormat{LineAlignment = System.Drawing.StringAlignment.Center, Alignment = System.Drawing.StringAlignment.Center};
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb((int)218, (int)238, (int)243);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb((int)217, (int)217, (int)217);
        public static System.Drawing.Color linkColorNormal = System.Drawing.Color.FromArgb(55, 55, 55);
        public static System.Drawing.Color linkColorTrunk = System.Drawing.Color.FromArgb(33, 0, 0);
        public static System.Drawing.Color linkColorCombo = System.Drawing.Color.FromArgb(0, 0, 11);

      /// <summary>
      /// Surrounds the description with empty paragraphs so it stands apart from the heading above
      /// and the content below.
      /// </summary>
      public static void AddSectionDescription(string text, WordDocument body) {
        OfficeApiUtil.AddEmptyParagraph(body);
        OfficeApiUtil.AddParagraph(body, text, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
        OfficeApiUtil.AddEmptyParagraph(body);
      }


        /// <summary>
        /// Builds the whole Word report into outStream as five numbered sections, each marked by a
        /// bookmark that the table of contents links to. The thread culture is set to data.Culture,
        /// or to en-US when that is empty, and restored at the end; an unknown culture name is
        /// ignored and the current culture is kept. Exceptions during building go to the console
        /// and nothing is saved, so outStream can stay empty.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, System.IO.Stream outStream, NetworkAssessmentModel data) {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try {
                if (String.IsNullOrEmpty(data.Culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
            } catch {

            }

            // These settings are made on the caller's style object, so the report is laid out
            // landscape with header padding 179.
            _reportStyle = reportStyle;
            _reportStyle = reportStyle;
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;
            try {
                var document = new WordDocument();
                var pageMargins = OfficeWordAPIUtil.Margins;

                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                document.Body.Section = section;

                // Document styles are registered through ReportLayer23Detailed.CreateStyles before
                // any content is added.
                ReportLayer23Detailed.CreateStyles(document);

                _reportStyle.SetHeadersAndFooters(document, "Layer 2/3 Network Diagram", "NETWORK ASSESSMENT");
                _reportStyle.ReportName = new List<string> { "Network Assessment", "Layer 2/3 Network Diagram" };

                _reportStyle.AddCoverTable(document);

                OfficeApiUtil.AddPageBreak(document);

                // networkDevices is iterated twice below, once for the contents and once for
                // section 4. Both loops keep only switches, in the same order, so each Device{n}
                // link finds its bookmark.
                var nonAdDevices = data.GetNonAdDevices();
                var networkDevices = data.GetNetworkDevices(nonAdDevices, true);
                // The full map is built before the contents are written because building it sets
                // data.fullDiagramElementsCreate, which decides whether the 2.1 to 2.6 entries are
                // listed.
                var fullDiagram = GenerateFullDiagram(data);

                // table of contents
                OfficeApiUtil.AddParagraph(document, "Table of Contents", "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(document, 1);
                OfficeApiUtil.AddHyperlinkToBookmark("FullDiagram", "Complete Network Map", "1 - ", document);
                OfficeApiUtil.AddHyperlinkToBookmark("SubDiagram", "Complete Network Map (Sub-divided)", "2 - ", document);
                // Six entries match the six sections that SubDivideImage produces. The same
                // threshold test gates AddSubDividedDiagrams below, so every listed link has a
                // matching bookmark.
                if (data.fullDiagramElementsCreate >= subDividedSectionElements)
                    for (int i = 1; i < 7; i++) // Table of contents for sub-sections
                        OfficeApiUtil.AddHyperlinkToBookmark("Sub" + i.ToString(), "Map Section " + i.ToString(), "\t2." + i.ToString() + " - ", document);
                OfficeApiUtil.AddHyperlinkToBookmark("MajorDiagram", "Major Devices", "3 - ", document);
                OfficeApiUtil.AddHyperlinkToBookmark("SwitchConnections", "Switch Connections", "4 - ", document);
                {
                    // The counter advances only for switches, so the n-th switch gets Device{n}
                    // here and in section 4.
                    int i = 1;
                    foreach (var networkDevice in networkDevices) {
                        if (!networkDevice.scanRecord.isSwitch) continue; // skip anything but switches.
                        OfficeApiUtil.AddHyperlinkToBookmark("Device" + i.ToString(), ReportLayer23Detailed.GetDeviceIpAndName(networkDevice), "\t4." + i.ToString() + " - ", document);
                        i++;
                    }
                }
                OfficeApiUtil.AddHyperlinkToBookmark("Appendix", "Appendix I - All Devices and IP Addresses", "5 - ", document);

                // Target box for every diagram picture. AddBmpToDoc scales each image to the
                // largest size that fits in it.
                double pageWidthLandscape = 850;
                double pageHeightLandscape = 450;
                List<ScanRecord> nonConnectedDevices;
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("FullDiagram", document);
                    OfficeApiUtil.AddParagraph(document, "1 - Complete Network Map", "Heading11", _defaultFontName);
                    AddDiagramToDoc(fullDiagram, document, pageWidthLandscape, pageHeightLandscape);
                    // Collected right after the full map and before section 3, because
                    // GenerateMajorDevicesDiagram and GenerateDeviceDiagram clear and reassign
                    // every shapeNode. The appendix treats a scan record with no shapeNode at this
                    // point as having no connection.
                    nonConnectedDevices = new List<ScanRecord>();
                    foreach (var sr in data.ScanRecords)
                        if (sr.shapeNode == null) nonConnectedDevices.Add(sr);
                }
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("SubDiagram", document);
                    OfficeApiUtil.AddParagraph(document, "2 - Complete Network Map (Sub-divided)", "Heading11", _defaultFontName);
                    AddSectionDescription("A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than " + subDividedSectionElements.ToString() + " elements).", document);
                    // Below the threshold, the sub-divided map is replaced by a notice, and the
                    // contents list no 2.x entries to point at it.
                    if (data.fullDiagramElementsCreate >= subDividedSectionElements) AddSubDividedDiagrams(document, fullDiagram, pageWidthLandscape, pageHeightLandscape);
                    else {
                        OfficeApiUtil.AddEmptyParagraph(document);
                        OfficeApiUtil.AddParagraph(document, "Sub-divided map not generated. Less than " + subDividedSectionElements.ToString() + " connected devices were found.", HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
                    }
                }
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("MajorDiagram", document);
                    OfficeApiUtil.AddParagraph(document, "3 - Major Devices", "Heading11", _defaultFontName);
                    // The variable is reused for the major-devices map; the full map is no longer
                    // needed once sections 1 and 2 are written.
                    fullDiagram = GenerateMajorDevicesDiagram(data);
                    AddDiagramToDoc(fullDiagram, document, pageWidthLandscape, pageHeightLandscape);
                }


                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("SwitchConnections", document);
                    OfficeApiUtil.AddParagraph(document, "4 - Switch Connections", "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(document);

                    int i = 1;
                    foreach (var networkDevice in networkDevices) {
                        if (!networkDevice.scanRecord.isSwitch) continue; // skip anything but switches.
                        // The first switch follows the section heading directly; each later switch
                        // starts on a new page.
                        if (i != 1) OfficeApiUtil.AddPageBreak(document);
                        OfficeApiUtil.AddBookmark("Device" + i.ToString(), document);
                        OfficeApiUtil.AddParagraph(document, "4." + i.ToString() + " - " + ReportLayer23Detailed.GetDeviceIpAndName(networkDevice), "Heading11", _defaultFontName);
                        fullDiagram = GenerateDeviceDiagram(data, networkDevice);
                        AddDiagramToDoc(fullDiagram, document, pageWidthLandscape, pageHeightLandscape);
                        i++;
                    }
                }
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("Appendix", document);
                    OfficeApiUtil.AddParagraph(document, "5 - Appendix I - All Devices and IP Addresses", "Heading11", _defaultFontName);
                    AddSectionDescription("Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests).", document);
                    // AddAppendix sorts nonConnectedDevices in place.
                    AddAppendix(data, networkDevices, nonConnectedDevices, document);
                }

                // Saving is the final step, so an exception anywhere above skips it entirely.
                document.Save(outStream);
            } catch (Exception e) {
                Console.WriteLine(e);
            }

            // Exceptions above are caught, so this restore of the caller's culture runs whether or
            // not building succeeded.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Renders the diagram's current layout to a bitmap and adds it to the document as a
        /// centered picture fitted to the page box.
        /// </summary>
        public static void AddDiagramToDoc(Diagram diagram, WordDocument doc, double pageWidth, double pageHeight) {
            var bmp = diagram.CreateImage();
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight);
        }

        /// <summary>
        /// Same as the five-argument overload, without a border.
        /// </summary>
        public static void AddBmpToDoc(System.Drawing.Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight) {
            AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false);
        }
        /// <summary>
        /// Embeds the bitmap as a PNG picture in its own centered paragraph, sized to the largest
        /// box that keeps its aspect ratio within pageWidth by pageHeight. withBorder puts a
        /// single-line border on the run.
        /// </summary>
        public static void AddBmpToDoc(System.Drawing.Bitmap bmp, WordDocument doc, double pageWidth, double pageHeight, bool withBorder) {
            double scaleHorizontal = 0;
            double scaleVertical = 0;
            double scaleAll = 0;
            int max = 0;
            max = bmp.Width;
            scaleAll = (double)max / pageWidth;
            scaleHorizontal = (double)bmp.Width / pageWidth;
            scaleVertical = (double)(bmp.Height) / pageHeight;
            MemoryStream s = new MemoryStream();
            bmp.Save(s, ImageFormat.Png);

            int scaledWidth = Convert.ToInt32(Math.Round(bmp.Width / scaleAll, 0));
            int scaledHeight = Convert.ToInt32(Math.Round(bmp.Height / scaleAll, 0));

            // The larger of the two ratios sets the scale, so the picture meets the box on one
            // side and can also be enlarged. A 1700 by 450 bitmap in an 850 by 450 box gives
            // ratios 2 and 1, scale 2, and 850 by 225. A 425 by 225 bitmap gives 0.5 and 0.5,
            // scale 0.5, and 850 by 450. A zero-size bitmap gives NaN, which Convert.ToInt32
            // rejects.
            double scale = Math.Max(scaleHorizontal, scaleVertical);
            scaledWidth = Convert.ToInt32(Math.Round(bmp.Width / scale, 0));
            scaledHeight = Convert.ToInt32(Math.Round(bmp.Height / scale, 0));

            var drawingObject = Graphics.GetPicture(s.ToArray(), scaledWidth, scaledHeight);
            Run run = new Run();
            run.Add(drawingObject);

            if (withBorder) run.Border = new Independentsoft.Office.Word.Border(StandardBorderStyle.SingleLine);

            Paragraph paragraph = new Paragraph();
            paragraph.Add(run);
            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Returns a new bitmap scaled by the smaller of the two ratios, so the image fits inside
        /// size with its aspect ratio kept, drawn with high-quality bicubic interpolation. The
        /// source image is not disposed.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size) {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            // Example: a 200 by 80 icon fitted into 100 by 50 gives ratios 0.5 and 0.625, so 0.5
            // is used and the result is 100 by 40. Fitting that result again gives ratios 1 and
            // 1.25 and the same 100 by 40, so in this example repeated calls keep the icon's size.
            if (nPercentH < nPercentW) nPercent = nPercentH;
            else nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((Image)b)) {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return (Image)b;
        }

        /// <summary>
        /// Returns the smallest rectangle enclosing the bounds of every node. For an empty list the
        /// float sentinels remain, and the result sits at float.MaxValue with negative width and
        /// height.
        /// </summary>
        private static RectangleF GetOuterBounds(List<ShapeNode> nodes) {
            float minX, minY, maxX, maxY;
            minX = minY = float.MaxValue;
            maxX = maxY = float.MinValue;

            foreach (ShapeNode node in nodes) {
                if (node.Bounds.X < minX) {
                    minX = node.Bounds.X;
                }

                if (node.Bounds.Y < minY) {
                    minY = node.Bounds.Y;
                }

                if (node.Bounds.X + node.Bounds.Width > maxX) {
                    maxX = node.Bounds.X + node.Bounds.Width;
                }

                if (node.Bounds.Y + node.Bounds.Height > maxY) {
                    maxY = node.Bounds.Y + node.Bounds.Height;
                }
            }
            var rect = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            return rect;
        }

        /// <summary>
        /// Builds the full network map on a fresh 5000 by 5000 white diagram. The icons are
        /// resized, nodes and links come from BuildNetworkDiagram, a spring layout positions them,
        /// and the diagram is then shrunk to fit its items.
        /// </summary>
        public static Diagram GenerateFullDiagram(NetworkAssessmentModel data) {
            var macAddressMap = data.GetMacAddressMapping();

            var doc = new Diagram();
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);


            int width = 100;
            int width2 = 50;
            serverImage = resizeImage(serverImage, new Size(width, width2));
            switchImage = resizeImage(switchImage, new Size(width, width2));
            hubImage = resizeImage(hubImage, new Size(width, width2));
            routerImage = resizeImage(routerImage, new Size(width, width2));
            printerImage = resizeImage(printerImage, new Size(width, width2));
            workstationImage = resizeImage(workstationImage, new Size(width, width2));


            BuildNetworkDiagram(doc, data, macAddressMap);

            // Every builder creates its nodes at (0, 0), so this layout is what actually places
            // them. It runs 1000 iterations with clustering and crossing minimization, and
            // RepulsionFactor 7 pushes nodes apart.
            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;
            layout.RepulsionFactor = 7;
            layout.IterationCount = 1000;
            layout.Margins = new SizeF(0, 0);
            layout.Arrange(doc);

            // Shrinks the 5000 by 5000 bounds to the arranged items plus a 2-unit margin, so
            // CreateImage renders only the occupied area.
            doc.ResizeToFitItems(2f);
            return doc;
        }

        /// <summary>
        /// Removes from doc the node of each scan record in items that has neither incoming nor
        /// outgoing links. Every value must already have a shapeNode; a null one throws
        /// NullReferenceException.
        /// </summary>
        public static void RemoveNodesWithoutLinks(Diagram doc, Dictionary<string, ScanRecord> items) {
            foreach (var keyValue in items) {
                var ipAddr = keyValue.Key;
                var sr = keyValue.Value;
                if (sr.shapeNode.IncomingLinks.Count == 0 && sr.shapeNode.OutgoingLinks.Count == 0)
                    doc.Nodes.Remove(sr.shapeNode);
            }
        }

        /// <summary>
        /// Creates a 50 by 25 shape node for the scan record, labels it, picks its icon and stores
        /// it in sr.shapeNode. Later passes test that field to reuse the node instead of creating a
        /// second one.
        /// </summary>
        public static ShapeNode CreateShapeNode(Factory factory, ScanRecord sr) {
            var newNode = factory.CreateShapeNode(0, 0, 50, 25);
            // When the hostname is just the IP, the label is the IP alone. Otherwise the label is
            // the upper-cased hostname passed through Utility.GetStringBefore with ".", followed
            // by the IP on a second line when the IP is not empty. If that hostname text comes out
            // empty, the IP is used alone.
            if (sr.Ip == sr.Hostname) {
                newNode.Text = sr.Ip;
            } else {
                newNode.Text = sr.Hostname.ToUpper();
                newNode.Text = Utility.GetStringBefore(newNode.Text, ".");
                if (sr.Ip != sr.Hostname && sr.Ip != "") {
                    if (newNode.Text == "")
                        newNode.Text = sr.Ip;
                    else
                        newNode.Text = newNode.Text + Environment.NewLine + sr.Ip;
                }
            }

            // Icon priority is switch, then router, then Windows computer, then printer; any other
            // device gets no image. A Windows computer gets the server icon when osBestValue
            // contains "server" in any letter case, and the workstation icon otherwise.
            if (sr.isSwitch) newNode.Image = switchImage;
            else if (sr.isRouter) newNode.Image = routerImage;
            else if (sr.WindowsComputer != null) {
                if (sr.WindowsComputer.osBestValue.ToLower().Contains("server")) newNode.Image = serverImage;
                else newNode.Image = workstationImage;
            } else if (sr.Printer != null) newNode.Image = printerImage;
            newNode.TextColor = Color.Black;
            newNode.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
            newNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
            newNode.TextPadding = new Thickness(0, 10, 0, 0);

            sr.shapeNode = newNode;
            return newNode;
        }

        /// <summary>
        /// Clears every scan record's shapeNode so a new diagram never links to nodes left over
        /// from a previously built one. Each builder calls this first.
        /// </summary>
        public static void ResetScanRecordAdded(List<ScanRecord> list) {
            foreach (var sr in list) {
                sr.shapeNode = null;
            }
        }

        /// <summary>
        /// Fills doc with one node per distinct GetKeyFromScanRecord key, then links devices to
        /// switch ports. For each switch port of type "6" or "161", the MACs learned on that port
        /// are resolved through macAddressMap and data.GetScanRecordByIp to existing nodes. A port
        /// reaching one device links it straight to the switch; a port reaching several puts a
        /// small hub node in between. data.fullDiagramElementsCreate ends as the node count plus
        /// one per hub node.
        /// </summary>
        public static void BuildNetworkDiagram(Diagram doc, NetworkAssessmentModel data, Dictionary<string, MacAddressMap> macAddressMap) {
            data.fullDiagramElementsCreate = 0;
            ResetScanRecordAdded(data.ScanRecords);

            var factory = doc.Factory;
            var allNodes = new SortedDictionary<string, DiagramNodeInfo>();
            // SortedDictionary keeps the nodes in key order, and UpsertNode keeps only the first
            // scan record per key, so records that share a key collapse into one node.
            foreach (var sr in data.ScanRecords) UpsertNode(factory, sr, allNodes);

            data.fullDiagramElementsCreate = allNodes.Count;
            foreach (var kvp in allNodes) {
                var dni = kvp.Value;
                var sr = dni.scanRecord;

                if (sr.isSwitch) {
                    var switchNode = dni.node as ShapeNode;
                    foreach (var item in sr.MibPortToIndex) {
                        var portId = item.Key;
                        var portIndex = item.Value;

                        string portType = "";
                        try {
                            // A port index with no type entry throws here. The type then stays
                            // empty, fails the check below, and the port is skipped.
                            portType = sr.MibIndexToType[portIndex];
                        } catch {
                        }

                        if (portType != "6" && portType != "161") continue;

                        // The try covers the whole port. An exception stops work on this port
                        // only, any links already created for it stay in the diagram, and the loop
                        // moves on to the next port.
                        try {
                            var attached = new List<DiagramNodeInfo>();

                            // MibMacToPort maps each learned MAC to a port id; only entries on the
                            // current port are examined.
                            foreach (var kvp2 in sr.MibMacToPort) {
                                if (kvp2.Value == portId) {
                                    // Upper-cases the MAC and turns colons into dashes before the
                                    // map lookup, so "aa:bb:cc:00:11:22" is looked up as
                                    // "AA-BB-CC-00-11-22".
                                    var mac = kvp2.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(mac)) {
                                        var hostname = macAddressMap[mac].hostname;
                                        var ipRaw = macAddressMap[mac].ip;

                                        if (ipRaw == "") {
                                            // A mapping with no IP cannot be resolved to a scan
                                            // record, so that MAC is skipped.
                                            continue;
                                        }

                                        var ip = "";
                                        // ipRaw can hold several addresses separated by ";". They
                                        // are tried in order, and the first one that resolves to a
                                        // scan record decides the device before the loop breaks.
                                        foreach (var ipSplitted in ipRaw.Split(';')) {
                                            if (!ipSplitted.Contains(":") && ip == "")
                                                ip = ipSplitted;
                                            ScanRecord smr = data.GetScanRecordByIp(ipSplitted);
                                            if (smr != null) {
                                                string key = GetKeyFromScanRecord(smr);
                                                // Only scan records whose key already has a node are
                                                // attached; this pass never creates device nodes.
                                                if (allNodes.ContainsKey(key)) {
                                                    DiagramNodeInfo dni2 = allNodes[key];
                                                    if (!attached.Contains(dni2)) {
                                                        // A device's ipList is cleared the first time it is
                                                        // attached on a port, so its table rows list only
                                                        // the addresses gathered on the most recently
                                                        // processed port that reached it.
                                                        dni2.ipList.Clear();
                                                        attached.Add(dni2);
                                                    }

                                                    dni2.AddIp(smr.Ip, portId, portType);
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // No device resolved on this port, so nothing is drawn for it.
                            if (attached.Count == 0) {
                                continue;
                            }

                            ShapeNode litterNode = null;
                            // Example: a port reaching three devices creates one 15 by 15 hub node
                            // linked to the switch, plus three links from the devices to the hub,
                            // and raises fullDiagramElementsCreate by one.
                            if (attached.Count > 1) {
                                litterNode = factory.CreateShapeNode(0, 0, 15, 15, Shapes.Rectangle);
                                litterNode.Image = hubImage;
                                litterNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                                litterNode.TextColor = Color.Black;
                                litterNode.Transparent = true;
                                var link2 = factory.CreateDiagramLink(litterNode, switchNode);
                                link2.HeadShape = null;
                                link2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                                data.fullDiagramElementsCreate++;
                            }

                            foreach (var d in attached) {
                                DiagramLink link = null;
                                // Switches and routers are ShapeNodes and get a single link. Every
                                // other device is a TableNode that gets one row, and one link, per
                                // collected IP.
                                if (d.node is ShapeNode) {
                                    var sNode = d.node as ShapeNode;

                                    if (litterNode == null) link = factory.CreateDiagramLink(sNode, switchNode);
                                    else link = factory.CreateDiagramLink(sNode, litterNode);

                                    link.HeadShape = null;
                                    link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                                } else {
                                    var tNode = d.node as TableNode;

                                    if (tNode.Caption.ToUpper().Contains("HV03"))
                                        Console.WriteLine("HERE");

                                    // The table is resized to one row per IP, and each row gets
                                    // its own link anchored at that row index. The bounds grow by
                                    // 10 units per row, so two IPs set heights of 31 and then 41.
                                    tNode.RedimTable(1, d.ipList.Count);
                                    var count = 0;
                                    foreach (var ipa in d.ipList) {
                                        tNode[0, count].Text = ipa;
                                        tNode[0, count].TextFormat = centerStringFormat;
                                        tNode.SetBounds(new RectangleF(0, 0, 50, 31 + count * 10), true, true);
                                        if (litterNode == null) link = factory.CreateDiagramLink(switchNode, tNode, count);
                                        else link = factory.CreateDiagramLink(litterNode, tNode, count);
                                        link.HeadShape = null;
                                        link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);

                                        count++;
                                    }
                                }
                            }
                        } catch {
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fill for switch and router nodes in the major-device and per-switch maps; its value is
        /// plain white.
        /// </summary>
        static Color majorDeviceColor                   = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Same pipeline as GenerateFullDiagram, but the content comes from
        /// BuildMajorDevicesDiagram, so only switches, routers and their links appear.
        /// </summary>
        public static Diagram GenerateMajorDevicesDiagram(NetworkAssessmentModel data) {
            var doc = new Diagram();
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);


            int width = 100;
            int width2 = 50;
            serverImage = resizeImage(serverImage, new Size(width, width2));
            switchImage = resizeImage(switchImage, new Size(width, width2));
            hubImage = resizeImage(hubImage, new Size(width, width2));
            routerImage = resizeImage(routerImage, new Size(width, width2));
            printerImage = resizeImage(printerImage, new Size(width, width2));
            workstationImage = resizeImage(workstationImage, new Size(width, width2));


            BuildMajorDevicesDiagram(doc, data);

            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;
            layout.RepulsionFactor = 7;
            layout.IterationCount = 1000;
            layout.Margins = new SizeF(0, 0);
            layout.Arrange(doc);
            doc.ResizeToFitItems(2f);
            return doc;
        }

        /// <summary>
        /// Works in two passes. First, every switch gets a node and, for each type "6" port, links
        /// to the switches and routers whose MACs were learned there, through a hub node when there
        /// are several. Second, pairs of switches are linked where a MAC one switch reports for its
        /// own non-type "6" port appears on a non-type "6" port in the other switch's MibMacToPort.
        /// </summary>
        public static void BuildMajorDevicesDiagram(Diagram doc, NetworkAssessmentModel data) {
            var macAddressMap = data.GetMacAddressMapping();

            ResetScanRecordAdded(data.ScanRecords);

            var factory = doc.Factory;
            foreach (var sr in data.ScanRecords) {
                if (sr.isSwitch) {
                    var switchNode = sr.shapeNode;
                    if (switchNode == null) {
                        switchNode = CreateShapeNode(factory, sr);
                        switchNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                    }


                    foreach (var item in sr.MibPortToIndex) {
                        var portId = item.Key;
                        var portIndex = item.Value;
                        try {
                            // Unlike the full map, a port with no type entry is not skipped: the
                            // exception is swallowed and the port is processed like a type "6"
                            // port.
                            var portType = sr.MibIndexToType[portIndex];
                            if (portType != "6") continue;
                        } catch {
                        }

                        try {
                            var attached = new List<ScanRecord>();
                            var attachedIps = new List<string>();

                            foreach (var kvp in sr.MibMacToPort) {
                                if (kvp.Value == portId) {
                                    var mac = kvp.Key.ToUpper().Replace(":", "-");
                                    if (macAddressMap.ContainsKey(mac)) {
                                        var hostname = macAddressMap[mac].hostname;
                                        var ipRaw = macAddressMap[mac].ip;

                                        if (ipRaw == "") {
                                            continue;
                                        }


                                        var ip = "";
                                        foreach (var ipSplitted in ipRaw.Split(';')) {
                                            if (!ipSplitted.Contains(":") && ip == "")
                                                ip = ipSplitted;
                                            ScanRecord smr = data.GetScanRecordByIp(ipSplitted);
                                            if (smr != null) {
                                                // only add IF the device is a switch or router
                                                if (!(smr.isRouter || smr.isSwitch)) continue;
                                                // lets see if the ScanRecord has already been picked up.
                                                // otherwise lets create a new node in the diagram
                                                if (!attachedIps.Contains(hostname)) {
                                                    // The node is created only once per scan record
                                                    // across all ports, because CreateShapeNode stores
                                                    // it in smr.shapeNode.
                                                    if (smr.shapeNode == null) {
                                                        CreateShapeNode(factory, smr);
                                                        if (smr.isSwitch || smr.isRouter) smr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                                    }

                                                    // Duplicates are detected by the hostname from
                                                    // macAddressMap. MACs whose entries share a
                                                    // hostname, including an empty one, attach only the
                                                    // first device resolved on this port.
                                                    attachedIps.Add(hostname);
                                                    attached.Add(smr);
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (attached.Count == 0) {
                                continue;
                            }

                            ShapeNode litterNode = null;
                            if (attached.Count > 1) {
                                litterNode = factory.CreateShapeNode(0, 0, 15, 15, Shapes.Rectangle);
                                litterNode.Image = hubImage;
                                litterNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                                litterNode.TextColor = Color.Black;
                                litterNode.Transparent = true;
                                var link2 = factory.CreateDiagramLink(litterNode, switchNode);
                                link2.HeadShape = null;
                                link2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                            }

                            foreach (var sr3 in attached) {
                                var node2 = sr3.shapeNode;
                                DiagramLink link;
                                if (litterNode == null)
                                    link = factory.CreateDiagramLink(node2, switchNode);
                                else
                                    link = factory.CreateDiagramLink(node2, litterNode);
                                link.HeadShape = null;
                                link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                            }
                        } catch {
                        }
                    }
                }
            }

            // now draw links between the switches
            for (var switch1Index = 0; switch1Index < data.ScanRecords.Count; ++switch1Index) {
                // Only pairs with switch2Index greater than switch1Index are compared. A MAC from
                // the later switch is therefore never looked up in the earlier switch's table.
                var sr1 = data.ScanRecords[switch1Index];
                if (!sr1.isSwitch) continue;
                // MibIndexToPortMac is keyed by port index, so the key is used directly for the
                // type lookup. Ports with no type entry or with type "6" are skipped.
                foreach (var kvp in sr1.MibIndexToPortMac) {
                    var portId1 = kvp.Key;
                    var mac1 = kvp.Value;

                    string portType1;
                    try {
                        portType1 = sr1.MibIndexToType[portId1];
                        if (portType1 == "6") continue;
                    } catch {
                        continue;
                    }

                    for (var switch2Index = switch1Index + 1; switch2Index < data.ScanRecords.Count; ++switch2Index) {
                        var sr2 = data.ScanRecords[switch2Index];
                        if (!sr2.isSwitch) continue;

                        foreach (var kvp2 in sr2.MibMacToPort) {
                            var mac2 = kvp2.Key;
                            var portId2 = kvp2.Value;
                            try {
                                // MACs are compared exactly as stored, without the upper-casing
                                // and dash conversion used for the macAddressMap lookups.
                                if (mac1 != mac2) continue;

                                // sr2's port id is turned into an index before its type is read. A
                                // missing entry throws, and the catch moves on to the next MAC.
                                string portIndex = sr2.MibPortToIndex[portId2];
                                string portType = sr2.MibIndexToType[portIndex];
                                if (portType == "6") continue;

                                // lets create the second node..
                                if (sr2.shapeNode == null) {
                                    CreateShapeNode(factory, sr2);
                                    if (sr2.isRouter || sr2.isSwitch) sr2.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                }

                                // sr1 already has a node, since the first pass gave one to every
                                // switch. Each matching port of sr1 adds its own link, so two
                                // switches can be joined more than once. The break limits this to
                                // one link per sr1 port and sr2.
                                var link = factory.CreateDiagramLink(sr1.shapeNode, sr2.shapeNode);
                                link.HeadShape = null;
                                link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                                break;
                            } catch {
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same pipeline as the other Generate*Diagram methods, with the content built by
        /// BuildDeviceDiagram for the switch nd.
        /// </summary>
        public static Diagram GenerateDeviceDiagram(NetworkAssessmentModel data, NetworkDevice nd) {
            var doc = new Diagram();
            doc.Bounds = new RectangleF(0, 0, 5000, 5000);
            doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);


            int width = 100;
            int width2 = 50;
            serverImage = resizeImage(serverImage, new Size(width, width2));
            switchImage = resizeImage(switchImage, new Size(width, width2));
            hubImage = resizeImage(hubImage, new Size(width, width2));
            routerImage = resizeImage(routerImage, new Size(width, width2));
            printerImage = resizeImage(printerImage, new Size(width, width2));
            workstationImage = resizeImage(workstationImage, new Size(width, width2));


            BuildDeviceDiagram(doc, data, nd);

            SpringLayout layout = new SpringLayout();
            layout.EnableClusters = true;
            layout.MinimizeCrossings = true;
            layout.RepulsionFactor = 7;
            layout.IterationCount = 1000;
            layout.Margins = new SizeF(0, 0);
            layout.Arrange(doc);
            doc.ResizeToFitItems(2f);
            return doc;
        }

        /// <summary>
        /// Draws nd's switch in yellow with the devices learned on its type "6" ports. It then runs
        /// the same switch-to-switch pass as the major-device map over all switches; in that pass,
        /// switches and routers paired with nd get majorDeviceColor. When nd is not a switch, only
        /// the switch-to-switch pass draws anything.
        /// </summary>
        public static void BuildDeviceDiagram(Diagram doc, NetworkAssessmentModel data, NetworkDevice nd) {
            var macAddressMap = data.GetMacAddressMapping();
            ResetScanRecordAdded(data.ScanRecords);
            var factory = doc.Factory;

            if (nd.scanRecord.isSwitch) {
                var switchNode = nd.scanRecord.shapeNode;
                if (switchNode == null) switchNode = CreateShapeNode(factory, nd.scanRecord);
                // The yellow fill marks the switch this map is about; every other switch or router
                // gets majorDeviceColor.
                switchNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                foreach (var item in nd.scanRecord.MibPortToIndex) {
                    var portId = item.Key;
                    var portIndex = item.Value;
                    try {
                        var portType = nd.scanRecord.MibIndexToType[portIndex];
                        if (portType != "6") continue;
                    } catch {
                    }

                    try {
                        var attached = new List<ScanRecord>();
                        var attachedIps = new List<string>();

                        foreach (var kvp in nd.scanRecord.MibMacToPort) {
                            if (kvp.Value == portId) {
                                var mac = kvp.Key.ToUpper().Replace(":", "-");
                                if (macAddressMap.ContainsKey(mac)) {
                                    var hostname = macAddressMap[mac].hostname;
                                    var ipRaw = macAddressMap[mac].ip;

                                    if (ipRaw == "") {
                                        continue;
                                    }


                                    var ip = "";
                                    foreach (var ipSplitted in ipRaw.Split(';')) {
                                        if (!ipSplitted.Contains(":") && ip == "")
                                            ip = ipSplitted;
                                        ScanRecord smr = data.GetScanRecordByIp(ipSplitted);
                                        if (smr != null) {
                                            // lets see if the ScanRecord has already been picked up.
                                            // otherwise lets create a new node in the diagram
                                            if (!attachedIps.Contains(hostname)) {
                                                // Every resolved device gets a node, not only
                                                // switches and routers; only switches and routers
                                                // also get the majorDeviceColor fill.
                                                if (smr.shapeNode == null)
                                                    CreateShapeNode(factory, smr);
                                                if (smr.isSwitch || smr.isRouter) smr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);


                                                attachedIps.Add(hostname);
                                                attached.Add(smr);
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (attached.Count == 0) {
                            continue;
                        }

                        ShapeNode node = null;
                        if (attached.Count > 1) {
                            node = factory.CreateShapeNode(0, 0, 15, 15, Shapes.Rectangle);
                            node.Image = hubImage;
                            node.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                            node.TextColor = Color.Black;
                            node.Transparent = true;
                            var link2 = factory.CreateDiagramLink(node, switchNode);
                            link2.HeadShape = null;
                            link2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                        }

                        foreach (var sr1 in attached) {
                            var node1 = sr1.shapeNode;
                            DiagramLink link;
                            if (node == null) link = factory.CreateDiagramLink(node1, switchNode);
                            else link = factory.CreateDiagramLink(node1, node);
                            link.HeadShape = null;
                            link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                        }
                    } catch {
                    }
                }
            }

            // now draw links between the switches
            for (var switch1Index = 0; switch1Index < data.ScanRecords.Count; ++switch1Index) {
                var sr1 = data.ScanRecords[switch1Index];
                if (!sr1.isSwitch) continue;
                foreach (var kvp in sr1.MibIndexToPortMac) {
                    var portId1 = kvp.Key;
                    var mac1 = kvp.Value;

                    string portType1;
                    try {
                        portType1 = sr1.MibIndexToType[portId1];
                        if (portType1 == "6") continue;
                    } catch {
                        continue;
                    }

                    for (var switch2Index = switch1Index + 1; switch2Index < data.ScanRecords.Count; ++switch2Index) {
                        var sr2 = data.ScanRecords[switch2Index];
                        if (!sr2.isSwitch) continue;

                        foreach (var kvp2 in sr2.MibMacToPort) {
                            var mac2 = kvp2.Key;
                            var portId2 = kvp2.Value;
                            try {
                                if (mac1 != mac2) continue;

                                string portIndex = sr2.MibPortToIndex[portId2];
                                string portType = sr2.MibIndexToType[portIndex];
                                if (portType == "6") continue;

                                // lets create the second node..
                                if (sr1.shapeNode == null) CreateShapeNode(factory, sr1);
                                if (sr2.shapeNode == null) CreateShapeNode(factory, sr2);

                                // Each ScanRecord owns its own node, so comparing node references
                                // tells whether nd is one end of this link.
                                if (nd.scanRecord.shapeNode == sr1.shapeNode) {
                                    if (sr2.isRouter || sr2.isSwitch) sr2.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                }

                                if (nd.scanRecord.shapeNode == sr2.shapeNode) {
                                    if (sr1.isRouter || sr1.isSwitch) sr1.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                }

                                var link = factory.CreateDiagramLink(sr1.shapeNode, sr2.shapeNode);
                                link.HeadShape = null;
                                link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);


                                break;
                            } catch {
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the appendix table, listing each scanned record once. A network device's second
        /// and later addresses get no row of their own, the remaining records are grouped by
        /// hostname, and rows whose addresses all belong to non-connected devices are shown in
        /// gray.
        /// </summary>
        public static void AddAppendix(NetworkAssessmentModel data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, WordDocument doc) {
            var scanRecordComparer = new ScanRecordComparerByIp();
            // Sorts the caller's list in place; only its membership is used below.
            nonConnectedDevices.Sort(scanRecordComparer);

            // helper
            foreach (var sr in data.ScanRecords) sr.skip = false;
            // Marks the scan records holding a network device's second or later IP (ipList index 1
            // onward) so they get no row of their own. The record with the first IP stays.
            foreach (var nd in networkDevices) {
                for (var i = 1; i < nd.ipList.Count; i++) {
                    foreach (var sr in data.ScanRecords) {
                        if (nd.ipList[i] == sr.Ip) {
                            sr.skip = true;
                            break;
                        }
                    }
                }
            }

            // group up NICs based on hostnames
            var namedNetworkDevices = new SortedDictionary<string, NetworkDevice>();
            // Creates one named group per upper-cased hostname that is neither empty nor equal to
            // the IP. The first such record in ScanRecords order supplies the group's scanRecord.
            foreach (var sr in data.ScanRecords) {
                if (sr.skip) continue;
                var hn = sr.Hostname.ToUpper();
                if (hn == "" || hn == sr.Ip)
                    continue;

                if (namedNetworkDevices.ContainsKey(hn))
                    continue;

                var nd = new NetworkDevice();
                nd.scanRecord = sr;
                nd.ipList.Add(sr.Ip);
                namedNetworkDevices.Add(hn, nd);
            }

            var unnamedNetworkDevices = new Dictionary<string, NetworkDevice>();
            // This second pass adds each remaining record's IP to its hostname group once. Records
            // without a group become unnamed entries keyed by hostname, or by IP when the hostname
            // is empty. Dictionary.Add throws on a repeated name, for example two unskipped
            // records with the same IP and no hostname.
            foreach (var sr in data.ScanRecords) {
                if (sr.skip) continue;
                var hn = sr.Hostname.ToUpper();
                if (namedNetworkDevices.ContainsKey(hn)) {
                    if (!namedNetworkDevices[hn].ipList.Contains(sr.Ip))
                        namedNetworkDevices[hn].ipList.Add(sr.Ip);
                } else {
                    var nd = new NetworkDevice();
                    nd.scanRecord = sr;
                    nd.ipList.Add(sr.Ip);
                    {
                        var name = hn;
                        if (name == "")
                            name = sr.Ip;
                        unnamedNetworkDevices.Add(name, nd);
                    }
                }
            }

            // replace everything that has a reference in the results..
            foreach (var nd in networkDevices) {
                if (namedNetworkDevices.ContainsKey(nd.scanRecord.Ip))
                    namedNetworkDevices[nd.scanRecord.Ip].ipList = nd.ipList;
                else if (unnamedNetworkDevices.ContainsKey(nd.scanRecord.Ip))
                    unnamedNetworkDevices[nd.scanRecord.Ip].ipList = nd.ipList;
            }

            // hadConnection is true when at least one address does not belong to a non-connected
            // device. The search stops at the first such address, so myList holds at most one
            // entry. Example: [A, B] with only A non-connected gives [B] and true; an empty ipList
            // gives false.
            foreach (var kvp in namedNetworkDevices) {
                var nd = kvp.Value;
                var myList = new List<string>();
                foreach (var ipaddr in nd.ipList) {
                    var found = false;
                    foreach (var sr in nonConnectedDevices) {
                        if (sr.Ip == ipaddr) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        myList.Add(ipaddr);
                        break;
                    }
                }

                if (myList.Count == 0)
                    nd.hadConnection = false;
                else
                    nd.hadConnection = true;
            }

            // Same connection test as for the named groups, applied to the unnamed entries.
            foreach (var kvp in unnamedNetworkDevices) {
                var nd = kvp.Value;
                var myList = new List<string>();
                foreach (var ipaddr in nd.ipList) {
                    var found = false;
                    foreach (var sr in nonConnectedDevices) {
                        if (sr.Ip == ipaddr) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        myList.Add(ipaddr);
                        break;
                    }
                }

                if (myList.Count == 0)
                    nd.hadConnection = false;
                else
                    nd.hadConnection = true;
            }

            // Unnamed entries are listed first, sorted by NetworkDeviceComparerByIp; the named
            // groups follow in hostname order from the SortedDictionary.
            var networkDevicesUnnamed = new List<NetworkDevice>();
            // now we process the rest..
            foreach (var kvp in unnamedNetworkDevices)
                networkDevicesUnnamed.Add(kvp.Value);

            var networkDeviceComparer = new NetworkDeviceComparerByIp();
            networkDevicesUnnamed.Sort(networkDeviceComparer);



            #region Appendix Table

            var table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
            // Relative column widths for the hostname, address and device type columns, passed
            // with every row.
            var widths = new[] { 15, 35, 50 };
            var headerRow = OfficeApiUtil.AddRowToTable(table, new[] { "Hostname", "IP Address(es)", "Device Type" },
          HorizontalAlignmentType.Left, _defaultFontName,
                22, true, false, widths);
            // Cell margins are 50 points on each side, and the table spans the full text width.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);


            // Marks the first row as the table's header row.
            headerRow.Header = ExtendedBoolean.True;
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            foreach (var nd in networkDevicesUnnamed) {
                var listAddr = String.Join(", ", nd.ipList.ToArray());
                // Unnamed entries have no hostname, so the first column repeats the joined address
                // list.
                var addr = listAddr;
                var deviceType = data.GetGlobalSystemType(nd.scanRecord);
                var r = OfficeApiUtil.AddRowToTable(table, new[] { addr, listAddr, deviceType },
                    HorizontalAlignmentType.Left, _defaultFontName, 20, false,
                    false, widths);
                // Devices without a connection get gray text.
                if (!nd.hadConnection)
                    OfficeApiUtil.SetRowTextColor(r, "Gray");
            }

            foreach (var kvp in namedNetworkDevices) {
                var nd = kvp.Value;
                var listAddr = String.Join(", ", nd.ipList.ToArray());
                var addr = kvp.Key;
                var deviceType = data.GetGlobalSystemType(nd.scanRecord);
                var r = OfficeApiUtil.AddRowToTable(table, new[] { addr, listAddr, deviceType },
                    HorizontalAlignmentType.Left, _defaultFontName, 20, false,
                    false, widths);
                if (!nd.hadConnection)
                    OfficeApiUtil.SetRowTextColor(r, "Gray");
            }

            // Applied after all rows exist, because it colors each row by its position.
            ApplyTableStyleForAppendix(table);

            doc.Body.Add(table);

            #endregion

        }

        /// <summary>
        /// Colors row 0 with (146, 205, 220) and sets white text in its three cells, then shades
        /// the odd-numbered rows with (218, 238, 243). Rows 1, 3 and 5 are shaded, while rows 2 and
        /// 4 stay plain.
        /// </summary>
        static void ApplyTableStyleForAppendix(Independentsoft.Office.Word.Tables.Table table) {
            var colorControlMiddle = System.Drawing.Color.FromArgb(146, 205, 220);
            var colorControlLight = System.Drawing.Color.FromArgb(218, 238, 243);

            var index = 0;
            foreach (var row in table.Content) {
                if (index == 0) {
                    OfficeApiUtil.SetRowColor(table, index, colorControlMiddle);
                    OfficeApiUtil.SetCellTextColor(row, 0, System.Drawing.Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 1, System.Drawing.Color.White);
                    OfficeApiUtil.SetCellTextColor(row, 2, System.Drawing.Color.White);
                } else if (index % 2 == 1) OfficeApiUtil.SetRowColor(table, index, colorControlLight);
                index++;
            }
        }

        /// <summary>
        ///     Checks two ScanRecords if they reference the same network device
        /// </summary>
        /// <param name="sr1"></param>
        /// <param name="sr2"></param>
        /// <returns></returns>
        public static bool IsSameNetworkDevice(ScanRecord sr1, ScanRecord sr2) {
            // Both port-to-MAC tables must be non-empty and the same size, and every port index of
            // sr1 must exist in sr2 with the same MAC string. Example: {1: a, 2: b} against {1: a,
            // 2: b} is the same device, {1: a} against {1: c} is not, and two empty tables never
            // are.
            if (sr1.MibIndexToPortMac.Count != sr2.MibIndexToPortMac.Count || sr1.MibIndexToPortMac.Count == 0)
                return false;

            foreach (var key in sr1.MibIndexToPortMac.Keys)
                if (!sr2.MibIndexToPortMac.ContainsKey(key) || sr1.MibIndexToPortMac[key] != sr2.MibIndexToPortMac[key])
                    return false;

            return true;
        }

        /// <summary>
        /// Cuts the bitmap into a 3 by 2 grid of clones, then draws the grid lines and large
        /// section numbers 1 to 6 onto the original, which is returned as "Full". The sections are
        /// "Section-1" to "Section-6", left to right, top row first.
        /// </summary>
        public static Dictionary<string, Bitmap> SubDivideImage(Bitmap orgBitmap) {
            var output = new Dictionary<string, Bitmap>();
            var h = orgBitmap.Height / 2.0;
            double w = orgBitmap.Width / 3.0;

            // Cut points are integers, and the remainder goes to the right column and bottom row.
            // A 1000 by 601 bitmap gives hInt 300 and wInt 333, so the columns are 333, 333 and
            // 334 wide and the rows 300 and 301 high.
            var hInt = (int) h;
            var wInt = (int) w;
            var wInt2 = wInt * 2;

            // Lines and digits share a semi-transparent gray with alpha 170; 300 is the font size
            // in points for the digits.
            var lineBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(170, 170, 170, 170));
            var lineFontSize = 300;
            var lineThickness = 5f;
            System.Drawing.Pen linePen = new System.Drawing.Pen(lineBrush, lineThickness );

            Rectangle[] subRects = new System.Drawing.Rectangle[6];
            subRects[0] = new Rectangle(0, 0, wInt, hInt);
            subRects[1] = new Rectangle(wInt, 0, wInt, hInt);
            subRects[2] = new Rectangle(wInt2, 0, orgBitmap.Width - wInt2, hInt);

            subRects[3] = new Rectangle(0, hInt, wInt, orgBitmap.Height - hInt);
            subRects[4] = new Rectangle(wInt, hInt, wInt, orgBitmap.Height - hInt);
            subRects[5] = new Rectangle(wInt2, hInt, orgBitmap.Width - wInt2, orgBitmap.Height - hInt);
            Bitmap[] subBitmaps = new System.Drawing.Bitmap[6];
            var format = orgBitmap.PixelFormat;
            // The clones are taken before any drawing, so the sections carry no grid lines or
            // numbers.
            for (int i = 0; i < subBitmaps.Length; i++) subBitmaps[i] = orgBitmap.Clone(subRects[i], format);

            // Drawing is done on orgBitmap itself, so the caller's bitmap is changed; it is the
            // same object returned under "Full".
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(orgBitmap);
            g.DrawLine(linePen, 0, hInt, orgBitmap.Width, hInt);
            g.DrawLine(linePen, wInt, 0, wInt, orgBitmap.Height);
            g.DrawLine(linePen, wInt2, 0, wInt2, orgBitmap.Height);

            var k = 1;
            foreach (var rect in subRects) {
                 // Each number is centered in its own section rectangle through
                 // centerStringFormat.
                 g.DrawString((k++).ToString(), new System.Drawing.Font( "Calibri", lineFontSize), lineBrush,rect, centerStringFormat);
            }


            output.Add("Full", orgBitmap);
            k = 1;
            foreach (var item in subBitmaps) output.Add("Section-" + (k++).ToString(), item);

            return output;
        }

        /// <summary>
        /// Places the numbered full map, then each section on its own page with bookmark Sub{i},
        /// heading 2.{i} and a border. The numbering follows the dictionary's enumeration after
        /// "Full" is skipped, which has to match the Sub1 to Sub6 contents links.
        /// </summary>
        public static void AddSubDividedDiagrams(WordDocument doc, Diagram diagram, double pageWidth, double pageHeight) {
            var bmp = diagram.CreateImage();
            var output = SubDivideImage(bmp);
            AddBmpToDoc(output["Full"], doc, pageWidth, pageHeight);

            var i = 1;
            foreach (KeyValuePair<string, Bitmap> kvp in output) {
                if (kvp.Key == "Full") continue;

                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark("Sub" + i.ToString(), doc);
                OfficeApiUtil.AddParagraph(doc, "\t2." + i.ToString() + " - Map Section " + (i++).ToString(), "Heading11", _defaultFontName);
                AddBmpToDoc(kvp.Value, doc, pageWidth, pageHeight, true);
            }
        }

        /// <summary>
        /// Creates dni's diagram node. Switches and routers get a 50 by 25 ShapeNode with an icon
        /// and the majorDeviceColor fill. Every other device gets a 50 by 31 TableNode with a
        /// caption and no rows, which BuildNetworkDiagram later fills with IPs. The scan record's
        /// shapeNode is left unset.
        /// </summary>
        public static void CreateNode(Factory factory, DiagramNodeInfo dni, string port, string portType) {
            var sr = dni.scanRecord;
            string name = "";
            if (sr.Ip == sr.Hostname) {
                name = sr.Ip;
            } else {
                if (sr.Hostname.Contains(".")) name = Utility.GetStringBefore(sr.Hostname, ".");
                else name = sr.Hostname;

                // Only switches and routers show the IP under the name; other devices list their
                // IPs as table rows instead.
                if (sr.isSwitch || sr.isRouter) {
                    name = name + Environment.NewLine + sr.Ip;
                }
            }

            name = name.ToUpper();

            if (sr.isRouter || sr.isSwitch) {
                var node = factory.CreateShapeNode(0, 0, 50, 25);
                node.Text = name;
                if (sr.isSwitch) node.Image = switchImage;
                else if (sr.isRouter) node.Image = routerImage;
                node.TextColor = Color.Black;
                node.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                node.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                node.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);

                // preserve shapeNode;
                dni.node = node;
            } else {
                var node2 = factory.CreateTableNode(0, 0, 50, 31);
                node2.CaptionHeight = 20;
                node2.RowHeight = 10;
                node2.TextColor = Color.Black;
                node2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                // An empty name leaves the caption unset.
                if (name != "")
                    node2.Caption = Environment.NewLine + Environment.NewLine + Environment.NewLine + name;
                node2.RedimTable(1, 0);
                dni.node = node2;
            }
        }


        /// <summary>
        /// Adds a node for sr only when its key is new, so the first scan record seen for a key
        /// owns the node.
        /// </summary>
        public static void UpsertNode(Factory factory, ScanRecord sr, SortedDictionary<string, DiagramNodeInfo> allNodes) {
            string key = GetKeyFromScanRecord(sr);
            if (!allNodes.ContainsKey(key)) {
                var dni = new DiagramNodeInfo();
                dni.scanRecord = sr;
                CreateNode(factory, dni, "", "");
                allNodes.Add(key, dni);
            }
        }

        public static string GetKeyFromScanRecord(ScanRecord sr) {
            var key = sr.Ip;
            if (sr.Hostname != "" && sr.Hostname != sr.Ip) {
                key = sr.Hostname;
                if (key.Contains(".")) key = Utility.GetStringBefore(key, ".");
            }

            return key.ToUpper();
        }

        /// <summary>
        /// Set at the start of GenerateAssessmentDiagramDocument and
        /// GenerateAssessmentDiagramVsdzip and shared by all callers of this static class.
        /// </summary>
        private static IReportStyle _reportStyle = null;
    }
}
