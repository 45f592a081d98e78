/*
 * Renders the site-diagram pages of a network assessment Word report as pictures.
 * GenerateAssessmentDiagramDocument prepares the Word document and its cover, then hands off to
 * GenerateAssessmentDiagrams. That method draws an overview from AddDomainGraph, then, for each
 * domain and OS group, a compact highlighted graph followed by one card per computer. It ends with
 * printer, non-A/D printer and network device grids. Each diagram becomes a bitmap and is appended
 * through AddBmpToDoc, which scales it into a 624 by 800 box. AddDomainGraph calls
 * AddOverviewShapes once per domain, and the two share one growing node list that drives bounds,
 * tag reuse and column counts.
 */
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using System.Drawing.Imaging;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using System.Drawing;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Pen = MindFusion.Drawing.Pen;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds only static members, so the style set by the entry point and the layout values below
    /// are shared by every call.
    /// </summary>
    public class LargeAssessmentVsd
    {
        /// <summary>
        /// Category name passed as the first argument to every localized string lookup in this
        /// class, together with a key and the default text.
        /// </summary>
        private static string category = "Assessment Vsd";
        /// <summary>
        /// Cream fill used for both the brushes and the pens of graph nodes, so node borders blend
        /// into the background and into the outline rectangle drawn behind them.
        /// </summary>
        private static Color backgroundColor = Color.FromArgb(255, 244, 226);
        /// <summary>
        /// Left x origin of the diagram layouts; category icons, OS columns and detail grids are
        /// all offset from it.
        /// </summary>
        private static int leftMargin = 10;

        /// <summary>
        /// Replaced by each GenerateAssessmentDiagramDocument call before that call builds the
        /// headers and the cover.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Dark gray as a Word document color, built from RGB 89, 89, 89.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));


        /// <summary>
        /// Generates the diagram assessment doc. 
        /// This method is the entry point into diagram related doc generation
        /// </summary>
        /// <param name="outStream">Out stream.</param>
        /// <param name="data">Data.</param>
        public static void GenerateAssessmentDiagramDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // Stored in a static field, so the style passed to the latest call is the one the
            // following steps read.
            _reportStyle = reportStyle;
            try
            {
                // One portrait section carries the shared margins and the style's portrait page
                // size for the whole document.
                WordDocument doc = new WordDocument();
                PageMargins pm = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = pm;
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec;
                // Document styles are added before the headers, the cover and any pictures.
                SummaryReport.CreateStyles(doc);

                // Header and footer texts come from localized lookups that have English default
                // text.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category,"S1", "Site Diagram"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

                // ReportName is assigned before AddCoverTable is called on the same style object.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Site Diagram") };
                _reportStyle.AddCoverTable(doc);
                // The page break keeps the diagrams off the cover page.
                OfficeApiUtil.AddPageBreak(doc);

                // Goes through the four-argument overload with no vulnerability data.
                GenerateAssessmentDiagrams(doc, data, false);
                // Saving happens only after every page has been added; an exception thrown before
                // this point leaves outStream unwritten by this method.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and to the report log and are not
                // rethrown, so a caller sees a failure only as an unwritten stream.
                System.Console.WriteLine(e);
                ReportLogger.Log($"Error generating document: {e}");
            }
        }

        /// <summary>
        /// Adds the image to doc.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <param name="bmp">Image.</param>
        public static void AddBmpToDoc(WordDocument doc, Bitmap bmp)
        {
            // Scales the bitmap to fit inside a pageWidth by pageHeight box with its aspect ratio
            // kept, then appends it as a picture in a new paragraph at the end of the body. Images
            // smaller than the box are enlarged to fill it as well.
            double imgWidth = 0;
            double imgHeight = 0;
            double ratio = 0;

            int imgWidth_MAX = 0;

            if (bmp.Width > imgWidth_MAX)
            {
                imgWidth_MAX = bmp.Width;
            }

            double pageWidth = 624;
            double pageHeight = 800;
            ratio = imgWidth_MAX / pageWidth;

            // These are the fractions of the box the bitmap spans in each direction; a value above
            // 1 means that side is larger than the box.
            imgWidth = (double)bmp.Width / pageWidth;
            imgHeight = (double)bmp.Height / pageHeight;


            // The bitmap is encoded as PNG bytes, and those bytes become the picture object.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);

            // This first pass fits the width alone; the lines after actualRatio replace these
            // values with a fit to both dimensions.
            int width = Convert.ToInt32(Math.Round(bmp.Width / ratio));
            int height = Convert.ToInt32(Math.Round(bmp.Height / ratio));

            // Dividing by the larger fraction makes the tighter dimension fit exactly. Example:
            // 1248 by 800 gives fractions 2 and 1, so both sides are divided by 2 to give 624 by
            // 400. A 312 by 200 bitmap gives 0.5 and 0.25, which enlarges it to 624 by 400.
            double actualRatio = Math.Max(imgHeight, imgWidth);

            width = Convert.ToInt32(Math.Round(bmp.Width / actualRatio));
            height = Convert.ToInt32(Math.Round(bmp.Height / actualRatio));

            // The picture gets the computed width and height, not the bitmap's pixel size.
            DrawingObject picture = Graphics.GetPicture(ms.ToArray(), width, height);
            Run run = new Run();
            run.Add(picture);
            Paragraph paragraph = new Paragraph();
            paragraph.Add(run);
            // Each call adds its own paragraph, so pictures appear in call order, one per
            // paragraph.
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Generates the assessment diagrams.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <param name="data">Data.</param>
        public static void GenerateAssessmentDiagrams(WordDocument doc, NetworkAssessmentModel data, bool onlySummary)
        {
            // Passes null for the vulnerability data; this overload does nothing else.
            GenerateAssessmentDiagrams(doc, data, onlySummary, null);
        }

        /// <summary>
        /// Returns a new 32-bit ARGB bitmap holding the image scaled by the smaller of the two
        /// ratios, so the result fits inside size with its aspect ratio kept; the source image is
        /// not changed.
        /// </summary>
        public static System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            // Picking the smaller factor keeps both sides within bounds. Example: 100 by 50 into
            // 75 by 75 gives 0.75 and 1.5, so 0.75 is used.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The int casts truncate, so 100 by 50 at 0.75 becomes 75 by 37. A factor small enough
            // to truncate a side to 0 makes the Bitmap constructor throw.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);


            System.Drawing.Bitmap b = new System.Drawing.Bitmap(destWidth, destHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((System.Drawing.Image)b))
            {
                // Bicubic interpolation keeps the shrunken icons smooth.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();
            }

            return b;
        }

        /// <summary>
        /// Returns the smallest rectangle that encloses the Bounds of every node in the list.
        /// Example: nodes at (10,20,40,30) and (100,0,40,30) give (10,0,130,50).
        /// </summary>
        private static RectangleF GetOuterBounds(List<ShapeNode> nodes)
        {
            //Define the boundaries of the outer rectangle.
            float lowestX = float.MaxValue;
            // Each extreme starts at its opposite limit so that the first node sets all four. An
            // empty list leaves them unchanged, giving an X and Y of float.MaxValue and a size
            // that is negative and not finite.
            float lowestY = float.MaxValue;
            float highestX = float.MinValue;
            float highestY = float.MinValue;
            foreach (ShapeNode node in nodes)
            {
                //Calculate the lowest and highest by using the node boundaries.
                if (node.Bounds.X < lowestX)
                {
                    lowestX = node.Bounds.X;
                }

                if (node.Bounds.Y < lowestY)
                {
                    lowestY = node.Bounds.Y;
                }

                if (node.Bounds.X + node.Bounds.Width > highestX)
                {
                    highestX = node.Bounds.X + node.Bounds.Width;
                }

                if (node.Bounds.Y + node.Bounds.Height > highestY)
                {
                    highestY = node.Bounds.Y + node.Bounds.Height;
                }
            }

            RectangleF outerRect = new RectangleF(lowestX, lowestY, highestX - lowestX, highestY - lowestY);
            return outerRect;
        }

        /// <summary>
        /// Gets the os dictionary.
        /// </summary>
        /// <returns>The os dictionary.</returns>
        /// <param name="d">Domain.</param>
        private static Dictionary<string, List<Computer>> GetOsDictionary(Domain d, DateTime runDate)
        {
            // Groups the domain's computers, as returned by GetComputersWithinThirtyDaysCount for
            // runDate, under a key made of the domain name, a pipe and OS text.
            Dictionary<string, List<Computer>> osDict = new Dictionary<string, List<Computer>>();
            List<Computer> computers = d.GetComputersWithinThirtyDaysCount(runDate);
            foreach (Computer computer in computers)
            {
                // Os.Caption is read before the empty check, so every computer needs a non-null
                // Os.
                string key = d.Name + "|" + computer.Os.Caption;
                // The OS text falls back from the caption to the OperatingSystems text and then to
                // the localized Other label. Example: domain CORP with an empty caption and
                // OperatingSystems set to Windows 10 Pro gives CORP|Windows 10 Pro.
                if (string.IsNullOrEmpty(computer.Os.Caption))
                {
                    if (string.IsNullOrEmpty(computer.OperatingSystems))
                    {
                        key = d.Name + "|" + IL8NHelper._getstring(category,"S4", "Other");
                    }
                    else
                    {
                        key = d.Name + "|" + computer.OperatingSystems;
                    }
                }

                // Computers that share a key collect in one list, and that list's Count is the
                // number the overview labels show.
                if (!osDict.ContainsKey(key))
                {
                    osDict.Add(key, new List<Computer>());
                }

                osDict[key].Add(computer);
            }

            return osDict;
        }

        /// <summary>
        /// Gets the domain and hostname for msba.
        /// </summary>
        /// <param name="domain">Domain.</param>
        /// <param name="hostname">Hostname.</param>
        private static void GetDomainAndHostnameForMsba(NetworkAssessmentModel data, Msba msba, out string domain, out string hostname)
        {
            // Both outputs stay empty when no domain has a computer with the scan's Ip; otherwise
            // the first matching domain in data.Domains order wins.
            domain = string.Empty;
            hostname = string.Empty;
            foreach (Domain d in data.Domains)
            {
                Computer c = d.GetComputerByIp(msba.Ip);
                if (c != null)
                {
                    domain = d.Name;
                    hostname = c.Name;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the msba dictionary.
        /// </summary>
        /// <returns>The msba dictionary.</returns>
        /// <param name="data">Data.</param>
        private static Dictionary<string, List<Msba>> GetMsbaDictionary(NetworkAssessmentModel data)
        {
            // Keys use the same domain|hostname form that AddComputersDetails builds, so scan
            // results can be found per computer. Lookups are case-sensitive, so the names must
            // match exactly.
            Dictionary<string, List<Msba>> msbaDict = new Dictionary<string, List<Msba>>();
            foreach (Msba msba in data.Msbas)
            {
                string domain = string.Empty;
                string hostname = string.Empty;
                // Scans whose Ip matches no computer all end up under the key made of a lone pipe.
                GetDomainAndHostnameForMsba(data, msba, out domain, out hostname);
                string key = domain + "|" + hostname;

                if (!msbaDict.ContainsKey(key))
                {
                    msbaDict.Add(key, new List<Msba>());
                }

                msbaDict[key].Add(msba);
            }

            // Scans nested in ranges are merged into the same keys as standalone scans, so one
            // computer can collect several results.
            foreach (MsbaRange msba in data.MsbaRanges)
            {
                foreach (Msba mr in msba.Msbas)
                {   
                    string domain = string.Empty;
                    string hostname = string.Empty;
                    GetDomainAndHostnameForMsba(data, mr, out domain, out hostname);
                    string key = domain + "|" + hostname;
                    if (!msbaDict.ContainsKey(key))
                    {
                        msbaDict.Add(key, new List<Msba>());
                    }

                    msbaDict[key].Add(mr);
                }
            }

            return msbaDict;
        }

        /// <summary>
        /// Adds the domain graph.
        /// </summary>
        /// <returns>The domain graph.</returns>
        /// <param name="doc">Document.</param>
        /// <param name="data">Data.</param>
        /// <param name="selectedOsName">Selected os name.</param>
        /// <param name="y">The y coordinate.</param>
        public static int AddDomainGraph(Diagram doc, NetworkAssessmentModel data, string selectedOsName, int y, int deviceCount, int nonadprinterCount)
        {
            // Draws a site node and one domain node per domain, each with its OS subtree from
            // AddOverviewShapes. It then recenters the layout and puts a cream outline behind it.
            // An empty selectedOsName gives the large overview. Otherwise the value has the form
            // key|os and selects the compact view, with smaller shapes, no arrowheads and caption
            // text at the right. Returns a y below the domain rows, or y itself when there are no
            // domains.
            int maxY = y;
            int initialY = y;
            int shapeWidth = 40;
            int shapeHeight = 20;
            // Here maxX is used vertically: the domain row sits maxX/2 below y, and the subtree
            // starts 20 below the top of the domain name node.
            int maxX = 100;
            int lineXOffset = 0;
            int lineYOffset = 8;

            Image siteImg = Properties.Resources.vsd_site;
            Image domainImg = Properties.Resources.vsd_domain;
            Image workstationImg = Properties.Resources.vsd_workstation;
            // Compact mode, used for one highlighted group, shrinks the icons and the spacing.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImg = resizeImage(workstationImg, new System.Drawing.Size(25, 25));
                domainImg = resizeImage(domainImg, new System.Drawing.Size(40, 33));
                siteImg = resizeImage(siteImg, new System.Drawing.Size(40, 33));
                maxX = 25;
                shapeWidth = 25;
                shapeHeight = 10;
                lineYOffset = 5;
            }
            else
            {
                siteImg = resizeImage(siteImg, new System.Drawing.Size(75, 75));
                domainImg = resizeImage(domainImg, new System.Drawing.Size(75, 75));
            }

            // The site node starts at leftMargin and is moved horizontally once the subtree width
            // is known.
            ShapeNode siteNode = doc.Factory.CreateShapeNode(leftMargin, y, shapeWidth, shapeHeight);
            siteNode.Text = IL8NHelper._getstring(category,"S5", "Site");
            siteNode.Image = siteImg;
            siteNode.ImageAlign = ImageAlign.Center;
            siteNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            siteNode.Pen = new Pen(backgroundColor);
            siteNode.Shape = Shapes.Rectangle;

            List<ShapeNode> domainNodeList = new List<ShapeNode>();
            List<ShapeNode> domainNameList = new List<ShapeNode>();
            int x = 0;
            List<ShapeNode> severeRisksList = new List<ShapeNode>();
            List<ShapeNode> missingUpdatesList = new List<ShapeNode>();
            List<ShapeNode> allNodes = new List<ShapeNode>();

            // Every domain is laid out at the same y and at leftMargin; the loop further down
            // applies the horizontal spread.
            foreach (Domain d in data.Domains)
            {
                // Example: the overview with y 50 and maxX 100 puts domain nodes at 100, name
                // nodes at 120 and the subtree at 140. Compact mode with maxX 25 gives 62, 72 and
                // 92.
                ShapeNode domainNode = doc.Factory.CreateShapeNode(leftMargin, y + maxX / 2, shapeWidth, shapeHeight);
                domainNode.Image = domainImg;
                domainNode.ImageAlign = ImageAlign.Center;
                domainNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                domainNode.Pen = new Pen(backgroundColor);
                domainNode.Shape = Shapes.Rectangle;

                // The name node, not the domain icon, is passed to AddOverviewShapes as the
                // parent, so the category links start from it.
                ShapeNode domainNameNode = doc.Factory.CreateShapeNode(leftMargin, y + maxX / 2 + shapeHeight, shapeWidth, 5);
                domainNameNode.Text = d.Name;
                domainNameNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                domainNameNode.Pen = new Pen(backgroundColor);
                domainNameNode.Shape = Shapes.Rectangle;

                // The domain icon and its name node are kept at the same index so the loop below
                // can move them together; neither is added to allNodes.
                domainNodeList.Add(domainNode);
                domainNameList.Add(domainNameNode);

                Dictionary<string, List<Computer>> osDict = GetOsDictionary(d, data.RunDate);
                // allNodes grows across domains, so the OS nodes of later domains are placed after
                // those of earlier domains or reuse them. The two out lists are replaced on each
                // pass and end up holding the last domain's nodes.
                lineXOffset += AddOverviewShapes(doc, osDict, y + maxX / 2 + shapeHeight + 20, ref x, domainNameNode, selectedOsName, d.Printers.Count, deviceCount, nonadprinterCount, out severeRisksList, ref allNodes, out missingUpdatesList);
                // The same value is computed on every pass because y is fixed; the overview with y
                // 50 gives 50 + 50 + 20 + 100 + 50 = 270.
                maxY = y + maxX / 2 + shapeHeight + maxX + 50;
            }

            // The width of the subtree nodes sets the horizontal placement of the site and the
            // domains.
            RectangleF outerRect = GetOuterBounds(allNodes);

            int textY = maxY + 30;
            if (string.IsNullOrEmpty(selectedOsName))
            {
                textY += 70;
            }

            RectangleF bounds = siteNode.GetBounds();
            // The site's left edge is placed half the subtree width to the right of leftMargin.
            bounds.X = leftMargin + (outerRect.Width / 2);
            siteNode.Bounds = bounds;

            // The site node is added before the bounds are recomputed so that the outline below
            // covers it too.
            allNodes.Add(siteNode);
            outerRect = GetOuterBounds(allNodes);

            for (int i = 0; i < domainNodeList.Count; i++)
            {
                ShapeNode n = domainNodeList[i];
                ShapeNode n2 = domainNameList[i];
                RectangleF b = n.GetBounds();
                RectangleF b2 = n2.GetBounds();

                // Domains are spaced evenly across the width; with width 400 and two domains they
                // land at 10 + 133.3 and 10 + 266.7.
                float initialX = leftMargin + (outerRect.Width / (domainNodeList.Count + 1) * (i + 1));
                b.X = initialX;
                b2.X = initialX;
                n.Bounds = b;
                n2.Bounds = b2;

                // This new link also appears in the domain's IncomingLinks, so the loop below sets
                // its end points.
                DiagramLink link = doc.Factory.CreateDiagramLink(siteNode, n);
                link.SegmentCount = 1;

                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }

                // Links from the name node were created before the node moved. Each one is
                // re-anchored to the node's new center and keeps its end x. It then runs
                // horizontally lineYOffset below its start and drops to the top of its
                // destination.
                foreach (DiagramLink l in n2.OutgoingLinks)
                {
                    float endX = l.ControlPoints[2].X;
                    l.ControlPoints[0] = new PointF(n2.Bounds.X + (shapeWidth / 2), l.ControlPoints[0].Y);
                    l.ControlPoints[1] = new PointF(l.ControlPoints[0].X, l.ControlPoints[0].Y + lineYOffset);
                    l.ControlPoints[2] = new PointF(endX, l.ControlPoints[0].Y + lineYOffset);
                    l.ControlPoints[3] = new PointF(endX, l.Destination.Bounds.Y);
                }

                // Incoming links run from the bottom center of the site to the top center of the
                // domain; shapeWidth/2 is integer division.
                foreach (DiagramLink link2 in n.IncomingLinks)
                {
                    link2.ControlPoints[0] = new PointF(siteNode.Bounds.X + (shapeWidth / 2), siteNode.Bounds.Y + shapeHeight);
                    link2.ControlPoints[1] = new PointF(n.Bounds.X + (shapeWidth / 2), n.Bounds.Y);
                }
            }

            // A cream rectangle with 10 units of padding on every side is sent to the back, so all
            // nodes draw over it.
            var outlineShape = doc.Factory.CreateShapeNode(new RectangleF(outerRect.X - 10, outerRect.Y - 10, outerRect.Width + 20, outerRect.Height + 20));
            outlineShape.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            outlineShape.ZBottom();

            // The network device and non-A/D printer nodes were created at the same x, so here
            // they are stacked along the right edge from initialY, each one below the last. In
            // overview mode each list holds the icon, the name label and the count label, in that
            // order.
            float textOffset = 0.0f;
            foreach (ShapeNode t in severeRisksList)
            {
                t.Bounds = new RectangleF(outerRect.X + outerRect.Width - t.Bounds.Width - 5, initialY + textOffset, t.Bounds.Width, t.Bounds.Height);
                textOffset += t.Bounds.Height;
            }

            foreach (ShapeNode t in missingUpdatesList)
            {
                t.Bounds = new RectangleF(outerRect.X + outerRect.Width - t.Bounds.Width - 5, initialY + textOffset, t.Bounds.Width, t.Bounds.Height);
                textOffset += t.Bounds.Height;
            }

            string os = string.Empty;
            string key = string.Empty;
            // arr[1] is read, so selectedOsName must contain a pipe. Callers pass either a
            // domain|OS key or a localized label followed by a pipe and a space.
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] arr = selectedOsName.Split('|');
                key = arr[0];
                os = arr[1];
            }

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                // The caption column sits 20 to the right of the outline when there are domains;
                // without domains it starts at x 0 with width 100.
                float osNameX = 0;
                int osNameWidth = 100;
                if (data.Domains.Count > 0)
                {
                    osNameX = (outerRect.X + outerRect.Width) + 20;
                    osNameWidth = 200;
                }
                // Two white caption nodes with no visible shadow show the part before the pipe
                // above the part after it.
                ShapeNode domainNode = doc.Factory.CreateShapeNode(new RectangleF(osNameX, y, osNameWidth, 10));
                domainNode.Text = key;
                domainNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                domainNode.Pen = new Pen(Color.White);
                domainNode.Font = new System.Drawing.Font("arial", 30);
                domainNode.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                domainNode.ShadowOffsetX = 0;
                domainNode.ShadowOffsetY = 0;

                ShapeNode osNameNode = doc.Factory.CreateShapeNode(new RectangleF(osNameX, y + 10, osNameWidth, 30));
                osNameNode.Text = os;
                osNameNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                osNameNode.Pen = new Pen(Color.White);
                osNameNode.Font = new System.Drawing.Font("arial", 30);
                osNameNode.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                osNameNode.ShadowOffsetX = 0;
                osNameNode.ShadowOffsetY = 0;
            }

            return maxY;
        }

        /// <summary>
        /// Returns the first node whose Tag string equals tagName exactly, or null if none does.
        /// Nodes without a Tag are skipped, and every Tag in the list must be a string for the cast
        /// to succeed.
        /// </summary>
        public static ShapeNode GetNodeFromListByTag(List<ShapeNode> nodeList, string tagName)
        {
            ShapeNode n1 = null;

            foreach (ShapeNode n in nodeList)
            {
                if (n.Tag != null)
                {
                    string ts = (string)n.Tag;
                    if (ts == tagName)
                    {
                        n1 = n;
                        break;
                    }
                }
            }

            return n1;
        }

        /// <summary>
        /// Counts distinct tags containing SERVER, compared upper-cased; untagged nodes such as
        /// icons and labels are ignored. AddOverviewShapes reads the count before adding a node, so
        /// the result is that node's column index. Example: tags Windows Server 2016 and windows
        /// server 2016 count once.
        /// </summary>
        public static int GetServerCount(List<ShapeNode> nodeList)
        {
            int count = 0;
            List<string> tags = new List<string>();

            foreach (ShapeNode n in nodeList)
            {
                if (n.Tag != null)
                {
                    string ts = (string)n.Tag;
                    if (ts.ToUpper().IndexOf("SERVER") >= 0)
                    {
                        if (!tags.Contains(ts.ToUpper()))
                        {
                            tags.Add(ts.ToUpper());
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counterpart for tags without SERVER; it gives the next workstation column the same way.
        /// </summary>
        public static int GetWorkstationCount(List<ShapeNode> nodeList)
        {
            int count = 0;
            List<string> tags = new List<string>();

            foreach (ShapeNode n in nodeList)
            {
                if (n.Tag != null)
                {
                    string ts = (string)n.Tag;
                    if (ts.ToUpper().IndexOf("SERVER") < 0)
                    {
                        if (!tags.Contains(ts.ToUpper()))
                        {
                            tags.Add(ts.ToUpper());
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Draws one domain's subtree under domainNode: fixed category icons, one OS node per group
        /// in osDictionary, and the links between them. Workstation groups form a row nodeHeight2
        /// below y and server groups a row nodeSpacingY below y. allNodes is shared across calls,
        /// and every node added to it affects later bounds and column counts. Returns an x derived
        /// from the rightmost OS node, or 0 when there are no groups.
        /// </summary>
        public static int AddOverviewShapes(Diagram doc, Dictionary<string, List<Computer>> osDictionary, int y, ref int x, ShapeNode domainNode, string selectedOsName, int printerCount, int deviceCount, int nonadprinterCount, out List<ShapeNode> netdevNodes, ref List<ShapeNode> allNodes, out List<ShapeNode> nonadprinterNodes)
        {
            netdevNodes = new List<ShapeNode>();
            nonadprinterNodes = new List<ShapeNode>();
            Image workstationImg = Properties.Resources.vsd_workstation;
            Image serverImg = Properties.Resources.vsd_server;
            Image netdevImg = Properties.Resources.vsd_netdev;
            Image printerImg = Properties.Resources.vsd_printer;

            int maxX = 0;
            int maxY = y;
            // These are the overview sizes; compact mode below replaces all of them and shifts the
            // icons up by lineXOffset.
            int shapeHeight = 30;
            int shapeWidth = 40;
            int nodeSpacingX = 50;
            int nodeSpacingY = 130;
            int nodeHeight2 = 70;
            int lineYOffset = 8;
            int lineXOffset = 0;
            int domainX = leftMargin + 100;
            int nodesStackYOffset = 40;

            if (!string.IsNullOrEmpty(selectedOsName))
            {
                workstationImg = resizeImage(workstationImg, new System.Drawing.Size(25, 25));
                serverImg = resizeImage(serverImg, new System.Drawing.Size(25, 25));
                netdevImg = resizeImage(netdevImg, new System.Drawing.Size(25, 25));
                printerImg = resizeImage(printerImg, new System.Drawing.Size(25, 25));
                shapeWidth = 15;
                shapeHeight = 11;
                nodeSpacingX = 15;
                nodeSpacingY = 30;
                nodeHeight2 = 10;
                lineYOffset = 5;
                nodesStackYOffset = 5;
                lineXOffset = -8;
                domainX = leftMargin + 25;
            }

            string os = string.Empty;
            string key = string.Empty;
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                string[] arr = selectedOsName.Split('|');
                key = arr[0];
                os = arr[1];
            }

            // The servers icon sits nodesStackYOffset lower than the other category icons.
            ShapeNode serversImgNode = doc.Factory.CreateShapeNode(leftMargin, y + nodesStackYOffset, shapeWidth, shapeHeight);
            serversImgNode.Image = serverImg;
            serversImgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            serversImgNode.Pen = new Pen(backgroundColor);
            serversImgNode.Shape = Shapes.Rectangle;
            serversImgNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(serversImgNode);

            ShapeNode serversNameNode = null;
            ShapeNode serverTotalNode = null;

            // Category icons are spaced nodeSpacingX apart from leftMargin, in the order servers,
            // workstations, printers, network devices.
            ShapeNode workStationImgNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX, y + lineXOffset, shapeWidth, shapeHeight);
            workStationImgNode.Image = workstationImg;
            workStationImgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            workStationImgNode.Pen = new Pen(backgroundColor);
            workStationImgNode.Shape = Shapes.Rectangle;
            workStationImgNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(workStationImgNode);

            ShapeNode workStationsNameNode = null;
            ShapeNode workStationTotalNode = null;

            // printers
            ShapeNode printerImgNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 2, y + lineXOffset, shapeWidth, shapeHeight);
            printerImgNode.Image = printerImg;
            // Highlighting checks fixed English prefixes, but GenerateAssessmentDiagrams builds
            // selectedOsName from localized text. The two must begin the same way for the icon to
            // turn yellow.
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Printers|"))
            {
                printerImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
            }
            else
            {
                printerImgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            }
            printerImgNode.Pen = new Pen(backgroundColor);
            printerImgNode.Shape = Shapes.Rectangle;
            printerImgNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(printerImgNode);

            // network devices
            ShapeNode netdevImgNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + lineXOffset, shapeWidth, shapeHeight);
            netdevImgNode.Image = netdevImg;
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Network Devices|"))
            {
                netdevImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
            }
            else
            {
                netdevImgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            }
            netdevImgNode.Pen = new Pen(backgroundColor);
            netdevImgNode.Shape = Shapes.Rectangle;
            netdevImgNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(netdevImgNode);
            // Added to netdevNodes so that AddDomainGraph can move it to the right edge.
            netdevNodes.Add(netdevImgNode);

            // non a/d printers
            ShapeNode nonadprinterImgNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + lineXOffset, shapeWidth, shapeHeight);
            // Uses the network device position and the printer image; AddDomainGraph restacks it
            // from nonadprinterNodes.
            nonadprinterImgNode.Image = printerImg;
            if (!string.IsNullOrEmpty(selectedOsName) && selectedOsName.StartsWith("Non A/D Printers|"))
            {
                nonadprinterImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
            }
            else
            {
                nonadprinterImgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
            }
            nonadprinterImgNode.Pen = new Pen(backgroundColor);
            nonadprinterImgNode.Shape = Shapes.Rectangle;
            nonadprinterImgNode.ImageAlign = ImageAlign.Center;
            allNodes.Add(nonadprinterImgNode);
            nonadprinterNodes.Add(nonadprinterImgNode);

            // In overview mode only, name and count labels go under each category icon. The
            // servers labels sit 30 lower to match the lower servers icon. With y 140 and
            // shapeHeight 30 they land at 210 and 215, and the others at 180 and 185.
            if (string.IsNullOrEmpty(selectedOsName))
            {
                serversNameNode = doc.Factory.CreateShapeNode(leftMargin, y + 40 + shapeHeight, shapeWidth, 5);
                serversNameNode.Text = IL8NHelper._getstring(category, "S6", "Servers");
                serversNameNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                serversNameNode.Pen = new Pen(backgroundColor);
                // The server and workstation totals are filled in after the group loop, once the
                // counts have been summed.
                serverTotalNode = doc.Factory.CreateShapeNode(leftMargin, y + 40 + shapeHeight + 5, shapeWidth, 5);
                serverTotalNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                serverTotalNode.Pen = new Pen(backgroundColor);

                workStationsNameNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX, y + 10 + shapeHeight, shapeWidth, 5);
                workStationsNameNode.Text = IL8NHelper._getstring(category, "S7", "Workstations");
                workStationsNameNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                workStationsNameNode.Pen = new Pen(backgroundColor);
                workStationTotalNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX, y + 10 + shapeHeight + 5, shapeWidth, 5);
                workStationTotalNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                workStationTotalNode.Pen = new Pen(backgroundColor);

                // printers add
                ShapeNode printersNameShapeNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 2, y + 10 + shapeHeight, shapeWidth, 5);
                printersNameShapeNode.Text = IL8NHelper._getstring(category, "S8", "Printers");
                printersNameShapeNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                printersNameShapeNode.Pen = new Pen(backgroundColor);
                ShapeNode printersNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 2, y + 10 + shapeHeight + 5, shapeWidth, 5);
                printersNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                printersNode.Pen = new Pen(backgroundColor);
                // printerCount is this domain's printer count, while the device and non-A/D counts
                // are the same for every domain.
                printersNode.Text = printerCount.ToString() ?? "";

                // network devices add
                ShapeNode netdevicesNameShapeNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + 10 + shapeHeight, shapeWidth, 5);
                netdevicesNameShapeNode.Text = IL8NHelper._getstring(category, "S9", "Devices");
                netdevicesNameShapeNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                netdevicesNameShapeNode.Pen = new Pen(backgroundColor);
                ShapeNode netdevicesNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + 10 + shapeHeight + 5, shapeWidth, 5);
                netdevicesNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                netdevicesNode.Pen = new Pen(backgroundColor);
                netdevicesNode.Text = deviceCount.ToString() ?? "";
                netdevNodes.Add(netdevicesNameShapeNode);
                netdevNodes.Add(netdevicesNode);

                // non a/d printers add
                ShapeNode nonadprinterNameShapeNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + 10 + shapeHeight, shapeWidth, 5);
                nonadprinterNameShapeNode.Text = IL8NHelper._getstring(category, "S10", "Non A/D Printers");
                nonadprinterNameShapeNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                nonadprinterNameShapeNode.Pen = new Pen(backgroundColor);
                ShapeNode nonadprinterNode = doc.Factory.CreateShapeNode(leftMargin + nodeSpacingX * 3, y + 10 + shapeHeight + 5, shapeWidth, 5);
                nonadprinterNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                nonadprinterNode.Pen = new Pen(backgroundColor);
                nonadprinterNode.Text = nonadprinterCount.ToString() ?? "";
                nonadprinterNodes.Add(nonadprinterNameShapeNode);
                nonadprinterNodes.Add(nonadprinterNode);
            }

            List<ShapeNode> serverNodeList = new List<ShapeNode>();
            List<ShapeNode> workstationNodeList = new List<ShapeNode>();
            int serverCount = 0;
            int workstationCount = 0;
            // The column index is read from allNodes before this group's node is added. Example in
            // overview with y 140: the first workstation group is at (110, 210), the second at
            // (160, 210), and the first server group at (10, 270).
            foreach (string k in osDictionary.Keys)
            {
                int serverNodeCount = GetServerCount(allNodes);
                int workstationNodeCount = GetWorkstationCount(allNodes);

                // Only the text between the first and second pipe is used, both as the OS name and
                // as the tag.
                string val = k.Split('|')[1];

                // This case-insensitive test picks the row and the column series for the group.
                bool isServer = val.ToUpper().Contains("SERVER");

                int nodeY = y;
                int nodeX = x * nodeSpacingX;
                if (isServer)
                {
                    nodeY = y + nodeSpacingY;
                    nodeX = leftMargin + serverNodeCount * nodeSpacingX;
                    serverCount += osDictionary[k].Count;
                }
                else
                {
                    nodeY = y + nodeHeight2;
                    nodeX = domainX + (workstationNodeCount * nodeSpacingX);
                    workstationCount += osDictionary[k].Count;
                }

                // In overview maxX trails the node x by 40; for example, node x 160 with width 40
                // gives 120, so every node further right raises it.
                if (nodeX > maxX)
                {
                    maxX = nodeX + shapeWidth - 80;
                }

                bool newNode = true;
                // An OS name already tagged in allNodes, for instance by an earlier domain, reuses
                // that node at its first position, so domains sharing an OS link to one node.
                ShapeNode imgNode = GetNodeFromListByTag(allNodes, val);
                if (imgNode == null)
                {
                    imgNode = doc.Factory.CreateShapeNode(nodeX, nodeY, shapeWidth, shapeHeight);
                    imgNode.Image = workstationImg;
                    imgNode.ImageAlign = ImageAlign.Center;
                    imgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    imgNode.Pen = new Pen(backgroundColor);
                    imgNode.Shape = Shapes.Rectangle;
                    imgNode.Tag = val;
                    allNodes.Add(imgNode);
                }
                else
                {
                    newNode = false;
                }

                // Overview labels show the OS name and this domain's computer count in bold, under
                // the computed position.
                if (string.IsNullOrEmpty(selectedOsName))
                {
                    ShapeNode lblNode = doc.Factory.CreateShapeNode(nodeX, nodeY + shapeHeight, shapeWidth, 20);

                    lblNode.Text = val + Environment.NewLine + osDictionary[k].Count + "";
                    lblNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                    lblNode.Pen = new Pen(backgroundColor);
                    lblNode.Shape = Shapes.Rectangle;
                    lblNode.Font = new System.Drawing.Font(doc.Font, System.Drawing.FontStyle.Bold);
                    allNodes.Add(lblNode);
                }

                // An exact match with the full domain|OS key turns the node yellow; a reused node
                // that is not selected keeps the colors it already has.
                if (k == selectedOsName)
                {
                    imgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                    imgNode.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    if (newNode)
                    {
                        imgNode.Brush = new MindFusion.Drawing.SolidBrush(backgroundColor);
                        imgNode.Pen = new Pen(backgroundColor);
                    }
                }

                if (isServer)
                {
                    serverNodeList.Add(imgNode);
                }
                else
                {
                    workstationNodeList.Add(imgNode);
                }

                // x counts groups across calls because it is passed by reference.
                x = x + 1;
            }

            foreach (ShapeNode n in serverNodeList)
            {
                // Links start from the count label when it exists, or else from the icon, so they
                // begin below the visible text.
                ShapeNode sourceNode = serversImgNode;
                if (serverTotalNode != null)
                {
                    sourceNode = serverTotalNode;
                }

                DiagramLink link = doc.Factory.CreateDiagramLink(sourceNode, n);
                link.Style = LinkStyle.Bezier;
                link.SegmentCount = 3;
                // The Bezier path goes down from the source, across at lineYOffset above the
                // server row, then down to the node top. In overview with y 140 it runs across at
                // 262 and ends at 270.
                link.ControlPoints[0] = new PointF(leftMargin + (shapeWidth / 2), sourceNode.Bounds.Y + sourceNode.Bounds.Height);
                link.ControlPoints[1] = new PointF(leftMargin + (shapeWidth / 2), y + (nodeSpacingY - lineYOffset));
                link.ControlPoints[2] = new PointF(n.Bounds.X + (shapeWidth / 2), y + (nodeSpacingY - lineYOffset));
                link.ControlPoints[3] = new PointF(n.Bounds.X + (shapeWidth / 2), y + nodeSpacingY);
                link.HeadShapeSize = 2f;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }

            // Set after the loop because serverCount sums all of this domain's server groups.
            if (serverTotalNode != null)
            {
                serverTotalNode.Text = serverCount.ToString() ?? "";
            }

            foreach (ShapeNode n in workstationNodeList)
            {
                ShapeNode sourceNode = workStationImgNode;
                if (workStationTotalNode != null)
                {
                    sourceNode = workStationTotalNode;
                }

                DiagramLink link = doc.Factory.CreateDiagramLink(sourceNode, n);
                link.Style = LinkStyle.Bezier;
                link.SegmentCount = 3;
                // Same path as the server links, but using the workstation row at nodeHeight2
                // below y.
                link.ControlPoints[0] = new PointF(sourceNode.Bounds.X + (shapeWidth / 2), sourceNode.Bounds.Y + sourceNode.Bounds.Height);
                link.ControlPoints[1] = new PointF(sourceNode.Bounds.X + (shapeWidth / 2), y + (nodeHeight2 - lineYOffset));
                link.ControlPoints[2] = new PointF(n.Bounds.X + (shapeWidth / 2), y + (nodeHeight2 - lineYOffset));
                link.ControlPoints[3] = new PointF(n.Bounds.X + (shapeWidth / 2), y + nodeHeight2);
                link.HeadShapeSize = 2f;
                if (!string.IsNullOrEmpty(selectedOsName))
                {
                    link.HeadShape = ArrowHeads.None;
                }
            }

            if (workStationTotalNode != null)
            {
                workStationTotalNode.Text = workstationCount.ToString() ?? "";
            }

            // Links run from the domain name node to the servers, workstations and printers icons.
            // AddDomainGraph later moves their start to the name node's final center and keeps
            // their end x.
            DiagramLink link2 = doc.Factory.CreateDiagramLink(domainNode, serversImgNode);
            link2.Style = LinkStyle.Bezier;
            link2.SegmentCount = 3;
            link2.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + shapeHeight);
            link2.ControlPoints[1] = new PointF(maxX / 2, y);
            // This is half the shape width, truncated by integer division before rounding, so 15
            // gives 7.
            float offset = (float)Math.Round(Convert.ToSingle(shapeWidth / 2));
            link2.ControlPoints[2] = new PointF(serversImgNode.Bounds.X + offset, y);
            link2.ControlPoints[3] = new PointF(serversImgNode.Bounds.X + offset, serversImgNode.Bounds.Y);
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                link2.HeadShape = ArrowHeads.None;
            }

            DiagramLink link21 = doc.Factory.CreateDiagramLink(domainNode, workStationImgNode);
            link21.Style = LinkStyle.Bezier;
            link21.SegmentCount = 3;
            link21.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + shapeHeight);
            link21.ControlPoints[1] = new PointF(maxX / 2, y);
            link21.ControlPoints[2] = new PointF(workStationImgNode.Bounds.X + offset, y);
            // The workstations link ends 10 below y rather than at the icon top.
            link21.ControlPoints[3] = new PointF(link21.ControlPoints[2].X, y + 10);
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                link21.HeadShape = ArrowHeads.None;
            }

            // printer plumbing
            DiagramLink link22 = doc.Factory.CreateDiagramLink(domainNode, printerImgNode);
            link22.Style = LinkStyle.Bezier;
            link22.SegmentCount = 3;
            link22.ControlPoints[0] = new PointF(maxX / 2, domainNode.Bounds.Y + shapeHeight);
            link22.ControlPoints[1] = new PointF(maxX / 2, y);
            link22.ControlPoints[2] = new PointF(printerImgNode.Bounds.X + offset, y);
            link22.ControlPoints[3] = new PointF(link22.ControlPoints[2].X, y);
            if (!string.IsNullOrEmpty(selectedOsName))
            {
                link22.HeadShape = ArrowHeads.None;
            }

            // Only AddDomainGraph's running total receives this value.
            return maxX;
        }

        public static void AddComputersDetails(WordDocument document, NetworkAssessmentModel data, string os, List<Computer> computers)
        {
            // Builds a separate small diagram card for each computer, with an icon, its name and a
            // details block. Each card is rendered and appended as its own picture, which
            // AddBmpToDoc scales to the full picture box. The scan dictionary is rebuilt on each
            // call.
            Dictionary<string, List<Msba>> msbaDict = GetMsbaDictionary(data);
            Image workstationImg = Properties.Resources.vsd_workstation;

            int itemsPerLine = 7;
            string val = string.Empty;
            string key = string.Empty;
            // os has the domain|OS form; its domain part is joined to the computer name to find
            // that computer's scan results.
            if (!string.IsNullOrEmpty(os))
            {
                string[] arr = os.Split('|');
                key = arr[0];
                val = arr[1];
            }

            for (int idx = 0; idx < computers.Count; idx ++)
            {
                Computer computer = computers[idx];
                bool hasSevere = false;
                bool hasPotential = false;
                bool hasStrong = false;
                int numsevere = 0;
                int numpotential = 0;
                string domainHostname = key + "|" + computer.Name;
                int missingUpdates = 0;
                // Computers with no matching scan keep all counts at zero and get a white icon.
                if (msbaDict.ContainsKey(domainHostname))
                {
                    List<Msba> msbaList = msbaDict[domainHostname];

                    foreach (Msba m in msbaList)
                    {
                        // Checks run in order: an exact Strong Security match sets the green flag.
                        // Otherwise POTENTIAL is tested before SEVERE, so an assessment containing
                        // both words counts as potential.
                        if (m.Assessment == "Strong Security")
                        {
                            hasStrong = true;
                        }
                        else if (m.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            numpotential = numpotential + 1;
                            hasPotential = true;
                        }
                        else if (m.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            hasSevere = true;
                            numsevere = numsevere + 1;
                        }

                        // Every whole number in each issue's Result text, split on spaces, is
                        // added to missingUpdates; other tokens fail to convert and are skipped.
                        // Example: 3 updates missing adds 3, and 5 of 12 adds 17.
                        foreach (MbsaIssue issue in m.IssueList)
                        {
                            if (!string.IsNullOrEmpty(issue.Result))
                            {
                                string[] arr = issue.Result.Split(' ');
                                foreach (string s in arr)
                                {
                                    try
                                    {
                                        int mu = Convert.ToInt32(s);
                                        missingUpdates = missingUpdates + mu;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }

                Diagram doc = new Diagram();
                doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

                int shapeHeight = 20;
                int innerx = 0;
                int innery = 0;
                ShapeNode workStationImgNode = doc.Factory.CreateShapeNode(innerx, innery, 80, 30);
                workStationImgNode.Image = workstationImg;
                workStationImgNode.ImageAlign = ImageAlign.TopCenter;
                // Color priority is green for any strong result, even when severe ones exist, then
                // red, then yellow, and white when none apply.
                if (hasStrong)
                {
                    workStationImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Green);
                    workStationImgNode.Pen = new Pen(Color.Green);
                }
                else if (hasSevere)
                {
                    workStationImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Red);
                    workStationImgNode.Pen = new Pen(Color.Red);
                }
                else if (hasPotential)
                {
                    workStationImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
                    workStationImgNode.Pen = new Pen(Color.Yellow);
                }
                else
                {
                    workStationImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                    workStationImgNode.Pen = new Pen(Color.White);
                }
                workStationImgNode.Shape = Shapes.Rectangle;

                ShapeNode name = doc.Factory.CreateShapeNode(innerx, innery + 30, 80, shapeHeight);
                ShapeNode details = doc.Factory.CreateShapeNode(innerx, innery + 50, 80, 50);

                StringBuilder sb = new StringBuilder();
                foreach (Nic nic in computer.Nics)
                {
                    if (!string.IsNullOrEmpty(nic.IpAddresses) && nic.IpAddresses != "0.0.0.0")
                    {
                        sb.Append(nic.IpAddresses + Environment.NewLine);
                    }
                }

                if (sb.Length > 0)
                {
                    sb.Length = sb.Length - Environment.NewLine.Length;
                }
                else
                {
                    if (computer.IpAddresses != "0.0.0.0")
                    {
                        sb = new StringBuilder(computer.IpAddresses);
                    }
                }

                name.Text = computer.Name;
                name.Font = new System.Drawing.Font("arial", 28);
                name.Font = new System.Drawing.Font(name.Font, System.Drawing.FontStyle.Bold);
                name.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                name.Pen = new Pen(Color.White);
                name.Shape = Shapes.Rectangle;

                // The run date uses the short date pattern of the thread culture set in
                // GenerateAssessmentDiagrams.
                details.Text = sb.ToString() + Environment.NewLine + data.RunDate.ToString("d") + Environment.NewLine + IL8NHelper._getstring(category,"S11", "Severe Risks")+": " + numsevere + Environment.NewLine + IL8NHelper._getstring(category,"S12", "Potential Risks")+": " + numpotential + Environment.NewLine + IL8NHelper._getstring(category,"S13", "Missing Updates")+": " + missingUpdates;
                details.Font = new System.Drawing.Font("arial", 20);
                details.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                details.Pen = new Pen(Color.White);
                details.Shape = Shapes.Rectangle;

                // Each card is rendered on its own, so a chunk of computers becomes that many
                // pictures in sequence.
                System.Drawing.Bitmap bmp = doc.CreateImage();
                LargeAssessmentVsd.AddBmpToDoc(document, bmp);
            }
        }

        /// <summary>
        /// Lays out each printer as an icon, a bold name and server text, in a grid of seven per
        /// row starting 60 below y. Returns the last row's y plus 80, or y when the list is empty.
        /// Example: y 300 with 8 printers puts row one at 360 and the eighth printer at (10, 480),
        /// returning 560.
        /// </summary>
        public static int AddPrinterDetails(Diagram doc, NetworkAssessmentModel data, List<Printer> printers, int y)
        {
            int maxY = y;
            Image printerImg = Properties.Resources.vsd_printer;
            y += 60;
            int itemsPerLine = 7;
            string val = string.Empty;
            string key = string.Empty;
            for (int idx = 0; idx < printers.Count; idx++)
            {
                Printer printer = printers[idx];

                // A new row starts with every seventh printer, 120 lower than the last.
                if ((idx > 0) && (idx % itemsPerLine == 0))
                {
                    y += 120;
                }

                // Columns are 100 apart, starting at leftMargin.
                int nodeX = leftMargin + (idx % itemsPerLine * 100);
                ShapeNode printerImgNode = doc.Factory.CreateShapeNode(nodeX, y, 80, 30);
                printerImgNode.Image = printerImg;
                printerImgNode.ImageAlign = ImageAlign.TopCenter;
                printerImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                printerImgNode.Pen = new Pen(Color.White);
                printerImgNode.Shape = Shapes.Rectangle;

                ShapeNode name = doc.Factory.CreateShapeNode(nodeX, y + 30, 80, 20);
                ShapeNode details = doc.Factory.CreateShapeNode(nodeX, y + 50, 80, 50);

                StringBuilder sb = new StringBuilder();
                name.Text = printer.Name;
                name.Font = new System.Drawing.Font("arial", 28);
                name.Font = new System.Drawing.Font(name.Font, System.Drawing.FontStyle.Bold);
                name.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                name.Pen = new Pen(Color.White);
                name.Shape = Shapes.Rectangle;

                details.Text = printer.Server;
                details.Font = new System.Drawing.Font("arial", 20);
                details.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                details.Pen = new Pen(Color.White);
                details.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Uses the same grid as AddPrinterDetails, but the bold line is the printer's Ip and the
        /// details show Server and Comment on two lines.
        /// </summary>
        public static int AddNonadprinterDetails(Diagram doc, NetworkAssessmentModel data, List<Printer> printers, int y)
        {
            int maxY = y;
            Image printerImg = Properties.Resources.vsd_printer;
            y += 60;
            int itemsPerLine = 7;
            string val = string.Empty;
            string key = string.Empty;
            for (int idx = 0; idx < printers.Count; idx++)
            {
                Printer printer = printers[idx];

                if ((idx > 0) && (idx % itemsPerLine == 0))
                {
                    y += 120;
                }

                int nodeX = leftMargin + (idx % itemsPerLine * 100);
                ShapeNode printerImgNode = doc.Factory.CreateShapeNode(nodeX, y, 80, 30);
                printerImgNode.Image = printerImg;
                printerImgNode.ImageAlign = ImageAlign.TopCenter;
                printerImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                printerImgNode.Pen = new Pen(Color.White);
                printerImgNode.Shape = Shapes.Rectangle;

                ShapeNode name = doc.Factory.CreateShapeNode(nodeX, y + 30, 80, 20);
                ShapeNode details = doc.Factory.CreateShapeNode(nodeX, y + 50, 80, 50);

                StringBuilder sb = new StringBuilder();
                name.Text = printer.Ip;
                name.Font = new System.Drawing.Font("arial", 28);
                name.Font = new System.Drawing.Font(name.Font, System.Drawing.FontStyle.Bold);
                name.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                name.Pen = new Pen(Color.White);
                name.Shape = Shapes.Rectangle;

                details.Text = printer.Server + Environment.NewLine + printer.Comment;
                details.Font = new System.Drawing.Font("arial", 20);
                details.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                details.Pen = new Pen(Color.White);
                details.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Shows each scan record whose NonAd is not FALSE, compared case-insensitively, as an icon
        /// with its Ip in the same seven-per-row grid. Returns a y computed the same way.
        /// </summary>
        public static int AddDeviceDetails(Diagram doc, NetworkAssessmentModel data, int y)
        {
            int maxY = y;
            Image deviceImg = Properties.Resources.vsd_netdev;
            y += 60;
            int itemsPerLine = 7;
            string val = string.Empty;
            string key = string.Empty;
            List<ScanRecord> devices = new List<ScanRecord>();
            foreach (ScanRecord record in data.ScanRecords)
            {
                // NonAd must be non-null here. GenerateAssessmentDiagrams sets empty values to
                // TRUE before this runs, so those records are shown.
                if (record.NonAd.ToUpper() == "FALSE")
                {
                    continue;
                }

                devices.Add(record);
            }

            for (int idx = 0; idx < devices.Count; idx++)
            {
                ScanRecord device = devices[idx];

                if ((idx > 0) && (idx % itemsPerLine == 0))
                {
                    y += 120;
                }

                int nodeX = leftMargin + (idx % itemsPerLine * 100);
                ShapeNode nodeImgNode = doc.Factory.CreateShapeNode(nodeX, y, 80, 30);
                nodeImgNode.Image = deviceImg;
                nodeImgNode.ImageAlign = ImageAlign.TopCenter;
                nodeImgNode.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                nodeImgNode.Pen = new Pen(Color.White);
                nodeImgNode.Shape = Shapes.Rectangle;

                ShapeNode name = doc.Factory.CreateShapeNode(nodeX, y + 30, 80, 20);

                name.Text = device.Ip;
                name.Font = new System.Drawing.Font("arial", 28);
                name.Font = new System.Drawing.Font(name.Font, System.Drawing.FontStyle.Bold);
                name.Brush = new MindFusion.Drawing.SolidBrush(Color.White);
                name.Pen = new Pen(Color.White);
                name.Shape = Shapes.Rectangle;

                maxY = y + 80;
            }
            return maxY;
        }

        /// <summary>
        /// Generates the assessment diagrams.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <param name="data">Data.</param>
        public static void GenerateAssessmentDiagrams(WordDocument document, NetworkAssessmentModel data, bool onlySummary, VulnerabilityScan vulnData)
        {
            // Builds all diagram pages into document. It sets the thread culture and counts
            // devices and networked printers. When domains exist it adds the overview and the
            // per-domain pages, and it always adds the non-A/D printer and device pages.
            System.Globalization.CultureInfo oldculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try {
                // An empty data.Culture selects en-US. An unknown culture name throws, and the
                // exception is ignored, leaving the thread culture unchanged. The culture shapes
                // the date on the computer cards.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
            } catch {}

            Diagram doc = new Diagram();
            doc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

            // Empty NonAd values are set to TRUE on the records themselves, so those records count
            // here and appear on the device page; records marked FALSE are excluded.
            int numdevices = 0;
            foreach (ScanRecord record in data.ScanRecords)
            {
                if (string.IsNullOrEmpty(record.NonAd))
                {
                    record.NonAd = "TRUE";
                }

                if (record.NonAd.ToUpper() == "FALSE")
                {
                    continue;
                }

                numdevices++;
            }

            int numprinters = 0;
            // Only printer groups whose key starts with Networked are counted and collected. They
            // feed the non-A/D count in the overview labels and the non-A/D printer page.
            Dictionary<string, List<Printer>> printerData = data.GetAllPrinters();
            List<Printer> allprinters = new List<Printer>();
            foreach (string k in printerData.Keys)
            {
                if (k.StartsWith("Networked"))
                {
                    numprinters += printerData[k].Count;
                    allprinters.AddRange(printerData[k]);
                }
            }

            int maxY = 0;
            if (data.Domains.Count > 0)
            {
                // The overview graph is drawn at y 50 with no selected group and rendered as the
                // first picture.
                maxY = AddDomainGraph(doc, data, null, 50, numdevices, numprinters);

                Bitmap bmp = doc.CreateImage();
                AddBmpToDoc(document, bmp);
                OfficeWordAPIUtil.AddPageBreak(document);

                foreach (Domain d in data.Domains)
                {
                    Dictionary<string, List<Computer>> osDict = GetOsDictionary(d, data.RunDate);
                    List<string> winLst = new List<string>();
                    List<string> serverList = new List<string>();

                    // Keys containing SERVER anywhere, the domain part included, go last, so
                    // workstation groups come first.
                    foreach (string key in osDict.Keys)
                    {
                        if (key.ToUpper().Contains("SERVER"))
                        {
                            serverList.Add(key);
                        }
                        else
                        {
                            winLst.Add(key);
                        }
                    }

                    List<string> allOsList = new List<string>();
                    allOsList.AddRange(winLst);
                    allOsList.AddRange(serverList);

                    foreach (var key in allOsList)
                    {
                        // Each group starts with a compact graph that highlights that key.
                        Diagram itterDoc = new Diagram();
                        itterDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                        maxY = 50;
                        maxY = AddDomainGraph(itterDoc, data, key, maxY, numdevices, numprinters);
                        List<Computer> computers = osDict[key];
                        // Computers are split into chunks of 28, each followed by a page break.
                        // Example: 60 computers give chunks starting at 0, 28 and 56, the last
                        // holding 4.
                        int itemsOnPage = 28;
                        for (int i = 0; i < computers.Count; i = i + itemsOnPage)
                        {
                            // Chunks after the first render a new blank diagram in place of the
                            // graph.
                            if (i > 0)
                            {
                                itterDoc = new Diagram();
                                itterDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                                maxY = 50;
                            }
                            List<Computer> computerList = new List<Computer>();
                            int cnt = i;
                            int nextRange = itemsOnPage;
                            if (cnt + nextRange > computers.Count)
                            {
                                nextRange = computers.Count - cnt;
                            }
                            computerList.AddRange(computers.GetRange(i, nextRange));

                            // The graph picture is added before the chunk's computer cards.
                            Bitmap bmp4 = itterDoc.CreateImage();
                            AddBmpToDoc(document, bmp4);

                            LargeAssessmentVsd.AddComputersDetails(document, data, key, computerList);
                            OfficeWordAPIUtil.AddPageBreak(document);
                        }
                    }

                    // add printers
                    Diagram printerDoc = new Diagram();
                    // The per-domain printers page has a compact graph with the printers label,
                    // and the domain's printers are drawn on the same diagram below it.
                    printerDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
                    maxY = 50;
                    maxY = AddDomainGraph(printerDoc, data, IL8NHelper._getstring(category, "S8", "Printers")+"| ", maxY, numdevices, numprinters);
                    maxY = AddPrinterDetails(printerDoc, data, d.Printers, maxY + 10);
                    maxY = maxY + 50;

                    Bitmap bmp6 = printerDoc.CreateImage();
                    AddBmpToDoc(document, bmp6);
                    OfficeWordAPIUtil.AddPageBreak(document);
                }
            }

            // add non a/D printers
            Diagram nonadprinterDoc = new Diagram();
            // The non-A/D printers page is always added and uses the networked printers collected
            // above.
            nonadprinterDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
            maxY = 50;
            // The printer grid begins 70 below the y this graph returns.
            maxY = AddDomainGraph(nonadprinterDoc, data, IL8NHelper._getstring(category, "S10", "Non A/D Printers") + "| ", maxY, numdevices, numprinters);
            maxY = AddNonadprinterDetails(nonadprinterDoc, data, allprinters, maxY + 10);
            maxY = maxY + 50;

            Bitmap bmpnonadprinter = nonadprinterDoc.CreateImage();
            AddBmpToDoc(document, bmpnonadprinter);
            OfficeWordAPIUtil.AddPageBreak(document);

            // add network devices
            Diagram deviceDoc = new Diagram();
            // The network devices page holds the graph plus one node for each scan record not
            // marked FALSE.
            deviceDoc.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
            maxY = 50;
            maxY = AddDomainGraph(deviceDoc, data, IL8NHelper._getstring(category, "S14", "Network Devices") + "| ", maxY, numdevices, numprinters);
            maxY = AddDeviceDetails(deviceDoc, data, maxY + 10);
            maxY = maxY + 50;

            Bitmap bmp7 = deviceDoc.CreateImage();
            AddBmpToDoc(document, bmp7);
            OfficeWordAPIUtil.AddPageBreak(document);
        }
    }
}
