/*
 * Builds MindFusion site diagrams from assessment data and delivers them either as a ZIP of Visio
 * .vdx pages or as a Word document with one picture per page. Both public entry points copy the
 * style, issue-exception worksheet, saved services and report parameters into static fields and
 * replace the two per-computer issue dictionaries before calling GenerateAssessmentDiagrams, whose
 * code reads that shared state instead of parameters. The diagram builder returns a summary page,
 * then pages per domain and OS, Active Directory printer pages, networked printer pages and
 * network device pages. Each group's first page starts with AddDomainGraph's site/domain/group
 * tree, drawn compact with the group highlighted, followed by a grid of cards, seven per row, from
 * one of the Add...Details methods. Keys of the form "domain|OS" built in GetOsDictionary carry
 * the grouping through selection, highlighting and page captions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using Ionic.Zip;
using NetworkAssessment.SQLite.Data;
using MindFusion.Drawing;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using System.Threading;
using System.Globalization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using System.Reflection;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;
using IssueDetail = NetworkAssessment.Util.IssueDetail;

namespace NetworkAssessment.SQLite.Reports
{
	/// <summary>
	/// Static-only builder: every member is static and the shared fields below hold the state of
	/// the most recent entry-point call.
	/// </summary>
	public class AssessmentVsd
    {
        /// <summary>
        /// Report type codes. 0 selects the network report, which loads issue details and shows
        /// per-computer scores; 1 to 6 are compliance variants that skip the issue lookup, draw
        /// plain cards and differ only in header, footer and report name. Any other value is
        /// handled like 0.
        /// </summary>
        public const int NetworkSiteDiagramReportInt = 0;
        public const int CMMCSiteDiagramReportInt = 1;
        public const int NISTcsfSiteDiagramReportInt = 2;
        public const int HIPAASiteDiagramReportInt = 3;
        public const int GDPRSiteDiagramReportInt = 4;
        public const int CLISiteDiagramReportInt = 5;
        public const int UKGDPRSiteDiagramReportInt = 6;

        /// <summary>
        /// Category passed as the first argument of every IL8NHelper._getstring call in this class.
        /// </summary>
        private static string category = "AssessmentVsd";

        /// <summary>
        /// Fill for the overview tree; shapes also use it as their pen colour, so node borders
        /// blend into the background panel drawn behind the tree.
        /// </summary>
        private static Color backgroundColor = Color.FromArgb(255, 244, 226);
        /// <summary>
        /// X origin for the tree, the card grids and the spacing of the domain icons.
        /// </summary>
        private static int leftMargin = 10;

        /// <summary>
        /// Set by each public entry point; read by GetIssueDetails through the 3-argument
        /// GenerateAssessmentDiagrams, and by the Word output for page size, headers and cover.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// This field and the next three that are assigned by the entry points come straight from
        /// their arguments and are passed unchanged to GetIssueDetails.
        /// </summary>
        private static Survey.Model.Survey issueExceptionWorksheet = null;
        private static List<IssueDetail> oldIssueList = null;
        private static string[] savedServices = null;
        private static Issue.ReportParameterCollection reportParameterCollection = null;

        /// <summary>
        /// Per-computer issue lists keyed by computer Id. The entry points replace both
        /// dictionaries with empty ones on every call and hand them to GetIssueDetails.
        /// AddComputerDetails reads them and uses an empty list when an Id is absent.
        /// </summary>
        private static Dictionary<int, List<IssueDetail>> computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
        private static Dictionary<int, List<IssueDetail>> computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();

        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));

        /// <summary>
        /// Always builds the network report type. Each diagram is exported to a .vdx file in
        /// workingDirectory, including invisible items, and every page is added at the archive
        /// root. The ZIP bytes are then copied to outStream. File names are fixed (page0.vdx,
        /// page1.vdx and so on, and tmpzip.zip), so existing files with those names in
        /// workingDirectory are overwritten and then deleted. outStream is written but is not
        /// flushed, rewound or closed here.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdzip(IReportStyle reportStyle, Stream outStream, AssessmentData data, string workingDirectory, Survey.Model.Survey issueExceptionWorksheetPassed, string[] savedServicesPassed, Issue.ReportParameterCollection reportParameterCollectionPassed)
        {
            // The shared state must be in place before GenerateAssessmentDiagrams runs, because
            // the diagram code reads these static fields and not parameters.
            _reportStyle = reportStyle;

            issueExceptionWorksheet = issueExceptionWorksheetPassed;
            savedServices = savedServicesPassed;
            reportParameterCollection = reportParameterCollectionPassed;

            // Fresh dictionaries, so per-computer issues from an earlier report cannot appear in
            // this one.
            computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
            computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();

            int reportType = NetworkSiteDiagramReportInt;
            List<Diagram> diagrams = GenerateAssessmentDiagrams(reportType, data, false);
            string tmpzipFile = workingDirectory + "\\" + "tmpzip.zip";
            List<string> pageFiles = new List<string>();
            using (ZipFile zip = new ZipFile())
            {
                // One .vdx page per diagram, in the order GenerateAssessmentDiagrams returned
                // them. An empty list gives an archive with no entries.
                for (int i = 0; i < diagrams.Count; i++)
                {
                    string cursorFile = workingDirectory + "\\" + "page" + i + ".vdx";
                    Diagram diagram = diagrams[i];
                    MindFusion.Diagramming.Export.VisioExporter exporter = new MindFusion.Diagramming.Export.VisioExporter();
                    exporter.ExportInvisibleItems = true;
                    exporter.Export(diagram, cursorFile);
                    // The second argument is the folder path inside the archive, which places
                    // every page at the root.
                    zip.AddFile(cursorFile, @"/");
                    pageFiles.Add(cursorFile);
                }

                // DotNetZip reads the added files when Save runs, so the page files are deleted
                // only after this call.
                zip.Save(tmpzipFile);
                foreach (string pageFile in pageFiles)
                {
                    File.Delete(pageFile);
                }

                // The whole archive is read into memory and written to the stream in a single
                // call.
                byte[] bytes = File.ReadAllBytes(tmpzipFile);
                outStream.Write(bytes, 0, bytes.Length);

                File.Delete(tmpzipFile);
            }
        }

        /// <summary>
        /// Renders every diagram to a bitmap first, then builds a Word document. The document has a
        /// header, footer and report name chosen by reportType, a cover table, a page break, and
        /// one picture per page. Exceptions thrown after the bitmaps are rendered are printed and
        /// logged but not rethrown, so the caller gets no signal that outStream lacks a saved
        /// document.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, AssessmentData data, Survey.Model.Survey issueExceptionWorksheetPassed, string[] savedServicesPassed, Issue.ReportParameterCollection reportParameterCollectionPassed, int reportType = 0)
        {
            // Same shared-state setup as the VSD entry point. reportType is also passed to
            // GenerateAssessmentDiagrams, so the compliance types skip the issue lookup.
            _reportStyle = reportStyle;

            issueExceptionWorksheet = issueExceptionWorksheetPassed;
            savedServices = savedServicesPassed;
            reportParameterCollection = reportParameterCollectionPassed;

            computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
            computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();

            Issue.LogIssueOutput("START GenerateAssessmentDiagrams " + DateTime.Now.ToString() + "\n");
            List<Diagram> diagrams = GenerateAssessmentDiagrams(reportType, data, false);
            List<Bitmap> images = new List<Bitmap>();

            int imageCount = 1;
            // All diagrams are rasterized up front, outside the try block, so a rendering failure
            // reaches the caller while later failures are only logged.
            foreach (Diagram diagram in diagrams)
            {
                Issue.LogIssueOutput("START diagram.CreateImage " + imageCount + " of " + diagrams.Count + " " + DateTime.Now.ToString() + "\n");
                imageCount++;
                images.Add(diagram.CreateImage());
            }

            try
            {
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                SummaryReport.CreateStyles(doc);

                // Each compliance type gets its own header/footer pair and a two-part ReportName.
                // 0 and any unlisted value fall through to the network assessment wording in the
                // final branch.
                if (reportType == CMMCSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S19", "CMMC ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S20", "CMMC Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram") };
                }
                else if (reportType == NISTcsfSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S21", "NIST CSF ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S22", "NIST CSF Assessment"), IL8NHelper._getstring(category, "S27", "NIST CSF Site Diagram Report") };
                }
                else if (reportType == HIPAASiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S23", "HIPAA ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S24", "HIPAA Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }
                else if (reportType == GDPRSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S25", "GDPR ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S26", "GDPR Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }
                else if (reportType == CLISiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S30", "CYBER RISK ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S31", "Cyber Risk Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }
                else if (reportType == UKGDPRSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S33", "UK GDPR ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S32", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }
                else
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram") };
                }
                // The cover table is added after ReportName is set above.
                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);

                // Sizing works in two ways. Every picture except the first is divided by one
                // shared factor, so the widest diagram fits widthper. The first picture, which is
                // the summary page when domains exist, is fitted on its own against both widthper
                // and heightper.
                double siteImagePagesNeeded = 0.0;
                double firstimagePagesNeeded = 0.0;
                double scalefactor = 0.0;
                int maxwidth = 0;
                // maxwidth ends as the widest bitmap. It stays 0 only when there are no images,
                // and that case never reaches the scaling below.
                for (int i = 0; i < images.Count; i++)
                {
                    Bitmap bitmap = images[i];
                    if (bitmap.Width > maxwidth)
                    {
                        maxwidth = bitmap.Width;
                    }
                }

                if (images.Count > 0)
                {
                    double widthper = 624.0;
                    double heightper = 800.0;

                    // Example: a widest bitmap of 1248 px gives scalefactor 2, so a 1000 x 700
                    // bitmap is placed at 500 x 350. If the widest bitmap is narrower than 624,
                    // the factor is below 1 and every page is enlarged.
                    scalefactor = (double)maxwidth / widthper;

                    siteImagePagesNeeded = (double)images[0].Width / widthper;
                    firstimagePagesNeeded = (double)images[0].Height / heightper;

                    for (int i = 0; i < images.Count; i++)
                    {
                        Bitmap bitmap = images[i];
                        MemoryStream memoryStream = new MemoryStream();

                        bitmap.Save(memoryStream, ImageFormat.Png);

                        int checkWidth = Convert.ToInt32(Math.Round(bitmap.Width / scalefactor));
                        int checkHeight = Convert.ToInt32(Math.Round(bitmap.Height / scalefactor));

                        if (i == 0)
                        {
                            // The larger ratio is used, so the first picture fits both ways.
                            // Example: a 1560 x 1200 bitmap has ratios 2.5 for width and 1.5 for
                            // height, so 2.5 is used and it is placed at 624 x 480.
                            double useiferrorfactor = Math.Max(firstimagePagesNeeded, siteImagePagesNeeded);
                            checkWidth = Convert.ToInt32(Math.Round(bitmap.Width / useiferrorfactor));
                            checkHeight = Convert.ToInt32(Math.Round(bitmap.Height / useiferrorfactor));
                        }

                        // The PNG bytes and the computed display size become an inline picture in
                        // its own run and paragraph.
                        DrawingObject picture = Graphics.GetPicture(memoryStream.ToArray(), checkWidth, checkHeight);

                        Run run = new Run();
                        run.Add(picture);
                        Paragraph paragraph = new Paragraph();
                        paragraph.Add(run);
                        doc.Body.Add(paragraph);

                        // Page breaks go only between pictures, so no blank page follows the last
                        // one.
                        if (i < images.Count - 1)
                        {
                            OfficeApiUtil.AddPageBreak(doc);
                        }
                    }
                }
                else
                {
                    // With no diagrams at all (no domains, no networked printers and no scan
                    // records), the document holds only the cover and this note.
                    OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring(category, "S34", "A network scan is required to generate this report."));
                }



                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }

        }

        /// <summary>
        /// Loads issue details only for the network report, meaning 0 or any code not listed as a
        /// compliance type. It passes the static worksheet, services, parameters and both
        /// per-computer dictionaries to GetIssueDetails. It then builds the diagrams through the
        /// 4-argument overload with no vulnerability data.
        /// </summary>
        public static List<Diagram> GenerateAssessmentDiagrams(int reportType, AssessmentData data, bool onlySummary)
        {
            NetworkLargeAssetDetailReportVariables variables = new NetworkLargeAssetDetailReportVariables();
            List<IssueDetail> issueList = null;
            // Compliance reports draw cards without scores, so no issue lookup is made and the
            // dictionaries stay empty.
            if (reportType == CMMCSiteDiagramReportInt || reportType == NISTcsfSiteDiagramReportInt || reportType == HIPAASiteDiagramReportInt || reportType == GDPRSiteDiagramReportInt || reportType == CLISiteDiagramReportInt || reportType == UKGDPRSiteDiagramReportInt)
            {

            }
            else
            {
                Issue.LogIssueOutput("START GetIssueDetails " + DateTime.Now.ToString() + "\n");
                issueList = NetworkLargeAssetDetailReport.GetIssueDetails(data, issueExceptionWorksheet, null, _reportStyle, savedServices, reportParameterCollection, variables, computerIdsIssuesDictionary, computerIdsIssueExceptionsDictionary);
                Issue.LogIssueOutput("END GetIssueDetails " + DateTime.Now.ToString() + "\n");
            }
            return GenerateAssessmentDiagrams(reportType, data, onlySummary, null);
        }
        /// <summary>
        /// Scales to fit inside size and keeps the aspect ratio, because the smaller of the width
        /// and height ratios is applied to both sides. Example: 100 x 50 into 25 x 25 gives ratios
        /// 0.25 and 0.5, so 0.25 is used and the result is 25 x 12 (truncated). Returns a new
        /// Bitmap and leaves the source image as it is.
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
                // High-quality bicubic sampling gives smoother results when the icon resources are
                // shrunk to small sizes.
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return (Image)b;
        }
        /// <summary>
        /// Returns the union of the node rectangles: the smallest X and Y, and the largest right
        /// and bottom edges, which are kept in width and height until converted to sizes at the
        /// end. Example: nodes (10,20,40,30) and (100,5,40,30) give X 10, Y 5, right 140, bottom
        /// 50, so the result is (10, 5, 130, 45). An empty list leaves the MaxValue/MinValue
        /// starting values in the subtraction.
        /// </summary>
        private static RectangleF GetOuterBounds(List<ShapeNode> nodes)
        {
            float X = Single.MaxValue;
            float Y = Single.MaxValue;
            float width = Single.MinValue;
            float height = Single.MinValue;
            foreach (ShapeNode node in nodes)
            {
                if (node.Bounds.X < X)
                {
                    X = node.Bounds.X;
                }
                if (node.Bounds.Y < Y)
                {
                    Y = node.Bounds.Y;
                }
                if (node.Bounds.X + node.Bounds.Width > width)
                {
                    width = node.Bounds.X + node.Bounds.Width;
                }
                if (node.Bounds.Y + node.Bounds.Height > height)
                {
                    height = node.Bounds.Y + node.Bounds.Height;
                }
            }
            RectangleF rectangle = new RectangleF(X, Y, width - X, height - Y);
            return rectangle;
        }
        /// <summary>
        /// Groups one domain's computers by operating system under keys of the form domain name +
        /// "|" + osBestValue. This is the format that AddDomainGraph, AddOverviewShapes and
        /// AddComputerDetails split on "|". Only computers passing
        /// IsLoggedWithinThirtyDaysCount(runDate) are kept.
        /// </summary>
        private static Dictionary<string, List<Computer>> GetOsDictionary(SqlDomain d, DateTime runDate, AssessmentData data)
        {
            Dictionary<string, List<Computer>> osDictionary = new Dictionary<string, List<Computer>>();

            List<Computer> computers = data.GetComputerDetailsByDomain(d.id);
            // Sorting first means each group keeps the list's sort order, which becomes the card
            // order on the pages.
            computers.Sort();
            foreach (var computer in computers)
            {
                // A computer that throws is logged and skipped, and the rest of the domain is
                // still grouped.
                try
                {
                    if (computer.IsLoggedWithinThirtyDaysCount(runDate) == false)
                    {
                        continue;
                    }
                    string osKey = d.Name + "|" + computer.osBestValue;
                    if (!osDictionary.ContainsKey(osKey))
                    {
                        osDictionary.Add(osKey, new List<Computer>());
                    }
                    osDictionary[osKey].Add(computer);
                }
                catch (Exception ex)
                {
                    NetworkAssessment.Util.ReportLogger.Log("Error getting operating systems: " + ex);
                }
            }
            return osDictionary;
        }

        /// <summary>
        /// The domain lookup uses the hostname found by IP, so the two calls must run in this
        /// order.
        /// </summary>
        private static void GetDomainAndHostnameForMsba(AssessmentData data, Msba msba, out string domain, out string hostname)
        {
            domain = string.Empty;
            hostname = string.Empty;

            hostname = data.GetComputersNameByIp(msba.Ip);
            domain = data.GetComputersDomain(hostname);
        }

        /// <summary>
        /// Gathers MBSA password and update outputs for every MBSA range and groups them under
        /// "domain|hostname" keys, as resolved by GetDomainAndHostnameForMsba.
        /// </summary>
        private static Dictionary<string, List<Msba>> GetMsbaDictionary(AssessmentData data)
        {
            Dictionary<string, List<Msba>> msbaDictionary = new Dictionary<string, List<Msba>>();
            List<Msba> msbaList = new List<Msba>();

            List<string> msbaRanges = data.GetMbsaRanges();
            foreach (var msbaRange in msbaRanges)
            {
                msbaList.AddRange(data.GetMbsaPasswordOutputForRange(msbaRange));
                msbaList.AddRange(data.GetMbsaUpdatesOutputForRange(msbaRange));
            }

            foreach (var msba in msbaList)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                string msbaKey = domain + "|" + hostname;
                if (!msbaDictionary.ContainsKey(msbaKey))
                {
                    msbaDictionary.Add(msbaKey, new List<Msba>());
                }
                msbaDictionary[msbaKey].Add(msba);
            }

            foreach (var msba in msbaList)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                string msbaKey = domain + "|" + hostname;
                if (!msbaDictionary.ContainsKey(msbaKey))
                {
                    msbaDictionary.Add(msbaKey, new List<Msba>());
                }
                msbaDictionary[msbaKey].Add(msba);
            }
            return msbaDictionary;
        }
        /// <summary>
        /// Draws the site/domain tree at vertical position y and returns the Y below it. If
        /// selectedOsName is null or empty, it draws the full-size overview with large icons,
        /// labels and counts. Otherwise it draws the compact header for detail pages: smaller
        /// icons, no arrowheads, the selected group highlighted and a two-line title on the right.
        /// selectedOsName is either an OS key "domain|OS" or a label followed by "| ". Shapes are
        /// first placed provisionally for each domain, then moved once the combined bounds are
        /// known.
        /// </summary>
        public static int AddDomainGraph(Diagram doc, AssessmentData data, string selectedOsName, int y, int deviceCount, int nonadprinterCount)
        {
            int lastY = y;
            // Despite its name, originalX holds y. It is the top of the right-hand column of
            // device and non-A/D printer shapes stacked below.
            int originalX = y;
            // CreateShapeNode takes x, y, width and height, so domainShapeHeight is passed as each
            // node's width and domainShapeWidth as its height.
            int domainShapeHeight = 40;
            int domainShapeWidth = 20;
            int osShapeHeight = 100;
            int maxX = 0;
            int osYoffset = 8;
            Image domainImage = Properties.Resources.vsd_site;
            Image osImage = Properties.Resources.vsd_domain;
            Image osImage2 = Properties.Resources.vsd_workstation;
            // Compact mode, example with y = 50: domain icons sit at 50 + 25/2 = 62 (integer
            // division), their labels at 72 and the overview shapes at 102. The returned lastY is
            // 50 + 12 + 10 + 25 + 50 = 147.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                osImage2 = resizeImage(osImage2, new Size(25, 25));
                osImage = resizeImage(osImage, new Size(40, 33));
                domainImage = resizeImage(domainImage, new Size(40, 33));

                osShapeHeight = 25;
                domainShapeHeight = 25;
                domainShapeWidth = 10;
                osYoffset = 5;
            }
            else
            {
                // Full mode, example with y = 50: domain icons sit at 100, labels at 120 and
                // overview shapes at 150. The returned lastY is 50 + 50 + 20 + 100 + 50 = 270.
                domainImage = resizeImage(domainImage, new Size(75, 75));
                osImage = resizeImage(osImage, new Size(75, 75));
            }
            // The site node starts at leftMargin and is moved to the horizontal centre of the tree
            // after all domains are laid out.
            ShapeNode domainNode = doc.Factory.CreateShapeNode(leftMargin, y, domainShapeHeight, domainShapeWidth);
            domainNode.Text = IL8NHelper._getstring(category, "S5", "Site");
            domainNode.Image = domainImage;
            domainNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
            domainNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            domainNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
            domainNode.Shape = Shapes.Rectangle;

            List<ShapeNode> osNodes = new List<ShapeNode>();
            List<ShapeNode> osTextNodes = new List<ShapeNode>();
            int overviewXCounter = 0;

            List<ShapeNode> serverNodes = new List<ShapeNode>();
            List<ShapeNode> nonServerNodes = new List<ShapeNode>();
            List<ShapeNode> allNodes = new List<ShapeNode>();

            SortedDictionary<string, List<SqlPrinter>> printers = data.GetPrinters(true);
            List<SqlDomain> domains = data.GetDomainsWithNameOrShortNameFilled();

            // All domains share one allNodes list and one overviewXCounter. OS icons from every
            // domain therefore continue along the same rows, and an OS name already drawn for an
            // earlier domain reuses that icon (see AddOverviewShapes).
            foreach (var d in domains)
            {
                ShapeNode osNode = doc.Factory.CreateShapeNode(leftMargin, y + osShapeHeight / 2, domainShapeHeight, domainShapeWidth);
                osNode.Image = osImage;
                osNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                osNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                osNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                osNode.Shape = Shapes.Rectangle;

                // The domain's name label. It is passed to AddOverviewShapes as the source of the
                // links to the group icons and is recentred under its icon later.
                ShapeNode osTextNode;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    osTextNode = doc.Factory.CreateShapeNode(leftMargin, y + osShapeHeight / 2 + domainShapeWidth, 20, 7);
                    osTextNode.Font = new Font(osTextNode.Font.FontFamily.Name, 6);
                }
                else
                {
                    osTextNode = doc.Factory.CreateShapeNode(leftMargin, y + osShapeHeight / 2 + domainShapeWidth, domainShapeHeight, 8);
                }
                osTextNode.Text = d.Name;
                osTextNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                osTextNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                osTextNode.Shape = Shapes.Rectangle;

                osNodes.Add(osNode);
                osTextNodes.Add(osTextNode);

                Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(d, data.runDate, data);

                int printerCount = 0;
                // Matches the group key "<DOMAIN> (FROM ACTIVE DIRECTORY)" case-insensitively. If
                // no key matches, the count stays 0 and no printer group icon is drawn for this
                // domain.
                foreach (var item in printers)
                {
                    var printerKey = item.Key.ToUpper();
                    var printerKeytochk = d.name.ToUpper() + " (FROM ACTIVE DIRECTORY)";
                    if (printerKey == printerKeytochk)
                    {
                        printerCount = item.Value.Count;
                    }
                }

                // serverNodes and nonServerNodes receive the device and non-A/D printer shapes. As
                // out parameters they are replaced on each pass, so after the loop they hold the
                // last domain's shapes. lastY is computed from the same y on every pass, so all
                // domains share one band.
                int width = AddOverviewShapes(doc, osDictionary, y + osShapeHeight / 2 + domainShapeWidth + 30, ref overviewXCounter, osTextNode, selectedOsName, printerCount, deviceCount, nonadprinterCount, out serverNodes, ref allNodes, out nonServerNodes);
                maxX += width;
                lastY = y + osShapeHeight / 2 + domainShapeWidth + osShapeHeight + 50;
            }

            // These first bounds cover only the overview shapes and are used to centre the site
            // node at leftMargin plus half their width.
            RectangleF bounds = GetOuterBounds(allNodes);

            int domainTextNodeY = lastY + 30;
            if (string.IsNullOrEmpty(selectedOsName))
            {
                domainTextNodeY += 70;
            }

            RectangleF domainBounds = domainNode.GetBounds();
            domainBounds.X = leftMargin + (bounds.Width / 2);
            domainNode.Bounds = domainBounds;

            allNodes.Add(domainNode);
            // Bounds are recomputed with the site node included before the domain icons are spaced
            // out.
            bounds = GetOuterBounds(allNodes);

            for (var i = 0; i < osNodes.Count; i++)
            {
                var osNode = osNodes[i];
                var osTextNode = osTextNodes[i];

                RectangleF osNodeBounds = osNode.GetBounds();
                RectangleF osTextNodeBounds = osTextNode.GetBounds();

                // Domain icons divide the width evenly. Example: a width of 300 with 2 domains
                // places them at leftMargin + 100 and leftMargin + 200. Each label is centred
                // under its icon.
                float x = leftMargin + (bounds.Width / (osNodes.Count + 1)) * (i + 1);
                osNodeBounds.X = x;
                osTextNodeBounds.X = x + (osNodeBounds.Width / 2) - (osTextNodeBounds.Width / 2);

                osNode.Bounds = osNodeBounds;
                osTextNode.Bounds = osTextNodeBounds;

                // The single-segment link from the site node to this domain icon. Its endpoints
                // are pinned in the IncomingLinks loop below.
                DiagramLink inLink = doc.Factory.CreateDiagramLink(domainNode, osNode);
                inLink.SegmentCount = 1;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    inLink.HeadShape = ArrowHeads.None;
                }
                // The label has moved, so the links AddOverviewShapes drew from it are rerouted.
                // Each one now drops osYoffset from the label's new centre, runs across to the X
                // its third point already had, then drops to the target's top edge.
                foreach (DiagramLink item in osTextNode.OutgoingLinks)
                {
                    float origXpoint = item.ControlPoints[2].X;

                    item.ControlPoints[0] = new PointF(osTextNode.Bounds.X + osTextNode.Bounds.Width / 2, item.ControlPoints[0].Y);
                    item.ControlPoints[1] = new PointF(item.ControlPoints[0].X, item.ControlPoints[0].Y + osYoffset);
                    item.ControlPoints[2] = new PointF(origXpoint, item.ControlPoints[0].Y + osYoffset);
                    item.ControlPoints[3] = new PointF(origXpoint, item.Destination.Bounds.Y);
                }

                // Pins the site-to-domain link from the bottom centre of the site node to the top
                // centre of the domain icon, using the swapped width/height values noted above.
                foreach (DiagramLink item in osNode.IncomingLinks)
                {
                    item.ControlPoints[0] = new PointF(domainNode.Bounds.X + domainShapeHeight / 2, domainNode.Bounds.Y + domainShapeWidth);
                    item.ControlPoints[1] = new PointF(osNode.Bounds.X + domainShapeHeight / 2, osNode.Bounds.Y);
                }


            }

            // Background panel 10 units larger than the tree on every side. It is sent to the back
            // so it sits behind every node.
            ShapeNode rectangle = doc.Factory.CreateShapeNode(new RectangleF(bounds.X - 10, bounds.Y - 10, bounds.Width + 20, bounds.Height + 20));
            rectangle.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            rectangle.ZBottom();

            float nodeY = 0;

            // Device shapes and then non-A/D printer shapes are stacked in a column inside the
            // right edge of the tree. The column starts at the original y, and each shape sits
            // directly under the previous one.
            foreach (ShapeNode item in serverNodes)
            {


                item.Bounds = new RectangleF(bounds.X + bounds.Width - item.Bounds.Width - 5, originalX + nodeY, item.Bounds.Width, item.Bounds.Height);
                nodeY = nodeY + item.Bounds.Height;


            }

            foreach (ShapeNode item in nonServerNodes)
            {

                item.Bounds = new RectangleF(bounds.X + bounds.Width - item.Bounds.Width - 5, originalX + nodeY, item.Bounds.Width, item.Bounds.Height);
                nodeY = nodeY + item.Bounds.Height;

            }

            string selectedOsNameHelper = string.Empty;
            string selectedOsHelper = string.Empty;

            // The first part becomes the upper title line and the second the lower. A value
            // without "|" makes osParts[1] throw.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] osParts = selectedOsName.Split('|');
                selectedOsHelper = osParts[0];
                selectedOsNameHelper = osParts[1];
            }

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                float detailX = 0;
                int detailWidth = 100;
                // With domains, the title sits 20 units right of the panel and is 200 wide. With
                // none, it sits at x 0 and is 100 wide.
                if (domains.Count > 0)
                {
                    detailX = bounds.X + bounds.Width + 20;
                    detailWidth = 200;
                }
                ShapeNode osStatusNode = doc.Factory.CreateShapeNode(new RectangleF(detailX, y, detailWidth, 10));
                osStatusNode.Text = selectedOsHelper;
                osStatusNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode.Font = new Font("arial", 30);
                osStatusNode.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode.ShadowOffsetX = 0;
                osStatusNode.ShadowOffsetY = 0;

                ShapeNode osStatusNode2 = doc.Factory.CreateShapeNode(new RectangleF(detailX, y + 10, detailWidth, 30));
                osStatusNode2.Text = selectedOsNameHelper;
                osStatusNode2.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode2.Font = new Font("arial", 30);
                osStatusNode2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.ShadowOffsetX = 0;
                osStatusNode2.ShadowOffsetY = 0;
            }

            // Callers start their card grid from this Y and add their own offsets.
            return lastY;
        }

        /// <summary>
        /// Linear search for the first node whose Tag equals tagName exactly, case included.
        /// Returns null when none matches. Any non-null Tag must be a string or the cast throws; in
        /// this class, only OS icons get a Tag.
        /// </summary>
        public static ShapeNode GetNodeFromListByTag(List<ShapeNode> nodeList, string tagName)
        {
            ShapeNode foundnode = null;
            foreach (ShapeNode node in nodeList)
            {
                if (node.Tag != null)
                {
                    string myTag = (string)node.Tag;
                    if (myTag == tagName)
                    {
                        foundnode = node;
                        break;
                    }
                }
            }
            return foundnode;
        }

        /// <summary>
        /// Counts distinct Tag strings, compared upper-case, that contain "SERVER". These are the
        /// server OS columns already drawn; nodes without a Tag are ignored. Example: tags "A
        /// Server", "A SERVER" and "B" give 1.
        /// </summary>
        public static int GetServerCount(List<ShapeNode> nodeList)
        {
            int foundserver = 0;

            List<string> List = new List<string>();
            foreach (var node in nodeList)
            {

                if (node.Tag != null)
                {
                    string myTag = (string)node.Tag;

                    if (myTag.ToUpper().IndexOf("SERVER") >= 0)
                    {
                        if (!List.Contains(myTag.ToUpper()))
                        {
                            List.Add(myTag.ToUpper());
                            foundserver++;

                        }
                    }

                }


            }


            return foundserver;
        }

        /// <summary>
        /// Counterpart of GetServerCount. It counts distinct upper-cased tags without "SERVER",
        /// which are the workstation OS columns already drawn.
        /// </summary>
        public static int GetWorkstationCount(List<ShapeNode> nodeList)
        {
            int foundserver = 0;

            List<string> List = new List<string>();
            foreach (var node in nodeList)
            {

                if (node.Tag != null)
                {
                    string myTag = (string)node.Tag;

                    if (myTag.ToUpper().IndexOf("SERVER") < 0)
                    {
                        if (!List.Contains(myTag.ToUpper()))
                        {
                            List.Add(myTag.ToUpper());
                            foundserver++;

                        }
                    }

                }


            }


            return foundserver;
        }
        /// <summary>
        /// Draws one domain's overview under its label node, which is passed in as domainNode.
        /// Group icons for servers, workstations, printers, network devices and non-A/D printers
        /// each appear only when their count is above zero, followed by one icon per OS linked from
        /// its group. x is the OS counter shared across domains, and y is the top of the block.
        /// Every new icon goes into allNodes, which drives column placement and OS icon reuse.
        /// Returns maxX, which sets where the label's links start.
        /// </summary>
        public static int AddOverviewShapes(Diagram doc, Dictionary<string, List<Computer>> osDictionary, int y, ref int x, ShapeNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<ShapeNode> netdevNodes, ref List<ShapeNode> allNodes, out List<ShapeNode> nonadprinterNodes)
        {


            netdevNodes = new List<ShapeNode>();
            nonadprinterNodes = new List<ShapeNode>();


            Image workstationImage = Properties.Resources.vsd_workstation;
            Image serverImage = Properties.Resources.vsd_server;
            Image netdevImage = Properties.Resources.vsd_netdev;
            Image printerImage = Properties.Resources.vsd_printer;

            int maxX = 0;
            int imageWidth = 40;
            int imageHeight = 30;
            int serverY = 130;
            int nonServerY = 70;
            int imageYOffset = 8;
            int toplevelImageYoffset = 0;
            int statusShapeWidth = 50;
            int topLevelMax = leftMargin + 100;
            int textHieghtOffset = 40;


            // The totals decide which group icons exist. An OS counts as a server when its name
            // contains "SERVER" in any case.
            int serverCount = 0;
            int workstationCount = 0;

            foreach (string osKey in osDictionary.Keys)
            {
                // Key format is "domain|OS", so element 1 is the OS name.
                string osName = osKey.Split('|')[1];
                bool isServerOs = osName.ToUpper().Contains("SERVER");
                if (isServerOs)
                {
                    serverCount += osDictionary[osKey].Count;
                }
                else
                {
                    workstationCount += osDictionary[osKey].Count;
                }
            }



            // Compact sizes for detail-page headers. The negative toplevelImageYoffset lifts the
            // workstation, printer and device group icons above y.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new Size(25, 25));
                serverImage = resizeImage(serverImage, new Size(25, 25));
                netdevImage = resizeImage(netdevImage, new Size(25, 25));
                printerImage = resizeImage(printerImage, new Size(25, 25));
                imageWidth = 15;
                imageHeight = 11;
                statusShapeWidth = 25;
                serverY = 30;
                nonServerY = 10;
                imageYOffset = 5;

                textHieghtOffset = 5;
                toplevelImageYoffset = -8;
                topLevelMax = leftMargin + 25;
            }

            string selectedOsNameHelper = string.Empty;
            string selectedOsHelper = string.Empty;

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] osParts = selectedOsName.Split('|');
                selectedOsHelper = osParts[0];
                selectedOsNameHelper = osParts[1];
            }




            // The server group icon sits lower, at y + textHieghtOffset, than the other group
            // icons, which sit at y + toplevelImageYoffset.
            ShapeNode serverShape = null;
            if (serverCount > 0)
            {
                serverShape = doc.Factory.CreateShapeNode(leftMargin, y + textHieghtOffset, imageWidth, imageHeight);
                serverShape.Image = serverImage;
                serverShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                serverShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                serverShape.Shape = Shapes.Rectangle;
                serverShape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                allNodes.Add(serverShape);
            }
            ShapeNode serverLabelShape = null;
            ShapeNode serverTextShape = null;
            ShapeNode serverImageShape = null;

            // The workstation group icon is one statusShapeWidth right of the server icon.
            // Printers take the second step. Devices and non-A/D printers both take the third, and
            // AddDomainGraph later moves those two into its right-hand column.
            if (workstationCount > 0)
            {
                serverImageShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth, y + toplevelImageYoffset, imageWidth, imageHeight);
                serverImageShape.Image = workstationImage;
                serverImageShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                serverImageShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                serverImageShape.Shape = Shapes.Rectangle;
                serverImageShape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                allNodes.Add(serverImageShape);
            }
            ShapeNode nonServerTextShape = null;

            ShapeNode nonServerImageShape = null;
            ShapeNode printerImageShape = null;
            if (printerCount > 0)
            {
                printerImageShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 2, y + toplevelImageYoffset, imageWidth, imageHeight);
                printerImageShape.Image = printerImage;
                // Yellow marks the group whose detail pages are being drawn. The prefix is
                // compared exactly as written, so it matches only when the caller's label starts
                // with that exact text.
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|"))
                {
                    printerImageShape.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                }
                else
                {
                    printerImageShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                }

                printerImageShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                printerImageShape.Shape = Shapes.Rectangle;
                printerImageShape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                allNodes.Add(printerImageShape);
            }

            if (deviceCount > 0)
            {
                ShapeNode netdevImageShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + toplevelImageYoffset, imageWidth, imageHeight);
                netdevImageShape.Image = netdevImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|"))
                {
                    netdevImageShape.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                }
                else
                {
                    netdevImageShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                }

                netdevImageShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                netdevImageShape.Shape = Shapes.Rectangle;
                netdevImageShape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                allNodes.Add(netdevImageShape);

                // Returned through netdevNodes so AddDomainGraph can move it into the right-hand
                // column.
                netdevNodes.Add(netdevImageShape);
            }

            if (nonadprinterCount > 0)
            {
                ShapeNode nonadprinterImageShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + toplevelImageYoffset, imageWidth, imageHeight);
                nonadprinterImageShape.Image = printerImage;
                if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|"))
                {
                    nonadprinterImageShape.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                }
                else
                {
                    nonadprinterImageShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                }

                nonadprinterImageShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                nonadprinterImageShape.Shape = Shapes.Rectangle;
                nonadprinterImageShape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                allNodes.Add(nonadprinterImageShape);

                nonadprinterNodes.Add(nonadprinterImageShape);
            }

            //top level text to help explain what the images are
            if (string.IsNullOrEmpty(selectedOsName))
            {

                //don't draw to overview shapes if there's an OS selected
                if (serverCount > 0)
                {
                    // Label and count pair under the server group icon. The count text is filled
                    // in from serverCountHelper after the OS loop.
                    serverLabelShape = doc.Factory.CreateShapeNode(leftMargin, y + 40 + imageHeight, imageWidth, 5);
                    serverLabelShape.Text = IL8NHelper._getstring(category, "S6", "Servers");
                    serverLabelShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    serverLabelShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);

                    serverTextShape = doc.Factory.CreateShapeNode(leftMargin, y + 40 + imageHeight + 5, imageWidth, 5);
                    serverTextShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    serverTextShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                }
                if (workstationCount > 0)
                {
                    // The workstation label and count are held in the nonServer* variables. The
                    // count text is filled in after the OS loop.
                    nonServerImageShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth, y + 10 + imageHeight, imageWidth, 5);
                    nonServerImageShape.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                    nonServerImageShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    nonServerImageShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);

                    nonServerTextShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth, y + 10 + imageHeight + 5, imageWidth, 5);
                    nonServerTextShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    nonServerTextShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                }
                if (printerCount > 0)
                {
                    ShapeNode printerTextShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 2, y + 10 + imageHeight, imageWidth, 5);
                    printerTextShape.Text = IL8NHelper._getstring(category, "S8", "Printers");
                    printerTextShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    printerTextShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);

                    ShapeNode printerCountShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 2, y + 10 + imageHeight + 5, imageWidth, 5);
                    printerCountShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    printerCountShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    // The printer total is known before drawing, so its count is set here
                    // directly.
                    printerCountShape.Text = "" + printerCount;
                }
                if (deviceCount > 0)
                {
                    ShapeNode deviceTextShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + 10 + imageHeight, imageWidth, 5);
                    deviceTextShape.Text = IL8NHelper._getstring(category, "S9", "Devices");
                    deviceTextShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    deviceTextShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);

                    ShapeNode deviceCountShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + 10 + imageHeight + 5, imageWidth, 5);
                    deviceCountShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    deviceCountShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    deviceCountShape.Text = "" + deviceCount;

                    // The device label and count go into netdevNodes with the icon, so they move
                    // into the right-hand column together.
                    netdevNodes.Add(deviceTextShape);
                    netdevNodes.Add(deviceCountShape);
                }
                if (nonadprinterCount > 0)
                {
                    ShapeNode nonadprinterTextShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + 10 + imageHeight, imageWidth, 5);
                    nonadprinterTextShape.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers");
                    nonadprinterTextShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    nonadprinterTextShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);

                    ShapeNode nonadprinterCountShape = doc.Factory.CreateShapeNode(leftMargin + statusShapeWidth * 3, y + 10 + imageHeight + 5, imageWidth, 5);
                    nonadprinterCountShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    nonadprinterCountShape.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    nonadprinterCountShape.Text = "" + nonadprinterCount;

                    nonadprinterNodes.Add(nonadprinterTextShape);
                    nonadprinterNodes.Add(nonadprinterCountShape);
                }
            }

            // These sums count only this domain's OS groups and become the server and workstation
            // count labels.
            int serverCountHelper = 0;
            int workstationCountHelper = 0;

            List<ShapeNode> serverNodeList = new List<ShapeNode>();
            List<ShapeNode> nonServerNodeList = new List<ShapeNode>();

            // One icon per OS key, placed in the next free column of its row. Servers go at y +
            // serverY starting from leftMargin; workstations go at y + nonServerY starting from
            // topLevelMax. Columns are counted from the distinct tags already in allNodes, so they
            // continue across domains. Example in full mode: with two workstation OS already
            // drawn, the next goes to 110 + 2 * 50 = 210.
            foreach (string osKey in osDictionary.Keys)
            {
                int drawnservercount = GetServerCount(allNodes);
                int drawnworkstationcount = GetWorkstationCount(allNodes);

                string osName = osKey.Split('|')[1];
                bool isServerOs = osName.ToUpper().Contains("SERVER");
                int y1 = y;
                // This default z from the shared counter is replaced in both branches below.
                int z = x * statusShapeWidth;
                if (isServerOs)
                {
                    y1 = y + serverY;
                    z = leftMargin + (drawnservercount * statusShapeWidth);
                    serverCountHelper += osDictionary[osKey].Count;
                }
                else
                {
                    y1 = y + nonServerY;
                    z = topLevelMax + (drawnworkstationcount * statusShapeWidth);
                    workstationCountHelper += osDictionary[osKey].Count;
                }

                // maxX follows the rightmost icon, offset by imageWidth - 80. Example: z 210 with
                // imageWidth 40 gives maxX 170; a later z of 110 leaves it unchanged.
                if (z > maxX)
                {
                    maxX = z + imageWidth - 80;
                }

                // An OS name already tagged in allNodes, from an earlier domain, reuses that icon
                // instead of adding one. Its colours stay as they are unless this key is the
                // selected one.
                bool newNode = true;
                ShapeNode osImageNode = GetNodeFromListByTag(allNodes, osName);
                if (osImageNode == null)
                {
                    osImageNode = doc.Factory.CreateShapeNode(z, y1, imageWidth, imageHeight);
                    osImageNode.Image = workstationImage;
                    osImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                    osImageNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    osImageNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    osImageNode.Shape = Shapes.Rectangle;
                    osImageNode.Tag = osName;
                    allNodes.Add(osImageNode);

                }
                else
                {
                    newNode = false;
                }


                // In full mode, each OS gets a bold caption under its icon with its name and
                // computer count. These captions have no Tag, so the column counts ignore them.
                if (string.IsNullOrEmpty(selectedOsName))
                {
                    ShapeNode osNode = doc.Factory.CreateShapeNode(z, y1 + imageHeight, imageWidth, 20);
                    osNode.Text = osName + Environment.NewLine + osDictionary[osKey].Count;
                    osNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    osNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    osNode.Shape = Shapes.Rectangle;
                    osNode.Font = new Font(doc.Font, FontStyle.Bold);
                    allNodes.Add(osNode);
                }

                // An exact key match, domain and OS both, highlights the icon on that OS's detail
                // pages.
                if (osKey == selectedOsName)
                {
                    osImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                    osImageNode.Pen = new MindFusion.Drawing.Pen(Color.Yellow);
                }
                else
                {
                    if (newNode)
                    {
                        osImageNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                        osImageNode.Pen = new MindFusion.Drawing.Pen(backgroundColor);
                    }
                }

                if (isServerOs)
                {
                    serverNodeList.Add(osImageNode);
                }
                else
                {
                    nonServerNodeList.Add(osImageNode);
                }
                // The shared counter advances once per OS key across all domains.
                x = x + 1;

            }
            // Links go from the server count label, or from the server icon when there is no label
            // as in compact mode, to each server OS icon. Each link drops from the source, runs
            // across at y + serverY - imageYOffset, then drops to the icon top at y + serverY.
            // Example in full mode with y 150: the horizontal run is at 272 and the icon top at
            // 280.
            foreach (var item in serverNodeList)
            {
                if (serverShape != null)
                {

                    ShapeNode shapeToUse = serverShape;
                    if (serverTextShape != null)
                    {
                        shapeToUse = serverTextShape;
                    }

                    DiagramLink link = doc.Factory.CreateDiagramLink(shapeToUse, item);
                    link.Style = LinkStyle.Polyline;
                    link.SegmentCount = 3;
                    link.ControlPoints[0] = new PointF(leftMargin + (imageWidth / 2), shapeToUse.Bounds.Y + shapeToUse.Bounds.Height);
                    link.ControlPoints[1] = new PointF(leftMargin + (imageWidth / 2), y + (serverY - imageYOffset));
                    link.ControlPoints[2] = new PointF(item.Bounds.X + imageWidth / 2, y + (serverY - imageYOffset));
                    link.ControlPoints[3] = new PointF(item.Bounds.X + imageWidth / 2, y + serverY);

                    link.HeadShapeSize = 2;
                    if (!string.IsNullOrEmpty(selectedOsName))
                    {
                        link.HeadShape = ArrowHeads.None;
                    }
                }
            }

            // Set only now, because serverCountHelper is complete only after the OS loop.
            if (serverTextShape != null)
            {
                serverTextShape.Text = serverCountHelper + "";
            }

            // Same routing for workstation OS icons, using the workstation label or icon and
            // nonServerY.
            foreach (var item in nonServerNodeList)
            {
                if (serverImageShape != null)
                {

                    ShapeNode shapeToUse = serverImageShape;
                    if (nonServerTextShape != null)
                    {
                        shapeToUse = nonServerTextShape;
                    }

                    DiagramLink link = doc.Factory.CreateDiagramLink(shapeToUse, item);
                    link.Style = LinkStyle.Polyline;
                    link.SegmentCount = 3;
                    link.ControlPoints[0] = new PointF(shapeToUse.Bounds.X + imageWidth / 2, shapeToUse.Bounds.Y + shapeToUse.Bounds.Height);
                    link.ControlPoints[1] = new PointF(shapeToUse.Bounds.X + imageWidth / 2, y + (nonServerY - imageYOffset));
                    link.ControlPoints[2] = new PointF(item.Bounds.X + imageWidth / 2, y + (nonServerY - imageYOffset));
                    link.ControlPoints[3] = new PointF(item.Bounds.X + imageWidth / 2, y + nonServerY);

                    link.HeadShapeSize = 2;
                    if (!string.IsNullOrEmpty(selectedOsName))
                    {
                        link.HeadShape = ArrowHeads.None;
                    }
                }
            }
            if (nonServerTextShape != null)
            {
                nonServerTextShape.Text = workstationCountHelper + "";
            }

            // imageWidth / 2 is integer division before conversion, so a width of 15 gives 7.
            float helperx = (float)Math.Round(Convert.ToSingle(imageWidth / 2));

            // Links from the domain label to the group icons start at maxX / 2 (integer division)
            // and turn at y before dropping to each icon. AddDomainGraph reroutes their first
            // points after it moves the label.
            if (serverShape != null)
            {
                DiagramLink link = doc.Factory.CreateDiagramLink(domainNode, serverShape);
                link.Style = LinkStyle.Polyline;
                link.SegmentCount = 3;
                link.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + imageHeight);
                link.ControlPoints[1] = new PointF(maxX / 2, y);
                link.ControlPoints[2] = new PointF(serverShape.Bounds.X + helperx, y);
                link.ControlPoints[3] = new PointF(serverShape.Bounds.X + helperx, serverShape.Bounds.Y);
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }
            if (serverImageShape != null)
            {
                DiagramLink link = doc.Factory.CreateDiagramLink(domainNode, serverImageShape);
                link.Style = LinkStyle.Polyline;
                link.SegmentCount = 3;
                // The workstation link starts at the label's bottom edge and turns imageYOffset
                // below it, not at y as the server link does.
                link.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + domainNode.Bounds.Height);
                link.ControlPoints[1] = new PointF(maxX / 2, link.ControlPoints[0].Y + imageYOffset);
                link.ControlPoints[2] = new PointF(serverImageShape.Bounds.X + helperx, link.ControlPoints[0].Y + imageYOffset);
                link.ControlPoints[3] = new PointF(link.ControlPoints[2].X, y);

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }

            if (printerImageShape != null)
            {
                DiagramLink link = doc.Factory.CreateDiagramLink(domainNode, printerImageShape);
                link.Style = LinkStyle.Polyline;
                link.SegmentCount = 3;
                link.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + imageHeight);
                link.ControlPoints[1] = new PointF(maxX / 2, y);
                link.ControlPoints[2] = new PointF(printerImageShape.Bounds.X + helperx, y);
                link.ControlPoints[3] = new PointF(link.ControlPoints[2].X, y);

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }

            return maxX;
        }

        /// <summary>
        /// Sums every whole number found in the space-separated Result of each MBSA issue. Issues
        /// scored "Unable to scan" and empty results are skipped, and tokens that do not parse are
        /// ignored by the catch. Example: Results "3 critical" and "2" give 5. Null input gives 0.
        /// </summary>
        private static int GetMissingUpdatesCount(Msba updates)
        {
            int missingMbsaUpdates = 0;
            if (updates != null)
            {
                foreach (var issueMbsa in updates.IssueList)
                {
                    if (issueMbsa.Score.Equals("Unable to scan") == false)
                    {
                        if (string.IsNullOrEmpty(issueMbsa.Result) == false)
                        {
                            string[] resultsTypes = issueMbsa.Result.Split(' ');
                            foreach (string resultsType in resultsTypes)
                            {
                                try
                                {
                                    int resultCount = Convert.ToInt32(resultsType);
                                    missingMbsaUpdates += resultCount;
                                }
                                catch (Exception)
                                {
                                    //ignored
                                }
                            }
                        }
                    }
                }
            }
            return missingMbsaUpdates;
        }


        /// <summary>
        /// Draws one page of computer cards, seven per row. The first row starts 60 below y and
        /// each further row is 120 lower; each card is 80 wide in a 100-wide column and shows an
        /// icon, the bold name, then addresses and the run date. Compliance types draw sky-blue
        /// icons with no issue data. Other types look up issues, exceptions and update counts and
        /// colour the icon by score. Returns y + 80 of the last row drawn, or the incoming y when
        /// computers is empty. Example: card i = 8 is in the second row at x = leftMargin + 100.
        /// </summary>
        public static int AddComputerDetails(int reportType, Diagram doc, AssessmentData data, string os, List<Computer> computers, int y, string caption = "")
        {
            int lastY = y;

            Image workstationImage = Properties.Resources.vsd_workstation;
            y = y + 60;
            const int recordsPerLine = 7;


            string domain = string.Empty;
            string osString = string.Empty;




            // os and caption are both split as "domain|OS": element 0 goes into osString and
            // element 1 into domain, matching how GetOsDictionary builds keys. Either one must
            // contain "|" when non-empty.
            if (!String.IsNullOrEmpty(os))
            {
                string[] osParts = os.Split('|');
                osString = osParts[0];
                domain = osParts[1];
            }

            // Continuation pages get a title at the page top: the first part, a blank line, then
            // the second part. The title box is narrower when there are fewer than five cards.
            if (!string.IsNullOrEmpty(caption))
            {

                string[] parts = caption.Split('|');
                osString = parts[0];
                domain = parts[1];

                string txt = osString + Environment.NewLine + Environment.NewLine + domain;
                // Create the text node
                int textwidth = 560;

                if (computers.Count < 5)
                {
                    textwidth = 280;
                }
                ShapeNode osStatusNode2 = doc.Factory.CreateShapeNode(new RectangleF(0, 0, textwidth, 40));
                osStatusNode2.Text = txt;
                osStatusNode2.TextFormat.Alignment = StringAlignment.Near;
                osStatusNode2.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode2.Font = new Font("arial", 30);
                osStatusNode2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.ShadowOffsetX = 0;
                osStatusNode2.ShadowOffsetY = 0;


            }


            // Compliance layout: same grid and address handling, with no issue, exception or
            // update lookups.
            if (reportType == CMMCSiteDiagramReportInt || reportType == NISTcsfSiteDiagramReportInt || reportType == HIPAASiteDiagramReportInt || reportType == GDPRSiteDiagramReportInt || reportType == CLISiteDiagramReportInt || reportType == UKGDPRSiteDiagramReportInt)
            {
                for (int i = 0; i < computers.Count; i++)
                {
                    Computer computer = computers[i];
                    if (i > 0 && i % recordsPerLine == 0)
                    {
                        y = y + 120;
                    }

                    // Column from i % 7; the row advances at each multiple of 7 above.
                    int x = leftMargin + (i % recordsPerLine) * 100;
                    ShapeNode computerImageNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                    computerImageNode.Image = workstationImage;
                    computerImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                    computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.SkyBlue);
                    computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.SkyBlue);
                    computerImageNode.Shape = Shapes.Rectangle;

                    ShapeNode computerNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                    ShapeNode ipNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 60);
                    StringBuilder ip = new StringBuilder();
                    foreach (Nic nic in computer.Nics)
                    {
                        if (string.IsNullOrEmpty(nic.IpAddresses) == false && nic.IpAddresses != "0.0.0.0")
                        {
                            ip.Append(nic.IpAddresses + Environment.NewLine);
                        }
                    }
                    if (ip.Length > 0)
                    {
                        ip.Length -= 1;
                    }
                    else
                    {
                        // With no NIC address at all, the computer's own address is used unless it
                        // is 0.0.0.0.
                        if (computer.IpAddresses != "0.0.0.0")
                        {
                            ip = new StringBuilder(computer.IpAddresses);
                        }
                    }
                    // Long address text is cut to 117 characters plus "...", 120 in total.
                    // Example: 130 characters become 117 + 3.
                    if (ip.Length > 120)
                    {
                        while (ip.Length > 117)
                        {
                            ip.Length -= 1;
                        }
                        ip.Append("...");
                    }

                    computerNode.Text = computer.Name;
                    computerNode.Font = new Font("arial", 28);
                    computerNode.Font = new Font(computerNode.Font, FontStyle.Bold);
                    computerNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                    computerNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                    computerNode.Shape = Shapes.Rectangle;

                    // The "d" format follows the thread culture, which GenerateAssessmentDiagrams
                    // set from data.culture.
                    ipNode.Text = ip + Environment.NewLine + data.runDate.ToString("d");
                    ipNode.Font = new Font("arial", 20);
                    ipNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                    ipNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                    ipNode.Shape = Shapes.Rectangle;

                    lastY = y + 80;
                }
            }
            else
            {
                for (int i = 0; i < computers.Count; i++)
                {
                    Issue.LogIssueOutput("START NAM AssessmentVsd AddComputerDetails # " + i + " of " + computers.Count + " in section " + DateTime.Now.ToString() + "\n");
                    Computer computer = computers[i];
                    if (i > 0 && i % recordsPerLine == 0)
                    {
                        y = y + 120;
                    }

                    List<IssueDetail> critAndMedIssues = new List<IssueDetail>();
                    List<IssueDetail> issueExceptions = new List<IssueDetail>();

                    // Both lookups default to empty lists, so a computer with no entries gets
                    // score and issue counts from empty input.
                    if (computerIdsIssuesDictionary.ContainsKey(computer.Id))
                    {
                        critAndMedIssues = computerIdsIssuesDictionary[computer.Id];
                    }


                    if (computerIdsIssueExceptionsDictionary.ContainsKey(computer.Id))
                    {
                        issueExceptions = computerIdsIssueExceptionsDictionary[computer.Id];
                    }


                    // IssueList turns the details into issue objects. CalculateRiskScore gives the
                    // score that is shown and used for the colour; a score of exactly 1 is shown
                    // as 0 and coloured green.
                    List<IssueObj> issueList = IssueUtil.IssueList(critAndMedIssues, null);
                    int riskScore = Issue.CalculateRiskScore(critAndMedIssues);
                    if (riskScore == 1)
                    {
                        riskScore = 0;
                    }

                    // The issue count drops by one for every issue/exception pair with equal
                    // titles and is kept at zero or above. Example: 5 issues with exceptions
                    // matching 2 of them gives 3. An exception whose title matches two issues
                    // removes 2.
                    int GetHardwareAndSoftwareIssueCount = issueList.Count;
                    foreach (var item in issueList)
                    {
                        foreach (var item2 in issueExceptions)
                        {
                            if (item2.Title.Equals(item.issueTitle))
                            {
                                GetHardwareAndSoftwareIssueCount--;
                            }
                        }
                    }

                    if (GetHardwareAndSoftwareIssueCount < 0)
                    {
                        GetHardwareAndSoftwareIssueCount = 0;
                    }

                    string domainUpper = osString + "|" + computer.Name;

                    int missingUpTwoYearsMbsaUpdates = 0;
                    Issue.LogIssueOutput("START NAM AssessmentVsd AddComputerDetails GetMbsaUpdatesOutputForComputer # " + i + " of " + computers.Count + " computerId " + computer.Id + " " + DateTime.Now.ToString() + "\n");
                    Msba updates = data.GetMbsaUpdatesOutputForComputer(computer);
                    Issue.LogIssueOutput("START NAM AssessmentVsd AddComputerDetails GetMbsaPatchSummaryFromWindowsUpdatesForComputer # " + i + " of " + computers.Count + " computerId " + computer.Id + " " + DateTime.Now.ToString() + "\n");
                    Msba patchSummaryFromWindowsPostScan = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
                    // Missing updates add up the counts from both MBSA-style sources; either may
                    // be null and then adds 0.
                    missingUpTwoYearsMbsaUpdates = GetMissingUpdatesCount(updates) + GetMissingUpdatesCount(patchSummaryFromWindowsPostScan);


                    Issue.LogIssueOutput("START NAM AssessmentVsd AddComputerDetails GetMissingCriticalPatchesForComputerId # " + i + " of " + computers.Count + " computerId " + computer.Id + " " + DateTime.Now.ToString() + "\n");
                    // The critical update count comes from its own query per computer, separate
                    // from the two sources above.
                    int missingCriticalPatchesForComputerId = data.GetMissingCriticalPatchesForComputerId(computer.Id);
                    Issue.LogIssueOutput("END NAM AssessmentVsd AddComputerDetails GetMissingCriticalPatchesForComputerId # " + i + " of " + computers.Count + " computerId " + computer.Id + " " + DateTime.Now.ToString() + "\n");



                    int x = leftMargin + (i % recordsPerLine) * 100;
                    ShapeNode computerImageNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                    computerImageNode.Image = workstationImage;
                    computerImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                    // Colour bands: 0 is green, above 70 is red, 51 to 70 is yellow, and anything
                    // else, including 2 to 50, is white.
                    if (riskScore == 0)
                    {
                        computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Green);
                        computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.Green);
                    }
                    else if (riskScore > 70)
                    {
                        computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Red);
                        computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.Red);
                    }
                    else if (riskScore > 50)
                    {
                        computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                        computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.Yellow);
                    }
                    else
                    {
                        computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                        computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                    }
                    computerImageNode.Shape = Shapes.Rectangle;

                    ShapeNode computerNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                    ShapeNode ipNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 60);
                    StringBuilder ip = new StringBuilder();
                    foreach (Nic nic in computer.Nics)
                    {
                        if (string.IsNullOrEmpty(nic.IpAddresses) == false && nic.IpAddresses != "0.0.0.0")
                        {
                            ip.Append(nic.IpAddresses + Environment.NewLine);
                        }
                    }
                    if (ip.Length > 0)
                    {
                        ip.Length -= 1;
                    }
                    else
                    {
                        if (computer.IpAddresses != "0.0.0.0")
                        {
                            ip = new StringBuilder(computer.IpAddresses);
                        }
                    }
                    // Scored cards truncate sooner: more than 47 characters become 44 plus "...".
                    if (ip.Length > 47)
                    {
                        while (ip.Length > 44)
                        {
                            ip.Length -= 1;
                        }
                        ip.Append("...");
                    }

                    computerNode.Text = computer.Name;
                    computerNode.Font = new Font("arial", 28);
                    computerNode.Font = new Font(computerNode.Font, FontStyle.Bold);
                    computerNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                    computerNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                    computerNode.Shape = Shapes.Rectangle;

                    // Four score lines follow the addresses and date, which is why these cards
                    // keep less address text.
                    ipNode.Text = ip + Environment.NewLine + data.runDate.ToString("d") + Environment.NewLine +
                                        IL8NHelper._getstring(category, "S15", "System Issue Score") + ": " + Convert.ToString(riskScore) + Environment.NewLine +
                                        IL8NHelper._getstring(category, "S16", "Issues") + ": " + Convert.ToString(GetHardwareAndSoftwareIssueCount) + Environment.NewLine +
                                        IL8NHelper._getstring(category, "S17", "Critical Updates") + ": " + Convert.ToString(missingCriticalPatchesForComputerId) + Environment.NewLine +
                                        IL8NHelper._getstring(category, "S13", "Missing Updates") + ": " + Convert.ToString(missingUpTwoYearsMbsaUpdates);
                    ipNode.Font = new Font("arial", 20);
                    ipNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                    ipNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                    ipNode.Shape = Shapes.Rectangle;

                    lastY = y + 80;

                }
            }


            return lastY;
        }
        /// <summary>
        /// Same card grid for Active Directory printers: icon, printer name and hostname. When a
        /// caption is given it is drawn as-is at the page top, with no "|" split. Returns y + 80 of
        /// the last row, or y when the list is empty.
        /// </summary>
        public static int AddPrinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            int lastY = y;


            Image workstationImage = Properties.Resources.vsd_printer;

            y = y + 60;

            const int recordsPerLine = 7;

            string domain = String.Empty;
            string osString = String.Empty;



            // The title box is narrower when there are fewer than five printers.
            if (!string.IsNullOrEmpty(caption))
            {
                // Create the text node
                int textwidth = 560;

                if (printers.Count < 5)
                {
                    textwidth = 280;
                }
                ShapeNode osStatusNode2 = doc.Factory.CreateShapeNode(new RectangleF(0, 0, textwidth, 40));
                osStatusNode2.Text = caption;
                osStatusNode2.TextFormat.Alignment = StringAlignment.Near;
                osStatusNode2.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode2.Font = new Font("arial", 30);
                osStatusNode2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.ShadowOffsetX = 0;
                osStatusNode2.ShadowOffsetY = 0;


            }

            for (int i = 0; i < printers.Count; i++)
            {
                SqlPrinter printer = printers[i];

                if (i > 0 && i % recordsPerLine == 0)
                {
                    y = y + 120;
                }


                int x = leftMargin + (i % recordsPerLine) * 100;
                ShapeNode computerImageNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                computerImageNode.Image = workstationImage;
                computerImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerImageNode.Shape = Shapes.Rectangle;

                ShapeNode computerNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode ipNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);
                StringBuilder ip = new StringBuilder();

                computerNode.Text = printer.Name;
                computerNode.Font = new Font("arial", 28);
                computerNode.Font = new Font(computerNode.Font, FontStyle.Bold);
                computerNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerNode.Shape = Shapes.Rectangle;

                ipNode.Text = printer.hostname;
                ipNode.Font = new Font("arial", 20);
                ipNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                ipNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                ipNode.Shape = Shapes.Rectangle;

                lastY = y + 80;

            }

            return lastY;
        }

        /// <summary>
        /// Same card grid for networked printers sorted by IP: icon, the IP as the bold title, then
        /// hostname and comment below. Returns y + 80 of the last row, or y when the list is empty.
        /// </summary>
        public static int AddNonadprinterDetails(Diagram doc, AssessmentData data, List<SqlPrinter> printers, int y, string caption = "")
        {
            int lastY = y;

            Image workstationImage = Properties.Resources.vsd_printer;

            y = y + 60;

            const int recordsPerLine = 7;


            string domain = String.Empty;
            string osString = String.Empty;

            if (!string.IsNullOrEmpty(caption))
            {
                // Create the text node
                int textwidth = 560;

                if (printers.Count < 5)
                {
                    textwidth = 280;
                }
                ShapeNode osStatusNode2 = doc.Factory.CreateShapeNode(new RectangleF(0, 0, textwidth, 40));
                osStatusNode2.Text = caption;
                osStatusNode2.TextFormat.Alignment = StringAlignment.Near;
                osStatusNode2.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode2.Font = new Font("arial", 30);
                osStatusNode2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.ShadowOffsetX = 0;
                osStatusNode2.ShadowOffsetY = 0;


            }

            for (int i = 0; i < printers.Count; i++)
            {
                SqlPrinter printer = printers[i];

                if (i > 0 && i % recordsPerLine == 0)
                {
                    y = y + 120;
                }


                int x = leftMargin + (i % recordsPerLine) * 100;
                ShapeNode computerImageNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                computerImageNode.Image = workstationImage;
                computerImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerImageNode.Shape = Shapes.Rectangle;

                ShapeNode computerNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode ipNode = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);
                StringBuilder ip = new StringBuilder();

                // The IP is the title here, while AddPrinterDetails shows the printer name.
                computerNode.Text = printer.ip;
                computerNode.Font = new Font("arial", 28);
                computerNode.Font = new Font(computerNode.Font, FontStyle.Bold);
                computerNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerNode.Shape = Shapes.Rectangle;

                ipNode.Text = printer.hostname + Environment.NewLine + printer.comment;
                ipNode.Font = new Font("arial", 20);
                ipNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                ipNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                ipNode.Shape = Shapes.Rectangle;

                lastY = y + 80;

            }

            return lastY;
        }

        /// <summary>
        /// Same card grid for scan records. Each card shows only the IP under the icon, with no
        /// detail box below. Returns y + 80 of the last row, or y when the list is empty.
        /// </summary>
        public static int AddDeviceDetails(Diagram doc, AssessmentData data, List<SqlScanRecord> scanRecords, int y, string caption = "")
        {
            int lastY = y;


            Image workstationImage = Properties.Resources.vsd_netdev;

            y = y + 60;

            const int recordsPerLine = 7;

            string domain = String.Empty;
            string osString = String.Empty;



            if (!string.IsNullOrEmpty(caption))
            {
                string txt = caption;
                // Create the text node
                int textwidth = 560;

                if (scanRecords.Count < 5)
                {
                    textwidth = 280;
                }
                ShapeNode osStatusNode2 = doc.Factory.CreateShapeNode(new RectangleF(0, 0, textwidth, 40));
                osStatusNode2.Text = txt;
                osStatusNode2.TextFormat.Alignment = StringAlignment.Near;
                osStatusNode2.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.Pen = new MindFusion.Drawing.Pen(Color.White);
                osStatusNode2.Font = new Font("arial", 30);
                osStatusNode2.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osStatusNode2.ShadowOffsetX = 0;
                osStatusNode2.ShadowOffsetY = 0;


            }

            for (int i = 0; i < scanRecords.Count; i++)
            {
                SqlScanRecord scanRecord = scanRecords[i];

                if (i > 0 && i % recordsPerLine == 0)
                {
                    y = y + 120;
                }


                int x = leftMargin + (i % recordsPerLine) * 100;
                ShapeNode computerImageNode = doc.Factory.CreateShapeNode(x, y, 80, 30);
                computerImageNode.Image = workstationImage;
                computerImageNode.ImageAlign = MindFusion.Drawing.ImageAlign.TopCenter;
                computerImageNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerImageNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerImageNode.Shape = Shapes.Rectangle;

                ShapeNode computerNode = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);


                computerNode.Text = scanRecord.Ip;
                computerNode.Font = new Font("arial", 28);
                computerNode.Font = new Font(computerNode.Font, FontStyle.Bold);
                computerNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                computerNode.Pen = new MindFusion.Drawing.Pen(Color.White);
                computerNode.Shape = Shapes.Rectangle;

                lastY = y + 80;

            }

            return lastY;
        }

        /// <summary>
        /// Builds every page as a separate Diagram. With domains, the first page is the full
        /// summary tree. For each domain, pages follow for each OS group, workstation groups first,
        /// then for its Active Directory printers. Networked printer pages and network device pages
        /// come last. Each group's first page carries the compact tree with that group highlighted;
        /// later pages carry a caption. The result is empty when there are no domains, networked
        /// printers or scan records. onlySummary and vulnData are not read here.
        /// </summary>
        public static List<Diagram> GenerateAssessmentDiagrams(int reportType, AssessmentData data, bool onlySummary, VulnerabilityScan vulnData)
        {
            List<Diagram> diagrams = new List<Diagram>();

            // Sets the thread culture from data.culture, or en-US when it is empty. An invalid
            // culture name throws inside the try, is swallowed, and leaves the current culture in
            // place.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
            }
            catch { }



            Diagram doc = new Diagram();
            doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

            // deviceCount and nonadprinterCount go to every AddDomainGraph call, so each tree
            // shows the same device and non-A/D printer icons.
            int deviceCount = data.GetScanRecords().Count;
            int nonadprinterCount = 0;

            SortedDictionary<string, List<SqlPrinter>> printers = data.GetPrinters(true);

            List<SqlPrinter> printerList = new List<SqlPrinter>();
            // Printer groups whose key starts with "Networked" are merged into one list for the
            // non-A/D pages.
            foreach (var item in printers.Keys)
            {
                if (item.StartsWith("Networked"))
                {
                    nonadprinterCount += printers[item].Count;
                    printerList.AddRange(printers[item]);
                }
            }

            SqlPrinterComparerByIp comparer = new SqlPrinterComparerByIp();
            printerList.Sort(comparer);

            int lastY = 0;

            List<SqlDomain> domains = data.GetDomainsWithNameOrShortNameFilled();

            // Without domains there is no summary page and no per-domain pages, only printer and
            // device pages if any.
            if (domains.Count > 0)
            {
                // Summary page: the full-size tree with nothing selected.
                lastY = AddDomainGraph(doc, data, null, 50, deviceCount, nonadprinterCount);
                diagrams.Add(doc);

                foreach (var d in domains)
                {
                    Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(d, data.runDate, data);

                    List<string> nonServerOstoprocess = new List<string>();
                    List<string> ServerOstoprocess = new List<string>();
                    List<string> orderedlist = new List<string>();

                    // Workstation groups are placed before server groups. This check looks at the
                    // whole key, domain name part included.
                    foreach (string osKey in osDictionary.Keys)
                    {
                        if (osKey.ToUpper().Contains("SERVER"))
                        {
                            ServerOstoprocess.Add(osKey);
                        }
                        else
                        {
                            nonServerOstoprocess.Add(osKey);
                        }
                    }
                    orderedlist.AddRange(nonServerOstoprocess);
                    orderedlist.AddRange(ServerOstoprocess);

                    // Each OS key gets pages. The first holds the compact tree plus up to 42 cards
                    // (six rows). Later pages start at y 0 with a caption and hold 49 cards (seven
                    // rows). Example: 100 computers give pages of 42, 49 and 9.
                    foreach (string osKey in orderedlist)
                    {
                        Diagram doc10 = new Diagram();
                        doc10.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                        lastY = 50;
                        lastY = AddDomainGraph(doc10, data, osKey, lastY, deviceCount, nonadprinterCount);
                        int computerRecordsPerPage = 42;
                        List<Computer> computers = osDictionary[osKey];
                        // The step uses the per-page count of the page just built, so the first
                        // step is 42 and later steps are 49.
                        for (int i = 0; i < computers.Count; i = i + computerRecordsPerPage)
                        {
                            if (i > 0)
                            {
                                doc10 = new Diagram();
                                doc10.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                                lastY = 50;
                                computerRecordsPerPage = 49;
                            }
                            List<Computer> yList = new List<Computer>();
                            int rangeStart = i;
                            int rangeAmount = computerRecordsPerPage;
                            if (rangeStart + rangeAmount > computers.Count)
                            {
                                rangeAmount = computers.Count - rangeStart;
                            }

                            yList.AddRange(computers.GetRange(i, rangeAmount));


                            // The first page starts 10 below the tree. Continuation pages pass y 0
                            // and the OS key as the caption.
                            if (i == 0)
                            {
                                lastY = AddComputerDetails(reportType, doc10, data, osKey, yList, lastY + 10);
                            }
                            else
                            {
                                lastY = AddComputerDetails(reportType, doc10, data, osKey, yList, 0, osKey);
                            }

                            diagrams.Add(doc10);
                        }

                    }

                    List<SqlPrinter> adPrinterList = new List<SqlPrinter>();
                    // The lookup is exact: the upper-cased domain name plus " (from Active
                    // Directory)" as written.
                    if (printers.ContainsKey(d.name.ToUpper() + " (from Active Directory)"))
                    {
                        adPrinterList.AddRange(printers[d.name.ToUpper() + " (from Active Directory)"]);
                    }

                    if (adPrinterList.Count > 0)
                    {
                        Diagram doc11 = new Diagram();
                        doc11.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                        lastY = 50;
                        // The selection "Printers| " highlights the printer group icon; its second
                        // part, a space, becomes the lower title line.
                        lastY = AddDomainGraph(doc11, data, IL8NHelper._getstring(category, "S8", "Printers") + "| ", lastY, deviceCount, nonadprinterCount);
                        int computerRecordsPerPage = 42;
                        for (int i = 0; i < adPrinterList.Count; i = i + computerRecordsPerPage)
                        {
                            if (i > 0)
                            {
                                doc11 = new Diagram();
                                doc11.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                                lastY = 50;
                                computerRecordsPerPage = 49;
                            }
                            List<SqlPrinter> yList = new List<SqlPrinter>();
                            int rangeStart = i;
                            int rangeAmount = computerRecordsPerPage;
                            if (rangeStart + rangeAmount > adPrinterList.Count)
                            {
                                rangeAmount = adPrinterList.Count - rangeStart;
                            }

                            yList.AddRange(adPrinterList.GetRange(i, rangeAmount));


                            if (i == 0)
                            {
                                lastY = AddPrinterDetails(doc11, data, yList, lastY + 10);
                            }
                            else
                            {
                                lastY = AddPrinterDetails(doc11, data, yList, 0, IL8NHelper._getstring(category, "S8", "Printers"));
                            }

                            diagrams.Add(doc11);
                        }
                    }
                }
            }



            // Networked printers use the same paging, 42 then 49 per page, with the non-A/D group
            // highlighted.
            if (nonadprinterCount > 0)
            {
                int recordsPerPage = 42;
                Diagram nonadprinterdoc = new Diagram();
                nonadprinterdoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                lastY = 50;
                lastY = AddDomainGraph(nonadprinterdoc, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", lastY, deviceCount, nonadprinterCount);
                for (int i = 0; i < printerList.Count; i = i + recordsPerPage)
                {
                    if (i > 0)
                    {
                        nonadprinterdoc = new Diagram();
                        nonadprinterdoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                        lastY = 50;
                        recordsPerPage = 49;
                    }
                    List<SqlPrinter> yList = new List<SqlPrinter>();
                    int rangeStart = i;
                    int rangeAmount = recordsPerPage;
                    if (rangeStart + rangeAmount > printerList.Count)
                    {
                        rangeAmount = printerList.Count - rangeStart;
                    }

                    yList.AddRange(printerList.GetRange(i, rangeAmount));


                    // The returned Y is not needed, because each page ends with this call.
                    if (i == 0)
                    {
                        AddNonadprinterDetails(nonadprinterdoc, data, yList, lastY + 10);
                    }
                    else
                    {
                        AddNonadprinterDetails(nonadprinterdoc, data, yList, 0, IL8NHelper._getstring(category, "S10", "Non A/D Printers"));
                    }

                    diagrams.Add(nonadprinterdoc);
                }
            }

            List<SqlScanRecord> scanRecordList = data.GetScanRecords();
            // Devices are paged by deviceCount from the earlier GetScanRecords call, while the
            // ranges come from this second list.
            if (deviceCount > 0)
            {
                int recordsPerPage = 42;
                Diagram netdevDoc = new Diagram();
                netdevDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                lastY = 50;
                lastY = AddDomainGraph(netdevDoc, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", lastY, deviceCount, nonadprinterCount);
                for (int i = 0; i < deviceCount; i = i + recordsPerPage)
                {
                    if (i > 0)
                    {
                        netdevDoc = new Diagram();
                        netdevDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                        lastY = 50;
                        recordsPerPage = 49;
                    }
                    List<SqlScanRecord> yList = new List<SqlScanRecord>();
                    int rangeStart = i;
                    int rangeAmount = recordsPerPage;
                    if (rangeStart + rangeAmount > deviceCount)
                    {
                        rangeAmount = deviceCount - rangeStart;
                    }

                    yList.AddRange(scanRecordList.GetRange(i, rangeAmount));


                    if (i == 0)
                    {
                        lastY = AddDeviceDetails(netdevDoc, data, yList, lastY + 10);
                    }
                    else
                    {
                        lastY = AddDeviceDetails(netdevDoc, data, yList, 0, IL8NHelper._getstring(category, "S14", "Network Devices"));
                    }

                    diagrams.Add(netdevDoc);
                }
            }


            // Pages are in the order they were added: summary, per-domain OS and printer pages,
            // networked printers, then devices.
            return diagrams;
        }



    }


}
