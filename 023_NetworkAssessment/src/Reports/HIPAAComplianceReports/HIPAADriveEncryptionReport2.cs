/*
 * Builds a landscape Word report of detected encryption software, physical drives, volumes,
 * encrypted folders and removable drives for each scanned computer, grouped by domain and then a
 * "No Domain" group. GenerateAssessmentDocument sets the thread culture and report style, then
 * writes the header, cover page and table of contents. AddTableOfContents also clears and reloads
 * the static collections that the body loops read, so it must run before any section is written.
 * For each computer, AddComputerSection lists the detected software and then adds up to five
 * tables. A table is left out when its data is empty or the computer has no entry in the matching
 * lookup.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Net;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;
using System.Threading;
using NetworkAssessment.IL8N;


namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAADriveEncryptionReport2
    {
        /// <summary>
        /// WordprocessingML main namespace as an XNamespace, for building elements by qualified
        /// name.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Replaced from the report style at the start of every GenerateAssessmentDocument call, so
        /// the value set here holds only until the first run.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax" };
        /// <summary>
        /// Domains that have at least one computer with encryption data, added in the order of
        /// data.GetDomains() by AddTableOfContents. The body numbers domains in this dictionary's
        /// enumeration order, so its "DomainN" bookmarks match the table of contents links only
        /// while that order is the order of insertion.
        /// </summary>
        public static Dictionary<SqlDomain, List<ComputerEncryption>> encryptionDomainData = new Dictionary<SqlDomain, List<ComputerEncryption>>();
        /// <summary>
        /// Computers with no domain, fetched with domain id -1. AddTableOfContents replaces this
        /// list on every run, even when the result is empty.
        /// </summary>
        public static List<ComputerEncryption> noDomainEncryptionComputers = new List<ComputerEncryption>();

        /// <summary>
        /// Flat list of every removable drive returned for the assessment. It is grouped into
        /// computerIdsRemovableDrivesDict right after loading.
        /// </summary>
        public static List<EncryptedDrive> removableDrives = new List<EncryptedDrive>();
        /// <summary>
        /// Flat list returned by data.GetPhysicalDisks(true), grouped by ComputerId into
        /// computerIdsRemovablePhysicalDisksDict.
        /// </summary>
        public static List<PhysicalDisk> removablePhysicalDisks = new List<PhysicalDisk>();
        /// <summary>
        /// Physical disks keyed by ComputerId. A computer with no key gets no "Removable Physical
        /// Drives" table, and a key always maps to a list with at least one disk.
        /// </summary>
        public static Dictionary<int, List<PhysicalDisk>> computerIdsRemovablePhysicalDisksDict = new Dictionary<int, List<PhysicalDisk>>();
        /// <summary>
        /// Removable drive volumes keyed by ComputerId, filled in source order. A missing key
        /// suppresses the computer's "Removable Drive Volumes" table.
        /// </summary>
        public static Dictionary<int, List<EncryptedDrive>> computerIdsRemovableDrivesDict = new Dictionary<int, List<EncryptedDrive>>();
        /// <summary>
        /// Shared style for the current run. It is assigned before any other work in
        /// GenerateAssessmentDocument, and later steps read it through this field.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, together
        /// with an "S" id and default text.
        /// </summary>
        private static string category = "HIPAADriveEncryptionReport";
        /// <summary>
        /// Generates the report into an in-memory stream and returns its bytes.
        /// GenerateAssessmentDocument catches and logs failures instead of throwing them, so a run
        /// that fails before saving returns an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data)
        {
            MemoryStream msStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, msStream);
            return msStream.ToArray();
        }

        /// <summary>
        /// Writes the full report to outStream. It switches the thread culture for the run and
        /// restores it afterwards. Generation and save errors are caught and printed to the
        /// console, and the caller sees no error. Because the culture is restored after the
        /// try/catch, it is reset on both paths.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, Stream outStream)
        {
            // Remembered so the caller's culture can be put back at the end. Localized text and
            // formatting in between follow the report's culture.
            var oldCI = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // This runs outside the try block, so a null reportStyle throws a
            // NullReferenceException to the caller instead of being logged.
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // An empty or null culture name falls back to en-US. An unrecognized name makes
                // CultureInfo throw, and the catch below handles that.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Turns null values into empty strings so that later header and cover code
                // receives a string.
                if (string.IsNullOrEmpty(_reportStyle.PreparedBy)) _reportStyle.PreparedBy = "";
                if (string.IsNullOrEmpty(_reportStyle.PreparedFor)) _reportStyle.PreparedFor = "";
                // This report is always landscape, whatever the caller's style says. The same
                // style object is changed for anyone who shares it.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;



                // The local variable has the same name as its type. Calls written as
                // OfficeWordAPIUtil.X below therefore bind to whichever static or instance member
                // named X exists.
                OfficeWordAPIUtil OfficeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphUtilities = new ChartsAndGraphs(theme);
                WordDocument assessmentDoc = new WordDocument();

                // One section carries the theme's margins and the style's landscape page size for
                // the whole document.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = section;
                // The modernized style set is installed before any content, so "Heading 1" and
                // "Heading 2" used below resolve to its definitions.
                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Registers the list style on the document before content is added.
                // AddListParagraph items point to numbering id 1.
                OfficeWordAPIUtil.CreateListStyle(assessmentDoc);

                // Header and footer carry the localized report title and subtitle. ReportName is
                // then set to the two lines the cover table shows.
                _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, IL8NHelper._getstring(category, "S1", "Drive Encryption Report"), IL8NHelper._getstring(category, "S2", "HIPAA ASSESSMENT"), reportStyle, theme, "");
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "HIPAA Assessment"), IL8NHelper._getstring(category, "S1", "Drive Encryption Report")};
                _reportStyle.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                // Besides writing the contents page, this call reloads encryptionDomainData,
                // noDomainEncryptionComputers and the removable-drive lookups. The loops below
                // depend on that data being current.
                AddTableOfContents(assessmentDoc, data);

                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                var domains = data.GetDomains();

                // One counter numbers the domain groups and then the No Domain group. With two
                // domains that have data, for example, the No Domain heading becomes "3 - No
                // Domain" and its computers become 3.1, 3.2 and so on.
                var domainIndex = 1;
                foreach (var kvPair in encryptionDomainData)
                {
                    var domain = kvPair.Key;
                    var encryptionData = kvPair.Value;

                    // Domains with no computers are skipped without using up a number. The table
                    // of contents applies the same rule, so the numbers stay aligned.
                    if (encryptionData.Count < 1)
                        continue;

                    // A page break comes before every domain except the first, because a page
                    // break already follows the table of contents.
                    if (domainIndex != 1)
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                    // The bookmark name "Domain" plus the index is the target of the matching
                    // table of contents hyperlink.
                    OfficeWordAPIUtil.AddBookmark("Domain" + domainIndex, assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainIndex + " - " + domain.Name, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddSectionDescription(IL8NHelper._getstring(category, "S4", "The following sections show the results of a disk scan looking for the presence of encrypted drives and volumes.  Some encryption software can be detected as present, but may mask which volumes are encrypted.  When possible, volume encryption is identified.  In some cases, the presence of encryption software is listed, but the exact volume or files encrypted cannot be detected."), assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    var computerIndex = 1;
                    foreach (var computer in encryptionData)
                    {
                        if (computerIndex != 1)
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                        // The bookmark "DomainName-ComputerName" matches the link built in
                        // AddTableOfContents. Two computers with the same name in one domain give
                        // identical bookmark names.
                        OfficeWordAPIUtil.AddBookmark(domain.Name + "-" + computer.ComputerName, assessmentDoc);
                        // The heading number is domain.computer, for example "1.2 - NAME" for the
                        // second computer of the first domain.
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainIndex + "." + computerIndex + " - " + computer.ComputerName, "Heading 2");
                        AddComputerSection(assessmentDoc, computer);
                        computerIndex++;
                    }

                    domainIndex++;
                }

                // Computers without a domain follow all domain groups and use the same numbering
                // sequence.
                var noDomainData = noDomainEncryptionComputers;
                if (noDomainData.Count > 0)
                {
                    // domainIndex is above 1 only when at least one domain section was written, so
                    // a page break is added only if content comes before this group.
                    if (domainIndex != 1)
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                    OfficeWordAPIUtil.AddBookmark("NoDomain", assessmentDoc);
                    // The localized text supplies the " - " separator itself, so only the number
                    // is added in front of it.
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainIndex + IL8NHelper._getstring(category, "S5", " - No Domain"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    var computerIndex = 1;
                    foreach (var computer in noDomainData)
                    {
                        if (computerIndex != 1)
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                        OfficeWordAPIUtil.AddBookmark("NoDomain-" + computer.ComputerName, assessmentDoc);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainIndex + "." + computerIndex + " - " + computer.ComputerName, "Heading 2");
                        AddComputerSection(assessmentDoc, computer);
                        computerIndex++;
                    }

                    domainIndex++;
                }

                int pageCount = assessmentDoc.PageCount;

                // Saving is the last step. If any earlier step throws, nothing is written to
                // outStream.
                assessmentDoc.Save(outStream);
            }
            catch (Exception e)
            {
                // The error is only printed. The caller gets no exception and may receive an empty
                // stream.
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = oldCI;
        }

        /// <summary>
        /// Writes one computer's block under its heading: a bold "Detected Encryption Software"
        /// label with one list item per detected product, then the physical drive, volume,
        /// encrypted folder, removable physical drive and removable volume tables, in that order.
        /// With no detected software, the label stands alone.
        /// </summary>
        private static void AddComputerSection(WordDocument doc, ComputerEncryption ce)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Detected Encryption Software"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Each detected product name becomes a level-0 list item in black, not bold.
            foreach (string enc in ce.DetectedEncryption)
            {
                AddListParagraph(enc, 0, false, "black", doc);
            }

           
            // Each table method returns early without writing anything when it has no data, so a
            // computer can show just the software list.
            AddPhysicalDriveTableForComputer(doc, ce);
            AddVolumeTableForComputer(doc, ce);
            AddEncryptedFoldersTableForComputer(doc, ce);
            AddRemovablePhysicalDrivesTableForComputer(doc, ce);
            AddRemovableDriveVolumesTableForComputer(doc, ce);
        }

        /// <summary>
        /// Appends one numbered or bulleted list paragraph at the given level. A null or empty
        /// color uses the CreateParagraph overload without a color argument. Spacing After is set
        /// to 0 so consecutive items sit directly below each other.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            Paragraph paragraph = null;
            if (string.IsNullOrEmpty(color))
                paragraph = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, bold, false, false);
            else
                paragraph = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, bold, false, false, color);

            paragraph.Spacing = new Spacing { After = 0 };

            // Numbering id 1 ties every item to the same list definition, and paragraphLevel picks
            // its indent level.
            Independentsoft.Office.Word.Numbering.NumberingReference reference = new Independentsoft.Office.Word.Numbering.NumberingReference();
            reference.NumberingLevelID = paragraphLevel;
            reference.NumberingID = 1;
            paragraph.NumberingReference = reference;
            document.Body.Add(paragraph);
        }

        /// <summary>
        /// Writes the contents page and loads all report data into the static fields. Domain and
        /// computer numbers here follow the same skip rules as the body, so the link labels and
        /// bookmark names match the section headings. The layout of the entries depends on
        /// OfficeWordAPIUtil.ReportModernizationEnabled.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, AssessmentData data)
        {
           
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S7", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var domains = data.GetDomains();

            // Clearing first stops data from a previous report run from leaking into this one,
            // because these collections are static.
            encryptionDomainData.Clear();
            noDomainEncryptionComputers.Clear();

            removablePhysicalDisks.Clear();
            removableDrives.Clear();
            computerIdsRemovablePhysicalDisksDict.Clear();
            computerIdsRemovableDrivesDict.Clear();

            // Both lists are then replaced by the newly fetched results.
            removablePhysicalDisks = data.GetPhysicalDisks(true);
            removableDrives = data.GetRemovableDrives();

            // Groups drives by ComputerId and keeps the source order within each group. Drives for
            // computers 5, 7 and 5 give {5: [first, third], 7: [second]}.
            foreach (var removableDrive in removableDrives)
            {
                if (!computerIdsRemovableDrivesDict.ContainsKey(removableDrive.ComputerId))
                {
                    computerIdsRemovableDrivesDict.Add(removableDrive.ComputerId, new List<EncryptedDrive>());
                }

                computerIdsRemovableDrivesDict[removableDrive.ComputerId].Add(removableDrive);
            }

            foreach(var removablePhysicalDisk in removablePhysicalDisks)
            {
                if (!computerIdsRemovablePhysicalDisksDict.ContainsKey(removablePhysicalDisk.ComputerId))
                {
                    computerIdsRemovablePhysicalDisksDict.Add(removablePhysicalDisk.ComputerId, new List<PhysicalDisk>());
                }

                computerIdsRemovablePhysicalDisksDict[removablePhysicalDisk.ComputerId].Add(removablePhysicalDisk);
            }



            // Numbering must agree with GenerateAssessmentDocument's counter, so domains without
            // computers are skipped here before the index is incremented.
            var domainIndex = 1;

           
            List<ComputerEncryption> computers = null;

            // Both branches fill the same static data. They differ only in how the contents
            // entries are drawn.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                foreach (var domain in domains)
                {
                    computers = data.GetComputerEncryptionDataForDomain(domain.id);

                    if (computers.Count < 1)
                        continue;

                    // Pairs of bookmark name and label for the domain's computer entries. The
                    // label uses "N.M Name" with a space, while the body heading uses " - ".
                    List<KeyValuePair<string, string>> computerIndexes = new List<KeyValuePair<string, string>>();
                    var computerIndex = 1;
                    foreach (var computer in computers)
                    {
                        computerIndexes.Add(new KeyValuePair<string, string>(domain.Name + "-" + computer.ComputerName, domainIndex + "." + computerIndex + " " + computer.ComputerName));
                        computerIndex++;
                    }

                    // Dictionary.Add throws if the same domain key is added twice. Such an
                    // exception ends the run through GenerateAssessmentDocument's catch.
                    encryptionDomainData.Add(domain, computers);

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + domainIndex, domain.name, domainIndex, doc, computerIndexes);
                    domainIndex++;
                }

                // Domain id -1 selects computers without a domain. The list is stored even when
                // empty, and the body's Count check then leaves the group out.
                computers = data.GetComputerEncryptionDataForDomain(-1);
                noDomainEncryptionComputers = computers;
                if (computers.Count > 0)
                {
                    List<KeyValuePair<string, string>> computerIndexes = new List<KeyValuePair<string, string>>();
                    var computerIndex = 1;
                    foreach (var computer in computers)
                    {
                        computerIndexes.Add(new KeyValuePair<string, string>("NoDomain-" + computer.ComputerName, domainIndex + "." + computerIndex + " " + computer.ComputerName));
                        computerIndex++;
                    }

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("NoDomain", IL8NHelper._getstring(category, "S8", "No Domain"), domainIndex, doc, computerIndexes);
                    domainIndex++;
                }
            }
            else
            {
                // In this layout each domain gets a hyperlink prefixed "N - ", followed by one
                // level-1 hyperlink per computer prefixed "N.M - ".
                foreach (var domain in domains)
                {
                    computers = data.GetComputerEncryptionDataForDomain(domain.id);

                    if (computers.Count < 1)
                        continue;


                    encryptionDomainData.Add(domain, computers);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domainIndex, domain.Name, domainIndex + " - ", doc);
                    var computerIndex = 1;
                    foreach (var computer in computers)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + "-" + computer.ComputerName, computer.ComputerName, domainIndex + "." + computerIndex + " - ", doc, 1);
                        computerIndex++;
                    }

                    domainIndex++;
                }

                // Same no-domain lookup as the modernized branch. The group is numbered after the
                // last domain that had data.
                computers = data.GetComputerEncryptionDataForDomain(-1);
                noDomainEncryptionComputers = computers;
                if (computers.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", IL8NHelper._getstring(category, "S8", "No Domain"), domainIndex + " - ", doc);
                    var computerIndex = 1;
                    foreach (var computer in computers)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain-" + computer.ComputerName, computer.ComputerName, domainIndex + "." + computerIndex + " - ", doc, 1);
                        computerIndex++;
                    }

                    domainIndex++;
                }
            }

        }

        /// <summary>
        /// Places the text between blank paragraphs so it stands apart from the heading above and
        /// the content below.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Adds a five-column table of the computer's physical drives. It returns without writing
        /// anything, not even the label, when there are none. The header row is added with index 0
        /// and every data row with index 1.
        /// </summary>
        public static void AddPhysicalDriveTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.PhysicalDrives.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S9", "Physical Drives"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            var assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Percent widths 10+20+40+15+15 add up to 100.
            int[] colWidths = { 10, 20, 40, 15, 15}; // 100 percent must be spread between all columns

            var diskIdHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Disk ID"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
            var modelHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Model"), HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
            var serialNumberHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Serial Number"), HorizontalAlignmentType.Left, true, false, false, colWidths[2]);
            var typeHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, colWidths[3]);
            var volumesHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, false, false, colWidths[4]);

            Row headerRow = new Row();
            headerRow.Add(diskIdHeaderCell);
            headerRow.Add(modelHeaderCell);
            headerRow.Add(serialNumberHeaderCell);
            headerRow.Add(typeHeaderCell);
            headerRow.Add(volumesHeaderCell);

            ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (var p in ce.PhysicalDrives)
            {
                StringBuilder sb = new StringBuilder();
                // Joins the drive's volumes with ", " and then cuts the trailing separator. ["C:",
                // "D:"] gives "C:, D:", and no volumes gives "".
                foreach (var vol in p.VolumeDrives)
                {
                    sb.Append(vol).Append(", ");
                }
                if (sb.Length > 0)
                {
                    sb.Length -= 2;
                }

                var diskIdCell = OfficeWordAPIUtil.CreateCell(p.DiskId.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, colWidths[0]);
                var modelCell = OfficeWordAPIUtil.CreateCell(p.Model, HorizontalAlignmentType.Left, false, false, false, colWidths[1]);
                var serialNumberCell = OfficeWordAPIUtil.CreateCell(p.SerialNumber, HorizontalAlignmentType.Left, false, false, false, colWidths[2]);
                var typeCell = OfficeWordAPIUtil.CreateCell(p.Type, HorizontalAlignmentType.Left, false, false, false, colWidths[3]);
                var volumesCell = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left, false, false, false, colWidths[4]);

                Row dataRow = new Row();
                dataRow.Add(diskIdCell);
                dataRow.Add(modelCell);
                dataRow.Add(serialNumberCell);
                dataRow.Add(typeCell);
                dataRow.Add(volumesCell);
                ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }

            // Text sizing is applied once, after all rows are in the table.
            OfficeWordAPIUtil.TableTextSize(assessmentTable);

            assessmentDoc.Body.Add(assessmentTable);
        }

        /// <summary>
        /// Adds the removable drive volume table from the per-computer lookup built in
        /// AddTableOfContents. The numeric encryption method and protection status codes are shown
        /// as names through the two mapping helpers.
        /// </summary>
        public static void AddRemovableDriveVolumesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {


            if (!(computerIdsRemovableDrivesDict.ContainsKey(ce.ComputerId)))
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S15", "Removable Drive Volumes"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            var assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Percent widths 10+30+20+15+25 add up to 100.
            int[] colWidths = { 10, 30, 20,  15,25 }; // 100 percent must be spread between all columns

            var driveHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Drive"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
            var volumeLabelHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Volume Label"), HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
            var encryptionMethodHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Encryption Method"), HorizontalAlignmentType.Left, true, false, false, colWidths[2]);
            var protectionStatusHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Protection Status"), HorizontalAlignmentType.Left, true, false, false, colWidths[3]);
            var encryptionTypeHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Encryption Type"), HorizontalAlignmentType.Left, true, false, false, colWidths[4]);

            Row headerRow = new Row();
            headerRow.Add(driveHeaderCell);
            headerRow.Add(volumeLabelHeaderCell);
            headerRow.Add(encryptionMethodHeaderCell);
            headerRow.Add(protectionStatusHeaderCell);
            headerRow.Add(encryptionTypeHeaderCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (var v in computerIdsRemovableDrivesDict[ce.ComputerId])
            {
                var driveCell = OfficeWordAPIUtil.CreateCell(v.Drive, HorizontalAlignmentType.Left, false, false, false, colWidths[0]);
                var volumeLabelCell = OfficeWordAPIUtil.CreateCell(v.VolumeName, HorizontalAlignmentType.Left, false, false, false, colWidths[1]);
                var encryptionMethodCell = OfficeWordAPIUtil.CreateCell((encryptionMethodIntToString(v.EncryptionMethod)), HorizontalAlignmentType.Left, false, false, false, colWidths[2]);
                var protectionStatusCell = OfficeWordAPIUtil.CreateCell(protectionStatusIntToString( v.ProtectionStatus), HorizontalAlignmentType.Left, false, false, false, colWidths[3]);
                var encryptionTypeCell = OfficeWordAPIUtil.CreateCell(v.EncryptionType, HorizontalAlignmentType.Left, false, false, false, colWidths[4]);

                Row dataRow = new Row();
                dataRow.Add(driveCell);
                dataRow.Add(volumeLabelCell);
                dataRow.Add(encryptionMethodCell);
                dataRow.Add(protectionStatusCell);
                dataRow.Add(encryptionTypeCell);
                ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);

            assessmentDoc.Body.Add(assessmentTable);

        }



        /// <summary>
        /// Maps an encryption method code stored as a string to a localized name. "4", for example,
        /// gives AES_256. Matching is exact string equality, so "04", " 4" or any code outside 0–7
        /// gives Unknown. A null code throws a NullReferenceException.
        /// </summary>
        public static string encryptionMethodIntToString(string n)
        {
            if (n.Equals("0"))
                return IL8NHelper._getstring(category, "S21", "Unencrypted");
            else if (n.Equals("1"))
                return IL8NHelper._getstring(category, "S22", "AES_128_WITH_DIFFUSER");
            else if (n.Equals("2"))
                return IL8NHelper._getstring(category, "S23", "AES_256_WITH_DIFFUSER");
            else if (n.Equals("3"))
                return IL8NHelper._getstring(category, "S24", "AES_128");
            else if (n.Equals("4"))
                return IL8NHelper._getstring(category, "S25", "AES_256");
            else if (n.Equals("5"))
                return IL8NHelper._getstring(category, "S26", "HARDWARE_ENCRYPTION");
            else if (n.Equals("6"))
                return IL8NHelper._getstring(category, "S27", "XTS_AES_128");
            else if (n.Equals("7"))
                return IL8NHelper._getstring(category, "S28", "XTS_AES_256");
            else
                return IL8NHelper._getstring(category, "S29", "Unknown");
        }
        /// <summary>
        /// Maps protection status "0" to Off and "1" to On. Any other string gives Unknown, and
        /// null throws a NullReferenceException.
        /// </summary>
        public static string protectionStatusIntToString(string n)
        {
            if (n.Equals("0"))
                return IL8NHelper._getstring(category, "S30", "Off");
            else if (n.Equals("1"))
                return IL8NHelper._getstring(category, "S31", "On");

            else
                return IL8NHelper._getstring(category, "S29", "Unknown");
        }

        /// <summary>
        /// Same columns and widths as the physical drive table, but the rows come from
        /// computerIdsRemovablePhysicalDisksDict and read that type's lowercase fields. A computer
        /// with no key in the lookup gets no table.
        /// </summary>
        public static void AddRemovablePhysicalDrivesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {

           
            if (!(computerIdsRemovablePhysicalDisksDict.ContainsKey(ce.ComputerId)))
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S32", "Removable Physical Drives"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            var assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] colWidths = { 10, 20, 40, 15, 15 }; // 100 percent must be spread between all columns

            var diskIdHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Disk ID"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
            var modelHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Model"), HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
            var serialNumberHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Serial Number"), HorizontalAlignmentType.Left, true, false, false, colWidths[2]);
            var typeHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, colWidths[3]);
            var volumesHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, false, false, colWidths[4]);

            Row headerRow = new Row();
            headerRow.Add(diskIdHeaderCell);
            headerRow.Add(modelHeaderCell);
            headerRow.Add(serialNumberHeaderCell);
            headerRow.Add(typeHeaderCell);
            headerRow.Add(volumesHeaderCell);

            ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (var p in computerIdsRemovablePhysicalDisksDict[ce.ComputerId])
            {
                StringBuilder sb = new StringBuilder();
                // Same join as the physical drive table: values separated by ", " with the
                // trailing separator removed, so an empty volume list gives an empty cell.
                foreach (var vol in p.volumes)
                {
                    sb.Append(vol).Append(", ");
                }
                if (sb.Length > 0)
                {
                    sb.Length -= 2;
                }

                var diskIdCell = OfficeWordAPIUtil.CreateCell(p.id, HorizontalAlignmentType.Left, false, false, false, colWidths[0]);
                var modelCell = OfficeWordAPIUtil.CreateCell(p.model, HorizontalAlignmentType.Left, false, false, false, colWidths[1]);
                var serialNumberCell = OfficeWordAPIUtil.CreateCell(p.serialNumber, HorizontalAlignmentType.Left, false, false, false, colWidths[2]);
                var typeCell = OfficeWordAPIUtil.CreateCell(p.type, HorizontalAlignmentType.Left, false, false, false, colWidths[3]);
                var volumesCell = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left, false, false, false, colWidths[4]);

                Row dataRow = new Row();
                dataRow.Add(diskIdCell);
                dataRow.Add(modelCell);
                dataRow.Add(serialNumberCell);
                dataRow.Add(typeCell);
                dataRow.Add(volumesCell);
                ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(assessmentTable);

            assessmentDoc.Body.Add(assessmentTable);


        }

              

        /// <summary>
        /// Adds the volume table. The Encrypted column is derived from the raw Encryption text, and
        /// the raw text is shown alongside it. Returns early when the computer has no volumes.
        /// </summary>
        public static void AddVolumeTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.Volumes.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            var assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Percent widths 10+30+20+15+25 add up to 100.
            int[] colWidths = { 10, 30, 20, 15, 25 }; // 100 percent must be spread between all columns

            var driveHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Drive"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
            var volumeLabelHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Volume Label"), HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
            var typeHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, colWidths[2]);
            var encryptedHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Encrypted"), HorizontalAlignmentType.Left, true, false, false, colWidths[3]);
            var encryptionHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Encryption"), HorizontalAlignmentType.Left, true, false, false, colWidths[4]);

            Row headerRow = new Row();
            headerRow.Add(driveHeaderCell);
            headerRow.Add(volumeLabelHeaderCell);
            headerRow.Add(typeHeaderCell);
            headerRow.Add(encryptedHeaderCell);
            headerRow.Add(encryptionHeaderCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (var v in ce.Volumes)
            {
                string activeStatus = string.Empty;
                // The comparison ignores case through ToUpper. "none" shows NO, "Unknown" shows
                // Unknown, and any other value, such as "BitLocker", shows YES. A null Encryption
                // value throws.
                if (v.Encryption.ToUpper() == "NONE")
                {
                    activeStatus = IL8NHelper._getstring(category, "S35", "NO");
                }
                else if (v.Encryption.ToUpper() == "UNKNOWN")
                {
                    activeStatus = IL8NHelper._getstring(category, "S29", "Unknown");
                }
                else
                {
                    activeStatus = IL8NHelper._getstring(category, "S36", "YES");
                }

                var driveCell = OfficeWordAPIUtil.CreateCell(v.Drive, HorizontalAlignmentType.Left, false, false, false, colWidths[0]);
                var volumeLabelCell = OfficeWordAPIUtil.CreateCell(v.Label, HorizontalAlignmentType.Left, false, false, false, colWidths[1]);
                var typeCell = OfficeWordAPIUtil.CreateCell(v.Type, HorizontalAlignmentType.Left, false, false, false, colWidths[2]);
                var encryptedCell = OfficeWordAPIUtil.CreateCell(activeStatus, HorizontalAlignmentType.Left, false, false, false, colWidths[3]);
                var encryptionCell = OfficeWordAPIUtil.CreateCell(v.Encryption, HorizontalAlignmentType.Left, false, false, false, colWidths[4]);

                Row dataRow = new Row();
                dataRow.Add(driveCell);
                dataRow.Add(volumeLabelCell);
                dataRow.Add(typeCell);
                dataRow.Add(encryptedCell);
                dataRow.Add(encryptionCell);
                ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                rowIndex++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);

            assessmentDoc.Body.Add(assessmentTable);
        }

        /// <summary>
        /// Adds a three-column table of encrypted folders, with the Encrypted and Encryption values
        /// shown exactly as stored. Returns early when the list is empty.
        /// </summary>
        public static void AddEncryptedFoldersTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.EncryptedFolders.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S37", "Encrypted Folders"), HorizontalAlignmentType.Left, true, true);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            var assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Percent widths 60+20+20 add up to 100, with most of the width given to the folder
            // path.
            int[] colWidths = { 60, 20, 20 }; // 100 percent must be spread between all columns

            var folderPathHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S38", "Folder Path"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
            var encryptedHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Encrypted"), HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
            var encryptionHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Encryption"), HorizontalAlignmentType.Left, true, false, false, colWidths[2]);

            Row headerRow = new Row();
            headerRow.Add(folderPathHeaderCell);
            headerRow.Add(encryptedHeaderCell);
            headerRow.Add(encryptionHeaderCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (var f in ce.EncryptedFolders)
            {
                var folderPathCell = OfficeWordAPIUtil.CreateCell(f.FolderPath, HorizontalAlignmentType.Left, false, false, false, colWidths[0]);
                var encryptedCell = OfficeWordAPIUtil.CreateCell(f.Encrypted, HorizontalAlignmentType.Left, false, false, false, colWidths[1]);
                var encryptionCell = OfficeWordAPIUtil.CreateCell(f.Encryption, HorizontalAlignmentType.Left, false, false, false, colWidths[2]);

                Row dataRow = new Row();
                dataRow.Add(folderPathCell);
                dataRow.Add(encryptedCell);
                dataRow.Add(encryptionCell);
                ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                rowIndex++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);

            assessmentDoc.Body.Add(assessmentTable);
        }
    }
}
