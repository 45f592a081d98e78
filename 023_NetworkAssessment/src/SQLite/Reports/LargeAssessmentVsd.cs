/*
 * Renders a site diagram of an assessment as a Word document made of diagram images. The public
 * entry point sets up the page, styles, headers and cover, then GenerateAssessmentDiagrams walks
 * the data: one overview graph of the site and its domains, then pages of computers per domain and
 * operating system, Active Directory printers per domain, printers outside Active Directory, and
 * scanned network devices. Each page is built as a MindFusion Diagram, rendered to a bitmap and
 * appended through AddBmpToDoc, with page breaks between them. AddDomainGraph and
 * AddOverviewShapes draw the header graph on every page, and the Add...Details methods lay out
 * item grids of seven per row. The report style is held in a static field, so the entry point must
 * run before anything that reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace NetworkAssessment.SQLite.Reports
{
    /// <summary>
    /// Creates a word doc of site diagrams: a graph of the domains in the report and their components,
    /// and then a detail of each of the computers, printers and devices in those sections.
    /// </summary>
    public class LargeAssessmentVsd
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup in this class, together with a key
        /// such as "S1" and the English text shown in the code.
        /// </summary>
        private static string category = "AssessmentVsd";

        /// <summary>
        /// Fill and outline colour of the header graph's shapes and of the border rectangle drawn
        /// behind them.
        /// </summary>
        private static Color backgroundColor = Color.FromArgb(255, 244, 226);

        /// <summary>
        /// X coordinate, in diagram units, where the site, group nodes and every detail grid start.
        /// </summary>
        private static int leftMargin = 10;

        /// <summary>
        /// Set by GenerateAssessmentDiagramDocument and shared by all calls, so concurrent report
        /// runs with different styles overwrite one another.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static string _defaultFontName = "Calibri";

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));

        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, AssessmentData data)
        {
            // Stored before any use, since the calls below go through the static field rather than
            // the parameter.
            _reportStyle = reportStyle;
            try
            {
                WordDocument doc = new WordDocument();
                // The section takes the shared default margins and the style's portrait page size;
                // it must be attached to the body before headers and footers are set on the
                // document.
                global::Independentsoft.Office.Word.Sections.PageMargins defaultMargins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = defaultMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Styles are created before the cover and the diagram paragraphs are added, so
                // that anything referencing them finds them in the document.
                SummaryReport.CreateStyles(doc);
                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(category, "S1", "Site Diagram"),
                    IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                // ReportName is read by AddCoverTable, so it has to be assigned before the cover
                // is added.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"),
                    IL8NHelper._getstring(category, "S1", "Site Diagram")};
                // The cover sits alone on the first page; the page break makes the overview
                // diagram start on the next one.
                _reportStyle.AddCoverTable(doc);
                OfficeApiUtil.AddPageBreak(doc);
                GenerateAssessmentDiagrams(doc, data, false);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Any failure, including in Save, is only printed and logged; the caller gets no
                // exception and the stream may hold nothing or a partial document.
                Console.WriteLine(ex);
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// Creates the Word document of domains and their assets, as a graph.  This is designed to accomidate very large
        /// assessments over very large numbers of domains and workstations, so each word doc page is limited to a page with
        /// 7 wide, and we just keep going multiple pages for each section.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="onlySummary">Whether or not to ignore the word doc and just create the summary object.</param>
        public static void GenerateAssessmentDiagrams(WordDocument doc, AssessmentData data, bool onlySummary)
        {
            // Delegates with no vulnerability scan data.
            GenerateAssessmentDiagrams(doc, data, onlySummary, null);
        }

        /// <summary>
        /// Creates the Word document of domains and their assets, as a graph.  This is designed to accomidate very large
        /// assessments over very large numbers of domains and workstations, so each word doc page is limited to a page with
        /// 7 wide, and we just keep going multiple pages for each section.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="data"></param>
        /// <param name="onlySummary">Whether or not to ignore the word doc and just create the summary object.</param>
        /// <param name="vulnData">Vulnerability Scan information to include</param>
        public static void GenerateAssessmentDiagrams(WordDocument document, AssessmentData data, bool onlySummary, VulnerabilityScan vulnData)
        {
            // The thread culture is switched for the rest of the run, which is what makes
            // data.runDate.ToString("d") in AddComputerDetails format dates for the assessment's
            // culture.
            System.Globalization.CultureInfo oldCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // An empty culture name falls back to en-US; an unknown name makes the constructor
                // throw, which the empty catch swallows, leaving the current culture in place.
                if (string.IsNullOrEmpty(data.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                }
            }
            catch { }

            // Diagram for the first page only: the site, all domains and their operating system
            // groups at full size.
            Diagram doc = new Diagram();
            doc.BackBrush = new SolidBrush(Color.White);
            // Every scan record counts as a network device; this count drives the device node in
            // the header and the device pages at the end.
            int deviceCount = data.GetScanRecords().Count;
            int nonadprinterCount = 0;

            SortedDictionary<string, List<SqlPrinter>> printersDictionary =
                data.GetPrinters(true);
            List<SqlPrinter> nonadprinters = new List<SqlPrinter>();
            // Printer groups whose key starts with "Networked" are treated as printers outside
            // Active Directory and gathered into one list across all such groups.
            foreach (string key in printersDictionary.Keys)
            {
                if (key.StartsWith("Networked"))
                {
                    nonadprinterCount += printersDictionary[key].Count;
                    nonadprinters.AddRange(printersDictionary[key]);
                }
            }

            //sort nonadprinters by ip 
            SqlPrinterComparerByIp sqlPrinterComparerByIp = new SqlPrinterComparerByIp();
            // Sorted by IP so the non-AD printer pages list printers in address order.
            nonadprinters.Sort(sqlPrinterComparerByIp);

            int y = 0;
            // With no domains, neither the overview page nor any per-domain page is produced; only
            // the non-AD printer and device sections can follow.
            if (data.GetDomains().Count > 0)
            {
                // A null selection draws the large overview variant; the returned y is not used
                // for this page.
                y = AddDomainGraph(doc, data, null, 50, deviceCount, nonadprinterCount);

                // The diagram is rasterised once all shapes are in place; later changes would not
                // reach the document.
                Bitmap bmp = doc.CreateImage();

                AddBmpToDoc(document, bmp);
                OfficeWordAPIUtil.AddPageBreak(document);
                foreach (SqlDomain sqlDomain in data.GetDomains())
                {
                    // Keys have the form domain name, a pipe, then the operating system value, and
                    // only recently logged-on computers are included.
                    Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(sqlDomain, data.runDate, data);
                    List<string> normalList = new List<string>();
                    List<string> serverList = new List<string>();
                    List<string> senttolists = new List<string>();

                    // The key is checked for SERVER in any case; matching keys go into serverList,
                    // the rest into normalList.
                    foreach (string os in osDictionary.Keys)
                    {
                        if (os.ToUpper().Contains("SERVER"))
                        {
                            serverList.Add(os);
                        }
                        else
                        {
                            normalList.Add(os);
                        }
                    }

                    // Workstation operating systems are paged first, then server ones, each group
                    // in the dictionary's key order.
                    senttolists.AddRange(normalList);
                    senttolists.AddRange(serverList);

                    foreach (string os in senttolists)
                    {
                        // Each operating system starts a fresh diagram whose header is the compact
                        // domain graph with that operating system highlighted.
                        Diagram inDoc = new Diagram();
                        inDoc.BackBrush = new SolidBrush(Color.White);
                        y = 50;
                        y = AddDomainGraph(inDoc, data, os, y, deviceCount, nonadprinterCount);

                        // The first page of an operating system holds 42 computers (six rows of
                        // seven) under the header graph; later pages drop the graph and hold 56.
                        // For 100 computers the pages get 42, 56 and 2: idx runs 0, 42, 98, and
                        // the loop stops at 154.
                        int computersPerRow = 42;
                        List<Computer> computers = osDictionary[os];
                        for (int idx = 0; idx < computers.Count; idx += computersPerRow)
                        {
                            // Follow-on pages get a new blank diagram; the larger page size is set
                            // here, before the range below is computed, so idx 42 already takes 56
                            // items.
                            if (idx > 0)
                            {
                                inDoc = new Diagram();
                                inDoc.BackBrush = new SolidBrush(Color.White);
                                y = 50;
                                computersPerRow = 56;
                            }

                            List<Computer> computersSub = new List<Computer>();
                            var rangeStart = idx;
                            var rangeSize = computersPerRow;
                            // Clamps the last slice so GetRange never reads past the end of the
                            // list.
                            if (rangeStart + rangeSize > computers.Count)
                            {
                                rangeSize = computers.Count - rangeStart;
                            }
                            computersSub.AddRange(computers.GetRange(idx, rangeSize));
                            // The first page continues 10 units below the header graph; later
                            // pages start at 0 and pass the operating system key as caption, which
                            // is drawn as a title instead of the graph.
                            if (idx == 0)
                            {
                                y = AddComputerDetails(inDoc, data, os, computersSub, y + 10);
                            }
                            else
                            {
                                y = AddComputerDetails(inDoc, data, os, computersSub, 0, os);
                            }

                            // Every slice becomes its own image and is followed by a page break.
                            Bitmap inBmp = inDoc.CreateImage();
                            AddBmpToDoc(document, inBmp);
                            OfficeApiUtil.AddPageBreak(document);
                        }
                    }

                    //printer page for each domain
                    List<SqlPrinter> printerList = new List<SqlPrinter>();
                    // Active Directory printers are looked up by the upper-cased domain name plus
                    // " (from Active Directory)"; this match is case-sensitive, so only keys in
                    // exactly that form give a printer page.
                    if (printersDictionary.ContainsKey(sqlDomain.name.ToUpper() + " (from Active Directory)"))
                    {
                        printerList.AddRange(printersDictionary[sqlDomain.name.ToUpper() + " (from Active Directory)"]);
                    }
                    if (printerList.Count > 0)
                    {
                        Diagram inDoc = new Diagram();
                        inDoc.BackBrush = new SolidBrush(Color.White);
                        y = 50;
                        // The trailing "| " lets AddDomainGraph and AddOverviewShapes split the
                        // label on the pipe into a type and an empty name.
                        y = AddDomainGraph(inDoc, data, IL8NHelper._getstring(category, "S8", "Printers") + "| ", y, deviceCount, nonadprinterCount);

                        // Same 42 then 56 paging as for computers, applied to this domain's
                        // printers.
                        int computersPerRowInPrinterList = 42;
                        for (int idx = 0; idx < printerList.Count; idx += computersPerRowInPrinterList)
                        {
                            if (idx > 0)
                            {
                                inDoc = new Diagram();
                                inDoc.BackBrush = new SolidBrush(Color.White);
                                y = 50;
                                computersPerRowInPrinterList = 56;
                            }

                            List<SqlPrinter> printersSub = new List<SqlPrinter>();
                            var rangeStart = idx;
                            var rangeSize = computersPerRowInPrinterList;
                            if (rangeStart + rangeSize > printerList.Count)
                            {
                                rangeSize = printerList.Count - rangeStart;
                            }
                            printersSub.AddRange(printerList.GetRange(idx, rangeSize));
                            if (idx == 0)
                            {
                                y = AddPrinterDetails(inDoc, data, printersSub, y + 10);
                            }
                            else
                            {
                                y = AddPrinterDetails(inDoc, data, printersSub, 0, IL8NHelper._getstring(category, "S8", "Printers"));
                            }

                            Bitmap inBmp = inDoc.CreateImage();
                            AddBmpToDoc(document, inBmp);
                            OfficeApiUtil.AddPageBreak(document);
                        }
                    }
                }
            }

            //printer modules back up
            if (nonadprinterCount > 0)
            {
                // Non-AD printers get one section after all domains, paged like computers, with
                // the header graph on the first page only.
                int computersPerRowInPrinterList = 42;
                Diagram inDoc = new Diagram();
                inDoc.BackBrush = new SolidBrush(Color.White);
                y = 50;
                // Drawn even when there are no domains, with the site and the non-AD printer and
                // device nodes in the header.
                y = AddDomainGraph(inDoc, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", y, deviceCount, nonadprinterCount);

                for (int idx = 0; idx < nonadprinters.Count; idx += computersPerRowInPrinterList)
                {
                    if (idx > 0)
                    {
                        inDoc = new Diagram();
                        inDoc.BackBrush = new SolidBrush(Color.White);
                        y = 50;
                        computersPerRowInPrinterList = 56;
                    }

                    List<SqlPrinter> printersSub = new List<SqlPrinter>();
                    var rangeStart = idx;
                    var rangeSize = computersPerRowInPrinterList;
                    if (rangeStart + rangeSize > nonadprinters.Count)
                    {
                        rangeSize = nonadprinters.Count - rangeStart;
                    }
                    printersSub.AddRange(nonadprinters.GetRange(idx, rangeSize));
                    if (idx == 0)
                    {
                        AddNonadprinterDetails(inDoc, data, printersSub, y + 10);
                    }
                    else
                    {
                        AddNonadprinterDetails(inDoc, data, printersSub, 0, IL8NHelper._getstring(category, "S10", "Non A/D Printers"));
                    }

                    Bitmap inBmp = inDoc.CreateImage();
                    AddBmpToDoc(document, inBmp);
                    OfficeApiUtil.AddPageBreak(document);
                }
            }

            //device module back up
            List<SqlScanRecord> scanRecords = data.GetScanRecords();
            // Network devices form the last section; the same 42 then 56 paging applies.
            if (deviceCount > 0)
            {
                int computersPerRowInDevicesList = 42;
                Diagram inDoc = new Diagram();
                inDoc.BackBrush = new SolidBrush(Color.White);
                y = 50;
                y = AddDomainGraph(inDoc, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", y, deviceCount, nonadprinterCount);

                for (int idx = 0; idx < deviceCount; idx += computersPerRowInDevicesList)
                {
                    if (idx > 0)
                    {
                        inDoc = new Diagram();
                        inDoc.BackBrush = new SolidBrush(Color.White);
                        y = 50;
                        computersPerRowInDevicesList = 56;
                    }

                    List<SqlScanRecord> printersSub = new List<SqlScanRecord>();
                    var rangeStart = idx;
                    var rangeSize = computersPerRowInDevicesList;
                    if (rangeStart + rangeSize > deviceCount)
                    {
                        rangeSize = deviceCount - rangeStart;
                    }
                    // Slices are taken from a second GetScanRecords call, while the bounds come
                    // from the count taken at the start.
                    printersSub.AddRange(scanRecords.GetRange(idx, rangeSize));
                    if (idx == 0)
                    {
                        y = AddDeviceDetails(inDoc, data, printersSub, y + 10);
                    }
                    else
                    {
                        y = AddDeviceDetails(inDoc, data, printersSub, 0, IL8NHelper._getstring(category, "S14", "Network Devices"));
                    }

                    Bitmap inBmp = inDoc.CreateImage();
                    AddBmpToDoc(document, inBmp);
                    // A break is added only when more devices follow, so the document does not end
                    // on a page break.
                    if (idx + rangeSize < deviceCount)
                    {
                        OfficeApiUtil.AddPageBreak(document);
                    }
                }
            }
        }

        /// <summary>
        /// Scales an image to fit inside the given size while keeping its aspect ratio, using the
        /// smaller of the width and height ratios. It can enlarge as well as shrink, and the result
        /// is a new bitmap drawn with bicubic interpolation.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // For a 100x50 image into 25x25, the ratios are 0.25 and 0.5; 0.25 wins and the result
            // is 25x12 after truncation.
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
                nPercent = nPercentH; else
                nPercent = nPercentW;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }
            return b;
        }

        /// <summary>
        /// Returns the smallest rectangle enclosing the bounds of all given nodes, found by
        /// tracking the minimum left and top and the maximum right and bottom edges.
        /// </summary>
        private static RectangleF GetOuterBounds(List<ShapeNode> nodes)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            foreach (ShapeNode node in nodes)
            {
                if (node.Bounds.X < minX)
                {
                    minX = node.Bounds.X;
                }
                if (node.Bounds.Y < minY)
                {
                    minY = node.Bounds.Y;
                }
                if (node.Bounds.X + node.Bounds.Width > maxX)
                {
                    maxX = node.Bounds.X + node.Bounds.Width;
                }
                if (node.Bounds.Y + node.Bounds.Height > maxY)
                {
                    maxY = node.Bounds.Y + node.Bounds.Height;
                }
            }

            RectangleF outerBounds = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            return outerBounds;
        }

        /// <summary>
        /// Groups a domain's computers by operating system value. The list is sorted first, so each
        /// group keeps the computers' own sort order. Computers not logged on within thirty days of
        /// the run date, per IsLoggedWithinThirtyDaysCount, are skipped.
        /// </summary>
        private static Dictionary<string, List<Computer>> GetOsDictionary(SqlDomain d, DateTime runDate, AssessmentData data)
        {
            Dictionary<string, List<Computer>> osDictionary = new Dictionary<string, List<Computer>>();

            List<Computer> computers = data.GetComputerDetailsByDomain(d.id);
            computers.Sort();

            foreach (Computer computer in computers)
            {
                try
                {
                    // Any computer whose check or lookup throws is logged and left out; the
                    // remaining computers are still grouped.
                    if (!computer.IsLoggedWithinThirtyDaysCount(runDate))
                    {
                        continue;
                    }
                    // The domain's Name is part of the key, and callers split it back on the pipe
                    // to get the domain and the operating system.
                    string os = d.Name + "|" + computer.osBestValue;

                    if (!osDictionary.ContainsKey(os))
                    {
                        osDictionary.Add(os, new List<Computer>());
                    }
                    osDictionary[os].Add(computer);
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error getting operating systems: " + e);
                }
            }
            return osDictionary;
        }

        /// <summary>
        /// Maps a result's IP to a computer name and that name to a domain; both lookups are done
        /// in this order because the domain is found from the hostname.
        /// </summary>
        private static void GetDomainAndHostnameForMsba(AssessmentData data, Msba msba, out string domain, out string hostname)
        {
            domain = string.Empty;
            hostname = string.Empty;
            hostname = data.GetComputersNameByIp(msba.Ip);
            domain = data.GetComputersDomain(hostname);
        }

        /// <summary>
        /// Collects password and update results from every scanned range and groups them by a
        /// "domain|hostname" key. AddComputerDetails looks computers up with the domain part of its
        /// operating system key plus the computer name, so a result counts only when
        /// GetComputersDomain returns that same domain string.
        /// </summary>
        private static Dictionary<string, List<Msba>> GetMsbaDictionary(AssessmentData data)
        {
            Dictionary<string, List<Msba>> msbaDictionary = new Dictionary<string, List<Msba>>();

            List<Msba> allMsba = new List<Msba>();
            List<string> ranges = data.GetMbsaRanges();
            foreach (string range in ranges)
            {
                allMsba.AddRange(data.GetMbsaPasswordOutputForRange(range));
                allMsba.AddRange(data.GetMbsaUpdatesOutputForRange(range));
            }

            foreach (Msba msba in allMsba)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                string msbaDictionaryKey = domain + "|" + hostname;
                if (!msbaDictionary.ContainsKey(msbaDictionaryKey))
                {
                    msbaDictionary.Add(msbaDictionaryKey, new List<Msba>());
                }
                // Several results for the same host accumulate in one list.
                msbaDictionary[msbaDictionaryKey].Add(msba);
            }
            return msbaDictionary;
        }

        /// <summary>
        /// Adds the site icon, the domain icons, and computer counts for each domain,
        /// and the workstation icon above them.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="y"></param>
        public static int AddDomainGraph(Diagram doc, AssessmentData data, string selectedOsName, int y, int deviceCount, int nonadprinterCount)
        {
            // startY is the returned bottom of the header graph; firstY keeps the original top,
            // where the network device and non-AD printer nodes are later stacked.
            int startY = y;
            int firstY = y;
            int width = 40;
            int height = 20;
            int labelHeight = 100;
            int wireXOffset = 0;
            int computerWireXOffset = 8;

            Image siteImage = Resources.vsd_site;
            Image domainImage = Resources.vsd_domain;
            Image workstationImage = Resources.vsd_workstation;
            // Any selection switches to the compact variant used on detail pages: smaller icons
            // and a 25-unit label band instead of 100.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new Size(25, 25));
                domainImage = resizeImage(domainImage, new Size(40, 33));
                siteImage = resizeImage(siteImage, new Size(40, 33));
                labelHeight = 25;
                width = 25;
                height = 10;
                computerWireXOffset = 5;
            }
            else
            {
                // Overview variant: site and domain icons are scaled to fit 75x75.
                siteImage = resizeImage(siteImage, new Size(75, 75));
                domainImage = resizeImage(domainImage, new Size(75, 75));
            }

            //add a site image as well
            ShapeNode siteNode = doc.Factory.CreateShapeNode(leftMargin, y, width, height);
            // The site node is first placed at the left margin and moved to the middle once the
            // width of the graph is known.
            siteNode.Text = IL8NHelper._getstring(category, "S5", "Site");
            siteNode.Image = siteImage;
            siteNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
            siteNode.Brush = new SolidBrush(backgroundColor);
            siteNode.Pen = new Pen(backgroundColor);
            siteNode.Shape = Shapes.Rectangle;

            List<ShapeNode> domainNodes = new List<ShapeNode>();
            List<ShapeNode> textNodes = new List<ShapeNode>();

            int domainsPerRow = 0;

            List<ShapeNode> netdevNodes = new List<ShapeNode>();
            List<ShapeNode> nonadprinterNodes = new List<ShapeNode>();
            List<ShapeNode> allNodes = new List<ShapeNode>();

            // Fetched once here; each domain below scans all keys for its own Active Directory
            // printer group.
            SortedDictionary<string, List<SqlPrinter>> printers = data.GetPrinters(true);
            // Every domain uses the same y, so their group nodes start at the same coordinates;
            // only the domain icons and labels are spread horizontally afterwards.
            foreach (SqlDomain d in data.GetDomains())
            {
                //add a domain image
                ShapeNode domainNode = doc.Factory.CreateShapeNode(leftMargin, y + labelHeight / 2, width, height);
                domainNode.Image = domainImage;
                domainNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                domainNode.Brush = new SolidBrush(backgroundColor);
                domainNode.Pen = new Pen(backgroundColor);
                domainNode.Shape = Shapes.Rectangle;
                // The domain name label sits directly under the domain icon and is the node that
                // the group links start from.
                ShapeNode textNode = doc.Factory.CreateShapeNode(leftMargin, y + labelHeight / 2 + height, width, 5);
                textNode.Text = d.Name;
                textNode.Brush = new SolidBrush(backgroundColor);
                textNode.Pen = new Pen(backgroundColor);
                textNode.Shape = Shapes.Rectangle;

                domainNodes.Add(domainNode);
                textNodes.Add(textNode);

                Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(d, data.runDate, data);
                //printers AD
                int printerCountTmp = 0;

                // Both sides are upper-cased, so this count matches regardless of the key's case.
                foreach (string key in printers.Keys)
                {
                    string key1 = key.ToUpper();
                    string key2 = d.name.ToUpper() + " (FROM ACTIVE DIRECTORY)";
                    if (key1 == key2)
                    {
                        printerCountTmp = printers[key].Count;
                    }
                }
                // allNodes is passed by reference and keeps growing across domains, so operating
                // system nodes already created by an earlier domain are found by tag and reused.
                wireXOffset += AddOverviewShapes(doc, osDictionary, y + labelHeight / 2 + height + 20, ref domainsPerRow, textNode, selectedOsName, printerCountTmp, deviceCount, nonadprinterCount, out netdevNodes, ref allNodes, out nonadprinterNodes);
                // In the overview variant with y = 50 this is 50 + 50 + 20 + 100 + 50 = 270; in
                // the compact variant it is 50 + 12 + 10 + 25 + 50 = 147. With no domains y itself
                // is returned.
                startY = y + labelHeight / 2 + height + labelHeight + 50;
            }

            // The width of everything drawn so far decides where the site and the domains go.
            RectangleF bounds = GetOuterBounds(allNodes);
            int workstationLabelHeight = startY + 30;
            if (string.IsNullOrEmpty(selectedOsName))
            {
                workstationLabelHeight += 70;
            }
            RectangleF originalBounds = siteNode.GetBounds();
            // Moves the site to half the graph's width, then adds it to the set so the bounds
            // below include it.
            originalBounds.X = leftMargin + bounds.Width / 2;
            siteNode.Bounds = originalBounds;

            allNodes.Add(siteNode);
            bounds = GetOuterBounds(allNodes);

            for (int i = 0; i < domainNodes.Count; i++)
            {
                ShapeNode domainNodeTmp = domainNodes[i];
                ShapeNode domainNodeText = textNodes[i];
                RectangleF domainBounds = domainNodeTmp.GetBounds();
                RectangleF domainTextBounds = domainNodeText.GetBounds();
                // Domains are spaced evenly across the width: with a width of 300 and two domains
                // they land at 10 + 100 = 110 and 10 + 200 = 210.
                float domainX = leftMargin + bounds.Width / (domainNodes.Count + 1) * (i + 1);
                domainBounds.X = domainX;
                domainTextBounds.X = domainX;
                domainNodeTmp.Bounds = domainBounds;
                domainNodeText.Bounds = domainTextBounds;

                //link the site to the domain
                DiagramLink siteLink = doc.Factory.CreateDiagramLink(siteNode, domainNodeTmp);
                siteLink.SegmentCount = 1;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    siteLink.HeadShape = ArrowHeads.None;
                }
                // Links from the domain label were drawn while it was still at the left margin;
                // they are rerouted from the label's new centre, down by computerWireXOffset,
                // across to the x kept in the third point, and down to the target's top.
                foreach (DiagramLink link in domainNodeText.OutgoingLinks)
                {
                    float middleX = link.ControlPoints[2].X;
                    link.ControlPoints[0] = new PointF(domainNodeText.Bounds.X + width / 2, link.ControlPoints[0].Y);
                    link.ControlPoints[1] = new PointF(link.ControlPoints[0].X, link.ControlPoints[0].Y + computerWireXOffset);
                    link.ControlPoints[2] = new PointF(middleX, link.ControlPoints[0].Y + computerWireXOffset);
                    link.ControlPoints[3] = new PointF(middleX, link.Destination.Bounds.Y);
                }

                // The site-to-domain link is redrawn as a straight segment from the site's bottom
                // centre to the domain's top centre.
                foreach (DiagramLink link in domainNodeTmp.IncomingLinks)
                {
                    link.ControlPoints[0] = new PointF(siteNode.Bounds.X + width / 2, siteNode.Bounds.Y + height);
                    link.ControlPoints[1] = new PointF(domainNodeTmp.Bounds.X + width / 2, domainNodeTmp.Bounds.Y);
                }
            }

            // A background rectangle padded by 10 on every side of the bounds; ZBottom sends it
            // behind all other shapes.
            ShapeNode borderNode = doc.Factory.CreateShapeNode(new RectangleF(bounds.X - 10, bounds.Y - 10, bounds.Width + 20, bounds.Height + 20));
            borderNode.Brush = new SolidBrush(backgroundColor);
            borderNode.ZBottom();
            float nonadOffset = 0;
            // Network device nodes, then non-AD printer nodes, are stacked downward along the
            // right edge starting at the original top, each placed just below the previous one.
            foreach (ShapeNode snode in netdevNodes)
            {
                snode.Bounds = new RectangleF(bounds.X + bounds.Width - snode.Bounds.Width - 5, firstY + nonadOffset, snode.Bounds.Width, snode.Bounds.Height);
                nonadOffset += snode.Bounds.Height;
            }
            foreach (ShapeNode snode in nonadprinterNodes)
            {
                snode.Bounds = new RectangleF(bounds.X + bounds.Width - snode.Bounds.Width - 5, firstY + nonadOffset, snode.Bounds.Width, snode.Bounds.Height);
                nonadOffset += snode.Bounds.Height;
            }

            //select OS node
            string selectedStr = string.Empty;
            string selectedType = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                // The selection is split into the part before the pipe (a domain name or a section
                // label) and the part after it.
                string[] strArray = selectedOsName.Split('|');
                selectedType = strArray[0];
                selectedStr = strArray[1];
            }

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                float sizeW = 0;
                int sizeH = 100;
                // With domains the title goes 20 units right of the graph and is 200 wide;
                // otherwise it starts at x 0 and is 100 wide.
                if (data.GetDomains().Count > 0)
                {
                    sizeW = bounds.X + bounds.Width + 20;
                    sizeH = 200;
                }

                ShapeNode typeNode = doc.Factory.CreateShapeNode(new RectangleF(sizeW, y, sizeH, 10));
                typeNode.Text = selectedType;
                typeNode.Brush = new SolidBrush(Color.White);
                typeNode.Pen = new Pen(Color.White);
                typeNode.Font = new Font("arial", 30);
                typeNode.ShadowBrush = new SolidBrush(Color.White);
                typeNode.ShadowOffsetX = 0;
                typeNode.ShadowOffsetY = 0;

                ShapeNode nameNode = doc.Factory.CreateShapeNode(new RectangleF(sizeW, y + 10, sizeH, 30));
                nameNode.Text = selectedStr;
                nameNode.Brush = new SolidBrush(Color.White);
                nameNode.Pen = new Pen(Color.White);
                nameNode.Font = new Font("arial", 30);
                nameNode.ShadowBrush = new SolidBrush(Color.White);
                nameNode.ShadowOffsetX = 0;
                nameNode.ShadowOffsetY = 0;
            }

            // Callers place their detail grid relative to this bottom edge.
            return startY;
        }

        /// <summary>
        /// Gets a node from the node list by the tag name given.
        /// </summary>
        /// <param name="nodeList">The list of nodes to search.</param>
        /// <param name="tagName">The string tag to search for in the node's tags.</param>
        /// <returns></returns>
        public static ShapeNode GetNodeFromListByTag(List<ShapeNode> nodeList, string tagName)
        {
            // Returns the first node whose tag equals the given string, or null if none does. Tags
            // are cast to string, and this class only ever sets string tags.
            ShapeNode node = null;
            foreach (ShapeNode nodeInList in nodeList)
            {
                if (nodeInList.Tag != null)
                {
                    string tmp = (string)nodeInList.Tag;
                    if (tmp == tagName)
                    {
                        node = nodeInList;
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Gets the number of nodes in a list that have tags that share the same substring.
        /// </summary>
        /// <param name="nodeList">The node list to search.</param>
        /// <returns></returns>
        public static int GetServerCount(List<ShapeNode> nodeList)
        {
            // Counts distinct tags, compared upper-cased, that contain SERVER; nodes without a tag
            // are ignored. Used as the index of the next free server slot in a row.
            int count = 0;
            List<string> serverNames = new List<string>();
            foreach (ShapeNode nodeInList in nodeList)
            {
                if (nodeInList.Tag != null)
                {
                    string tmp = (string)nodeInList.Tag;
                    if (tmp.ToUpper().IndexOf("SERVER") >= 0)
                    {
                        if (!serverNames.Contains(tmp.ToUpper()))
                        {
                            serverNames.Add(tmp.ToUpper());
                            count = count + 1;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Gets the number of nodes in a list that have tags that DO NOT share the same substring.
        /// </summary>
        /// <param name="nodeList">The node list to search.</param>
        /// <returns></returns>
        public static int GetWorkstationCount(List<ShapeNode> nodeList)
        {
            // Counts distinct tags, compared upper-cased, that do not contain SERVER; untagged
            // nodes are ignored. Used as the index of the next free workstation slot in a row.
            int count = 0;
            List<string> serverNames = new List<string>();
            foreach (ShapeNode nodeInList in nodeList)
            {
                if (nodeInList.Tag != null)
                {
                    string tmp = (string)nodeInList.Tag;
                    if (tmp.ToUpper().IndexOf("SERVER") < 0)
                    {
                        if (!serverNames.Contains(tmp.ToUpper()))
                        {
                            serverNames.Add(tmp.ToUpper());
                            count = count + 1;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Adds all of the shapes in the shapes in the osDictionary to the site diagram.
        /// </summary>
        /// <param name="doc">The Visio doc to draw on.</param>
        /// <param name="osDictionary"></param>
        /// <param name="y">The Y position to start drawing.</param>
        public static int AddOverviewShapes(Diagram doc, Dictionary<string, List<Computer>> osDictionary, int y, ref int x,
            ShapeNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<ShapeNode> netdevNodes, ref List<ShapeNode> allNodes,
            out List<ShapeNode> nonadprinterNodes)
        {
            // Draws a domain's group nodes (servers, workstations, AD printers, network devices,
            // non-AD printers), its operating system nodes and the links between them and the
            // domain label. Created nodes are added to allNodes, the device and non-AD printer
            // nodes are handed back so the caller can move them to the right edge, and the return
            // value is the width reached by the operating system nodes.
            netdevNodes = new List<ShapeNode>();
            nonadprinterNodes = new List<ShapeNode>();

            Image workstationImage = Resources.vsd_workstation;
            Image serverImage = Resources.vsd_server;
            Image netdevImage = Resources.vsd_netdev;
            Image printerImage = Resources.vsd_printer;

            int xWidth = 0;
            int width = 40;
            int height = 30;
            int hMargin = 50;

            int serverNodeY = 130;
            int workstationNodeY = 70;
            int nodeHOffset = 8;

            int wireXOffset = 0;

            // Workstation operating system nodes start this far right so they sit to the right of
            // the server column.
            int wireStartX = leftMargin + 100;
            int serverNodeUpOffset = 40;

            int numberOfServers = 0;
            int numberOfDevices = 0;
            // The pipe-separated part after the domain name decides whether a group counts as
            // servers or as other devices.
            foreach (string os in osDictionary.Keys)
            {
                string type = os.Split('|')[1];
                bool isServer = type.ToUpper().Contains("SERVER");
                if (isServer)
                    numberOfServers += osDictionary[os].Count;
                else
                    numberOfDevices += osDictionary[os].Count;
            }

            // Compact variant for detail pages: smaller icons and spacing, and group nodes raised
            // by wireXOffset.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new Size(25, 25));
                serverImage = resizeImage(serverImage, new Size(25, 25));
                netdevImage = resizeImage(netdevImage, new Size(25, 25));
                printerImage = resizeImage(printerImage, new Size(25, 25));
                width = 15;
                height = 11;
                hMargin = 25;
                serverNodeY = 30;
                workstationNodeY = 10;
                nodeHOffset = 5;
                serverNodeUpOffset = 5;
                wireXOffset = -8;
                wireStartX = leftMargin + 25;
            }

            string selectedStr = string.Empty;
            string selectedType = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] strArray = selectedOsName.Split('|');
                selectedType = strArray[0];
                selectedStr = strArray[1];
            }

            ShapeNode serverNode = null;
            // A group node is created only when that group has members, and later links are drawn
            // only to groups that exist.
            if (numberOfServers > 0)
            {
                serverNode = doc.Factory.CreateShapeNode(leftMargin, y + serverNodeUpOffset, width, height);
                serverNode.Image = serverImage;
                serverNode.Brush = new SolidBrush(backgroundColor);
                serverNode.Pen = new Pen(backgroundColor);
                serverNode.Shape = Shapes.Rectangle;
                serverNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                allNodes.Add(serverNode);
            }
            ShapeNode serverCountNode = null;
            ShapeNode serverTextNode = null;

            ShapeNode workstationNode = null;
            if (numberOfDevices > 0)
            {
                workstationNode = doc.Factory.CreateShapeNode(leftMargin + hMargin, y + wireXOffset, width, height);
                workstationNode.Image = workstationImage;
                workstationNode.Brush = new SolidBrush(backgroundColor);
                workstationNode.Pen = new Pen(backgroundColor);
                workstationNode.Shape = Shapes.Rectangle;
                workstationNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                allNodes.Add(workstationNode);
            }
            ShapeNode workstationTextNode = null;
            ShapeNode workstationCountNode = null;

            ShapeNode printerNode = null;
            if (printerCount > 0)
            {
                // Highlighted in yellow when the page is an AD printer page, recognised by a
                // selection starting with "Printers|".
                printerNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 2, y + wireXOffset, width, height);
                printerNode.Image = printerImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|"))
                {
                    printerNode.Brush = new SolidBrush(Color.Yellow);
                }
                else
                {
                    printerNode.Brush = new SolidBrush(backgroundColor);
                }
                printerNode.Pen = new Pen(backgroundColor);
                printerNode.Shape = Shapes.Rectangle;
                printerNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                allNodes.Add(printerNode);
            }

            //device node
            if (deviceCount > 0)
            {
                // Network devices and non-AD printers are created at the same spot; AddDomainGraph
                // later stacks them on the right edge.
                ShapeNode tmpDeviceNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + wireXOffset, width, height);
                tmpDeviceNode.Image = netdevImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|"))
                {
                    tmpDeviceNode.Brush = new SolidBrush(Color.Yellow);
                }
                else
                {
                    tmpDeviceNode.Brush = new SolidBrush(backgroundColor);
                }
                tmpDeviceNode.Pen = new Pen(backgroundColor);
                tmpDeviceNode.Shape = Shapes.Rectangle;
                tmpDeviceNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                allNodes.Add(tmpDeviceNode);
                netdevNodes.Add(tmpDeviceNode);
            }
            //non A/D printer node
            if (nonadprinterCount > 0)
            {
                ShapeNode tmpDeviceNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + wireXOffset, width, height);
                tmpDeviceNode.Image = printerImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|"))
                {
                    tmpDeviceNode.Brush = new SolidBrush(Color.Yellow);
                }
                else
                {
                    tmpDeviceNode.Brush = new SolidBrush(backgroundColor);
                }
                tmpDeviceNode.Pen = new Pen(backgroundColor);
                tmpDeviceNode.Shape = Shapes.Rectangle;
                tmpDeviceNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                allNodes.Add(tmpDeviceNode);
                nonadprinterNodes.Add(tmpDeviceNode);
            }

            // Labels and counts under the group icons appear only in the overview, not on detail
            // pages.
            if (string.IsNullOrEmpty(selectedOsName))
            {
                if (numberOfServers > 0)
                {
                    serverCountNode = doc.Factory.CreateShapeNode(leftMargin, y + serverNodeUpOffset + height, width, 5);
                    serverCountNode.Text = IL8NHelper._getstring(category, "S6", "Servers");
                    serverCountNode.Brush = new SolidBrush(backgroundColor);
                    serverCountNode.Pen = new Pen(backgroundColor);

                    // Left empty here; it receives the server total after the operating system
                    // loop and becomes the start of the server links.
                    serverTextNode = doc.Factory.CreateShapeNode(leftMargin, y + serverNodeUpOffset + height + 5, width, 5);

                    serverTextNode.Brush = new SolidBrush(backgroundColor);
                    serverTextNode.Pen = new Pen(backgroundColor);
                }

                if (numberOfDevices > 0)
                {
                    workstationCountNode = doc.Factory.CreateShapeNode(leftMargin + hMargin, y + 10 + height, width, 5);
                    workstationCountNode.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                    workstationCountNode.Brush = new SolidBrush(backgroundColor);
                    workstationCountNode.Pen = new Pen(backgroundColor);

                    workstationTextNode = doc.Factory.CreateShapeNode(leftMargin + hMargin, y + 10 + height + 5, width, 5);

                    workstationTextNode.Brush = new SolidBrush(backgroundColor);
                    workstationTextNode.Pen = new Pen(backgroundColor);
                }

                if (printerCount > 0)
                {
                    ShapeNode tmpPrinterNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 2, y + 10 + height, width, 5);
                    tmpPrinterNode.Text = IL8NHelper._getstring(category, "S8", "Printers");
                    tmpPrinterNode.Brush = new SolidBrush(backgroundColor);
                    tmpPrinterNode.Pen = new Pen(backgroundColor);

                    ShapeNode printerCountNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 2, y + 10 + height + 5, width, 5);
                    printerCountNode.Brush = new SolidBrush(backgroundColor);
                    printerCountNode.Pen = new Pen(backgroundColor);
                    printerCountNode.Text = printerCount.ToString() ?? "";
                }
                if (deviceCount > 0)
                {
                    ShapeNode tmpPrinterNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + 10 + height, width, 5);
                    tmpPrinterNode.Text = IL8NHelper._getstring(category, "S9", "Devices");
                    tmpPrinterNode.Brush = new SolidBrush(backgroundColor);
                    tmpPrinterNode.Pen = new Pen(backgroundColor);

                    ShapeNode printerCountNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + 10 + height + 5, width, 5);
                    printerCountNode.Brush = new SolidBrush(backgroundColor);
                    printerCountNode.Pen = new Pen(backgroundColor);
                    printerCountNode.Text = deviceCount.ToString() ?? "";

                    // The label and count go into the same list as the device icon, so the caller
                    // moves all three together.
                    netdevNodes.Add(tmpPrinterNode);
                    netdevNodes.Add(printerCountNode);
                }

                if (nonadprinterCount > 0)
                {
                    ShapeNode tmpPrinterNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + 10 + height, width, 5);
                    tmpPrinterNode.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers");
                    tmpPrinterNode.Brush = new SolidBrush(backgroundColor);
                    tmpPrinterNode.Pen = new Pen(backgroundColor);

                    ShapeNode printerCountNode = doc.Factory.CreateShapeNode(leftMargin + hMargin * 3, y + 10 + height + 5, width, 5);
                    printerCountNode.Brush = new SolidBrush(backgroundColor);
                    printerCountNode.Pen = new Pen(backgroundColor);
                    printerCountNode.Text = nonadprinterCount.ToString() ?? "";

                    nonadprinterNodes.Add(tmpPrinterNode);
                    nonadprinterNodes.Add(printerCountNode);
                }
            }

            int numberOfServersWithTypes = 0;
            int numberOfWorkstationsWithTypes = 0;
            List<ShapeNode> serverNodes = new List<ShapeNode>();
            List<ShapeNode> normalNodes = new List<ShapeNode>();
            // One node per operating system type, placed in the server row or the workstation row
            // and tagged with its type.
            foreach (string os in osDictionary.Keys)
            {
                //Server OS, or workstation OS
                int serverCount = GetServerCount(allNodes);
                // The number of distinct types already in allNodes, counted before this node is
                // added, is the slot index in its row; with no earlier types the first server
                // lands at the left margin and the first workstation at wireStartX.
                int workstationCount = GetWorkstationCount(allNodes);

                string type = os.Split('|')[1];
                bool isServer = type.ToUpper().Contains("SERVER");
                int osNodeY = y;
                // Both branches replace this value, so x only counts keys.
                int osNodeX = x * hMargin;
                if (isServer)
                {
                    osNodeY = y + serverNodeY;
                    osNodeX = leftMargin + serverCount * hMargin;
                    numberOfServersWithTypes += osDictionary[os].Count;
                }
                else
                {
                    osNodeY = y + workstationNodeY;
                    osNodeX = wireStartX + workstationCount * hMargin;
                    numberOfWorkstationsWithTypes += osDictionary[os].Count;
                }
                //If we are at the end of the row
                if (osNodeX > xWidth)
                {
                    // In the overview, a first workstation type sits at x 110 with width 40, so
                    // xWidth becomes 110 + 40 - 80 = 70 and the domain links drop at x 35.
                    xWidth = osNodeX + width - 80;
                }
                bool isNewNode = true;
                // A type already drawn, by this or an earlier domain, is reused so it appears
                // once, with links from every domain that has it.
                ShapeNode osNode = GetNodeFromListByTag(allNodes, type);

                if (osNode == null)
                {
                    osNode = doc.Factory.CreateShapeNode(osNodeX, osNodeY, width, height);
                    osNode.Image = workstationImage;
                    osNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopLeft;
                    osNode.Brush = new SolidBrush(backgroundColor);
                    osNode.Pen = new Pen(backgroundColor);
                    osNode.Shape = Shapes.Rectangle;
                    osNode.Tag = type;
                    allNodes.Add(osNode);
                }
                else
                {
                    isNewNode = false;
                }

                // Overview only: the type name and this domain's count in bold under the icon.
                if (string.IsNullOrEmpty(selectedOsName))
                {
                    //text node that goes under the os image
                    ShapeNode osTextNode = doc.Factory.CreateShapeNode(osNodeX, osNodeY + height, width, 20);
                    osTextNode.Text = type + Environment.NewLine + osDictionary[os].Count.ToString();
                    osTextNode.Brush = new SolidBrush(backgroundColor);
                    osTextNode.Pen = new Pen(backgroundColor);
                    osTextNode.Shape = Shapes.Rectangle;
                    osTextNode.Font = new Font(doc.Font, FontStyle.Bold);
                    allNodes.Add(osTextNode);
                }
                // Exact key match highlights the node for the operating system being paged; a
                // reused node keeps the colour it already has when not selected.
                if (os == selectedOsName)
                {
                    osNode.Brush = new SolidBrush(Color.Yellow);
                    osNode.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    if (isNewNode)
                    {
                        osNode.Brush = new SolidBrush(backgroundColor);
                        osNode.Pen = new Pen(backgroundColor);
                    }
                }

                if (isServer)
                {
                    serverNodes.Add(osNode);
                }
                else
                {
                    normalNodes.Add(osNode);
                }

                // Incremented for every key, so after all domains it equals the total number of
                // operating system keys seen.
                x = x + 1;
            }

            // Each server type is wired from the server count label, or the server icon when there
            // is no label, with a three-segment polyline: down to just above the server row,
            // across, then down to the node's top.
            foreach (var node in serverNodes)
            {
                if (serverNode != null)
                {
                    ShapeNode actualServerNode = serverNode;
                    if (serverTextNode != null)
                    {
                        actualServerNode = serverTextNode;
                    }
                    DiagramLink link = doc.Factory.CreateDiagramLink(actualServerNode, node);
                    link.Style = LinkStyle.Polyline;
                    link.SegmentCount = 3;
                    link.ControlPoints[0] = new PointF(leftMargin + width / 2, actualServerNode.Bounds.Y + actualServerNode.Bounds.Height);
                    link.ControlPoints[1] = new PointF(leftMargin + width / 2, y + (serverNodeY - nodeHOffset));
                    link.ControlPoints[2] = new PointF(node.Bounds.X + width / 2, y + (serverNodeY - nodeHOffset));
                    link.ControlPoints[3] = new PointF(node.Bounds.X + width / 2, y + serverNodeY);
                    link.HeadShapeSize = 2;
                    if (!string.IsNullOrEmpty(selectedOsName))
                    {
                        link.HeadShape = ArrowHeads.None;
                    }
                }
            }
            // Filled in only now because the total is known after the loop.
            if (serverTextNode != null)
            {
                serverTextNode.Text = numberOfServersWithTypes.ToString() ?? "";
            }

            // Workstation types are wired the same way to the workstation row.
            foreach (var node in normalNodes)
            {
                if (workstationNode != null)
                {
                    ShapeNode actualNode = workstationNode;
                    if (workstationTextNode != null)
                    {
                        actualNode = workstationTextNode;
                    }
                    DiagramLink link = doc.Factory.CreateDiagramLink(actualNode, node);
                    link.Style = LinkStyle.Polyline;
                    link.SegmentCount = 3;
                    link.ControlPoints[0] = new PointF(actualNode.Bounds.X + width / 2, actualNode.Bounds.Y + actualNode.Bounds.Height);
                    link.ControlPoints[1] = new PointF(actualNode.Bounds.X + width / 2, y + (workstationNodeY - nodeHOffset));
                    link.ControlPoints[2] = new PointF(node.Bounds.X + width / 2, y + (workstationNodeY - nodeHOffset));
                    link.ControlPoints[3] = new PointF(node.Bounds.X + width / 2, y + workstationNodeY);
                    link.HeadShapeSize = 2;
                    if (!string.IsNullOrEmpty(selectedOsName))
                    {
                        link.HeadShape = ArrowHeads.None;
                    }
                }
            }
            if (workstationTextNode != null)
            {
                workstationTextNode.Text = numberOfWorkstationsWithTypes.ToString() ?? "";
            }

            //link server, workstation and printer nodes to the domain text node
            float x_newMiddle = (float)System.Math.Round(Convert.ToSingle(width / 2));
            // These links start at the domain label; their first and last points are rewritten by
            // AddDomainGraph once domains are spread, which keeps the third point's x.
            if (serverNode != null)
            {
                DiagramLink siteLink = doc.Factory.CreateDiagramLink(domainNode, serverNode);
                siteLink.Style = LinkStyle.Polyline;
                siteLink.SegmentCount = 3;
                siteLink.ControlPoints[0] = new PointF(xWidth / 2, domainNode.Bounds.Y + height);
                siteLink.ControlPoints[1] = new PointF(xWidth / 2, y);
                siteLink.ControlPoints[2] = new PointF(serverNode.Bounds.X + x_newMiddle, y);
                siteLink.ControlPoints[3] = new PointF(serverNode.Bounds.X + x_newMiddle, serverNode.Bounds.Y);

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    siteLink.HeadShape = ArrowHeads.None;
                }
            }
            if (workstationNode != null)
            {
                DiagramLink siteLink = doc.Factory.CreateDiagramLink(domainNode, workstationNode);
                siteLink.Style = LinkStyle.Polyline;
                siteLink.SegmentCount = 3;
                siteLink.ControlPoints[0] = new PointF(xWidth / 2, domainNode.Bounds.Y + height);
                siteLink.ControlPoints[1] = new PointF(xWidth / 2, y);
                siteLink.ControlPoints[2] = new PointF(workstationNode.Bounds.X + x_newMiddle, y);
                // Ends 10 below y rather than at the node's top, as it is drawn here.
                siteLink.ControlPoints[3] = new PointF(siteLink.ControlPoints[2].X, y + 10);

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    siteLink.HeadShape = ArrowHeads.None;
                }
            }
            if (printerNode != null)
            {
                DiagramLink siteLink = doc.Factory.CreateDiagramLink(domainNode, printerNode);
                siteLink.Style = LinkStyle.Polyline;
                siteLink.SegmentCount = 3;
                siteLink.ControlPoints[0] = new PointF(xWidth / 2, domainNode.Bounds.Y + height);
                siteLink.ControlPoints[1] = new PointF(xWidth / 2, y);
                siteLink.ControlPoints[2] = new PointF(printerNode.Bounds.X + x_newMiddle, y);
                siteLink.ControlPoints[3] = new PointF(siteLink.ControlPoints[2].X, y);

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    siteLink.HeadShape = ArrowHeads.None;
                }
            }

            // Callers use this as the width covered by the operating system nodes.
            return xWidth;
        }

        /// <summary>
        /// Sums the missing update counts listed in the results of an update scan.
        /// </summary>
        /// <param name="updates">The update scan output.</param>
        private static int GetMissingUpdatesCount(Msba updates)
        {
            // Adds up every whole number found in the result texts of an update scan. Null input
            // gives 0, and entries scored "Unable to scan" or with an empty result are skipped.
            var count = 0;

            if (updates != null)
            {
                foreach (var update in updates.IssueList)
                {
                    if (!update.Score.Equals("Unable to scan"))
                    {
                        if (!string.IsNullOrEmpty(update.Result))
                        {
                            // Words are split on single spaces and each one that converts to an
                            // integer is added: "2 3" gives 5, and "2 (*note ...)" gives 2 because
                            // the text words throw and are ignored, as are empty words from
                            // doubled spaces.
                            string[] missingUpdates = update.Result.Split(' ');
                            foreach (string missingUpdate in missingUpdates)
                            {
                                try
                                {
                                    int missingUpdateCount = Convert.ToInt32(missingUpdate);
                                    count += missingUpdateCount;
                                }
                                catch (Exception)
                                {
                                    //other text included with the results ex "2 (*note this some other description).
                                    //just skip it.
                                }
                            }
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Makes the computer nodes for each computer passed in
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="os"></param>
        /// <param name="computers"></param>
        /// <param name="y"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static int AddComputerDetails(Diagram doc, AssessmentData data, string os, List<Computer> computers, int y, string caption = "")
        {
            // Lays computers out in rows of seven, each as a coloured icon with its name and a
            // text block of IPs, run date, risk counts and missing updates. The result groups are
            // rebuilt on every call, so each page rescans all ranges. Returns the y of the last
            // row plus 80, or the input y for an empty list.
            Dictionary<string, List<Msba>> msbaDictionary = GetMsbaDictionary(data);

            int startY = y;

            Image workstationImage = Resources.vsd_workstation;
            // Leaves a 60-unit gap above the first row, below the header graph or the caption.
            y = y + 60;

            int upToSevenComputersPerRow = 7;

            string selectedStr = String.Empty;
            string selectedType = String.Empty;
            if (!string.IsNullOrEmpty(os))
            {
                string[] strArray = os.Split('|');
                selectedType = strArray[0];
                selectedStr = strArray[1];
            }

            // On follow-on pages the caption is split like the key and drawn as a two-line title
            // at the top left, and its first part replaces the domain used for the lookup key.
            if (!string.IsNullOrEmpty(caption))
            {
                string[] strArray = caption.Split('|');
                selectedType = strArray[0];
                selectedStr = strArray[1];

                string text = selectedType + Environment.NewLine + Environment.NewLine + selectedStr;
                int sizeW = 560;
                // The title box is 560 wide, or 280 when fewer than five items are on the page.
                if (computers.Count < 5)
                {
                    sizeW = 280;
                }

                ShapeNode textNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, sizeW, 40));
                textNode.Text = text;
                textNode.TextFormat.Alignment = StringAlignment.Near;
                textNode.Brush = new SolidBrush(Color.White);
                textNode.Pen = new Pen(Color.White);
                textNode.Font = new Font("arial", 30);
                textNode.ShadowBrush = new SolidBrush(Color.White);
                textNode.ShadowOffsetX = 0;
                textNode.ShadowOffsetY = 0;
            }

            for (int idx = 0; idx < computers.Count; idx++)
            {
                Computer computer = computers[idx];

                // Every seventh item starts a new row 120 units lower, so index 7 opens row two.
                if (idx > 0 && idx % upToSevenComputersPerRow == 0)
                {
                    y = y + 120;
                }

                bool hasSevere = false;
                bool hasPotential = false;
                bool hasSecurity = false;

                int severeCount = 0;
                int potentialCount = 0;

                // Must match the "domain|hostname" keys built in GetMsbaDictionary to pick up this
                // computer's results.
                string msbaDictionaryKey = selectedType + "|" + computer.Name;

                int missingUpdatesCount = 0;
                var missingWinUpdates = data.GetMbsaUpdatesOutputForComputer(computer);
                var missingMsUpdates = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
                // Both update sources are summed; either can be null and then adds 0.
                missingUpdatesCount = GetMissingUpdatesCount(missingWinUpdates) + GetMissingUpdatesCount(missingMsUpdates);

                if (msbaDictionary.ContainsKey(msbaDictionaryKey))
                {
                    List<Msba> msbaList = msbaDictionary[msbaDictionaryKey];
                    foreach (Msba tmpMsba in msbaList)
                    {
                        // Exact "Strong Security" sets the green flag; otherwise POTENTIAL is
                        // checked before SEVERE, so an assessment containing both counts as
                        // potential.
                        if (tmpMsba.Assessment == "Strong Security")
                        {
                            hasSecurity = true;
                        }
                        else if (tmpMsba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            potentialCount++;
                            hasPotential = true;
                        }
                        else if (tmpMsba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            hasSevere = true;
                            severeCount++;
                        }
                    }
                }

                // Columns are 100 apart: index 9 is in column 2, x = 10 + 200 = 210.
                int x = leftMargin + idx % upToSevenComputersPerRow * 100;
                //add a computer image node
                ShapeNode node = doc.Factory.CreateShapeNode(x, y, 80, 30);
                node.Image = workstationImage;
                node.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                // Green wins over red, red over yellow, and white means no matching results.
                if (hasSecurity)
                {
                    node.Brush = new SolidBrush(Color.Green); //No vulnerabilities
                    node.Pen = new Pen(Color.Green);
                }
                else if (hasSevere)
                {
                    node.Brush = new SolidBrush(Color.Red); //Severe risks
                    node.Pen = new Pen(Color.Red);
                }
                else if (hasPotential)
                {
                    node.Brush = new SolidBrush(Color.Yellow); //Potential risks
                    node.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    node.Brush = new SolidBrush(Color.White); //Unknown
                    node.Pen = new Pen(Color.White);
                }
                node.Shape = Shapes.Rectangle;
                ShapeNode nodeName = doc.Factory.CreateShapeNode(x + 2, y + 30, 76, 20);
                ShapeNode nodeText = doc.Factory.CreateShapeNode(x + 2, y + 50, 76, 50);

                StringBuilder ips = new StringBuilder();
                foreach (Nic nic in computer.Nics)
                {
                    if (!string.IsNullOrEmpty(nic.IpAddresses))
                    {
                        if (nic.IpAddresses != "0.0.0.0")
                        {
                            ips.Append(nic.IpAddresses + Environment.NewLine);
                        }
                    }
                }
                if (ips.Length > 0)
                {
                    ips.Length -= 1;
                }
                else
                {
                    if (computer.IpAddresses != "0.0.0.0")
                    {
                        ips = new StringBuilder(computer.IpAddresses);
                    }
                }
                nodeName.Text = computer.Name;
                nodeName.Font = new Font("arial", 28);
                nodeName.Font = new Font(nodeName.Font, FontStyle.Bold);
                nodeName.Brush = new SolidBrush(Color.White);
                nodeName.Pen = new Pen(Color.White);
                nodeName.Shape = Shapes.Rectangle;

                // The date is formatted with the thread culture chosen in
                // GenerateAssessmentDiagrams.
                nodeText.Text = ips
                    + Environment.NewLine
                    + data.runDate.ToString("d")
                    + Environment.NewLine
                    + IL8NHelper._getstring(category, "S11", "Severe Risks") + ": " + severeCount
                    + Environment.NewLine
                    + IL8NHelper._getstring(category, "S12", "Potential Risks") + ": " + potentialCount
                    + Environment.NewLine
                    + IL8NHelper._getstring(category, "S13", "Missing Updates") + ": " + missingUpdatesCount
                    ;
                nodeText.Font = new Font("arial", 20);
                nodeText.Brush = new SolidBrush(Color.White);
                nodeText.Pen = new Pen(Color.White);
                nodeText.Shape = Shapes.Rectangle;


                // Bottom of the current row, updated per item so it reflects the last row after
                // the loop.
                startY = y + 80;
            }
            return startY;
        }

        /// <summary>
        /// Create the printer node under the domain
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="printers"></param>
        /// <param name="y"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static int AddPrinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            // Same grid as AddComputerDetails, showing each AD printer's name and hostname on a
            // white icon; returns the last row's y plus 80, or the input y when empty.
            int startY = y;
            Image printerImage = Resources.vsd_printer;
            y = y + 60;

            int upToSevenPrintersPerRow = 7;

            string selectedStr = String.Empty;
            string selectedType = String.Empty;

            // The caption is used whole here, without splitting on the pipe.
            if (!string.IsNullOrEmpty(caption))
            {
                string text = caption;
                int sizeW = 560;
                if (printers.Count < 5)
                {
                    sizeW = 280;
                }

                ShapeNode textNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, sizeW, 40));
                textNode.Text = text;
                textNode.TextFormat.Alignment = StringAlignment.Near;
                textNode.Brush = new SolidBrush(Color.White);
                textNode.Pen = new Pen(Color.White);
                textNode.Font = new Font("arial", 30);
                textNode.ShadowBrush = new SolidBrush(Color.White);
                textNode.ShadowOffsetX = 0;
                textNode.ShadowOffsetY = 0;
            }

            for (int idx = 0; idx < printers.Count; idx++)
            {
                SqlPrinter printer = printers[idx];

                if (idx > 0 && idx % upToSevenPrintersPerRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + idx % upToSevenPrintersPerRow * 100;
                //add a printer image node
                ShapeNode node = doc.Factory.CreateShapeNode(x, y, 80, 30);
                node.Image = printerImage;
                node.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                node.Brush = new SolidBrush(Color.White);
                node.Pen = new Pen(Color.White);
                node.Shape = Shapes.Rectangle;
                ShapeNode nodeName = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode nodeText = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder sb = new StringBuilder();
                nodeName.Text = printer.Name;
                nodeName.Font = new Font("arial", 28);
                nodeName.Font = new Font(nodeName.Font, FontStyle.Bold);
                nodeName.Brush = new SolidBrush(Color.White);
                nodeName.Pen = new Pen(Color.White);
                nodeName.Shape = Shapes.Rectangle;

                // The text block holds only the hostname.
                nodeText.Text = printer.hostname;
                nodeText.Font = new Font("arial", 20);
                nodeText.Brush = new SolidBrush(Color.White);
                nodeText.Pen = new Pen(Color.White);
                nodeText.Shape = Shapes.Rectangle;


                startY = y + 80;
            }
            return startY;
        }

        /// <summary>
        /// Create the printer node under the site
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="printers"></param>
        /// <param name="y"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static int AddNonadprinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            // Same grid for printers outside Active Directory, titled by IP with hostname and
            // comment below; returns the last row's y plus 80, or the input y when empty.
            int startY = y;
            Image printerImage = Resources.vsd_printer;
            y = y + 60;

            int upToSevenPrintersPerRow = 7;

            string selectedStr = String.Empty;
            string selectedType = String.Empty;

            if (!string.IsNullOrEmpty(caption))
            {
                string text = caption;
                int sizeW = 560;
                if (printers.Count < 5)
                {
                    sizeW = 280;
                }

                ShapeNode textNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, sizeW, 40));
                textNode.Text = text;
                textNode.TextFormat.Alignment = StringAlignment.Near;
                textNode.Brush = new SolidBrush(Color.White);
                textNode.Pen = new Pen(Color.White);
                textNode.Font = new Font("arial", 30);
                textNode.ShadowBrush = new SolidBrush(Color.White);
                textNode.ShadowOffsetX = 0;
                textNode.ShadowOffsetY = 0;
            }

            for (int idx = 0; idx < printers.Count; idx++)
            {
                SqlPrinter printer = printers[idx];

                if (idx > 0 && idx % upToSevenPrintersPerRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + idx % upToSevenPrintersPerRow * 100;
                //add a printer image node
                ShapeNode node = doc.Factory.CreateShapeNode(x, y, 80, 30);
                node.Image = printerImage;
                node.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                node.Brush = new SolidBrush(Color.White);
                node.Pen = new Pen(Color.White);
                node.Shape = Shapes.Rectangle;
                ShapeNode nodeName = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode nodeText = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder sb = new StringBuilder();
                // IP is the title here because these printers are grouped and sorted by address.
                nodeName.Text = printer.ip;
                nodeName.Font = new Font("arial", 28);
                nodeName.Font = new Font(nodeName.Font, FontStyle.Bold);
                nodeName.Brush = new SolidBrush(Color.White);
                nodeName.Pen = new Pen(Color.White);
                nodeName.Shape = Shapes.Rectangle;

                nodeText.Text = printer.hostname + Environment.NewLine + printer.comment;
                nodeText.Font = new Font("arial", 20);
                nodeText.Brush = new SolidBrush(Color.White);
                nodeText.Pen = new Pen(Color.White);
                nodeText.Shape = Shapes.Rectangle;


                startY = y + 80;
            }
            return startY;
        }

        /// <summary>
        /// Create the Device node under the site
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="scanRecords"></param>
        /// <param name="y"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static int AddDeviceDetails(Diagram doc, AssessmentData data, List<SqlScanRecord> scanRecords, int y, string caption = "")
        {
            // Same grid for scanned network devices, each shown as an icon with its IP and no text
            // block; returns the last row's y plus 80, or the input y when empty.
            int startY = y;
            Image nedevImage = Resources.vsd_netdev;
            y = y + 60;

            int upToSevenDeviceListPerRow = 7;

            string selectedStr = String.Empty;
            string selectedType = String.Empty;

            if (!string.IsNullOrEmpty(caption))
            {
                string text = caption;
                int sizeW = 560;
                if (scanRecords.Count < 5)
                {
                    sizeW = 280;
                }

                ShapeNode textNode = doc.Factory.CreateShapeNode(new RectangleF(0, 0, sizeW, 40));
                textNode.Text = text;
                textNode.TextFormat.Alignment = StringAlignment.Near;
                textNode.Brush = new SolidBrush(Color.White);
                textNode.Pen = new Pen(Color.White);
                textNode.Font = new Font("arial", 30);
                textNode.ShadowBrush = new SolidBrush(Color.White);
                textNode.ShadowOffsetX = 0;
                textNode.ShadowOffsetY = 0;
            }

            for (int idx = 0; idx < scanRecords.Count; idx++)
            {
                SqlScanRecord scanRecord = scanRecords[idx];

                if (idx > 0 && idx % upToSevenDeviceListPerRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + idx % upToSevenDeviceListPerRow * 100;
                //add a device image node
                ShapeNode node = doc.Factory.CreateShapeNode(x, y, 80, 30);
                node.Image = nedevImage;
                node.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                node.Brush = new SolidBrush(Color.White);
                node.Pen = new Pen(Color.White);
                node.Shape = Shapes.Rectangle;
                ShapeNode nodeName = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);

                // The IP is the only label for a device.
                nodeName.Text = scanRecord.Ip;
                nodeName.Font = new Font("arial", 28);
                nodeName.Font = new Font(nodeName.Font, FontStyle.Bold);
                nodeName.Brush = new SolidBrush(Color.White);
                nodeName.Pen = new Pen(Color.White);
                nodeName.Shape = Shapes.Rectangle;


                startY = y + 80;
            }
            return startY;
        }


        /// <summary>
        /// Adds an image to the word doc.  The image is stretched out given the size of the
        /// bmp as opposed to being resized given the resolution, as the resolution in a mindfusion diagram
        /// is usually within a normal size.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bmp"></param>
        public static void AddBmpToDoc(WordDocument doc, Bitmap bmp)
        {
            // Appends the bitmap as a PNG picture in its own paragraph, sized to fit a 624 by 800
            // box while keeping its aspect ratio, by dividing both sides by the larger of the
            // width and height ratios.
            double horizontalRatio = 0;
            double verticalRatio = 0;
            double maxRatio = 0;
            int width = 0;
            if (bmp.Width > width)
            {
                width = bmp.Width;
            }
            double newWidth = 624;
            double newHeight = 800;
            maxRatio = width / newWidth;
            horizontalRatio = bmp.Width / newWidth;
            verticalRatio = bmp.Height / newHeight;
            MemoryStream ms = new MemoryStream();
            // The PNG bytes are passed to the picture at full resolution; only the displayed size
            // is changed.
            bmp.Save(ms, ImageFormat.Png);
            int resizedWidth = Convert.ToInt32(Math.Round(bmp.Width / maxRatio));
            int resizedHeight = Convert.ToInt32(Math.Round(bmp.Height / maxRatio));
            // For a 1248x800 bitmap the ratios are 2.0 and 1.0, so it is shown at 624x400; a
            // bitmap smaller than the box gets a ratio below 1 and is enlarged.
            double actualMaxRatio = Math.Max(verticalRatio, horizontalRatio);
            resizedWidth = Convert.ToInt32(Math.Round(bmp.Width / actualMaxRatio));
            resizedHeight = Convert.ToInt32(Math.Round(bmp.Height / actualMaxRatio));
            DrawingObject graph = Graphics.GetPicture(ms.ToArray(), resizedWidth, resizedHeight);

            Run graphRun = new Run();
            graphRun.Add(graph);
            Paragraph p2 = new Paragraph();
            p2.Add(graphRun);
            // Each picture becomes the next body paragraph, so callers add page breaks between
            // images.
            doc.Body.Add(p2);
        }
    }
}
