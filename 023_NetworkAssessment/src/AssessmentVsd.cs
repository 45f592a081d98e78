/*
 * Builds a set of MindFusion diagram pages from a NetworkAssessmentModel and delivers them either
 * as a zip of Visio .vdx files or as a Word document with a cover page and one scaled picture per
 * page. GenerateAssessmentDiagrams drives the build: an overview page when domains exist, then for
 * each domain one or more pages per operating system plus a printer page, then a non-A/D printer
 * page and a network device page. Every page starts with AddDomainGraph, which calls
 * AddOverviewShapes once per domain, and then gets a tile grid from one of the Add...Details
 * methods. Both entry points store the style in the static _reportStyle, which all calls share,
 * before building.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Ionic.Zip;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using MindFusion.Diagramming.Export;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Pen = MindFusion.Drawing.Pen;

namespace NetworkAssessment
{
	/// <summary>
	/// All members are static, so _reportStyle is one slot shared by every caller and is
	/// overwritten by each entry point.
	/// </summary>
	public class AssessmentVsd
	{
		/// <summary>
		/// Category key passed to IL8NHelper._getstring for every localized string here, paired
		/// with the S-numbered keys and their English fallbacks.
		/// </summary>
		private static string category = "Assessment Vsd";
		/// <summary>
		/// Cream fill used as both brush and pen for most header shapes, so node borders blend into
		/// the backdrop rectangle that AddDomainGraph draws behind them.
		/// </summary>
		private static Color backgroundColor = Color.FromArgb(255, 244, 226);

		// Layout
		private static int leftMargin = 10;

        /// <summary>
        /// Report type codes for the reportType parameter of GenerateAssessmentDiagramDocument; 0
        /// and any value outside 1..6 fall through to the network assessment headers.
        /// </summary>
        public const int NetworkSiteDiagramReportInt = 0;
        public const int CMMCSiteDiagramReportInt = 1;
        public const int NISTcsfSiteDiagramReportInt = 2;
        public const int HIPAASiteDiagramReportInt = 3;
        public const int GDPRSiteDiagramReportInt = 4;
        public const int CLISiteDiagramReportInt = 5;
        public const int UKGDPRSiteDiagramReportInt = 6;

        /// <summary>
        /// Assigned by both public entry points before diagrams are built;
        /// GenerateAssessmentDiagramDocument reads it for page size, headers, cover table and
        /// report name, so concurrent calls with different styles share this one field.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static string _defaultFontName = "Calibri";

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));    // Lighter contrasting shade against Black (used in Independentsoft.Office lib) (89)

        /// <summary>
        /// Writes every generated diagram as page0.vdx, page1.vdx and so on in workingDirectory,
        /// zips them into tmpzip.zip, then copies the whole zip into outStream and removes the
        /// temporary files. Paths are joined with a literal backslash, so this expects
        /// Windows-style paths.
        /// </summary>
        public static void GenerateAssessmentDiagramVsdzip(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, string workingDirectory)
        {
            _reportStyle = reportStyle;
            // onlySummary is passed as false, and this overload supplies no vulnerability data.
            List<Diagram> docList = GenerateAssessmentDiagrams(data, false);
            // Fixed temporary name inside workingDirectory; the file is deleted again once its
            // bytes have been copied out.
            string zipPath = workingDirectory + "\\tmpzip.zip";
            List<string> vdxList = new List<string>();
            using (ZipFile zip = new ZipFile())
            {
                for (int i = 0; i < docList.Count; ++i)
                {
                    // One file per page, numbered by its index in docList, so entries are added in
                    // page order.
                    string vdxPath = workingDirectory + "\\page" + i.ToString() + ".vdx";
                    Diagram doc = docList[i];

                    VisioExporter exporter = new VisioExporter();
                    // Items marked invisible in the diagram are still written into the Visio file.
                    exporter.ExportInvisibleItems = true;
                    exporter.Export(doc, vdxPath);

                    // The "/" argument places each page at the root of the archive instead of
                    // under its directory path.
                    zip.AddFile(vdxPath, "/");
                    vdxList.Add(vdxPath);
                }
                zip.Save(zipPath);

                // The archive is built from these paths, so they are deleted only after Save has
                // written it.
                foreach (string vdxPath in vdxList)
                {
                    File.Delete(vdxPath);
                }

                // Write the zip file to the out stream
                byte[] zipData = File.ReadAllBytes(zipPath);
                // The zip is read fully into memory and written in a single call; outStream is
                // neither flushed nor closed here.
                outStream.Write(zipData, 0, zipData.Length);
                File.Delete(zipPath);
            }
        }

        /// <summary>
        /// Renders every diagram to a bitmap and builds a Word document: a portrait section with
        /// the shared margins, headers and report name chosen by reportType, a cover table and page
        /// break, then one picture per paragraph with page breaks between them. Any exception is
        /// written to the console and ReportLogger and then swallowed, so the caller receives no
        /// error.
        /// </summary>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, int reportType = NetworkSiteDiagramReportInt)
        {
            _reportStyle = reportStyle;
            List<Diagram> docList = GenerateAssessmentDiagrams(data, false);
            List<Bitmap> imageList = new List<Bitmap>();
            foreach (Diagram doc in docList)
            {
                // CreateImage renders each page at its own pixel size; those sizes drive all the
                // scaling below.
                imageList.Add(doc.CreateImage());
            }

            try
            {
                Independentsoft.Office.Word.WordDocument wordDoc = new Independentsoft.Office.Word.WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                // Page size comes from the style, which is why _reportStyle must be assigned
                // before this point.
                section.PageSize = _reportStyle.GetPortraitPageSize();
                wordDoc.Body.Section = section;

                // Document styles are registered before any header, cover or body content is
                // added.
                SummaryReport.CreateStyles(wordDoc);

                // reportType is compared with literals 1 to 4 here and with the named constants
                // for 5 and 6; the literals match CMMCSiteDiagramReportInt through
                // GDPRSiteDiagramReportInt.
                if (reportType == 1)
                {
                    // Each branch sets the header pair and the two-part ReportName on _reportStyle
                    // before AddCoverTable is called further down.
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S19", "CMMC ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S20", "CMMC Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram") };
                }
                else if (reportType == 2)
                {
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S21", "NIST CSF ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S22", "NIST CSF Assessment"), IL8NHelper._getstring(category, "S27", "NIST CSF Site Diagram Report")};
                }

                else if (reportType == 3)
                {
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S23", "HIPAA ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S24", "HIPAA Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }

                else if (reportType == 4)
                {
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S25", "GDPR ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S26", "GDPR Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }

                else if (reportType == CLISiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S30", "CYBER RISK ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S31", "Cyber Risk Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }

                else if (reportType == UKGDPRSiteDiagramReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S33", "UK GDPR ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S32", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S18", "Site Diagram Report") };
                }

                else
                {
                    // Fallback used for NetworkSiteDiagramReportInt (0) and for any unrecognized
                    // reportType.
                    _reportStyle.SetHeadersAndFooters(wordDoc, IL8NHelper._getstring(category, "S1", "Site Diagram"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram") };
                }
                // The cover table comes first, followed by a page break so the first diagram
                // starts on a fresh page.
                _reportStyle.AddCoverTable(wordDoc);
                OfficeApiUtil.AddPageBreak(wordDoc);

                double ratioWidth = 0;
                double ratioHeight = 0;
                double imageRatio = 0;

                // Width of the widest rendered page; it fixes one scale shared by every page
                // except the first.
                int maxWidth = 0;
                foreach (Bitmap bmp in imageList)
                {
                    if (bmp.Width > maxWidth)
                    {
                        maxWidth = bmp.Width;
                    }
                }

                // Target picture box passed to GetPicture: at most 624 wide and 800 tall.
                double docWidth = 624;
                double docHeight = 800;
                imageRatio = maxWidth / docWidth;        // Ratio of the biggest image to the doc page width
                ratioWidth = imageList[0].Width / docWidth;     // Ratio of the first image to the doc page width                

                ratioHeight = imageList[0].Height / docHeight;    // Ratio of the first image to the doc page height

                for (int i = 0; i < imageList.Count; ++i)
                {
                    Bitmap image = imageList[i];
                    // Each bitmap is encoded as PNG into memory and the bytes are handed to
                    // GetPicture.
                    MemoryStream imageOut = new MemoryStream();
                    image.Save(imageOut, ImageFormat.Png);

                    // Every page is divided by imageRatio, so the widest page becomes 624 wide and
                    // narrower ones keep their relative size; with maxWidth 1872, imageRatio is 3
                    // and a 936x1500 page becomes 312x500, while height is not capped at 800.
                    int imageDocWidth = Convert.ToInt32(Math.Round(image.Width / imageRatio));
                    int imageDocHeight = Convert.ToInt32(Math.Round(image.Height / imageRatio));
                    // The first page instead uses the larger of its own width and height ratios so
                    // it fits inside 624x800: a 1248x2400 image gives ratios 2 and 3, picks 3, and
                    // becomes 416x800.
                    if (i == 0)
                    {
                        double selectedRatio = Math.Max(ratioHeight, ratioWidth);
                        imageDocWidth = Convert.ToInt32(Math.Round(image.Width / selectedRatio));
                        imageDocHeight = Convert.ToInt32(Math.Round(image.Height / selectedRatio));
                    }

                    // The picture is sized to the computed dimensions and wrapped in a run inside
                    // its own paragraph.
                    DrawingObject charts = Graphics.GetPicture(imageOut.ToArray(), imageDocWidth, imageDocHeight);
                    Run graphRun = new Run();
                    graphRun.Add(charts);
                    Paragraph p = new Paragraph();
                    p.Add(graphRun);
                    wordDoc.Body.Add(p);
                    // A page break follows every picture except the last, so no blank page trails
                    // the document.
                    if (i < imageList.Count - 1)
                    {
                        OfficeApiUtil.AddPageBreak(wordDoc);
                    }
                }
                wordDoc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Failures are reported to the console and to ReportLogger and then swallowed;
                // nothing is rethrown.
                Console.WriteLine(ex);
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

		/// <summary>
		/// Both entry points in this file call this overload with onlySummary set to false.
		/// </summary>
		public static List<Diagram> GenerateAssessmentDiagrams(NetworkAssessmentModel data, bool onlySummary)
		{
			// Default is to not include vuln data
			return GenerateAssessmentDiagrams(data, onlySummary, null);
		}

		/// <summary>
		/// Scales an image uniformly to the largest size that fits inside size, keeping its aspect
		/// ratio, and returns a new Bitmap. A 100x50 image into 25x25 gives width factor 0.25 and
		/// height factor 0.5; the smaller, 0.25, wins and the result is 25x12 because 12.5 is
		/// truncated.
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

			// A scaled side that truncates to 0 would make the Bitmap constructor throw an
			// ArgumentException.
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
		/// Returns the smallest rectangle enclosing the bounds of all given nodes. With an empty
		/// list the float.MaxValue and float.MinValue seeds are never replaced and end up in the
		/// result.
		/// </summary>
		private static RectangleF GetOuterBounds(List<ShapeNode> nodes)
		{
			float minLeft = float.MaxValue;
			float minTop = float.MaxValue;
			float maxRight = float.MinValue;
			float maxBottom = float.MinValue;

			foreach (ShapeNode sn in nodes)
			{
				if (sn.Bounds.X < minLeft)
				{
					minLeft = sn.Bounds.X;
				}
				if (sn.Bounds.Y < minTop)
				{
					minTop = sn.Bounds.Y;
				}
				if (sn.Bounds.X + sn.Bounds.Width > maxRight)
				{
					maxRight = sn.Bounds.X + sn.Bounds.Width;
				}
				if (sn.Bounds.Y + sn.Bounds.Height > maxBottom)
				{
					maxBottom = sn.Bounds.Y + sn.Bounds.Height;
				}
			}

			RectangleF rect = new RectangleF(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
			return rect;
		}

		/// <summary>
		/// Groups the domain's computers returned by GetComputersWithinThirtyDaysCount(runDate)
		/// under keys of the form "domain|OS caption", so each key holds at least one computer. A
		/// computer in CORP with an empty caption but OperatingSystems "Windows 10" goes under
		/// "CORP|Windows 10"; when both are empty it goes under the localized "Other".
		/// </summary>
		private static Dictionary<string, List<Computer>> GetOsDictionary(Domain d, DateTime runDate)
		{
			Dictionary<string, List<Computer>> osDictionary = new Dictionary<string, List<Computer>>();
			foreach (Computer c in d.GetComputersWithinThirtyDaysCount(runDate))
			{
				string key = d.Name + "|" + c.Os.Caption;
				// The key is rebuilt only when Caption is empty; otherwise the first assignment
				// stands.
				if (string.IsNullOrEmpty(c.Os.Caption))
				{
					if (string.IsNullOrEmpty(c.OperatingSystems))
					{
						key = d.Name + "|" + IL8NHelper._getstring(category, "S4", "Other");
					}
					else
					{
						key = d.Name + "|" + c.OperatingSystems;
					}
				}

				// The first computer for a key creates its list and later ones append to it.
				if (!osDictionary.ContainsKey(key))
				{
					osDictionary.Add(key, new List<Computer>());
				}
				osDictionary[key].Add(c);
			}
			return osDictionary;
		}

		/// <summary>
		/// Finds the first domain holding a computer with this MSBA result's IP and reports that
		/// domain and computer name; when no domain matches, both outputs stay empty strings.
		/// </summary>
		private static void GetDomainAndHostnameForMsba(NetworkAssessmentModel data, Msba msba, out string domain, out string hostname)
		{
			domain = string.Empty;
			hostname = string.Empty;
			// Domains are searched in list order and the search stops at the first hit, so an IP
			// found in two domains resolves to the earlier one.
			foreach (Domain d in data.Domains)
			{
				Computer currComputer = d.GetComputerByIp(msba.Ip);
				if (currComputer != null)
				{
					domain = d.Name;
					hostname = currComputer.Name;
					break;
				}
			}
		}
		/// <summary>
		/// Groups every Msba, both standalone ones and those inside each MsbaRange, by
		/// "domain|hostname" resolved from its IP. Results without a matching computer all share
		/// the key "|". AddComputerDetails looks results up with keys of the same shape.
		/// </summary>
		private static Dictionary<string, List<Msba>> GetMsbaDictionary(NetworkAssessmentModel data)
		{
			Dictionary<string, List<Msba>> osDictionary = new Dictionary<string, List<Msba>>();
			foreach (Msba m in data.Msbas)
			{
				string domain = string.Empty;
				string hostname = string.Empty;
				GetDomainAndHostnameForMsba(data, m, out domain, out hostname);

				string key = domain + "|" + hostname;

				if (!osDictionary.ContainsKey(key))
				{
					osDictionary.Add(key, new List<Msba>());
				}
				osDictionary[key].Add(m);
			}
			// Results inside ranges are grouped the same way and join the same lists as standalone
			// results with matching keys.
			foreach (MsbaRange mr in data.MsbaRanges)
			{
				foreach (Msba m in mr.Msbas)
				{
					string domain = string.Empty;
					string hostname = string.Empty;
					GetDomainAndHostnameForMsba(data, m, out domain, out hostname);

					string key = domain + "|" + hostname;

					if (!osDictionary.ContainsKey(key))
					{
						osDictionary.Add(key, new List<Msba>());
					}
					osDictionary[key].Add(m);
				}
			}
			return osDictionary;
		}

        /// <summary>
        /// Draws the top of a page: a site node, one domain node and name label per domain, and
        /// each domain's category and OS nodes from AddOverviewShapes, then repositions them. An
        /// empty selectedOsName gives the large overview layout; any other value gives the compact
        /// header used on detail pages, with the matching node highlighted and a two-line title to
        /// the right.
        /// </summary>
        public static int AddDomainGraph(Diagram doc, NetworkAssessmentModel data, string selectedOsName, int y, int deviceCount, int nonadprinterCount)
        {
            // With domains present this ends as y + serverVertIndent/2 + imageHeight +
            // serverVertIndent + 50, for y 50 that is 50+50+20+100+50 = 270 in overview mode and
            // 50+12+10+25+50 = 147 in compact mode; with no domains it stays y. Callers place
            // their detail grids below it.
            int levelThreeOffset = y;
            int labelY = y;
            int imageWidth = 40;
            int imageHeight = 20;
            int serverVertIndent = 100;
            int offsetIncrease = 0;
            int miniBoxHeight = 8;

            // Shared resource images; resizeImage returns new bitmaps, so the resources themselves
            // are not altered.
            Image siteImage = Properties.Resources.vsd_site;
            Image domainImage = Properties.Resources.vsd_domain;
            Image workstationImage = Properties.Resources.vsd_workstation;

            // Compact mode for detail pages: smaller icons, tighter vertical spacing and shorter
            // link elbows.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new Size(25, 25));
                domainImage = resizeImage(domainImage, new Size(40, 33));
                siteImage = resizeImage(siteImage, new Size(40, 33));
                serverVertIndent = 25;
                imageWidth = 25;
                imageHeight = 10;
                miniBoxHeight = 5;
            }
            else
            {
                siteImage = resizeImage(siteImage, new Size(75, 75));
                domainImage = resizeImage(domainImage, new Size(75, 75));
            }
            // Created at leftMargin and moved horizontally once the width of everything below it
            // is known.
            ShapeNode site1 = doc.Factory.CreateShapeNode(leftMargin, y, imageWidth, imageHeight);
            site1.Text = IL8NHelper._getstring(category, "S5", "Site");
            site1.Image = siteImage;
            site1.ImageAlign = ImageAlign.Center;
            // Same fill and border color as the backdrop, so only the icon and text stand out.
            site1.Brush = new SolidBrush(backgroundColor);
            site1.Pen = new Pen(backgroundColor);
            site1.Shape = Shapes.Rectangle;

            List<ShapeNode> levelTwoNodes = new List<ShapeNode>();
            List<ShapeNode> levelThreeLabelNodes = new List<ShapeNode>();
            int i = 0;
            // osNodes and allDevices are out parameters of AddOverviewShapes and are replaced for
            // each domain, so after the loop they hold only the last domain's network-device and
            // non-A/D printer nodes.
            List<ShapeNode> osNodes = new List<ShapeNode>();
            // allNodes is passed by ref to every AddOverviewShapes call, so OS nodes and column
            // counts carry over from one domain to the next.
            List<ShapeNode> allNodes = new List<ShapeNode>();
            List<ShapeNode> allDevices = new List<ShapeNode>();
            foreach (Domain d in data.Domains)
            {
                // Every domain node starts at leftMargin; the loop after GetOuterBounds spreads
                // them out.
                ShapeNode domainNode = doc.Factory.CreateShapeNode(leftMargin, y + serverVertIndent / 2, imageWidth, imageHeight);
                domainNode.Image = domainImage;
                domainNode.ImageAlign = ImageAlign.Center;
                domainNode.Brush = new SolidBrush(backgroundColor);
                domainNode.Pen = new Pen(backgroundColor);
                domainNode.Shape = Shapes.Rectangle;

                // Name label directly under the domain icon, 5 units tall; it is moved together
                // with the icon later.
                ShapeNode domainLabelNode = doc.Factory.CreateShapeNode(leftMargin, y + serverVertIndent / 2 + imageHeight, imageWidth, 5);
                domainLabelNode.Text = d.Name;
                domainLabelNode.Brush = new SolidBrush(backgroundColor);
                domainLabelNode.Pen = new Pen(backgroundColor);
                domainLabelNode.Shape = Shapes.Rectangle;

                levelTwoNodes.Add(domainNode);
                levelThreeLabelNodes.Add(domainLabelNode);
                Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(d, data.RunDate);

                // The domain's name label, not its icon node, is passed as the link source, so the
                // three domain links start from the label. i is advanced once per OS key across
                // all domains.
                offsetIncrease += AddOverviewShapes(doc, osDictionary, labelY + serverVertIndent / 2 + imageHeight + 20, ref i, domainLabelNode, selectedOsName, d.Printers.Count, deviceCount, nonadprinterCount, out osNodes, ref allNodes, out allDevices);
                levelThreeOffset = y + serverVertIndent / 2 + imageHeight + serverVertIndent + 50;
            }

            // Bounds of the category and OS nodes only; the site node is added afterwards.
            RectangleF bounds = GetOuterBounds(allNodes);

            // Move the main site node to align with submachines
            int fourthLevelOffset = levelThreeOffset + 30;
            if (string.IsNullOrEmpty(selectedOsName))
            {
                fourthLevelOffset += 70;
            }
            // Centers the site node over the content by offsetting leftMargin by half the content
            // width; content 300 wide puts it at x = 160.
            RectangleF topSiteNodeBounds = site1.GetBounds();
            topSiteNodeBounds.X = leftMargin + bounds.Width / 2;
            site1.Bounds = topSiteNodeBounds;
            allNodes.Add(site1);

            // Recomputed with the site node included; this larger box positions the domain nodes,
            // the backdrop and the side stack.
            bounds = GetOuterBounds(allNodes);

            for (int n = 0; n < levelTwoNodes.Count; ++n)
            {
                ShapeNode levelTwoNode = levelTwoNodes[n];
                ShapeNode levelThreeLabelNode = levelThreeLabelNodes[n];

                RectangleF rect = levelTwoNode.GetBounds();
                RectangleF rectNameLabel = levelThreeLabelNode.GetBounds();

                // Domains are spaced evenly across the content width: node n sits at leftMargin +
                // width/(count+1)*(n+1), so two domains over a width of 300 land at 110 and 210.
                float newLeft = leftMargin + ((bounds.Width / (levelTwoNodes.Count + 1)) * (n+1));
                rect.X = newLeft;
                rectNameLabel.X = newLeft;
                levelTwoNode.Bounds = rect;
                levelThreeLabelNode.Bounds = rectNameLabel;

                // Straight site-to-domain link; its endpoints are set in the IncomingLinks loop
                // below.
                DiagramLink link = doc.Factory.CreateDiagramLink(site1, levelTwoNode);
                link.SegmentCount = 1;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }

                // Re-routes the label's outgoing links, which AddOverviewShapes created with four
                // control points, now that the label has moved: down miniBoxHeight from the
                // label's center, across to the previous x of the third point, then down to the
                // target's top.
                foreach (DiagramLink outLink in levelThreeLabelNode.OutgoingLinks)
                {
                    float lastX = outLink.ControlPoints[2].X;
                    outLink.ControlPoints[0] = new PointF(levelThreeLabelNode.Bounds.X + imageWidth / 2, outLink.ControlPoints[0].Y);
                    outLink.ControlPoints[1] = new PointF(outLink.ControlPoints[0].X, outLink.ControlPoints[0].Y + miniBoxHeight);
                    outLink.ControlPoints[2] = new PointF(lastX, outLink.ControlPoints[0].Y + miniBoxHeight);
                    outLink.ControlPoints[3] = new PointF(lastX, outLink.Destination.Bounds.Y);
                }
                // Pins the site-to-domain link from the bottom center of the site node to the top
                // center of the domain node.
                foreach (DiagramLink inLink in levelTwoNode.IncomingLinks)
                {
                    inLink.ControlPoints[0] = new PointF(site1.Bounds.X + imageWidth / 2, site1.Bounds.Y + imageHeight);
                    inLink.ControlPoints[1] = new PointF(levelTwoNode.Bounds.X + imageWidth / 2, levelTwoNode.Bounds.Y);
                }
            }
            // Backdrop 10 units larger than the content on every side; ZBottom sends it behind all
            // other items.
            ShapeNode sn = doc.Factory.CreateShapeNode(new RectangleF(bounds.X - 10, bounds.Y - 10, bounds.Width + 20, bounds.Height + 20));
            sn.Brush = new SolidBrush(backgroundColor);
            sn.ZBottom();

            float topHeight = 0;
            // Stacks the last domain's network-device nodes and then its non-A/D printer nodes
            // down the right edge of the content, starting at labelY, each node placed directly
            // under the previous one.
            foreach (ShapeNode node in osNodes)
            {
                node.Bounds = new RectangleF(bounds.X + bounds.Width - node.Bounds.Width - 5, labelY + topHeight, node.Bounds.Width, node.Bounds.Height);
                topHeight += node.Bounds.Height;
            }
            foreach (ShapeNode node in allDevices)
            {
                node.Bounds = new RectangleF(bounds.X + bounds.Width - node.Bounds.Width - 5, labelY + topHeight, node.Bounds.Width, node.Bounds.Height);
                topHeight += node.Bounds.Height;
            }

            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                // The text before '|' goes into the upper title label and the text after it into
                // the lower one. selectedOsName must contain '|'; without it osSplit[1] would
                // throw IndexOutOfRangeException.
                string[] osSplit = selectedOsName.Split('|');
                selectedOs = osSplit[0];
                selectedDomain = osSplit[1];
            }

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                // If there is no domain, do not move the OS labels
                float moveLeftBy = 0;
                // osLabelHeight is used as the width of both title rectangles: 200 placed beside
                // the domain graph, or 100 at x 0 when there are no domains.
                int osLabelHeight = 100;
                if (data.Domains.Count > 0)
                {
                    moveLeftBy = bounds.X + bounds.Width + 20;
                    osLabelHeight = 200;
                }
                // White, shadowless title shapes at y and y + 10 in 30-point Arial.
                ShapeNode nodeLabel = doc.Factory.CreateShapeNode(new RectangleF(moveLeftBy, y, osLabelHeight, 10));
                nodeLabel.Text = selectedOs;
                nodeLabel.Brush = new SolidBrush(Color.White);
                nodeLabel.Pen = new Pen(Color.White);
                nodeLabel.Font = new Font("arial", 30);
                nodeLabel.ShadowBrush = new SolidBrush(Color.White);
                nodeLabel.ShadowOffsetX = 0;
                nodeLabel.ShadowOffsetY = 0;

                ShapeNode nodeName = doc.Factory.CreateShapeNode(new RectangleF(moveLeftBy, y + 10, osLabelHeight, 30));
                nodeName.Text = selectedDomain;
                nodeName.Brush = new SolidBrush(Color.White);
                nodeName.Pen = new Pen(Color.White);
                nodeName.Font = new Font("arial", 30);
                nodeName.ShadowBrush = new SolidBrush(Color.White);
                nodeName.ShadowOffsetX = 0;
                nodeName.ShadowOffsetY = 0;
            }

            return levelThreeOffset;
        }

        /// <summary>
        /// Linear search for the first node whose Tag equals tagName by ordinal string comparison;
        /// untagged nodes are skipped, a non-string Tag would throw on the cast, and null means no
        /// match.
        /// </summary>
        public static ShapeNode GetNodeFromListByTag(List<ShapeNode> nodeList, string tagName)
        {
            ShapeNode found = null;
            foreach (ShapeNode sn in nodeList)
            {
                if (sn.Tag != null)
                {
                    string nodeName = (string)sn.Tag;
                    if (nodeName == tagName)
                    {
                        found = sn;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Counts distinct tags containing "SERVER" in any letter case; tags differing only in case
        /// count once. In AddOverviewShapes only OS nodes carry tags, so this is the number of
        /// server OS columns already placed.
        /// </summary>
        public static int GetServerCount(List<ShapeNode> nodeList)
        {
            int count = 0;
            List<string> tags = new List<string>();
            foreach (ShapeNode sn in nodeList)
            {
                if (sn.Tag != null)
                {
                    string nodeName = (string)sn.Tag;
                    if (nodeName.ToUpper().IndexOf("SERVER") >= 0)
                    {
                        if (!tags.Contains(nodeName.ToUpper()))
                        {
                            tags.Add(nodeName.ToUpper());
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counterpart of GetServerCount: distinct tags without "SERVER", giving the number of
        /// workstation OS columns already placed.
        /// </summary>
        public static int GetWorkstationCount(List<ShapeNode> nodeList)
        {
            int count = 0;
            List<string> tags = new List<string>();
            foreach (ShapeNode sn in nodeList)
            {
                if (sn.Tag != null)
                {
                    string nodeName = (string)sn.Tag;
                    if (nodeName.ToUpper().IndexOf("SERVER") < 0)
                    {
                        if (!tags.Contains(nodeName.ToUpper()))
                        {
                            tags.Add(nodeName.ToUpper());
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        // Loops through OsDictionary and create the nodes along with links
        public static int AddOverviewShapes(Diagram doc, Dictionary<string, List<Computer>> osDictionary, int y, ref int x, ShapeNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<ShapeNode> netdevNodes, ref List<ShapeNode> allNodes, out List<ShapeNode> nonadprinterNodes)
        {
            // These lists collect the nodes AddDomainGraph restacks along the right edge; in
            // overview mode each also receives its label and count nodes.
            netdevNodes = new List<ShapeNode>();
            nonadprinterNodes = new List<ShapeNode>();
            // Full-size resource icons for overview mode; compact mode replaces them with 25x25
            // copies.
            Image workstationImage = Properties.Resources.vsd_workstation;
            Image serverImage = Properties.Resources.vsd_server;
            Image netdevImage = Properties.Resources.vsd_netdev;
            Image printerImage = Properties.Resources.vsd_printer;

            // Reference x for the trunk of the domain links; it starts at 0 and grows as new OS
            // columns are placed further right.
            int maxSoFar = 0;
            int imageWidth = 40;
            int imageHeight = 30;
            int interServerHorzSpace = 50;
            int serverRowHeight = 130;
            int workstationRowHeight = 70;
            int miniBoxHeight = 8;
            int yOffset = 0;
            // Workstation OS columns start 100 to the right of the server columns in overview mode
            // and 25 in compact mode.
            int newLeftMargin = leftMargin + 100;
            int nodeHeight = 40;

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImage = resizeImage(workstationImage, new Size(25, 25));
                serverImage = resizeImage(serverImage, new Size(25, 25));
                netdevImage = resizeImage(netdevImage, new Size(25, 25));
                printerImage = resizeImage(printerImage, new Size(25, 25));
                imageWidth = 15;
                imageHeight = 11;
                interServerHorzSpace = 15;
                serverRowHeight = 30;
                workstationRowHeight = 10;
                miniBoxHeight = 5;
                nodeHeight = 5;
                yOffset = -8;
                newLeftMargin = leftMargin + 25;
            }

            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] osSplit = selectedOsName.Split('|');
                selectedDomain = osSplit[0];
                selectedOs = osSplit[1];
            }

            // Server category box, placed nodeHeight below y; the other category boxes sit at y +
            // yOffset, one interServerHorzSpace apart.
            ShapeNode nShape = doc.Factory.CreateShapeNode(leftMargin, y + nodeHeight, imageWidth, imageHeight);
            nShape.Image = serverImage;
            nShape.Brush = new SolidBrush(backgroundColor);
            nShape.Pen = new Pen(backgroundColor);
            nShape.Shape = Shapes.Rectangle;
            nShape.ImageAlign = ImageAlign.Center;
            allNodes.Add(nShape);

            ShapeNode nShapeLabel = null;
            ShapeNode nCountLabel = null;

            // Workstation category box; in overview mode its links to workstation OS nodes start
            // from the count label under it instead.
            ShapeNode nShape2 = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace, y + yOffset, imageWidth, imageHeight);
            nShape2.Image = workstationImage;
            nShape2.Brush = new SolidBrush(backgroundColor);
            nShape2.Pen = new Pen(backgroundColor);
            nShape2.Shape = Shapes.Rectangle;
            nShape2.ImageAlign = ImageAlign.Center;
            allNodes.Add(nShape2);

            ShapeNode nShapeLabelN = null;
            ShapeNode nCountLabelN = null;

            ShapeNode nShapePrinter = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 2, y + yOffset, imageWidth, imageHeight);
            nShapePrinter.Image = printerImage;
            // Category boxes turn yellow when selectedOsName begins with the literal category name
            // and '|'; the printer page's key "Printers| " matches here.
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|"))
            {
                nShapePrinter.Brush = new SolidBrush(Color.Yellow);
            }
            else
            {
                nShapePrinter.Brush = new SolidBrush(backgroundColor);
            }
            nShapePrinter.Pen = new Pen(backgroundColor);
            nShapePrinter.Shape = Shapes.Rectangle;
            nShapePrinter.ImageAlign = ImageAlign.Center;
            allNodes.Add(nShapePrinter);

            ShapeNode nShapeNetdev = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + yOffset, imageWidth, imageHeight);
            nShapeNetdev.Image = netdevImage;
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|"))
            {
                nShapeNetdev.Brush = new SolidBrush(Color.Yellow);
            }
            else
            {
                nShapeNetdev.Brush = new SolidBrush(backgroundColor);
            }
            nShapeNetdev.Pen = new Pen(backgroundColor);
            nShapeNetdev.Shape = Shapes.Rectangle;
            nShapeNetdev.ImageAlign = ImageAlign.Center;
            allNodes.Add(nShapeNetdev);
            netdevNodes.Add(nShapeNetdev);

            // Shares the network-device box's position; AddDomainGraph later moves both stacks of
            // the last domain processed to the right edge.
            ShapeNode nonadprinterNode = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + yOffset, imageWidth, imageHeight);
            nonadprinterNode.Image = printerImage;
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|"))
            {
                nonadprinterNode.Brush = new SolidBrush(Color.Yellow);
            }
            else
            {
                nonadprinterNode.Brush = new SolidBrush(backgroundColor);
            }
            nonadprinterNode.Pen = new Pen(backgroundColor);
            nonadprinterNode.Shape = Shapes.Rectangle;
            nonadprinterNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(nonadprinterNode);
            nonadprinterNodes.Add(nonadprinterNode);

            // Labels and counts exist only in overview mode; the server and workstation counts are
            // filled in after the OS loop totals them, while the printer, device and non-A/D
            // counts come straight from the parameters.
            if (string.IsNullOrEmpty(selectedOsName))
            {
                nShapeLabel = doc.Factory.CreateShapeNode(leftMargin, y + 40 + imageHeight, imageWidth, 5);
                nShapeLabel.Text = IL8NHelper._getstring(category, "S6", "Servers");
                nShapeLabel.Brush = new SolidBrush(backgroundColor);
                nShapeLabel.Pen = new Pen(backgroundColor);

                nCountLabel = doc.Factory.CreateShapeNode(leftMargin, y + 40 + imageHeight + 5, imageWidth, 5);
                nCountLabel.Brush = new SolidBrush(backgroundColor);
                nCountLabel.Pen = new Pen(backgroundColor);

                nShapeLabelN = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace, y + 10 + imageHeight, imageWidth, 5);
                nShapeLabelN.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                nShapeLabelN.Brush = new SolidBrush(backgroundColor);
                nShapeLabelN.Pen = new Pen(backgroundColor);

                nCountLabelN = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace, y + 10 + imageHeight + 5, imageWidth, 5);
                nCountLabelN.Brush = new SolidBrush(backgroundColor);
                nCountLabelN.Pen = new Pen(backgroundColor);

                ShapeNode nShapeLabelP = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 2, y + 10 + imageHeight, imageWidth, 5);
                nShapeLabelP.Text = IL8NHelper._getstring(category, "S8", "Printers");
                nShapeLabelP.Brush = new SolidBrush(backgroundColor);
                nShapeLabelP.Pen = new Pen(backgroundColor);

                ShapeNode nCountLabelP = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 2, y + 10 + imageHeight + 5, imageWidth, 5);
                nCountLabelP.Brush = new SolidBrush(backgroundColor);
                nCountLabelP.Pen = new Pen(backgroundColor);
                // printerCount is this domain's printer count, whereas deviceCount and
                // nonadprinterCount are totals across the whole model.
                nCountLabelP.Text = printerCount.ToString() ?? "";

                ShapeNode nShapeLabelND = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + 10 + imageHeight, imageWidth, 5);
                nShapeLabelND.Text = IL8NHelper._getstring(category, "S9", "Devices");
                nShapeLabelND.Brush = new SolidBrush(backgroundColor);
                nShapeLabelND.Pen = new Pen(backgroundColor);

                ShapeNode nCountLabelND = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + 10 + imageHeight + 5, imageWidth, 5);
                nCountLabelND.Brush = new SolidBrush(backgroundColor);
                nCountLabelND.Pen = new Pen(backgroundColor);
                nCountLabelND.Text = deviceCount.ToString() ?? "";

                netdevNodes.Add(nShapeLabelND);
                netdevNodes.Add(nCountLabelND);

                ShapeNode nonadprinterLabel = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + 10 + imageHeight, imageWidth, 5);
                nonadprinterLabel.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers");
                nonadprinterLabel.Brush = new SolidBrush(backgroundColor);
                nonadprinterLabel.Pen = new Pen(backgroundColor);

                ShapeNode nonadprinterCountNode = doc.Factory.CreateShapeNode(leftMargin + interServerHorzSpace * 3, y + 10 + imageHeight + 5, imageWidth, 5);
                nonadprinterCountNode.Brush = new SolidBrush(backgroundColor);
                nonadprinterCountNode.Pen = new Pen(backgroundColor);
                nonadprinterCountNode.Text = nonadprinterCount.ToString() ?? "";

                nonadprinterNodes.Add(nonadprinterLabel);
                nonadprinterNodes.Add(nonadprinterCountNode);
            }

            // Links are drawn after the key loop, so every OS node already has its final place
            // when it is linked.
            List<ShapeNode> serverNodes = new List<ShapeNode>();
            List<ShapeNode> nonServerNodes = new List<ShapeNode>();

            int serverLeftOffset = 0;
            int nonServerLeftOffset = 0;

            // Each OS key becomes a node in the server row or the workstation row. Its column is
            // the number of distinct OS nodes of that kind already in allNodes, including earlier
            // domains: in overview mode the third server OS goes to x = 10 + 2*50 = 110 at y +
            // 130, and the first workstation OS to x = 110 at y + 70.
            foreach (string osName in osDictionary.Keys)
            {
                int serverCount = GetServerCount(allNodes);
                int workstationCount = GetWorkstationCount(allNodes);

                // Keys are "domain|os"; the part after the first '|' names the node and decides
                // server versus workstation by a case-insensitive "SERVER" test.
                string os = osName.Split('|')[1];
                bool isServer = os.ToUpper().Contains("SERVER");
                int inY = y;
                int newX = x * interServerHorzSpace;
                if (isServer)
                {
                    inY = y + serverRowHeight;
                    newX = leftMargin + serverCount * interServerHorzSpace;
                    // Running total of computers across server keys, shown later in the server
                    // count label.
                    serverLeftOffset += osDictionary[osName].Count;
                }
                else
                {
                    inY = y + workstationRowHeight;
                    newX = newLeftMargin + workstationCount * interServerHorzSpace;
                    nonServerLeftOffset += osDictionary[osName].Count;
                }

                // maxSoFar becomes newX + imageWidth - 80 whenever newX exceeds it; newX 110 with
                // imageWidth 40 gives 70.
                if (newX > maxSoFar)
                {
                    maxSoFar = newX + imageWidth - 80;
                }

                bool needNewColor = true;

                // An OS node created earlier, possibly by another domain, is found by its Tag and
                // reused, so one node can receive links from several domains; a reused node keeps
                // its current color unless it is the selected one.
                ShapeNode nShapeIn = GetNodeFromListByTag(allNodes, os);
                if (nShapeIn == null)
                {
                    // New OS node, tagged with the OS name so later keys and domains find it and
                    // the server and workstation counts include it.
                    nShapeIn = doc.Factory.CreateShapeNode(newX, inY, imageWidth, imageHeight);
                    nShapeIn.Image = workstationImage;
                    nShapeIn.ImageAlign = ImageAlign.Center;
                    nShapeIn.Brush = new SolidBrush(backgroundColor);
                    nShapeIn.Pen = new Pen(backgroundColor);
                    nShapeIn.Shape = Shapes.Rectangle;
                    nShapeIn.Tag = os;
                    allNodes.Add(nShapeIn);
                }
                else
                {
                    needNewColor = false;
                }

                // Overview mode adds a bold label with the OS name and this domain's computer
                // count; for a reused node the label goes at the newly computed x, not under the
                // existing node.
                if (string.IsNullOrEmpty(selectedOsName))
                {
                    ShapeNode nShapeLabelIn = doc.Factory.CreateShapeNode(newX, inY + imageHeight, imageWidth, 20);
                    nShapeLabelIn.Text = os + Environment.NewLine + osDictionary[osName].Count.ToString();
                    nShapeLabelIn.Brush = new SolidBrush(backgroundColor);
                    nShapeLabelIn.Pen = new Pen(backgroundColor);
                    nShapeLabelIn.Shape = Shapes.Rectangle;
                    nShapeLabelIn.Font = new Font(doc.Font, FontStyle.Bold);
                    allNodes.Add(nShapeLabelIn);
                }

                // Only an exact match on the full "domain|os" key is highlighted.
                if (osName == selectedOsName)
                {
                    nShapeIn.Brush = new SolidBrush(Color.Yellow);
                    nShapeIn.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    if (needNewColor)
                    {
                        nShapeIn.Brush = new SolidBrush(backgroundColor);
                        nShapeIn.Pen = new Pen(backgroundColor);
                    }
                }

                if (isServer)
                {
                    serverNodes.Add(nShapeIn);
                }
                else
                {
                    nonServerNodes.Add(nShapeIn);
                }
                x = x + 1;
            }

            // Links each server OS node from the server count label (overview) or the server box
            // (compact) as a three-segment polyline: down from the source's bottom, across at
            // miniBoxHeight above the server row, then down to the node's top.
            foreach (ShapeNode nShapeIn in serverNodes)
            {
                ShapeNode nodeToLink = nShape;
                if (nCountLabel != null)
                {
                    nodeToLink = nCountLabel;
                }
                DiagramLink link = doc.Factory.CreateDiagramLink(nodeToLink, nShapeIn);
                link.Style = LinkStyle.Polyline;
                link.SegmentCount = 3;
                // The drop uses leftMargin + imageWidth/2 instead of the source's own x; the
                // server box and its count label both sit at leftMargin, so these line up.
                link.ControlPoints[0] = new PointF(leftMargin + imageWidth / 2, nodeToLink.Bounds.Y + nodeToLink.Bounds.Height);
                link.ControlPoints[1] = new PointF(leftMargin + imageWidth / 2, (float)(y + serverRowHeight - miniBoxHeight));
                link.ControlPoints[2] = new PointF(nShapeIn.Bounds.X + imageWidth / 2, y + serverRowHeight - miniBoxHeight);
                link.ControlPoints[3] = new PointF(nShapeIn.Bounds.X + imageWidth / 2, y + serverRowHeight);
                link.HeadShapeSize = 2;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }

            if (nCountLabel != null)
            {
                // Set after the loop because serverLeftOffset is complete only once every key has
                // been seen.
                nCountLabel.Text = serverLeftOffset.ToString() ?? "";
            }

            // Same routing for workstation OS nodes, except the drop starts at the source node's
            // own center x.
            foreach (ShapeNode nShapeIn in nonServerNodes)
            {
                ShapeNode nodeToLink = nShape2;
                if (nCountLabelN != null)
                {
                    nodeToLink = nCountLabelN;
                }
                DiagramLink link = doc.Factory.CreateDiagramLink(nodeToLink, nShapeIn);
                link.Style = LinkStyle.Polyline;
                link.SegmentCount = 3;

                link.ControlPoints[0] = new PointF(nodeToLink.Bounds.X + imageWidth / 2, nodeToLink.Bounds.Y + nodeToLink.Bounds.Height);
                link.ControlPoints[1] = new PointF(nodeToLink.Bounds.X + imageWidth / 2, (float)(y + workstationRowHeight - miniBoxHeight));
                link.ControlPoints[2] = new PointF(nShapeIn.Bounds.X + imageWidth / 2, (float)(y + workstationRowHeight - miniBoxHeight));
                link.ControlPoints[3] = new PointF(nShapeIn.Bounds.X + imageWidth / 2, (float)(y + workstationRowHeight));

                link.HeadShapeSize = 2;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }
            if (nCountLabelN != null)
            {
                nCountLabelN.Text = nonServerLeftOffset.ToString() ?? "";
            }

            // Link the domain to the category boxes
            DiagramLink domainToIp = doc.Factory.CreateDiagramLink(domainNode, nShape);
            // Initial routing from the domain label through a trunk at maxSoFar/2; AddDomainGraph
            // rewrites these points after moving the label.
            domainToIp.Style = LinkStyle.Polyline;
            domainToIp.SegmentCount = 3;
            domainToIp.ControlPoints[0] = new PointF(maxSoFar / 2, domainNode.Bounds.Y + imageHeight);
            domainToIp.ControlPoints[1] = new PointF(maxSoFar / 2, (float)y);
            // imageWidth / 2 is integer division before the conversion, so 15 gives 7 and 40 gives
            // 20.
            float rounded = (float)Math.Round(Convert.ToSingle(imageWidth / 2));
            domainToIp.ControlPoints[2] = new PointF(nShape.Bounds.X + rounded, (float)y);
            domainToIp.ControlPoints[3] = new PointF(nShape.Bounds.X + rounded, nShape.Bounds.Y);
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                domainToIp.HeadShape = ArrowHeads.None;
            }
            
            // Its last point ends at y + 10 here; AddDomainGraph later replaces it with the top of
            // the workstation box.
            DiagramLink domainToIp2 = doc.Factory.CreateDiagramLink(domainNode, nShape2);
            domainToIp2.Style = LinkStyle.Polyline;
            domainToIp2.SegmentCount = 3;
            domainToIp2.ControlPoints[0] = new PointF(maxSoFar / 2, domainNode.Bounds.Y + imageHeight);
            domainToIp2.ControlPoints[1] = new PointF(maxSoFar / 2, (float)y);
            domainToIp2.ControlPoints[2] = new PointF(nShape2.Bounds.X + rounded, (float)y);
            domainToIp2.ControlPoints[3] = new PointF(domainToIp2.ControlPoints[2].X, (float)(y + 10));
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                domainToIp2.HeadShape = ArrowHeads.None;
            }

            // No link from the domain is drawn to the network-device or non-A/D printer boxes.
            DiagramLink printerProtoTypeLink = doc.Factory.CreateDiagramLink(domainNode, nShapePrinter);
            printerProtoTypeLink.Style = LinkStyle.Polyline;
            printerProtoTypeLink.SegmentCount = 3;
            printerProtoTypeLink.ControlPoints[0] = new PointF(maxSoFar / 2, domainNode.Bounds.Y + imageHeight);
            printerProtoTypeLink.ControlPoints[1] = new PointF(maxSoFar / 2, (float)y);
            printerProtoTypeLink.ControlPoints[2] = new PointF(nShapePrinter.Bounds.X + rounded, (float)y);
            printerProtoTypeLink.ControlPoints[3] = new PointF(printerProtoTypeLink.ControlPoints[2].X, (float)y);
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                printerProtoTypeLink.HeadShape = ArrowHeads.None;
            }

            // AddDomainGraph adds this value to offsetIncrease.
            return maxSoFar;

        }

        /// <summary>
        /// Lays out one tile per computer in rows of seven, starting 60 below y: an icon box
        /// colored by its MSBA results, a bold name label, and a text box with IPs, run date, risk
        /// counts and missing updates. os must be a "domain|os" key. Returns 80 below the top of
        /// the last row, or y unchanged when the list is empty.
        /// </summary>
        public static int AddComputerDetails(Diagram doc, NetworkAssessmentModel data, string os, List<Computer> computers, int y)
        {
            // Rebuilt on every call, that is once per computer detail page.
            Dictionary<string, List<Msba>> dict = GetMsbaDictionary(data);
            int origY = y;
            Image img = Resources.vsd_workstation;
            y = y + 60;
            int perRow = 7;
            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;
            if (!string.IsNullOrEmpty(os))
            {
                string[] osSplit = os.Split('|');
                selectedOs = osSplit[0];
                selectedDomain = osSplit[1];
            }
            for (int i = 0; i < computers.Count; ++i)
            {
                Computer c = computers[i];
                // Tile i goes to row i/7 and column i%7, rows 120 apart and columns 100 apart; i =
                // 9 sits one row down at x = 10 + 2*100 = 210.
                if (i > 0 && i % perRow == 0)
                {
                    y = y + 120;
                }

                bool isSevere = false;
                bool isPotential = false;
                bool isStrong = false;
                int severeScoreCount = 0;
                int potentialScoreCount = 0;
                // selectedOs holds the part before '|', which is the domain, so this key matches
                // GetMsbaDictionary's "domain|hostname" keys.
                string identifier = selectedOs + "|" + c.Name;
                int missingUpdates = 0;
                if (dict.ContainsKey(identifier))
                {
                    List<Msba> msbas = dict[identifier];
                    // Each MSBA result is classified once: exactly "Strong Security" sets the
                    // strong flag, otherwise text containing POTENTIAL counts as potential before
                    // SEVERE is checked, so text containing both counts only as potential.
                    foreach (Msba m in msbas)
                    {
                        if (m.Assessment == ("Strong Security"))
                        {
                            isStrong = true;
                        }
                        else if (m.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            potentialScoreCount++;
                            isPotential = true;
                        }
                        else if (m.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            isSevere = true;
                            severeScoreCount++;
                        }
                        // Sums every space-separated token of each issue Result that parses as an
                        // integer; other tokens throw and are skipped, so "3 of 5" adds 8.
                        foreach (MbsaIssue mi in m.IssueList)
                        {
                            if (!string.IsNullOrEmpty(mi.Result))
                            {
                                string[] results = mi.Result.Split(' ');
                                foreach (string currentResult in results)
                                {
                                    try
                                    { 
                                        int missingCount = Convert.ToInt32(currentResult);
                                        missingUpdates += missingCount;
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                        }
                    }
                }

                int x = leftMargin + (i % perRow) * 100;
                // Icon box 80x30; the name label follows at +30 (20 tall) and the detail box at
                // +50 (50 tall), leaving 20 of the 120 row step free.
                ShapeNode nShape = doc.Factory.CreateShapeNode(x, y, 80, 30);
                nShape.Image = img;
                nShape.ImageAlign = ImageAlign.TopCenter;
                // Color precedence: green if any result is strong, even alongside severe ones,
                // then red, then yellow, and white when no result matched.
                if (isStrong)
                {
                    nShape.Brush = new SolidBrush(Color.Green);
                    nShape.Pen = new Pen(Color.Green);
                }
                else if (isSevere)
                {
                    nShape.Brush = new SolidBrush(Color.Red);
                    nShape.Pen = new Pen(Color.Red);
                }
                else if (isPotential)
                {
                    nShape.Brush = new SolidBrush(Color.Yellow);
                    nShape.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    nShape.Brush = new SolidBrush(Color.White);
                    nShape.Pen = new Pen(Color.White);
                }
                nShape.Shape = Shapes.Rectangle;

                ShapeNode nShapeLabel = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode nShapeAssessment = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder ips = new StringBuilder();
                foreach (Nic n in c.Nics)
                {
                    if (!string.IsNullOrEmpty(n.IpAddresses) && n.IpAddresses != "0.0.0.0")
                    {
                        ips.Append(n.IpAddresses + Environment.NewLine);
                    }
                }

                if (ips.Length > 0)
                {
                    ips.Length -= 1;
                }
                else
                {
                    if (c.IpAddresses != "0.0.0.0")
                    {
                        ips = new StringBuilder(c.IpAddresses);
                    }
                }

                nShapeLabel.Text = c.Name;
                // Font is set twice; the second assignment derives a bold version of 28-point
                // Arial.
                nShapeLabel.Font = new Font("arial", 28);
                nShapeLabel.Font = new System.Drawing.Font(nShapeLabel.Font, System.Drawing.FontStyle.Bold);
                nShapeLabel.Brush = new SolidBrush(Color.White);
                nShapeLabel.Pen = new Pen(Color.White);
                nShapeLabel.Shape = Shapes.Rectangle;

                // The run date uses the short date pattern of the thread culture that
                // GenerateAssessmentDiagrams set.
                nShapeAssessment.Text = ips + Environment.NewLine + data.RunDate.ToString("d") + Environment.NewLine + IL8NHelper._getstring(category, "S11", "Severe Risks") + ": " + severeScoreCount + Environment.NewLine + IL8NHelper._getstring(category, "S12", "Potential Risks") + ": " + potentialScoreCount + Environment.NewLine + IL8NHelper._getstring(category, "S13", "Missing Updates") + ": " + missingUpdates;
                nShapeAssessment.Font = new Font("arial", 20);
                nShapeAssessment.Brush = new SolidBrush(Color.White);
                nShapeAssessment.Pen = new Pen(Color.White);
                nShapeAssessment.Shape = Shapes.Rectangle;

                origY = y + 80;
            }
            return origY;

        }

        /// <summary>
        /// Printer tiles in the same seven-per-row grid as AddComputerDetails, all white, showing
        /// the printer name and its Server value. Returns 80 below the top of the last row, or y
        /// when printers is empty.
        /// </summary>
        public static int AddPrinterDetails(Diagram doc, NetworkAssessmentModel data, List<Printer> printers, int y)
        {
            int origY = y;
            Image img = Resources.vsd_printer;
            y = y + 60;
            int perRow = 7;
            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;

            for (int i = 0; i < printers.Count; ++i)
            {
                Printer c = printers[i];
                if (i > 0 && i % perRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + (i % perRow) * 100;
                ShapeNode nShape = doc.Factory.CreateShapeNode(x, y, 80, 30);
                nShape.Image = img;
                nShape.ImageAlign = ImageAlign.TopCenter;
                nShape.Brush = new SolidBrush(Color.White);
                nShape.Pen = new Pen(Color.White);
                nShape.Shape = Shapes.Rectangle;

                ShapeNode nShapeLabel = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode nShapeAssessment = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder ips = new StringBuilder();

                nShapeLabel.Text = c.Name;
                nShapeLabel.Font = new Font("arial", 28);
                nShapeLabel.Font = new System.Drawing.Font(nShapeLabel.Font, System.Drawing.FontStyle.Bold);
                nShapeLabel.Brush = new SolidBrush(Color.White);
                nShapeLabel.Pen = new Pen(Color.White);
                nShapeLabel.Shape = Shapes.Rectangle;

                nShapeAssessment.Text = c.Server;
                nShapeAssessment.Font = new Font("arial", 20);
                nShapeAssessment.Brush = new SolidBrush(Color.White);
                nShapeAssessment.Pen = new Pen(Color.White);
                nShapeAssessment.Shape = Shapes.Rectangle;

                origY = y + 80;
            }
            return origY;
        }

        /// <summary>
        /// Same grid for printers found outside the domains; the bold label shows the printer's Ip
        /// and the box below shows Server and Comment on two lines.
        /// </summary>
        public static int AddNonadprinterDetails(Diagram doc, NetworkAssessmentModel data, List<Printer> printers, int y)
        {
            int origY = y;
            Image img = Resources.vsd_printer;
            y = y + 60;
            int perRow = 7;
            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;

            for (int i = 0; i < printers.Count; ++i)
            {
                Printer c = printers[i];
                if (i > 0 && i % perRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + (i % perRow) * 100;
                ShapeNode nShape = doc.Factory.CreateShapeNode(x, y, 80, 30);
                nShape.Image = img;
                nShape.ImageAlign = ImageAlign.TopCenter;
                nShape.Brush = new SolidBrush(Color.White);
                nShape.Pen = new Pen(Color.White);
                nShape.Shape = Shapes.Rectangle;

                ShapeNode nShapeLabel = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);
                ShapeNode nShapeAssessment = doc.Factory.CreateShapeNode(x, y + 50, 80, 50);

                StringBuilder ips = new StringBuilder();

                nShapeLabel.Text = c.Ip;
                nShapeLabel.Font = new Font("arial", 28);
                nShapeLabel.Font = new System.Drawing.Font(nShapeLabel.Font, System.Drawing.FontStyle.Bold);
                nShapeLabel.Brush = new SolidBrush(Color.White);
                nShapeLabel.Pen = new Pen(Color.White);
                nShapeLabel.Shape = Shapes.Rectangle;

                nShapeAssessment.Text = c.Server+Environment.NewLine+c.Comment;
                nShapeAssessment.Font = new Font("arial", 20);
                nShapeAssessment.Brush = new SolidBrush(Color.White);
                nShapeAssessment.Pen = new Pen(Color.White);
                nShapeAssessment.Shape = Shapes.Rectangle;

                origY = y + 80;
            }
            return origY;
        }

        /// <summary>
        /// Same grid for scan records, showing only each record's Ip; records whose NonAd is
        /// "FALSE" in any case are skipped. GenerateAssessmentDiagrams replaces empty NonAd values
        /// with "TRUE" before calling this, and a null NonAd here would make ToUpper throw.
        /// </summary>
        public static int AddDeviceDetails(Diagram doc, NetworkAssessmentModel data, int y)
        {
            int origY = y;
            Image img = Resources.vsd_netdev;
            y = y + 60;
            int perRow = 7;
            string selectedDomain = string.Empty;
            string selectedOs = string.Empty;
            List<ScanRecord> ads = new List<ScanRecord>();
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (sr.NonAd.ToUpper() == "FALSE")
                {
                    continue;
                }
                ads.Add(sr);
            }
            for (int i = 0; i < ads.Count; ++i)
            {
                ScanRecord c = ads[i];
                if (i > 0 && i % perRow == 0)
                {
                    y = y + 120;
                }

                int x = leftMargin + (i % perRow) * 100;
                ShapeNode nShape = doc.Factory.CreateShapeNode(x, y, 80, 30);
                nShape.Image = img;
                nShape.ImageAlign = ImageAlign.TopCenter;
                nShape.Brush = new SolidBrush(Color.White);
                nShape.Pen = new Pen(Color.White);
                nShape.Shape = Shapes.Rectangle;

                ShapeNode nShapeLabel = doc.Factory.CreateShapeNode(x, y + 30, 80, 20);

                nShapeLabel.Text = c.Ip;
                nShapeLabel.Font = new Font("arial", 28);
                nShapeLabel.Font = new System.Drawing.Font(nShapeLabel.Font, System.Drawing.FontStyle.Bold);
                nShapeLabel.Brush = new SolidBrush(Color.White);
                nShapeLabel.Pen = new Pen(Color.White);
                nShapeLabel.Shape = Shapes.Rectangle;

                origY = y + 80;
            }
            return origY;
        }

        /// <summary>
        /// Builds the page list in order: the overview (only when domains exist), then for each
        /// domain its workstation OS pages, server OS pages and printer page, then the non-A/D
        /// printer page and the network device page, which are always added, so at least two
        /// diagrams come back. It also writes "TRUE" into empty NonAd values of data's scan
        /// records.
        /// </summary>
        public static List<Diagram> GenerateAssessmentDiagrams(NetworkAssessmentModel data, bool onlySummary, VulnerabilityScan vulnData)
		{
			// order: domain, os, domain, os, etc.
			List<Diagram> diagrams = new List<Diagram>();

			// Force the culture to use the user-selected one during report-generation
			// because some things require period-decimal formatting (like Visio VDX file generation)
			CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// An unknown culture name makes CultureInfo throw, and the empty catch leaves the
			// thread culture as it was. The thread keeps whichever culture is set here after this
			// method returns, so the zip and Word steps that follow run under it.
			try
			{
				if (string.IsNullOrEmpty(data.Culture))
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				else
					Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
			}
			catch { }
			// White background for every page, unlike the cream backdrop drawn behind the header
			// nodes.
			Diagram firstDocument = new Diagram();
			firstDocument.BackBrush = new SolidBrush(Color.White);

            // Counts scan records not marked "FALSE" in any case; an empty NonAd is first set to
            // "TRUE" in the model, so such records count as devices both here and in
            // AddDeviceDetails.
            int deviceCount = 0;
            foreach (ScanRecord sr in data.ScanRecords)
            {
                if (string.IsNullOrEmpty(sr.NonAd))
                {
                    sr.NonAd = "TRUE";
                }
                if (sr.NonAd.ToUpper() == "FALSE")
                {
                    continue;
                }
                deviceCount++;
            }

            // Non-A/D printers are those listed under GetAllPrinters keys beginning with
            // "Networked"; their total feeds every header and their list fills the non-A/D printer
            // page.
            int nonadprinterCount = 0;
            Dictionary<string, List<Printer>> printers = data.GetAllPrinters();
            List<Printer> nonadprinterList = new List<Printer>();
            foreach (string s in printers.Keys) {
                if (s.StartsWith("Networked"))
                {
                    nonadprinterCount += printers[s].Count;
                    nonadprinterList.AddRange(printers[s]);
                }
            }

            if (data.Domains.Count > 0)
            {
                // Overview page: full-size layout at y 50 with nothing selected.
                int next = AddDomainGraph(firstDocument, data, null, 50, deviceCount, nonadprinterCount);
                diagrams.Add(firstDocument);

                // First page will always be a domain
                // Domains, then OSs
                // If more computers than can be displayed, they are sorted, and
                // appear on new pages
                // Printers at the end
                foreach (Domain d in data.Domains)
                {
                    // Same grouping the headers use, so these keys match the OS nodes that
                    // AddOverviewShapes highlights.
                    Dictionary<string, List<Computer>> osDictionary = GetOsDictionary(d, data.RunDate);
                    List<string> workstations = new List<string>();
                    List<string> servers = new List<string>();
                    List<string> total = new List<string>();
                    foreach (string key in osDictionary.Keys)
                    {
                        // The test runs on the whole "domain|os" key, case-insensitively;
                        // workstation keys are then placed before server keys.
                        if (key.ToUpper().Contains("SERVER"))
                        {
                            servers.Add(key);
                        }
                        else
                        {
                            workstations.Add(key);
                        }
                    }
                    total.AddRange(workstations);
                    total.AddRange(servers);
                    foreach (string os in total)
                    {
                        Diagram newDocument = new Diagram();
                        newDocument.BackBrush = new SolidBrush(Color.White);
                        int next2 = 50;
                        // Compact header highlighting this OS; its return value sets where the
                        // computer grid starts.
                        next2 = AddDomainGraph(newDocument, data, os, next2, deviceCount, nonadprinterCount);

                        List<Computer> fullComputerList = osDictionary[os];
                        // 28 means four rows of seven tiles per page. 60 computers give chunks
                        // starting at 0, 28 and 56 with sizes 28, 28 and 4; only the first chunk
                        // shares a page with the header, and later pages start fresh at y 50
                        // without one.
                        int perPage = 28;

                        for (int i = 0; i < fullComputerList.Count; i = i + perPage)
                        {
                            // Continuation pages get a new diagram; the previous one has already
                            // been added to the list.
                            if (i > 0)
                            {
                                newDocument = new Diagram();
                                newDocument.BackBrush = new SolidBrush(Color.White);
                                next2 = 50;
                            }

                            List<Computer> computerList = new List<Computer>();
                            int startIndex = i;
                            int longCount = perPage;
                            // Clamps the last chunk so GetRange stays inside the list.
                            if ((startIndex + longCount) > fullComputerList.Count)
                            {
                                longCount = fullComputerList.Count - startIndex;
                            }
                            computerList.AddRange(fullComputerList.GetRange(i, longCount));
                            // The grid starts 10 below the header's returned offset, or 10 below
                            // 50 on continuation pages.
                            next2 = AddComputerDetails(newDocument, data, os, computerList, next2 + 10);
                            diagrams.Add(newDocument);
                        }
                    }

                    Diagram printerDoc = new Diagram();
                    printerDoc.BackBrush = new SolidBrush(Color.White);
                    int currentStart = 50;
                    // Per-domain printer page; the key has a blank after '|', so the header's
                    // second title line is blank.
                    currentStart = AddDomainGraph(printerDoc, data, IL8NHelper._getstring(category, "S8", "Printers") + "| ", currentStart, deviceCount, nonadprinterCount);
                    // Printer grid for this domain's printers, starting 10 below the header.
                    currentStart = AddPrinterDetails(printerDoc, data, d.Printers, currentStart + 10);
                    // Add extra padding for net dev heading
                    currentStart += 50;
                    diagrams.Add(printerDoc);
                }
            }

            // Show a non A/D printers page
            Diagram nonadprinterDoc = new Diagram();
            nonadprinterDoc.BackBrush = new SolidBrush(Color.White);
            int currentStart1 = 50;
            // Added even when data has no domains; in that case the header has no domain nodes and
            // its title sits at x 0.
            currentStart1 = AddDomainGraph(nonadprinterDoc, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", currentStart1, deviceCount, nonadprinterCount);
            currentStart1 = AddNonadprinterDetails(nonadprinterDoc, data, nonadprinterList, currentStart1 + 10);
            // Add extra padding for net dev heading
            currentStart1 += 50;
            diagrams.Add(nonadprinterDoc);

            // Show a network devices page
            Diagram netdevDoc = new Diagram();
            netdevDoc.BackBrush = new SolidBrush(Color.White);
            int currentStart2 = 50;
            // Network device page; its header highlights the network-device box through the
            // "Network Devices|" prefix.
            currentStart2 = AddDomainGraph(netdevDoc, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", currentStart2, deviceCount, nonadprinterCount);
            currentStart2 = AddDeviceDetails(netdevDoc, data, currentStart2 + 10);
            // Add extra padding for net dev heading
            currentStart2 += 50;
            diagrams.Add(netdevDoc);
            
            // This order is the page order of both the zip output and the Word output.
            return diagrams;
		}
    }
}
