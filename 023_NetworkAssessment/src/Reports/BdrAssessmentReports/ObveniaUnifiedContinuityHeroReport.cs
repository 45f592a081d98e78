/*
 * Builds a Word report of backup and continuity data from an AssessmentData object and writes it
 * to a stream or a byte array. GenerateAssessmentDocument sets the thread culture, creates a
 * portrait document and adds the cover page. It then builds a tree of ReportSection objects
 * (devices with nested assets, PC agents, SaaS domains) and walks that tree twice: once for the
 * table of contents and once for the page-broken body. Each leaf section holds a delegate from
 * this class that draws its tables and charts. The fields assigned at the start of a run are
 * shared by every later step, so they must be set before anything else runs.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Obvenia;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Utility;
using TableBuilder = NetworkAssessment.Reports.Util.TableBuilders.ITableBuilder;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    /// <summary>
    /// Per-run state lives in instance fields that each GenerateAssessmentDocument call overwrites,
    /// so concurrent calls on one instance would share them.
    /// </summary>
    public class ObveniaUnifiedContinuityHeroReport
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper lookup in this class, the static
        /// helpers included, so all the S-numbered string keys are looked up under this one name.
        /// </summary>
        private const string category = "ObveniaUnifiedContinuityHeroReport";

        private IReportStyle ReportStyle;
        private ReportTheme ReportTheme;
        /// <summary>
        /// Source for every data query in the run; it is assigned before Init, which reads its
        /// culture.
        /// </summary>
        private AssessmentData AD;
        /// <summary>
        /// Filled by GetSections with only the agents whose Type is exactly "cc4pc" (a
        /// case-sensitive match). BackupSummarySection reads it later during rendering, so
        /// GetSections must run before any section body is printed.
        /// </summary>
        private List<ObveniaAgent> CC4PCAgents;

        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data)
        {
            // The target is an in-memory stream, so ToArray returns whatever Save wrote. If
            // generation throws, the error is only logged inside, and the array holds whatever was
            // written before that, possibly nothing.
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data);
            return outStream.ToArray();
        }

        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data)
        {
            // Init replaces the thread culture, so the caller's culture is captured here and put
            // back after the try/catch, on success and after a logged failure alike.
            var originalCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                AD = data;
                ReportStyle = reportStyle;
                ReportTheme = theme;

                // Init must come first: it sets the culture that later date-to-string conversions
                // use, and it configures ReportStyle before the document and cover are built.
                Init();

                WordDocument doc = CreateDoc();

                SetCoverPage(doc);

                // The section tree is built once and walked twice, first for the contents and then
                // for the body. The numbers and bookmark ids assigned while building it are what
                // tie each contents entry to its heading.
                var sections = GetSections();
                PrintToC(doc, sections);
                foreach (var section in sections) {
                    PrintSection(doc, section);
                }

                // Save writes to the caller's stream, which this method does not close.
                doc.Save(outStream);
            }
            catch (System.Exception exception)
            {
                // Exceptions are logged and not rethrown, so the method returns normally after a
                // failure.
                ReportLogger.Log("Error generating document: " + exception);
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        private void Init()
        {
            // A null or empty culture falls back to en-US. Any other value must be a name that
            // CultureInfo accepts; otherwise the constructor throws and the run ends in the
            // caller's catch block.
            if (string.IsNullOrEmpty(AD.culture))
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            }
            else
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(AD.culture);
            }
            OfficeWordAPIUtil util = new OfficeWordAPIUtil(ReportTheme);
            new ChartsAndGraphs();
            // Forces portrait layout on the shared style object, matching the portrait section
            // that CreateDoc builds.
            ReportStyle.IsLandscape = false;
            ReportStyle.HeaderPadding = 151;
            ReportStyle.SetRunDateObveniaUC(AD);
        }

        private WordDocument CreateDoc()
        {
            // Creates a document with one portrait section that uses the shared margins and the
            // style's portrait page size. StyleDefinitions is replaced wholesale before any
            // content is added.
            WordDocument returnDocument = new WordDocument();
            PageMargins pgMargins = OfficeWordAPIUtil.Margins;

            Section NewPortraitSection = new Section();
            NewPortraitSection.PageMargins = pgMargins;
            NewPortraitSection.PageSize = ReportStyle.GetPortraitPageSize();

            returnDocument.Body.Section = NewPortraitSection;
            returnDocument.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

            return returnDocument;
        }

        private void SetCoverPage(WordDocument doc)
        {
            // The localized title is used twice below: in the headers and footers, paired with the
            // uppercased "Network Assessment" text, and as the second entry of ReportName.
            string ass = IL8NHelper._getstring(category, "S1", "Obvenia Unified Continuity Report");

            ReportStyle.SetHeadersAndFootersReportModernization(doc, ass, IL8NHelper._getstring(category, "S2", "Network Assessment").ToUpper(), ReportStyle, ReportTheme);
            ReportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S2", "Network Assessment"), ass };
            ReportStyle.AddCoverTable(doc);
            // The page break ends the cover, so the table of contents starts on its own page.
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        private List<ReportSection> GetSections()
        {
            // Agents are filtered first because the agent section is added only when this list is
            // non-empty, and BackupSummarySection renders from it.
            CC4PCAgents = AD.GetObveniaUnifiedContinuityAgents().Where(ag => ag.Type == "cc4pc").ToList();

            // Both lists are built before any numbering. GetMainSection sets their numbers
            // afterward, so the names and bookmarks set inside these builders contain no numbers.
            List<ReportSection> deviceSections = GetDeviceSections();
            List<ReportSection> saasSections = GetSAASDomainSections();

            string orgName = AD.GetObveniaUnifiedContinuityOrganizationName();
            string deviceSectionName = orgName + " " + IL8NHelper._getstring(category, "S4", "Obvenia Devices");
            string agentSectionName = orgName + " " + IL8NHelper._getstring(category, "S47", "Endpoint Backup for PC Agents");
            string saasSectionName = orgName + " " + IL8NHelper._getstring(category, "S54", "SaaS Protection Domains");

            List<ReportSection> sections = new List<ReportSection>();

            // Top-level numbers go only to groups that have content, so they stay consecutive. For
            // example, with no devices but both agents and SaaS domains, agents become 1 and SaaS
            // becomes 2.
            int sectionNum = 1;

            if (deviceSections.Any())
            {
                sections.Add(GetMainSection(deviceSectionName, sectionNum++, deviceSections));
            }

            if (CC4PCAgents.Any())
            {
                sections.Add(GetCC4PCSection(agentSectionName, sectionNum++));
            }

            if (saasSections.Any())
            {
                sections.Add(GetMainSection(saasSectionName, sectionNum++, saasSections));
            }

            return sections;
        }

        private ReportSection GetMainSection(string sectionName, int sectionNumber, List<ReportSection> subsectionData)
        {
            // Wraps a group of data sections under one numbered top-level section. The first
            // subsection heading is drawn without a page break and each later one with a page
            // break, through the two heading delegates. The bookmark input joins number and name.
            ReportSectionWithSubsections section = new ReportSectionWithSubsections()
            {
                Info = new SectionInfo()
                {
                    SectionName = sectionName,
                    SectionNumber = new SectionNumber(sectionNumber),
                    BookmarkId = SurveyResults.GetBookmarkId(sectionNumber.ToString() + sectionName)
                },
                Subsections = new List<ReportSection>(),
                RenderSubsectionHeadingFunc = PrintSubsectionHeadingPageBreak,
                RenderFirstSubsectionHeadingFunc = PrintSubsectionHeading,
            };

            int subNum = 1;

            // Each subsection's number is overwritten with (section, n) in list order; for
            // example, the third device under section 1 gets (1, 3). Device sections also pass
            // their number down to their asset sections.
            foreach (ReportSection subDataSection in subsectionData)
            {
                subDataSection.Info.SectionNumber = new SectionNumber(sectionNumber, subNum);
                section.Subsections.Add(subDataSection);

                if (subDataSection is CompoundReportDataSection<ObveniaDevice, ObveniaAsset>)
                {
                    var subSection = subDataSection as CompoundReportDataSection<ObveniaDevice, ObveniaAsset>;
                    SetSectionNumbersForTertiaryDeviceSections(sectionNumber, subNum, subSection);
                }

                subNum++;
            }

            return section;
        }

        private ReportSection GetCC4PCSection(string sectionName, int sectionNumber)
        {
            // Builds the PC agent section with a single Backup Summary subsection. Its bookmark
            // ids are fixed strings, not GetBookmarkId results. The subsection gets no
            // SectionNumber, so both contents renderers show its name alone.
            ReportSectionWithSubsections section = new ReportSectionWithSubsections()
            {
                Info = new SectionInfo()
                {
                    SectionName = sectionName,
                    BookmarkId = "cc4pc",
                    SectionNumber = new SectionNumber(sectionNumber),
                },
                RenderSubsectionHeadingFunc = PrintSubsectionHeading,
            };

            ReportSection backupSummarySection = new ReportSection()
            {
                Info = new SectionInfo()
                {
                    SectionName = IL8NHelper._getstring(category, "S82", "Backup Summary"),
                    BookmarkId = "backupSummary",
                },
                RenderSectionBodyFunc = BackupSummarySection,
            };

            section.Subsections = new List<ReportSection>
            {
                backupSummarySection,
            };

            return section;
        }

        private void SetSectionNumbersForTertiaryDeviceSections(int sectionNum, int subNum, CompoundReportDataSection<ObveniaDevice, ObveniaAsset> parent)
        {
            // Numbers a device's asset sections as (section, device, n), counting from 1 in
            // SecondarySections order. For example, the two assets of device (1, 2) become (1, 2,
            // 1) and (1, 2, 2).
            int timeSectionNum = 1;

            foreach (ReportDataSection<ObveniaAsset> section in parent.SecondarySections)
            {
                section.Info.SectionNumber = new SectionNumber(sectionNum, subNum, timeSectionNum++);
            }
        }

        private List<DataSubSection<ObveniaDevice>> GetDeviceSubSections()
        {
            // This order is the order in which the three parts print under each device. The
            // "Backup Device Summary" title is drawn by DeviceDetailsSection, and the "Backup
            // Device Details" title by SystemProfileSection.
            return new List<DataSubSection<ObveniaDevice>>()
            {
                new DataSubSection<ObveniaDevice>(
                    IL8NHelper._getstring(category, "S5", "Backup Device Summary"),
                    DeviceDetailsSection),
                new DataSubSection<ObveniaDevice>(
                    IL8NHelper._getstring(category, "S7", "Backup Device Details"),
                    SystemProfileSection),
                new DataSubSection<ObveniaDevice>(
                    IL8NHelper._getstring(category, "S8", "Most Recent Screenshots (30 Days)"),
                    ScreenshotsSection),
            };
        }

        private List<DataSubSection<ObveniaAsset>> GetAssetSubSections()
        {
            // Two parts per asset: the status table first, then the volume list.
            return new List<DataSubSection<ObveniaAsset>>()
            {
                new DataSubSection<ObveniaAsset>(
                    IL8NHelper._getstring(category, "S32", "Asset Summary"),
                    AssetSummarySection),
                new DataSubSection<ObveniaAsset>(
                    IL8NHelper._getstring(category, "S83", "Protected Volumes"),
                    ProtectedVolumesSection),
            };
        }

        private List<DataSubSection<SaasDomain>> GetSaasDomainSubSections()
        {
            // Three parts per SaaS domain, in print order: backup chart and counts, product and
            // retention, then the seat list.
            return new List<DataSubSection<SaasDomain>>()
            {
                new DataSubSection<SaasDomain>(
                    IL8NHelper._getstring(category, "S55", "Backup Details"),
                    BackupDetailsSection),
                new DataSubSection<SaasDomain>(
                    IL8NHelper._getstring(category, "S56", "Domain Details"),
                    DomainDetailsSection),
                new DataSubSection<SaasDomain>(
                    IL8NHelper._getstring(category, "S57", "Protected Seats"),
                    UserDetailsSection),
            };
        }

        private List<ReportSection> GetDeviceSections()
        {
            var sections = new List<ReportSection>();
            // One subsection collection is built and shared by every device section; each section
            // holds its own device as Data.
            var dataSubsectionCollection = new ReportDataSubsectionCollection<ObveniaDevice>(
                GetDeviceSubSections(), PrintMinorHeading);
            string sectionNamePrefix = IL8NHelper._getstring(category, "S79", "Obvenia Device:") + " ";

            // Devices are sorted by Name, so report order does not depend on data order. The
            // bookmark input is derived from the device name alone.
            foreach (var device in AD.GetObveniaUnifiedContinuityDevices().OrderBy(d => d.Name))
            {
                string bookmarkId = SurveyResults.GetBookmarkId("obveniaDevice" + device.Name);

                sections.Add(new CompoundReportDataSection<ObveniaDevice, ObveniaAsset>()
                {
                    Data = device,
                    Info = new SectionInfo()
                    {
                        SectionName = sectionNamePrefix + device.Name,
                        BookmarkId = bookmarkId,
                    },
                    DataSubsections = dataSubsectionCollection,
                    SecondarySections = GetAssetSectionsForDevice(device),
                    RenderCollectionItemHeaderFunc = PrintSubsectionHeading, // nest assets under devices
                    RenderPostSubsectionFunc = PrintTwoNewlines,
                });
            }

            return sections;
        }

        private List<ReportDataSection<ObveniaAsset>> GetAssetSectionsForDevice(ObveniaDevice device)
        {
            var sections = new List<ReportDataSection<ObveniaAsset>>();
            var dataSubsectionCollection = new ReportDataSubsectionCollection<ObveniaAsset>(GetAssetSubSections(), PrintMinorHeading);
            string sectionNamePrefix = IL8NHelper._getstring(category, "S80", "Protected System:") + " ";

            foreach (var asset in device.Assets)
            {
                // The asset bookmark input joins device and asset names, so identical asset names
                // under different devices give different inputs to GetBookmarkId.
                string bookmarkId = SurveyResults.GetBookmarkId("obveniaAsset" + device.Name + asset.Name);
                sections.Add(new ReportDataSection<ObveniaAsset>()
                {
                    Data = asset,
                    Info = new SectionInfo()
                    {
                        SectionName = sectionNamePrefix + asset.Name,
                        BookmarkId = bookmarkId
                    },
                    DataSubsections = dataSubsectionCollection,
                });
            }

            return sections;
        }

        private List<ReportSection> GetSAASDomainSections()
        {
            var sections = new List<ReportSection>();
            var dataSubsectionCollection = new ReportDataSubsectionCollection<SaasDomain>(
                GetSaasDomainSubSections(), PrintMinorHeading);
            string sectionNamePrefix = IL8NHelper._getstring(category, "S81", "SaaS Protection Domain:") + " ";

            // Unlike devices, domains keep the order in which the data source returns them.
            foreach (var domain in AD.GetObveniaUnifiedContinuitySaasDomains())
            {
                string bookmarkId = SurveyResults.GetBookmarkId("saasDomain" + domain.Domain);

                sections.Add(new ReportDataSection<SaasDomain>()
                {
                    Data = domain,
                    Info = new SectionInfo()
                    {
                        SectionName = sectionNamePrefix + domain.Domain,
                        BookmarkId = bookmarkId,
                    },
                    DataSubsections = dataSubsectionCollection
                });
            }

            return sections;
        }

        private void PrintToC(WordDocument doc, List<ReportSection> sections)
        {
            // The contents heading and an empty paragraph are written once. The style of the
            // entries depends on the global ReportModernizationEnabled switch.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyPara(doc);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                PrintModernToC(doc, sections);
            }
            else
            {
                PrintNonmodernToC(doc, sections);
            }
        }

        private void PrintModernToC(WordDocument doc, List<ReportSection> sections)
        {
            // For each top-level section, collects (bookmark id, title) pairs for its next two
            // levels and passes them with the top-level entry in one call. A title is "number
            // name" when a number exists and the name alone otherwise. For example, device section
            // (1, 2) and its asset (1, 2, 1) both join the list of section 1.
            foreach (var topLevelSection in sections)
            {
                var bookmarkText = new List<KeyValuePair<string, string>>();

                foreach (var section in GetSubsectionsOrEmpty(topLevelSection))
                {
                    string formattedNumberTitle = section.Info.SectionNumber != null ? section.Info.SectionNumber + " " + section.Info.SectionName : section.Info.SectionName;
                    bookmarkText.Add(new KeyValuePair<string, string>(section.Info.BookmarkId, formattedNumberTitle));
                    foreach (var subSection in GetSubsectionsOrEmpty(section))
                    {
                        string formattedNumberTitle2 = subSection.Info.SectionNumber != null ? subSection.Info.SectionNumber + " " + subSection.Info.SectionName : subSection.Info.SectionName;
                        bookmarkText.Add(new KeyValuePair<string, string>(subSection.Info.BookmarkId, formattedNumberTitle2));
                    }
                }


                // Primary is read without a null check; every top-level section receives a number
                // in GetMainSection or GetCC4PCSection.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(topLevelSection.Info.BookmarkId, topLevelSection.Info.SectionName, topLevelSection.Info.SectionNumber.Primary, doc, bookmarkText);
            }
        }

        private void PrintNonmodernToC(WordDocument doc, List<ReportSection> sections)
        {
            // Writes up to three levels of links, passing 0, 1 and 2 as the last argument by
            // depth. The top level joins number and name with " - ", lower levels with a space.
            foreach (var section in sections)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(section.Info.BookmarkId, section.Info.SectionNumber + " - " + section.Info.SectionName, "", doc, 0);

                foreach (var subSection in GetSubsectionsOrEmpty(section))
                {
                    string numberTitle = subSection.Info.SectionNumber != null ? subSection.Info.SectionNumber + " " + subSection.Info.SectionName : subSection.Info.SectionName;
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(subSection.Info.BookmarkId, numberTitle, "", doc, 1);

                    foreach (var subSubSection in GetSubsectionsOrEmpty(subSection))
                    {
                        string numberTitle1 = subSubSection.Info.SectionNumber != null ? subSubSection.Info.SectionNumber + " " + subSubSection.Info.SectionName : subSubSection.Info.SectionName;
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(subSubSection.Info.BookmarkId, numberTitle1, "", doc, 2);
                    }
                }
            }
        }

        private IEnumerable<ReportSection> GetSubsectionsOrEmpty(ReportSection section)
        {
            // Only two kinds of section expose children: wrapper sections return Subsections, and
            // device sections return their asset SecondarySections. Everything else, SaaS domain
            // and asset sections included, yields a new empty list, so those add no contents
            // entries below themselves.
            if ((section as ReportSectionWithSubsections)?.Subsections != null)
            {
                return (section as ReportSectionWithSubsections).Subsections;
            }

            if ((section as CompoundReportDataSection<ObveniaDevice, ObveniaAsset>)?.SecondarySections != null)
            {
                return (section as CompoundReportDataSection<ObveniaDevice, ObveniaAsset>).SecondarySections;
            }

            return new List<ReportSection>();
        }

        private void PrintSection(WordDocument doc, ReportSection section)
        {
            // Each top-level section starts on a new page with a Heading 1 "number - name" line.
            // The bookmark is placed right after that heading, so contents links land there.
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, string.Format("{0} - {1}", section.Info.SectionNumber, section.Info.SectionName), "Heading 1");
            OfficeWordAPIUtil.AddBookmark(section.Info.BookmarkId, doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);

            // The section's own render logic draws subsection headings and bodies through the
            // delegates set when the tree was built.
            section.RenderSectionBody(doc);

            OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
        }

        private void PrintSubsectionHeading(WordDocument doc, SectionInfo section)
        {
            // Sections without a number, such as Backup Summary, print the name alone.
            string sectionName = section.SectionNumber != null ?
                section.SectionNumber + " - " + section.SectionName : section.SectionName;
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionName, "Heading 2");
            OfficeWordAPIUtil.AddBookmark(section.BookmarkId, doc);
        }

        private void PrintSubsectionHeadingPageBreak(WordDocument doc, SectionInfo section)
        {
            // FixEndOfDocTableNewline runs before the page break, just as PrintSection runs it
            // after each top-level body.
            OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

            string sectionName = section.SectionNumber != null ?
                section.SectionNumber + " - " + section.SectionName : section.SectionName;
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, sectionName, "Heading 2");
            OfficeWordAPIUtil.AddBookmark(section.BookmarkId, doc);
        }

        private void PrintMinorHeading(WordDocument doc, string heading)
        {
            // Minor headings are plain paragraphs with an empty paragraph above and below.
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddPara(doc, heading);
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        private void PrintTwoNewlines(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        private void DeviceDetailsSection(WordDocument doc, ObveniaDevice device)
        {
            // The widths 40+20+20+20 add up to 100. Uptime arrives in seconds and is formatted by
            // GetTimeStringDaysMinutesHours. The storage chart follows after two empty paragraphs.
            TableBuilder table = new SingleRowSummaryTableBuilder()
                .WithColumn(40, IL8NHelper._getstring(category, "S10", "Uptime"), GetTimeStringDaysMinutesHours(device.Uptime), HorizontalAlignmentType.Center)
                .WithColumn(20, IL8NHelper._getstring(category, "S11", "Agent Count"), device.AgentCount.ToString(), HorizontalAlignmentType.Center)
                .WithColumn(20, IL8NHelper._getstring(category, "S12", "Share Count"), device.ShareCount.ToString(), HorizontalAlignmentType.Center)
                .WithColumn(20, IL8NHelper._getstring(category, "S13", "Alert Count"), device.AlertCount.ToString(), HorizontalAlignmentType.Center);

            OfficeWordAPIUtil.AddTable(doc, table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            StorageSection(doc, device);
        }

        private void StorageSection(WordDocument doc, ObveniaDevice device)
        {
            // Builds a two-column table (15/85). Its first row holds an empty cell and the pie
            // chart scaled to 467×182. Its second row pairs the "Total Storage" label with the
            // device total.
            var chartImageTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] cols_widths = new int[] { 15, 85 };

            string chartTitle = IL8NHelper._getstring(category, "S17", "Storage Usage");
            var chartData = GetStorageChartData(device);
            Bitmap chart = ChartsAndGraphs.GetStandardPieChartForStyle(chartData, chartTitle, ReportStyle);

            Paragraph chartImagePara = ChartsAndGraphs.GetParagraphFromImageScale(chart, 467, 182, HorizontalAlignmentType.Center);
            Paragraph[] chartRowData = new Paragraph[] { new Paragraph(), chartImagePara };
            ReportModernUtil.CreateRowReportModernization(chartRowData, cols_widths, chartImageTable, 0, "");

            // The total comes from the device in bytes and is shown in the unit that
            // GetBestBucketSizeString picks, while the chart above shows proportions only.
            string totalStorage = Utility.GetBestBucketSizeString(device.GetTotalStorageBytes());

            Paragraph[] totalStorageRow = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Total Storage"), HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(totalStorage, HorizontalAlignmentType.Center),
            };

            ReportModernUtil.CreateRowReportModernization(totalStorageRow, cols_widths, chartImageTable, 0, "");

            OfficeWordAPIUtil.TableTextSize(chartImageTable);
            doc.Body.Add(chartImageTable);
        }

        private void SystemProfileSection(WordDocument doc, ObveniaDevice device)
        {
            // Dates go through GetLocalDateTimeOrNAString, so a missing warranty or check-in time
            // prints N/A; the string fields print as given.
            TableBuilder table = new TwoColumnSummaryTableBuilder(IL8NHelper._getstring(category, "S22", "Attribute"), IL8NHelper._getstring(category, "S78", "Current Value"), 30)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S23", "Service Plan"), device.ServicePlan)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S24", "Warranty Expires"), GetLocalDateTimeOrNAString(device.WarrantyExpiration))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S25", "Serial Number"), device.SerialNumber)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S26", "Model"), device.Model)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S27", "Internal IP"), device.InternalIp)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S28", "Last Check-in"), GetLocalDateTimeOrNAString(device.LastSeen));

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private void ScreenshotsSection(WordDocument doc, ObveniaDevice device)
        {
            // One row per asset of the device; an asset with no successful screenshot time shows
            // N/A.
            DataTableBuilder<ObveniaAsset> table = new DataTableBuilder<ObveniaAsset>()
                .WithColumn(50, IL8NHelper._getstring(category, "S30", "System Name"), asset => asset.Name, HorizontalAlignmentType.Left)
                .WithColumn(50, IL8NHelper._getstring(category, "S31", "Last Screenshot"), asset => GetLocalDateTimeOrNAString(asset.GetLatestSuccessfulScreenshotTime()), HorizontalAlignmentType.Center)
                .WithData(device.Assets);

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private void AssetSummarySection(WordDocument doc, ObveniaAsset asset)
        {
            // This result may be null, and the ?. below turns that into N/A instead of throwing.
            ObveniaBackup lastSuccessfulBackup = asset.GetLatestSuccessfulBackup();

            TableBuilder table = new TwoColumnSummaryTableBuilder(IL8NHelper._getstring(category, "S22", "Attribute"), IL8NHelper._getstring(category, "S78", "Current Value"), 30)
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S33", "Serial Number"), GetStringOrNA(asset.ProtectedMachineSerial))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S34", "MAC Address"), GetStringOrNA(asset.ProtectedMachineMac))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S35", "Last Successful Backup"), GetLocalDateTimeOrNAString(lastSuccessfulBackup?.Timestamp))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S36", "Last Screenshot"), GetLocalDateTimeOrNAString(asset.LastScreenshotAttempt))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S37", "Last Screenshot Status"), OfficeWordAPIUtil.GetMarkLeft(asset.LastScreenshotAttemptStatus))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S38", "Last Offsite Backup"), GetLocalDateTimeOrNAString(asset.LatestOffsite))
                .WithBoldLabelRow(IL8NHelper._getstring(category, "S39", "Status"), GetAssetStatusString(asset));

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private void ProtectedVolumesSection(WordDocument doc, ObveniaAsset asset)
        {
            // Rows are the volume path strings. The first column is always blank and the third is
            // always a check mark, so only listed volumes appear; an empty list prints the no-rows
            // message.
            var table = new DataTableBuilder<string>()
                .WithColumn(30, IL8NHelper._getstring(category, "S43", "Volume Protection"), s => "", HorizontalAlignmentType.Left)
                .WithColumn(50, IL8NHelper._getstring(category, "S44", "Path"), s => s, HorizontalAlignmentType.Left)
                .WithColumn(20, IL8NHelper._getstring(category, "S45", "Protected"), s => OfficeWordAPIUtil.Check_Mark(), HorizontalAlignmentType.Center)
                .WithNoRowsMessage(IL8NHelper._getstring(category, "S46", "No protected volumes"))
                .WithData(asset.ProtectedVolumes);

            OfficeWordAPIUtil.AddTable(doc, table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        private void BackupSummarySection(WordDocument doc)
        {
            // Renders the agent list that GetSections stored in CC4PCAgents. The column widths
            // 15+15+25+25+20 add up to 100.
            OfficeWordAPIUtil.AddEmptyPara(doc);

            var table = new DataTableBuilder<ObveniaAgent>()
                .WithColumn(15, IL8NHelper._getstring(category, "S87", "Agent"), ag => ag.Hostname, HorizontalAlignmentType.Left)
                .WithColumn(15, IL8NHelper._getstring(category, "S49", "Short Code"), ag => ag.ShortCode, HorizontalAlignmentType.Center)
                .WithColumn(25, IL8NHelper._getstring(category, "S50", "Last Backup"), ag => GetLocalDateTimeOrNAString(ag.LastSnapshot), HorizontalAlignmentType.Center)
                .WithColumn(25, IL8NHelper._getstring(category, "S51", "Last Screenshot"), ag => GetLocalDateTimeOrNAString(ag.LastScreenshot), HorizontalAlignmentType.Center)
                .WithColumn(20, IL8NHelper._getstring(category, "S52", "Screenshot Success"), ag => OfficeWordAPIUtil.GetMark(ag.ScreenshotSuccess), HorizontalAlignmentType.Center)
                .WithData(CC4PCAgents);

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private void BackupDetailsSection(WordDocument doc, SaasDomain domain) {
            int activeServices = domain.ActiveServicesTotal;
            int activeWithBackup = domain.ActiveServicesBackedup;
            // The count without a backup is derived as total minus backed up. For example, 10
            // active services with 7 backed up gives 3 without, and both the pie chart and the
            // count row show 3 and 7.
            int activeWithoutBackup = activeServices - activeWithBackup;

            var chartTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] colWidths = new int[] { 15, 85 };

            var chartTitle = IL8NHelper._getstring(category, "S58", "Active Service Summary");
            var chartData = new Dictionary<string, int>() {
                { IL8NHelper._getstring(category, "S59", "Active Services without Recent Backup"), activeWithoutBackup },
                { IL8NHelper._getstring(category, "S60", "Active Services with Recent Backup") , activeWithBackup }
            };
            Bitmap chart = ChartsAndGraphs.GetStandardPieChartForStyle(chartData, chartTitle, ReportStyle);

            var chartImagePara = ChartsAndGraphs.GetParagraphFromImageScale(chart, 467, 182, HorizontalAlignmentType.Center);
            Paragraph[] chartRowData = new Paragraph[] { new Paragraph(), chartImagePara };
            ReportModernUtil.CreateRowReportModernization(chartRowData, colWidths, chartTable, 0, "");

            OfficeWordAPIUtil.TableTextSize(chartTable);
            doc.Body.Add(chartTable);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Three columns 33 wide each, 99 in total.
            TableBuilder activeServicesTable = new SingleRowSummaryTableBuilder()
                .WithColumn(33, IL8NHelper._getstring(category, "S61", "Active Services"), activeServices.ToString(), HorizontalAlignmentType.Center)
                .WithColumn(33, IL8NHelper._getstring(category, "S84", "With Recent Backup"), activeWithBackup.ToString(), HorizontalAlignmentType.Center)
                .WithColumn(33, IL8NHelper._getstring(category, "S85", "Without Recent Backup"), activeWithoutBackup.ToString(), HorizontalAlignmentType.Center);

            OfficeWordAPIUtil.AddTable(doc, activeServicesTable);
        }

        private void DomainDetailsSection(WordDocument doc, SaasDomain domain)
        {
            // Product and retention codes are mapped to display text by the static helpers below.
            TableBuilder table = new SingleRowSummaryTableBuilder()
                .WithColumn(30, IL8NHelper._getstring(category, "S62", "Seats Used"), domain.SeatsUsed.ToString(), HorizontalAlignmentType.Left)
                .WithColumn(40, IL8NHelper._getstring(category, "S63", "Product Type"), GetLocalizedProductType(domain.ProductType), HorizontalAlignmentType.Center)
                .WithColumn(30, IL8NHelper._getstring(category, "S64", "Retention Type"), GetLocalizedRetentionType(domain.RetentionType), HorizontalAlignmentType.Right);

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private void UserDetailsSection(WordDocument doc, SaasDomain domain)
        {
            // The widths 30+20+12+10+13+15 add up to 100. A row is grayed when its SeatState,
            // uppercased, is not "ACTIVE", so "active" and "Active" both count as active.
            var table = new DataTableBuilder<SaasCustomerSeat>()
                .WithColumn(30, IL8NHelper._getstring(category, "S65", "Seat ID"), seat => seat.MainId, HorizontalAlignmentType.Left)
                .WithColumn(20, IL8NHelper._getstring(category, "S86", "Name"), seat => seat.Name, HorizontalAlignmentType.Center)
                .WithColumn(12, IL8NHelper._getstring(category, "S66", "Type"), seat => seat.SeatType, HorizontalAlignmentType.Center)
                .WithColumn(10, IL8NHelper._getstring(category, "S67", "State"), seat => seat.SeatState, HorizontalAlignmentType.Center)
                .WithColumn(13, IL8NHelper._getstring(category, "S68", "Billable"), seat => GetYesNoString(seat.Billable), HorizontalAlignmentType.Center)
                .WithColumn(15, IL8NHelper._getstring(category, "S69", "Date Added"), seat => GetLocalDateTimeString(seat.DateAdded), HorizontalAlignmentType.Right)
                .WithGrayedRowRule(seat => seat.SeatState.ToUpper() != "ACTIVE")
                .WithNoRowsMessage(IL8NHelper._getstring(category, "S73", "No users"))
                .WithData(domain.Seats);

            OfficeWordAPIUtil.AddTable(doc, table);
        }

        private Dictionary<string, int> GetStorageChartData(ObveniaDevice device)
        {
            // Turns the three byte counts into chart weights that fit in int.
            long localStorageUsed = device.GetLocalStorageUsedBytes();
            long localStorageAvailable = device.GetLocalStorageAvailableBytes();
            long offsiteStorageUsed = device.GetOffsiteStorageUsedBytes();
            long total = localStorageUsed + localStorageAvailable + offsiteStorageUsed;

            int localUsedPercentage, localAvailablePercentage, offsiteUsedPercentage;

            // linear transformation to values between 0 and Int32Max(2,147,483,647)
            // avoids negative percentage values being dropped by the chart engine
            if (total < int.MaxValue)
            {
                // Below the limit, each non-negative part is no larger than the total, so the raw
                // byte counts fit in int and are used unchanged.
                localUsedPercentage = (int)localStorageUsed;
                localAvailablePercentage = (int)localStorageAvailable;
                offsiteUsedPercentage = (int)offsiteStorageUsed;
            } else
            {
                // All three parts are scaled by the same factor, so their shares stay
                // proportional. For example, 3,000,000,000 + 1,000,000,000 + 294,967,294 bytes
                // gives a total of 4,294,967,294 and a factor of 0.5, yielding 1,500,000,000,
                // 500,000,000 and 147,483,647.
                double factor = (double)int.MaxValue / total;
                localUsedPercentage = (int)(localStorageUsed * factor);
                localAvailablePercentage = (int)(localStorageAvailable * factor);
                offsiteUsedPercentage = (int)(offsiteStorageUsed * factor);
            }
            

            // The keys are the localized labels passed to the chart alongside each weight.
            return new Dictionary<string, int>
            {
                [IL8NHelper._getstring(category, "S18", "Local Storage Used")] = localUsedPercentage,
                [IL8NHelper._getstring(category, "S19", "Local Storage Available")] = localAvailablePercentage,
                [IL8NHelper._getstring(category, "S20", "Offsite Storage Used")] = offsiteUsedPercentage,
            };
        }

        private string GetLocalDateTimeString(DateTime dt)
        {
            // DateTime.ToString uses the thread culture set in Init. ReportStyle then receives
            // that text for formatting and time-zone conversion, so a culture change between the
            // two steps would change what it receives.
            return ReportStyle.GetDateFormattedWithTimeAndConvertTimeZone(dt.ToString());
        }

        private string GetLocalDateTimeOrNAString(DateTime? dt)
        {
            if (dt.HasValue)
            {
                return GetLocalDateTimeString(dt.Value);
            }
            else
            {
                return IL8NHelper._getstring(category, "S29", "N/A");
            }
        }

        /// <summary>
        /// Only null or empty counts as missing; whitespace is returned as is.
        /// </summary>
        private string GetStringOrNA(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return IL8NHelper._getstring(category, "S29", "N/A");
            }
            else
            {
                return value;
            }
        }

        private string GetYesNoString(bool yes)
        {
            if (yes)
            {
                return IL8NHelper._getstring(category, "S70", "Yes");
            }
            else
            {
                return IL8NHelper._getstring(category, "S71", "No");
            }
        }

        public static string GetLocalizedProductType(string saasDomainProductType)
        {
            // Matching is case-insensitive through ToLower. Unknown values fall through to
            // Utility.SplitCamelCase on the original text.
            switch (saasDomainProductType.ToLower())
            {
                case "office365":
                    return IL8NHelper._getstring(category, "S74", "Office 365");
                case "gsuite":
                    return IL8NHelper._getstring(category, "S75", "G Suite");
                default:
                    return Utility.SplitCamelCase(saasDomainProductType);
            }
        }

        public static string GetLocalizedRetentionType(string saasRetentionType)
        {
            // The two known short codes map to localized names; any other value is returned
            // unchanged.
            switch (saasRetentionType.ToLower())
            {
                case "icr":
                    return IL8NHelper._getstring(category, "S76", "Infinite Cloud Retention");
                case "tbr":
                    return IL8NHelper._getstring(category, "S77", "Time-Based Retention");
                default:
                    return saasRetentionType;
            }
        }

        public static string GetTimeStringDaysMinutesHours(int seconds)
        {
            // Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1 second, and prints "1 days 1
            // hrs 1 mins"; leftover seconds are dropped. Hours print whenever days do, so 86460
            // gives "1 days 0 hrs 1 mins", while 300 gives just "5 mins".
            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            StringBuilder uptimeBuilder = new StringBuilder();
            bool byHours = ts.Hours > 0;
            bool byDays = ts.Days > 0;

            if (byDays)
            {
                uptimeBuilder.Append(ts.Days.ToString() + " ");
                uptimeBuilder.Append(IL8NHelper._getstring(category, "S14", "days") + " ");
            }

            if (byHours || byDays)
            {
                uptimeBuilder.Append(ts.Hours.ToString() + " ");
                uptimeBuilder.Append(IL8NHelper._getstring(category, "S15", "hrs") + " ");
            }

            uptimeBuilder.Append(ts.Minutes.ToString() + " " + IL8NHelper._getstring(category, "S16", "mins"));
            return uptimeBuilder.ToString();
        }

        public static string GetAssetStatusString(ObveniaAsset asset)
        {
            // Paused is checked first, so an asset that is both paused and archived reports
            // Paused; any other asset is Active.
            if (asset.IsPaused)
            {
                return IL8NHelper._getstring(category, "S40", "Paused");
            } else if (asset.IsArchived)
            {
                return IL8NHelper._getstring(category, "S41", "Archived");
            } else
            {
                return IL8NHelper._getstring(category, "S42", "Active");
            }
        }
    }
}
