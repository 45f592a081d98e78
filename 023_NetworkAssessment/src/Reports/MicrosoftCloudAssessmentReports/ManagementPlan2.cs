/*
 * Builds the Microsoft Cloud management plan as a Word document, either as a standalone report or
 * as one section inside a consolidated plan. GenerateAssessmentDocumentBytes wraps
 * GenerateAssessmentDocument, which sets the thread culture from the scan data, lays out the page,
 * headers, footers and cover, then calls MSCloudManagmentPlan and saves to the given stream.
 * MSCloudManagmentPlan gets the issue details, comparing them with a previous scan when one is
 * given, and passes them to ManagementPlan2Scan or ManagementPlan2OldScan. Those split the issues
 * into High, Medium and Low buckets by score and write one table per non-empty bucket through
 * ManagementPlan2Table, which uses GetDescription for the severity and probability icons.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class ManagementPlan2
    {
        /// <summary>
        /// Category key passed to IL8NHelper._getstring for most localized strings here; the
        /// consolidated heading and the no-issues message use other categories.
        /// </summary>
        public const string category = "Microsoft Cloud";

        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);

        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        /// <summary>
        /// Per-document state handed from GenerateAssessmentDocumentBytes into
        /// GenerateAssessmentDocument, so one report run does not share its style with another
        /// through static fields.
        /// </summary>
        public class ManagementPlan2Variables
        {
            public NetworkAssessment.style.IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. GenerateAssessmentDocument logs
        /// errors instead of throwing them, so a failure still returns normally. The caller then
        /// gets whatever reached the stream, which is an empty array when nothing was saved.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CloudData oldData, List<Survey.Model.Survey> previousSurveys, bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null)
        {
            ManagementPlan2Variables managementPlan2Variables = new ManagementPlan2Variables();
            managementPlan2Variables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, outStream, data, currentSurveys, oldData, previousSurveys, isBaseline, managementPlan2Variables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the complete standalone management plan to outStream. The steps run in order:
        /// culture, page setup, styles, headers and footers, cover page, plan body, trailing
        /// cleanup, save. Any exception, including a null data or an unknown culture name, is
        /// logged and the document is not saved.
        /// </summary>
        public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, CloudData oldData, List<Survey.Model.Survey> previousSurveys, bool isBaseline, ManagementPlan2Variables managementPlan2Variables)
        {

            var ci = Thread.CurrentThread.CurrentCulture; //Saving this so we can reset it later
            managementPlan2Variables._reportStyle = reportStyle;
            try
            {
                // Localized date and number formatting below follows this culture. For example, a
                // null or empty data.culture falls back to en-US, while "de-DE" gives German
                // formatting. An unrecognized name throws and ends up in the catch block.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // The plan is always laid out in portrait, whatever the style held before, with a
                // fixed header padding of 80.
                managementPlan2Variables._reportStyle.IsLandscape = false;
                managementPlan2Variables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil commonOfficeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs usedChartsAndGraphs = new ChartsAndGraphs(theme);

                // One section carries the shared margins and the portrait page size, and it
                // becomes the body section of the document.
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = managementPlan2Variables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                //CreateStyles for Dynamic TOC
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Add the header and footer.
                string topLeft = IL8NHelper._getstring(category, "S75", "Management Plan");
                // The header texts and the cover title use the same two localized strings: the
                // short report name on the left and the assessment name on the right.
                string topRight = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                string reportTitle = IL8NHelper._getstring(category, "S75", "Management Plan");
                string reportHeader = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // The modernized layout and the classic layout use different header and footer
                // writers on the same style object. The flag is read from OfficeWordAPIUtil, so it
                // is the same for every report.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    managementPlan2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, topLeft, topRight, reportStyle, theme, "");
                else
                    managementPlan2Variables._reportStyle.SetHeadersAndFooters(doc, topLeft, topRight);

                // The cover shows the assessment name followed by the report title. The page break
                // after it makes the plan body start on a new page.
                managementPlan2Variables._reportStyle.ReportName = new List<string> { reportHeader, reportTitle };
                managementPlan2Variables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //GenerateMSCloudManagementPlanScannedPortion
                MSCloudManagmentPlan(reportParameterCollection, doc, data, currentSurveys, oldData, previousSurveys, false);

                // Trailing page breaks or blank paragraphs left by the last table or message are
                // trimmed before saving, so the document does not end with an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                doc.Save(outStream);
            }
            catch (Exception ex) { ReportLogger.Log("Error generating document: " + ex); }

            // Runs after both success and a logged failure, so the caller's thread culture is
            // restored either way.
            Thread.CurrentThread.CurrentCulture = ci;
        }


        /// <summary>
        /// Writes the plan body: bookmark, heading, intro text and the risk tables. It is used both
        /// by GenerateAssessmentDocument and, with forConsolidatedManagementPlan2 true, to place
        /// this plan inside a consolidated report. It does not set the culture itself. When it is
        /// called through GenerateAssessmentDocument, dates and numbers follow the culture set
        /// there.
        /// </summary>
        public static void MSCloudManagmentPlan(Issue.ReportParameterCollection reportParameterCollection, Independentsoft.Office.Word.WordDocument doc, CloudData data, List<Survey.Model.Survey> currentSurveys, CloudData oldData, List<Survey.Model.Survey> previousSurveys, bool forConsolidatedManagementPlan2, int sectionNumberForConsolidated = -1)
        {
            // The "msmp" bookmark sits before the heading so other parts of a document can link to
            // the start of this plan.
            OfficeWordAPIUtil.AddBookmark("msmp", doc);
            if (forConsolidatedManagementPlan2)
            {
                //Table of Contents
                string headerText2 = sectionNumberForConsolidated == -1 ? IL8NHelper._getstring("ConsolidatedManagementPlan", "S19", "Microsoft Cloud Management Plan") : $"{sectionNumberForConsolidated} - " + IL8NHelper._getstring("ConsolidatedManagementPlan", "S19", "Microsoft Cloud Management Plan");
                OfficeWordAPIUtil.AddParagraphStyle(doc, headerText2, "Heading 1");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S75", "Management Plan"), "Heading 1");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> oldIssueList = null;
            List<IssueDetail> cloudIssueList = null;
            // With a previous scan, the old issues are computed first because the current issue
            // list is built against them. The old run date is formatted with the current thread
            // culture and shown in the intro text.
            if (oldData != null)
            {
                oldIssueList = MicrosoftCloudIssueUtil.GetIssueDetails(oldData, previousSurveys, null, reportParameterCollection);
                cloudIssueList = MicrosoftCloudIssueUtil.GetIssueDetails(data, currentSurveys, oldIssueList, reportParameterCollection);
                ManagementPlan2OldScan(doc, cloudIssueList, oldIssueList, oldData.runDate.ToString());
            }
            else
            {
                // Without a previous scan, no comparison list is passed, and the plain layout
                // without the change note is used.
                cloudIssueList = MicrosoftCloudIssueUtil.GetIssueDetails(data, currentSurveys, null, reportParameterCollection);
                ManagementPlan2Scan(doc, cloudIssueList);
            }
        }



        /// <summary>
        /// Writes the intro paragraph, then one risk table per non-empty score bucket in High,
        /// Medium, Low order. When no issue qualifies, it writes a "No issues detected." line
        /// instead. A null issueList is handled the same way as an empty one.
        /// </summary>
        public static void ManagementPlan2Scan(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S78", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."),Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false);

            List<IssueDetail> tempHighList = new List<IssueDetail>();
            List<IssueDetail> tempMediumList = new List<IssueDetail>();
            List<IssueDetail> tempLowList = new List<IssueDetail>();
            // Buckets by Score: above 70 is High, 51 to 70 is Medium, and 50 or below is Low. For
            // example, 71 goes to High, 70 to Medium and 50 to Low. Issues that have a
            // MitigationReason are left out of every bucket, so they never appear in the plan.
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempHighList.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempMediumList.Add(issue);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempLowList.Add(issue);
                        }
                    }
                }
            }

            // Each bucket gets two blank paragraphs, a small header table naming the risk level,
            // one more blank paragraph, and then its issue table.
            if (tempHighList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S79", "High"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempHighList);
            }

            if (tempMediumList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S80", "Medium"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempMediumList);
            }

            if (tempLowList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S81", "Low"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempLowList);
            }

            // Reached only when every issue was mitigated, the list was empty, or the list was
            // null.
            if (tempHighList.Count + tempMediumList.Count + tempLowList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, true, false);
            }
        }
        /// <summary>
        /// Same bucketing and tables as ManagementPlan2Scan, with one addition. When oldIssueList
        /// is non-null, it adds a sentence naming the earlier assessment date and stating that
        /// fixed items are crossed out. That marking comes from the issue details themselves, not
        /// from this method.
        /// </summary>
        public static void ManagementPlan2OldScan(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldCloudAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S78", "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score.  To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."),Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false);
            if (oldIssueList != null)
            {
                // The sentence is assembled from three runs in one paragraph, so the date sits
                // inline between the two localized pieces and can be formatted differently from
                // them.
                Independentsoft.Office.Word.Run part1Run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S83", "This Management Plan report reflects changes to the assessment done on "), false, false, false);
                Independentsoft.Office.Word.Run part2Run = OfficeWordAPIUtil.CreateRun(oldCloudAdRunDate + ".", false, false, true);
                Independentsoft.Office.Word.Run part3Run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S84", " Items that have been fixed or remediated are crossed out."), false, false, false);

                Independentsoft.Office.Word.Paragraph parag = new Independentsoft.Office.Word.Paragraph();
                parag.Add(part1Run);
                parag.Add(part2Run);
                parag.Add(part3Run);
                doc.Body.Add(parag);
            }

            List<IssueDetail> tempHighList = new List<IssueDetail>();
            List<IssueDetail> tempMediumList = new List<IssueDetail>();
            List<IssueDetail> tempLowList = new List<IssueDetail>();
            // Same thresholds as ManagementPlan2Scan: above 70 High, above 50 Medium, otherwise
            // Low, and mitigated issues are skipped.
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempHighList.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempMediumList.Add(issue);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            tempLowList.Add(issue);
                        }
                    }
                }
            }

            if (tempHighList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S79", "High"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempHighList);
            }

            if (tempMediumList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S80", "Medium"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempMediumList);
            }

            if (tempLowList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table riskTableHeaders = OfficeWordAPIUtil.RiskTableHeaders(IL8NHelper._getstring(category, "S81", "Low"));
                doc.Body.Add(riskTableHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlan2Table(doc, tempLowList);
            }

            // If nothing is listed, the message sits between two blank paragraphs.
            if (tempHighList.Count + tempMediumList.Count + tempLowList.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".",Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }



        /// <summary>
        /// Builds one four-column table: risk score, recommendation text, severity icon and
        /// probability icon. The table is appended to the end of the document body. The list is
        /// sorted in place, so the caller's bucket list is reordered as well.
        /// </summary>
        public static void ManagementPlan2Table(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer()); //sort the issueList from lowest Score to highest Score
            issueList.Reverse(); //reverse the issueList so we now have highest Score to lowest Score.

            // One width per column, in header order, adding up to 100. The recommendation column
            // gets the most room.
            int[] CELL_WIDTHS = new int[] { 17, 50, 15, 18 };

            // The table style comes from the global report modernization table type, so it matches
            // the other tables in the report.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headerRow = new Paragraph[4];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S85", "Risk Score"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S86", "Recommendation"), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, true, false, false);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Severity"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            headerRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S88", "Probability"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, CELL_WIDTHS, "Center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Looked up once before the loop, because every issue's description is checked against
            // it.
            string unimplementedMicrosoftControlPleaseReferToDescription = Issue.GetMicrosoftCloudUnimplementedMicrosoftControlColonString();
            foreach (IssueDetail currIssue in issueList)
            {
                Paragraph[] rowData = new Paragraph[4];
                rowData[0] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                Independentsoft.Office.Word.Run riskRun = OfficeWordAPIUtil.CreateRun(currIssue.Score.ToString() ?? "", true, false, false);

                // A row is built only for an issue with no MitigationReason; any other issue adds
                // nothing to the table.
                if (string.IsNullOrEmpty(currIssue.MitigationReason))
                {
                    // The score is printed 8 points above the default font size, so it stands out
                    // in the first column.
                    riskRun = OfficeWordAPIUtil.ChangeRunFont(riskRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    rowData[0].Add(riskRun);
                    rowData[1] = OfficeWordAPIUtil.CreateParagraph("",Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false);
                    // When a Cfr value is present, it goes first in the recommendation cell,
                    // followed by a line break.
                    if (!string.IsNullOrEmpty(currIssue.Cfr))
                    {
                        Independentsoft.Office.Word.Run cfrRun = OfficeWordAPIUtil.CreateRun(currIssue.Cfr, true, false, false);
                        Independentsoft.Office.Word.Run cfrSpacerRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        cfrSpacerRun.Add(new Break());
                        rowData[1].Add(cfrRun);
                        rowData[1].Add(cfrSpacerRun);
                    }
                    string issueDescription = currIssue.Issue;
                    // A "see recommendations" phrase in the description is replaced with the
                    // localized S388 string, which defaults to ".".
                    if (issueDescription.Contains(Issue.GetMicrosoftCloudSeeRecommendationsString()))
                    {
                        issueDescription = issueDescription.Replace(Issue.GetMicrosoftCloudSeeRecommendationsString(), IL8NHelper._getstring(category, "S388", "."));
                    }
                    // Descriptions that refer to an unimplemented Microsoft control are replaced
                    // by the issue title. The title check below also forces the title whenever it
                    // contains the short form, even if the description did not match here.
                    if (issueDescription.Contains(unimplementedMicrosoftControlPleaseReferToDescription))
                    {
                        issueDescription = currIssue.Title;
                    }
                    if (currIssue.Title.Contains(Issue.GetMicrosoftCloudUnimplementedMicrosoftControlColonShortString()))
                    {
                        issueDescription = currIssue.Title;
                    }

                    Independentsoft.Office.Word.Run issueRun = new Independentsoft.Office.Word.Run(issueDescription);
                    issueRun.Bold = Independentsoft.Office.ExtendedBoolean.False;
                    rowData[1].Add(issueRun);

                    // A line break separates the description from the recommendation.
                    Independentsoft.Office.Word.Run recommendationSpacerRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    recommendationSpacerRun.Add(new Break());
                    rowData[1].Add(recommendationSpacerRun);
                    // Preformatted recommendation runs take priority over the plain Recommendation
                    // string. If neither exists, nothing follows the break.
                    if (currIssue.RecommendationRuns != null && currIssue.RecommendationRuns.Count > 0)
                    {
                        foreach (Independentsoft.Office.Word.Run run in currIssue.RecommendationRuns)
                        {
                            rowData[1].Add(run);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(currIssue.Recommendation))
                        {
                            rowData[1].Add(OfficeWordAPIUtil.CreateRun(currIssue.Recommendation));
                        }
                    }

                    // The double break opens the additional-information block. The single break
                    // ends each mitigation line, or closes the cell when there is no additional
                    // information.
                    Independentsoft.Office.Word.Run additionalInformationSpacerRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    additionalInformationSpacerRun.Add(new Break());
                    additionalInformationSpacerRun.Add(new Break());
                    Independentsoft.Office.Word.Run mitigationSpacerRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    mitigationSpacerRun.Add(new Break());

                    // The additional-information runs are read in groups of three, and only the
                    // middle run of each group is written. For example, with six runs, indices 1
                    // and 4 are written, and 0, 2, 3 and 5 are skipped. The counter goes 0, then 1
                    // (the written run), then 2 (reset to 0).
                    int count = 0;
                    if (currIssue.AdditionalInformationRuns != null && currIssue.AdditionalInformationRuns.Count > 0)
                    {
                        rowData[1].Add(additionalInformationSpacerRun);
                        foreach (Independentsoft.Office.Word.Run run in currIssue.AdditionalInformationRuns)
                        {
                            Independentsoft.Office.Word.Run runChangedFont = OfficeWordAPIUtil.ChangeRunFont(run);
                            Independentsoft.Office.Word.Run tabSpacerRun = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                            Independentsoft.Office.Word.Run spaceSpacerRun = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                            if (count == 1)
                            {
                                // A run marked not struck through gets a checked box. Any other
                                // strikethrough value, including struck through, gets an empty
                                // box. In both cases the line is indented, followed by a spacer,
                                // the run in the changed font, and a line break.
                                if (run.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.False)
                                {
                                    Independentsoft.Office.Word.Run boxWithCheckParagraph = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    rowData[1].Add(tabSpacerRun);
                                    rowData[1].Add(boxWithCheckParagraph);
                                    rowData[1].Add(spaceSpacerRun);
                                    rowData[1].Add(runChangedFont);
                                    rowData[1].Add(mitigationSpacerRun);
                                    // Moves the counter to 2 before continue, just as the
                                    // unchecked branch does through the increment at the end of
                                    // the loop.
                                    count++;
                                    continue;
                                }
                                else
                                {
                                    Independentsoft.Office.Word.Run boxParagraph = OfficeWordAPIUtil.BoxParagraph();
                                    rowData[1].Add(tabSpacerRun);
                                    rowData[1].Add(boxParagraph);
                                    rowData[1].Add(spaceSpacerRun);
                                    rowData[1].Add(runChangedFont);
                                    rowData[1].Add(mitigationSpacerRun);
                                }
                            }
                            else if (count == 2)
                            {
                                // Ends the group of three, so the next run starts a new group at 0
                                // and is skipped.
                                count = 0;
                                continue;
                            }
                            count++;
                        }
                    }
                    else
                    {
                        // Without runs, plain AdditionalInformation text follows the double break.
                        // Without either, only a single break ends the cell.
                        if (!String.IsNullOrEmpty(currIssue.AdditionalInformation))
                        {
                            rowData[1].Add(additionalInformationSpacerRun);
                            rowData[1].Add(OfficeWordAPIUtil.CreateRun(currIssue.AdditionalInformation));
                        }
                        else
                        {
                            rowData[1].Add(mitigationSpacerRun);
                        }
                    }

                    // Severity and Probability are turned into icons with the same thresholds used
                    // for the score buckets.
                    rowData[2] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    rowData[2].Add(GetDescription(currIssue.Severity));
                    rowData[3] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    rowData[3].Add(GetDescription(currIssue.Probability));

                    // Adds the finished row, using the same column widths as the header row.
                    ReportModernUtil.CreateRowReportModernization(rowData, CELL_WIDTHS, table, "", 1);
                }
            } // foreach

            // The table is added after every row is built, so it lands just below the risk-level
            // header that the caller added.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps a severity or probability value to a risk level icon run. For example, 71 gives the
        /// high icon, 70 and 51 give the medium icon, and 50 gives the low icon. The empty run
        /// created first is replaced in every branch, so the returned run is always one of the
        /// three icons.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetDescription(int num)
        { //This simplifies the createTable code and makes things easier to expand
            Independentsoft.Office.Word.Run img = new Independentsoft.Office.Word.Run();
            if (num > 70)
            { //Risk level over 70 is a high rating (red)
                img = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (num > 50)
            { //Risk level over 50 is a medium rating (yellow)
                img = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            { //Risk level of 50 or under is a low rating (green)
                img = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return img;
        }
    }
}
