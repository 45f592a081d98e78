/*
 * Builds a landscape Word report of a scanned network's layer 2/3 topology, and can also render
 * the same map as a single image. The Build methods turn scan records into MindFusion nodes and
 * links, using each switch's port, MAC and interface-type tables and a MAC-to-IP map; the Generate
 * methods lay those diagrams out with a spring layout and render them to bitmaps.
 * GenerateAssessmentDiagramDocument produces, in order, a table of contents, the complete map, the
 * map cut into page-sized sections, major-device and per-switch maps, and two appendices. State is
 * kept in static fields: a cached full diagram, shared icons, and each record's shapeNode
 * back-reference.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word.Tables;
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public class NetworkLayer23Diagram2
	{
      /// <summary>
      /// Category key passed to every IL8NHelper._getstring call here; each localized string is
      /// looked up under this name plus its own id (S1, S2, ...), with the English text beside it
      /// as the fallback.
      /// </summary>
      private static string category = "Layer23 Diagram Report";

      /// <summary>
      /// Device icons shared by every diagram this class builds. GenerateFullDiagram and
      /// GenerateMajorDevicesDiagram overwrite these fields with copies resized to fit 150x75.
      /// After the first build they therefore hold the resized images, and CreateShapeNode reads
      /// whichever image is current.
      /// </summary>
      private static Image routerImage = NetworkAssessment.Properties.Resources.sd_router;
      private static Image switchImage = NetworkAssessment.Properties.Resources.sd_switch;
      /// <summary>
      /// Resized only by GenerateMajorDevicesDiagram. A full diagram built before any major-devices
      /// diagram therefore draws hubs at the resource's own size, because hub nodes there are sized
      /// from hubImage.Width and hubImage.Height.
      /// </summary>
      private static Image hubImage = NetworkAssessment.Properties.Resources.sd_hub;
      private static Image serverImage = NetworkAssessment.Properties.Resources.sd_server;
      private static Image workstationImage = NetworkAssessment.Properties.Resources.sd_workstation;
      private static Image printerImage = NetworkAssessment.Properties.Resources.sd_printer;
      public static Color _colorAlternateRowColor = Color.FromArgb(218, 238, 243);
      public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
      /// <summary>
      /// Style of the document being built. GenerateAssessmentDiagramDocument assigns it from
      /// data.reportStyle. Because it is static, it keeps the last run's style between calls.
      /// </summary>
      static NetworkAssessment.style.IReportStyle _reportStyle = null;

      /// <summary>
      /// Centers text on both axes within a rectangle; SubDivideImage uses it to draw each section
      /// number in the middle of its grid cell.
      /// </summary>
      public static StringFormat centerStringFormat = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };

      /// <summary>
      /// White fill for switch and router nodes. The pen width on the next line is the outline
      /// width DecorateDiagram gives switches and routers.
      /// </summary>
      public static Color majorDeviceColor = Color.FromArgb(255, 255, 255);
      static float majorDevicePenWidth = 2;
      /// <summary>
      /// Serves two roles. It is the minimum data.fullDiagramElementsCreate count for producing map
      /// sections: with 10, a map built from 9 elements gets only a notice. It is also the per-step
      /// channel increment in GetColorGradient.
      /// </summary>
      public const int subDividedSectionElements = 10;

      /// <summary>
      /// Cache used by GenerateFullDiagram. Once set, every later call returns this same instance
      /// whatever its arguments, and the scan records keep shapeNode links into it.
      /// DisposeFullDiagramReport disposes it and resets it to null, so the next call rebuilds from
      /// the current data.
      /// </summary>
      private static MindFusion.Diagramming.Diagram fullNetworkDiagram = null;

      /// <summary>
      /// Palette for switch outlines and their links. GetSwitchColorGradient indexes it by count %
      /// 8, so counts 0 and 8 get the same first color.
      /// </summary>
      private static Color[] switchColors = { Color.FromArgb(10, 45, 155), Color.FromArgb(0, 100, 100), Color.FromArgb(100, 0, 100), Color.FromArgb(255, 100, 0), Color.FromArgb(45, 155, 0), Color.FromArgb(8, 0, 100), Color.FromArgb(255, 55, 0), Color.FromArgb(155, 0, 100), Color.FromArgb(95, 205, 0) };

      #region ARTIFACT GENERATION FUNCTIONS
      /// <summary>
      /// Renders the Word report into memory and returns its bytes.
      /// GenerateAssessmentDiagramDocument catches its own exceptions and does not rethrow. If
      /// generation fails before the final save, this returns an empty array.
      /// </summary>
      public static byte[] GenerateAssessmentDocumentBytes(NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.SQLite.Data.AssessmentData data, bool tryToLinkSwitches)
      {
         MemoryStream stream = new MemoryStream();
         GenerateAssessmentDiagramDocument(theme, data, stream, tryToLinkSwitches);
         return stream.ToArray();
      }

      /// <summary>
      /// Renders the complete network map as one bitmap, encoded as TIFF with 300 dpi metadata. Any
      /// exception is logged through ReportLogger and null is returned. Because GenerateFullDiagram
      /// caches its result, this may reuse a map already built for a document, and the bounds
      /// change below alters that cached diagram as well.
      /// </summary>
      public static byte[] GenerateAssessmentDiagramJpegBytes(NetworkAssessment.SQLite.Data.AssessmentData data, float width, float height, bool tryToLinkSwitches)
      {
         try
         {
            // Passes node distance 150 and isForPngReport true. When the cache is already filled,
            // GenerateFullDiagram returns before reading either argument.
            MindFusion.Diagramming.Diagram diagram = GenerateFullDiagram(data, 150, true, tryToLinkSwitches);
            // If the fitted bounds start left of or above zero, they are moved to the origin, with
            // width and height truncated to whole units. Example: (-120, 40, 3000.6, 2000.2)
            // becomes (0, 0, 3000, 2000).
            if (diagram.Bounds.X < 0 || diagram.Bounds.Y < 0)
            {
               diagram.Bounds = new RectangleF(0, 0, (int) diagram.Bounds.Width, (int) diagram.Bounds.Height);
            }

            // Scale percentage passed to CreateImage. It is 100 normally and 50 when either side
            // exceeds 5000 units; a 6000x3000 map renders at 50.
            float scaling = 100;
            if (diagram.Bounds.Width > 5000 || diagram.Bounds.Height > 5000)
            {
               scaling = 50;
            }

            Bitmap bmp = diagram.CreateImage(diagram.Bounds, scaling);
            // Only the resolution metadata changes; the pixel dimensions come from CreateImage.
            bmp.SetResolution(300, 300);
            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Tiff);
            return stream.ToArray();
         }
         catch (Exception e)
         {
            NetworkAssessment.Util.ReportLogger.Log(e);
         }

         return null;
      }

      public static void GenerateAssessmentDiagramDocument(NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.SQLite.Data.AssessmentData data, System.IO.Stream outStream, bool tryToLinkSwitches)
      {
         // The thread culture is switched to data.culture, or to en-US when that is null or empty,
         // so that formatted text follows it; it is restored at the end. An invalid culture name
         // throws into the empty catch, which leaves the current culture unchanged.
         var cultureThreadBefore = System.Threading.Thread.CurrentThread.CurrentCulture;

         try { if (String.IsNullOrEmpty(data.culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"); else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture); } catch { }

         // _reportStyle now refers to the same object as data.reportStyle. The landscape flag and
         // the header padding of 179 set below therefore apply to data.reportStyle too.
         _reportStyle = data.reportStyle;
         _reportStyle.SetRunDateAd(data, false);
         data.reportStyle.SetRunDateAd(data, false);

         _reportStyle.IsLandscape = true;
         _reportStyle.HeaderPadding = 179;

         try
         {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil _u = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
            Reports.Util.ChartsAndGraphs _cg = new Reports.Util.ChartsAndGraphs(theme);


            // The document gets one section with the shared margins and the style's landscape page
            // size. Style definitions come from ReportModernUtil, and the headings added later
            // refer to them by name ("Heading 1", "Heading 2").
            Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
            Independentsoft.Office.Word.Sections.PageMargins pageMargins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
            Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
            section1.PageMargins = pageMargins;
            section1.PageSize = _reportStyle.GetLandscapePageSize();
            doc.Body.Section = section1;
            doc.StyleDefinitions = NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();

            _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8N.IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Diagram"), IL8N.IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"), _reportStyle, theme, "");

            // The two-line report name is set on the style just before AddCoverTable, which
            // receives only the document.
            _reportStyle.ReportName = new System.Collections.Generic.List<string>() { IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8N.IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Diagram") };
            _reportStyle.AddCoverTable(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            // Fills data.scanRecords. The major-device list, every diagram and both appendices
            // read this list.
            data.LoadAllScanRecords();

            // The major-device list. Later loops still test scanRecord.isSwitch on each entry, so
            // only entries whose record is a switch get their own section. An empty list removes
            // the Major Devices and Switch Connections chapters and moves both appendices two
            // numbers down.
            List<NetworkDevice> networkDevices = SQLite.Data.AssessmentData.GetSwitchesAndRouters(data.scanRecords);


            // Pixel size of each map section cut from the rendered full map. SubDivideImage pads
            // the map to whole multiples of these values.
            double maxDocOnPageWidth = 2700;
            double maxDocOnPageHeight = 1500;

            // Either builds the full diagram now or returns it from the static cache. A build also
            // sets data.fullDiagramElementsCreate and each record's shapeNode, and both are read
            // later in this method.
            MindFusion.Diagramming.Diagram diagram = GenerateFullDiagram(data, tryToLinkSwitches);

            // The map is rendered once, with its longer side capped near 5000, and then cut into
            // sections. dictBitmaps holds "Full" plus one "Section-n" entry per cell, or nothing
            // at all if every retry failed.
            Bitmap orgBitmap = CreateImageUnder5000(diagram);
            var dictBitmaps = SubDivideImageWithRetries(orgBitmap, (int) maxDocOnPageWidth, (int) maxDocOnPageHeight);

            List<System.Collections.Generic.KeyValuePair<string, string>> subDividedSectionBookmarks = new List<KeyValuePair<string, string>>();

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int appendixI_DevNum = 1;
            int num = 3;
            // There are two table-of-contents forms. The modernized helper takes a chapter
            // bookmark, its number and a list of child bookmarks. The classic branch adds one
            // hyperlink per line with a "n - " prefix, and uses indent level 1 for children.
            if (NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
               NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                  "FullDiagram",
                  IL8N.IL8NHelper._getstring(category, "S5", "Complete Network Map"),
                  1,
                  doc, null);

               // This is the same threshold test the body applies before calling
               // AddSubDividedDiagrams, so section links exist only when section pages are
               // written.
               if (data.fullDiagramElementsCreate >= subDividedSectionElements)
               {
                  // dictBitmaps holds "Full" plus N sections, so x runs from 1 to N. Example: a
                  // 2x3 grid gives Count 7 and links Sub1 through Sub6, matching the bookmarks
                  // AddSubDividedDiagrams writes.
                  for (int x = 1; x < dictBitmaps.Count; x++)
                  {
                     subDividedSectionBookmarks.Add(
                        new KeyValuePair<string, string>(
                           "Sub" + x, "2." + x + " - " + IL8N.IL8NHelper._getstring(category, "S7", "Map Section") + " " + x));
                  }
               }

               NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                  "SubDiagram",
                  IL8N.IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"),
                  2,
                  doc,
                  subDividedSectionBookmarks);


               if (networkDevices.Count > 0)
               {
                  NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                     "MajorDiagram",
                     IL8N.IL8NHelper._getstring(category, "S8", "Major Devices"),
                     num++,
                     doc, null);

                  appendixI_DevNum = 1;
                  // The same list is reused for each chapter's child links, so it is cleared
                  // before being refilled.
                  subDividedSectionBookmarks.Clear();
                  foreach (NetworkDevice networkDevice in networkDevices)
                  {
                     // Only switches get a device entry, and appendixI_DevNum advances only for
                     // them. This gives Device1, Device2 and so on in list order, the same
                     // sequence the body uses for the per-switch bookmarks.
                     if (networkDevice.scanRecord.isSwitch == false) continue;
                     subDividedSectionBookmarks.Add(
                        new KeyValuePair<string, string>(
                           "Device" + appendixI_DevNum,
                           num + "." + appendixI_DevNum + " - " + ReportLayer23Detailed.GetDeviceIpAndName(networkDevice)));
                     appendixI_DevNum++;
                  }

                  NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                     "SwitchConnections",
                     IL8N.IL8NHelper._getstring(category, "S9", "Switch Connections"),
                     num,
                     doc,
                     subDividedSectionBookmarks);

                  num++;
               }


               NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                  "Appendix",
                  IL8N.IL8NHelper._getstring(category, "S10", "Appendix I - All Devices and IP Addresses"),
                  num++,
                  doc, null);

               // Appendix II always has two children, the SNMP-accessible and not-accessible
               // tables. They are numbered num.1 and num.2 with the current num, e.g. 6.1 and 6.2
               // when major devices exist.
               subDividedSectionBookmarks.Clear();
               subDividedSectionBookmarks.Add(
                  new KeyValuePair<string, string>(
                     "SNMP", num + ".1 - " + IL8N.IL8NHelper._getstring(category, "S32", "Accessible via SNMP")));
               subDividedSectionBookmarks.Add(
                  new KeyValuePair<string, string>(
                     "NSNMP", num + ".2 - " + IL8N.IL8NHelper._getstring(category, "S33", "Not Accessible via SNMP")));

               NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                  "AppendixII",
                  IL8N.IL8NHelper._getstring(category, "S30", "Appendix II - Detailed Scan Results"),
                  num,
                  doc,
                  subDividedSectionBookmarks);
            }
            else
            {
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("FullDiagram", IL8N.IL8NHelper._getstring(category, "S5", "Complete Network Map"), "1 - ", doc);
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SubDiagram", IL8N.IL8NHelper._getstring(category, "S6", "Complete Network Map (Sub-divided)"), "2 - ", doc);

               if (data.fullDiagramElementsCreate >= subDividedSectionElements)
               {
                  for (int x = 1; x < dictBitmaps.Count; x++)
                  {
                     NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Sub" + x, IL8N.IL8NHelper._getstring(category, "S7", "Map Section") + " " + x, "2." + x + " - ", doc, 1);
                  }
               }

               if (networkDevices.Count > 0)
               {
                  // num++ + " - " uses the value and then increments it. Major Devices gets 3 and
                  // Switch Connections 4, and the num++ after the device loop leaves 5 for
                  // Appendix I.
                  NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("MajorDiagram", IL8N.IL8NHelper._getstring(category, "S8", "Major Devices"), num++ + " - ", doc);
                  NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SwitchConnections", IL8N.IL8NHelper._getstring(category, "S9", "Switch Connections"), num + " - ", doc);
                  appendixI_DevNum = 1;
                  foreach (NetworkDevice networkDevice in networkDevices)
                  {
                     if (networkDevice.scanRecord.isSwitch == false) continue;

                     NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(
                        "Device" + appendixI_DevNum,
                        ReportLayer23Detailed.GetDeviceIpAndName(networkDevice),
                        num + "." + appendixI_DevNum + " - ",
                        doc, 1);

                     appendixI_DevNum++;
                  }

                  num++;
               }

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Appendix", IL8N.IL8NHelper._getstring(category, "S10", "Appendix I - All Devices and IP Addresses"), num++ + " - ", doc);
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("AppendixII", IL8N.IL8NHelper._getstring(category, "S30", "Appendix II - Detailed Scan Results"), num + " - ", doc);
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SNMP", IL8N.IL8NHelper._getstring(category, "S32", "Accessible via SNMP"), num + ".1 - ", doc, 1);
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("NSNMP", IL8N.IL8NHelper._getstring(category, "S33", "Not Accessible via SNMP"), num + ".2 - ", doc, 1);

            }

            // Width and height thresholds for AddBmpToDoc. A bitmap wider than 864 pixels is
            // placed at a fixed 9-inch width; a narrower one is placed at its own pixel size.
            const int pageWidth = 864;
            const int pageHeight = 480;

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S11", "FullDiagram"), doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8N.IL8NHelper._getstring(category, "S12", "Complete Network Map"), "Heading 1");

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AddDiagramToDoc(diagram, doc, pageWidth, pageHeight, new Independentsoft.Office.Unit() { Type = Independentsoft.Office.UnitType.Inch, Value = 4.5 });



            // Records still lacking a shapeNode after the full-map build are the ones the map does
            // not show. They must be gathered here, before GenerateMajorDevicesDiagram, because
            // that calls ResetScanRecordAdded and clears every shapeNode. If the diagram came from
            // the cache, these values are whatever the last build left.
            List<ScanRecord> nonConnectedDevices = new List<ScanRecord>();

            foreach (ScanRecord scanRecord in data.scanRecords)
            {
               if (scanRecord.shapeNode == null) nonConnectedDevices.Add(scanRecord);
            }

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S13", "SubDiagram"), doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8N.IL8NHelper._getstring(category, "S14", "Complete Network Map (Sub-divided)"), "Heading 1");

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S15", "A high number of devices can make it difficult to view the details of the Complete Network Map in its entirety. For better readability and navigation, we have created a \"master\" map, which is sub-divided into numbered sections. Each section can be viewed on its own. (Sub-divided network maps are not generated for networks containing less than") + " " + subDividedSectionElements + " " + IL8N.IL8NHelper._getstring(category, "S16", "elements") + ").", Independentsoft.Office.Word.HorizontalAlignmentType.Left);

            // Below the threshold, a notice replaces the sections; the earlier paragraph already
            // states the limit using the same constant.
            if (data.fullDiagramElementsCreate >= subDividedSectionElements)
            {
               AddSubDividedDiagrams(doc, dictBitmaps, maxDocOnPageWidth, maxDocOnPageHeight);
            }
            else
            {
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S17", "Sub-divided map not generated. Less than") + " " + subDividedSectionElements + " " + IL8N.IL8NHelper._getstring(category, "S18", "connected devices were found."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true);
            }



            // Body numbering restarts at 3 and follows the same steps as the table of contents, so
            // headings and links agree.
            num = 3;
            if (networkDevices.Count > 0)
            {
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S19", "MajorDiagram"), doc);

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, num++ + " - " + IL8N.IL8NHelper._getstring(category, "S8", "Major Devices"), "Heading 1");

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

               // The major-devices diagram is built fresh on each call. Reusing the local variable
               // does not affect the cached full map held in the static field.
               diagram = GenerateMajorDevicesDiagram(data);

               AddDiagramToDoc(diagram, doc, pageWidth, pageHeight, new Independentsoft.Office.Unit(4.56, Independentsoft.Office.UnitType.Inch));


               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S21", "SwitchConnections"), doc);

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8N.IL8NHelper._getstring(category, "S9", "Switch Connections"), "Heading 1");

               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

               appendixI_DevNum = 1;
               foreach (NetworkDevice networkDevice in networkDevices)
               {
                  if (networkDevice.scanRecord.isSwitch == false) continue;

                  // The first switch's heading follows the chapter heading on the page just
                  // started, so page breaks go only between switches.
                  if (appendixI_DevNum != 1) NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

                  NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S23", "Device") + appendixI_DevNum, doc);

                  NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, num + "." + appendixI_DevNum + " - " + ReportLayer23Detailed.GetDeviceIpAndName(networkDevice), "Heading 2");

                  // Starting node distance 10. GenerateDeviceDiagram raises it by 10 on each retry
                  // while boxes overlap.
                  diagram = GenerateDeviceDiagram(data, networkDevice, 10);
                  AddDiagramToDoc(diagram, doc, pageWidth, pageHeight, new Independentsoft.Office.Unit(4.5, Independentsoft.Office.UnitType.Inch));

                  appendixI_DevNum++;
               }
               num++;
            }

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            // Appendix and AppendixII are added with literal names, the same strings the
            // table-of-contents links point to.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("Appendix", doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, num++ + " - " + IL8N.IL8NHelper._getstring(category, "S10", "Appendix I - All Devices and IP Addresses"), "Heading 1");

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S20", "Below is a list of all discovered computers and network devices including those that we were unable to find connectivity information (gray text). This may be due a lack of responsiveness of the computer itself or other \"hidden\" network devices (i.e., network devices that did not respond to SNMP requests)."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Receives the nonConnectedDevices gathered before any reset. AddAppendix also clears
            // and resets the skip flag on every record.
            AddAppendix(data, networkDevices, nonConnectedDevices, doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("AppendixII", doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8N.IL8NHelper._getstring(category, "S30", "Appendix II - Detailed Scan Results"), "Heading 1");

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AppendixII(doc, data, networkDevices, num);


            // The document is written only if every earlier step succeeded. Any exception jumps to
            // the catch and nothing reaches outStream.
            doc.Save(outStream);
         }
         catch (Exception e)
         {
            Console.WriteLine(e);
         }

         // This restore sits after the try/catch, so the caller's culture comes back whether or
         // not generation failed.
         System.Threading.Thread.CurrentThread.CurrentCulture = cultureThreadBefore;
      }

      /// <summary>
      /// Renders a diagram to a bitmap, scaling it down when either side of its bounds exceeds 5000
      /// units: scale = 5000 / longer side × 100. Example: bounds 8000x3000 give 5000 / 8000 × 100
      /// = 62.5, which is passed to CreateImage as the scale. Bounds within 5000 render at 100.
      /// </summary>
      public static Bitmap CreateImageUnder5000(MindFusion.Diagramming.Diagram diagram)
      {
         float scaling = 100;
         Bitmap bmp;
         if (diagram.Bounds.Width > 5000 || diagram.Bounds.Height > 5000)
         {
            float max = Math.Max(diagram.Bounds.Width, diagram.Bounds.Height);

            float newScaling = (5000 / max) * 100;
            scaling = newScaling;
         }

         bmp = diagram.CreateImage(diagram.Bounds, scaling);
         return bmp;
      }
      #endregion ARTIFACT GENERATION FUNCTIONS

      #region GENERIC NETWORK DIAGRAM FUNCTIONS
      /// <summary>
      /// Adds a diagram to the doc.
      /// </summary>
      public static void AddDiagramToDoc(MindFusion.Diagramming.Diagram diagram, Independentsoft.Office.Word.WordDocument doc, double pageWidth, double pageHeight, Independentsoft.Office.Unit imageHeight)
      {
         // Shares the 5000 cap with the sectioned map. The 600 dpi setting changes only metadata;
         // AddBmpToDoc sizes pictures from pixel width and explicit units.
         Bitmap bmp = CreateImageUnder5000(diagram);

         bmp.SetResolution(600, 600);

         AddBmpToDoc(bmp, doc, pageWidth, pageHeight, false, imageHeight);
      }

      /// <summary>
      /// Same as the full overload, with a default displayed height of 5 inches.
      /// </summary>
      public static void AddBmpToDoc(Bitmap bmp, Independentsoft.Office.Word.WordDocument doc, double pageWidth, double pageHeight, bool withBorder)
      {
         AddBmpToDoc(bmp, doc, pageWidth, pageHeight, withBorder, new Independentsoft.Office.Unit { Value = 5, Type = Independentsoft.Office.UnitType.Inch });
      }

      /// <summary>
      /// Embeds a bitmap as PNG in a new centered paragraph at the end of the body. A bitmap wider
      /// than pageWidth is placed 9 inches wide with imageHeight (5 inches when that is null), plus
      /// a 0.25 mm solid black outline when withBorder is set. A bitmap no wider than pageWidth is
      /// passed with its own pixel width and height and no outline.
      /// </summary>
      public static void AddBmpToDoc(Bitmap bmp, Independentsoft.Office.Word.WordDocument doc, double pageWidth, double pageHeight, bool withBorder, Independentsoft.Office.Unit imageHeight)
      {
         double ratio_width = 0.0;
         double ratio_height = 0.0;
         double ratio_final = 0.0;
         int width = 0;
         width = bmp.Width;
         Independentsoft.Office.Word.DrawingObject picture = null;
         MemoryStream bmpStream = new MemoryStream();
         bmp.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Png);

         // The branch depends on width alone: a 3000x200 bitmap takes it, while an 800x4000 bitmap
         // goes to the else branch.
         if (width > pageWidth)
         {
            ratio_final = (double) width / pageWidth;
            ratio_width = ((double) bmp.Width / pageWidth);
            ratio_height = ((double) bmp.Height / pageHeight);

            int imgWidth = Convert.ToInt32(Math.Round(bmp.Width / ratio_final));
            int imgHeight = Convert.ToInt32(Math.Round(bmp.Height / ratio_final));

            // The larger ratio is the one that fits both sides within pageWidth x pageHeight.
            // Example: 1728x480 against 864x480 gives ratios 2 and 1, so 2 is used and the result
            // is 864x240.
            double useRatio = Math.Max(ratio_height, ratio_width);
            imgWidth = Convert.ToInt32(Math.Round(bmp.Width / useRatio));
            imgHeight = Convert.ToInt32(Math.Round(bmp.Height / useRatio));

            Independentsoft.Office.Drawing.Outline lineType = null;

            if (withBorder)
            {
               lineType = new Independentsoft.Office.Drawing.Outline()
               {
                  SolidFill = new Independentsoft.Office.Drawing.SolidFill
                  {
                     ColorChoice = new Independentsoft.Office.Drawing.SchemeColor
                     {
                        Value = Independentsoft.Office.Drawing.SchemeColorValue.Black
                     }
                  },
                  LineWidth = new Independentsoft.Office.Unit { Value = 0.25, Type = Independentsoft.Office.UnitType.Millimeter },
                  PresetLineDash = Independentsoft.Office.Drawing.PresetLineDash.Solid,
                  CompoundLineType = Independentsoft.Office.Drawing.CompoundLineType.Single
               };
            }
            if (imageHeight != null)
            {
               picture = Graphics.GetPicture(bmpStream.ToArray(), new Independentsoft.Office.Unit(9, Independentsoft.Office.UnitType.Inch), imageHeight, lineType);
            }
            else
            {
               picture = Graphics.GetPicture(bmpStream.ToArray(), new Independentsoft.Office.Unit(9, Independentsoft.Office.UnitType.Inch), new Independentsoft.Office.Unit(5, Independentsoft.Office.UnitType.Inch), lineType);
            }
         }
         else
         {
            picture = Graphics.GetPicture(bmpStream.ToArray(), bmp.Width, bmp.Height);
         }


         // The picture is wrapped in a run inside its own paragraph, which is appended after
         // whatever the body already holds.
         var dr = new Independentsoft.Office.Word.Run();
         dr.Add(picture);

         var p = new Independentsoft.Office.Word.Paragraph();
         p.Add(dr);
         p.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
         doc.Body.Add(p);
      }

      /// <summary>
      /// Scales an image to fit inside size while keeping its aspect ratio, using the smaller of
      /// the two factors. Example: 300x300 into 150x75 gives factors 0.5 and 0.25, so the result is
      /// 75x75. Resizing that result again into 150x75 gives factors 2 and 1 and keeps 75x75, so
      /// the repeated calls from each diagram build leave icon sizes stable apart from integer
      /// truncation.
      /// </summary>
      public static Image resizeImage(Image imgToResize, Size size)
      {
         int sourceWidth = imgToResize.Width;
         int sourceHeight = imgToResize.Height;

         float nPercent = 0;
         float nPercentW = 0;
         float nPercentH = 0;

         nPercentW = ((float) size.Width / (float) sourceWidth);
         nPercentH = ((float) size.Height / (float) sourceHeight);

         if (nPercentH < nPercentW)
            nPercent = nPercentH;
         else
            nPercent = nPercentW;

         int destWidth = (int) (sourceWidth * nPercent);
         int destHeight = (int) (sourceHeight * nPercent);

         Bitmap b = new Bitmap(destWidth, destHeight);
         using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage((Image) b))
         {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
         }

         return (Image) b;
      }
      #endregion GENERIC NETWORK DIAGRAM FUNCTIONS
      #region FULL NETWORK DIAGRAM FUNCTIONS
      /// <summary>
      /// Chooses a palette entry from switchColors by count % 8; startColor plays no part. Example:
      /// count 10 gives index 2.
      /// </summary>
      public static Color GetSwitchColorGradient(Color startColor, int count)
      {
         return switchColors[count % 8];
      }

      /// <summary>
      /// Lightens startColor by count × subDividedSectionElements on each channel and clamps each
      /// channel at 255. Example: start (0,0,255) with count 3 gives (30,30,255); count 20 gives
      /// (200,200,255).
      /// </summary>
      public static Color GetColorGradient(Color startColor, int count)
      {
         int x = startColor.R + (count * subDividedSectionElements);
         int y = startColor.G + (count * subDividedSectionElements);
         int z = startColor.B + (count * subDividedSectionElements);

         x = Math.Min(x, 255);
         y = Math.Min(y, 255);
         z = Math.Min(z, 255);

         Color newColor = Color.FromArgb(x, y, z);

         return newColor;
      }


      /// <summary>
      /// Colors a built diagram by node role, read from the Tag strings set by CreateShapeNode and
      /// the hub builders. HUB and L2HUB nodes are found only as link endpoints, while switches and
      /// routers are also taken from the node list. Groups are styled in the order hubs, L2HUB
      /// nodes, switches, routers, each overwriting link colors set earlier. A hub-to-switch link
      /// therefore ends up in the switch's color.
      /// </summary>
      public static void DecorateDiagram(MindFusion.Diagramming.Diagram doc)
      {
         const float dashOffset = 2000;
         var dashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

         List<MindFusion.Diagramming.DiagramNode> macHub = new List<MindFusion.Diagramming.DiagramNode>();
         List<MindFusion.Diagramming.DiagramNode> hub = new List<MindFusion.Diagramming.DiagramNode>();
         List<MindFusion.Diagramming.DiagramNode> switches = new List<MindFusion.Diagramming.DiagramNode>();
         List<MindFusion.Diagramming.DiagramNode> routers = new List<MindFusion.Diagramming.DiagramNode>();

         foreach (MindFusion.Diagramming.DiagramLink link in doc.Links)
         {
            // ZBottom moves each link to the bottom of the z-order, so lines pass behind node
            // images.
            link.ZBottom();
            // ?.ToString() ?? "" makes untagged nodes compare as an empty string. The Contains
            // checks keep each node once even when several links share it.
            if ((link.Destination.Tag?.ToString() ?? "") == "L2HUB")                   if (!macHub.Contains(link.Destination)) macHub.Add(link.Destination);
            if ((link.Origin.Tag?.ToString() ?? "") == "L2HUB")                        if (!macHub.Contains(link.Origin)) macHub.Add(link.Origin);
            if ((link.Destination.Tag?.ToString() ?? "") == "HUB")                        if (!hub.Contains(link.Destination)) hub.Add(link.Destination);
            if ((link.Origin.Tag?.ToString() ?? "") == "HUB")                        if (!hub.Contains(link.Origin)) hub.Add(link.Origin);
            if ((link.Destination.Tag?.ToString() ?? "") == "SWITCH") if (!switches.Contains(link.Destination)) switches.Add(link.Destination);
            if ((link.Origin.Tag?.ToString() ?? "") == "SWITCH")      if (!switches.Contains(link.Origin)) switches.Add(link.Origin);
            if ((link.Destination.Tag?.ToString() ?? "") == "ROUTER") if (!routers.Contains(link.Destination)) routers.Add(link.Destination);
            if ((link.Origin.Tag?.ToString() ?? "") == "ROUTER")      if (!routers.Contains(link.Origin)) routers.Add(link.Origin);
         }

         // Adds switches and routers that have no links, so they are styled as well.
         foreach (MindFusion.Diagramming.DiagramNode node in doc.Nodes)
         {
            if ((node.Tag?.ToString() ?? "") == "ROUTER")
            {
               if (!routers.Contains(node)) routers.Add(node);
            }
            else if ((node.Tag?.ToString() ?? "") == "SWITCH")
            {
               if (!switches.Contains(node)) switches.Add(node);
            }
         }

         int maxStops = hub.Count + switches.Count + routers.Count;


         // hubGradient is shared by the HUB and L2HUB loops, and switchGradient by the switch and
         // router loops. Routers therefore continue the count where switches stopped.
         int hubGradient = 0;
         int switchGradient = 0;
         int routerGradient = 0;

         int continuousCount = 0;

         foreach (MindFusion.Diagramming.DiagramNode node in hub)
         {
            Color maxColorComingOFMaxDevice = GetColorGradient(Color.FromArgb(0, 0, 255), hubGradient);



            foreach (MindFusion.Diagramming.DiagramLink link in node.GetAllLinks())
            {
               link.Brush = new MindFusion.Drawing.SolidBrush(maxColorComingOFMaxDevice);
               link.Pen = new MindFusion.Drawing.Pen(maxColorComingOFMaxDevice);
            }
            continuousCount++;
            hubGradient++;
            // Wraps after 20, so counts run from 0 to 20 and the lightest hub color is
            // (200,200,255).
            if (hubGradient > 20) hubGradient = 0;
         }
         foreach (MindFusion.Diagramming.DiagramNode node in macHub)
         {
            Color maxColorComingOFMaxDevice = GetColorGradient(Color.FromArgb(0, 0, 255), hubGradient);
            foreach (MindFusion.Diagramming.DiagramLink link in node.GetAllLinks())
            {
               link.Brush = new MindFusion.Drawing.SolidBrush(maxColorComingOFMaxDevice);
               link.Pen = new MindFusion.Drawing.Pen(maxColorComingOFMaxDevice);
            }
            continuousCount++;
            hubGradient++;
            if (hubGradient > 20) hubGradient = 0;
         }
         foreach (MindFusion.Diagramming.DiagramNode node in switches)
         {
            // A switch gets a white fill and an outline from the palette at width 2. Every link
            // touching it takes the same color at width 2.
            node.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);

            Color maxColorComingOFMaxDevice = GetSwitchColorGradient(Color.Black, switchGradient);

            node.Pen = new MindFusion.Drawing.Pen(maxColorComingOFMaxDevice);
            node.Pen.Width = majorDevicePenWidth;
            foreach (MindFusion.Diagramming.DiagramLink link in node.GetAllLinks())
            {
               link.Brush = new MindFusion.Drawing.SolidBrush(maxColorComingOFMaxDevice);
               link.Pen = new MindFusion.Drawing.Pen(maxColorComingOFMaxDevice);
               link.Pen.Width = 2;

               // A link whose origin is tagged L2HUB is drawn dotted, with dash offset 2000.
               if ((link.Origin.Tag?.ToString() ?? "") == "L2HUB")
               {
                  link.Pen.DashStyle = dashStyle;
                  link.Pen.DashOffset = dashOffset;
               }

            }
            continuousCount++;
            switchGradient++;
            // Wraps after 15, so counts run from 0 to 15. With the % 8 palette lookup, counts 3
            // and 11 share a color.
            if (switchGradient > 15) switchGradient = 0;
         }
         foreach (MindFusion.Diagramming.DiagramNode node in routers)
         {
            node.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
            // The router keeps its existing Pen object and only its width changes. Link color is a
            // gray from GetColorGradient on black, using switchGradient as the switches left it:
            // after 3 switches, routers start at (30,30,30).
            node.Pen.Width = majorDevicePenWidth;
            Color maxColorComingOFMaxDevice = GetColorGradient(Color.Black, switchGradient);
            foreach (MindFusion.Diagramming.DiagramLink link in node.GetAllLinks())
            {
               link.Brush = new MindFusion.Drawing.SolidBrush(maxColorComingOFMaxDevice);
               link.Pen = new MindFusion.Drawing.Pen(maxColorComingOFMaxDevice);
               link.Pen.Width = 2;

               if ((link.Origin.Tag?.ToString() ?? "") == "L2HUB")
               {
                  link.Pen.DashStyle = dashStyle;
                  link.Pen.DashOffset = dashOffset;
               }
            }
            continuousCount++;
            switchGradient++;
            if (switchGradient > 15) switchGradient = 0;
         }
      }

      /// <summary>
      /// Returns true once any two distinct nodes intersect. The break leaves only the inner loop,
      /// so the outer loop keeps running. Cost grows with the square of the node count, and
      /// GenerateFullDiagram repeats this check on every retry.
      /// </summary>
      public static bool HasOverlappingBoxes(MindFusion.Diagramming.Diagram doc)
      {
         bool hasOverlap = false;

         foreach (MindFusion.Diagramming.DiagramNode node in doc.Nodes)
         {
            foreach (MindFusion.Diagramming.DiagramNode node2 in doc.Nodes)
            {
               if (node2 == node) continue;

               if (node2.Intersects(node))
               {
                  hasOverlap = true;
                  break;
               }
            }
         }

         return hasOverlap;
      }

      /// <summary>
      /// Uses node distance 150 and isForPngReport false, and is subject to the same cache as the
      /// full overload.
      /// </summary>
      public static MindFusion.Diagramming.Diagram GenerateFullDiagram(NetworkAssessment.SQLite.Data.AssessmentData data, bool tryToLinkSwitches)
      {
         return GenerateFullDiagram(data, 150, false, tryToLinkSwitches);
      }

      static void ArrangeProgress(int i1, int i2)
      {
         string hi = "bar";
      }

      /// <summary>
      /// Builds, styles and lays out the full map, then stores it in fullNetworkDiagram. The cache
      /// field is assigned before building starts, and a filled cache returns before any argument
      /// is read. Steps: MAC map, 5000x5000 working bounds, icon resizing, BuildNetworkDiagram,
      /// DecorateDiagram, spring layout, overlap retries, and finally fitting the bounds to the
      /// items.
      /// </summary>
      public static MindFusion.Diagramming.Diagram GenerateFullDiagram(NetworkAssessment.SQLite.Data.AssessmentData data, float nodeDistance, bool isForPngReport, bool tryToLinkSwitches)
      {
         if (fullNetworkDiagram != null)
         {
            return fullNetworkDiagram;
         }
         fullNetworkDiagram = new MindFusion.Diagramming.Diagram();
         // Keyed by uppercase, dash-separated MAC address; each entry's ipToHostname maps the IPs
         // seen for that MAC to their hostnames.
         Dictionary<string, MacAddressMap2> macAddressMap2 = data.GetMacAddressMapping2();

         /* X,Y,SizeX,SizeY */
         fullNetworkDiagram.Bounds = new RectangleF(0, 0, 5000, 5000);
         fullNetworkDiagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
         fullNetworkDiagram.Font = new System.Drawing.Font("Arial", 15);

         // Icons are fitted into a 150x75 box, height being half the width.
         int imageWidth = 150;
         int imageHeight = (int) (imageWidth / 2);

         serverImage = resizeImage(serverImage, new System.Drawing.Size(imageWidth, imageHeight));
         switchImage = resizeImage(switchImage, new System.Drawing.Size(imageWidth, imageHeight));
         routerImage = resizeImage(routerImage, new System.Drawing.Size(imageWidth, imageHeight));
         printerImage = resizeImage(printerImage, new System.Drawing.Size(imageWidth, imageHeight));
         workstationImage = resizeImage(workstationImage, new System.Drawing.Size(imageWidth, imageHeight));

         // Styling runs before layout. It only sets pens, brushes and z-order, none of which
         // depend on node positions.
         BuildNetworkDiagram(fullNetworkDiagram, data, macAddressMap2);

         DecorateDiagram(fullNetworkDiagram);

         MindFusion.Diagramming.Layout.SpringLayout springLayout = new MindFusion.Diagramming.Layout.SpringLayout();
         springLayout.EnableClusters = true;
         springLayout.MinimizeCrossings = true;
         springLayout.RepulsionFactor = 7;
         springLayout.IterationCount = 1000;

         // Above 250 nodes, iterations drop from 1000 to 15, trading layout quality for running
         // time.
         if (fullNetworkDiagram.Nodes.Count > 250)
         {
            springLayout.IterationCount = 15;
         }

         springLayout.Margins = new System.Drawing.SizeF(0, 0);
         springLayout.NodeDistance = nodeDistance;
         springLayout.Progress += ArrangeProgress;
         springLayout.Arrange(fullNetworkDiagram);

         int nTries = 0;
         // Each retry widens node distance by 10 and arranges again. nTries starts at 0 and the
         // break fires once it exceeds 100, so there are at most 101 extra arrangements, ending at
         // nodeDistance + 1010 (1160 from the default 150). Overlaps remaining after that are left
         // as they are.
         while (HasOverlappingBoxes(fullNetworkDiagram))
         {
            if (nTries > 100) break;
            springLayout.NodeDistance += 10;
            springLayout.Arrange(fullNetworkDiagram);
            nTries++;
         }
         // Shrinks the 5000x5000 working bounds to the placed items plus a margin of 2.
         fullNetworkDiagram.ResizeToFitItems(2);

         return fullNetworkDiagram;
      }

      /// <summary>
      /// Creates a 75x50 node for a record, sets its label, icon and role tag, and stores it in
      /// sr.shapeNode. That back-reference is how the Build methods tell whether a record is
      /// already drawn. A second call for the same record overwrites the reference, leaving the
      /// earlier node in the diagram but no longer referenced.
      /// </summary>
      public static MindFusion.Diagramming.ShapeNode CreateShapeNode(MindFusion.Diagramming.Factory factory, ScanRecord sr)
      {
         MindFusion.Diagramming.ShapeNode shapeNode = factory.CreateShapeNode(0, 0, 75, 50);
         if (sr.Ip == sr.Hostname)
         {
            shapeNode.Text = sr.Ip;
         }
         else
         {
            shapeNode.Text = sr.Hostname.ToUpper();
            if (shapeNode.Text.Contains(".")) shapeNode.Text = Utility.GetStringBefore(shapeNode.Text, ".");

            if (sr.Ip != sr.Hostname)
            {
               if (sr.Ip != "")
               {
                  if (shapeNode.Text == "")
                     shapeNode.Text = sr.Ip;
                  else
                     shapeNode.Text = shapeNode.Text + Environment.NewLine + sr.Ip;
               }
            }
         }

         // Role precedence is switch, router, Windows computer, then printer. A Windows computer
         // is tagged SERVER when osBestValue contains "server" in any case, otherwise WORKSTATION.
         // A record matching none of these gets no image and no tag, so DecorateDiagram leaves its
         // node unstyled.
         if (sr.isSwitch)
         {
            shapeNode.Image = switchImage;
            shapeNode.Tag = "SWITCH";
         }
         else if (sr.isRouter)
         {
            shapeNode.Image = routerImage;
            shapeNode.Tag = "ROUTER";
         }
         else if (sr.WindowsComputer != null)
         {
            if (sr.WindowsComputer.osBestValue.ToLower().Contains("server"))
            {
               shapeNode.Image = serverImage;
               shapeNode.Tag = "SERVER";
            }
            else
            {
               shapeNode.Image = workstationImage;
               shapeNode.Tag = "WORKSTATION";
            }
         }
         else if (sr.Printer != null)
         {
            shapeNode.Image = printerImage;
            shapeNode.Tag = "PRINTER";
         }

         shapeNode.TextColor = Color.Black;
         shapeNode.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
         shapeNode.ImageAlign = MindFusion.Drawing.ImageAlign.South;
         // The icon sits at the bottom of the node and the text gets 10 units of top padding,
         // which keeps the label clear of the image.
         shapeNode.TextPadding = new MindFusion.Diagramming.Thickness(0, 10, 0, 0);

         sr.shapeNode = shapeNode;

         return shapeNode;
      }

      /// <summary>
      /// Detaches every record from any node. Each Build method calls this first; without it, nodes
      /// from an earlier diagram would be reused and linked into the new one.
      /// </summary>
      public static void ResetScanRecordAdded(List<ScanRecord> list)
      {
         foreach (ScanRecord sr in list)
         {
            sr.shapeNode = null;
         }
      }

      /// <summary>
      /// Builds the full map in three passes over data.scanRecords: devices seen on each switch
      /// port, then links between switches found in each other's tables, then standalone nodes for
      /// major devices never reached. data.fullDiagramElementsCreate counts the nodes and hubs
      /// created in the first pass. An empty major-device list switches to the star layout instead.
      /// </summary>
      public static void BuildNetworkDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessment.SQLite.Data.AssessmentData data, Dictionary<string, MacAddressMap2> macAddressMap2)
      {
         if (data.scanRecords.Count < 1) data.LoadAllScanRecords();

         // The counter restarts for each build. Nodes created in the second and third passes are
         // not counted.
         data.fullDiagramElementsCreate = 0;
         ResetScanRecordAdded(data.scanRecords);
         List<NetworkDevice> networkDevices = SQLite.Data.AssessmentData.GetSwitchesAndRouters(data.scanRecords);

         if (networkDevices.Count < 1)
         {
            BuildNetworkDiagramNoLayer23Devices(doc, data, macAddressMap2);
            return;
         }

         MindFusion.Diagramming.Factory factory = doc.Factory;

         List<ScanRecord> newScanRecords = new List<ScanRecord>();

         foreach (ScanRecord scanRecord in data.scanRecords)
         {
            if (scanRecord.isSwitch == false) continue;

            try
            {
               MindFusion.Diagramming.ShapeNode srcShapeNode = null;
               // Marks the major device owning this switch's IP as connected, so the third pass
               // does not draw it again on its own.
               CheckOffMajorDeviceAsMapped(networkDevices, scanRecord.Ip);
               if (scanRecord.shapeNode != null)
               {
                  srcShapeNode = scanRecord.shapeNode;
               }
               else
               {
                  srcShapeNode = CreateShapeNode(factory, scanRecord);
                  srcShapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                  data.fullDiagramElementsCreate++;
               }

               // MibPortToIndex maps a port to its interface index; the index's entry in
               // MibIndexToType decides whether the port is used.
               foreach (KeyValuePair<string, string> kvMibPortToIndex in scanRecord.MibPortToIndex)
               {
                  string port = kvMibPortToIndex.Key;
                  string index = kvMibPortToIndex.Value;

                  try
                  {
                     // A port whose type is known and is not one of the four listed codes is
                     // skipped. A missing index throws KeyNotFoundException into the empty catch,
                     // so ports with no recorded type are still processed.
                     string type = scanRecord.MibIndexToType[index];

                     if (type != "6" && type != "161" && type != "53" && type != "117")
                     {
                        continue;
                     }
                  }
                  catch (Exception)
                  {

                  }

                  try
                  {
                     List<ScanRecord> devicesForLink = new List<ScanRecord>();
                     List<string> addedList = new List<string>();

                     // MibMacToPort maps each learned MAC to a port; only the entries learned on
                     // the current port are used.
                     foreach (KeyValuePair<string, string> kvMibMacToPort in scanRecord.MibMacToPort)
                     {
                        if (kvMibMacToPort.Value == port)
                        {
                           //This is one of the devices mapping to our current port
                           string curMaxAddress = kvMibMacToPort.Key.ToUpper().Replace(":", "-");
                           if (macAddressMap2.ContainsKey(curMaxAddress))
                           {
                              // A MAC with no known IP contributes nothing.
                              if (macAddressMap2[curMaxAddress].ipToHostname.Count < 1)
                              {
                                 continue;
                              }

                              //First try to find scanrecord by IP we know mapping to this mac address
                              bool foundMatch = false;
                              string bestHostname = "";
                              string bestIp = "";
                              foreach (KeyValuePair<string, string> kv in macAddressMap2[curMaxAddress].ipToHostname)
                              {
                                 string ip = kv.Key;
                                 string hostname = kv.Value;

                                 // An empty hostname is replaced by the IP for the duplicate
                                 // check. bestHostname holds the first IP whose hostname was
                                 // non-empty (an IP, later used as a dictionary key); bestIp holds
                                 // the first IP seen.
                                 if (hostname == "")
                                 {
                                    hostname = ip;
                                 }
                                 else
                                 {
                                    if (bestHostname == "") bestHostname = ip;
                                 }

                                 if (bestIp == "") bestIp = ip;

                                 // Every IP examined, whether matched or not, marks a major device
                                 // holding that IP as connected.
                                 CheckOffMajorDeviceAsMapped(networkDevices, ip);
                                 // Records are searched first in the loaded list, then among
                                 // synthetic records made earlier in this build. An unknown IP
                                 // seen behind two switches therefore gets a single node.
                                 ScanRecord addScanRecord = GetScanRecordByIp(data.scanRecords, ip);
                                 if (addScanRecord == null) addScanRecord = GetScanRecordByIp(newScanRecords, ip);
                                 if (addScanRecord != null)
                                 {
                                    // addedList is per port and keyed by hostname, so two MACs
                                    // resolving to the same name on one port produce one link. The
                                    // first IP that has a record ends the search for this MAC.
                                    if (!addedList.Contains(hostname))
                                    {
                                       if (addScanRecord.shapeNode == null)
                                       {
                                          CreateShapeNode(factory, addScanRecord);
                                          if (addScanRecord.isRouter || addScanRecord.isSwitch) addScanRecord.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                          data.fullDiagramElementsCreate++;
                                       }

                                       addedList.Add(hostname);
                                       devicesForLink.Add(addScanRecord);
                                    }
                                    foundMatch = true;
                                    break;
                                 }
                              }

                              if (!foundMatch)
                              {
                                 //Create a new scanrecord using best hostname and IP
                                 string addNewIp = "";
                                 string addNewName = "";
                                 if (bestHostname != "")
                                 {
                                    addNewIp = bestHostname;
                                    addNewName = macAddressMap2[curMaxAddress].ipToHostname[bestHostname];
                                 }
                                 else
                                 {
                                    addNewIp = bestIp;
                                    addNewName = addNewIp;
                                 }
                                 //Create new device
                                 if (!addedList.Contains(addNewName))
                                 {
                                    ScanRecord newScanRecord = new ScanRecord();
                                    newScanRecord.Ip = addNewIp;
                                    newScanRecord.Hostname = addNewName;

                                    CreateShapeNode(factory, newScanRecord);
                                    data.fullDiagramElementsCreate++;

                                    addedList.Add(addNewName);
                                    devicesForLink.Add(newScanRecord);
                                    // Synthetic records are collected separately and appended
                                    // after the outer loop. Adding to data.scanRecords while the
                                    // foreach enumerates it would throw InvalidOperationException.
                                    newScanRecords.Add(newScanRecord);
                                 }

                              }
                           }
                        }
                     }

                     //for each of these ip's, add IP to list if not in list already... then We know how many Device Records to Link
                     if (devicesForLink.Count == 0)
                     {
                        continue; //did not find ANY devices for this NIC?
                     }

                     // More than one device on a port is drawn as a HUB-tagged node, sized from
                     // hubImage and linked to the switch, with each device linked to the hub; a
                     // single device links straight to the switch. Example: three hosts on one
                     // port give 1 hub and 4 links, and the counter rises by 1 plus any new device
                     // nodes.
                     MindFusion.Diagramming.ShapeNode hub = null;
                     if (devicesForLink.Count > 1)
                     {
                        hub = factory.CreateShapeNode(0, 0, hubImage.Width, hubImage.Height, MindFusion.Diagramming.Shapes.Rectangle);
                        hub.Image = hubImage;
                        hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                        hub.ResizeToFitImage();
                        hub.TextColor = Color.Black;
                        hub.Transparent = true;
                        hub.Tag = "HUB";

                        MindFusion.Diagramming.DiagramLink hubToMajorDeviceLink = factory.CreateDiagramLink(hub, srcShapeNode);
                        // Links have no arrowheads and transparent shadows, so they show as plain
                        // lines.
                        hubToMajorDeviceLink.HeadShape = null;
                        hubToMajorDeviceLink.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                        data.fullDiagramElementsCreate++;
                     }

                     foreach (ScanRecord srLink in devicesForLink)
                     {
                        MindFusion.Diagramming.ShapeNode destShapeNode = srLink.shapeNode;
                        MindFusion.Diagramming.DiagramLink link = null;
                        if (hub == null) link = factory.CreateDiagramLink(destShapeNode, srcShapeNode);
                        else link = factory.CreateDiagramLink(destShapeNode, hub);
                        link.HeadShape = null;
                        link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                     }

                  }
                  catch (Exception e)
                  {
                     NetworkAssessment.Util.ReportLogger.Log("Error building diagram: " + e);
                  }
               }
            }
            catch (Exception e)
            {
               NetworkAssessment.Util.ReportLogger.Log("Error building diagram: " + e);
            }
         }

         // Synthetic records join data.scanRecords here, after the first pass, so they appear in
         // later lists and in Appendix I.
         if (newScanRecords.Count > 0)
         {
            data.scanRecords.AddRange(newScanRecords);
         }

         // Second pass. For each switch i, the MibIndexToPortMac entries whose interface type is
         // not one of the four codes (the opposite of the first pass) are compared with the
         // MibMacToPort keys of every later switch j > i. Each pair is therefore examined from its
         // lower index only.
         for (int i = 0; i < data.scanRecords.Count; i++)
         {
            ScanRecord srSwitch = data.scanRecords[i];

            if (srSwitch.isSwitch == false) continue;

            foreach (KeyValuePair<string, string> kvSwitchMibIndexToPortMac in srSwitch.MibIndexToPortMac)
            {
               string index = kvSwitchMibIndexToPortMac.Key;
               string mac = kvSwitchMibIndexToPortMac.Value;

               try
               {
                  // A missing type throws into the outer catch, which logs the error and skips
                  // this entry.
                  string type = srSwitch.MibIndexToType[index];
                  if (type == "6" || type == "161" || type == "53" || type == "117")
                  {
                     continue;
                  }

                  for (int j = i + 1; j < data.scanRecords.Count; j++)
                  {
                     ScanRecord compareSr = data.scanRecords[j];

                     if (compareSr.isSwitch == false) continue;

                     foreach (KeyValuePair<string, string> kvSwitchMibMacToPort in compareSr.MibMacToPort)
                     {
                        string port = kvSwitchMibMacToPort.Key;
                        string mac2 = kvSwitchMibMacToPort.Value;

                        try
                        {
                           // A match is when switch i's value equals a key in switch j's table.
                           // The matched entry's value is then looked up through j's
                           // MibPortToIndex and MibIndexToType, and a link is drawn only when that
                           // type is outside the four codes.
                           if (mac != port) continue;

                           string compareIndex = compareSr.MibPortToIndex[mac2];
                           string compareType = compareSr.MibIndexToType[compareIndex];
                           if (compareType == "6" || compareType == "161" || compareType == "53" || compareType == "117")
                           {
                              continue;
                           }

                           if (compareSr.shapeNode == null)
                           {
                              CreateShapeNode(factory, compareSr);
                              if (compareSr.isRouter || compareSr.isSwitch) compareSr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                           }


                           // srSwitch.shapeNode comes from the first pass, and compareSr may have
                           // just received one. The break stops scanning j's table, so each entry
                           // of i links to a given switch j at most once.
                           MindFusion.Diagramming.DiagramLink link = factory.CreateDiagramLink(srSwitch.shapeNode, compareSr.shapeNode);
                           link.HeadShape = null;
                           link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                           break;
                        }
                        catch (Exception e)
                        {
                           NetworkAssessment.Util.ReportLogger.Log("Error building diagram: " + e);
                        }
                     }
                  }

               }
               catch (Exception e)
               {
                  NetworkAssessment.Util.ReportLogger.Log("Error building diagram: " + e);
               }
            }
         }

         // Third pass: major devices not yet marked as connected get a node with no links, so they
         // still appear on the map. Errors here are ignored.
         foreach (NetworkDevice networkDevice in networkDevices)
         {
            try
            {
               if (networkDevice.hadConnection == false)
               {
                  CreateShapeNode(factory, networkDevice.scanRecord);
               }
            }
            catch
            {
            }
         }

      }
      #endregion FULL NETWORK DIAGRAM FUNCTIONS
      #region APPENDIX FUNCTIONS


      #region MAJOR DEVICES DIAGRAM FUNCTIONS
      /// <summary>
      /// Builds a fresh, uncached diagram of switches and routers. It resizes all six icons,
      /// hubImage included, then runs the spring layout with 1000 iterations and distance 150.
      /// There are no overlap retries, and the bounds are fitted at the end.
      /// </summary>
      public static MindFusion.Diagramming.Diagram GenerateMajorDevicesDiagram(NetworkAssessment.SQLite.Data.AssessmentData data)
      {
         MindFusion.Diagramming.Diagram majorDevicesDiagram = new MindFusion.Diagramming.Diagram();
         /* X,Y,SizeX,SizeY */
         majorDevicesDiagram.Bounds = new RectangleF(0, 0, 5000, 5000);
         majorDevicesDiagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);

         int imageWidth = 150;
         int imageHeight = (int) (imageWidth / 2);

         serverImage = resizeImage(serverImage, new System.Drawing.Size(imageWidth, imageHeight));
         switchImage = resizeImage(switchImage, new System.Drawing.Size(imageWidth, imageHeight));
         hubImage = resizeImage(hubImage, new System.Drawing.Size(imageWidth, imageHeight));
         routerImage = resizeImage(routerImage, new System.Drawing.Size(imageWidth, imageHeight));
         printerImage = resizeImage(printerImage, new System.Drawing.Size(imageWidth, imageHeight));
         workstationImage = resizeImage(workstationImage, new System.Drawing.Size(imageWidth, imageHeight));

         BuildMajorDevicesDiagram(majorDevicesDiagram, data);

         MindFusion.Diagramming.Layout.SpringLayout springLayout = new MindFusion.Diagramming.Layout.SpringLayout();
         springLayout.EnableClusters = true;
         springLayout.MinimizeCrossings = true;
         springLayout.RepulsionFactor = 7;
         springLayout.IterationCount = 1000;
         springLayout.Margins = new System.Drawing.SizeF(0, 0);
         springLayout.NodeDistance = 150;
         springLayout.Arrange(majorDevicesDiagram);
         majorDevicesDiagram.ResizeToFitItems(2);

         return majorDevicesDiagram;
      }

      /// <summary>
      /// Follows the two-pass structure of BuildNetworkDiagram, with these differences: ports link
      /// only to records that are routers or switches, no synthetic records are made, nothing is
      /// counted, hubs are 15x15 and untagged, and there is no standalone pass. Errors are
      /// swallowed without logging.
      /// </summary>
      public static void BuildMajorDevicesDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessment.SQLite.Data.AssessmentData data)
      {
         Dictionary<string, MacAddressMap2> macAddressMap2 = data.GetMacAddressMapping2();
         ResetScanRecordAdded(data.scanRecords);

         MindFusion.Diagramming.Factory _factory = doc.Factory;

         foreach (ScanRecord scanRecord in data.scanRecords)
         {
            if (scanRecord.isSwitch == false) continue;

            {
               MindFusion.Diagramming.ShapeNode srcShapeNode = null;
               if (scanRecord.shapeNode != null)
               {
                  srcShapeNode = scanRecord.shapeNode;
               }
               else
               {
                  srcShapeNode = CreateShapeNode(_factory, scanRecord);
                  srcShapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
               }

               foreach (KeyValuePair<string, string> kvMibPortToIndex in scanRecord.MibPortToIndex)
               {
                  string port = kvMibPortToIndex.Key;
                  string index = kvMibPortToIndex.Value;

                  try
                  {
                     string type = scanRecord.MibIndexToType[index];

                     if (type != "6" && type != "161" && type != "53" && type != "117")
                     {
                        continue;
                     }
                  }
                  catch { }

                  try
                  {
                     List<ScanRecord> devicesForLink = new List<ScanRecord>();
                     List<string> addedList = new List<string>();

                     foreach (KeyValuePair<string, string> kvMibMacToPort in scanRecord.MibMacToPort)
                     {
                        if (kvMibMacToPort.Value == port)
                        {
                           //This is one of the devices mapping to our current port
                           string curMaxAddress = kvMibMacToPort.Key.ToUpper().Replace(":", "-");
                           if (macAddressMap2.ContainsKey(curMaxAddress))
                           {
                              if (macAddressMap2[curMaxAddress].ipToHostname.Count < 1)
                              {
                                 continue;
                              }

                              //First try to find scanrecord by IP we know mapping to this mac address
                              foreach (KeyValuePair<string, string> kv in macAddressMap2[curMaxAddress].ipToHostname)
                              {
                                 string ip = kv.Key;
                                 string hostname = kv.Value;

                                 if (hostname == "")
                                 {
                                    hostname = ip;
                                 }

                                 ScanRecord addScanRecord = GetScanRecordByIp(data.scanRecords, ip);
                                 if (addScanRecord != null)
                                 {
                                    // The break is inside the major-device test, so the IP loop
                                    // keeps going past records that are neither switch nor router
                                    // and stops at the first one that is.
                                    if (addScanRecord.isRouter || addScanRecord.isSwitch)
                                    {
                                       if (!addedList.Contains(hostname))
                                       {
                                          if (addScanRecord.shapeNode == null)
                                          {
                                             CreateShapeNode(_factory, addScanRecord);
                                             if (addScanRecord.isSwitch || addScanRecord.isRouter) addScanRecord.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                          }

                                          addedList.Add(hostname);
                                          devicesForLink.Add(addScanRecord);
                                       }
                                       break;
                                    }
                                 }
                              }
                           }
                        }
                     }

                     //for each of these ip's, add IP to list if not in list already... then We know how many Device Records to Link
                     if (devicesForLink.Count == 0)
                     {
                        continue; //did not find ANY devices for this NIC?
                     }

                     MindFusion.Diagramming.ShapeNode hub = null;
                     if (devicesForLink.Count > 1)
                     {
                        // Hubs here are 15x15 with no Tag. GenerateMajorDevicesDiagram does not
                        // pass this diagram to DecorateDiagram.
                        hub = _factory.CreateShapeNode(0, 0, 15, 15, MindFusion.Diagramming.Shapes.Rectangle);
                        hub.Image = hubImage;
                        hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                        hub.TextColor = Color.Black;
                        hub.Transparent = true;

                        MindFusion.Diagramming.DiagramLink hubToMajorDeviceLink = _factory.CreateDiagramLink(hub, srcShapeNode);
                        hubToMajorDeviceLink.HeadShape = null;
                        hubToMajorDeviceLink.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                     }

                     foreach (ScanRecord srLink in devicesForLink)
                     {
                        MindFusion.Diagramming.ShapeNode destShapeNode = srLink.shapeNode;
                        MindFusion.Diagramming.DiagramLink link = null;
                        if (hub == null) link = _factory.CreateDiagramLink(destShapeNode, srcShapeNode);
                        else link = _factory.CreateDiagramLink(destShapeNode, hub);
                        link.HeadShape = null;
                        link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                     }
                  }
                  catch
                  {

                  }
               }
            }
         }

         // Same inter-switch pass as in BuildNetworkDiagram, with empty catches in place of
         // logging.
         for (int i = 0; i < data.scanRecords.Count; i++)
         {
            ScanRecord srSwitch = data.scanRecords[i];

            if (srSwitch.isSwitch == false) continue;

            foreach (KeyValuePair<string, string> kvSwitchMibIndexToPortMac in srSwitch.MibIndexToPortMac)
            {
               string index = kvSwitchMibIndexToPortMac.Key;
               string mac = kvSwitchMibIndexToPortMac.Value;

               try
               {
                  string type = srSwitch.MibIndexToType[index];
                  if (type == "6" || type == "161" || type == "53" || type == "117")
                  {
                     continue;
                  }
                  for (int j = i + 1; j < data.scanRecords.Count; j++)
                  {
                     ScanRecord compareSr = data.scanRecords[j];

                     if (compareSr.isSwitch == false) continue;

                     foreach (KeyValuePair<string, string> kvSwitchMibMacToPort in compareSr.MibMacToPort)
                     {
                        string port = kvSwitchMibMacToPort.Key;
                        string mac2 = kvSwitchMibMacToPort.Value;

                        try
                        {
                           if (mac != port) continue;

                           string compareIndex = compareSr.MibPortToIndex[mac2];
                           string compareType = compareSr.MibIndexToType[compareIndex];
                           if (compareType == "6" || compareType == "161" || compareType == "53" || compareType == "117")
                           {
                              continue;
                           }

                           if (compareSr.shapeNode == null)
                           {
                              CreateShapeNode(_factory, compareSr);
                              if (compareSr.isRouter || compareSr.isSwitch) compareSr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                           }


                           MindFusion.Diagramming.DiagramLink link = _factory.CreateDiagramLink(srSwitch.shapeNode, compareSr.shapeNode);
                           link.HeadShape = null;
                           link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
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
      #endregion MAJOR DEVICES DIAGRAM FUNCTIONS

      #region SPECIFIC DEVICE DIAGRAM FUNCTIONS
      /// <summary>
      /// Builds a diagram around one device. The local variable named fullNetworkDiagram hides the
      /// static cache field, so this method never touches the cached full map. If boxes overlap
      /// after layout, the method calls itself with distance + 10. That result has already been
      /// fitted and reshaped, and it is fitted and reshaped again here.
      /// </summary>
      public static MindFusion.Diagramming.Diagram GenerateDeviceDiagram(NetworkAssessment.SQLite.Data.AssessmentData data, NetworkDevice nd, float nodeDistance = 10)
      {
         MindFusion.Diagramming.Diagram fullNetworkDiagram = new MindFusion.Diagramming.Diagram();
         /* X,Y,SizeX,SizeY */
         fullNetworkDiagram.Bounds = new RectangleF(0, 0, 5000, 5000);
         fullNetworkDiagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.White);
         fullNetworkDiagram.Font = new System.Drawing.Font("Arial", 15);

         BuildDeviceDiagram(fullNetworkDiagram, data, nd);

         MindFusion.Diagramming.Layout.SpringLayout springLayout = new MindFusion.Diagramming.Layout.SpringLayout();
         springLayout.EnableClusters = true;
         springLayout.MinimizeCrossings = true;
         springLayout.RepulsionFactor = 7;
         springLayout.IterationCount = 1000;
         springLayout.Margins = new System.Drawing.SizeF(0, 0);
         springLayout.NodeDistance = nodeDistance;
         springLayout.Arrange(fullNetworkDiagram);

         if (HasOverlappingBoxes(fullNetworkDiagram))
         {
            fullNetworkDiagram = GenerateDeviceDiagram(data, nd, nodeDistance + 10);
         }

         fullNetworkDiagram.ResizeToFitItems(2);

         // Adjusts the bounds toward a width-to-height ratio of 1.6. Example: W=1000, H=400 gives
         // 625 > 400, so H becomes 625. Example: W=H=500 gives 312.5, not above 500, and 800 >
         // 312.5, so W becomes 800. Both results are 1.6:1.
         float newWidth = fullNetworkDiagram.Bounds.Width * 0.625f;
         float newHeight = fullNetworkDiagram.Bounds.Height * 1.6f;

         if (newWidth > fullNetworkDiagram.Bounds.Height)
         {
            fullNetworkDiagram.Bounds = new RectangleF(0, 0, fullNetworkDiagram.Bounds.Width, newWidth);
         }
         else if (newHeight > newWidth)
         {
            fullNetworkDiagram.Bounds = new RectangleF(0, 0, newHeight, fullNetworkDiagram.Bounds.Height);
         }

         return fullNetworkDiagram;
      }

      /// <summary>
      /// Draws nd's own ports as in the first pass of BuildNetworkDiagram, with nd filled yellow,
      /// then runs the inter-switch pass. Synthetic records go straight into data.scanRecords; this
      /// is possible because the loop enumerates nd's port table rather than that list. They then
      /// remain for later device diagrams and for Appendix I.
      /// </summary>
      public static void BuildDeviceDiagram(MindFusion.Diagramming.Diagram doc, NetworkAssessment.SQLite.Data.AssessmentData data, NetworkDevice nd)
      {
         Dictionary<string, MacAddressMap2> macAddressMap2 = data.GetMacAddressMapping2();
         ResetScanRecordAdded(data.scanRecords);

         MindFusion.Diagramming.Factory _factory = doc.Factory;

         // A device that is not a switch skips the port pass and shows only inter-switch links.
         if (nd.scanRecord.isSwitch)
         {
            MindFusion.Diagramming.ShapeNode srcShapeNode = null;
            if (nd.scanRecord.shapeNode != null)
            {
               srcShapeNode = nd.scanRecord.shapeNode;
            }
            else
            {
               srcShapeNode = CreateShapeNode(_factory, nd.scanRecord);
            }

            // Yellow marks the subject device, and a reused node is recolored as well.
            srcShapeNode.Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);

            foreach (KeyValuePair<string, string> kvMibPortToIndex in nd.scanRecord.MibPortToIndex)
            {
               string port = kvMibPortToIndex.Key;
               string index = kvMibPortToIndex.Value;

               try
               {
                  string type = nd.scanRecord.MibIndexToType[index];

                  if (type != "6" && type != "161" && type != "53" && type != "117")
                  {
                     continue;
                  }
               }
               catch { }

               try
               {
                  List<ScanRecord> devicesForLink = new List<ScanRecord>();
                  List<string> addedList = new List<string>();

                  foreach (KeyValuePair<string, string> kvMibMacToPort in nd.scanRecord.MibMacToPort)
                  {
                     if (kvMibMacToPort.Value == port)
                     {
                        //This is one of the devices mapping to our current port
                        string curMaxAddress = kvMibMacToPort.Key.ToUpper().Replace(":", "-");
                        if (macAddressMap2.ContainsKey(curMaxAddress))
                        {
                           if (macAddressMap2[curMaxAddress].ipToHostname.Count < 1)
                           {
                              continue;
                           }

                           //First try to find scanrecord by IP we know mapping to this mac address
                           bool foundMatch = false;
                           string bestHostname = "";
                           string bestIp = "";
                           foreach (KeyValuePair<string, string> kv in macAddressMap2[curMaxAddress].ipToHostname)
                           {
                              string ip = kv.Key;
                              string hostname = kv.Value;

                              if (hostname == "")
                              {
                                 hostname = ip;
                              }
                              else
                              {
                                 if (bestHostname == "") bestHostname = ip;
                              }

                              if (bestIp == "") bestIp = ip;

                              ScanRecord addScanRecord = GetScanRecordByIp(data.scanRecords, ip);
                              if (addScanRecord != null)
                              {
                                 if (!addedList.Contains(hostname))
                                 {
                                    if (addScanRecord.shapeNode == null)
                                    {
                                       CreateShapeNode(_factory, addScanRecord);
                                       if (addScanRecord.isRouter || addScanRecord.isSwitch) addScanRecord.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                                    }

                                    addedList.Add(hostname);
                                    devicesForLink.Add(addScanRecord);
                                 }
                                 foundMatch = true;
                                 break;
                              }
                           }

                           if (!foundMatch)
                           {
                              //Create a new scanrecord using best hostname and IP
                              string addNewIp = "";
                              string addNewName = "";
                              if (bestHostname != "")
                              {
                                 addNewIp = bestHostname;
                                 addNewName = macAddressMap2[curMaxAddress].ipToHostname[bestHostname];
                              }
                              else
                              {
                                 addNewIp = bestIp;
                                 addNewName = addNewIp;
                              }
                              //Create new device
                              if (!addedList.Contains(addNewName))
                              {
                                 ScanRecord newScanRecord = new ScanRecord();
                                 newScanRecord.Ip = addNewIp;
                                 newScanRecord.Hostname = addNewName;

                                 CreateShapeNode(_factory, newScanRecord);

                                 addedList.Add(addNewName);
                                 devicesForLink.Add(newScanRecord);
                                 data.scanRecords.Add(newScanRecord);
                              }
                           }
                        }
                     }
                  }

                  //for each of these ip's, add IP to list if not in list already... then We know how many Device Records to Link
                  if (devicesForLink.Count == 0)
                  {
                     continue; //did not find ANY devices for this NIC?
                  }

                  MindFusion.Diagramming.ShapeNode hub = null;
                  if (devicesForLink.Count > 1)
                  {
                     hub = _factory.CreateShapeNode(0, 0, 15, 15, MindFusion.Diagramming.Shapes.Rectangle);
                     hub.Image = hubImage;
                     hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
                     hub.TextColor = Color.Black;
                     hub.Transparent = true;

                     MindFusion.Diagramming.DiagramLink hubToMajorDeviceLink = _factory.CreateDiagramLink(hub, srcShapeNode);
                     hubToMajorDeviceLink.HeadShape = null;
                     hubToMajorDeviceLink.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                  }

                  foreach (ScanRecord srLink in devicesForLink)
                  {
                     MindFusion.Diagramming.ShapeNode destShapeNode = srLink.shapeNode;
                     MindFusion.Diagramming.DiagramLink link = null;
                     if (hub == null) link = _factory.CreateDiagramLink(destShapeNode, srcShapeNode);
                     else link = _factory.CreateDiagramLink(destShapeNode, hub);
                     link.HeadShape = null;
                     link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                  }
               }
               catch
               {

               }
            }
         }

         // Runs over every switch pair, not only pairs touching nd, so the diagram also shows
         // switch-to-switch links elsewhere. Nodes for both ends are created when missing, but
         // only a neighbor of nd is filled white; other nodes keep the fill CreateShapeNode
         // leaves.
         for (int i = 0; i < data.scanRecords.Count; i++)
         {
            ScanRecord srSwitch = data.scanRecords[i];

            if (srSwitch.isSwitch == false) continue;

            foreach (KeyValuePair<string, string> kvSwitchMibIndexToPortMac in srSwitch.MibIndexToPortMac)
            {
               string index = kvSwitchMibIndexToPortMac.Key;
               string mac = kvSwitchMibIndexToPortMac.Value;

               try
               {
                  string type = srSwitch.MibIndexToType[index];
                  if (type == "6" || type == "161" || type == "53" || type == "117")
                  {
                     continue;
                  }
                  for (int j = i + 1; j < data.scanRecords.Count; j++)
                  {
                     ScanRecord compareSr = data.scanRecords[j];

                     if (compareSr.isSwitch == false) continue;

                     foreach (KeyValuePair<string, string> kvSwitchMibMacToPort in compareSr.MibMacToPort)
                     {
                        string port = kvSwitchMibMacToPort.Key;
                        string mac2 = kvSwitchMibMacToPort.Value;

                        try
                        {
                           if (mac != port) continue;

                           string compareIndex = compareSr.MibPortToIndex[mac2];
                           string compareType = compareSr.MibIndexToType[compareIndex];
                           if (compareType == "6" || compareType == "161" || compareType == "53" || compareType == "117")
                           {
                              continue;
                           }

                           if (srSwitch.shapeNode == null) CreateShapeNode(_factory, srSwitch);

                           if (compareSr.shapeNode == null) CreateShapeNode(_factory, compareSr);

                           // When nd is one end of the link, the other end gets the white
                           // major-device fill if it is a router or switch, while nd keeps yellow.
                           if (nd.scanRecord.shapeNode == srSwitch.shapeNode)
                           {
                              if (compareSr.isRouter || compareSr.isSwitch) compareSr.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                           }

                           if (nd.scanRecord.shapeNode == compareSr.shapeNode)
                           {
                              if (srSwitch.isRouter || srSwitch.isSwitch) srSwitch.shapeNode.Brush = new MindFusion.Drawing.SolidBrush(majorDeviceColor);
                           }


                           MindFusion.Diagramming.DiagramLink link = _factory.CreateDiagramLink(srSwitch.shapeNode, compareSr.shapeNode);
                           link.HeadShape = null;
                           link.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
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
      #endregion SPECIFIC DEVICE DIAGRAM FUNCTIONS
      public static void AddAppendix(NetworkAssessment.SQLite.Data.AssessmentData data, List<NetworkDevice> networkDevices, List<ScanRecord> nonConnectedDevices, Independentsoft.Office.Word.WordDocument doc)
      {
         ScanRecordComparerByIp comparerByIp = new ScanRecordComparerByIp();
         nonConnectedDevices.Sort(comparerByIp);

         // Skip flags are reset first, so marks left by an earlier run do not hide records.
         foreach (ScanRecord scanRecord in data.scanRecords) scanRecord.skip = false;

         foreach (NetworkDevice networkDevice in networkDevices)
         {
            // Starts at index 1 because the first IP is the device's own record, which stays
            // listed. Records for the device's other IPs are skipped, so a multi-IP device appears
            // once.
            for (int i = 1; i < networkDevice.ipList.Count; i++)
            {
               foreach (ScanRecord scanRecord in data.scanRecords)
               {
                  if (networkDevice.ipList[i] == scanRecord.Ip)
                  {
                     scanRecord.skip = true;
                     break;
                  }
               }
            }
         }

         // SortedDictionary returns named rows alphabetically by uppercase hostname. Records with
         // no name, a name equal to their IP, or a repeated name are not added here.
         SortedDictionary<string, NetworkDevice> namedList = new SortedDictionary<string, NetworkDevice>();
         foreach (ScanRecord scanRecord in data.scanRecords)
         {
            if (scanRecord.skip) continue; //these are duplicates, added a list of IPs to another record

            string key = scanRecord.Hostname.ToUpper();
            if (key == "" || key == scanRecord.Ip) continue; //no name = continue
            if (namedList.ContainsKey(key)) continue; //already added?
            NetworkDevice networkDevice = new NetworkDevice();
            networkDevice.scanRecord = scanRecord;
            networkDevice.ipList.Add(scanRecord.Ip);
            namedList.Add(key, networkDevice);
         }

         // Named records add their IP to the entry for their name, without duplicates. All others
         // go to unnamedList keyed by name, or by IP when the name is empty, and the first record
         // for each key wins.
         Dictionary<string, NetworkDevice> unnamedList = new Dictionary<string, NetworkDevice>();
         foreach (ScanRecord scanRecord in data.scanRecords)
         {
            if (scanRecord.skip) continue;

            string key = scanRecord.Hostname.ToUpper();
            if (namedList.ContainsKey(key))
            {
               if (namedList[key].ipList.Contains(scanRecord.Ip) == false) namedList[key].ipList.Add(scanRecord.Ip);
            }
            else
            {
               NetworkDevice networkDevice = new NetworkDevice();
               networkDevice.scanRecord = scanRecord;
               networkDevice.ipList.Add(scanRecord.Ip);
               if (key == "") key = scanRecord.Ip;
               if (!unnamedList.ContainsKey(key))
               {
                  unnamedList.Add(key, networkDevice);
               }
            }
         }

         // A major device replaces the IP list of the entry whose key equals its record's IP.
         foreach (NetworkDevice networkDevice in networkDevices)
         {
            if (namedList.ContainsKey(networkDevice.scanRecord.Ip)) namedList[networkDevice.scanRecord.Ip].ipList = networkDevice.ipList;
            else if (unnamedList.ContainsKey(networkDevice.scanRecord.Ip)) unnamedList[networkDevice.scanRecord.Ip].ipList = networkDevice.ipList;
         }

         // hadConnection is true when any of the device's IPs is absent from nonConnectedDevices.
         // Example: IPs {A, B} with only A non-connected gives true.
         foreach (KeyValuePair<string, NetworkDevice> kv in namedList)
         {
            NetworkDevice networkDevice = kv.Value;
            bool hadConnection = false;
            foreach (string ip in networkDevice.ipList)
            {
               bool found = false;
               foreach (ScanRecord scanRecord in nonConnectedDevices)
               {
                  if (scanRecord.Ip == ip)
                  {
                     found = true;
                     break;
                  }
               }
               if (!found)
               {
                  hadConnection = true;
                  break;
               }
            }
            networkDevice.hadConnection = hadConnection;
         }

         foreach (KeyValuePair<string, NetworkDevice> kv in unnamedList)
         {
            NetworkDevice networkDevice = kv.Value;
            bool hadConnection = false;
            foreach (string ip in networkDevice.ipList)
            {
               bool found = false;
               foreach (ScanRecord scanRecord in nonConnectedDevices)
               {
                  if (scanRecord.Ip == ip)
                  {
                     found = true;
                     break;
                  }
               }
               if (!found)
               {
                  hadConnection = true;
                  break;
               }
            }
            networkDevice.hadConnection = hadConnection;
         }

         // Unnamed rows come first, sorted with NetworkDeviceComparerByIp. Their hostname column
         // shows the joined IP list, since they have no name.
         List<NetworkDevice> list = new List<NetworkDevice>();
         foreach (KeyValuePair<string, NetworkDevice> kv in unnamedList) list.Add(kv.Value);
         NetworkDeviceComparerByIp nd = new NetworkDeviceComparerByIp();
         list.Sort(nd);

         Independentsoft.Office.Word.Tables.Table table = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

         // Column widths for Hostname, IP Address(es) and Device Type, in that order; every row
         // passes the same array.
         int[] widths = { 35, 15, 50 };
         {
            Independentsoft.Office.Word.Paragraph[] prgs = new Independentsoft.Office.Word.Paragraph[3];
            prgs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S22", "Hostname"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            prgs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S25", "IP Address(es)"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            prgs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S26", "Device Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(
               prgs,
               widths,
               "",
               table,
               true,
               false,
               NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
         }


         foreach (NetworkDevice networkDevice in list)
         {
            String ips = String.Join(", ", networkDevice.ipList.ToArray());
            string hostname = ips;
            string systype = data.GetGlobalSystemType(networkDevice.scanRecord, ips);
            Independentsoft.Office.Word.Paragraph[] prgs = new Independentsoft.Office.Word.Paragraph[3];
            prgs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(hostname, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            prgs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(ips, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            prgs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(systype, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            NetworkAssessment.Reports.Util.ReportModernUtil.CreateRowReportModernization(prgs, widths, table, "", 1);
         }


         // Named rows follow in key order. An error on one row is ignored, so the rest of the
         // table is still written.
         foreach (KeyValuePair<string, NetworkDevice> kv in namedList)
         {
            NetworkDevice networkDevice = kv.Value;
            string ips = String.Join(", ", networkDevice.ipList.ToArray());
            string hostname = kv.Key;
            string systype = data.GetGlobalSystemType(networkDevice.scanRecord, ips);
            try
            {
               Independentsoft.Office.Word.Paragraph[] prgs = new Independentsoft.Office.Word.Paragraph[3];
               prgs[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(hostname, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
               prgs[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(ips, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
               prgs[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(systype, Independentsoft.Office.Word.HorizontalAlignmentType.Left);
               NetworkAssessment.Reports.Util.ReportModernUtil.CreateRowReportModernization(prgs, widths, table, "", 1);
            }
            catch
            {

            }
         }



         // Text size is applied once all rows exist, and then the table is appended to the body.
         NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
         doc.Body.Add(table);
      }


      /// <summary>
      /// Tries SubDivideImage up to 16 times, halving the bitmap after each exception. Example:
      /// 5000x4000 after three failures becomes 625x500. If every attempt fails, an empty
      /// dictionary is returned.
      /// </summary>
      public static System.Collections.Generic.Dictionary<string, Bitmap> SubDivideImageWithRetries(Bitmap orgBitmap, int pageWidth, int pageHeight)
      {
         System.Collections.Generic.Dictionary<string, Bitmap> dictSubBitmaps = new System.Collections.Generic.Dictionary<string, Bitmap>();

         bool success = false;
         int nTryCount = 0;

         while (!success && nTryCount < 16)
         {
            try
            {
               dictSubBitmaps = SubDivideImage(orgBitmap, pageWidth, pageHeight);
               success = true;
            }
            catch (Exception)
            {
               orgBitmap = ResizeBitmapToHalf(orgBitmap);
               nTryCount++;
            }
         }

         return dictSubBitmaps;
      }

      /// <summary>
      /// Halves each dimension with integer division (5001 becomes 2500) and draws with
      /// high-quality interpolation, smoothing and compositing.
      /// </summary>
      public static Bitmap ResizeBitmapToHalf(Bitmap originalBitmap)
      {
         int originalWidth = originalBitmap.Width;
         int originalHeight = originalBitmap.Height;

         int newWidth = originalWidth / 2;
         int newHeight = originalHeight / 2;

         Bitmap resizedBitmap = new Bitmap(newWidth, newHeight);
         using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(resizedBitmap))
         {
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;


            graphics.DrawImage(originalBitmap, 0, 0, newWidth, newHeight);
         }

         return resizedBitmap;
      }

      /// <summary>
      /// Pads the map to a whole grid of page-sized cells, copies each cell out, then draws grid
      /// lines and cell numbers on the padded full image. Returns "Full" followed by "Section-1" to
      /// "Section-N" in row order.
      /// </summary>
      public static System.Collections.Generic.Dictionary<string, Bitmap> SubDivideImage(Bitmap orgBitmap, int pageWidth, int pageHeight)
      {
         System.Collections.Generic.Dictionary<string, Bitmap> dictSubBitmaps = new System.Collections.Generic.Dictionary<string, Bitmap>();

         // Cells = floor(size / page) + 1. Example: width 5000 / 2700 gives 1 + 1 = 2 columns;
         // height 3000 / 1500 gives 2 + 1 = 3 rows. An exact multiple still gets an extra, blank
         // row.
         int nWCells = (orgBitmap.Width / pageWidth) + 1;
         int nHCells = (orgBitmap.Height / pageHeight) + 1;

         // The white canvas is exactly nWCells × pageWidth by nHCells × pageHeight, with the map
         // drawn unscaled at the top left. Every cell is full size, and the right and bottom
         // margins stay white.
         Bitmap orientedBitmap = new Bitmap(pageWidth * nWCells, pageHeight * nHCells);
         using (var graphics2 = System.Drawing.Graphics.FromImage(orientedBitmap))
         {
            graphics2.FillRectangle(new SolidBrush(Color.White), 0, 0, orientedBitmap.Width, orientedBitmap.Height);
            var rectangle2 = new Rectangle(0, 0, orgBitmap.Width, orgBitmap.Height);
            graphics2.DrawImageUnscaledAndClipped(orgBitmap, rectangle2);
         }

         orgBitmap = orientedBitmap;

         Brush borderColor = new SolidBrush(Color.FromArgb(170, 170, 170, 170));
         int borderFontSize = 300;
         float borderPixelSize = 5;

         Pen borderPen = new Pen(borderColor, borderPixelSize);

         Rectangle[,] bounds = new Rectangle[nWCells, nHCells];

         for (int w = 0; w < nWCells; w++)
         {
            for (int h = 0; h < nHCells; h++)
            {
               try
               {
                  int width = pageWidth;
                  int height = pageHeight;

                  // The canvas is an exact multiple of the page size, so width and height stay at
                  // pageWidth and pageHeight for every cell.
                  if (w * pageWidth + pageWidth > orgBitmap.Width)
                  {
                     width = orgBitmap.Width - (w * pageWidth);
                  }

                  if (h * pageHeight + pageHeight > orgBitmap.Height)
                  {
                     height = orgBitmap.Height - (h * pageHeight);
                  }
                  bounds[w, h] = new Rectangle(w * pageWidth, h * pageHeight, width, height);
               }
               catch (Exception e)
               {
                  NetworkAssessment.Util.ReportLogger.Log("Error dividing issue: " + e);
                  //Bad/Faulty Image   
               }
            }
         }

         // Cells are copied row by row before any lines or numbers are drawn, so the section
         // bitmaps stay plain and only "Full" carries the grid.
         Bitmap[] bitmaps = new Bitmap[nWCells * nHCells];

         var format = orgBitmap.PixelFormat;
         int y = 0;

         for (int h = 0; h < nHCells; h++)
         {
            for (int w = 0; w < nWCells; w++)
            {
               bitmaps[y] = orgBitmap.Clone(bounds[w, h], format);
               y++;
            }
         }

         System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(orgBitmap);

         // Only interior boundaries are drawn, nWCells - 1 vertical and nHCells - 1 horizontal
         // lines, in semi-transparent gray 5 pixels wide.
         for (int w = 0; w < nWCells - 1; w++)
         {
            // Draw the vertical line
            graphics.DrawLine(borderPen,
                               (w * pageWidth) + pageWidth, 0,
                               (w * pageWidth) + pageWidth, orgBitmap.Height);
         }

         for (int h = 0; h < nHCells - 1; h++)
         {
            // Draw the horizontal line
            graphics.DrawLine(borderPen,
                              0, (h * pageHeight) + pageHeight,
                              orgBitmap.Width, (h * pageHeight) + pageHeight
            );
         }
         // Each cell's number is centered in it, counting row by row in 300-point Calibri. This is
         // the same order as the "Section-n" keys, so the label on the full map names the matching
         // section page.
         int num = 1;
         for (int h = 0; h < nHCells; h++)
         {
            for (int w = 0; w < nWCells; w++)
            {
               graphics.DrawString((num++).ToString(), new Font("Calibri", borderFontSize), borderColor, bounds[w, h], centerStringFormat);
            }
         }

         dictSubBitmaps.Add("Full", orgBitmap);

         num = 1;
         foreach (Bitmap bmp in bitmaps)
         {
            dictSubBitmaps.Add("Section-" + (num++), bmp);
         }

         return dictSubBitmaps;
      }

      /// <summary>
      /// Places the gridded full map at 4.5 inches, then each section on its own page with a Sub{n}
      /// bookmark, a heading and a bordered picture. bitmapCount counts from 1 over the non-"Full"
      /// entries. Section-n lines up with Sub{n} as long as the dictionary enumerates in insertion
      /// order.
      /// </summary>
      public static void AddSubDividedDiagrams(Independentsoft.Office.Word.WordDocument doc, System.Collections.Generic.Dictionary<string, Bitmap> bmps, double pageWidth, double pageHeight)
      {
         const int pageX = 864;
         const int pageY = 480;

         AddBmpToDoc(bmps["Full"], doc, pageX, pageY, false, new Independentsoft.Office.Unit { Value = 4.5, Type = Independentsoft.Office.UnitType.Inch });

         int bitmapCount = 1;
         foreach (KeyValuePair<string, Bitmap> kv in bmps)
         {
            if (kv.Key == "Full") continue;

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("Sub" + bitmapCount, doc);

            // bitmapCount is read twice: "2." + n, then (n++), which prints n and then increments
            // it. Section 3's heading is therefore "2.3 - Map Section 3".
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(
               doc,
               "\t2." + bitmapCount + " - " + IL8N.IL8NHelper._getstring(category, "S7", "Map Section") + " " +
               (bitmapCount++), "Heading 2");

            // Sections are 2700 pixels wide, more than 864, so each is placed 9 inches wide at the
            // default 5-inch height.
            AddBmpToDoc(kv.Value, doc, pageX, pageY, true);
         }
      }
      #endregion APPENDIX FUNCTIONS
      #region SHARED UTILITY FUNCTIONS

      /// <summary>
      /// Linear search by exact string match on Ip. Returns the first matching record, or null when
      /// none matches.
      /// </summary>
      public static ScanRecord GetScanRecordByIp(System.Collections.Generic.List<ScanRecord> scanRecords, string ip)
      {
         ScanRecord matchingScanRecord = null;

         foreach (ScanRecord scanRecord in scanRecords)
         {
            if (scanRecord.Ip != ip) continue;
            matchingScanRecord = scanRecord;
            break;
         }

         return matchingScanRecord;
      }
      #endregion SHARED UTILITY FUNCTIONS
      /// <summary>
      /// Draws a star: one HUB-tagged node with every record linked to it. The counter ends at 1
      /// plus the record count; 12 records give 13, which is at least 10, so map sections are
      /// produced.
      /// </summary>
      public static void BuildNetworkDiagramNoLayer23Devices(MindFusion.Diagramming.Diagram doc, NetworkAssessment.SQLite.Data.AssessmentData data, Dictionary<string, MacAddressMap2> macAddressMap2)
      {
         if (data.scanRecords.Count < 1) data.LoadAllScanRecords();

         data.fullDiagramElementsCreate = 0;
         ResetScanRecordAdded(data.scanRecords);

         MindFusion.Diagramming.Factory factory = doc.Factory;

         MindFusion.Diagramming.ShapeNode hub = factory.CreateShapeNode(0, 0, hubImage.Width, hubImage.Height, MindFusion.Diagramming.Shapes.Rectangle);
         hub.Image = hubImage;
         hub.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
         hub.ResizeToFitImage();
         hub.TextColor = Color.Black;
         hub.Transparent = true;
         hub.Tag = "HUB";

         data.fullDiagramElementsCreate++;

         foreach (ScanRecord sr in data.scanRecords)
         {
            MindFusion.Diagramming.ShapeNode node = CreateShapeNode(factory, sr);

            MindFusion.Diagramming.DiagramLink hubToMajorDeviceLink = factory.CreateDiagramLink(hub, node);
            hubToMajorDeviceLink.HeadShape = null;
            hubToMajorDeviceLink.ShadowBrush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
            data.fullDiagramElementsCreate++;
         }
      }

      /// <summary>
      /// The intro text depends on whether any major devices exist. The SNMP and NSNMP bookmarks
      /// are placed right before their tables, which are numbered num.1 and num.2.
      /// </summary>
      public static void AppendixII(Independentsoft.Office.Word.WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, List<NetworkDevice> networkDevices, int num)
      {
         if (networkDevices.Count < 1)
         {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S29", "Limited Layer 2 Information."), "Heading 2");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S28", "No switches or routers were accessible via SNMP. Layer 2 detection requires at least one Layer 2 device (i.e., a switching router or a managed switch). Please verify that the SNMP Read Community is valid for the device. The SNMP community string can be checked using any MIB browser. The tables below show systems that were able to be accessed via SNMP and those that were not able to be accessed. Not all computers need to be accessible via SNMP, but all primary network devices should be to get the best complete picture."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
         }
         else
         {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S31", "The following information shows additional detail for the scan. It indicates which devices were accessible via SNMP. If additional managed network devices appear in the Not Accessible via SNMP section, you may wish to enable SNMP and ensure you have the proper read community string."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
         }
         NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
         NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("SNMP", doc);
         NetworkLayer23DetailedReport2.AddDiscoveredWithSnmpTable(doc, data, num + ".1 - ");
         NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("NSNMP", doc);
         NetworkLayer23DetailedReport2.AddDiscoveredWithoutTable(doc, data, num + ".2 - ");
      }

      /// <summary>
      /// Clears the cache. Call it between reports on different data; otherwise GenerateFullDiagram
      /// returns the earlier map.
      /// </summary>
      public static void DisposeFullDiagramReport()
      {
         if (fullNetworkDiagram != null)
         {
            fullNetworkDiagram.Dispose();
            fullNetworkDiagram = null;
         }
      }

      /// <summary>
      /// Marks the first not-yet-connected device whose IP list holds ip, then stops. Devices
      /// already marked are passed over, so if two unmarked devices share the IP, two calls mark
      /// both.
      /// </summary>
      private static void CheckOffMajorDeviceAsMapped(List<NetworkDevice> networkDevices, string ip)
      {
         foreach (NetworkDevice networkDevice in networkDevices)
         {
            if (networkDevice.hadConnection) continue;
            if (!networkDevice.ipList.Contains(ip)) continue;
            networkDevice.hadConnection = true;
            break;
         }
      }
	}
}
