/*
 * Builds a landscape Word report of missing macOS patches and returns it as bytes.
 * GenerateAssessmentDocumentBytes stores the theme, style and data in public fields, then Init,
 * GetPatchData and the base PrintReport run in that order. GetPatchData groups per-computer patch
 * status into one PatchData per domain, plus a trailing "No Domain" group. GetSections turns these
 * into a Summary section with one chart-and-table subsection per group, followed by one
 * DomainSection per group that holds a ComputerSection per computer. The DomainSection
 * constructors record each computer's SectionInfo in the shared PatchData.ComputerSections, and
 * the summary tables read that map when they render to link computer names to their sections.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class MacPatchAssuranceReport : GenericReportRenderer
    {
        /// <summary>
        /// Used as the localisation category for every IL8NHelper lookup in this report, so all
        /// string keys (S1, S2, …) are scoped under it.
        /// </summary>
        public const string CATEGORY = "MacOS Patch Assurance";

        /// <summary>
        /// These three fields are set only by GenerateAssessmentDocumentBytes and read later by
        /// Init, GetPatchData and the nested sections through their Report reference.
        /// </summary>
        public Customization.ReportTheme Theme;

        public IReportStyle ReportStyle;

        public AssessmentData Ad;

        /// <summary>
        /// Entry point: the fields must be assigned before generation because every later step
        /// reads them instead of taking parameters. If generation throws, the exception is logged
        /// and whatever bytes reached the stream, possibly none, are returned.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, IReportStyle reportStyle, AssessmentData ad)
        {
            Theme = theme;
            ReportStyle = reportStyle;
            Ad = ad;

            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Exceptions are caught and logged here and not rethrown, so callers see a truncated or
        /// empty document rather than an error.
        /// </summary>
        private void GenerateAssessmentDocument(MemoryStream outStream)
        {
            try
            {
                // Order matters: GetPatchData must fill DomainPatches before PrintReport asks
                // GetSections for sections, because GetSections and SummarySection both enumerate
                // it.
                Init();
                GetPatchData();
                PrintReport(Theme, ReportStyle, outStream);

            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }
        }

        private void Init()
        {
            // The constructed utility objects are discarded, so any effect comes from their
            // constructors being given the theme.
            new OfficeWordAPIUtil(Theme);
            new ChartsAndGraphs(Theme);
            // Switches the shared style to landscape and sets the header padding before any
            // content is printed.
            ReportStyle.IsLandscape = true;
            ReportStyle.HeaderPadding = 151;
        }

        protected override string GetReportTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S1", "MacOS Patch Assurance Report");
        }

        protected override string GetAssessmentTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S2", "Technical Review");
        }

        /// <summary>
        /// Yields exactly one culture; it is null when Ad has not been set.
        /// </summary>
        protected override IEnumerable<string> GetReportCulture()
        {
            yield return Ad?.culture;
        }

        /// <summary>
        /// Filled by GetPatchData; it is null until then, so GetSections relies on GetPatchData
        /// having run first.
        /// </summary>
        public List<PatchData> DomainPatches;
        /// <summary>
        /// Per-group container: a display label, the group's computer statuses, and a map from
        /// ComputerId to the SectionInfo of that computer's detail section.
        /// </summary>
        public class PatchData
        {
            public string DomainLabel { get; set; }

            public List<MacPatchStatus> PatchStatus { get; set; }

            /// <summary>
            /// Filled by the DomainSection constructor; a repeated ComputerId overwrites the
            /// earlier entry, so only the last section for that id is linked.
            /// </summary>
            public Dictionary<int, SectionInfo> ComputerSections { get; set; } = new Dictionary<int, SectionInfo>();

            /// <summary>
            /// Sums matching missing patches over every computer in the group, e.g. two computers
            /// with 3 and 2 matching patches give 5. It requires PatchStatus and each
            /// MissingPatches list to be non-null.
            /// </summary>
            public int GetPatchCount(Func<MacPatch, bool> predicate)
            {
                int count = 0;
                foreach(var patches in PatchStatus.Select(status => status.MissingPatches))
                {
                    count += patches.Count(predicate);
                }
                return count;
            }

            /// <summary>
            /// Falls back to an empty string when the computer has no registered section, the
            /// registered info is null, or its BookmarkId is null.
            /// </summary>
            public string GetComputerSectionBookmark(int computerId)
            {
                string bookmark = "";
                if(ComputerSections.TryGetValue(computerId, out SectionInfo value))
                {
                    bookmark = value?.BookmarkId ?? "";
                }
                return bookmark;
            }
        }

        /// <summary>
        /// Domains whose status list is empty get no group at all, so they appear in neither the
        /// summary nor the detail sections.
        /// </summary>
        private void GetPatchData()
        {
            DomainPatches = new List<PatchData>();
            foreach (SqlDomain domain in Ad.GetDomains())
            {
                List<MacPatchStatus> statusList = Ad.GetMacPatchStatusForDomain(domain.id);
                if (statusList.Any())
                {
            
                    DomainPatches.Add(new PatchData()
                    {
                        DomainLabel = IL8NHelper._getstring(CATEGORY, "S4", "Domain: ") + domain.Name,
                        PatchStatus = statusList
                    });
                }
            }
            // Computers outside any domain are fetched with domain id -1 and appended last, so the
            // "No Domain" group always follows the named domains.
            List<MacPatchStatus> noDomainStatusList = Ad.GetMacPatchStatusForDomain(-1);
            if (noDomainStatusList.Any())
            {
                DomainPatches.Add(new PatchData()
                {
                    DomainLabel = IL8NHelper._getstring(CATEGORY, "S5", "No Domain"),
                    PatchStatus = noDomainStatusList
                });
            }
        }


        /// <summary>
        /// The Summary section comes first, then one DomainSection per group, in the same order as
        /// DomainPatches.
        /// </summary>
        protected override IEnumerable<ReportSectionBase> GetSections()
        {
            List<ReportSectionBase> sections = new List<ReportSectionBase>();
            sections.Add(new SummarySection(this));
            sections.AddRange(DomainPatches.Select(d => new DomainSection(d)));

            return sections;
        }

        /// <summary>
        /// Writes a level-2 heading as "number - name" and places the section's bookmark after it;
        /// with no SectionNumber the heading begins with " - ".
        /// </summary>
        protected override void PrintSubsectionTitle(WordDocument doc, SectionInfo sectionInfo)
        {
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH2Real(doc, sectionInfo.SectionNumber?.ToString() + " - " + sectionInfo.SectionName);
            OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }
        }

        public class SummarySection : ReportSectionBase
        {
            private List<DomainSummarySection> Subsections;

            public SummarySection(MacPatchAssuranceReport report)
            {
                Info = new SectionInfo()
                {
                    SectionName = IL8NHelper._getstring(CATEGORY, "S6", "Summary")
                };
                // One summary subsection per group, in DomainPatches order, each keeping the
                // report so it can reach ReportStyle.
                Subsections = report.DomainPatches.Select(d => new DomainSummarySection(d, report)).ToList();
            }

            public override IEnumerable<ReportSectionBase> GetSubsections()
            {
                return Subsections;
            }

            public override void RenderSectionBody(WordDocument doc)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                string intro = IL8NHelper._getstring(CATEGORY, "S7", "The MacOS Patch Assurance Report helps verify the effectiveness of the client's patch management program. "
                    + "The report uses scan data to detail which updates are missing on MacOS computers operating within the network. "
                    + "The Summary section provides a high-level overview of missing security updates, recommended updates, and other updates for MacOS computers across the entire network (\"-\" means that we were unable to determine update status). "
                    + "After the Summary, you can find more detailed missing patch information for each individual workstation. "
                    + "Use this information to apply security updates to reduce the overall security risk to the network. ");
                OfficeWordAPIUtil.AddParagraph(doc, intro, HorizontalAlignmentType.Left, false);
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }
        }

        public class DomainSummarySection : ReportSectionBase
        {
            private MacPatchAssuranceReport Report;
            private PatchData Data;

            public DomainSummarySection(PatchData data, MacPatchAssuranceReport report)
            {
                Info = new SectionInfo()
                {
                    SectionName = data.DomainLabel
                };
                Data = data;
                Report = report;
            }

            public override void RenderSectionBody(WordDocument doc)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                AddPatchChart(doc);
                AddSummaryTable(doc);
            }

            private void AddPatchChart(WordDocument doc)
            {
                // The three counts partition the missing patches: security patches come first,
                // recommended are critical but not security, other are neither. A patch flagged
                // both security and critical counts once, as security, so the three numbers always
                // sum to the group's total.
                int security = Data.GetPatchCount(p => p.IsSecurityPatch());
                int critical = Data.GetPatchCount(p => p.IsCriticalPatch() && !p.IsSecurityPatch());
                int other = Data.GetPatchCount(p => p.IsCriticalPatch() == false && !p.IsSecurityPatch());
                //NOTE: at this point security and critical are mutually exclusive

                Dictionary<string, int> missingData = new Dictionary<string, int>();
                missingData.Add(IL8NHelper._getstring(CATEGORY, "S8", "Missing Security Patches"), security);
                missingData.Add(IL8NHelper._getstring(CATEGORY, "S9", "Missing Recommended Patches"), critical);
                missingData.Add(IL8NHelper._getstring(CATEGORY, "S10", "Missing Other Patches"), other);

                // Width 170 and scale 30 are passed straight to the chart helpers along with the
                // style's alpha value.
                int width = 170;
                ChartSettings settings = new ChartSettings(Report.ReportStyle.GetAlphaValue());
                ExtraChartSettingsReportModernization extraSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                int scale = 30;
                // Exactly one branch runs for the three known qualities; any other quality value
                // adds no chart. Legacy inserts the bitmap at its own size, while both newer
                // styles scale it to 750 by 200, and the bool argument selects the transparent
                // variant.
                if (Report.ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap legacyChart = ChartsAndGraphs.BarChartNoSort(missingData, "", "", width, settings, extraSettings, scale);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyChart, HorizontalAlignmentType.Center));
                    // The bitmap is disposed only after its paragraph has been added to the
                    // document body.
                    legacyChart.Dispose();
                }
                else if (Report.ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap standardChart = ChartsAndGraphs.BarChartBiggerNoSort(missingData, "", "", width, false, settings, extraSettings, scale);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standardChart, 750, 200, HorizontalAlignmentType.Center));
                    standardChart.Dispose();

                }
                else if (Report.ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap transparentChart = ChartsAndGraphs.BarChartBiggerNoSort(missingData, "", "", width, true, settings, extraSettings, scale);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(transparentChart, 750, 200, HorizontalAlignmentType.Center));
                    transparentChart.Dispose();

                }
            }

            private void AddSummaryTable(WordDocument doc)
            {
                // Column widths 12+13+24+27+24 add up to 100; each count column uses the same
                // category rules as the chart.
                DataTableBuilder<MacPatchStatus> builder = new DataTableBuilder<MacPatchStatus>();
                builder.WithColumn(12, IL8NHelper._getstring(CATEGORY, "S11", "Computer"), GetComputerStatusPara, HorizontalAlignmentType.Left)
                    .WithColumn(13, IL8NHelper._getstring(CATEGORY, "S12", "IP Address"), status => status.FirstIpV4(), HorizontalAlignmentType.Left)
                    .WithColumn(24, IL8NHelper._getstring(CATEGORY, "S13", "Missing Security Updates"), GetSecurityCountPara, HorizontalAlignmentType.Center)
                    .WithColumn(27, IL8NHelper._getstring(CATEGORY, "S14", "Missing Recommended Updates"), GetRecommendCountPara, HorizontalAlignmentType.Center)
                    .WithColumn(24, IL8NHelper._getstring(CATEGORY, "S15", "Missing Other Updates"), GetOtherCountPara, HorizontalAlignmentType.Center)
                    .WithTextSize(18)
                    .WithNonModernDividerPosition(1)
                    .WithData(Data.PatchStatus);
                OfficeWordAPIUtil.AddTable(doc, builder);
            }

            private Paragraph GetComputerStatusPara(MacPatchStatus status)
            {
                // The link target comes from the map filled by the DomainSection constructors and
                // may be an empty string when the computer has no registered section.
                string sectionBookmark = Data.GetComputerSectionBookmark(status.ComputerId);
                return OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(sectionBookmark, status.ComputerName);
            }

            private Paragraph GetSecurityCountPara(MacPatchStatus status)
            {
                return GetPatchCountPara(status, p => p.IsSecurityPatch(), true, true);
            }

            private Paragraph GetRecommendCountPara(MacPatchStatus status)
            {
                return GetPatchCountPara(status, p => p.IsSecurityPatch() == false && p.IsCriticalPatch() == true, false, true);
            }

            private Paragraph GetOtherCountPara(MacPatchStatus status)
            {
                return GetPatchCountPara(status, p => p.IsSecurityPatch() == false && p.IsCriticalPatch() == false, false, false);
            }

            /// <summary>
            /// An unscanned computer shows "-" in every count column regardless of its patch list.
            /// Otherwise a positive count takes the requested bold and red styling: security counts
            /// are bold red, recommended counts red only, other counts plain; zero is always plain
            /// "0".
            /// </summary>
            private Paragraph GetPatchCountPara(MacPatchStatus status, Func<MacPatch, bool> predicate, bool boldIfAny, bool redIfAny)
            {
                if (status.WasScanned == false)
                {
                    return OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Center, false, false, false);
                }
                int count = status.MissingPatches.Count(predicate);
                if (count > 0)
                {
                    // An empty colour string is passed when no colour is wanted.
                    string color = redIfAny ? "red" : "";
                    return OfficeWordAPIUtil.CreateParagraph(count.ToString(), HorizontalAlignmentType.Center, boldIfAny, false, false, color);
                }
                else
                {
                    return OfficeWordAPIUtil.CreateParagraph("0", HorizontalAlignmentType.Center, false, false, false);
                }
            }
        }

        public class DomainSection : ReportSectionBase
        {
            private List<ComputerSection> Subsections;

            /// <summary>
            /// Building this section is what registers each computer's SectionInfo in
            /// data.ComputerSections, which is where the summary hyperlinks get their bookmarks.
            /// </summary>
            public DomainSection(PatchData data)
            {
                Info = new SectionInfo()
                {
                    SectionName = data.DomainLabel
                };
                Subsections = new List<ComputerSection>();
                foreach(MacPatchStatus status in data.PatchStatus)
                {
                    ComputerSection section = new ComputerSection(status);
                    Subsections.Add(section);
                    data.ComputerSections[status.ComputerId] = section.Info;
                }
            }
            
            public override IEnumerable<ReportSectionBase> GetSubsections()
            {
                return Subsections;
            }

            /// <summary>
            /// Left empty because all of a domain's content comes from its computer subsections.
            /// </summary>
            public override void RenderSectionBody(WordDocument doc)
            {

            }
        }

        public class ComputerSection : ReportSectionBase
        {
            private MacPatchStatus Status;

            public ComputerSection(MacPatchStatus status)
            {
                Info = new SectionInfo()
                {
                    SectionName = status.ComputerName
                };
                Status = status;
            }

            /// <summary>
            /// Prints the computer's first IPv4 address, then either a count sentence and a table
            /// of its missing patches or a one-line message when the list is empty.
            /// </summary>
            public override void RenderSectionBody(WordDocument doc)
            {
                OfficeWordAPIUtil.AddParagraph(doc, Status.FirstIpV4(), HorizontalAlignmentType.Left, false);
                OfficeWordAPIUtil.AddEmptyPara(doc);
                if(Status.MissingPatches.Any())
                {
                    OfficeWordAPIUtil.AddParagraph(doc, GetMissingPatchesString(), HorizontalAlignmentType.Left, false);
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    AddPatchTable(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(CATEGORY, "S26", "No missing patches detected."), HorizontalAlignmentType.Left, false, true);
                }
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }

            private string GetMissingPatchesString()
            {
                // Fills the three placeholders with the security, recommended and other counts,
                // using the same partition as the summary chart.
                string template = IL8NHelper._getstring(CATEGORY, "S16", "Missing {0} critical patches, {1} recommended patches, {2} others");
                int security = Status.MissingPatches.Count(p => p.IsSecurityPatch());
                int critical = Status.MissingPatches.Count(p => p.IsCriticalPatch() && !p.IsSecurityPatch());
                int other = Status.MissingPatches.Count(p => p.IsCriticalPatch() == false && !p.IsSecurityPatch());
                return string.Format(template, security, critical, other);
            }

            private void AddPatchTable(WordDocument doc)
            {
                DataTableBuilder<MacPatch> builder = new DataTableBuilder<MacPatch>();
                // Column widths 35+20+20+25 add up to 100. The Status column always reads
                // "Missing", because the rows are taken from MissingPatches.
                builder.WithColumn(35, IL8NHelper._getstring(CATEGORY, "S17", "Name"), p => p.AppName, HorizontalAlignmentType.Left)
                    .WithColumn(20, IL8NHelper._getstring(CATEGORY, "S18", "Severity"), GetSeverityPara, HorizontalAlignmentType.Center)
                    .WithColumn(20, IL8NHelper._getstring(CATEGORY, "S19", "Status"), p => IL8NHelper._getstring(CATEGORY, "S25", "Missing"), HorizontalAlignmentType.Center)
                    .WithColumn(25, IL8NHelper._getstring(CATEGORY, "S20", "Category"), GetCategoryPara, HorizontalAlignmentType.Center)
                    .WithTextSize(18)
                    .WithNonModernDividerPosition(1)
                    .WithData(Status.MissingPatches);
                OfficeWordAPIUtil.AddTable(doc, builder);
            }   

            /// <summary>
            /// Only security patches get a severity, shown as bold red "Critical"; every other
            /// patch gets an empty paragraph.
            /// </summary>
            private Paragraph GetSeverityPara(MacPatch p)
            {
                if(p.IsSecurityPatch())
                {
                    return OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(CATEGORY, "S21", "Critical"), HorizontalAlignmentType.Center, true, false, false, "red");
                }
                else
                {
                    return OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                }
            }

            /// <summary>
            /// Security takes precedence over critical, so a patch that is both is labelled
            /// "Security" in bold red. Critical-only patches are "Recommended" in red without bold,
            /// and all remaining patches are plain "Other".
            /// </summary>
            private Paragraph GetCategoryPara(MacPatch p)
            {
                if(p.IsSecurityPatch())
                {
                    return OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(CATEGORY, "S22", "Security"), HorizontalAlignmentType.Center, true, false, false, "red");
                }
                else if(p.IsCriticalPatch())
                {
                    return OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(CATEGORY, "S23", "Recommended"), HorizontalAlignmentType.Center, false, false, false, "red");
                }
                else
                {
                    return OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(CATEGORY, "S24", "Other"), HorizontalAlignmentType.Center, false, false, false);
                }
            }
        }
    }
}
