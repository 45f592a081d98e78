/*
 * Builds a landscape Word report of drive-encryption scan results, grouped by domain and then by
 * computer, and writes it to a stream or returns it as bytes. GenerateAssessmentDocument sets up
 * the page, styles and cover, then calls AddTableOfContents. That call writes the linked contents
 * list and also rebuilds the static per-domain and per-computer lookups that the body loop reads
 * next, so it must run before the body is built. Each computer section is assembled by
 * AddComputerSection from a bullet list and up to five tables, and each table method skips itself
 * when it has no rows. Contents entries and body headings use the same bookmark names and the same
 * numbering, so the hyperlinks land on the right headings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Numbering;
using SqlDomain = NetworkAssessment.SQLite.Data.SqlDomain;
using ReportStyle = NetworkAssessment.style.IReportStyle;
using ReportTheme = NetworkAssessment.Reports.Customization.ReportTheme;
using AssessmentData = NetworkAssessment.SQLite.Data.AssessmentData;
using ComputerEncryption = NetworkAssessment.SQLite.Data.ComputerEncryption;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAADriveEncryptionReport
    {
        /// <summary>
        /// WordprocessingML main namespace, exposed as a shared constant.
        /// </summary>
        public static XNamespace ns = (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Hex fill for alternating table rows. GenerateAssessmentDocument overwrites it with the
        /// report style's colour on every run.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;

        //exclude these printers
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax"};


        //Dictionary of domains -> list of computers
        public static Dictionary<SqlDomain, List<ComputerEncryption>> encryptionDomainData = new Dictionary<SqlDomain, List<ComputerEncryption>>();

        //computers in no domain
        public static List<ComputerEncryption> noDomainEncryptionComputers = new List<ComputerEncryption>();


        //removable drive volumes and removable physical drives
        public static List<EncryptedDrive> removableDrives = new List<EncryptedDrive>();

        /// <summary>
        /// Replaced on every run by data.GetPhysicalDisks(true) and then grouped into
        /// computerIdsRemovablePhysicalDisksDict.
        /// </summary>
        public static List<PhysicalDisk> removablePhysicalDisks = new List<PhysicalDisk>();

        //computer id -> removable physical drives
        public static Dictionary<int, List<PhysicalDisk>> computerIdsRemovablePhysicalDisksDict = new Dictionary<int, List<PhysicalDisk>>();

        //computer id -> removable drive volumes
        public static Dictionary<int, List<EncryptedDrive>> computerIdsRemovableDrivesDict = new Dictionary<int, List<EncryptedDrive>>();
        /// <summary>
        /// Style of the report currently being generated, set at the start of
        /// GenerateAssessmentDocument and used by the later steps of that run.
        /// </summary>
        private static ReportStyle _reportStyle = null;

        /// <summary>
        /// Category passed with every IL8NHelper._getstring call in this class, along with a string
        /// id and the English default text.
        /// </summary>
        private static string category = "HIPAADriveEncryptionReport";

        /// <summary>
        /// Renders the report into an in-memory stream and returns its contents. Because
        /// GenerateAssessmentDocument catches every exception, a failed run does not throw here. It
        /// returns whatever bytes were written, possibly none.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, ReportStyle reportStyle, AssessmentData data)
        {
            MemoryStream outStream = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, data, outStream);

            return outStream.ToArray();
        }
        /// <summary>
        /// Produces the complete report on outStream under the assessment's culture, then restores
        /// the thread culture. Any exception is logged to the console and swallowed, and in that
        /// case nothing is saved to the stream.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, ReportStyle reportStyle, AssessmentData data, Stream outStream)
        {

            // Saved so the caller's culture can be put back after generation, whether generation
            // succeeded or failed.
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The style object is stored statically, and the steps below mutate it, so the
            // landscape and padding overrides stay on the caller's style after this returns.
            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            // A null or empty culture falls back to en-US. A culture name that .NET does not
            // recognise makes the CultureInfo constructor throw, which lands in the catch below
            // before anything is saved.
            try
            {
                // set culture based on assessment data
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");  // default culture to English
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Null is normalised to an empty string so later cover and header code receives a
                // string rather than null.
                if (string.IsNullOrEmpty(_reportStyle.PreparedBy))
                    _reportStyle.PreparedBy = "";

                if (string.IsNullOrEmpty(_reportStyle.PreparedFor))
                    _reportStyle.PreparedFor = "";

                // Override Landscape Settings 
                _reportStyle.IsLandscape = true;
                // Set together with the landscape flag before any page, header or cover content is
                // created, so those steps see the overridden values.
                _reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartGraphs = new ChartsAndGraphs(theme);


                // create document
                WordDocument assessmentDoc = new WordDocument();
                // Page margins come from the shared helper and page size from the style's
                // landscape size. The section is attached before any content is added.
                PageMargins _margins = OfficeWordAPIUtil.Margins;
                Section assessmentSection = new Section();
                assessmentSection.PageMargins = _margins;
                assessmentSection.PageSize = _reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = assessmentSection;


                // Styles must exist before paragraphs use the named "Heading 1" and "Heading 2"
                // styles below.
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Registers list numbering on the document. AddListParagraph later references
                // numbering id 1 for the detected-software bullets.
                OfficeWordAPIUtil.CreateListStyle(assessmentDoc);

                // The same localized report title is used for the header and footer text and as
                // the second line of ReportName on the cover.
                _reportStyle.SetHeadersAndFooters(assessmentDoc, IL8NHelper._getstring(category, "S1", "Drive Encryption Report"), IL8NHelper._getstring(category, "S2", "HIPAA ASSESSMENT"));

                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "HIPAA Assessment"), IL8NHelper._getstring(category, "S1", "Drive Encryption Report") };

                // Adding Cover Page
                _reportStyle.AddCoverTable(assessmentDoc);
                // The cover ends with a page break, so the contents start on a new page.
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                // Must precede the body loops: it clears and refills encryptionDomainData and
                // noDomainEncryptionComputers, which the loops below iterate.
                AddTableOfContents(assessmentDoc, data);

                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);



                //For each domain
                List<SqlDomain> domains = data.GetDomains();

                // Section number, which must follow the same sequence AddTableOfContents used.
                // Domains without computers consume no number. For example, domain A with two
                // computers, domain B with none and domain C with one give A = 1, C = 2 and No
                // Domain = 3.
                int tableCount = 1;
                // Iterates the domains collected by AddTableOfContents, each paired with its
                // already-loaded computer list.
                foreach (KeyValuePair<SqlDomain, List<ComputerEncryption>> domainNgroup in encryptionDomainData)
                {
                    SqlDomain sqlDomain = domainNgroup.Key;
                    List<ComputerEncryption> computers = domainNgroup.Value;
                    // AddTableOfContents never stores empty lists, so this guard only matters if
                    // the dictionary was filled some other way.
                    if (computers.Count < 1)
                        continue;

                    // The contents page already ends with a page break, so only the second and
                    // later domains start with their own break.
                    if (tableCount != 1)
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    // Bookmark name "Domain" plus the section number is the target of the matching
                    // contents hyperlink. Changing either side breaks the link.
                    OfficeWordAPIUtil.AddBookmark("Domain" + tableCount.ToString(), assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, tableCount + " - " + sqlDomain.Name, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    // Explanatory paragraph shown once under each domain heading. The No Domain
                    // section below does not repeat it.
                    AddSectionDescription(IL8NHelper._getstring(category, "S4", "The following sections show the results of a disk scan looking for the presence of encrypted drives and volumes.  Some encryption software can be detected as present, but may mask which volumes are encrypted.  When possible, volume encryption is identified.  In some cases, the presence of encryption software is listed, but the exact volume or files encrypted cannot be detected."), assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);


                    // Sub-number for the computer, giving headings such as "2.3 - name". It
                    // restarts at 1 for each domain.
                    int tableSubCount = 1;
                    foreach (ComputerEncryption ce in computers)
                    {
                        // Two blank paragraphs separate consecutive computers, but the first
                        // computer follows the domain heading directly.
                        if (tableSubCount != 1)
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                        // Bookmark is the domain name, a hyphen and the computer name, matching
                        // the contents link. Two computers with the same name in one domain
                        // produce the same bookmark name.
                        OfficeWordAPIUtil.AddBookmark(sqlDomain.Name + "-" + ce.ComputerName, assessmentDoc);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, tableCount + "." + tableSubCount + " - " + ce.ComputerName, "Heading 2");

                        // Emits the software list and all applicable tables for this computer
                        // under its Heading 2.
                        AddComputerSection(assessmentDoc, ce);

                        tableSubCount++;
                    }
                    tableCount++;
                }


                //Computers without Domains
                List<ComputerEncryption> noDomainComputers = noDomainEncryptionComputers;
                // Computers with no domain get a final top-level section, numbered with the
                // tableCount value left over from the domain loop.
                if (noDomainComputers.Count > 0)
                {
                    // A page break is needed only if at least one domain section was written
                    // before this one.
                    if (tableCount != 1)
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                    // Fixed bookmark names "NoDomain" and "NoDomain-" plus the computer name match
                    // the contents links written for this group.
                    OfficeWordAPIUtil.AddBookmark("NoDomain", assessmentDoc);
                    // The localized suffix carries its own leading " - ", so it is appended
                    // directly to the number.
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, tableCount + IL8NHelper._getstring(category, "S5", " - No Domain"), "Heading 1");                    
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);


                    int tableSubCount = 1;
                    foreach (ComputerEncryption ce in noDomainComputers)
                    {
                        if (tableSubCount != 1)
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                        OfficeWordAPIUtil.AddBookmark("NoDomain-" + ce.ComputerName, assessmentDoc);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, tableCount + "." + tableSubCount + " - " + ce.ComputerName, "Heading 2");

                        AddComputerSection(assessmentDoc, ce);

                        tableSubCount++;
                    }
                    tableCount++;
                }

                // update TOC fields
                int pages = assessmentDoc.PageCount;
                // Saving happens only after every section has been built. An exception anywhere
                // above skips it and leaves outStream without a document.
                assessmentDoc.Save(outStream);

            }
            catch(Exception ex)
            {
                // The exception is only written to the console and not rethrown, so callers cannot
                // tell a failed run from a successful one except by the output being empty.
                Console.WriteLine(ex.ToString());
            }


            // Reached on both paths because the catch swallows everything, so the thread culture
            // is always restored here.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;

        }



        /// <summary>
        /// Writes one computer's body content in a fixed order: the detected-software heading and
        /// bullets, then the physical drive, volume, encrypted folder, removable physical drive and
        /// removable volume tables. The software heading is always written, even with no entries.
        /// Each table method returns early when it has nothing to show.
        /// </summary>
        private static void AddComputerSection(WordDocument doc, ComputerEncryption ce)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Detected Encryption Software"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Each detected software name becomes a level-0 bullet in black.
            foreach (String s in ce.DetectedEncryption)
            {
                AddListParagraph(s, 0, false, "black", doc);
            }

            AddPhysicalDriveTableForComputer(doc, ce);
            AddVolumeTableForComputer(doc, ce);
            AddEncryptedFoldersTableForComputer(doc, ce);



            // The two removable tables read the static per-computer dictionaries rather than the
            // ComputerEncryption object, so they depend on AddTableOfContents having run for this
            // data.
            AddRemovablePhysicalDrivesTableForComputer(doc, ce);
            AddRemovableDriveVolumesTableForComputer(doc, ce);

        }

        /// <summary>
        /// Appends a numbered (bulleted) paragraph bound to numbering id 1 at the given level. A
        /// null or empty colour uses the overload without a colour argument.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            Paragraph p = null;
            if (String.IsNullOrEmpty(color))
                p = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, bold, false, false);
            else
                p = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, bold, false, false, color);
            // Zero space after the paragraph keeps consecutive list items tightly stacked.
            p.Spacing = new Spacing() { After = 0 };

            NumberingReference reference = new NumberingReference();
            reference.NumberingLevelID = paragraphLevel;
            reference.NumberingID = 1;
            p.NumberingReference = reference;
            document.Body.Add(p);
        }

        /// <summary>
        /// Writes the linked contents list and, as a required side effect, rebuilds all static
        /// lookups for the body. Domains with no computers are skipped without consuming a number.
        /// The numbers and bookmark names produced here must match those GenerateAssessmentDocument
        /// writes for the headings.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S7", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //For each domain
            List<SqlDomain> domains = data.GetDomains();

            //Clear static objects before filling them up below
            encryptionDomainData.Clear();
            noDomainEncryptionComputers.Clear();

            removablePhysicalDisks.Clear();
            removableDrives.Clear();
            computerIdsRemovablePhysicalDisksDict.Clear();
            computerIdsRemovableDrivesDict.Clear();

            // These assignments replace the list objects outright, so the Clear calls just above
            // only reset the previous instances.
            removablePhysicalDisks = data.GetPhysicalDisks(true);
            removableDrives = data.GetRemovableDrives();

            
            // Groups removable volumes by owning computer. For example, volumes with ComputerId 5,
            // 5 and 7 give {5: [first, second], 7: [third]}.
            foreach (EncryptedDrive n in removableDrives)
            {
                if (!computerIdsRemovableDrivesDict.ContainsKey(n.ComputerId))
                {
                    computerIdsRemovableDrivesDict.Add(n.ComputerId, new List<EncryptedDrive>());
                }
                computerIdsRemovableDrivesDict[n.ComputerId].Add(n);
            }

            // Same grouping for removable physical disks, keyed by ComputerId.
            foreach (PhysicalDisk n in removablePhysicalDisks)
            {
                if (!computerIdsRemovablePhysicalDisksDict.ContainsKey(n.ComputerId))
                {
                    computerIdsRemovablePhysicalDisksDict.Add(n.ComputerId, new List<PhysicalDisk>());
                }
                computerIdsRemovablePhysicalDisksDict[n.ComputerId].Add(n);
            }

            int tableCount = 1;

            List<ComputerEncryption> computers = null;
            foreach (SqlDomain sqlDomain in domains)
            {
                // Loads the encryption data for each domain once. The list is kept in
                // encryptionDomainData so the body does not query again.
                computers = data.GetComputerEncryptionDataForDomain(sqlDomain.id);
                if (computers.Count < 1)
                    continue;
                encryptionDomainData.Add(sqlDomain, computers);

                // Top-level contents entry with text such as "1 - domain name", linking to the
                // "Domain1" bookmark.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + tableCount.ToString(), sqlDomain.Name, tableCount.ToString() + " - ", doc);

                int tableSubCount = 1;
                foreach (ComputerEncryption ce in computers)
                {
                    // The trailing 1 places computer entries one level below their domain entry.
                    // The link target uses the same domain-name-hyphen-computer-name pattern as
                    // the body bookmark.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(sqlDomain.Name + "-" + ce.ComputerName, ce.ComputerName, tableCount.ToString() + "." + tableSubCount.ToString() + " - ", doc, 1);
                    tableSubCount++;
                }
                tableCount++;
            }

            // -1 is passed as the domain id, and the result becomes the no-domain group.
            computers = data.GetComputerEncryptionDataForDomain(-1);
            // Stored even when empty, so the body's Count check skips the No Domain section in
            // that case.
            noDomainEncryptionComputers = computers;
            if (computers.Count > 0)
            {
                // The No Domain entry continues the numbering after the last non-empty domain.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", IL8NHelper._getstring(category, "S8", "No Domain"), tableCount.ToString() + " - ", doc);

                int tableSubCount = 1;
                foreach (ComputerEncryption ce in computers)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain-" + ce.ComputerName, ce.ComputerName, tableCount.ToString() + "." + tableSubCount.ToString() + " - ", doc, 1);
                    tableSubCount++;
                }
                tableCount++;
            }
        }

        /// <summary>
        /// Writes the text as a plain left-aligned paragraph with a blank paragraph above and below
        /// it.
        /// </summary>
        public static void AddSectionDescription(String text, WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Adds the fixed-disk table from the computer's own PhysicalDrives list. Nothing is
        /// written, not even the heading, when the list is empty.
        /// </summary>
        public static void AddPhysicalDriveTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.PhysicalDrives.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S9", "Physical Drives"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 10, 20, 40, 15, 15 };
            // The width arguments for the five columns are 10, 20, 40, 15 and 15, summing to 100.
            // The data cells below repeat the same widths in the same order.
            Cell diskIdCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Disk ID"), HorizontalAlignmentType.Left, true, false, false, 10, "");
            Cell modelCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Model"), HorizontalAlignmentType.Left, true, false, false, 20, "");
            Cell serialCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Serial Number"), HorizontalAlignmentType.Left, true, false, false, 40, "");
            Cell typeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, 15, "");
            Cell volumesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, false, false, 15, "");

            Row hRow = new Row();
            hRow.Add(diskIdCell);
            hRow.Add(modelCell);
            hRow.Add(serialCell);
            hRow.Add(typeCell);
            hRow.Add(volumesCell);

            // The header row is added with index 0, and every data row later uses index 1.
            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, hRow, 0);


            int rowCount = 1;

            //Fill in all rows but the header
            foreach (PhysicalDrive drive in ce.PhysicalDrives)
            {
                // Joins the volume names with ", " and then trims the final separator. For
                // example, "C:" and "D:" become "C:, D:, " and then "C:, D:". With no volumes the
                // builder stays empty and nothing is trimmed.
                StringBuilder sb = new StringBuilder();

                foreach (String vol in drive.VolumeDrives)
                {
                    sb.Append(vol).Append(", ");
                }
                if (sb.Length > 0)
                {
                    sb.Length -= 2;
                }


                Cell diskIdCell2 = OfficeWordAPIUtil.CreateCell(drive.DiskId.ToString(), HorizontalAlignmentType.Left, false, false, false, 10, "");
                Cell modelCell2 = OfficeWordAPIUtil.CreateCell(drive.Model, HorizontalAlignmentType.Left, false, false, false, 20, "");
                Cell serialCell2 = OfficeWordAPIUtil.CreateCell(drive.SerialNumber, HorizontalAlignmentType.Left, false, false, false, 40, "");
                Cell typeCell2 = OfficeWordAPIUtil.CreateCell(drive.Type, HorizontalAlignmentType.Left, false, false, false, 15, "");
                Cell volumesCell2 = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left, false, false, false, 15, "");

                Row row2 = new Row();
                row2.Add(diskIdCell2);
                row2.Add(modelCell2);
                row2.Add(serialCell2);
                row2.Add(typeCell2);
                row2.Add(volumesCell2);

                OfficeWordAPIUtil.AddRowToTable(assessmentTable, row2, 1);

                rowCount++;
            }

            // Called only after all rows have been added, and then the finished table is appended
            // to the body.
            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);

        }
        /// <summary>
        /// Adds the removable volume table from the static per-computer dictionary. A missing key
        /// means the computer has no removable volumes, so no heading or table is written. The
        /// numeric method and status codes are turned into text by the two helpers below.
        /// </summary>
        public static void AddRemovableDriveVolumesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (!computerIdsRemovableDrivesDict.ContainsKey(ce.ComputerId))
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S15", "Removable Drive Volumes"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 10, 30, 20, 15, 25};
            Cell driveCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Drive"), HorizontalAlignmentType.Left, true, false, false, 10, "");
            Cell volumeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Volume Label"), HorizontalAlignmentType.Left, true, false, false, 30, "");
            Cell encryptionMethodCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Encryption Method"), HorizontalAlignmentType.Left, true, false, false, 20, "");
            Cell protectionStatusCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Protection Status"), HorizontalAlignmentType.Left, true, false, false, 15, "");
            Cell encryptionTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Encryption Type"), HorizontalAlignmentType.Left, true, false, false, 25, "");

            Row hRow = new Row();
            hRow.Add(driveCell);
            hRow.Add(volumeCell);
            hRow.Add(encryptionMethodCell);
            hRow.Add(protectionStatusCell);
            hRow.Add(encryptionTypeCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, hRow, 0);


            int rowCount = 1;

            //Fill in all rows but the header
            foreach (EncryptedDrive drive in computerIdsRemovableDrivesDict[ce.ComputerId])
            {
                Cell driveCell2 = OfficeWordAPIUtil.CreateCell(drive.Drive, HorizontalAlignmentType.Left, false, false, false, 10, "");
                Cell volumeCell2 = OfficeWordAPIUtil.CreateCell(drive.VolumeName, HorizontalAlignmentType.Left, false, false, false, 30, "");
                // The stored codes are strings and are converted via encryptionMethodIntToString
                // and protectionStatusIntToString. Unrecognised values show as "Unknown".
                Cell encryptionMethodCell2 = OfficeWordAPIUtil.CreateCell(encryptionMethodIntToString(drive.EncryptionMethod), HorizontalAlignmentType.Left, false, false, false, 20, "");
                Cell protectionStatusCell2 = OfficeWordAPIUtil.CreateCell(protectionStatusIntToString(drive.ProtectionStatus), HorizontalAlignmentType.Left, false, false, false, 15, "");
                Cell encryptionTypeCell2 = OfficeWordAPIUtil.CreateCell(drive.EncryptionType, HorizontalAlignmentType.Left, false, false, false, 25, "");

                Row row2 = new Row();
                row2.Add(driveCell2);
                row2.Add(volumeCell2);
                row2.Add(encryptionMethodCell2);
                row2.Add(protectionStatusCell2);
                row2.Add(encryptionTypeCell2);

                OfficeWordAPIUtil.AddRowToTable(assessmentTable, row2, 1);

                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);

        }

        /// <summary>
        /// Maps encryption method codes "0" to "7" onto localized names by exact string comparison,
        /// so values such as " 1" or "01" fall through to "Unknown". A null argument throws when
        /// Equals is called on it.
        /// </summary>
        public static string encryptionMethodIntToString(String n)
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
        /// Maps "0" to Off and "1" to On, with any other string giving the same "Unknown" text (id
        /// S29) used by the method mapping. A null argument throws when Equals is called on it.
        /// </summary>
        public static string protectionStatusIntToString(String n)
        {
            if (n.Equals("0"))
                return IL8NHelper._getstring(category, "S30", "Off");
            else if (n.Equals("1"))
                return IL8NHelper._getstring(category, "S31", "On");
            else
                return IL8NHelper._getstring(category, "S29", "Unknown");
        }

        /// <summary>
        /// Same layout and column widths as the fixed physical drive table, but fed from the static
        /// removable-disk dictionary. Its rows use PhysicalDisk's lowercase fields instead of
        /// PhysicalDrive's.
        /// </summary>
        public static void AddRemovablePhysicalDrivesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (!computerIdsRemovablePhysicalDisksDict.ContainsKey(ce.ComputerId))
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S32", "Removable Physical Drives"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 10, 20, 40, 15, 15 };
            Cell diskIdCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Disk ID"), HorizontalAlignmentType.Left, true, false, false, 10, "");
            Cell modelCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Model"), HorizontalAlignmentType.Left, true, false, false, 20, "");
            Cell serialCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Serial Number"), HorizontalAlignmentType.Left, true, false, false, 40, "");
            Cell typeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, 15, "");
            Cell volumesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, false, false, 15, "");

            Row hRow = new Row();
            hRow.Add(diskIdCell);
            hRow.Add(modelCell);
            hRow.Add(serialCell);
            hRow.Add(typeCell);
            hRow.Add(volumesCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, hRow, 0);


            int rowCount = 1;

            //Fill in all rows but the header
            foreach (PhysicalDisk drive in computerIdsRemovablePhysicalDisksDict[ce.ComputerId])
            {
                // Same ", " join and two-character trim as the fixed-drive table. For example, a
                // single volume "E:" becomes "E:, " and then "E:".
                StringBuilder sb = new StringBuilder();

                foreach (String vol in drive.volumes)
                {
                    sb.Append(vol).Append(", ");
                }
                if (sb.Length > 0)
                {
                    sb.Length -= 2;
                }


                // The disk id is passed straight through as text, with no conversion as in the
                // fixed-drive table.
                Cell diskIdCell2 = OfficeWordAPIUtil.CreateCell(drive.id, HorizontalAlignmentType.Left, false, false, false, 10, "");
                Cell modelCell2 = OfficeWordAPIUtil.CreateCell(drive.model, HorizontalAlignmentType.Left, false, false, false, 20, "");
                Cell serialCell2 = OfficeWordAPIUtil.CreateCell(drive.serialNumber, HorizontalAlignmentType.Left, false, false, false, 40, "");
                Cell typeCell2 = OfficeWordAPIUtil.CreateCell(drive.type, HorizontalAlignmentType.Left, false, false, false, 15, "");
                Cell volumesCell2 = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left, false, false, false, 15, "");

                Row row2 = new Row();
                row2.Add(diskIdCell2);
                row2.Add(modelCell2);
                row2.Add(serialCell2);
                row2.Add(typeCell2);
                row2.Add(volumesCell2);

                OfficeWordAPIUtil.AddRowToTable(assessmentTable, row2, 1);

                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);

        }

        /// <summary>
        /// Lists the computer's volumes, adding an Encrypted column derived from the Encryption
        /// text. Nothing is written when the list is empty.
        /// </summary>
        public static void AddVolumeTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.Volumes.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S14", "Volumes"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 10, 30, 20, 15, 25 };
            Cell driveCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Drive"), HorizontalAlignmentType.Left, true, false, false, 10, "");
            Cell volumeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Volume Label"), HorizontalAlignmentType.Left, true, false, false, 30, "");
            Cell typeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Type"), HorizontalAlignmentType.Left, true, false, false, 20, "");
            Cell isEncryptedCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Encrypted"), HorizontalAlignmentType.Left, true, false, false, 15, "");
            Cell encryptionCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Encryption"), HorizontalAlignmentType.Left, true, false, false, 25, "");

            Row hRow = new Row();
            hRow.Add(driveCell);
            hRow.Add(volumeCell);
            hRow.Add(typeCell);
            hRow.Add(isEncryptedCell);
            hRow.Add(encryptionCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, hRow, 0);


            int rowCount = 1;

            //Fill in all rows but the header
            foreach (Volume vol in ce.Volumes)
            {
                // The comparison is case-insensitive through ToUpper: "none" gives NO, "unknown"
                // gives Unknown, and any other text gives YES. A null Encryption value throws at
                // ToUpper.
                string encryptionStatus = string.Empty;
                if (vol.Encryption.ToUpper() == "NONE")
                {
                    encryptionStatus = IL8NHelper._getstring(category, "S35", "NO");
                }
                else if (vol.Encryption.ToUpper() == "UNKNOWN")
                {
                    encryptionStatus = IL8NHelper._getstring(category, "S29", "Unknown");
                }
                else
                {
                    encryptionStatus = IL8NHelper._getstring(category, "S36", "YES");
                }
                Cell driveCell2 = OfficeWordAPIUtil.CreateCell(vol.Drive, HorizontalAlignmentType.Left, false, false, false, 10, "");
                Cell volumeCell2 = OfficeWordAPIUtil.CreateCell(vol.Label, HorizontalAlignmentType.Left, false, false, false, 30, "");
                Cell typeCell2 = OfficeWordAPIUtil.CreateCell(vol.Type, HorizontalAlignmentType.Left, false, false, false, 20, "");
                Cell isEncryptedCell2 = OfficeWordAPIUtil.CreateCell(encryptionStatus, HorizontalAlignmentType.Left, false, false, false, 15, "");
                // The raw Encryption text is also shown in the last column, so the reader sees
                // both the derived YES/NO and the original value.
                Cell encryptionCell2 = OfficeWordAPIUtil.CreateCell(vol.Encryption, HorizontalAlignmentType.Left, false, false, false, 25, "");

                Row row2 = new Row();
                row2.Add(driveCell2);
                row2.Add(volumeCell2);
                row2.Add(typeCell2);
                row2.Add(isEncryptedCell2);
                row2.Add(encryptionCell2);

                OfficeWordAPIUtil.AddRowToTable(assessmentTable, row2, 1);

                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);

        }

        /// <summary>
        /// Lists the encrypted folders with three columns of widths 60, 20 and 20. Unlike the
        /// volume table, the Encrypted column is shown exactly as stored, not derived. Nothing is
        /// written when the list is empty.
        /// </summary>
        public static void AddEncryptedFoldersTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            if (ce.EncryptedFolders.Count == 0)
                return;

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S37", "Encrypted Folders"), HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 60, 20, 20 };
            Cell folderPathCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S38", "Folder Path"), HorizontalAlignmentType.Left, true, false, false, 60, "");
            Cell isEncryptedCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Encrypted"), HorizontalAlignmentType.Left, true, false, false, 20, "");
            Cell encryptionCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Encryption"), HorizontalAlignmentType.Left, true, false, false, 20, "");

            Row hRow = new Row();
            hRow.Add(folderPathCell);
            hRow.Add(isEncryptedCell);
            hRow.Add(encryptionCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, hRow, 0);


            int rowCount = 1;

            //Fill in all rows but the header
            foreach (EncryptedFolder folder in ce.EncryptedFolders)
            {
                Cell folderPathCell2 = OfficeWordAPIUtil.CreateCell(folder.FolderPath, HorizontalAlignmentType.Left, false, false, false, 60, "");
                Cell isEncryptedCell2 = OfficeWordAPIUtil.CreateCell(folder.Encrypted, HorizontalAlignmentType.Left, false, false, false, 20, "");
                Cell encryptionCell2 = OfficeWordAPIUtil.CreateCell(folder.Encryption, HorizontalAlignmentType.Left, false, false, false, 20, "");

                Row row2 = new Row();
                row2.Add(folderPathCell2);
                row2.Add(isEncryptedCell2);
                row2.Add(encryptionCell2);

                OfficeWordAPIUtil.AddRowToTable(assessmentTable, row2, 1);

                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);

        }

    }
}
