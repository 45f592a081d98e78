/*
 * Builds a Word "Risk Treatment Plan" report for a UK GDPR assessment and returns it as bytes or
 * writes it to a stream. GenerateAssessmentDocument sets the thread culture and page layout, then
 * adds headers, a cover and a page break. GetIssueDetails then fills the two issue lists in a
 * shared RiskTreatmentVariables. ToC links to two bookmarked sections, and UKGDPRTreatmentPlan and
 * ISOTreatmentPlan each pass their list to ManagementPlanSetup. That method splits issues into
 * High, Medium and Low score bands and has ManagementPlanTable render one table per band. A
 * snapshot flag changes titles, narrows which issues are checked, and adds an asterisk footnote
 * for struck-through items.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.UKGDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.GDPR;

namespace NetworkAssessment.Reports.UKGDPR
{
    /// <summary>
    /// Per-document state shared by every step of one generation run: the style, the two issue
    /// lists that GetIssueDetails fills and the treatment plan sections read, and the snapshot flag
    /// that switches titles, issue selection and footnotes.
    /// </summary>
    public class RiskTreatmentVariables
    {
        public IReportStyle _reportStyle;
        /// <summary>
        /// Null until GetIssueDetails runs, so UKGDPRTreatmentPlan must not be called before it.
        /// </summary>
        public List<IssueDetail> UKGDPRIssues;
        /// <summary>
        /// Null until GetIssueDetails runs, so ISOTreatmentPlan must not be called before it.
        /// </summary>
        public List<IssueDetail> ISO27001Issues;
        /// <summary>
        /// When true, headings use the "Update" titles, only the SecurityOfProcessing UK GDPR issue
        /// is evaluated, blacklisted ISO types are skipped, and disabled checklist entries get an
        /// asterisk plus footnote.
        /// </summary>
        public bool isForSnapshotBrivolorReport = false;
    }

    public class RiskTreatment2
    {
        /// <summary>
        /// Category key for every IL8NHelper lookup in this class; each lookup also passes a string
        /// key and the English default text.
        /// </summary>
        private const string category = "UKGDPRRiskTreatment";

        #region public static
        
        /// <summary>
        /// Writes the report to an in-memory stream and returns its contents. Because the inner
        /// method logs exceptions instead of throwing, a failure before document.Save yields an
        /// empty array, not an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<NetworkAssessment.Survey.Model.Survey> survey, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // A fresh variables object per call keeps the issue lists and flag from one report out
            // of the next.
            RiskTreatmentVariables riskTreatmentVariables = new RiskTreatmentVariables();
            riskTreatmentVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            var outStream = new MemoryStream();
            riskTreatmentVariables._reportStyle = reportStyle;
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, outStream, savedServices, riskTreatmentVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Orchestrates the whole report. The order matters: the style and headers are set before
        /// the cover is added, and the issue lists are filled before the two plan sections read
        /// them.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<NetworkAssessment.Survey.Model.Survey> surveys, Stream outStream, string[] savedServices, RiskTreatmentVariables riskTreatmentVariables)
        {
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);

            // The thread culture is saved so it can be restored after the try/catch. Because the
            // catch does not rethrow, the reset also runs when generation fails.
            var temp = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A null or empty culture falls back to en-US. An unknown culture name throws
                // inside the try and ends up in the log.
                if (string.IsNullOrEmpty(data.culture)) Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                // Portrait orientation and header padding are set on the shared style before the
                // page size, headers and cover are built from it.
                riskTreatmentVariables._reportStyle.IsLandscape = false;
                riskTreatmentVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil api = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);
                WordDocument document = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();

                section.PageMargins = margins;
                section.PageSize = riskTreatmentVariables._reportStyle.GetPortraitPageSize();
                document.Body.Section = section;

                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The snapshot variant uses the S4 "Update" title in both the header and the
                // report name. The normal variant uses S3.
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFootersReportModernization(document, IL8NHelper._getstring(category, "S4", "Risk Treatment Plan Update"), IL8NHelper._getstring(category, "S2", "UK GDPR ASSESSMENT"), reportStyle, theme, "");
                    riskTreatmentVariables._reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S4", "Risk Treatment Plan Update") };
                }
                else
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFootersReportModernization(document, IL8NHelper._getstring(category, "S3", "Risk Treatment Plan"), IL8NHelper._getstring(category, "S2", "UK GDPR ASSESSMENT"), reportStyle, theme, "");
                    riskTreatmentVariables._reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S3", "Risk Treatment Plan") };
                }

                riskTreatmentVariables._reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);

                // Fills UKGDPRIssues and ISO27001Issues. The ToC itself does not depend on them,
                // but both plan sections below do.
                GetIssueDetails(riskTreatmentVariables, data, securityData, surveys, internalScanList, externalScansList, savedServices);

                ToC(document, riskTreatmentVariables);

                UKGDPRTreatmentPlan(document, riskTreatmentVariables);
                ISOTreatmentPlan(document, riskTreatmentVariables);
                // The document is only written at the very end, so an exception in any earlier
                // step leaves outStream untouched.
                document.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed; callers get no signal beyond the missing
                // output.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Reset To Current Culture
            Thread.CurrentThread.CurrentCulture = temp;
        }

        #endregion

        #region private static

        #region Table of Contents
        /// <summary>
        /// Writes two linked entries numbered 1 and 2. These match the "1 - " and "2 - " prefixes
        /// the plan sections put on their headings, and the bookmark names must match the ones
        /// those sections add.
        /// </summary>
        public static void ToC(WordDocument doc, RiskTreatmentVariables riskTreatmentVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int tocCounter = 1;

            // Modernized reports pass the number as an int. The older path builds a "1 - " style
            // prefix string instead.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UKGDPRRiskTreatmentPlan", IL8NHelper._getstring(category, "S6", "UK GDPR Risk Treatment Plan"), tocCounter++, doc);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ISORiskTreatmentPlan", IL8NHelper._getstring(category, "S7", "ISO 27001 Risk Treatment Plan"), tocCounter++, doc);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("UKGDPRRiskTreatmentPlan", IL8NHelper._getstring(category, "S6", "UK GDPR Risk Treatment Plan"), tocCounter++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ISORiskTreatmentPlan", IL8NHelper._getstring(category, "S7", "ISO 27001 Risk Treatment Plan"), tocCounter++ + " - ", doc);
            }
        }
        #endregion      //public static void ToC(WordDocument doc, RiskTreatmentVariables riskTreatmentVariables)

        #region UKGDPR Risk Treatment Plan
        /// <summary>
        /// Adds section 1 on a new page, bookmarked for the ToC link, followed by an intro
        /// paragraph and the banded issue tables for UKGDPRIssues.
        /// </summary>
        public static void UKGDPRTreatmentPlan(WordDocument doc, RiskTreatmentVariables riskTreatmentVariables)
        {
            string treatmentPlanTitle;

            if (riskTreatmentVariables.isForSnapshotBrivolorReport)
            {
                treatmentPlanTitle = IL8NHelper._getstring(category, "S8", "UK GDPR Risk Treatment Plan Update");
            }
            else
            {
                treatmentPlanTitle = IL8NHelper._getstring(category, "S6", "UK GDPR Risk Treatment Plan");
            }

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "1 - " + treatmentPlanTitle, "Heading 1");
            // The name must equal the one used in ToC or the contents link has no target.
            OfficeWordAPIUtil.AddBookmark("UKGDPRRiskTreatmentPlan", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "The UK GDPR Risk Treatment Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);

            ManagementPlanSetup(doc, riskTreatmentVariables.UKGDPRIssues, riskTreatmentVariables);

        }
        
        #endregion
        
        #region ISO27001 Risk Treatment Plan
        /// <summary>
        /// Same layout as UKGDPRTreatmentPlan, but for section 2 using ISO27001Issues and the
        /// ISORiskTreatmentPlan bookmark.
        /// </summary>
        public static void ISOTreatmentPlan(WordDocument doc, RiskTreatmentVariables riskTreatmentVariables)
        {
            string isoTreatmentPlanTitle;

            if (riskTreatmentVariables.isForSnapshotBrivolorReport)
            {
                isoTreatmentPlanTitle = IL8NHelper._getstring(category, "S10", "ISO 27001 Risk Treatment Plan Update");
            }
            else
            {
                isoTreatmentPlanTitle = IL8NHelper._getstring(category, "S7", "ISO 27001 Risk Treatment Plan");
            }

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "2 - " + isoTreatmentPlanTitle, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("ISORiskTreatmentPlan", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "The ISO 27001 Risk Treatment Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);

            ManagementPlanSetup(doc, riskTreatmentVariables.ISO27001Issues, riskTreatmentVariables);
        }
        #endregion

        #region Risk Scoring
        /// <summary>
        /// Maps a 0–100 style value to a level logo using the same cut-offs as the banding in
        /// ManagementPlanSetup. For example, 71 gives High, 70 and 51 give Medium, and 50 gives
        /// Low.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetDescription(int number)
        {
            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            if (number > 70)
            {
                run = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                run = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else run = OfficeWordAPIUtil.RiskLevelLogo_Low();
            return run;
        }
        #endregion

        #region Risk Treatment Sorting
        /// <summary>
        /// Buckets issues by Score: above 70 is High, 51–70 is Medium, anything else is Low. Only
        /// issues with an empty or null MitigationReason are kept. Each non-empty bucket gets a
        /// heading table followed by its issue table, so an empty bucket produces nothing.
        /// </summary>
        private static void ManagementPlanSetup(WordDocument doc, List<IssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> highList = new List<IssueDetail>();
            List<IssueDetail> mediumList = new List<IssueDetail>();
            List<IssueDetail> lowList = new List<IssueDetail>();

            foreach (var item in issueList)
            {
                if (item.Score > 70)
                {
                    // Issues carrying a MitigationReason are dropped here, in every band, before
                    // any table is built.
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        highList.Add(item);
                    }
                }
                else if (item.Score > 50)
                {
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        mediumList.Add(item);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        lowList.Add(item);
                    }
                }
            }
            // Band order in the document is always High, then Medium, then Low.
            if (highList.Count > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S12", "High"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(highTable);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highList, riskTreatmentVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (mediumList.Count > 0)
            {
                Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S13", "Medium"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(mediumTable);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumList, riskTreatmentVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (lowList.Count > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S14", "Low"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(lowTable);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowList, riskTreatmentVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one four-column table with a header row and one row per issue without a
        /// MitigationReason. The list is sorted in place; the bucket lists passed in are local to
        /// ManagementPlanSetup.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {
            //Custom Sort IssueDetails Score by descending (for the new ReportType)
            issueList.Sort(new IssueDetailComparer());
            // Reversing after the comparer sort flips its order, producing the descending order
            // the comment above describes.
            issueList.Reverse();

            // One width per column, in the same order as the header cells and the four row cells
            // below. The widths sum to 100.
            var lockedWidths = new[] 
            {
                17,
                50,
                15,
                18
            };

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            
            var headerRow = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Recommendation"), HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Probability"), HorizontalAlignmentType.Center, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, lockedWidths, "bottom", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            //Sort the list
            List<IssueDetail> tempList = new List<IssueDetail>();

            List<IssueDetail> strikethroughList = new List<IssueDetail>();
            // Only tempList is rendered below, so items with a MitigationReason get no row.
            foreach (var item in issueList)
            {
                if (!string.IsNullOrEmpty(item.MitigationReason))
                {
                    strikethroughList.Add(item);
                }
                else
                {
                    tempList.Add(item);
                }

            }

            foreach (var item in tempList)
            {
                bool hasDisabledItem = false;
                // Cells in order: score, recommendation text and checklist, severity logo,
                // probability logo.
                var rows = new Paragraph[]
                {
                         OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false)
                };

                // -1 is a sentinel so that items with no checklist groups (groupCount 0) never
                // meet the all-disabled test further down.
                int disabledCount = -1;
                // AdditionalInformationRuns is treated as groups of three runs, with integer
                // division. For example, 7 runs gives 2 groups.
                int groupCount = item.AdditionalInformationRuns != null ? item.AdditionalInformationRuns.Count / 3 : 0;
                if (groupCount > 0)
                {
                    disabledCount = 0;
                }

                // The score is printed in bold, 8 points above the default font size.
                Independentsoft.Office.Word.Run r = OfficeWordAPIUtil.CreateRun(item.Score.ToString() ?? "", true, false, false);
                if (!string.IsNullOrEmpty(item.MitigationReason))
                {
                    r.SingleStrikethrough = ExtendedBoolean.True;
                }

                rows[0].Add(OfficeWordAPIUtil.ChangeRunFont(r, OfficeWordAPIUtil.DefaultFontSize + 8, true));

                //CFR Details Get Paragraph Re-Work
                if (!string.IsNullOrEmpty(item.Cfr))
                {
                    var CfrRun = OfficeWordAPIUtil.CreateRun("", true, false, false);
                    // Splits the Cfr entries on ';' and puts each on its own line. For "a;b;c",
                    // val counts 3, 2, 1, so a and b are followed by a break and c is not. The
                    // extra Break after the loop separates the list from the recommendation.
                    int val = item.Cfr.Split(';').Length;
                    foreach (var i in item.Cfr.Split(';'))
                    {
                        if (val <= 1)
                        {
                            CfrRun.AddText(i);
                        }
                        else
                        {
                            CfrRun.AddText(i);
                            CfrRun.AddBreak();
                        }
                        val--;
                    }
                    CfrRun.Add(new Break());
                    rows[1].Add(CfrRun);
                }

                // Preformatted recommendation runs take precedence. The plain Recommendation
                // string is used only when there are none.
                if (item.RecommendationRuns != null && item.RecommendationRuns.Count > 0)
                {
                    foreach (var run in item.RecommendationRuns)
                    {
                        OfficeWordAPIUtil.ChangeRunFont(run);
                        rows[1].Add(run);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(item.Recommendation))
                    {
                        rows[1].Add(OfficeWordAPIUtil.CreateRun(item.Recommendation));
                    }
                }

                // run1 (two breaks) opens the checklist block. run2 (one break) ends each
                // checklist line or closes an item with no extra information.
                Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run();
                run1.Add(new Break());
                run1.Add(new Break());

                Independentsoft.Office.Word.Run run2 = new Independentsoft.Office.Word.Run();
                run2.Add(new Break());

                int count = 0;

                // Walks the runs with count cycling 0, 1, 2. Only the run at count 1, the middle
                // of each triple (indices 1, 4, 7…), is shown. The runs at 0 and 2 are skipped.
                if (item.AdditionalInformationRuns != null && item.AdditionalInformationRuns.Count > 0)
                {
                    rows[1].Add(run1);
                    foreach (var run in item.AdditionalInformationRuns)
                    {
                        var encryptedData = OfficeWordAPIUtil.ChangeRunFont(run);
                        var spaceData = OfficeWordAPIUtil.CreateRun("     ");
                        var spaceData1 = OfficeWordAPIUtil.CreateRun("  ");
                        var spaceData2 = OfficeWordAPIUtil.CreateRun(" *");

                        // Each shown run becomes one line: five spaces, a box, two spaces, the
                        // text, then a break. A struck-through run, set by
                        // MarkMitigatedOrFalsePositive, gets a checked box and the "disabled"
                        // colour.
                        if (count == 1)
                        {
                            if (run.SingleStrikethrough == ExtendedBoolean.True)
                            {
                                encryptedData = OfficeWordAPIUtil.CreateRunColor(encryptedData, "disabled");
                                var runBoxWithCheck = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                rows[1].Add(spaceData);
                                rows[1].Add(runBoxWithCheck);
                                rows[1].Add(spaceData1);
                                rows[1].Add(encryptedData);

                                // In snapshot reports a disabled entry gets a trailing " *", and
                                // hasDisabledItem later triggers the footnote.
                                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                                {
                                    rows[1].Add(spaceData2);
                                    hasDisabledItem = true;
                                }

                                rows[1].Add(run2);
                                rows[1].WordWrap = ExtendedBoolean.True;

                                // The counter must still advance to 2 before continuing so the
                                // next run in the triple is skipped. disabledCount counts groups
                                // whose middle run is struck.
                                count++;
                                disabledCount++;
                                continue;
                            }
                            else
                            {
                                var runBox = OfficeWordAPIUtil.BoxParagraph();
                                rows[1].Add(spaceData);
                                rows[1].Add(runBox);
                                rows[1].Add(spaceData1);
                                rows[1].Add(encryptedData);
                                rows[1].Add(run2);
                            }
                            
                        }
                        else if (count == 2)
                        {
                            // Resets to 0 without incrementing, so the next run starts a new
                            // triple at count 0.
                            count = 0;
                            continue;
                        }
                        count++;
                    }
                }                
                else
                {
                    if (!string.IsNullOrEmpty(item.AdditionalInformation))
                    {
                        rows[1].Add(run1);
                        rows[1] = OfficeWordAPIUtil.CreateParagraph(item.AdditionalInformation, HorizontalAlignmentType.Justify, false, false, false);
                    }
                    else rows[1].Add(run2);
                }

                // The footnote appears once per row, after the checklist, only when at least one
                // entry in that row was marked with an asterisk.
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    if (hasDisabledItem)
                    {
                        Independentsoft.Office.Word.Run blankLine = new Independentsoft.Office.Word.Run();
                        blankLine.Add(new Break());
                        rows[1].Add(blankLine);
                        
                        rows[1].Add(new Independentsoft.Office.Word.Run("* See Compensating Controls Worksheet from the last full assessment performed"));
                    }
                }

                // Severity and Probability are shown as level logos through GetDescription, not as
                // raw numbers.
                rows[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rows[2].Add(GetDescription(item.Severity));

                rows[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rows[3].Add(GetDescription(item.Probability));

                // When every group's middle run is struck, the score is struck too. For example, 6
                // runs with indices 1 and 4 both struck gives disabledCount 2, which equals
                // groupCount 2.
                if (disabledCount == groupCount)
                {
                    foreach (Independentsoft.Office.Word.Run r1 in rows[0].Content)
                    {
                        r1.SingleStrikethrough = ExtendedBoolean.True;
                    }
                }
                ReportModernUtil.CreateRowReportModernization(rows, lockedWidths, table, 1);
            }

            // The table is appended after all rows are built, so it follows the band heading table
            // that ManagementPlanSetup added.
            doc.Body.Add(table);
        }
        #endregion

        /// <summary>
        /// Fills both issue lists by asking Issue.HasIssue about each candidate type. HasIssue gets
        /// the detail by ref and decides whether it is added. Each added issue is then checked
        /// against the compensating controls worksheet.
        /// </summary>
        private static void GetIssueDetails(RiskTreatmentVariables riskTreatmentVariables, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            riskTreatmentVariables.UKGDPRIssues = new List<IssueDetail>();

            // Null when no survey has the worksheet title, in which case
            // MarkMitigatedOrFalsePositive leaves issues unchanged.
            var ccw = surveys.GetSurveysWithTitle(GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();

            // Snapshot Report should not perform a full search of any surveys.
            // Only the CWW is included in the report, the rest should be left out
            if (!riskTreatmentVariables.isForSnapshotBrivolorReport)
            {
                // Every value of UKGDPRIssueDetailType is checked, each with fresh topic and
                // affected-data lists.
                foreach (Issue.UKGDPRIssueDetailType type in Enum.GetValues(typeof(Issue.UKGDPRIssueDetailType)))
                {
                    var affectedCompData = new List<string>();
                    var topicId = new List<string>();
                    var issuedetail = new UKGDPRIssueDetail
                    {
                        IssueType = type
                    };
                    if (Issue.HasIssue(ref issuedetail, sa, ad, surveys, topicId, affectedCompData, savedServices, riskTreatmentVariables._reportStyle, externalScansList, internalScanList, null, true, riskTreatmentVariables.isForSnapshotBrivolorReport))
                    {
                        riskTreatmentVariables.UKGDPRIssues.Add(issuedetail);

                        MarkMitigatedOrFalsePositive(issuedetail, ccw);
                    }
                }
            }
            else
            {
                // The snapshot path evaluates only SecurityOfProcessing for UK GDPR.
                var affectedCompData = new List<string>();
                var topicId = new List<string>();
                var issueDetail = new UKGDPRIssueDetail
                {
                    IssueType = Issue.UKGDPRIssueDetailType.SecurityOfProcessing
                };

                if (Issue.HasIssue(ref issueDetail, sa, ad, surveys, topicId, affectedCompData, savedServices, riskTreatmentVariables._reportStyle, externalScansList, internalScanList, null, true, riskTreatmentVariables.isForSnapshotBrivolorReport))
                {
                    riskTreatmentVariables.UKGDPRIssues.Add(issueDetail);
                    MarkMitigatedOrFalsePositive(issueDetail, ccw);
                }
            }

            //List to store all ISO27001IssueDetails
            riskTreatmentVariables.ISO27001Issues = new List<IssueDetail>();

            // ISO types are checked in both modes. Snapshot reports skip the types
            // UKGDPRUtils.IsSnapshotBlacklisted reports.
            foreach (Issue.ISO27001IssueDetailType type in Enum.GetValues(typeof(Issue.ISO27001IssueDetailType)))
            {
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    if (UKGDPRUtils.IsSnapshotBlacklisted(type)) continue;
                }

                var affectedCompData = new List<string>();
                var topicId = new List<string>();
                var issuedetail = new ISO27001IssueDetail
                {
                    IssueType = type
                };
                if (Issue.HasIssue(ref issuedetail, sa, ad, surveys, topicId, affectedCompData, savedServices, riskTreatmentVariables._reportStyle, externalScansList, internalScanList, null, true, riskTreatmentVariables.isForSnapshotBrivolorReport))
                {
                    riskTreatmentVariables.ISO27001Issues.Add(issuedetail);

                    MarkMitigatedOrFalsePositive(issuedetail, ccw);
                }
            }
        }

        /// <summary>
        /// Strikes through checklist entries when the worksheet topic whose id matches the issue's
        /// IssueCodeId has one of two exact responses. MitigationReason is not set here, so the
        /// issue still appears in the tables, just with struck entries.
        /// </summary>
        private static void MarkMitigatedOrFalsePositive(IssueDetail issue, NetworkAssessment.Survey.Model.Survey ccw)
        {
            // Check the CWW to see if any of the issues were handled through a compensating control.
            if (ccw != null)
            {
                var topic = ccw.GetTopicWithId(issue.IssueCodeId).FirstOrDefault();
                if (topic != null)
                {
                    // The comparison is exact and case-sensitive; any other response leaves the
                    // issue as it is.
                    if (topic.Response == "Mitigated through Compensating Control" || topic.Response == "False Positive")
                    {
                        try
                        {
                            // The strikethrough formatting has to occur in the AdditionalInformationRuns in order to be added to the document.
                            for (int i = 1; i < issue.AdditionalInformationRuns.Count; i += 3)
                            {
                                // Indices 1, 4, 7… are the middle run of each group of three,
                                // which is the only run ManagementPlanTable shows and tests for
                                // strikethrough.
                                issue.AdditionalInformationRuns[i].SingleStrikethrough = ExtendedBoolean.True;
                            }
                        }
                        catch
                        {
                            // Safely handle the situations where the additionalinformationruns may be null etc
                        }
                    }
                }
            }
        }

        #endregion          //private static
    }
}
