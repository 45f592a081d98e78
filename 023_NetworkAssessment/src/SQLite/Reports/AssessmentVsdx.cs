/*
 * Builds a multi-page Visio site diagram of an assessment. GenerateAssessmentVsdx opens an
 * embedded template as a temporary package, GenerateAssessmentDiagrams fills its pages, and the
 * saved bytes are copied to the caller's stream. Each page starts with a graph of the site, its
 * domains, device groups and operating systems. AddDomainGraph and AddOverviewShapes lay that
 * graph out as SiteDiagramNode objects in diagram units, scale it to fit, and WriteNodesToXml
 * turns it into shapes and connectors. Below the graph, the detail methods draw a six-column grid
 * of cards for computers, printers or network devices. One SiteDiagramVariables instance carries
 * the document, per-page image references and per-computer issue lists through every call.
 */
using System;
using System.IO;
using System.Text;
using Independentsoft.Office;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetworkAssessment.Reports.Util.Visio;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.IL8N;
using System.Xml.Linq;
using System.Drawing;
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.SQLite.Reports {
    public class AssessmentVsdx {
        /// <summary>
        /// The site and domain icons are scaled once, when the class loads, to fit inside a 75 by
        /// 75 box with their aspect ratio kept. The workstation, server, network device and printer
        /// icons are used at their resource size.
        /// </summary>
        private static Image siteImage = resizeImage(Properties.Resources.vsd_site, new Size(75, 75));
        private static Image domainImage = resizeImage(Properties.Resources.vsd_domain, new Size(75, 75));
        private static Image computerImage = Properties.Resources.vsd_workstation;
        private static Image serverImage = Properties.Resources.vsd_server;
        private static Image netdevImage = Properties.Resources.vsd_netdev;
        private static Image printerImage = Properties.Resources.vsd_printer;

        /// <summary>
        /// leftMargin is in diagram units, while topY and leftX are page coordinates. A diagram Y
        /// becomes topY minus Y over a divisor, so larger Y values land lower on the page.
        /// </summary>
        private static int leftMargin = 10;
        private static float topY = 11.5f;
        private static float leftX = 0f;
        /// <summary>
        /// The graph divides diagram units by scaleDivisor and the card grids divide by
        /// detailScaleDivisor. Graph icon sizes are divided by imageScaleDivisor and then by
        /// scaleDivisor. For example, a graph node 40 wide becomes 40 / 31 ≈ 1.29 page units, and a
        /// 75-wide icon becomes 75 / 3 / 31 ≈ 0.81.
        /// </summary>
        private static float scaleDivisor = 31f; //Diagram specific
        private static float detailScaleDivisor = 75f; //Detail specific
        private static float imageScaleDivisor = 3f; //Image specific

        //Settings indices
        private const int textNodeMaster = 2;
        /// <summary>
        /// These are template master indices. textNodeMaster backs the node, card, banner and
        /// highlight shapes, connectorMaster every link, and backgroundMaster the rounded frame
        /// behind the graph. WriteNodesToXml writes the literal 2 for graph nodes, which equals
        /// textNodeMaster.
        /// </summary>
        private const int connectorMaster = 4;
        private const int backgroundMaster = 7;

        /// <summary>
        /// Holds per-run state shared by every drawing method. The first four fields come from the
        /// caller. The two issue dictionaries start empty and are filled, keyed by computer Id, by
        /// GetIssueDetails at the start of GenerateAssessmentDiagrams. The six private dictionaries
        /// cache, per page number, the image reference returned by doc.AddImageToPage, so each icon
        /// is registered at most once per page.
        /// </summary>
        public class SiteDiagramVariables {
            public IReportStyle _reportStyle;
            public Survey.Model.Survey issueExceptionWorksheet;
            public String[] savedServices;
            public Issue.ReportParameterCollection reportParameterCollection;
            public Dictionary<int, List<NetworkAssessment.Util.IssueDetail>> computerIdsIssuesDictionary;
            public Dictionary<int, List<NetworkAssessment.Util.IssueDetail>> computerIdsIssueExceptionsDictionary;

            /// <summary>
            /// This must be assigned before any of the image reference methods below is called,
            /// because GetImageRef registers images through it.
            /// </summary>
            public VisioDocument doc;
            private Dictionary<int, string> siteImageRefs = new Dictionary<int, string>();
            private Dictionary<int, string> domainImageRefs = new Dictionary<int, string>();
            private Dictionary<int, string> computerImageRefs = new Dictionary<int, string>();
            private Dictionary<int, string> serverImageRefs = new Dictionary<int, string>();
            private Dictionary<int, string> netdevImageRefs = new Dictionary<int, string>();
            private Dictionary<int, string> printerImageRefs = new Dictionary<int, string>();

            /// <summary>
            /// Each of these six accessors returns the reference for one icon on the given page.
            /// Each hands GetImageRef that icon's bitmap, file name and its own cache.
            /// </summary>
            public string SiteImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.siteImage, "site.png", siteImageRefs);
            }

            public string DomainImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.domainImage, "domain.png", domainImageRefs);
            }

            public string ComputerImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.computerImage, "computer.png", computerImageRefs);
            }

            public string ServerImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.serverImage, "server.png", serverImageRefs);
            }

            public string NetDevImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.netdevImage, "netdev.png", netdevImageRefs);
            }

            public string PrinterImageRef(int page) {
                return GetImageRef(page, AssessmentVsdx.printerImage, "printer.png", printerImageRefs);
            }

            /// <summary>
            /// Returns the cached reference when the page already has one. Otherwise it registers
            /// the icon on that page. Only the first page to request a given icon passes the
            /// bitmap; later pages pass null with the same file name. Example: ComputerImageRef(1)
            /// passes the bitmap, ComputerImageRef(2) passes null, and a second ComputerImageRef(2)
            /// returns the cached value without calling the document.
            /// </summary>
            private string GetImageRef(int page, Image image, string imageName, Dictionary<int, string> refDict) {
                if (refDict.ContainsKey(page)) {
                    return refDict[page];
                }
                else if (refDict.Any()) {
                    var imageRef = doc.AddImageToPage(page, imageName, null);

                    refDict.Add(page, imageRef);
                    return imageRef;
                }

                var newImageRef = doc.AddImageToPage(page, imageName, image);

                refDict.Add(page, newImageRef);
                return newImageRef;
            }
        }

        /// <summary>
        /// Describes a box in the domain graph in diagram units, before scaling. X and Y are its
        /// top-left corner, with Y growing downward, and WriteNodesToXml converts the box to a page
        /// shape pinned at its centre. ImageRef, ImageWidth, ImageHeight and ImageOffset describe
        /// an optional icon pinned to that shape. TextSize is divided by 72 when written. Links
        /// become connectors from this node to each target.
        /// </summary>
        public class SiteDiagramNode {
            public float X;
            public float Y;
            public float Width;
            public float Height;
            public string ImageRef;
            public string Text;
            public string Tag;
            public float ImageOffset;
            public float ImageWidth;
            public float ImageHeight;
            public float TextSize = 10f;
            public List<SiteDiagramLink> Links = new List<SiteDiagramLink>();
            /// <summary>
            /// CenteredText selects vertical text alignment 1 instead of 2. Highlighted makes
            /// WriteNodesToXml add a yellow box of the same size, pinned to the node.
            /// </summary>
            public bool CenteredText = false;
            public bool Highlighted = false;
        }

        /// <summary>
        /// Describes a connector from the owning node to TargetNode. StraightLine draws a direct
        /// connector. Otherwise a right-angle connector is drawn whose bend uses VerticalSpace
        /// divided by scaleDivisor, or half the vertical distance between the connection points
        /// when VerticalSpace is null.
        /// </summary>
        public class SiteDiagramLink {
            public SiteDiagramNode TargetNode;
            public bool StraightLine;
            public float? VerticalSpace = null;
        }

        /// <summary>
        /// This is the category for IL8NHelper lookups; each call also passes its own English
        /// fallback text.
        /// </summary>
        static string category = "AssessmentVsd";
        //This is specific to the style of page
        public const int NetworkSiteDiagramReportInt = 0;
        /// <summary>
        /// These report-type values are passed through GenerateAssessmentDiagrams to
        /// AddComputerDetails. GenerateAssessmentVsdx uses the network value.
        /// </summary>
        public const int CMMCSiteDiagramReportInt = 1;
        /// <summary>
        /// Writes a finished .vsdx to outStream. The template is created as a package at
        /// workingDirectory\temp.vsdx and filled. After SavePackage, the whole file is read back,
        /// copied to the stream and deleted. Any exception from generation, saving or file access
        /// is printed to the console and not rethrown, so the caller sees no error and the stream
        /// may receive nothing. The delete runs only after a successful write.
        /// </summary>
        public static void GenerateAssessmentVsdx(IReportStyle reportStyle, Stream outStream, AssessmentData data, String workingDirectory, 
            Survey.Model.Survey issueExceptionWorksheetPassed, String[] savedServicesPassed, Issue.ReportParameterCollection reportParameterCollection) {

            var siteDiagramVariables = new SiteDiagramVariables();
            siteDiagramVariables._reportStyle = reportStyle;
            siteDiagramVariables.issueExceptionWorksheet = issueExceptionWorksheetPassed;
            siteDiagramVariables.savedServices = savedServicesPassed;
            siteDiagramVariables.reportParameterCollection = reportParameterCollection;
            siteDiagramVariables.computerIdsIssuesDictionary = new Dictionary<int, List<NetworkAssessment.Util.IssueDetail>>();
            siteDiagramVariables.computerIdsIssueExceptionsDictionary = new Dictionary<int, List<NetworkAssessment.Util.IssueDetail>>();

            // The name inside the working directory is fixed, so runs that share one directory use
            // the same file path.
            string outPath = workingDirectory + "\\temp.vsdx";

            var template = Properties.Resources.siteDiagramVisioTemplate;

            try {
                // The document keeps outPath as its package location. It is also stored in the
                // shared variables so that the image and shape helpers reach the same document.
                var doc = VisioDocument.CreateFromTemplate(template, outPath);
                siteDiagramVariables.doc = doc;

                // The summary flag and scan data are passed as false and null, and the report type
                // is the network site diagram.
                GenerateAssessmentDiagrams(doc, data, false, null, siteDiagramVariables, NetworkSiteDiagramReportInt);
                // Writes the package to outPath, so that the read below picks up every generated
                // page.
                doc.SavePackage();

                var bytes = System.IO.File.ReadAllBytes(outPath);

                outStream.Write(bytes, 0, bytes.Length);

                // Deletion happens only after the bytes have been copied to the stream.
                System.IO.File.Delete(outPath);
            }
            catch(Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Fills the document page by page. Page 1 gets the overview graph, but only when at least
        /// one domain has a name. For each domain there is then one page per operating system and
        /// one for its Active Directory printers. After that come one page for all networked, non
        /// A/D printers and one for all scanned devices. Each added page repeats the graph in a
        /// compact size with its own group highlighted, and puts the detail cards below it.
        /// </summary>
        public static void GenerateAssessmentDiagrams(VisioDocument document, AssessmentData data, bool onlySummary, VulnerabilityScan vulnData, SiteDiagramVariables variables, Int32 reportType) {        

            try {
                // Sets the thread culture for everything that follows, including the short run
                // date on the cards and float parsing of shape cells. An empty culture falls back
                // to en-US. A culture name the CultureInfo constructor rejects is swallowed by the
                // empty catch, leaving the thread's previous culture.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
            }
            catch { }

            //Initializes the computerIdsIssuesDictionary & computerIdsIssueExceptionsDictionary in the IR variables 
            NetworkLargeAssetDetailReport.GetIssueDetails(data, variables.issueExceptionWorksheet,
                null, variables._reportStyle, variables.savedServices, variables.reportParameterCollection,
                new NetworkLargeAssetDetailReportVariables(), variables.computerIdsIssuesDictionary, variables.computerIdsIssueExceptionsDictionary);

            // This page counter is passed by ref to VisioXMLUtil.AddPage and advanced after each
            // save. The same value then names the page for image references, resizing and saving.
            var page = 1;

            var doc = document.GetPage(page);
            // The scan record count feeds the Devices node in every graph and decides whether a
            // device page is added at the end.
            var deviceCount = data.GetScanRecords().Count;

            var nonadprinterCount = 0;

            var printers = data.GetPrinters(true);
            var networkedPrinters = new List<SqlPrinter>();

            // Printer groups are keyed by name. Every group whose key starts with "Networked" is
            // merged into one list and counted as non A/D printers. Groups named after a domain
            // are handled per domain below.
            foreach (var key in printers.Keys) {
                if (key.StartsWith("Networked")) {
                    nonadprinterCount += printers[key].Count;
                    networkedPrinters.AddRange(printers[key]);
                }
            }
            SqlPrinterComparerByIp sqlPrinterComparerByIp = new SqlPrinterComparerByIp();
            // The merged list is sorted by IP with SqlPrinterComparerByIp, so the non A/D printer
            // cards follow that order.
            networkedPrinters.Sort(sqlPrinterComparerByIp);

            var domains = data.GetDomainsWithNameOrShortNameFilled();
            // Without any named domain, page 1 gets no overview and no per-OS or A/D printer pages
            // are added. Only the non A/D printer and device pages can still appear.
            if (domains.Count > 0) {
                // A null OS name selects the large overview layout, with counts in the labels. The
                // height it returns is overwritten before any later use.
                var y = AddDomainGraph(doc, page, data, null, 50, deviceCount, nonadprinterCount, variables);
                document.SavePage(page, doc);

                foreach (var domain in domains) {
                    // Keys are domain name, '|', OS value. The values are computers logged in
                    // within thirty days of the run date, so a domain whose computers are all
                    // older yields no OS pages.
                    var osDictionary = GetOsDictionary(domain, data.runDate, data);

                    //Put servers at the end
                    var osList = new List<string>();
                    var serverList = new List<string>();
                    var organizedOsList = new List<string>();

                    // Server keys are moved after the workstation keys; within each group the
                    // dictionary's enumeration order is kept. The test looks for SERVER anywhere
                    // in the whole key, domain part included, ignoring case.
                    foreach (var os in osDictionary.Keys) {
                        if (os.ToUpper().Contains("SERVER")) {
                            serverList.Add(os);
                            continue;
                        }

                        osList.Add(os);
                    }

                    organizedOsList.AddRange(osList);
                    // organizedOsList therefore holds every key exactly once: first those without
                    // SERVER, then those with it.
                    organizedOsList.AddRange(serverList);

                    foreach (var os in organizedOsList) {
                        // Each OS gets its own page. The compact graph at the top highlights the
                        // branch node whose key equals os.
                        var osPage = VisioXMLUtil.AddPage(document, ref page);

                        y = 50;
                        // With y reset to 50, the compact graph returns 50 + 25 + 15 + 50 + 50 =
                        // 190. The cards then receive y = 310, and AddComputerDetails adds 120
                        // twice, placing the first row at 550.
                        y = AddDomainGraph(osPage, page, data, os, y, deviceCount, nonadprinterCount, variables);
                        var computers = osDictionary[os];
                        y = AddComputerDetails(reportType, osPage, page, data, os, computers, y + 120, "", variables);
                        
                        // The page is fitted to its drawn contents before it is saved back into
                        // the document.
                        VisioXMLUtil.ResizePageToMatchContents(document, page, osPage);
                        document.SavePage(page, osPage);

                        page += 1;
                    }

                    var domainNetPrinters = new List<SqlPrinter>();
                    // The domain's A/D printer group is found by the upper-cased domain name plus
                    // this suffix. The same name and suffix are compared upper-cased in
                    // AddDomainGraph.
                    var domainNetPrintersKey = domain.name.ToUpper() + " (from Active Directory)";
                    if (printers.ContainsKey(domainNetPrintersKey)) {
                        domainNetPrinters.AddRange(printers[domainNetPrintersKey]);
                    }
                    if (domainNetPrinters.Count > 0) {
                        var printerPage = VisioXMLUtil.AddPage(document, ref page);

                        y = 50;
                        // The label is the localized "Printers" text followed by "| ". The graph
                        // therefore splits it into that text and a single space. That non-empty
                        // second part keeps the server and workstation totals out of the head node
                        // labels.
                        y = AddDomainGraph(printerPage, page, data, IL8NHelper._getstring(category, "S8", "Printers") + "| ", y, deviceCount, nonadprinterCount, variables);
                        y = AddPrinterDetails(printerPage, page, data, domainNetPrinters, y + 120, "", variables);

                        VisioXMLUtil.ResizePageToMatchContents(document, page, printerPage);
                        document.SavePage(page, printerPage);
                        page += 1;
                    }
                }
            }

            // The non A/D page lists every networked printer across all domains, in IP order. The
            // height AddNonadprinterDetails returns is discarded because nothing else goes on this
            // page.
            if (nonadprinterCount > 0) {
                var nonadprinterPage = VisioXMLUtil.AddPage(document, ref page);

                var y = 50;
                y = AddDomainGraph(nonadprinterPage, page, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", y, deviceCount, nonadprinterCount, variables);
                AddNonadprinterDetails(nonadprinterPage, page, data, networkedPrinters, y + 120, "", variables);

                VisioXMLUtil.ResizePageToMatchContents(document, page, nonadprinterPage);
                document.SavePage(page, nonadprinterPage);
                page += 1;
            }

            // deviceCount came from an earlier GetScanRecords call; the list drawn here comes from
            // this second call.
            var devices = data.GetScanRecords();
            if (deviceCount > 0) {
                var devicePage = VisioXMLUtil.AddPage(document, ref page);

                var y = 50;
                y = AddDomainGraph(devicePage, page, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", y, deviceCount, nonadprinterCount, variables);
                y = AddDeviceDetails(devicePage, page, data, devices, y + 120, "", variables);

                VisioXMLUtil.ResizePageToMatchContents(document, page, devicePage);
                document.SavePage(page, devicePage);
                page += 1;
            }
        }

        /**
         * Returns a Dictionary<string, List<Computer>> of "domain|operating system" keys mapped to the domain's computers logged in within thirty days of the given runDate
         */
        private static Dictionary<string, List<Computer>> GetOsDictionary(SqlDomain d, DateTime runDate, AssessmentData data) {
            // Each key's list is filled in the order of the sorted computer list, so the card grid
            // follows that order.
            var osDictionary = new Dictionary<string, List<Computer>>();

            var computers = data.GetComputerDetailsByDomain(d.id);
            // Computer's default comparison orders the domain's computers before they are grouped.
            computers.Sort();

            foreach (Computer c in computers) {
                // A computer that throws while it is tested or keyed is logged and skipped, and
                // the remaining computers are still grouped.
                try {
                    if (!c.IsLoggedWithinThirtyDaysCount(runDate))
                        continue;

                    // For example, a domain named CORP and the OS value Windows 10 Pro give the
                    // key "CORP|Windows 10 Pro". The graph shows the part after the '|'.
                    string key = d.Name + "|" + c.osBestValue;

                    if (!osDictionary.ContainsKey(key)) {
                        osDictionary.Add(key, new List<Computer>());
                    }

                    osDictionary[key].Add(c);
                }
                catch (Exception ex) {
                    ReportLogger.Log("Error getting operating systems: " + ex);
                }
            }

            return osDictionary;
        }

        /// <summary>
        /// Scales the image to fit inside size while keeping its aspect ratio, using the smaller of
        /// the width and height ratios. Example: a 150 by 100 image fitted into 75 by 75 gives
        /// ratios 0.5 and 0.75, so 0.5 is used and the result is 75 by 50. Target sizes are
        /// truncated to int, and a source smaller than the box is enlarged. The source image is not
        /// disposed here.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size) {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = (float)size.Width / (float)sourceWidth;
            nPercentH = (float)size.Height / (float)sourceHeight;

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // The new bitmap is drawn with high-quality bicubic interpolation over its full target
            // size.
            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((Image)b)) {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return b;
        }

        /// <summary>
        /// Draws the graph of site, domains, device groups and OS branches onto one page's XML. It
        /// returns a height in unscaled diagram units, which callers use to place the cards below.
        /// A null or empty selectedOsName selects the large overview layout. Any other value, of
        /// the form label|detail, selects the compact layout and adds two header text boxes from
        /// its parts. Nodes are laid out first, then shrunk by one common factor to fit, and only
        /// then written.
        /// </summary>
        public static int AddDomainGraph(XDocument doc, int page, AssessmentData data, string selectedOsName, int y, int deviceCount, int nonadprinterCount, SiteDiagramVariables variables) {

            // height stays at y when there are no domains, because only the domain loop updates
            // it.
            int height = y;
            int yOffset = y;

            //Node paremeters, these vary based on whether or not this is site diagram or OS diagram
            var nodeWidth = 40;
            var nodeHeight = 40;

            int subItemVerticalWidth = 100;
            var osVerticalSpace = 0;

            var imageVerticalOffset = 8;

            float imageHeight = 75f;
            float imageWidth = 75f;
            // The compact layout shrinks the node boxes, the vertical spacing and the icons, and
            // the site and domain labels drop to size 5 text.
            if (!string.IsNullOrEmpty(selectedOsName)) {
                subItemVerticalWidth = 50;
                nodeWidth = 25;
                nodeHeight = 15;
                imageVerticalOffset = 5;

                imageHeight = 25f;
                imageWidth = 30f;
            }

            // Registers the site, domain and computer icons on this page through the per-page
            // cache before any shape refers to them.
            var siteImageRef = variables.SiteImageRef(page);
            var domainImageRef = variables.DomainImageRef(page);
            var computerImageRef = variables.ComputerImageRef(page);

            var localSiteNode = new SiteDiagramNode {
                X = leftMargin,
                Y = y,
                Width = nodeWidth,
                Height = nodeHeight,
                ImageHeight = imageHeight,
                ImageWidth = imageWidth,
                Text = IL8NHelper._getstring(category, "S5", "Site"),
                ImageRef = siteImageRef,
                CenteredText = true
            };

            if (!string.IsNullOrEmpty(selectedOsName)) {
                localSiteNode.TextSize = 5f;
            }

            var domainNodes = new List<SiteDiagramNode>();
            var maxHorizontalSize = 0;
            var netdevNodes = new List<SiteDiagramNode>();
            var nonadprinterNodes = new List<SiteDiagramNode>();
            var allNodes = new List<SiteDiagramNode>();

            var printers = data.GetPrinters(true);

            var domains = data.GetDomainsWithNameOrShortNameFilled();
            // Every domain node starts at the left margin, and its final X is set below once the
            // total width is known. domainTextCharSpace is zero, so Y is y plus half the spacing
            // and the height is the plain node height.
            foreach (var x in domains) {
                float domainTextCharSpace = 0;
                var domainNode = new SiteDiagramNode {
                    X = leftMargin,
                    Y = y + subItemVerticalWidth / 2 - domainTextCharSpace,
                    Width = nodeWidth,
                    Height = nodeHeight + domainTextCharSpace / 2,

                    ImageRef = domainImageRef,
                    ImageWidth = imageWidth,
                    ImageHeight = imageHeight,
                    ImageOffset = 5,

                    Text = x.Name
                };
                domainNodes.Add(domainNode);
                if (!string.IsNullOrEmpty(selectedOsName)) {
                    domainNode.TextSize = 5f;
                }

                var osDictionary = GetOsDictionary(x, data.runDate, data);

                // Counts the printers in the group whose key, upper-cased, equals this domain's
                // name plus " (FROM ACTIVE DIRECTORY)". If several keys match, the last one
                // enumerated wins.
                int domainPrinters = 0;
                foreach (KeyValuePair<string, List<SqlPrinter>> kvp in printers) {
                    string nonadprinterUCase = kvp.Key.ToUpper();
                    string netprinterUCase = x.name.ToUpper() + " (FROM ACTIVE DIRECTORY)";
                    if (nonadprinterUCase == netprinterUCase) {
                        domainPrinters = kvp.Value.Count;
                    }
                }

                // Branches start below the domain node. In the overview that is y + 75 + 40 + 20,
                // so 185 for y = 50. In compact mode it is y + 37 + 15 + 20, because 50 * 3 / 4
                // truncates to 37. allNodes is shared by ref, so branch columns keep counting
                // across domains. The out lists are replaced on each call, so after the loop they
                // hold the last domain's nodes.
                osVerticalSpace += AddOverviewShapes(doc, page, osDictionary, y + subItemVerticalWidth * 3 / 4 + nodeHeight + 20, ref maxHorizontalSize, domainNode, selectedOsName, domainPrinters, deviceCount, nonadprinterCount, out netdevNodes, ref allNodes, out nonadprinterNodes, variables);

                // For y = 50 the overview gives 50 + 50 + 40 + 100 + 50 = 290. The value depends
                // only on y and the layout, so every domain yields the same height.
                height = y + subItemVerticalWidth / 2 + nodeHeight + subItemVerticalWidth + 50;
            }

            allNodes.AddRange(netdevNodes);
            allNodes.AddRange(nonadprinterNodes);

            // These bounds cover only the head, branch, device and non A/D printer nodes; the site
            // and domain nodes are positioned from them.
            var outerBounds = GetOuterBounds(allNodes);

            //Positioning node
            var positioningSpace = height + 30;
            if (string.IsNullOrEmpty(selectedOsName)) {
                positioningSpace += 70;
            }
            var localSiteNodeBounds = new RectangleF(localSiteNode.X, localSiteNode.Y, localSiteNode.Width, localSiteNode.Height);
            // The site node's left edge goes to the left margin plus half that width. For example,
            // a width of 300 puts it at 10 + 150 = 160.
            localSiteNodeBounds.X = leftMargin + outerBounds.Width / 2;
            localSiteNode.X = localSiteNodeBounds.X;
            allNodes.Add(localSiteNode);

            outerBounds = GetOuterBounds(allNodes);

            for (int n = 0; n < domainNodes.Count; n++) {
                var domainNode = domainNodes[n];
                // Domains are spread evenly over the widened bounds: with a width of 300 and two
                // domains they land at 10 + 100 and 10 + 200. Each domain gets a straight
                // connector from the site node.
                var domainX = leftMargin + outerBounds.Width / (domainNodes.Count + 1) * (n + 1);

                domainNode.X = domainX;
                allNodes.Add(domainNode);

                var localToDomainLink = new SiteDiagramLink {
                    TargetNode = domainNode,
                    StraightLine = true
                };
                localSiteNode.Links.Add(localToDomainLink);
            }

            // Device and non A/D printer nodes are stacked in one column 5 units in from the right
            // edge. The column starts at the graph's original y and moves down by each node's
            // height.
            float subsectionNodeY = 0;
            foreach (var n in netdevNodes) {
                n.X = outerBounds.X + outerBounds.Width - n.Width - 5;
                n.Y = yOffset + subsectionNodeY;
                subsectionNodeY += n.Height;
            }
            foreach (var printer in nonadprinterNodes) {
                printer.X = outerBounds.X + outerBounds.Width - printer.Width - 5;
                printer.Y = yOffset + subsectionNodeY;
                subsectionNodeY += printer.Height;
            }

            //Header Text
            var serverText = string.Empty;
            var osText = string.Empty;
            // In compact mode the label before the first '|' becomes osText and the part after it
            // serverText. For an OS page that means the domain name and the OS value.
            if (!string.IsNullOrEmpty(selectedOsName)) {
                var osName = selectedOsName.Split(new char[] { '|' });
                osText = osName[0];
                serverText = osName[1];
            }

            var headerNodes = new List<SiteDiagramNode>();
            // In compact mode two text boxes are placed 20 units right of the graph, or at X 0
            // when there are no domains. The first holds osText in size 12 text, and the second,
            // 10 units lower, holds serverText.
            if (!string.IsNullOrEmpty(selectedOsName)) {
                float headerX = 0;
                int headerWidth = 100;
                if (domains.Count > 0) {
                    headerX = outerBounds.X + outerBounds.Width + 20;
                    headerWidth = 100;
                }
                var headerNode1 = new SiteDiagramNode {
                    X = headerX,
                    Y = y,
                    Width = headerWidth,
                    Height = 10,
                    Text = osText,
                    TextSize = 12
                };
                var headerNode2 = new SiteDiagramNode {
                    X = headerX,
                    Y = y + 10,
                    Width = headerWidth,
                    Height = 30,
                    Text = serverText
                };

                headerNodes.Add(headerNode1);
                headerNodes.Add(headerNode2);
            }

            // scale and maxHeight are limits in page units; multiplying them by scaleDivisor turns
            // them into diagram units.
            float scale = 8;
            float maxHeight = 11;

            if (!string.IsNullOrEmpty(selectedOsName)) {
                maxHeight = 4.5f;
            }

            var totalBounds = GetOuterBounds(allNodes.Union(headerNodes).ToList());
            //Space out all nodes to fit onto 1 page
            float fitScale = 1;
            // fitScale starts at 1 and can only shrink. For a graph 496 units wide, 8 * 31 / 496 =
            // 0.5, and the height limit may lower it further. Positions are multiplied too, so the
            // left margin and top offset shrink along with the nodes.
            fitScale = Math.Min(fitScale, scale * scaleDivisor / totalBounds.Width);
            fitScale = Math.Min(fitScale, maxHeight * scaleDivisor / totalBounds.Height);

            foreach (var n in allNodes.Union(headerNodes)) {
                n.X = n.X * fitScale;
                n.Y = n.Y * fitScale;

                n.Width = n.Width * fitScale;
                n.Height = n.Height * fitScale;
                n.ImageHeight = n.ImageHeight * fitScale;
                n.ImageWidth = n.ImageWidth * fitScale;
                n.ImageOffset = n.ImageOffset * fitScale;
                n.TextSize = n.TextSize * fitScale;
            }

            // The frame is sized from the scaled graph nodes without the header boxes, so the
            // headers stay outside it.
            outerBounds = GetOuterBounds(allNodes);

            allNodes.AddRange(headerNodes);

            // The header nodes are written together with the graph nodes. The background frame is
            // added only after every node and connector exists.
            WriteNodesToXml(variables.doc, doc, allNodes);

            AddBackgroundShape(variables.doc, doc, outerBounds);
            // The returned height is the unscaled value from the domain loop, not the bottom of
            // the scaled graph.
            return height;
        }

        /// <summary>
        /// Builds the nodes for one domain. These are the head nodes for servers, workstations, A/D
        /// printers, devices and non A/D printers, and one branch node per OS key, plus links from
        /// the domain to the heads and from the heads to the branches. Device and non A/D printer
        /// heads go only into the out lists, for AddDomainGraph to place. x advances once per OS
        /// key.
        /// </summary>
        public static int AddOverviewShapes(XDocument doc, int page, Dictionary<string, List<Computer>> osDictionary, int y, ref int x, SiteDiagramNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<SiteDiagramNode> netdevNodes, ref List<SiteDiagramNode> allNodes, out List<SiteDiagramNode> nonadprinterNodes, SiteDiagramVariables variables) {

            netdevNodes = new List<SiteDiagramNode>();
            nonadprinterNodes = new List<SiteDiagramNode>();

            var computerImageRef = variables.ComputerImageRef(page);
            var serverImageRef = variables.ServerImageRef(page);
            var netdevImageRef = variables.NetDevImageRef(page);
            var printerImageRef = variables.PrinterImageRef(page);

            var maxHorizontalSpace = 0;

            //Node paremeters, these vary based on whether or not this is site diagram or OS diagram
            var nodeWidth = 40;
            var nodeHeight = 30;

            int subItemVerticalSpace = 50;
            int serverYOffset = 140;
            int computerYOffset = 70;

            var imageVerticalOffset = 8;

            float imageHeight = 70f;
            float imageWidth = 70f;
            float miniImageHeight = 80f;
            float miniImageWidth = 60f;
            float imageVerticalOffset2 = 5f;
            float linkVerticalSpace = -10;

            int imageVerticalOffset3 = 0;
            int subNodesSpaceX = leftMargin + 100;
            int subNodesVerticalOffset = 40;

            var numServerOs = 0;
            var numWorkstationOs = 0;

            // Totals computers per group by testing the OS part of each key, after the '|', for
            // SERVER while ignoring case.
            foreach (var os in osDictionary.Keys) {
                var osName = os.Split(new char[] { '|' })[1];

                var serverOs = osName.ToUpper().Contains("SERVER");
                if (serverOs) {
                    numServerOs += osDictionary[os].Count;
                    continue;
                }

                numWorkstationOs += osDictionary[os].Count;
            }

            // The compact layout roughly halves the spacing, row offsets and icon sizes, and moves
            // the workstation row above the head line.
            if (!string.IsNullOrEmpty(selectedOsName)) {
                nodeWidth = 15;                
                nodeHeight = 11;
                subItemVerticalSpace = 25;
                serverYOffset = 60;
                computerYOffset = 25;

                imageVerticalOffset = 5;

                subNodesVerticalOffset = 5;
                imageVerticalOffset3 = -5;
                subNodesSpaceX = leftMargin + 25;

                imageHeight = 30f;
                imageWidth = 30f;
                miniImageHeight = 30f;
                miniImageWidth = 25f;

                imageVerticalOffset2 = 0;
                linkVerticalSpace = -5;
            }

            //Head Nodes
            string serverText = string.Empty;
            string osText = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName)) {
                var osName = selectedOsName.Split(new char[] { '|' });
                osText = osName[0];
                serverText = osName[1];
            }

            SiteDiagramNode serverNode = null;
            if (numServerOs > 0) {
                // Head nodes are lifted by 40% of the node height and made 20% taller. With
                // nodeHeight 30, the overview server head gets Y = y + 40 - 12 and Height 36. The
                // server head uses the subNodesVerticalOffset row, and the other heads use
                // imageVerticalOffset3.
                var sanitized = nodeHeight * 0.4f;
                serverNode = new SiteDiagramNode {
                    X = leftMargin,
                    Y = y + subNodesVerticalOffset - sanitized,
                    Width = nodeWidth,
                    Height = nodeHeight + sanitized / 2,

                    ImageRef = serverImageRef,
                    ImageHeight = miniImageHeight,
                    ImageWidth = miniImageWidth,
                    ImageOffset = imageVerticalOffset2
                };
                allNodes.Add(serverNode);
            }

            SiteDiagramNode workstationNode = null;
            if (numWorkstationOs > 0) {
                var sanitized = nodeHeight * 0.4f;
                workstationNode = new SiteDiagramNode {
                    X = leftMargin + subItemVerticalSpace,
                    Y = y + imageVerticalOffset3 - sanitized,
                    Width = nodeWidth,
                    Height = nodeHeight + sanitized / 2,

                    ImageRef = computerImageRef,
                    ImageHeight = imageHeight,
                    ImageWidth = imageWidth,
                    ImageOffset = imageVerticalOffset2
                };
                allNodes.Add(workstationNode);
            }

            SiteDiagramNode printersNode = null;
            if (printerCount > 0) {
                var sanitized = nodeHeight * 0.4f;
                printersNode = new SiteDiagramNode {
                    X = leftMargin + subItemVerticalSpace * 2,
                    Y = y + imageVerticalOffset3 - sanitized,
                    Width = nodeWidth,
                    Height = nodeHeight + sanitized / 2,

                    ImageRef = printerImageRef,
                    ImageWidth = imageWidth,
                    ImageHeight = imageHeight,
                    ImageOffset = imageVerticalOffset2
                };
                // The label must start with exactly this text, including the '|', for the node to
                // be highlighted.
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|")) {
                    printersNode.Highlighted = true;
                }
                allNodes.Add(printersNode);
            }

            SiteDiagramNode netdevNode = null;
            if (deviceCount > 0) {
                var sanitized = nodeHeight * 0.4f;
                netdevNode = new SiteDiagramNode {
                    X = leftMargin + subItemVerticalSpace * 3,
                    Y = y + imageVerticalOffset3 - sanitized,
                    Width = nodeWidth,
                    Height = nodeHeight + sanitized / 2,

                    ImageRef = netdevImageRef,
                    ImageHeight = imageHeight,
                    ImageWidth = imageWidth,
                    ImageOffset = imageVerticalOffset2
                };
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|")) {
                    netdevNode.Highlighted = true;
                }
                // The device head is not added to allNodes; AddDomainGraph stacks it at the right
                // edge instead.
                netdevNodes.Add(netdevNode);
            }

            SiteDiagramNode nonadprinterNode = null;
            if (nonadprinterCount > 0) {
                var sanitized = nodeHeight * 0.4f;
                nonadprinterNode = new SiteDiagramNode {
                    X = leftMargin + subItemVerticalSpace * 3,
                    Y = y + imageVerticalOffset3 - sanitized,
                    Width = nodeWidth,
                    Height = nodeHeight + sanitized / 2,

                    ImageRef = printerImageRef,
                    ImageHeight = imageHeight,
                    ImageWidth = imageWidth,
                    ImageOffset = imageVerticalOffset2
                };
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|")) {
                    nonadprinterNode.Highlighted = true;
                }
                nonadprinterNodes.Add(nonadprinterNode);
            }

            // Head labels are set only in overview mode. The printer, device and non A/D labels
            // carry their counts immediately, while the server and workstation totals are appended
            // after the branch loop.
            if (string.IsNullOrEmpty(selectedOsName)) {
                if (numServerOs > 0) {
                    serverNode.Text = IL8NHelper._getstring(category, "S6", "Servers");
                }
                if (numWorkstationOs > 0) {
                    workstationNode.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                }
                if (printerCount > 0) {
                    printersNode.Text = IL8NHelper._getstring(category, "S8", "Printers") + Environment.NewLine + printerCount.ToString();
                }
                if (deviceCount > 0) {
                    netdevNode.Text = IL8NHelper._getstring(category, "S9", "Devices") + "\r\n" + deviceCount.ToString();
                }
                if (nonadprinterCount > 0) {
                    nonadprinterNode.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "\r\n" + nonadprinterCount.ToString();
                }
            }

            var numServers = 0;
            var numWorkstations = 0;

            var serverNodes = new List<SiteDiagramNode>();
            var workstationNodes = new List<SiteDiagramNode>();

            foreach (var os in osDictionary.Keys) {
                // The column index for the new branch is the number of distinct server or
                // workstation tags already in allNodes, which includes earlier domains' branches.
                // Head nodes have no Tag and are not counted.
                var numServerNodes = GetServerCount(allNodes);
                var numWorkstationNodes = GetWorkstationCount(allNodes);

                var osName = os.Split(new char[] { '|' })[1];

                var serverOs = osName.ToUpper().Contains("SERVER");

                int nodeVerticalSpace = y;
                // The x-based start is replaced in both branches below.
                int nodeHorizontalSpace = x * subItemVerticalSpace;

                if (serverOs) {
                    // Server branches go on the lower row, starting at the left margin;
                    // workstation branches go on the other row, starting at subNodesSpaceX. In the
                    // overview, the second distinct workstation OS gets X = 110 + 50 = 160 on row
                    // y + 70.
                    nodeVerticalSpace = y + serverYOffset;
                    nodeHorizontalSpace = leftMargin + numServerNodes * subItemVerticalSpace;
                    numServers += osDictionary[os].Count;
                }
                else {
                    nodeVerticalSpace = y + computerYOffset;
                    nodeHorizontalSpace = subNodesSpaceX + numWorkstationNodes * subItemVerticalSpace;
                    numWorkstations += osDictionary[os].Count;
                }

                // maxHorizontalSpace is raised only when a column start exceeds its current value.
                if (nodeHorizontalSpace > maxHorizontalSpace) {
                    maxHorizontalSpace = nodeHorizontalSpace + nodeWidth - 80;
                }

                SiteDiagramNode node = null;
                var lazyOsName = "";
                // Branch labels, made of the OS value, a line break and the computer count, appear
                // only in the overview. Compact branches have no text.
                if (string.IsNullOrEmpty(selectedOsName)) {
                    lazyOsName = osName + Environment.NewLine + osDictionary[os].Count;
                }

                if (node == null) {
                    // Branch boxes are moved up by a full node height and made 1.5 times as tall,
                    // so their bottom sits half a node height below the row line. Tag carries the
                    // OS value for the column counts above.
                    float sanitized = nodeHeight;
                    node = new SiteDiagramNode {
                        X = nodeHorizontalSpace,
                        Y = nodeVerticalSpace - sanitized,
                        Width = nodeWidth,
                        Height = nodeHeight + sanitized / 2,

                        ImageRef = computerImageRef,

                        Tag = osName,

                        ImageWidth = imageWidth,
                        ImageHeight = imageHeight,
                        ImageOffset = imageVerticalOffset2 * 2,
                        Text = lazyOsName
                    };
                }
                // Only the key passed as selectedOsName, which is the OS page's own key, is
                // highlighted.
                if (os == selectedOsName) {
                    node.Highlighted = true;
                }

                if (serverOs) {
                    serverNodes.Add(node);
                }
                else {
                    workstationNodes.Add(node);
                }
                allNodes.Add(node);

                x = x + 1;
            }
            // Head-to-branch links use a right-angle connector with the default bend at half the
            // vertical distance.
            foreach (var n in serverNodes) {
                if (serverNode != null) {
                    var targetLink = new SiteDiagramLink {
                        TargetNode = n
                    };
                    serverNode.Links.Add(targetLink);
                }
            }
            // Totals are appended only when serverText is empty, which is the overview. Compact
            // pages pass a label with a non-empty second part and skip this.
            if (serverNode != null && string.IsNullOrEmpty(serverText)) {
                serverNode.Text = serverNode.Text + "\r\n" + numServers;
            }

            foreach (var n in workstationNodes) {
                if (workstationNode != null) {
                    var targetLink = new SiteDiagramLink {
                        TargetNode = n
                    };
                    workstationNode.Links.Add(targetLink);
                }
            }
            if (workstationNode != null && string.IsNullOrEmpty(serverText)) {
                workstationNode.Text = workstationNode.Text + "\r\n" + numWorkstations;
            }

            var percentOffset = (float)Math.Round(Convert.ToSingle(nodeWidth / 2));

            //Add links between head and branch nodes
            if (serverNode != null) {
                var targetLink = new SiteDiagramLink {
                    TargetNode = serverNode,
                    VerticalSpace = linkVerticalSpace
                };
                domainNode.Links.Add(targetLink);
            }

            if (workstationNode != null) {
                var targetLink = new SiteDiagramLink {
                    TargetNode = workstationNode,
                    VerticalSpace = linkVerticalSpace
                };
                domainNode.Links.Add(targetLink);
            }

            if (printersNode != null) {
                var targetLink = new SiteDiagramLink {
                    TargetNode = printersNode,
                    VerticalSpace = linkVerticalSpace
                };
                domainNode.Links.Add(targetLink);
            }

            return maxHorizontalSpace;
        }

        /// <summary>
        /// Counts distinct Tag values that contain SERVER, ignoring case, and skips nodes without a
        /// Tag. For example, "Windows Server 2019" and "WINDOWS SERVER 2019" count once.
        /// </summary>
        public static int GetServerCount(List<SiteDiagramNode> nodeList) {
            int serverCount = 0;
            var serverList = new List<string>();
            foreach (SiteDiagramNode siteNode in nodeList) {
                if (siteNode.Tag != null) {
                    string os = siteNode.Tag;
                    if (os.ToUpper().IndexOf("SERVER") >= 0) {
                        if (!serverList.Contains(os.ToUpper())) {
                            serverList.Add(os.ToUpper());
                            serverCount++;
                        }
                    }
                }
            }
            return serverCount;
        }

        /// <summary>
        /// This is the complement of GetServerCount: it counts distinct upper-cased tags without
        /// SERVER, so workstation columns are numbered independently.
        /// </summary>
        public static int GetWorkstationCount(List<SiteDiagramNode> nodeList) {
            int wsCount = 0;
            var wsList = new List<string>();
            foreach (SiteDiagramNode siteNode in nodeList) {
                if (siteNode.Tag != null) {
                    string os = siteNode.Tag;
                    if (os.ToUpper().IndexOf("SERVER") < 0) {
                        if (!wsList.Contains(os.ToUpper())) {
                            wsList.Add(os.ToUpper());
                            wsCount++;
                        }
                    }
                }
            }
            return wsCount;
        }

        /// <summary>
        /// Returns the smallest rectangle holding every node's box. Example: boxes (10, 50, 40, 40)
        /// and (100, 20, 40, 30) give X 10, Y 20, width 130 and height 70. With no nodes, the
        /// minimums stay at float.MaxValue and the maximums at float.MinValue, and the rectangle is
        /// built from those extremes.
        /// </summary>
        private static RectangleF GetOuterBounds(List<SiteDiagramNode> nodes) {
            var minX = float.MaxValue;
            var minY = float.MaxValue;
            var maxX = float.MinValue;
            var maxY = float.MinValue;

            foreach (var n in nodes) {
                if (n.X < minX) {
                    minX = n.X;
                }
                if (n.Y < minY) {
                    minY = n.Y;
                }
                if (n.X + n.Width > maxX) {
                    maxX = n.X + n.Width;
                }
                if (n.Y + n.Height > maxY) {
                    maxY = n.Y + n.Height;
                }
            }

            var outerBounds = new RectangleF(minX, minY, maxX - minX, maxY - minY);

            return outerBounds;
        }

        /// <summary>
        /// Draws one card per computer, in rows of six below y, and returns the bottom of the last
        /// card, or y itself when nothing is drawn. Each card is a white text shape showing the
        /// name, IP addresses, run date, issue score, issue count, critical updates and missing
        /// updates. A banner pinned to the card holds the computer icon and is coloured by the
        /// score. The issue lists come from the dictionaries that GetIssueDetails filled.
        /// </summary>
        public static int AddComputerDetails(Int32 reportType, XDocument page, int pageNum, AssessmentData data, string os, List<Computer> computers, int y, string caption, SiteDiagramVariables variables) {

            var height = y;

            var imageRef = variables.ComputerImageRef(pageNum);

            // The first row lands 240 below the passed y: 120 is added here and another 120 when i
            // is 0.
            y += 120;
            int nodesPerRow = 6;

            string componentCount = string.Empty;
            string sectionLabel = string.Empty;
            if (!string.IsNullOrEmpty(os)) {
                var CSVProperty = os.Split(new char[] { '|' });
                sectionLabel = CSVProperty[0];
                componentCount = CSVProperty[1];
            }
            if (!string.IsNullOrEmpty(caption)) {
                var CSVProperty = caption.Split(new char[] { '|' });
                sectionLabel = CSVProperty[0];
                componentCount = CSVProperty[1];
                
                var captionText = sectionLabel + Environment.NewLine + Environment.NewLine + componentCount;

                int captionWidth = 560;
                if (computers.Count < 5) {
                    captionWidth = 280;
                }
            }
            if (reportType == CMMCSiteDiagramReportInt) {
            }
            else for (int i = 0; i < computers.Count; i++) {
                var computer = computers[i];

                // A new row starts at every sixth computer, 120 units lower.
                if (i % nodesPerRow == 0) {
                    y += 120;
                }

                List<NetworkAssessment.Util.IssueDetail> issues = new List<NetworkAssessment.Util.IssueDetail>();
                List<NetworkAssessment.Util.IssueDetail> issueExceptions = new List<NetworkAssessment.Util.IssueDetail>();
                // A computer without entries keeps empty issue and exception lists.
                if (variables.computerIdsIssuesDictionary.ContainsKey(computer.Id)) {
                    issues = variables.computerIdsIssuesDictionary[computer.Id];
                }
                if (variables.computerIdsIssueExceptionsDictionary.ContainsKey(computer.Id)) {
                    issueExceptions = variables.computerIdsIssueExceptionsDictionary[computer.Id];
                }

                List<NetworkAssessment.Reports.Util.IssueObj> issueObjs = NetworkAssessment.Reports.Util.IssueUtil.IssueList(issues, null);
                var issueScore = Issue.CalculateRiskScore(issues);
                //TP0032 0 is a normal score don't show 1
                if (issueScore == 1) { issueScore = 0; };

                // Each exception whose Title equals an issue's title lowers the count by one for
                // every matching pair, so two exceptions with the same title remove two.
                var issueCount = issueObjs.Count;
                foreach (var issueObj in issueObjs) {
                    foreach (var issueException in issueExceptions) {
                        if (issueException.Title.Equals(issueObj.issueTitle)) {
                            issueCount -= 1;
                        }
                    }
                }
                if (issueCount < 0) {
                    issueCount = 0;  //TP0032 no negative issues!
                }

                var firstLine = sectionLabel + "|" + computer.Name;

                int missingSecurityUpdateCount = 0;
                // Missing updates add up the numbers parsed from both sources; the critical patch
                // count comes from a separate query.
                var MBSAEntries = data.GetMbsaUpdatesOutputForComputer(computer);
                var WUSAEntries = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);

                missingSecurityUpdateCount = GetMissingUpdatesCount(MBSAEntries) + GetMissingUpdatesCount(WUSAEntries);

                var missingCriticalUpdateCount = data.GetMissingCriticalPatchesForComputerId(computer.Id);

                // Column X is 30 plus 100 per column. For example, the card with i % 6 = 3 is at
                // 330, so its PinX becomes (330 + 30) / 75 = 4.8 and its PinY is 11.5 - (y - 30) /
                // 75.
                var columnX = 3 * leftMargin + i % nodesPerRow * 100;
                // x holds the bold name and y2 the detail lines. Their Text is set further down,
                // before AddShape reads the runs through the card's TextRuns list.
                var x = new VisioXMLUtil.TextRun {
                    FontSize = 0.11111111f
                };
                var y2 = new VisioXMLUtil.TextRun {
                    FontSize = 0.083333336f,
                };

                // A single shadow object is shared by the card and its banner.
                var shadow = VisioXMLUtil.DropShadowBottomRight();

                var nodeShape = new VisioXMLUtil.Shape {
                    Master = textNodeMaster,
                    PinX = leftX + (columnX + 30) / detailScaleDivisor,
                    PinY = topY - (y - 30) / detailScaleDivisor,
                    Width = 80 / detailScaleDivisor,
                    Height = 80 / detailScaleDivisor,
                    TextRuns = new List<VisioXMLUtil.TextRun> {
                        x, y2
                    },
                    DisableOutline = true,
                    FillColor = Color.White,
                    VerticalTextAlign = 0,
                    Shadow = shadow
                };

                // The banner, 80 wide and 20 high, is placed with PinX 0 and PinY 50 / 75 relative
                // to the card it is later pinned to.
                var imageNodeShape = new VisioXMLUtil.Shape {
                    Master = textNodeMaster,
                    PinX = 0,
                    PinY = 50 / detailScaleDivisor,
                    Width = 80 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor,
                    DisableOutline = true,
                    FillColor = Color.White,
                    Shadow = shadow
                };

                var imageShape = new VisioXMLUtil.ImageShape {
                    Width = 20 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor,
                    Rel = imageRef
                };

                // Exactly 0 is green, and an original score of 1 has already been turned into 0.
                // Above 70 is red, above 50 up to 70 is yellow, and every other score keeps the
                // white fill.
                if (issueScore == 0) {
                    imageNodeShape.FillColor = Color.Green;
                } else if (issueScore > 70) {
                    imageNodeShape.FillColor = Color.Red;
                } else if (issueScore > 50) {
                    imageNodeShape.FillColor = Color.Yellow;
                }

                var form = new StringBuilder();
                foreach (var nic in computer.Nics) {
                    if (!string.IsNullOrEmpty(nic.IpAddresses) && nic.IpAddresses != "0.0.0.0") {
                        form.Append(nic.IpAddresses + Environment.NewLine);
                    }
                }
                // Removes the last character appended after the final address. When no NIC gave an
                // address, the computer's own address is used unless it is 0.0.0.0.
                if (form.Length > 0) {
                    form.Length -= 1;
                }
                else
                {
                    if (computer.IpAddresses != "0.0.0.0"){
                        form = new StringBuilder(computer.IpAddresses);
                    }
                }
                // Text over 47 characters is cut to 44 and given "...", so it ends at 47
                // characters. For example, 60 characters become 47.
                if (form.Length > 47) {
                    while (form.Length > 44) {
                        form.Length--;
                    }
                    form.Append("...");
                }

                x.Text = computer.Name;
                x.Bold = true;

                // The details start with a line break below the name. The run date uses the short
                // date format of the thread culture set earlier.
                y2.Text = Environment.NewLine + form + Environment.NewLine + data.runDate.ToString("d") + Environment.NewLine + IL8NHelper._getstring(category, "S15", "System Issue Score") + ": " + issueScore + Environment.NewLine + IL8NHelper._getstring(category, "S16", "Issues") + ": " + issueCount + Environment.NewLine + IL8NHelper._getstring(category, "S17", "Critical Updates") + ": " + missingCriticalUpdateCount + Environment.NewLine + IL8NHelper._getstring(category, "S13", "Missing Updates") + ": " + missingSecurityUpdateCount;
                // The order of these calls matters: the card's id is needed to pin the banner, and
                // the banner's id to pin the icon.
                var nodeShapeId = VisioXMLUtil.AddShape(variables.doc, page, nodeShape);

                imageNodeShape.PinToId = nodeShapeId;
                var imageNodeShapeId = VisioXMLUtil.AddShape(variables.doc, page, imageNodeShape, true);

                imageShape.PinToId = imageNodeShapeId;
                VisioXMLUtil.AddImageShape(variables.doc, page, imageShape);

                // Both shapes get an explicit rectangle geometry matching their Width and Height
                // cells.
                AdjustRectangleShapeGeometry(nodeShapeId, page, variables.doc);
                AdjustRectangleShapeGeometry(imageNodeShapeId, page, variables.doc);
                // The returned height is the current row line plus 80.
                height = y + 80;
            }

            return height;
        }

        /// <summary>
        /// Sums every whole number found in the space-separated Result text of issues whose Score
        /// is not "Unable to scan". A null input gives 0. Example: a Result of "2 critical 3 other"
        /// adds 5, because the words fail to convert and the catch skips them.
        /// </summary>
        private static int GetMissingUpdatesCount(Msba updates) {
            var missingUpdatesCount = 0;

            if (updates != null) {
                foreach (MbsaIssue issue in updates.IssueList) {
                    if (!issue.Score.Equals("Unable to scan")) {
                        if (!String.IsNullOrEmpty(issue.Result)) {
                            String[] result = issue.Result.Split(' ');

                            foreach (var integerString in result) {
                                try {
                                    var number = Convert.ToInt32(integerString);
                                    missingUpdatesCount = missingUpdatesCount + number;
                                }
                                catch (Exception) {                                            
                                    //Not an integer so skip it
                                }
                            }
                        }
                    }
                }
            }

            return missingUpdatesCount;
        }

        /// <summary>
        /// Turns graph nodes into Visio shapes in two passes. The first pass adds each node's
        /// shape, optional icon, connection points and highlight, and records each shape id. The
        /// second pass adds one connector per link, looking up ids in that map, so a link may point
        /// to a node listed later. Finally, the children of Shapes are reordered. Any exception is
        /// printed and ends the method, keeping whatever was already added.
        /// </summary>
        private static void WriteNodesToXml(VisioDocument doc, XDocument page, List<SiteDiagramNode> nodes) {
            try {
                var ids = new Dictionary<SiteDiagramNode, int>();
                // Only the last highlight's id is kept; the sort below moves that shape to the
                // front of the list.
                int highlightId = -1;

                for (int i = 0; i < nodes.Count; i++) {
                    var node = nodes[i];

                    // The node's top-left box is converted to a centre pin: PinX = (X + Width / 2)
                    // / 31 and PinY = 11.5 - (Y + Height / 2) / 31. For example, X 10, Y 50 and a
                    // 40 by 40 box give PinX ≈ 0.97 and PinY ≈ 9.24.
                    var nodeShape = new VisioXMLUtil.Shape {
                        PinX = leftX + (node.X + node.Width / 2) / scaleDivisor,
                        PinY = topY - (node.Y + node.Height / 2) / scaleDivisor,
                        Width = node.Width / scaleDivisor,
                        Height = node.Height / scaleDivisor,
                        TextRuns = new List<VisioXMLUtil.TextRun> {
                            new VisioXMLUtil.TextRun {
                                Text = node.Text,
                                FontSize = node.TextSize / 72
                            }
                        },
                        VerticalTextAlign = node.CenteredText ? 1 : 2,
                        Master = 2,
                        DisableOutline = true
                    };

                    var nodeShapeId = VisioXMLUtil.AddShape(doc, page, nodeShape);
                    // The keys are node instances, so a node listed twice makes Add throw, and the
                    // outer catch then ends the method.
                    ids.Add(node, nodeShapeId);

                    if (!string.IsNullOrEmpty(node.ImageRef)) {
                        // The icon size is divided by imageScaleDivisor and then by scaleDivisor,
                        // so a 70-wide icon becomes about 0.75. ImageOffset sets the icon's PinY
                        // relative to the node shape.
                        var imageShape = new VisioXMLUtil.ImageShape {
                            PinToId = nodeShapeId,
                            Width = node.ImageWidth / imageScaleDivisor / scaleDivisor,
                            Height = node.ImageHeight / imageScaleDivisor / scaleDivisor,
                            Rel = node.ImageRef,
                            PinY = node.ImageOffset / scaleDivisor
                        };

                        VisioXMLUtil.AddImageShape(doc, page, imageShape);
                    }

                    var nodeShapeElement = VisioXMLUtil.GetShapeById(page, nodeShapeId);
                    // Adds two connection points to the shape, both at half its width: one at Y 0
                    // and one at Y equal to its height.
                    var headerLabel = VisioXMLUtil.CreateSection("Connection", new XElement[] {
                        VisioXMLUtil.CreateRow(new XElement[] {
                            VisioXMLUtil.CreateCell("X", node.Width / scaleDivisor / 2, "Inh"),
                            VisioXMLUtil.CreateCell("Y", 0, "Inh")
                        }, null, "Connection", "0", false),
                        VisioXMLUtil.CreateRow(new XElement[] {
                            VisioXMLUtil.CreateCell("X", node.Width / scaleDivisor / 2, "Inh"),
                            VisioXMLUtil.CreateCell("Y", node.Height / scaleDivisor, "Inh")
                        }, null, "Connection", "2", false)
                    }, null);
                    nodeShapeElement.Add(headerLabel);

                    // The yellow box has the node's size, is pinned to the node shape and gets
                    // explicit rectangle geometry.
                    if (node.Highlighted) {
                        //Create a highlight shape

                        var highlightShape = new VisioXMLUtil.Shape {
                            Width = node.Width / scaleDivisor,
                            Height = node.Height / scaleDivisor,
                            Master = textNodeMaster,
                            DisableOutline = true,
                            FillColor = Color.Yellow,
                            PinToId = nodeShapeId
                        };

                        highlightId = VisioXMLUtil.AddShape(doc, page, highlightShape);
                        AdjustRectangleShapeGeometry(highlightId, page, doc);
                    }
                }
            

                var connectorIds = new List<int>();
                // This second pass runs only after every node has an id, so a link target can
                // appear anywhere in the list.
                for (int i = 0; i < nodes.Count; i++) {
                    var sourceNode = nodes[i];
                    var sourceNodeShapeId = ids[sourceNode];

                    foreach (var link in sourceNode.Links) {
                        // Every link target must be in nodes. Otherwise this lookup throws and the
                        // outer catch ends the method with connectors missing.
                        var targetNodeShapeId = ids[link.TargetNode];

                        var connector = new VisioXMLUtil.Connector {
                            Shape1 = sourceNodeShapeId,
                            Shape2 = targetNodeShapeId,
                            AnchorIndex1 = 1,
                            AnchorIndex2 = 3,
                            AnchorPart1 = 100,
                            AnchorPart2 = 100,
                            Master = connectorMaster
                        };

                        var connectorId = -1;

                        // Straight links join the anchors directly. Other links get two control
                        // points, (0, yOffset) and (xOffset, yOffset), where xOffset is the
                        // horizontal distance between the two connection points. yOffset is half
                        // their vertical distance unless VerticalSpace is set; for example,
                        // VerticalSpace -10 gives -10 / 31 ≈ -0.32.
                        if (link.StraightLine) {
                            connectorId = VisioXMLUtil.AddStraightConnector(doc, page, connector);
                        }
                        else {
                            var controlPoints = new List<VisioXMLUtil.ConnectorControlPoint>();

                            Tuple<float, float> cPoint1 = VisioXMLUtil.GetConnectionPointLocation(doc, VisioXMLUtil.GetShapeById(page, connector.Shape1), connector.AnchorIndex1);
                            Tuple<float, float> cPoint2 = VisioXMLUtil.GetConnectionPointLocation(doc, VisioXMLUtil.GetShapeById(page, connector.Shape2), connector.AnchorIndex2);

                            var xOffset = cPoint2.Item1 - cPoint1.Item1;
                            var yOffset = (cPoint2.Item2 - cPoint1.Item2) / 2;
                            if (link.VerticalSpace.HasValue) {
                                yOffset = link.VerticalSpace.Value / scaleDivisor;
                            }

                            //1st
                            controlPoints.Add(new VisioXMLUtil.ConnectorControlPoint {
                                X = 0,
                                Y = yOffset
                            });

                            //2nd
                            controlPoints.Add(new VisioXMLUtil.ConnectorControlPoint {
                                X = xOffset,
                                Y = yOffset
                            });

                            connectorId = VisioXMLUtil.AddRightAngleConnector(doc, page, connector, controlPoints);
                        }

                        connectorIds.Add(connectorId);
                    }
                }

                // Rebuilds the Shapes element in this order: the remembered highlight, then
                // connectors, then shapes that are neither connectors nor node shapes, such as
                // icons, then node shapes last. A missing Shapes element, or a child without an ID
                // attribute, makes this throw into the catch.
                var shapesSection = page.Descendants().Where(e => e.Name.LocalName == "Shapes").FirstOrDefault();
                var elements = shapesSection.Elements().ToList();

                shapesSection.RemoveNodes();

                // List.Sort is not stable, so elements that compare equal, such as two connectors,
                // may change their relative order.
                elements.Sort(delegate (XElement a, XElement b) {
                    int aId = int.Parse(a.Attributes().Where(att => att.Name.LocalName == "ID").FirstOrDefault().Value);
                    int bId = int.Parse(b.Attributes().Where(att => att.Name.LocalName == "ID").FirstOrDefault().Value);

                    // The highlight is checked first, so it precedes every other element,
                    // connectors included.
                    if (highlightId > -1) {
                        if (aId == highlightId) {
                            return -1;
                        }
                        else if (bId == highlightId) {
                            return 1;
                        }
                    }
                                        
                    // A connector precedes any non-connector. A node shape follows any element
                    // that is not a node shape, and the remaining shapes fall between the two
                    // groups.
                    if (connectorIds.Contains(aId)) {
                        if (connectorIds.Contains(bId)) {
                            return 0;
                        }
                        else {
                            return -1;
                        }
                    }
                    else if (ids.Values.Contains(aId)) {
                        if (ids.Values.Contains(bId)) {
                            return 0;
                        }
                        else {
                            return 1;
                        }
                    }
                    else {
                        if (connectorIds.Contains(bId)) {
                            return 1;
                        }
                        else if(ids.Values.Contains(bId)) {
                            return -1;
                        }
                        else {
                            return 0;
                        }
                    }
                });

                // The sorted elements are re-added in order; elements left out of both id groups
                // keep their place only relative to the groups.
                foreach (var e in elements) {
                    shapesSection.Add(e);
                }
            }
            catch(Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Uses the same grid as AddComputerDetails for one domain's A/D printers, with no issue
        /// data. Each card is 60 by 60 and shows the bold printer name and the host name, with a
        /// white 60 by 20 banner holding the printer icon. When caption is not empty, a header
        /// shape is added first, 560 wide or 280 below five printers, divided by 75.
        /// GenerateAssessmentDiagrams passes an empty caption.
        /// </summary>
        public static int AddPrinterDetails(XDocument doc, int page, AssessmentData data, List<SqlPrinter> printers, int y, string caption, SiteDiagramVariables variables) {

            var height = y;

            var imageRef = variables.PrinterImageRef(page);

            y += 120;
            int nodesPerRow = 6;

            string componentCount = string.Empty;
            string sectionLabel = string.Empty;

            if (!string.IsNullOrEmpty(caption)) {
                int captionWidth = 560;
                if (printers.Count < 5) {
                    captionWidth = 280;
                }

                var header = new VisioXMLUtil.Shape {
                    Text = caption,
                    Width = captionWidth / detailScaleDivisor,
                    Height = 40 / detailScaleDivisor
                };
                VisioXMLUtil.AddShape(variables.doc, doc, header);
            }

            // A new row starts at every sixth printer, 120 units lower, so the first row again
            // lands 240 below the passed y.
            for (int i = 0; i < printers.Count; i++) {
                var printer = printers[i];

                if (i % nodesPerRow == 0) {
                    y += 120;
                }

                // Column X is 20 plus 100 per column, which is ten less than in the computer grid.
                var columnX = leftMargin + leftMargin + i % nodesPerRow * 100;

                var x = new VisioXMLUtil.TextRun {
                    Text = printer.Name,
                    Bold = true,
                    FontSize = 0.11111111f
                };
                var y2 = new VisioXMLUtil.TextRun {
                    Text = Environment.NewLine + Environment.NewLine + printer.hostname,
                    FontSize = 0.083333336f
                };

                var shadow = VisioXMLUtil.DropShadowBottomRight();

                var nodeShape = new VisioXMLUtil.Shape {
                    PinX = leftX + (columnX + 30) / detailScaleDivisor,
                    PinY = topY - (y - 30) / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 60 / detailScaleDivisor,
                    TextRuns = new List<VisioXMLUtil.TextRun> {
                        x, y2
                    },
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageNodeShape = new VisioXMLUtil.Shape {
                    PinX = 0,
                    PinY = 40 / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor,
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageShape = new VisioXMLUtil.ImageShape {
                    Rel = imageRef,
                    Width = 20 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor
                };
                // The card, banner and icon are chained by id in this order, as for computers.
                var nodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, nodeShape);

                imageNodeShape.PinToId = nodeShapeId;
                var imageNodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, imageNodeShape, true);

                imageShape.PinToId = imageNodeShapeId;
                VisioXMLUtil.AddImageShape(variables.doc, doc, imageShape);

                AdjustRectangleShapeGeometry(nodeShapeId, doc, variables.doc);
                AdjustRectangleShapeGeometry(imageNodeShapeId, doc, variables.doc);
                // The returned height is the row line of the last printer plus 80.
                height = y + 80;
            }

            return height;
        }

        /// <summary>
        /// Uses the same layout as AddPrinterDetails. Here the bold line is the printer's IP, and
        /// the detail text adds the host name and the comment on separate lines. The caller passes
        /// the networked printers sorted by IP.
        /// </summary>
        public static int AddNonadprinterDetails(XDocument doc, int page, AssessmentData data, List<SqlPrinter> printers, int y, string caption, SiteDiagramVariables variables) {

            var height = y;

            var imageRef = variables.PrinterImageRef(page);

            y += 120;
            int nodesPerRow = 6;

            string componentCount = string.Empty;
            string sectionLabel = string.Empty;

            if (!string.IsNullOrEmpty(caption)) {
                int captionWidth = 560;
                if (printers.Count < 5) {
                    captionWidth = 280;
                }

                var header = new VisioXMLUtil.Shape {
                    Text = caption,
                    Width = captionWidth / detailScaleDivisor,
                    Height = 40 / detailScaleDivisor
                };
                VisioXMLUtil.AddShape(variables.doc, doc, header);
            }

            for (int i = 0; i < printers.Count; i++) {
                var printer = printers[i];

                if (i % nodesPerRow == 0) {
                    y += 120;
                }

                var columnX = leftMargin + leftMargin + i % nodesPerRow * 100;

                var x = new VisioXMLUtil.TextRun {
                    Text = printer.ip,
                    Bold = true,
                    FontSize = 0.11111111f
                };
                // Two line breaks separate the IP from the host name, and the comment follows on
                // its own line.
                var y2 = new VisioXMLUtil.TextRun {
                    Text = Environment.NewLine + Environment.NewLine + printer.hostname + Environment.NewLine + printer.comment,
                    FontSize = 0.083333336f
                };

                var shadow = VisioXMLUtil.DropShadowBottomRight();

                var nodeShape = new VisioXMLUtil.Shape {
                    PinX = leftX + (columnX + 30) / detailScaleDivisor,
                    PinY = topY - (y - 30) / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 60 / detailScaleDivisor,
                    TextRuns = new List<VisioXMLUtil.TextRun> {
                        x, y2
                    },
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageNodeShape = new VisioXMLUtil.Shape {
                    PinX = 0,
                    PinY = 40 / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor,
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageShape = new VisioXMLUtil.ImageShape {
                    Rel = imageRef,
                    Width = 20 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor
                };
                var nodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, nodeShape);

                imageNodeShape.PinToId = nodeShapeId;
                var imageNodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, imageNodeShape, true);

                imageShape.PinToId = imageNodeShapeId;
                VisioXMLUtil.AddImageShape(variables.doc, doc, imageShape);

                AdjustRectangleShapeGeometry(nodeShapeId, doc, variables.doc);
                AdjustRectangleShapeGeometry(imageNodeShapeId, doc, variables.doc);
                height = y + 80;
            }

            return height;
        }

        /// <summary>
        /// Lays out scan records in rows of six spaced 90 apart instead of 120. Each card is a 60
        /// by 20 box holding only the device IP, with a 60 by 30 banner holding the network device
        /// icon pinned to it. The card's pin uses y - 10 instead of y - 30. The returned bottom is
        /// still the last row line plus 80.
        /// </summary>
        public static int AddDeviceDetails(XDocument doc, int page, AssessmentData data, List<SqlScanRecord> scanRecords, int y, string caption, SiteDiagramVariables variables) {

            var height = y;

            var imageRef = variables.NetDevImageRef(page);

            y += 120;
            int nodesPerRow = 6;

            string componentCount = string.Empty;
            string sectionLabel = string.Empty;

            if (!string.IsNullOrEmpty(caption)) {
                var captionText = caption;

                int captionWidth = 560;
                if (scanRecords.Count < 5) {
                    captionWidth = 280;
                }

                var header = new VisioXMLUtil.Shape {
                    Width = captionWidth / detailScaleDivisor,
                    Height = 40 / detailScaleDivisor,
                    Text = captionText
                };
                VisioXMLUtil.AddShape(variables.doc, doc, header);
            }

            for (int i = 0; i < scanRecords.Count; i++) {
                var device = scanRecords[i];

                if (i % nodesPerRow == 0) {
                    // The first row lands at the passed y + 120 + 90.
                    y += 90;
                }

                var columnX = leftMargin + leftMargin + i % nodesPerRow * 100;

                var x = new VisioXMLUtil.TextRun {
                    Text = device.Ip,
                    Bold = true,
                    FontSize = 0.11111111f
                };

                var shadow = VisioXMLUtil.DropShadowBottomRight();

                // Example: the first device, with y = 500, gets PinX = (20 + 30) / 75 ≈ 0.67 and
                // PinY = 11.5 - 490 / 75 ≈ 4.97.
                var nodeShape = new VisioXMLUtil.Shape {
                    PinX = leftX + (columnX + 30) / detailScaleDivisor,
                    PinY = topY - (y - 10) / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor,
                    TextRuns = new List<VisioXMLUtil.TextRun> {
                        x
                    },
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageNodeShape = new VisioXMLUtil.Shape {
                    PinY = 25 / detailScaleDivisor,
                    Width = 60 / detailScaleDivisor,
                    Height = 30 / detailScaleDivisor,
                    FillColor = Color.White,
                    Master = textNodeMaster,
                    Shadow = shadow
                };

                var imageShape = new VisioXMLUtil.ImageShape {
                    Rel = imageRef,
                    Width = 20 / detailScaleDivisor,
                    Height = 20 / detailScaleDivisor
                };
                var nodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, nodeShape);

                imageNodeShape.PinToId = nodeShapeId;
                var imageNodeShapeId = VisioXMLUtil.AddShape(variables.doc, doc, imageNodeShape, true);

                imageShape.PinToId = imageNodeShapeId;
                VisioXMLUtil.AddImageShape(variables.doc, doc, imageShape);

                AdjustRectangleShapeGeometry(nodeShapeId, doc, variables.doc);
                AdjustRectangleShapeGeometry(imageNodeShapeId, doc, variables.doc);
                height = y + 80;
            }

            return height;
        }

        /// <summary>
        /// Adds a closed rectangle geometry from (0, 0) to (width, height), built from the shape's
        /// Width and Height cells. The cells are parsed with float.Parse under the thread culture
        /// that GenerateAssessmentDiagrams set. If reading or parsing fails, the empty catch leaves
        /// both values at 0 and the rectangle collapses to a point.
        /// </summary>
        public static void AdjustRectangleShapeGeometry(int shapeId, XDocument page, VisioDocument doc) {
            var shape = VisioXMLUtil.GetShapeById(page, shapeId);

            var width = 0f;
            var height = 0f;

            try {
                width = float.Parse(VisioXMLUtil.GetShapeCellValue(shape, doc, "Width"));
                height = float.Parse(VisioXMLUtil.GetShapeCellValue(shape, doc, "Height"));
            }
            catch { }

            // Five rows form the rectangle: a MoveTo at the origin, then LineTo rows to each
            // corner and back to the origin, numbered 1 to 5.
            var geometry = VisioXMLUtil.CreateSection("Geometry", new XElement[] {
                VisioXMLUtil.CreateGeometryRow("MoveTo", 0, 0, 1, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", width, 0, 2, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", width, height, 3, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", 0, height, 4, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", 0, 0, 5, "Inh", "Inh")
            }, "0");

            shape.Add(geometry);
        }

        /// <summary>
        /// Draws the rounded frame behind the graph. The bounds, in diagram units, become a centred
        /// pin and a size in page units by the same formula as in WriteNodesToXml. The shape is
        /// added through VisioXMLUtil.AddBackgroundShape with the background master, and then gets
        /// its own geometry section.
        /// </summary>
        public static void AddBackgroundShape(VisioDocument doc, XDocument page, RectangleF bounds) {
            var shape = new VisioXMLUtil.Shape {
                Width = bounds.Width / scaleDivisor,
                Height = bounds.Height / scaleDivisor,
                PinX = leftX + (bounds.X + bounds.Width / 2) / scaleDivisor,
                PinY = topY - (bounds.Y + bounds.Height / 2) / scaleDivisor,
                Master = backgroundMaster
            };

            var id = VisioXMLUtil.AddBackgroundShape(page, shape);
            var shapeElement = VisioXMLUtil.GetShapeById(page, id);

            // Width and Height are read back from the shape's cells; a failure leaves them at 0
            // and the outline degenerate.
            var width = 0f;
            var height = 0f;

            try {
                width = float.Parse(VisioXMLUtil.GetShapeCellValue(shapeElement, doc, "Width"));
                height = float.Parse(VisioXMLUtil.GetShapeCellValue(shapeElement, doc, "Height"));
            }
            catch { }

            // Despite the names, the x inset is 10% of the width and the y inset 10% of the
            // height. For example, 5 by 3 gives insets of 0.5 and 0.3, with edges ending at 4.5
            // and 2.7.
            var halfWidth = width * 0.1f;
            var rightX = width * 0.9f;
            var halfHeight = height * 0.1f;
            var bottomY = height * 0.9f;

            // The arc value is a tenth of the smaller side times 0.29289323, so for 5 by 3 it is
            // 0.3 * 0.29289323 ≈ 0.088.
            var ctrlPointX = Math.Min(width, height) / 10f * 0.29289323f;

            var index = 1;
            // The rows run along the Y 0 edge and round a corner to the X = width edge, then along
            // it and round to the Y = height edge. They then run back along that edge and round
            // the last two corners to the start. index numbers the rows from 1.
            var geometry = VisioXMLUtil.CreateSection("Geometry", new XElement[] {
                VisioXMLUtil.CreateGeometryRow("MoveTo", halfWidth, 0, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", rightX, 0, index++, "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", rightX, 0, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("ArcTo", width, halfHeight, ctrlPointX, index++, "Inh", "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", width, bottomY, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("ArcTo", rightX, height, ctrlPointX, index++, "Inh", "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", rightX, height, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("LineTo", halfWidth, height, index++, "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", halfWidth, height, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("ArcTo", 0, bottomY, ctrlPointX, index++, "Inh", "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", 0, halfHeight, index++, "Inh", "Inh"),
                VisioXMLUtil.CreateGeometryRow("ArcTo", halfWidth, 0, ctrlPointX, index++, "Inh", "Inh", "Inh"),

                VisioXMLUtil.CreateGeometryRow("LineTo", halfWidth, 0, index++, "Inh", "Inh")
            }, "0");

            // The section is appended to the frame shape's element.
            shapeElement.Add(geometry);
        }
    }
}
