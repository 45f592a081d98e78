/*
 * Builds a landscape Word report of drive-encryption findings, grouped by domain and then by
 * computer, and returns it as bytes or writes it to a stream. GenerateAssessmentDocument sets the
 * thread culture from the data, creates the document, header, footer and cover, then gets the
 * sections from GetReportSections, writes a linked table of contents and renders each section.
 * GetReportSections calls ComputeData before it builds any computer section, because
 * GetComputerSection and the two removable-drive table methods read the per-computer lookups that
 * ComputeData fills. Section numbers and bookmark ids are assigned only after the whole list is
 * built, and both the headings and the table of contents depend on them. The report style and the
 * removable-drive lookups are instance fields shared by these methods during a run.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Drawing;
using NetworkAssessment.Reports.Util.GenericReportObjects;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Per-run state lives in instance fields (the report style and the removable-drive lookups
    /// keyed by computer id), so all the methods below share it while one report is generated.
    /// </summary>
    public class DriveEncryptionReport
    {
        /// <summary>
        /// Category key passed with every localized string lookup in this class, together with a
        /// string id such as "S1" and the English text for that id.
        /// </summary>
        public const string CATEGORY = "CMGRCDriveEncryptionReport";
        /// <summary>
        /// Renders into a fresh MemoryStream and returns its contents. Because
        /// GenerateAssessmentDocument logs and swallows exceptions, a failed run still returns an
        /// array, which is empty if the failure came before Save.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data)
        {
            var assessmentDocStream = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, data, assessmentDocStream);
            // ToArray copies the whole buffer whatever the stream position, so no rewind is needed
            // after Save.
            return assessmentDocStream.ToArray();
        }

        /// <summary>
        /// Drives the whole report: culture, document and cover, sections, table of contents,
        /// section bodies, end-of-document fix-up, then Save. Any exception is logged and
        /// swallowed, and the thread culture is restored on both paths.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data, Stream outStream)
        {

            // Captured so the culture chosen from the data can be undone after rendering, leaving
            // the calling thread as it was.
            var initialCulture = Thread.CurrentThread.CurrentCulture;

            // Stored in a field because CreateDocument and other helpers read the style through
            // _reportStyle, not through a parameter.
            _reportStyle = reportStyle;

            try
            {
                // Ensure we have some reasonable default for Culture, but respect any prior choice
                // This is a change needed for translated reports.
                if (string.IsNullOrEmpty(data?.culture))
                {
                    // Null data or an empty culture name both fall back to en-US, so formatting
                    // does not depend on whatever culture the thread had before.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    // An unknown culture name makes the CultureInfo constructor throw, which lands
                    // in the catch below; nothing is saved and the original culture is restored.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                }

                OfficeWordAPIUtil chartsUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // CreateDocument also sets IsLandscape and HeaderPadding on the shared style, so
                // it runs before the header, footer and cover calls below, which are given that
                // same style.
                WordDocument assessmentDoc = CreateDocument();
                // reportStyle and _reportStyle are the same object here, so the style is both the
                // receiver and an argument of this call.
                _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, IL8N.IL8NHelper._getstring(CATEGORY, "S1", "Drive Encryption Report"), IL8N.IL8NHelper._getstring(CATEGORY, "S2", "TECHNICAL REVIEW"), reportStyle, theme);
                // Two-part report name, set after the header and footer and before AddCoverTable.
                _reportStyle.ReportName = new List<string> { IL8N.IL8NHelper._getstring(CATEGORY, "S3", "Technical Review"), IL8N.IL8NHelper._getstring(CATEGORY, "S1", "Drive Encryption Report") };
                _reportStyle.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                // Sections must be built, numbered and bookmarked before ToC, which reads
                // SectionNumber and BookmarkId from each of them.
                List<ReportSection> sections = GetReportSections(data);

                ToC(assessmentDoc, sections);

                // Each section gets its numbered heading and bookmark here, then renders its own
                // body through the delegates assigned when GetReportSections built it.
                foreach (var section in sections)
                {
                    // The bookmark added by DomainSectionTitle is the target of the matching
                    // table-of-contents link.
                    DomainSectionTitle(assessmentDoc, section.Info);
                    section.RenderSectionBody(assessmentDoc);
                }
                
                // Fix it so that we don't have a table at the end of the document
                OfficeWordAPIUtil.FixEndOfDocTableNewline(assessmentDoc);

                // Reached only when every earlier step succeeded; the output stream is written
                // only at this point.
                assessmentDoc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so callers get no signal beyond missing or
                // partial output in the stream.
                ReportLogger.Log(e);
            }
            // Reset the culture back to its initial value
            Thread.CurrentThread.CurrentCulture = initialCulture;
        }

        /// <summary>
        /// Creates the landscape document shell: page margins and size, the modern style
        /// definitions and the list style. It sets two properties on the shared style as a side
        /// effect.
        /// </summary>
        private WordDocument CreateDocument()
        {
            // Set before GetLandscapePageSize is called below and before the header and cover
            // calls in GenerateAssessmentDocument.
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 151;
            WordDocument doc = new WordDocument();
            // Margins come from the shared utility, so every report that uses it gets the same
            // margins.
            Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
            var section = new Independentsoft.Office.Word.Sections.Section();
            section.PageMargins = margins;
            // Page size comes from the style after IsLandscape was set just above.
            section.PageSize = _reportStyle.GetLandscapePageSize();


            doc.Body.Section = section;
            // Replaces the document's style definitions as a whole with the modern report set.
            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            // AddListParagraph points every list item at numbering id 1, so this list style must
            // exist before any computer body is rendered.
            OfficeWordAPIUtil.CreateListStyle(doc);
            return doc;
        }


        /// <summary>
        /// Returns one section per named domain, in the order GetDomains returns them, then a "No
        /// Domain" section when any computers have domain id -1. For example, domains "A" and "B"
        /// plus two computers with no domain give three sections, numbered 1 to 3. Null data or
        /// zero computers give just the no-data section.
        /// </summary>
        private List<ReportSection> GetReportSections(AssessmentData data)
        {
            // The no-data section numbers and bookmarks itself, so this path skips both
            // ComputeData and ComputeSectionNumbers.
            if (data == null || data.GetComputerCount() < 1)
            {
                return new List<ReportSection> { GetNoDataSection() };
            }

            // Must come before GetDomainSection, because GetComputerSection checks the
            // removable-drive lookups that this call fills.
            ComputeData(data);

            List<ReportSection> sections = new List<ReportSection>();
            foreach (var domain in data.GetDomains())
            {
                // Domains with an empty or null name are left out. A named domain with no
                // computers still gets a section, with no subsections.
                if (!String.IsNullOrEmpty(domain.Name))
                {
                    sections.Add(
                        GetDomainSection(
                            domain.Name,
                            data.GetComputerEncryptionDataForDomain(domain.id),
                            data)
                        );
                }
            }

            // Domain id -1 selects computers not attached to any domain. They are listed only when
            // at least one exists.
            var noDomainComputers = data.GetComputerEncryptionDataForDomain(-1);
            if (noDomainComputers.Any())
            {
                sections.Add(
                    GetDomainSection(
                        IL8N.IL8NHelper._getstring(CATEGORY, "S8", "No Domain"),
                        noDomainComputers, data));
            }

            // Numbering runs once the list is complete, so positions match the final order.
            ComputeSectionNumbers(sections);

            return sections;
        }

        /// <summary>
        /// Loads removable physical disks and removable drives once, then groups each list by
        /// ComputerId into a dictionary. A computer gets a key only when it has at least one item,
        /// so ContainsKey also means "has rows".
        /// </summary>
        private void ComputeData(AssessmentData data)
        {
            // Kept in fields as well as grouped; the table methods read only the dictionaries.
            removablePhysicalDisks = data.GetPhysicalDisks(true);
            removableDrives = data.GetRemovableDrives();

            foreach (var encDrive in removableDrives)
            {
                // First item for a computer creates its list; later items with the same id are
                // appended in the order the data returned them.
                if (!computerIdsRemovableDrivesDict.ContainsKey(encDrive.ComputerId))
                {
                    computerIdsRemovableDrivesDict.Add(encDrive.ComputerId, new List<EncryptedDrive>());
                }
                computerIdsRemovableDrivesDict[encDrive.ComputerId].Add(encDrive);
            }

            foreach (var physDisk in removablePhysicalDisks)
            {
                if (!computerIdsRemovablePhysicalDisksDict.ContainsKey(physDisk.ComputerId))
                {
                    computerIdsRemovablePhysicalDisksDict.Add(physDisk.ComputerId, new List<PhysicalDisk>());
                }
                computerIdsRemovablePhysicalDisksDict[physDisk.ComputerId].Add(physDisk);
            }
        }

        /// <summary>
        /// Numbers top-level sections 1, 2, 3 and so on, and the subsections of each as (section,
        /// k), with k restarting at 1. For example, a second section "CORP" with computers "PC1"
        /// and "PC2" gets SectionNumber(2), and its subsections get (2,1) and (2,2).
        /// </summary>
        private void ComputeSectionNumbers(List<ReportSection> sections)
        {
            int _number = 1;
            foreach (ReportSection section in sections)
            {
                section.Info.SectionNumber = new SectionNumber(_number);
                // The bookmark id is derived from the section name alone, so headings and
                // table-of-contents links built from the same Info always agree.
                section.Info.BookmarkId = SurveyResults.GetBookmarkId(section.Info.SectionName);

                // Only sections that hold subsections number a second level; no deeper level is
                // numbered here, and the ToC methods drop the number prefix when SectionNumber is
                // null.
                if (section is ReportSectionWithSubsections reportSectionWithSubsections)
                {
                    int domainSubSections = 1;
                    foreach (ReportSection subSection in reportSectionWithSubsections.Subsections)
                    {
                        subSection.Info.SectionNumber = new SectionNumber(_number, domainSubSections);
                        // Prefixing the domain name keeps the bookmark input distinct when the
                        // same computer name appears under two domains, for example "CORP_PC1"
                        // versus "LAB_PC1".
                        subSection.Info.BookmarkId = SurveyResults.GetBookmarkId(section.Info.SectionName + "_" + subSection.Info.SectionName);
                        domainSubSections++;
                    }

                }
                _number++;
            }
        }

        /// <summary>
        /// Placeholder section used when there is no data. It sets its own number 1 and a fixed
        /// "NODOMAIN" bookmark input, because it bypasses ComputeSectionNumbers. As a plain
        /// ReportSection it has no subsections, so the table of contents shows only its title.
        /// </summary>
        private ReportSection GetNoDataSection()
        {
            var section = new ReportSection();
            section.Info = new SectionInfo
            {
                SectionName = IL8N.IL8NHelper._getstring(CATEGORY, "S8", "No Domain"),
                SectionNumber = new SectionNumber(1),
                BookmarkId = SurveyResults.GetBookmarkId("NODOMAIN")
            };

            // The body is two centered paragraphs separated by an empty paragraph; only the second
            // flag differs between the two AddParagraph calls.
            section.RenderSectionBodyFunc = (doc) =>
            {
                string emptyInfo = IL8N.IL8NHelper._getstring(CATEGORY, "S40", "No \"deep\" local computer scans were performed.");
                string message = IL8N.IL8NHelper._getstring(CATEGORY, "S41", "No drive encryption status data available.");
				OfficeWordAPIUtil.AddParagraph(doc, emptyInfo, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddParagraph(doc, message, HorizontalAlignmentType.Center, false, true, false);
            };
            return section;
        }

        /// <summary>
        /// Builds a domain section with one subsection per computer, in list order. Its body is the
        /// fixed description, its subsection headings come from ComputerSectionTitle, and a page
        /// break closes it, so each domain starts on a new page.
        /// </summary>
        private ReportSection GetDomainSection(string domainName, List<ComputerEncryption> computers, AssessmentData data)
        {
            var section = new ReportSectionWithSubsections();
            section.Info = new SectionInfo
            {
                SectionName = domainName
            };
            // Method group delegates: the section calls these when it renders, not now.
            section.RenderSectionBodyFunc = AddSectionDescription;
            section.RenderSubsectionHeadingFunc = ComputerSectionTitle;
            // Page break after each domain's content.
            section.RenderEndOfSectionFunc = OfficeWordAPIUtil.AddPageBreak;

            section.Subsections = new List<ReportSection>();
            foreach (var c in computers)
            {
                // One base-detail lookup per computer. The scan-type fields on the result decide
                // what ComputerSectionBody prints.
                var computer = data.GetComputerDetails(c.ComputerId, AssessmentData.ComputerParts.Base);
                section.Subsections.Add(GetComputerSection(c, computer));
            }

            return section;
        }

        /// <summary>
        /// Builds one computer subsection. Its body lists detected encryption software, and a data
        /// subsection is added for each collection that has rows, in this fixed order: physical
        /// drives, volumes, encrypted folders, encrypted files, removable physical drives,
        /// removable drive volumes. Each data subsection pairs a localized title with the table
        /// method that renders it.
        /// </summary>
        private ReportDataSection<ComputerEncryption> GetComputerSection(ComputerEncryption c, Computer computer)
        {
            var section = new ReportDataSection<ComputerEncryption>();
            section.Info = new SectionInfo
            {
                SectionName = c.ComputerName
            };
            section.Data = c;
            // The lambda captures c and computer, so the body renders later with this computer's
            // data.
            section.RenderSectionBodyFunc = doc => ComputerSectionBody(doc, c, computer);

            // add tables here for the subsections
            var subsectionData = new List<DataSubSection<ComputerEncryption>>();

            // Empty collections add no subsection, so no title and no empty table appear for them.
            if (c.PhysicalDrives.Count > 0)
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S9", "Physical Drives"),
                    AddPhysicalDriveTableForComputer));
            }
            if (c.Volumes.Count > 0)
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S14", "Volumes"),
                    AddVolumeTableForComputer));
            }

            if (c.EncryptedFolders.Count > 0)
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S37", "Encrypted Folders"),
                    AddEncryptedFoldersTableForComputer));
            }

            if (c.EncryptedFiles.Count > 0)
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S42", "Encrypted Files"),
                    AddEncryptedFilesTableForComputer));
            }

            // The removable tables index the dictionary directly, so they are added only when
            // ComputeData created a key for this computer; otherwise the indexer would throw
            // KeyNotFoundException.
            if (computerIdsRemovablePhysicalDisksDict.ContainsKey(c.ComputerId))
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S32", "Removable Physical Drives"),
                    AddRemovablePhysicalDrivesTableForComputer));
            }
            if (computerIdsRemovableDrivesDict.ContainsKey(c.ComputerId))
            {
                subsectionData.Add(new DataSubSection<ComputerEncryption>(
                    IL8N.IL8NHelper._getstring(CATEGORY, "S15", "Removable Drive Volumes"),
                    AddRemovableDriveVolumesTableForComputer));
            }

            // add the subsections to the section as a container
            section.DataSubsections = new ReportDataSubsectionCollection<ComputerEncryption>(
                subsectionData,
                SubsectionTitle);

            return section;
        }

        /// <summary>
        /// Writes the "Detected Encryption Software" heading, then one numbered list item per
        /// string from GetDetectedEncryptionStrings. An item shows the detected string only when
        /// the GDPR, HIPAA or PCI scan type is "deep" in any letter case; otherwise the explanation
        /// text replaces it.
        /// </summary>
        public void ComputerSectionBody(WordDocument doc, ComputerEncryption ce, Computer computer)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(CATEGORY, "S6", "Detected Encryption Software"), HorizontalAlignmentType.Center, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The explanation text is passed into GetDetectedEncryptionStrings and also used as
            // the replacement for non-deep scans.
            string emptyInfo = IL8N.IL8NHelper._getstring(CATEGORY, "S42", "Cannot determine drive encryption status. A deep Local Computer Scan configured to detect the computer's drive encryption status using an Organization Discovery Agent or the Compliance Manager GRC Data Collector is not included in this assessment.");
            foreach (string detected in ce.GetDetectedEncryptionStrings(emptyInfo))
            {
                // The test does not depend on the current item, so it gives the same result for
                // every item. With three detected strings and no deep scan, the body shows the
                // explanation three times. A null scan type never matches.
                if ((computer.GdprScanType?.ToLower() == "deep") || (computer.HipaaScanType?.ToLower() == "deep") || (computer.PciScanType?.ToLower() == "deep"))
                {
                    // Level 0 of the numbered list. The non-empty color "black" routes through the
                    // CreateParagraph overload that takes a color.
                    AddListParagraph(detected, 0, false, "black", doc);
                }
                else
                {
                    AddListParagraph(emptyInfo, 0, false, "black", doc);
                }
            }
        }

        /// <summary>
        /// Body of each domain section: one fixed, centered explanation paragraph with an empty
        /// paragraph before and after it.
        /// </summary>
        private void AddSectionDescription(WordDocument doc)
        {
            string message = IL8N.IL8NHelper._getstring(CATEGORY, "S4", "The following sections show the results of a disk scan looking for the presence of encrypted drives and volumes.  Some encryption software can be detected as present, but may mask which volumes are encrypted.  When possible, volume encryption is identified.  In some cases, the presence of encryption software is listed, but the exact volume or files encrypted cannot be detected.");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, message, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Heading for each data subsection such as "Volumes". The title is supplied by the
        /// subsection collection built in GetComputerSection.
        /// </summary>
        private void SubsectionTitle(WordDocument doc, string title)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, title, HorizontalAlignmentType.Center, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Heading 1 text is the number's string form, " - ", then the name; a null number leaves
        /// just " - name". The bookmark comes after the heading and the empty paragraph.
        /// </summary>
        private void DomainSectionTitle(WordDocument doc, SectionInfo info)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, info.SectionNumber?.ToString() + " - " + info.SectionName, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddBookmark(info.BookmarkId, doc);
        }

        /// <summary>
        /// Heading 2 for a computer. Unlike the domain title, the empty paragraph comes first and
        /// the bookmark follows the heading directly.
        /// </summary>
        private void ComputerSectionTitle(WordDocument doc, SectionInfo info)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, info.SectionNumber?.ToString() + " - " + info.SectionName, "Heading 2");
            OfficeWordAPIUtil.AddBookmark(info.BookmarkId, doc);
        }

        /// <summary>
        /// Writes the contents heading and the entries, then a page break so the first section
        /// starts on a new page. The static ReportModernizationEnabled flag picks the layout.
        /// </summary>
        private void ToC(WordDocument doc, List<ReportSection> sections)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(CATEGORY, "S7", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyPara(doc);
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                PrintModernToC(doc, sections);
            }
            else
            {
                PrintNonmodernToC(doc, sections);
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Makes one call per top-level section, passing that section's bookmark, name and primary
        /// number plus a flat list of (bookmark id, label) pairs for its subsections and any inner
        /// subsections. SectionNumber is read without a null check, which holds because every
        /// top-level section is numbered by ComputeSectionNumbers or GetNoDataSection.
        /// </summary>
        private void PrintModernToC(WordDocument doc, List<ReportSection> sections)
        {
            foreach (ReportSection section in sections)
            {
                var subsections = new List<KeyValuePair<String, String>>();

                foreach (ReportSection subsection in GetSubsectionsOrEmpty(section))
                {
                    // Label is "number name" with a space, or just the name when no number was
                    // assigned.
                    var name = subsection.Info.SectionNumber != null
                            ? subsection.Info.SectionNumber?.ToString() + " " + subsection.Info.SectionName
                            : subsection.Info.SectionName;
                    subsections.Add(new KeyValuePair<string, string>(subsection.Info.BookmarkId, name));


                    // This inner level stays empty unless a subsection is itself a
                    // ReportSectionWithSubsections. Its entries are appended to the same flat
                    // list, directly after their parent.
                    foreach (ReportSection innerSubsection in GetSubsectionsOrEmpty(subsection))
                    {
                        string innerName = innerSubsection.Info.SectionNumber != null
                                ? innerSubsection.Info.SectionNumber?.ToString() + " " + innerSubsection.Info.SectionName
                                : innerSubsection.Info.SectionName;
                        subsections.Add(new KeyValuePair<string, string>(innerSubsection.Info.BookmarkId, innerName));
                    }

                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                    section.Info.BookmarkId,
                    section.Info.SectionName,
                    section.Info.SectionNumber.Primary, doc, subsections);
            }
        }

        /// <summary>
        /// Writes one hyperlink per entry, with indent levels 0, 1 and 2 passed as the last
        /// argument. Top-level labels use " - " between number and name, as the headings do; lower
        /// levels use a single space.
        /// </summary>
        private void PrintNonmodernToC(WordDocument doc, List<ReportSection> sections)
        {
            foreach (ReportSection section in sections)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(section.Info.BookmarkId, section.Info.SectionNumber?.ToString() + " - " + section.Info.SectionName, "", doc, 0);

                foreach (ReportSection subsection in GetSubsectionsOrEmpty(section))
                {
                    var name = subsection.Info.SectionNumber != null
                            ? subsection.Info.SectionNumber?.ToString() + " " + subsection.Info.SectionName
                            : subsection.Info.SectionName;
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(subsection.Info.BookmarkId, name, "", doc, 1);

                    foreach (ReportSection innerSubsection in GetSubsectionsOrEmpty(subsection))
                    {
                        string innerName = innerSubsection.Info.SectionNumber != null
                                ? innerSubsection.Info.SectionNumber?.ToString() + " " + innerSubsection.Info.SectionName
                                : innerSubsection.Info.SectionName;
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(innerSubsection.Info.BookmarkId, innerName, "", doc, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the ToC loops iterate without null checks. Any section that is not a
        /// ReportSectionWithSubsections, or whose Subsections is null, yields an empty list.
        /// </summary>
        private IEnumerable<ReportSection> GetSubsectionsOrEmpty(ReportSection section)
        {
            if ((section as ReportSectionWithSubsections)?.Subsections is List<ReportSection> subsections)
            {
                return subsections;
            }
            return new List<ReportSection>();
        }


        /// <summary>
        /// Appends one centered paragraph to the end of the body as an item of the numbered list. A
        /// null or empty color uses the CreateParagraph overload without a color.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, Independentsoft.Office.Word.WordDocument document)
        {
            Independentsoft.Office.Word.Paragraph paragraph = null;

            if (string.IsNullOrEmpty(color))
                paragraph = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Center, bold, false, false);
            else
                paragraph = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Center, bold, false, false, color);

            // Zero space after each item keeps consecutive list items tight.
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };

            // Add numbering
            Independentsoft.Office.Word.Numbering.NumberingReference reference = new Independentsoft.Office.Word.Numbering.NumberingReference();
            // paragraphLevel selects the nesting level within numbering id 1.
            reference.NumberingLevelID = paragraphLevel;
            reference.NumberingID = 1; // Ordered list style - see CreateListStyle
            paragraph.NumberingReference = reference;

            document.Body.Add(paragraph);
        }

        /// <summary>
        /// Renders a table with one row per entry in PhysicalDrives. The columns are Disk ID,
        /// Model, Serial Number, Type and Volumes, with widths 10, 20, 40, 15 and 15, which sum to
        /// 100.
        /// </summary>
        public void AddPhysicalDriveTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S10", "Disk ID"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S11", "Model"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S12", "Serial Number"), HorizontalAlignmentType.Center, true, false, false, 40, "");
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S13", "Type"), HorizontalAlignmentType.Center, true, false, false, 15, "");
            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S14", "Volumes"), HorizontalAlignmentType.Center, true, false, false, 15, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (PhysicalDrive drive in ce.PhysicalDrives)
            {
                StringBuilder volumeDrives = new StringBuilder();
                // Joins the volume letters with ", ", then cuts the trailing separator. For
                // example, "C:" and "D:" build "C:, D:, ", which becomes "C:, D:". With no volumes
                // the length stays 0 and the cell is empty.
                foreach (var d in drive.VolumeDrives)
                {
                    volumeDrives.Append(d).Append(", ");
                }
                if (volumeDrives.Length > 0)
                {
                    volumeDrives.Length -= 2;
                }

                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(drive.DiskId.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, 10, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(drive.Model, HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(drive.SerialNumber, HorizontalAlignmentType.Center, false, false, false, 40, "");
                Independentsoft.Office.Word.Tables.Cell cell33 = OfficeWordAPIUtil.CreateCell(drive.Type, HorizontalAlignmentType.Center, false, false, false, 15, "");
                Independentsoft.Office.Word.Tables.Cell cell44 = OfficeWordAPIUtil.CreateCell(volumeDrives.ToString(), HorizontalAlignmentType.Center, false, false, false, 15, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                datarow.Add(cell33);
                datarow.Add(cell44);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            // Text size is applied after all rows are added. The table is then appended at the
            // current end of the body, after the subsection title.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Same five-column layout as the other drive tables. Rows come from this computer's list
        /// in the removable-drives dictionary, so the key must exist, which GetComputerSection
        /// guarantees by adding this subsection only when it does.
        /// </summary>
        public void AddRemovableDriveVolumesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S16", "Drive"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S17", "Volume Label"), HorizontalAlignmentType.Center, true, false, false, 30, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S18", "Encryption Method"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S19", "Protection Status"), HorizontalAlignmentType.Center, true, false, false, 15, "");
            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S20", "Encryption Type"), HorizontalAlignmentType.Center, true, false, false, 25, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (EncryptedDrive volume in computerIdsRemovableDrivesDict[ce.ComputerId])
            {
                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(volume.Drive, HorizontalAlignmentType.Center, false, false, false, 10, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(volume.VolumeName, HorizontalAlignmentType.Center, false, false, false, 30, "");
                // Encryption method and protection status values are turned into text by the
                // static helpers on HIPAADriveEncryptionReport2, so both reports show the same
                // wording.
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(Reports.HIPAAComplianceReports.HIPAADriveEncryptionReport2.encryptionMethodIntToString(volume.EncryptionMethod), HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell33 = OfficeWordAPIUtil.CreateCell(Reports.HIPAAComplianceReports.HIPAADriveEncryptionReport2.protectionStatusIntToString(volume.ProtectionStatus), HorizontalAlignmentType.Center, false, false, false, 15, "");
                Independentsoft.Office.Word.Tables.Cell cell44 = OfficeWordAPIUtil.CreateCell(volume.EncryptionType, HorizontalAlignmentType.Center, false, false, false, 25, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                datarow.Add(cell33);
                datarow.Add(cell44);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Same columns and widths as AddPhysicalDriveTableForComputer, but the rows come from this
        /// computer's entry in the removable physical disks dictionary, which must exist.
        /// </summary>
        public void AddRemovablePhysicalDrivesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S10", "Disk ID"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S11", "Model"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S12", "Serial Number"), HorizontalAlignmentType.Center, true, false, false, 40, "");
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S13", "Type"), HorizontalAlignmentType.Center, true, false, false, 15, "");
            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S14", "Volumes"), HorizontalAlignmentType.Center, true, false, false, 15, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (PhysicalDisk drive in computerIdsRemovablePhysicalDisksDict[ce.ComputerId])
            {
                StringBuilder volumeDrives = new StringBuilder();
                // Same join-and-trim of volume names as in the physical drive table.
                foreach (var d in drive.volumes)
                {
                    volumeDrives.Append(d).Append(", ");
                }
                if (volumeDrives.Length > 0)
                {
                    volumeDrives.Length -= 2;
                }

                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(drive.id, HorizontalAlignmentType.Center, false, false, false, 10, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(drive.model, HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(drive.serialNumber, HorizontalAlignmentType.Center, false, false, false, 40, "");
                Independentsoft.Office.Word.Tables.Cell cell33 = OfficeWordAPIUtil.CreateCell(drive.type, HorizontalAlignmentType.Center, false, false, false, 15, "");
                Independentsoft.Office.Word.Tables.Cell cell44 = OfficeWordAPIUtil.CreateCell(volumeDrives.ToString(), HorizontalAlignmentType.Center, false, false, false, 15, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                datarow.Add(cell33);
                datarow.Add(cell44);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Renders one row per volume. The Encrypted column is derived from the raw Encryption
        /// text, which is also shown in its own column.
        /// </summary>
        public void AddVolumeTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S16", "Drive"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S17", "Volume Label"), HorizontalAlignmentType.Center, true, false, false, 30, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S13", "Type"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S33", "Encrypted"), HorizontalAlignmentType.Center, true, false, false, 15, "");
            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S34", "Encryption"), HorizontalAlignmentType.Center, true, false, false, 25, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (Volume volume in ce.Volumes)
            {
                string encryptionStatus = string.Empty;
                // Case-insensitive: "none" gives NO, "unknown" gives Unknown, and any other text,
                // including an empty string, gives YES; "BitLocker", for example, gives YES.
                // Encryption must not be null, or ToUpper throws.
                if (volume.Encryption.ToUpper() == "NONE")
                {
                    encryptionStatus = IL8N.IL8NHelper._getstring(CATEGORY, "S35", "NO");
                }
                else if (volume.Encryption.ToUpper() == "UNKNOWN")
                {
                    encryptionStatus = IL8N.IL8NHelper._getstring(CATEGORY, "S29", "Unknown");
                }
                else
                {
                    encryptionStatus = IL8N.IL8NHelper._getstring(CATEGORY, "S36", "YES");
                }

                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(volume.Drive, HorizontalAlignmentType.Center, false, false, false, 10, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(volume.Label, HorizontalAlignmentType.Center, false, false, false, 30, "");
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(volume.Type, HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell33 = OfficeWordAPIUtil.CreateCell(encryptionStatus, HorizontalAlignmentType.Center, false, false, false, 15, "");
                Independentsoft.Office.Word.Tables.Cell cell44 = OfficeWordAPIUtil.CreateCell(volume.Encryption, HorizontalAlignmentType.Center, false, false, false, 25, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                datarow.Add(cell33);
                datarow.Add(cell44);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Three-column table (path 60, encrypted 20, encryption 20) with one row per encrypted
        /// folder. Values are shown as stored, with no mapping.
        /// </summary>
        public void AddEncryptedFoldersTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S38", "Folder Path"), HorizontalAlignmentType.Center, true, false, false, 60, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S33", "Encrypted"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S34", "Encryption"), HorizontalAlignmentType.Center, true, false, false, 20, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (EncryptedFolder ef in ce.EncryptedFolders)
            {
                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(ef.FolderPath, HorizontalAlignmentType.Center, false, false, false, 60, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(ef.Encrypted, HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(ef.Encryption, HorizontalAlignmentType.Center, false, false, false, 20, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Same three-column layout as the folders table, with one row per encrypted file.
        /// </summary>
        public void AddEncryptedFilesTableForComputer(WordDocument assessmentDoc, ComputerEncryption ce)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Tables.Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S43", "File Path"), HorizontalAlignmentType.Center, true, false, false, 60, "");
            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S33", "Encrypted"), HorizontalAlignmentType.Center, true, false, false, 20, "");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(CATEGORY, "S34", "Encryption"), HorizontalAlignmentType.Center, true, false, false, 20, "");

            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell0);
            row.Add(cell1);
            row.Add(cell2);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int rowIndex = 1;
            foreach (EncryptedFile ef in ce.EncryptedFiles)
            {
                Independentsoft.Office.Word.Tables.Cell cell00 = OfficeWordAPIUtil.CreateCell(ef.FilePath, HorizontalAlignmentType.Center, false, false, false, 60, "");
                Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(ef.Encrypted, HorizontalAlignmentType.Center, false, false, false, 20, "");
                Independentsoft.Office.Word.Tables.Cell cell22 = OfficeWordAPIUtil.CreateCell(ef.Encryption, HorizontalAlignmentType.Center, false, false, false, 20, "");

                Independentsoft.Office.Word.Tables.Row datarow = new Independentsoft.Office.Word.Tables.Row();
                datarow.Add(cell00);
                datarow.Add(cell11);
                datarow.Add(cell22);
                ReportModernUtil.AddRowToTableReportModernization(table, datarow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
        }


        /// <summary>
        /// Filled by ComputeData, which then groups this list into computerIdsRemovableDrivesDict.
        /// </summary>
        List<EncryptedDrive> removableDrives = new List<EncryptedDrive>();
        /// <summary>
        /// Filled by ComputeData from GetPhysicalDisks(true), then grouped into
        /// computerIdsRemovablePhysicalDisksDict.
        /// </summary>
        List<PhysicalDisk> removablePhysicalDisks = new List<PhysicalDisk>();
        /// <summary>
        /// Computer id to that computer's removable physical disks. A key exists only when the list
        /// has at least one disk.
        /// </summary>
        Dictionary<int, List<PhysicalDisk>> computerIdsRemovablePhysicalDisksDict = new Dictionary<int, List<PhysicalDisk>>();
        /// <summary>
        /// Computer id to that computer's removable drive volumes. GetComputerSection and
        /// AddRemovableDriveVolumesTableForComputer rely on the key existing only when there are
        /// rows.
        /// </summary>
        Dictionary<int, List<EncryptedDrive>> computerIdsRemovableDrivesDict = new Dictionary<int, List<EncryptedDrive>>();

        /// <summary>
        /// Set at the start of GenerateAssessmentDocument. CreateDocument and the header, footer
        /// and cover calls use it, so it must be assigned before CreateDocument runs.
        /// </summary>
        private NetworkAssessment.style.IReportStyle _reportStyle = null;


    }
}
