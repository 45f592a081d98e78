/*
 * Turns assessment data into a series of network site diagrams and delivers them either as Visio
 * VDX pages packed into a zip or as page images in a Word document. Both public entry points first
 * store the report style, exception worksheet, saved services and report parameters in static
 * fields and reset the per-computer issue dictionaries. They then call GenerateAssessmentDiagrams,
 * which sets the thread culture and builds one Diagram per page. Each section page opens with the
 * site overview drawn by AddDomainGraph, which places group and OS icons through AddOverviewShapes
 * and can highlight one group. Grids of computer, printer or device cards are then laid out below
 * it, seven per row and 42 or 49 per page.
 */
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.Threading;
using Color = System.Drawing.Color;
using System.Globalization;
using NetworkAssessment.Reports;
using MindFusion.Diagramming.Layout;
using Ionic.Zip;
using Font = System.Drawing.Font;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Pen = MindFusion.Drawing.Pen;
using ImageAlign = MindFusion.Drawing.ImageAlign;

namespace NetworkAssessment.SQLite.Reports
{
    /// <summary>
    /// Generates network site diagrams as Visio VDX pages or as a Word document
    /// </summary>
    public class AssessmentVsdClean
    {
        /// <summary>
        /// Category passed with each S-numbered key to IL8NHelper._getstring for every label,
        /// header and caption this class writes.
        /// </summary>
        static string category = "AssessmentVsd";
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Brush and pen colour for icon and label nodes. Because it is transparent, those nodes
        /// show only their image or text and no box outline.
        /// </summary>
        static System.Drawing.Color backgroundColor = System.Drawing.Color.Transparent;
        /// <summary>
        /// X origin for the left column of group icons, OS icons and card grids. AddOverviewShapes
        /// also compares node X against it when deciding whether a server link is needed.
        /// </summary>
        static int leftMargin = 10;
        /// <summary>
        /// Run settings that the public entry points store before any diagram is built.
        /// GenerateAssessmentDiagrams and the detail methods read these fields instead of taking
        /// parameters, so each entry call replaces the previous run's values.
        /// </summary>
        static IReportStyle _reportStyle = null;
        static NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet = null;
        static List<IssueDetail> oldIssueList = null;
        static string[] savedServices = null;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        static Issue.ReportParameterCollection reportParameterCollection = null;
        /// <summary>
        /// Report type values. 0 builds the network site diagram, whose computer cards carry risk
        /// scores and update counts. 1 builds the CMMC variant, which has plain computer cards and
        /// CMMC header text.
        /// </summary>
        public const int NetworkSiteDiagramReportInt = 0;
        public const int CMMCSiteDiagramReportInt = 1;
        /// <summary>
        /// Issue details keyed by computer Id. AddComputerDetails reads them to compute each card's
        /// risk score and issue count. Each entry point replaces the dictionary with an empty one,
        /// and the three-argument GenerateAssessmentDiagrams passes it to GetIssueDetails for
        /// network reports.
        /// </summary>
        static Dictionary<int, List<IssueDetail>> computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
        /// <summary>
        /// Issue exceptions keyed by computer Id. AddComputerDetails subtracts their titles from a
        /// computer's issue count. This dictionary is reset and passed on alongside the issues
        /// dictionary.
        /// </summary>
        static Dictionary<int, List<IssueDetail>> computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();

        /// <summary>
        /// Builds the network site diagram pages and writes one zip to outStream, holding one VDX
        /// file per page. The report type is always NetworkSiteDiagramReportInt here.
        /// workingDirectory must be writable: the pages are written there as page0.vdx, page1.vdx
        /// and so on, the archive as tmpzip.zip, and every one of these files is deleted once the
        /// zip bytes are copied out.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdzip(IReportStyle reportStyle, Stream outStream, AssessmentData data, string workingDirectory, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheetPassed, string[] savedServicesPassed, Issue.ReportParameterCollection reportParameterCollectionPassed)
        {
            _reportStyle = reportStyle;
            issueExceptionWorksheet = issueExceptionWorksheetPassed;
            savedServices = savedServicesPassed;
            reportParameterCollection = reportParameterCollectionPassed;
            // Fresh dictionaries, so issues collected for an earlier report don't leak into this
            // report's scores.
            computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
            computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();
            int reportType = NetworkSiteDiagramReportInt;
            List<Diagram> documents = GenerateAssessmentDiagrams(reportType, data, false);
            // The archive is assembled on disk at a fixed name and only then copied to the
            // caller's stream.
            string zipFilename = workingDirectory + "\\tmpzip" + ".zip";
            List<string> files = new();
            using (ZipFile zip = new())
            {
                for (int i = 0; i < documents.Count; i++)
                {
                    string filename = workingDirectory + "\\page" + i.ToString() + ".vdx";
                    Diagram doc = documents[i];
                    VisioExporter exporter = new();
                    // Items marked invisible are written to the VDX as well, so the exported file
                    // holds every node the diagram created.
                    exporter.ExportInvisibleItems = true;

                    // Export the diagram to a file
                    exporter.Export(doc, filename);
                    // The "/" directory puts each page at the archive root instead of under the
                    // working directory's path.
                    zip.AddFile(filename, "/");
                    files.Add(filename);
                }
                // The zip library reads the added files when saving, so the page files can only be
                // deleted after this call.
                zip.Save(zipFilename);
                foreach (var item in files)
                {
                    File.Delete(item);
                }
                // The whole archive is read into memory and written to the caller's stream, which
                // is neither rewound nor closed here.
                byte[] docData = File.ReadAllBytes(zipFilename);
                outStream.Write(docData, 0, docData.Length);
                File.Delete(zipFilename);
            }
        }

        /// <summary>
        /// Builds the diagram pages, renders each to a bitmap and writes a Word document: headers
        /// and footers, a cover table, a page break, then one picture per page. reportType selects
        /// CMMC or network assessment wording. Any exception inside the try block is logged and not
        /// rethrown, so outStream can be left without a document. For example, when no page is
        /// produced, bitmaps[0] throws and nothing is saved.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, AssessmentData data, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheetPassed, string[] savedServicesPassed, Issue.ReportParameterCollection reportParameterCollectionPassed, int reportType = NetworkSiteDiagramReportInt)
        {
            _reportStyle = reportStyle;
            issueExceptionWorksheet = issueExceptionWorksheetPassed;
            savedServices = savedServicesPassed;
            reportParameterCollection = reportParameterCollectionPassed;
            computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
            computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();

            // Create a diagram.
            List<Diagram> diagrams = GenerateAssessmentDiagrams(reportType, data, false);
            List<Bitmap> bitmaps = new();
            foreach (Diagram diagram in diagrams)
            {
                // CreateImage renders each diagram at its own size, so bitmap sizes vary from page
                // to page; they are scaled to a common width further down.
                Bitmap b = diagram.CreateImage();
                bitmaps.Add(b);
            }
            try
            {
                WordDocument document = new();

                // The section takes the shared margins and the report style's portrait page size,
                // so every page of the document uses the same layout.
                Independentsoft.Office.Word.Sections.PageMargins margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section sectionPortrait = new();
                sectionPortrait.PageMargins = margins;
                sectionPortrait.PageSize = _reportStyle.GetPortraitPageSize();

                document.Body.Section = sectionPortrait;
                // Document styles are created before any header, cover or picture content is
                // added.
                SummaryReport.CreateStyles(document);
                // CMMC reports get the CMMC footer and report name (keys S19 and S20). Every other
                // report type falls back to the network assessment wording (S2 and S3). Both use
                // the "Site Diagram" title.
                if (reportType == CMMCSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S19", "CMMC ASSESSMENT"));
                    _reportStyle.ReportName = [IL8NHelper._getstring(category, "S20", "CMMC Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram")];
                }
                else
                {
                    _reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    _reportStyle.ReportName = [IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram")];
                }

                // The cover table fills the first page, and the break makes the first diagram
                // start on a new page.
                _reportStyle.AddCoverTable(document);
                OfficeApiUtil.AddPageBreak(document);

                // Resize to fix Page Width
                double pageWidth = 0;
                double pageHeight = 0;
                double ratio = 0;

                // The widest bitmap sets the scale for every page except the first.
                var maxImageWidth = 0;
                foreach (Bitmap b in bitmaps)
                {
                    if (b.Width > maxImageWidth)
                    {
                        maxImageWidth = b.Width;
                    }
                }

                // 624 and 800 are the target width and height, in the units GetPicture takes, of
                // an image that fills the page.
                double imageSizeHorAdjust = 624;
                double imageSizeVertAdjust = 800;
                // Scale divisor that makes the widest bitmap exactly 624 wide. For example, if the
                // widest bitmap is 1248 pixels, ratio is 2.
                ratio = maxImageWidth / imageSizeHorAdjust;
                pageWidth = bitmaps[0].Width / imageSizeHorAdjust;
                pageHeight = bitmaps[0].Height / imageSizeVertAdjust;

                for (int i = 0; i < bitmaps.Count; i++)
                {
                    Bitmap b = (Bitmap)bitmaps[i];
                    MemoryStream stream = new();
                    b.Save(stream, ImageFormat.Png);
                    // Every page uses the same divisor, so relative sizes are kept. With ratio 2,
                    // a 1000x500 bitmap becomes 500x250.
                    int width = Convert.ToInt32(Math.Round(b.Width / ratio));
                    int height = Convert.ToInt32(Math.Round(b.Height / ratio));
                    // The first page, the site overview, must fit both limits, so it is divided by
                    // the larger of its width/624 and height/800. For example, 1248x2400 gives
                    // pageWidth 2 and pageHeight 3; dividing by 3 gives 416x800.
                    if (i == 0)
                    {
                        var maxRatio = Math.Max(pageHeight, pageWidth);
                        width = Convert.ToInt32(Math.Round(b.Width / maxRatio));
                        height = Convert.ToInt32(Math.Round(b.Height / maxRatio));
                    }

                    // The picture is inserted from the PNG bytes at the computed display size; the
                    // bitmap's pixels are left unscaled.
                    DrawingObject picture = Graphics.GetPicture(stream.ToArray(), width, height);

                    Run rn = new();
                    rn.Add(picture);

                    Paragraph p = new();
                    p.Add(rn);

                    document.Body.Add(p);

                    // A break goes between pictures but not after the last one, so the document
                    // doesn't end with an empty page.
                    if (i < bitmaps.Count - 1)
                    {
                        OfficeApiUtil.AddPageBreak(document);
                    }
                }

                // The document reaches the stream only if every earlier step in the try block
                // succeeded.
                document.Save(outStream);

            }
            catch (Exception ex)
            {
                // The error goes to the console and to the report log; the caller gets no
                // exception and no indication of failure.
                Console.WriteLine(ex);
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// For network reports, this overload first calls GetIssueDetails with the current style,
        /// worksheet, services and parameters. It passes the two per-computer dictionaries that
        /// AddComputerDetails later reads for scores and issue counts. For the CMMC type this
        /// lookup is skipped, so the dictionaries stay as the entry point left them. The pages are
        /// then built by the four-argument overload with no vulnerability data.
        /// </summary>
        public static List<Diagram> GenerateAssessmentDiagrams(int reportType, AssessmentData data, bool onlySummary)
        {
            global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeAssetDetailReportVariables variables = new global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeAssetDetailReportVariables();
            List<IssueDetail> allIssues = null;
            if (reportType == CMMCSiteDiagramReportInt)
            {
            }
            else
            {
                allIssues = global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeAssetDetailReport.GetIssueDetails(data, issueExceptionWorksheet, null, _reportStyle, savedServices, reportParameterCollection, variables, computerIdsIssuesDictionary, computerIdsIssueExceptionsDictionary);
            }
            return GenerateAssessmentDiagrams(reportType, data, onlySummary, null);
        }

        /// <summary>
        /// Scales an image to fit inside size while keeping its aspect ratio, by applying the
        /// smaller of the width and height factors to both sides. For example, 100x50 into 25x25
        /// gives factors 0.25 and 0.5; 0.25 is used, so the result is 25x12. Returns a new bitmap
        /// and leaves the source unchanged.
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

            // The int cast truncates, so 12.5 becomes 12; the result can be up to one pixel
            // smaller than an exact fit.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }
            return b;
        }

        /// <summary>
        /// Returns the smallest rectangle covering every node's bounds. For example, nodes at
        /// (10,0,40,30) and (60,20,40,30) give (10,0,90,50). An empty list leaves the sentinel min
        /// and max values in place, and the result has no usable size.
        /// </summary>
        private static RectangleF GetOuterBounds(List<ShapeNode> nodes)
        {
            float minLeft = float.MaxValue;
            float minUp = float.MaxValue;
            float maxRight = float.MinValue;
            float maxDown = float.MinValue;

            foreach (ShapeNode item in nodes)
            {
                if (item.Bounds.X < minLeft)
                {
                    minLeft = item.Bounds.X;
                }
                if (item.Bounds.Y < minUp)
                {
                    minUp = item.Bounds.Y;
                }
                if (item.Bounds.X + item.Bounds.Width > maxRight)
                {
                    maxRight = item.Bounds.X + item.Bounds.Width;
                }
                if (item.Bounds.Y + item.Bounds.Height > maxDown)
                {
                    maxDown = item.Bounds.Y + item.Bounds.Height;
                }
            }

            RectangleF outerBounds = new(minLeft, minUp, maxRight - minLeft, maxDown - minUp);
            return outerBounds;
        }

        /// <summary>
        /// Groups one domain's computers by OS, under keys "DomainName|osBestValue". Only computers
        /// for which IsLoggedWithinThirtyDaysCount(runDate) returns true are kept. Sorting first
        /// means each list follows Computer's own ordering, and that is the order cards appear on
        /// the pages. A computer whose check throws is logged and left out; the rest are still
        /// grouped.
        /// </summary>
        private static Dictionary<string, List<Computer>> GetOsDictionary(SqlDomain d, DateTime runDate, AssessmentData data)
        {
            Dictionary<string, List<Computer>> osDictionary = new();
            List<Computer> computers = data.GetComputerDetailsByDomain(d.id);
            computers.Sort();
            foreach (Computer computer in computers)
            {
                try
                {
                    bool isValid = computer.IsLoggedWithinThirtyDaysCount(runDate);
                    if (!isValid)
                    {
                        continue;
                    }
                    // Other code relies on this "domain|os" key shape. AddOverviewShapes takes the
                    // part after the bar as the OS name, and GenerateAssessmentDiagrams passes
                    // whole keys back in as selectedOsName and os.
                    string dnSt = d.Name + "|" + computer.osBestValue;
                    if (!osDictionary.ContainsKey(dnSt))
                    {
                        osDictionary.Add(dnSt, new List<Computer>());
                    }
                    osDictionary[dnSt].Add(computer);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log("Error getting operating systems: " + ex);
                }
            }
            return osDictionary;
        }

        /// <summary>
        /// Resolves the hostname from the MBSA record's IP, then the domain from that hostname;
        /// both outputs start empty before the lookups.
        /// </summary>
        private static void GetDomainAndHostnameForMsba(AssessmentData data, Msba msba, out string domain, out string hostname)
        {
            domain = string.Empty;
            hostname = string.Empty;
            hostname = data.GetComputersNameByIp(msba.Ip);
            domain = data.GetComputersDomain(hostname);
        }

        /// <summary>
        /// Gathers MBSA password and update results for every stored range and files each record
        /// under a "domain|hostname" key built from its IP. Records that resolve to the same domain
        /// and host share one list.
        /// </summary>
        private static Dictionary<string, List<Msba>> GetMsbaDictionary(AssessmentData data)
        {
            Dictionary<string, List<Msba>> msbaDictionary = new();
            List<Msba> msbaList = new();
            List<string> mbsaRange = data.GetMbsaRanges();
            foreach (string range in mbsaRange)
            {
                msbaList.AddRange(data.GetMbsaPasswordOutputForRange(range));
                msbaList.AddRange(data.GetMbsaUpdatesOutputForRange(range));
            }

            foreach (Msba msba in msbaList)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                // Key format is domain, a bar, then hostname. An unresolved domain or host still
                // yields a key, for example "|host" when the domain lookup gives an empty string.
                string dnSt = domain + "|" + hostname;
                if (!msbaDictionary.ContainsKey(dnSt))
                {
                    msbaDictionary.Add(dnSt, new List<Msba>());
                }
                msbaDictionary[dnSt].Add(msba);
            }

            foreach (Msba msba in msbaList)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                string dnSt = domain + "|" + hostname;
                if (!msbaDictionary.ContainsKey(dnSt))
                {
                    msbaDictionary.Add(dnSt, new List<Msba>());
                }
                msbaDictionary[dnSt].Add(msba);
            }
            return msbaDictionary;
        }

        /// <summary>
        /// Draws the site overview into doc. It creates a site node, then an icon and a label for
        /// each domain with that domain's group shapes from AddOverviewShapes, and finally centres
        /// the site and domain nodes over those shapes. An empty selectedOsName gives the full-size
        /// summary page. A value such as "CORP|Windows 10" or "Printers| " gives a compact header,
        /// with the matching group highlighted and its two parts written as a title to the right.
        /// Returns the y below which page content is placed.
        /// </summary>
        public static int AddDomainGraph(Diagram doc, AssessmentData data, string selectedOsName, int y, int deviceCount, int nonadprinterCount)
        {
            int maxY = y;
            int initialY = y;
            int shapeWidthSub = (int)40;
            int shapeHeightSub = (int)20;
            int overviewShapeSpacing = (int)100;
            int maxX = 0;
            int domainTextY = (int)8;
            Image siteImage = Resources.vsd_site;
            Image domainImage = Resources.vsd_domain;
            Image serverImage = Resources.vsd_workstation;

            // The compact header shrinks every image and spacing, so the overview fits above a
            // card grid. The summary page keeps the default spacing and enlarges the site and
            // domain images to 75x75.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                serverImage = resizeImage(serverImage, new System.Drawing.Size(25, 25));
                domainImage = resizeImage(domainImage, new System.Drawing.Size(40, 33));
                siteImage = resizeImage(siteImage, new System.Drawing.Size(40, 33));
                overviewShapeSpacing = (int)25;
                shapeWidthSub = (int)25;
                shapeHeightSub = (int)10;
                domainTextY = (int)5;
            }
            else
            {
                siteImage = resizeImage(siteImage, new System.Drawing.Size(75, 75));
                domainImage = resizeImage(domainImage, new System.Drawing.Size(75, 75));
            }


            // add company
            ShapeNode node1 = doc.Factory.CreateShapeNode(leftMargin, (float)y, (float)shapeWidthSub, (float)shapeHeightSub);
            // The site node starts at the left margin; its X is recomputed once every domain's
            // shapes exist.
            node1.Text = IL8NHelper._getstring(category, "S5", "Site");
            node1.Image = siteImage;
            node1.ImageAlign = ImageAlign.Center;
            node1.Brush = new SolidBrush(backgroundColor);
            node1.Pen = new(backgroundColor);
            node1.Shape = Shapes.Rectangle;
            // everything and allNodes receive AddOverviewShapes' out lists (network device and
            // non-AD printer nodes) and are replaced on each domain, so after the loop they hold
            // the last domain's lists. addShapesNodes is passed by ref and collects shapes from
            // all domains. This lets an OS icon with the same name be found and reused for a later
            // domain.
            List<ShapeNode> everything = new();
            List<ShapeNode> allNodes = new();
            // Shared through ref across every domain's AddOverviewShapes call, which adds one for
            // each OS key it places.
            int x = 0;

            List<ShapeNode> levelFiveNodeList = new();
            List<ShapeNode> levelSixNodeList = new();
            List<ShapeNode> addShapesNodes = new();

            SortedDictionary<string, List<SqlPrinter>> allPrintersDictionary = data.GetPrinters(true);

            // for each domain
            foreach (SqlDomain domain in data.GetDomains())
            {
                // Domain icon and label start at the left margin; their X is set after the loop,
                // once the total width is known.
                ShapeNode node2 = doc.Factory.CreateShapeNode(leftMargin, (float)(y + overviewShapeSpacing / 2), (float)shapeWidthSub, (float)shapeHeightSub);
                node2.Image = domainImage;
                node2.ImageAlign = ImageAlign.Center;
                node2.Brush = new SolidBrush(backgroundColor);
                node2.Pen = new(backgroundColor);
                node2.Shape = Shapes.Rectangle;
                ShapeNode node3 = doc.Factory.CreateShapeNode(leftMargin, (float)y + overviewShapeSpacing / 2 + shapeHeightSub, (float)shapeWidthSub, 5);
                node3.Text = domain.Name;
                node3.Brush = new SolidBrush(backgroundColor);
                node3.Pen = new(backgroundColor);
                node3.Shape = Shapes.Rectangle;
                levelFiveNodeList.Add(node2);
                levelSixNodeList.Add(node3);
                Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(domain, data.runDate, data);

                // AD printer count for this domain. A printer key matches when its uppercase form
                // equals the uppercase domain name plus " (FROM ACTIVE DIRECTORY)". For example,
                // key "CORP (from Active Directory)" matches domain "corp". If no key matches, the
                // count stays 0 and no printer group is drawn.
                int adPrinterCount = 0;
                foreach (var printers in allPrintersDictionary)
                {
                    string key = printers.Key.ToUpper();
                    string search = domain.name.ToUpper() + " (FROM ACTIVE DIRECTORY)";
                    if (key == search)
                    {
                        adPrinterCount = printers.Value.Count;
                    }
                }
                // Group shapes start 20 units below the domain label.
                maxX += AddOverviewShapes(doc, osDictionary, y + overviewShapeSpacing / 2 + shapeHeightSub + 20, ref x, node3, selectedOsName, adPrinterCount, deviceCount, nonadprinterCount, out everything, ref addShapesNodes, out allNodes);

                // Every domain produces the same value, so the last assignment wins. The summary
                // page with y 50 gives 50+50+20+100+50 = 270; the compact header gives
                // 50+12+10+25+50 = 147. With no domains, maxY stays at the incoming y.
                maxY = y + overviewShapeSpacing / 2 + shapeHeightSub + overviewShapeSpacing + 50;
            }

            // Bounds of all group and OS shapes before the site node joins them; half of this
            // width is used to centre the site node.
            RectangleF outerBounds = GetOuterBounds(addShapesNodes);

            // position it correctly
            int newY = maxY + 30;
            if (string.IsNullOrEmpty(selectedOsName))
            {
                newY = newY + 70;
            }

            // The site node moves to half the overview width past the margin. The bounds are then
            // recomputed with it included, for spacing the domains.
            RectangleF nodeBounds = node1.GetBounds();
            nodeBounds.X = leftMargin + outerBounds.Width / 2;
            node1.Bounds = nodeBounds;
            addShapesNodes.Add(node1);
            outerBounds = GetOuterBounds(addShapesNodes);

            // Domains are spread evenly across the width: xVal = leftMargin + W/(n+1)*(i+1). For
            // example, W 400 with two domains gives about 143.3 and 276.7; one domain sits at 210.
            for (int i = 0; i < levelFiveNodeList.Count; i++)
            {
                ShapeNode node2 = levelFiveNodeList[i];
                ShapeNode node3 = levelSixNodeList[i];
                RectangleF node2Bounds = node2.GetBounds();
                RectangleF node3Bounds = node3.GetBounds();
                float xVal = leftMargin + outerBounds.Width / (levelFiveNodeList.Count + 1) * (i + 1);
                node2Bounds.X = xVal;
                node3Bounds.X = xVal;
                node2.Bounds = node2Bounds;
                node3.Bounds = node3Bounds;

                // Outgoing links from the domain label were created in AddOverviewShapes with four
                // control points. The first two points are re-anchored under the moved label. The
                // third point keeps its X, so the horizontal run still ends above the same group
                // icon; the last point drops to that icon's top.
                foreach (DiagramLink link in node3.OutgoingLinks)
                {
                    var fifthX = link.ControlPoints[2].X;
                    link.ControlPoints[0] = new PointF(node3.Bounds.X + (int)shapeWidthSub / 2, link.ControlPoints[0].Y);
                    link.ControlPoints[1] = new PointF(link.ControlPoints[0].X, link.ControlPoints[0].Y + domainTextY);
                    link.ControlPoints[2] = new PointF(fifthX, link.ControlPoints[0].Y + domainTextY);
                    link.ControlPoints[3] = new PointF(fifthX, link.Destination.Bounds.Y);
                }

                // Any link entering a domain icon is redrawn from the bottom centre of the site
                // node to the top centre of the domain icon.
                foreach (DiagramLink link in node2.IncomingLinks)
                {
                    link.ControlPoints[0] = new PointF(node1.Bounds.X + (int)shapeWidthSub / 2, node1.Bounds.Y + shapeHeightSub);
                    link.ControlPoints[1] = new PointF(node2.Bounds.X + (int)shapeWidthSub / 2, node2.Bounds.Y);
                }
            }
            // The last domain's network device and non-AD printer nodes are restacked at the right
            // edge of the overview, 5 units inside it. They run downward from the original y, each
            // below the previous one.
            float stagger = 0f;

            foreach (ShapeNode item in everything)
            {
                item.Bounds = new RectangleF(outerBounds.X + outerBounds.Width - item.Bounds.Width - 5, initialY + stagger, item.Bounds.Width, item.Bounds.Height);
                stagger += item.Bounds.Height;
            }
            foreach (ShapeNode item in allNodes)
            {
                item.Bounds = new RectangleF(outerBounds.X + outerBounds.Width - item.Bounds.Width - 5, initialY + stagger, item.Bounds.Width, item.Bounds.Height);
                stagger += item.Bounds.Height;
            }

            // The first part of selectedOsName becomes domainName and the second becomes os; the
            // value must contain a bar, or the index throws. For example, "Printers| " gives
            // "Printers" and " ".
            string os = string.Empty;
            string domainName = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] split = selectedOsName.Split('|');
                domainName = split[0];
                os = split[1];
            }

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                float textX = 0;
                int textWidth = 100;
                // When domains exist, the title sits 20 units right of the overview and is 200
                // wide; otherwise it starts at x 0 and is 100 wide.
                if (data.GetDomains().Count > 0)
                {
                    textX = outerBounds.X + outerBounds.Width + 20;
                    textWidth = 200;
                }
                // SHARE NAME TEXT
                ShapeNode shareNameTextNode = doc.Factory.CreateShapeNode(new RectangleF(textX, (float)y, textWidth, (float)10));
                shareNameTextNode.Text = domainName;
                shareNameTextNode.Brush = new SolidBrush(Color.Transparent);
                shareNameTextNode.Pen = new(Color.Transparent);
                shareNameTextNode.Font = new("arial", 30);

                shareNameTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                shareNameTextNode.ShadowOffsetX = 0;
                shareNameTextNode.ShadowOffsetY = 0;

                ShapeNode shareNameDescriptionTextNode = doc.Factory.CreateShapeNode(new RectangleF(textX, (float)y + 10, textWidth, (float)30));
                shareNameDescriptionTextNode.Text = os;
                shareNameDescriptionTextNode.Brush = new SolidBrush(Color.Transparent);
                shareNameDescriptionTextNode.Pen = new(Color.Transparent);
                shareNameDescriptionTextNode.Font = new("arial", 30);

                shareNameDescriptionTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                shareNameDescriptionTextNode.ShadowOffsetX = 0;
                shareNameDescriptionTextNode.ShadowOffsetY = 0;
            }
            // Callers place their card grid relative to this value.
            return maxY;
        }

        /// <summary>
        /// Returns the first node whose Tag, cast to string, equals tagName exactly and
        /// case-sensitively, or null if there is none. A non-string Tag would make the cast throw.
        /// AddOverviewShapes uses this to reuse an existing OS icon.
        /// </summary>
        public static ShapeNode GetNodeFromListByTag(List<ShapeNode> nodeList, string tagName)
        {
            ShapeNode node = null;
            foreach (ShapeNode nodeTemp in nodeList)
            {
                if (nodeTemp.Tag != null)
                {
                    string tag = (string)nodeTemp.Tag;
                    if (tag == tagName)
                    {
                        node = nodeTemp;
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Counts distinct tags containing "SERVER", ignoring case, so each server OS icon counts
        /// once. For example, tags "Windows Server 2019", "windows server 2019" and "Windows 10"
        /// give 1. AddOverviewShapes uses the count as the column index for the next server icon.
        /// </summary>
        public static int GetServerCount(List<ShapeNode> nodeList)
        {
            int serverCount = 0;
            List<string> serverShapeNames = new();
            foreach (ShapeNode nodeTemp in nodeList)
            {
                if (nodeTemp.Tag != null)
                {
                    string tag = (string)nodeTemp.Tag;
                    if (tag.ToUpper().IndexOf("SERVER") >= 0)
                    {
                        if (!serverShapeNames.Contains(tag.ToUpper()))
                        {
                            serverShapeNames.Add(tag.ToUpper());
                            serverCount++;
                        }
                    }
                }
            }
            return serverCount;
        }

        /// <summary>
        /// The counterpart of GetServerCount: it counts distinct tags, compared in upper case, that
        /// don't contain "SERVER". Untagged nodes are ignored. The result is the column index for
        /// the next workstation icon.
        /// </summary>
        public static int GetWorkstationCount(List<ShapeNode> nodeList)
        {
            int serverCount = 0;
            List<string> workstationShapeNames = new();
            foreach (ShapeNode nodeTemp in nodeList)
            {
                if (nodeTemp.Tag != null)
                {
                    string tag = (string)nodeTemp.Tag;
                    if (tag.ToUpper().IndexOf("SERVER") < 0)
                    {
                        if (!workstationShapeNames.Contains(tag.ToUpper()))
                        {
                            workstationShapeNames.Add(tag.ToUpper());
                            serverCount++;
                        }
                    }
                }
            }
            return serverCount;
        }

        /// <summary>
        /// Draws one domain's group row at y and its OS icons below it, then links them. The row
        /// holds a servers icon at the left margin, then workstations, AD printers, and network
        /// devices and non-AD printers, which share the fourth column. Server OS icons go
        /// vertShapeSpacing2 below y, workstation OS icons vertShapeSpacing3 below. Returns
        /// maxWidth, whose half is where the domain links start. allNodes is shared across domains;
        /// both out lists are new for each call.
        /// </summary>
        public static int AddOverviewShapes(Diagram doc, Dictionary<string, List<Computer>> osDictionary, int y, ref int x, ShapeNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<ShapeNode> netdevNodes, ref List<ShapeNode> allNodes, out List<ShapeNode> nonadprinterNodes)
        {
            netdevNodes = new List<ShapeNode>();
            nonadprinterNodes = new List<ShapeNode>();
            Image workstationImage = Resources.vsd_workstation;
            Image serverImage = Resources.vsd_server;
            Image netdevImage = Resources.vsd_netdev;
            Image printerImage = Resources.vsd_printer;
            int maxWidth = 0;
            int shapeWidthSub = 40;
            int shapeHeightSub = 30;
            int horShapeSpacing = 50;
            int vertShapeSpacing2 = 130;
            int vertShapeSpacing3 = 70;
            int arrowHeadSize = 8;
            int adjustForPrinters = 0;
            int leftMarginAdjust = leftMargin + 100;
            int vertAdjustSmall = 40;
            int serverCount = 0;
            int workstationCount = 0;

            // Counts computers, not OS keys, on each side of the "SERVER" test on the OS part of
            // the key. A zero count means that group icon and its label are never created.
            foreach (string key in osDictionary.Keys)
            {
                string compareName = key.Split('|')[1];
                bool isServer = compareName.ToUpper().Contains("SERVER");
                if (isServer)
                {
                    serverCount += osDictionary[key].Count;
                }
                else
                {
                    workstationCount += osDictionary[key].Count;
                }
            }

            // Compact header sizes; the same icon roles and links are drawn, only smaller.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new System.Drawing.Size(25, 25));
                serverImage = resizeImage(serverImage, new System.Drawing.Size(25, 25));
                netdevImage = resizeImage(netdevImage, new System.Drawing.Size(25, 25));
                printerImage = resizeImage(printerImage, new System.Drawing.Size(25, 25));
                shapeWidthSub = (int)15;
                shapeHeightSub = (int)11;
                horShapeSpacing = (int)25;
                vertShapeSpacing2 = (int)30;
                vertShapeSpacing3 = (int)10;
                arrowHeadSize = (int)5;
                vertAdjustSmall = 5;
                // Moves every group icon except the servers icon 8 units up in compact mode; the
                // servers icon is moved down by vertAdjustSmall instead.
                adjustForPrinters = -8;
                leftMarginAdjust = leftMargin + 25;
            }

            string os = string.Empty;
            string domainName = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] split = selectedOsName.Split('|');
                domainName = split[0];
                os = split[1];
            }

            ShapeNode node4 = null;
            if (serverCount > 0)
            {
                // The server group icon sits vertAdjustSmall below the row, 40 on the summary page
                // and 5 in compact mode.
                node4 = doc.Factory.CreateShapeNode(leftMargin, y + vertAdjustSmall, shapeWidthSub, shapeHeightSub);
                node4.Image = serverImage;
                node4.Brush = new SolidBrush(backgroundColor);
                node4.Pen = new(backgroundColor);
                node4.Shape = Shapes.Rectangle;
                node4.ImageAlign = ImageAlign.Center;
                allNodes.Add(node4);
            }

            ShapeNode node5 = null;
            ShapeNode node5a = null;
            ShapeNode node6 = null;
            if (workstationCount > 0)
            {
                node6 = doc.Factory.CreateShapeNode(leftMargin + horShapeSpacing, y + adjustForPrinters, shapeWidthSub, shapeHeightSub);
                node6.Image = workstationImage;
                node6.Brush = new SolidBrush(backgroundColor);
                node6.Pen = new(backgroundColor);
                node6.Shape = Shapes.Rectangle;
                node6.ImageAlign = ImageAlign.Center;
                allNodes.Add(node6);
            }

            ShapeNode workstationTextNode = null;
            ShapeNode shareNameNode = null;
            ShapeNode fileShareNode = null;
            if (printerCount > 0)
            {
                fileShareNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 2), y + adjustForPrinters, shapeWidthSub, shapeHeightSub);
                fileShareNode.Image = printerImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|"))
                {
                    fileShareNode.Brush = new SolidBrush(Color.Transparent);
                }
                else
                {
                    fileShareNode.Brush = new SolidBrush(backgroundColor);
                }
                fileShareNode.Pen = new(backgroundColor);
                fileShareNode.Shape = Shapes.Rectangle;
                fileShareNode.ImageAlign = ImageAlign.Center;
                allNodes.Add(fileShareNode);
            }
            if (deviceCount > 0)
            {
                ShapeNode deviceShareNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + adjustForPrinters, shapeWidthSub, shapeHeightSub);
                deviceShareNode.Image = netdevImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|"))
                {
                    deviceShareNode.Brush = new SolidBrush(Color.Transparent);
                }
                else
                {
                    deviceShareNode.Brush = new SolidBrush(backgroundColor);
                }
                deviceShareNode.Pen = new(backgroundColor);
                deviceShareNode.Shape = Shapes.Rectangle;
                deviceShareNode.ImageAlign = ImageAlign.Center;
                allNodes.Add(deviceShareNode);
                netdevNodes.Add(deviceShareNode);
            }
            if (nonadprinterCount > 0)
            {
                ShapeNode nonadprinterShareNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + adjustForPrinters, shapeWidthSub, shapeHeightSub);
                nonadprinterShareNode.Image = printerImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|"))
                {
                    nonadprinterShareNode.Brush = new SolidBrush(Color.Transparent);
                }
                else
                {
                    nonadprinterShareNode.Brush = new SolidBrush(backgroundColor);
                }
                nonadprinterShareNode.Pen = new(backgroundColor);
                nonadprinterShareNode.Shape = Shapes.Rectangle;
                nonadprinterShareNode.ImageAlign = ImageAlign.Center;
                allNodes.Add(nonadprinterShareNode);
                nonadprinterNodes.Add(nonadprinterShareNode);
            }

            // Text labels under the group icons appear only on the summary page. The servers and
            // workstations count nodes (node5a, shareNameNode) receive their text after the OS
            // loop, once the totals are known.
            if (string.IsNullOrEmpty(selectedOsName))
            {
                if (serverCount > 0)
                {
                    node5 = doc.Factory.CreateShapeNode(leftMargin, y + 40 + shapeHeightSub, shapeWidthSub, 5);
                    node5.Text = IL8NHelper._getstring(category, "S6", "Servers");
                    node5.Brush = new SolidBrush(backgroundColor);
                    node5.Pen = new(backgroundColor);
                    node5a = doc.Factory.CreateShapeNode(leftMargin, y + 40 + shapeHeightSub + 5, shapeWidthSub, 5);
                    node5a.Brush = new SolidBrush(backgroundColor);
                    node5a.Pen = new(backgroundColor);
                }
                if (workstationCount > 0)
                {
                    workstationTextNode = doc.Factory.CreateShapeNode(leftMargin + horShapeSpacing, y + 10 + shapeHeightSub, shapeWidthSub, 5);
                    workstationTextNode.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                    workstationTextNode.Brush = new SolidBrush(backgroundColor);
                    workstationTextNode.Pen = new(backgroundColor);
                    shareNameNode = doc.Factory.CreateShapeNode(leftMargin + horShapeSpacing, y + 10 + shapeHeightSub + 5, shapeWidthSub, 5);
                    shareNameNode.Brush = new SolidBrush(backgroundColor);
                    shareNameNode.Pen = new(backgroundColor);
                }
                if (printerCount > 0)
                {
                    ShapeNode fileShareTextNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 2), y + 10 + shapeHeightSub, shapeWidthSub, 5);
                    fileShareTextNode.Text = IL8NHelper._getstring(category, "S8", "Printers");
                    fileShareTextNode.Brush = new SolidBrush(backgroundColor);
                    fileShareTextNode.Pen = new(backgroundColor);
                    ShapeNode fileShareCountNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 2), y + 10 + shapeHeightSub + 5, shapeWidthSub, 5);
                    fileShareCountNode.Brush = new SolidBrush(backgroundColor);
                    fileShareCountNode.Pen = new(backgroundColor);
                    fileShareCountNode.Text = printerCount.ToString();
                }
                if (deviceCount > 0)
                {
                    ShapeNode shareNameTextNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + 10 + shapeHeightSub, shapeWidthSub, 5);
                    shareNameTextNode.Text = IL8NHelper._getstring(category, "S9", "Devices");
                    shareNameTextNode.Brush = new SolidBrush(backgroundColor);
                    shareNameTextNode.Pen = new(backgroundColor);
                    ShapeNode shareTextNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + 10 + shapeHeightSub + 5, shapeWidthSub, 5);
                    shareTextNode.Brush = new SolidBrush(backgroundColor);
                    shareTextNode.Pen = new(backgroundColor);
                    shareTextNode.Text = deviceCount.ToString();
                    netdevNodes.Add(shareNameTextNode);
                    netdevNodes.Add(shareTextNode);
                }
                if (nonadprinterCount > 0)
                {
                    ShapeNode shareNameTextNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + 10 + shapeHeightSub, shapeWidthSub, 5);
                    shareNameTextNode.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers");
                    shareNameTextNode.Brush = new SolidBrush(backgroundColor);
                    shareNameTextNode.Pen = new(backgroundColor);
                    ShapeNode shareTextNode = doc.Factory.CreateShapeNode(leftMargin + (horShapeSpacing * 3), y + 10 + shapeHeightSub + 5, shapeWidthSub, 5);
                    shareTextNode.Brush = new SolidBrush(backgroundColor);
                    shareTextNode.Pen = new(backgroundColor);
                    shareTextNode.Text = nonadprinterCount.ToString();
                    nonadprinterNodes.Add(shareNameTextNode);
                    nonadprinterNodes.Add(shareTextNode);
                }
            }

            // Places one icon for each OS key. leftServerCount and workstationCounter add up the
            // computers behind each key, for the group count labels.
            int leftServerCount = 0;
            int workstationCounter = 0;
            List<ShapeNode> serverNodeList = new();
            List<ShapeNode> workstationNodeList = new();
            foreach (string key in osDictionary.Keys)
            {
                // The column comes from how many distinct OS icons are already in allNodes,
                // including those from earlier domains. For example, with two server OS icons
                // already placed on the summary page, the next goes at leftMargin + 2*50 = 110.
                int serverCount2 = GetServerCount(allNodes);
                int workstationCount2 = GetWorkstationCount(allNodes);
                string compareName = key.Split('|')[1];
                bool isServer = compareName.ToUpper().Contains("SERVER");
                int top = y;
                int left = x * horShapeSpacing;
                if (isServer)
                {
                    top = y + vertShapeSpacing2;
                    left = leftMargin + (serverCount2 * horShapeSpacing);
                    leftServerCount += osDictionary[key].Count;
                }
                else
                {
                    top = y + vertShapeSpacing3;
                    left = leftMarginAdjust + (workstationCount2 * horShapeSpacing);
                    workstationCounter += osDictionary[key].Count;
                }
                // Only grows when the new column passes the current value. For example, left 160
                // with width 40 on the summary page gives 160+40-80 = 120.
                if (left > maxWidth)
                {
                    maxWidth = left + (shapeWidthSub) - 80;
                }

                bool addBox = true;
                // An OS already drawn for this or an earlier domain reuses its icon. addBox
                // becomes false, and the icon keeps its colours unless this key is the selected
                // one.
                ShapeNode nodeToAdd = GetNodeFromListByTag(allNodes, compareName);
                if (nodeToAdd == null)
                {
                    nodeToAdd = doc.Factory.CreateShapeNode(left, top, shapeWidthSub, shapeHeightSub);
                    nodeToAdd.Image = workstationImage;
                    nodeToAdd.ImageAlign = ImageAlign.Center;
                    nodeToAdd.Brush = new SolidBrush(backgroundColor);
                    nodeToAdd.Pen = new(backgroundColor);
                    nodeToAdd.Shape = Shapes.Rectangle;
                    nodeToAdd.Tag = compareName;
                    allNodes.Add(nodeToAdd);
                }
                else
                {
                    addBox = false;
                }
                // Summary page only: a bold label under the icon with the OS name and this
                // domain's computer count on the next line.
                if (string.IsNullOrEmpty(selectedOsName))
                {
                    ShapeNode nameNode = doc.Factory.CreateShapeNode(left, top + shapeHeightSub, shapeWidthSub, 20);
                    nameNode.Text = compareName + Environment.NewLine + osDictionary[key].Count.ToString();
                    nameNode.Brush = new SolidBrush(backgroundColor);
                    nameNode.Pen = new(backgroundColor);
                    nameNode.Shape = Shapes.Rectangle;
                    nameNode.Font = new(doc.Font, FontStyle.Bold);
                    allNodes.Add(nameNode);
                }
                // Only an exact match with the full "domain|os" key is highlighted, with a
                // transparent fill and a yellow outline.
                if (key == selectedOsName)
                {
                    nodeToAdd.Brush = new SolidBrush(Color.Transparent);
                    nodeToAdd.Pen = new(Color.Yellow);

                }
                else
                {
                    if (addBox)
                    {
                        nodeToAdd.Brush = new SolidBrush(backgroundColor);
                        nodeToAdd.Pen = new(backgroundColor);
                    }
                }
                // The node is filed for linking to its group, even when the icon was reused.
                if (isServer)
                {
                    serverNodeList.Add(nodeToAdd);
                }
                else
                {
                    workstationNodeList.Add(nodeToAdd);
                }

                // Advances the shared counter, so AddDomainGraph's loop carries it into the next
                // domain.
                x = x + 1;
            }

            // Each server OS icon is linked from the servers count label when it exists (summary
            // page), otherwise from the servers icon. An OS icon standing directly under the group
            // at the left margin gets no link, unless it is the only server OS.
            foreach (ShapeNode nodeTemp in serverNodeList)
            {
                if (node4 != null)
                {
                    ShapeNode topNode = node4;
                    if (node5a != null)
                    {
                        topNode = node5a;
                    }
                    if (leftMargin != nodeTemp.Bounds.X || serverNodeList.Count == 1)
                    {
                        DiagramLink linkTemp = doc.Factory.CreateDiagramLink(topNode, nodeTemp);
                        linkTemp.Style = LinkStyle.Polyline;
                        linkTemp.SegmentCount = 3;
                        linkTemp.ControlPoints[0] = new PointF(leftMargin + shapeWidthSub / 2, topNode.Bounds.Y + topNode.Bounds.Height);
                        // The three-segment elbow runs down to arrowHeadSize above the row, across
                        // to the icon's centre, then down to its top. For example, with y 140 on
                        // the summary page it turns at 262 and ends at 270.
                        linkTemp.ControlPoints[1] = new PointF(leftMargin + shapeWidthSub / 2, y + (vertShapeSpacing2 - arrowHeadSize));
                        linkTemp.ControlPoints[2] = new PointF(nodeTemp.Bounds.X + shapeWidthSub / 2, y + (vertShapeSpacing2 - arrowHeadSize));
                        linkTemp.ControlPoints[3] = new PointF(nodeTemp.Bounds.X + shapeWidthSub / 2, y + vertShapeSpacing2);
                        linkTemp.HeadShapeSize = 2;

                        if (!string.IsNullOrEmpty(selectedOsName))
                        {
                            linkTemp.HeadShape = ArrowHeads.None;
                        }
                    }
                }
            }

            // Total computers across this domain's server OS keys, shown under the "Servers"
            // label.
            if (node5a != null)
            {
                node5a.Text = leftServerCount.ToString();
            }

            foreach (ShapeNode nodeTemp in workstationNodeList)
            {
                if (node6 != null)
                {
                    ShapeNode topNode = node6;
                    if (shareNameNode != null)
                    {
                        topNode = shareNameNode;
                    }
                    // A workstation OS icon gets a link unless it shares the X of the group's top
                    // node, but a sole workstation OS is always linked.
                    if (topNode.Bounds.X != nodeTemp.Bounds.X || workstationNodeList.Count == 1)
                    {
                        DiagramLink linkTemp = doc.Factory.CreateDiagramLink(topNode, nodeTemp);
                        linkTemp.Style = LinkStyle.Polyline;
                        linkTemp.SegmentCount = 3;
                        linkTemp.ControlPoints[0] = new PointF(topNode.Bounds.X + shapeWidthSub / 2, topNode.Bounds.Y + topNode.Bounds.Height);
                        linkTemp.ControlPoints[1] = new PointF(topNode.Bounds.X + shapeWidthSub / 2, y + (vertShapeSpacing3 - arrowHeadSize));
                        linkTemp.ControlPoints[2] = new PointF(nodeTemp.Bounds.X + shapeWidthSub / 2, y + (vertShapeSpacing3 - arrowHeadSize));
                        linkTemp.ControlPoints[3] = new PointF(nodeTemp.Bounds.X + shapeWidthSub / 2, y + vertShapeSpacing3);
                        linkTemp.HeadShapeSize = 2;

                        if (!string.IsNullOrEmpty(selectedOsName))
                        {
                            linkTemp.HeadShape = ArrowHeads.None;
                        }
                    }
                }
            }
            if (shareNameNode != null)
            {
                shareNameNode.Text = workstationCounter.ToString();
            }
            // shapeWidthSub / 2 is integer division before rounding, so 40 gives 20 and 15 gives
            // 7.
            float halfContainWidth = (float)Math.Round(Convert.ToSingle(shapeWidthSub / 2));
            // Domain-to-group links start at maxWidth/2, just below the domain label, then run
            // across at the row's y and drop to the group. AddDomainGraph later re-anchors the
            // first two points under the moved label and keeps the third.
            if (node4 != null)
            {
                DiagramLink linkTemp = doc.Factory.CreateDiagramLink(domainNode, node4);
                linkTemp.Style = LinkStyle.Polyline;
                linkTemp.SegmentCount = 3;
                linkTemp.ControlPoints[0] = new PointF(maxWidth / 2, domainNode.Bounds.Y + shapeHeightSub);
                linkTemp.ControlPoints[1] = new PointF(maxWidth / 2, y);
                linkTemp.ControlPoints[2] = new PointF(node4.Bounds.X + halfContainWidth, y);
                linkTemp.ControlPoints[3] = new PointF(node4.Bounds.X + halfContainWidth, node4.Bounds.Y);
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    linkTemp.HeadShape = ArrowHeads.None;
                }
            }
            if (node6 != null)
            {
                DiagramLink linkTemp = doc.Factory.CreateDiagramLink(domainNode, node6);
                linkTemp.Style = LinkStyle.Polyline;
                linkTemp.SegmentCount = 3;
                linkTemp.ControlPoints[0] = new PointF(maxWidth / 2, domainNode.Bounds.Y + shapeHeightSub);
                linkTemp.ControlPoints[1] = new PointF(maxWidth / 2, y);
                linkTemp.ControlPoints[2] = new PointF(node6.Bounds.X + halfContainWidth, y);
                // The workstation link ends 10 below the row rather than at the icon's own top,
                // which adjustForPrinters has moved.
                linkTemp.ControlPoints[3] = new PointF(linkTemp.ControlPoints[2].X, y + 10);
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    linkTemp.HeadShape = ArrowHeads.None;
                }
            }
            if (fileShareNode != null)
            {
                DiagramLink linkTemp = doc.Factory.CreateDiagramLink(domainNode, fileShareNode);
                linkTemp.Style = LinkStyle.Polyline;
                linkTemp.SegmentCount = 3;
                linkTemp.ControlPoints[0] = new PointF(maxWidth / 2, domainNode.Bounds.Y + shapeHeightSub);
                linkTemp.ControlPoints[1] = new PointF(maxWidth / 2, y);
                linkTemp.ControlPoints[2] = new PointF(fileShareNode.Bounds.X + halfContainWidth, y);
                linkTemp.ControlPoints[3] = new PointF(linkTemp.ControlPoints[2].X, y);
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    linkTemp.HeadShape = ArrowHeads.None;
                }
            }

            // Half of this value fixed the start of this domain's links; AddDomainGraph adds it to
            // its running total.
            return maxWidth;
        }

        /// <summary>
        /// Adds up every whole number in the Result text of each MBSA issue whose Score isn't
        /// "Unable to scan". The text is split on spaces, and a token that isn't an integer throws
        /// and is skipped. For example, "2 missing 3" counts 5. A null record gives 0.
        /// </summary>
        private static int GetMissingUpdatesCount(Msba updates)
        {
            int totalCount = 0;
            if (updates != null)
            {
                foreach (MbsaIssue mi in updates.IssueList)
                {
                    if (!mi.Score.Equals("Unable to scan"))
                    {
                        if (!string.IsNullOrEmpty(mi.Result))
                        {
                            string[] split = mi.Result.Split(' ');
                            foreach (string t in split)
                            {
                                try
                                {
                                    int x = Convert.ToInt32(t);
                                    totalCount = totalCount + x;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
            return totalCount;
        }

        /// <summary>
        /// Lays out computer cards in rows of seven: an icon, the bold name below it, then a detail
        /// text block. Columns are 100 apart, rows 120 apart, and the first row starts 60 below y.
        /// Returns the last row's y plus 80, or y unchanged when the list is empty; for example, 10
        /// computers from y 10 use rows 70 and 190 and return 270. A non-empty caption marks a
        /// continuation page and adds a title at the top left.
        /// </summary>
        public static int AddComputerDetails(int reportType, Diagram doc, AssessmentData data, string os, List<Computer> computers, int y, string caption = "")
        {
            int maxY = y;
            Image serverImage = Resources.vsd_workstation;
            y = y + 60;
            int maxComputersPerLine = 7;

            string domainName = string.Empty;
            string osName = string.Empty;
            // The part before the bar goes to osName and the part after to domainName. For keys
            // built by GetOsDictionary, that means the domain name and then the OS.
            if (!string.IsNullOrEmpty(os))
            {
                string[] split2 = os.Split('|');
                osName = split2[0];
                domainName = split2[1];
            }
            // Continuation pages repeat the key as a title. The caption is split the same way, and
            // its two parts are separated by a blank line.
            if (!string.IsNullOrEmpty(caption))
            {
                string[] split = caption.Split('|');
                osName = split[0];
                domainName = split[1];
                string imageText = osName + $"{Environment.NewLine}{Environment.NewLine}" + domainName;

                // A narrower title box is used when fewer than five cards follow, which fit in one
                // short row.
                int width = 560;
                if (computers.Count < 5)
                {
                    width = 280;
                }
                ShapeNode descriptionTextNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, width, 40));
                descriptionTextNode.Text = imageText;
                descriptionTextNode.TextFormat.Alignment = StringAlignment.Near;
                descriptionTextNode.Brush = new SolidBrush(Color.Transparent);
                descriptionTextNode.Pen = new(Color.Transparent);
                descriptionTextNode.Font = new("arial", 30);

                descriptionTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                descriptionTextNode.ShadowOffsetX = 0;
                descriptionTextNode.ShadowOffsetY = 0;
            }
            // CMMC cards have a sky-blue icon box and show only the name, addresses and run date;
            // no issue dictionaries are read here.
            if (reportType == CMMCSiteDiagramReportInt)
            {
                for (int i = 0; i < computers.Count; i++)
                {
                    Computer computer = computers[i];
                    if (i > 0 && i % maxComputersPerLine == 0)
                    {
                        y = y + 120;
                    }
                    int x = leftMargin + (i % maxComputersPerLine) * 100;
                    ShapeNode description2Node = doc.Factory.CreateShapeNode(x, y, 80, 30);
                    description2Node.Image = serverImage;
                    description2Node.ImageAlign = ImageAlign.TopCenter;
                    description2Node.Brush = new SolidBrush(Color.SkyBlue);
                    description2Node.Pen = new(Color.SkyBlue);
                    description2Node.Shape = Shapes.Rectangle;

                    ShapeNode secondNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                    ShapeNode thirdNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 60);
                    StringBuilder ipAddressStringBuilder = new();
                    foreach (Nic nic in computer.Nics)
                    {
                        if (!string.IsNullOrEmpty(nic.IpAddresses) && nic.IpAddresses != "0.0.0.0")
                        {
                            ipAddressStringBuilder.Append(nic.IpAddresses + Environment.NewLine);
                        }
                    }
                    // Removes the last character appended after the final address.
                    if (ipAddressStringBuilder.Length > 0)
                    {
                        ipAddressStringBuilder.Length -= 1;
                    }
                    else
                    {
                        if (computer.IpAddresses != "0.0.0.0")
                        {
                            // workstations do not have any NIC information
                            ipAddressStringBuilder = new StringBuilder(computer.IpAddresses);
                        }
                    }
                    // Text longer than 120 characters is cut to 117 and given "...", giving
                    // exactly 120.
                    if (ipAddressStringBuilder.Length > 120)
                    {
                        while (ipAddressStringBuilder.Length > 117)
                        {
                            ipAddressStringBuilder.Length--;
                        }

                        ipAddressStringBuilder.Append("...");
                    }
                    secondNode.Text = computer.Name;
                    secondNode.Font = new("arial", 28);
                    secondNode.Font = new(secondNode.Font, FontStyle.Bold);
                    secondNode.Brush = new SolidBrush(Color.Transparent);
                    secondNode.Pen = new(Color.Transparent);
                    secondNode.Shape = Shapes.Rectangle;

                    // The run date uses the short date format of the thread culture, which
                    // GenerateAssessmentDiagrams set from data.culture.
                    thirdNode.Text = ipAddressStringBuilder + Environment.NewLine + data.runDate.ToString("d");
                    thirdNode.Font = new("arial", 20);
                    thirdNode.Brush = new SolidBrush(Color.Transparent);
                    thirdNode.Pen = new(Color.Transparent);
                    thirdNode.Shape = Shapes.Rectangle;

                    maxY = y + 80;
                }
            }
            else
            {
                for (int i = 0; i < computers.Count; i++)
                {
                    Computer computer = computers[i];
                    if (i > 0 && i % maxComputersPerLine == 0)
                    {
                        y = y + 120;
                    }
                    // Issues and exceptions are looked up by computer Id; a computer with no entry
                    // gets empty lists and a zero issue count.
                    List<IssueDetail> ids = new();
                    List<IssueDetail> issueExceptions = new();
                    if (computerIdsIssuesDictionary.ContainsKey(computer.Id))
                    {
                        ids = computerIdsIssuesDictionary[computer.Id];
                    }
                    if (computerIdsIssueExceptionsDictionary.ContainsKey(computer.Id))
                    {
                        issueExceptions = computerIdsIssueExceptionsDictionary[computer.Id];
                    }
                    List<IssueObj> nonExceptionIssues = IssueUtil.IssueList(ids, null);
                    // A score of exactly 1 is treated as 0, so the name shows green.
                    int riskScore = Issue.CalculateRiskScore(ids);
                    if (riskScore == 1)
                    {
                        riskScore = 0;
                    }

                    // Each pair of issue and exception with equal titles subtracts one, so
                    // repeated exception titles can subtract more than once; the floor at 0 stops
                    // a negative count. For example, 5 issues with 2 matching exceptions leaves 3.
                    int numIssues = nonExceptionIssues.Count;
                    foreach (IssueObj io in nonExceptionIssues)
                    {
                        foreach (IssueDetail id in issueExceptions)
                        {
                            if (id.Title.Equals(io.issueTitle))
                            {
                                numIssues--;
                            }
                        }
                    }
                    if (numIssues < 0)
                    {
                        numIssues = 0;
                    }
                    string dnSt = osName + "|" + computer.Name;
                    int totalUpdatesMissedCount = 0;
                    // Missing updates add the MBSA count and the Windows Update summary count.
                    // Critical patches come from a separate query and are shown on their own line.
                    Msba updates = data.GetMbsaUpdatesOutputForComputer(computer);
                    Msba wsusUpates = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
                    totalUpdatesMissedCount = GetMissingUpdatesCount(updates) + GetMissingUpdatesCount(wsusUpates);
                    int criticalUpdatesMissed = data.GetMissingCriticalPatchesForComputerId(computer.Id);
                    int x = leftMargin + (i % maxComputersPerLine) * 100;
                    ShapeNode descriptionNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                    descriptionNode.Image = serverImage;
                    descriptionNode.ImageAlign = ImageAlign.TopCenter;
                    descriptionNode.Brush = new SolidBrush(Color.Transparent);
                    descriptionNode.Pen = new(Color.Transparent);
                    descriptionNode.Shape = Shapes.Rectangle;

                    ShapeNode node2 = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                    // Name colour by score: 0 (including a score of 1) is green, above 70 is red,
                    // 51 to 70 is yellow, and 2 to 50 keeps the default text colour.
                    if (riskScore == 0)
                    {
                        node2.TextColor = Color.Green;
                    }
                    else if (riskScore > 70)
                    {
                        node2.TextColor = Color.Red;
                    }
                    else if (riskScore > 50)
                    {
                        node2.TextColor = Color.Yellow;
                    }
                    ShapeNode node3 = doc.Factory.CreateShapeNode(x, y + 50, 80, 60);
                    StringBuilder ipAddressStringBuilder = new();
                    foreach (Nic nic in computer.Nics)
                    {
                        if (!string.IsNullOrEmpty(nic.IpAddresses) && nic.IpAddresses != "0.0.0.0")
                        {
                            ipAddressStringBuilder.Append(nic.IpAddresses + Environment.NewLine);
                        }
                    }
                    if (ipAddressStringBuilder.Length > 0)
                    {
                        ipAddressStringBuilder.Length -= 1;
                    }
                    else
                    {
                        if (computer.IpAddresses != "0.0.0.0")
                        {
                            // workstations do not have any NIC information
                            ipAddressStringBuilder = new StringBuilder(computer.IpAddresses);
                        }
                    }
                    // A tighter cap than CMMC: text over 47 characters is cut to 44 and given
                    // "...", leaving room for the four score lines below.
                    if (ipAddressStringBuilder.Length > 47)
                    {
                        while (ipAddressStringBuilder.Length > 44)
                        {
                            ipAddressStringBuilder.Length--;
                        }

                        ipAddressStringBuilder.Append("...");
                    }
                    node2.Text = computer.Name;
                    node2.Font = new("arial", 28);
                    node2.Font = new(node2.Font, FontStyle.Bold);
                    node2.Brush = new SolidBrush(Color.Transparent);
                    node2.Pen = new(Color.Transparent);
                    node2.Shape = Shapes.Rectangle;

                    // Six lines: addresses, run date, issue score, issues after exceptions,
                    // missing critical updates, and total missing updates.
                    node3.Text = ipAddressStringBuilder + Environment.NewLine + data.runDate.ToString("d") + Environment.NewLine + IL8NHelper._getstring(category, "S15", "System Issue Score") + ": " + riskScore + Environment.NewLine + IL8NHelper._getstring(category, "S16", "Issues") + ": " + numIssues + Environment.NewLine + IL8NHelper._getstring(category, "S17", "Critical Updates") + ": " + criticalUpdatesMissed + Environment.NewLine + IL8NHelper._getstring(category, "S13", "Missing Updates") + ": " + totalUpdatesMissedCount;
                    node3.Font = new("arial", 20);
                    node3.Brush = new SolidBrush(Color.Transparent);
                    node3.Pen = new(Color.Transparent);
                    node3.Shape = Shapes.Rectangle;

                    maxY = y + 80;
                }
            }
            return maxY;
        }

        /// <summary>
        /// Printer cards use the same grid, caption and return value as AddComputerDetails. Each
        /// card shows the printer name in bold and its host name below.
        /// </summary>
        public static int AddPrinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            int maxY = y;
            Image printerImage = Resources.vsd_printer;
            y = y + 60;
            int maxComputersPerLine = 7;

            string domainName = string.Empty;
            string osName = string.Empty;
            if (!string.IsNullOrEmpty(caption))
            {
                int width = 560;
                if (printers.Count < 5)
                {
                    width = 280;
                }
                ShapeNode descriptionTextNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, width, 40));
                descriptionTextNode.Text = caption;
                descriptionTextNode.TextFormat.Alignment = StringAlignment.Near;
                descriptionTextNode.Brush = new SolidBrush(Color.Transparent);
                descriptionTextNode.Pen = new(Color.Transparent);
                descriptionTextNode.Font = new("arial", 30);

                descriptionTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                descriptionTextNode.ShadowOffsetX = 0;
                descriptionTextNode.ShadowOffsetY = 0;
            }
            // Rows of seven: i % 7 picks the column and every seventh printer starts a new row 120
            // lower.
            for (int i = 0; i < printers.Count; i++)
            {
                SqlPrinter sqlPrinter = printers[i];
                if (i > 0 && i % maxComputersPerLine == 0)
                {
                    y = y + 120;
                }
                int x = leftMargin + (i % maxComputersPerLine) * 100;
                ShapeNode descriptionNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                descriptionNode.Image = printerImage;
                descriptionNode.ImageAlign = ImageAlign.TopCenter;
                descriptionNode.Brush = new SolidBrush(Color.Transparent);
                descriptionNode.Pen = new(Color.Transparent);
                descriptionNode.Shape = Shapes.Rectangle;

                ShapeNode secondNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode thirdNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder printerStringBuilder = new();

                secondNode.Text = sqlPrinter.Name;
                secondNode.Font = new("arial", 28);
                secondNode.Font = new(secondNode.Font, FontStyle.Bold);
                secondNode.Brush = new SolidBrush(Color.Transparent);
                secondNode.Pen = new(Color.Transparent);
                secondNode.Shape = Shapes.Rectangle;

                thirdNode.Text = sqlPrinter.hostname;
                thirdNode.Font = new("arial", 20);
                thirdNode.Brush = new SolidBrush(Color.Transparent);
                thirdNode.Pen = new(Color.Transparent);
                thirdNode.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Non-AD printer cards use the same grid as the other card methods, but show the IP in
        /// bold, followed by the host name and comment.
        /// </summary>
        public static int AddNonadprinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            int maxY = y;
            Image printerImage = Resources.vsd_printer;
            y = y + 60;
            int maxComputersPerLine = 7;

            string domainName = string.Empty;
            string osName = string.Empty;
            if (!string.IsNullOrEmpty(caption))
            {
                int width = 560;
                if (printers.Count < 5)
                {
                    width = 280;
                }
                ShapeNode descriptionTextNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, width, 40));
                descriptionTextNode.Text = caption;
                descriptionTextNode.TextFormat.Alignment = StringAlignment.Near;
                descriptionTextNode.Brush = new SolidBrush(Color.Transparent);
                descriptionTextNode.Pen = new(Color.Transparent);
                descriptionTextNode.Font = new("arial", 30);

                descriptionTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                descriptionTextNode.ShadowOffsetX = 0;
                descriptionTextNode.ShadowOffsetY = 0;
            }
            for (int i = 0; i < printers.Count; i++)
            {
                SqlPrinter sqlPrinter = printers[i];
                if (i > 0 && i % maxComputersPerLine == 0)
                {
                    y = y + 120;
                }
                int x = leftMargin + (i % maxComputersPerLine) * 100;
                ShapeNode descriptionNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                descriptionNode.Image = printerImage;
                descriptionNode.ImageAlign = ImageAlign.TopCenter;
                descriptionNode.Brush = new SolidBrush(Color.Transparent);
                descriptionNode.Pen = new(Color.Transparent);
                descriptionNode.Shape = Shapes.Rectangle;

                ShapeNode secondNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode thirdNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder printerStringBuilder = new();

                // The IP is the card heading here, matching the IP order the caller sorted this
                // list into.
                secondNode.Text = sqlPrinter.ip;
                secondNode.Font = new("arial", 28);
                secondNode.Font = new(secondNode.Font, FontStyle.Bold);
                secondNode.Brush = new SolidBrush(Color.Transparent);
                secondNode.Pen = new(Color.Transparent);
                secondNode.Shape = Shapes.Rectangle;

                thirdNode.Text = sqlPrinter.hostname + Environment.NewLine + sqlPrinter.comment;
                thirdNode.Font = new("arial", 20);
                thirdNode.Brush = new SolidBrush(Color.Transparent);
                thirdNode.Pen = new(Color.Transparent);
                thirdNode.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Network device cards use the same grid, but each shows only the network device icon and
        /// the scan record's IP, with no detail text block.
        /// </summary>
        public static int AddDeviceDetails(Diagram doc, AssessmentData data, List<SqlScanRecord> scanRecords, int y, string caption = "")
        {
            int maxY = y;
            Image printerImage = Resources.vsd_netdev;
            y = y + 60;
            int maxComputersPerLine = 7;

            string domainName = string.Empty;
            string osName = string.Empty;
            if (!string.IsNullOrEmpty(caption))
            {
                string imageText = caption;

                int width = 560;
                if (scanRecords.Count < 5)
                {
                    width = 280;
                }
                ShapeNode descriptionTextNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, width, 40));
                descriptionTextNode.Text = imageText;
                descriptionTextNode.TextFormat.Alignment = StringAlignment.Near;
                descriptionTextNode.Brush = new SolidBrush(Color.Transparent);
                descriptionTextNode.Pen = new(Color.Transparent);
                descriptionTextNode.Font = new("arial", 30);

                descriptionTextNode.ShadowBrush = new SolidBrush(Color.Transparent);
                descriptionTextNode.ShadowOffsetX = 0;
                descriptionTextNode.ShadowOffsetY = 0;
            }
            for (int i = 0; i < scanRecords.Count; i++)
            {
                SqlScanRecord scanRecord = scanRecords[i];
                if (i > 0 && i % maxComputersPerLine == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + (i % maxComputersPerLine) * 100;
                ShapeNode descriptionNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                descriptionNode.Image = printerImage;
                descriptionNode.ImageAlign = ImageAlign.TopCenter;
                descriptionNode.Brush = new SolidBrush(Color.Transparent);
                descriptionNode.Pen = new(Color.Transparent);
                descriptionNode.Shape = Shapes.Rectangle;

                // The IP is the only text on a device card.
                ShapeNode secondNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);

                secondNode.Text = scanRecord.Ip;
                secondNode.Font = new("arial", 28);
                secondNode.Font = new(secondNode.Font, FontStyle.Bold);
                secondNode.Brush = new SolidBrush(Color.Transparent);
                secondNode.Pen = new(Color.Transparent);
                secondNode.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Builds every page in order. It starts with the summary overview when domains exist.
        /// Then, for each domain, come workstation OS pages, server OS pages and the domain's AD
        /// printer pages. After all domains come the non-AD printer pages and the network device
        /// pages. Every section opens with a compact overview header that highlights its group, and
        /// cards continue onto extra pages of 49 after a first page of 42.
        /// </summary>
        public static List<Diagram> GenerateAssessmentDiagrams(int reportType, AssessmentData data, bool onlySummary, VulnerabilityScan vulnData)
        {
            List<Diagram> documents = new();
            System.Globalization.CultureInfo originalThreadCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                // An empty culture falls back to en-US. An unknown culture name throws, is caught,
                // and leaves the current culture in place.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
            }
            catch
            {
            }

            // Summary diagram; it is added to the list only when at least one domain exists.
            Diagram doc = new();
            doc.BackBrush = new SolidBrush(Color.Transparent);

            // First Page
            int deviceCount = data.GetScanRecords().Count;
            int nonadprinterCount = 0;
            // The device count, read just above, appears in every overview header and drives the
            // device pages. The printer dictionary is read once and reused for the non-AD section
            // and each domain's AD printers.
            SortedDictionary<string, List<SqlPrinter>> allPrintersDictionary = data.GetPrinters(true);
            List<SqlPrinter> nonad = new();
            // Every printer key starting with "Networked" (case-sensitive) counts as non-AD. Their
            // lists are merged into one list, which is then sorted with SqlPrinterComparerByIp.
            foreach (var item in allPrintersDictionary.Keys)
            {
                if (item.StartsWith("Networked"))
                {
                    nonadprinterCount += allPrintersDictionary[item].Count;
                    nonad.AddRange(allPrintersDictionary[item]);
                }
            }
            SqlPrinterComparerByIp nonadIpAsNumberComparer = new();
            nonad.Sort(nonadIpAsNumberComparer);
            int y = 0;
            // With no domains, the summary and per-domain pages are skipped, but the non-AD
            // printer and device sections still run.
            if (data.GetDomains().Count > 0)
            {
                int x = AddDomainGraph(doc, data, null, 50, deviceCount, nonadprinterCount);
                documents.Add(doc);

                // Domains
                foreach (SqlDomain domain in data.GetDomains())
                {
                    // The same thirty-day filter as the overview, so the pages and the header
                    // counts agree.
                    Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(domain, data.runDate, data);
                    List<string> workStationOs = new();
                    List<string> serverOs = new();
                    List<string> osList = new();
                    // Workstation OS keys are collected first and server keys after, so
                    // workstation pages come first. Within each group the keys follow the
                    // dictionary's order.
                    foreach (string os in osDictionary.Keys)
                    {
                        if (os.ToUpper().Contains("SERVER"))
                        {
                            serverOs.Add(os);
                        }
                        else
                        {
                            workStationOs.Add(os);
                        }
                    }
                    osList.AddRange(workStationOs);
                    osList.AddRange(serverOs);

                    // Each OS key gets a new diagram, headed by the compact overview with that key
                    // highlighted and followed by its computer cards.
                    foreach (string os in osList)
                    {
                        doc = new();
                        doc.BackBrush = new SolidBrush(Color.Transparent);
                        y = 50;
                        y = AddDomainGraph(doc, data, os, y, deviceCount, nonadprinterCount);
                        // Computers
                        List<Computer> computers = osDictionary[os];
                        // The first page holds 42 cards below the header; later pages hold 49. The
                        // loop step is read after the body, so the value changed on page two
                        // applies from then on. For example, 100 computers give pages of items
                        // 0–41, 42–90 and 91–99.
                        int maxComputersPerSlide = 42;
                        for (int count = 0; count < computers.Count; count = count + maxComputersPerSlide)
                        {
                            if (count > 0)
                            {
                                doc = new Diagram();
                                doc.BackBrush = new SolidBrush(Color.Transparent);
                                y = 50;
                                maxComputersPerSlide = 49;
                            }
                            List<Computer> computerList = new();
                            int i = count;
                            int j = maxComputersPerSlide;
                            // The last chunk is trimmed to the remaining items so GetRange stays
                            // in bounds.
                            if (i + j > computers.Count)
                            {
                                j = computers.Count - i;
                            }
                            computerList.AddRange(computers.GetRange(count, j));

                            // The first chunk continues 10 below the header on the same diagram.
                            // Later chunks start at the top with the OS key as a caption.
                            if (count == 0)
                            {
                                y = AddComputerDetails(reportType, doc, data, os, computerList, y + 10, "");
                            }
                            else
                            {
                                y = AddComputerDetails(reportType, doc, data, os, computerList, 0, os);
                            }
                            documents.Add(doc);
                        }
                    }

                    // Printers
                    List<SqlPrinter> printers = new();
                    // This domain's AD printers are read by the key built from the uppercase
                    // domain name and " (from Active Directory)". If the key is absent, there are
                    // no printer pages for the domain.
                    if (allPrintersDictionary.ContainsKey(domain.name.ToUpper() + " (from Active Directory)"))
                    {
                        printers.AddRange(allPrintersDictionary[domain.name.ToUpper() + " (from Active Directory)"]);
                    }
                    // Printer pages follow the same 42-then-49 paging as computers, headed by an
                    // overview with the "Printers" group highlighted.
                    if (printers.Count > 0)
                    {
                        doc = new();
                        doc.BackBrush = new SolidBrush(Color.Transparent);
                        y = 50;
                        y = AddDomainGraph(doc, data, IL8NHelper._getstring(category, "S8", "Printers") + "| ", y, deviceCount, nonadprinterCount);
                        // The first printer chunk shares the header diagram; later chunks start
                        // fresh pages titled "Printers".
                        int maxPrintersPerSlide = 42;
                        for (int count = 0; count < printers.Count; count = count + maxPrintersPerSlide)
                        {
                            if (count > 0)
                            {
                                doc = new();
                                doc.BackBrush = new SolidBrush(Color.Transparent);
                                y = 50;
                                maxPrintersPerSlide = 49;
                            }
                            List<SqlPrinter> printerList = new();
                            int i = count;
                            int j = maxPrintersPerSlide;
                            if (i + j > printers.Count)
                            {
                                j = printers.Count - i;
                            }
                            printerList.AddRange(printers.GetRange(count, j));

                            if (count == 0)
                            {
                                y = AddPrinterDetails(doc, data, printerList, y + 10, "");
                            }
                            else
                            {
                                y = AddPrinterDetails(doc, data, printerList, 0, IL8NHelper._getstring(category, "S8", "Printers"));
                            }
                            documents.Add(doc);
                        }
                    }
                }
            }
            // The non-AD printer section comes after all domains and uses the merged, IP-sorted
            // list, paged 42 then 49 like the others.
            if (nonadprinterCount > 0)
            {
                int maxNonadprintersPerSlide = 42;
                doc = new();
                doc.BackBrush = new SolidBrush(Color.Transparent);
                y = 50;
                y = AddDomainGraph(doc, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", y, deviceCount, nonadprinterCount);
                // The first chunk sits 10 below the header; later chunks get a "Non A/D Printers"
                // title at the top.
                for (int count = 0; count < nonad.Count; count = count + maxNonadprintersPerSlide)
                {
                    if (count > 0)
                    {
                        doc = new();
                        doc.BackBrush = new SolidBrush(Color.Transparent);
                        y = 50;
                        maxNonadprintersPerSlide = 49;
                    }
                    List<SqlPrinter> printerList = new();
                    int i = count;
                    int j = maxNonadprintersPerSlide;
                    if (i + j > nonad.Count)
                    {
                        j = nonad.Count - i;
                    }
                    printerList.AddRange(nonad.GetRange(count, j));

                    if (count == 0)
                    {
                        AddNonadprinterDetails(doc, data, printerList, y + 10, "");
                    }
                    else
                    {
                        AddNonadprinterDetails(doc, data, printerList, 0, IL8NHelper._getstring(category, "S10", "Non A/D Printers"));
                    }
                    documents.Add(doc);
                }
            }
            {
                // Network device pages list the scan records in the order GetScanRecords returns
                // them, paged the same way.
                List<SqlScanRecord> scanRecords = data.GetScanRecords();
                if (deviceCount > 0)
                {
                    int maxNonadprintersPerSlide = 42;
                    doc = new();
                    doc.BackBrush = new SolidBrush(Color.Transparent);
                    y = 50;
                    y = AddDomainGraph(doc, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", y, deviceCount, nonadprinterCount);
                    // deviceCount was taken from the same scan records, so GetRange stays within
                    // this list as long as the count hasn't changed between the two reads.
                    for (int count = 0; count < deviceCount; count = count + maxNonadprintersPerSlide)
                    {
                        if (count > 0)
                        {
                            doc = new();
                            doc.BackBrush = new SolidBrush(Color.Transparent);
                            y = 50;
                            maxNonadprintersPerSlide = 49;
                        }
                        List<SqlScanRecord> scanRecordList = new();
                        int i = count;
                        int j = maxNonadprintersPerSlide;
                        if (i + j > deviceCount)
                        {
                            j = deviceCount - i;
                        }
                        scanRecordList.AddRange(scanRecords.GetRange(count, j));

                        if (count == 0)
                        {
                            y = AddDeviceDetails(doc, data, scanRecordList, y + 10, "");
                        }
                        else
                        {
                            y = AddDeviceDetails(doc, data, scanRecordList, 0, IL8NHelper._getstring(category, "S14", "Network Devices"));
                        }
                        documents.Add(doc);
                    }
                }
            }

            // Pages come out in creation order; the Word and zip outputs keep this order.
            return documents;
        }

    }
}
