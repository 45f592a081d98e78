/*
 * Builds a GDPR Risk Treatment Plan as a Word document, either into a caller's stream or as a byte
 * array. GenerateAssessmentDocumentBytes wraps GenerateAssessmentDocument, which switches the
 * thread culture, sets up a portrait page with headers, footers and a cover, then gets the issue
 * list from DataProtectionImpactAssessment and passes it to ManagementPlanSetup.
 * ManagementPlanSetup drops issues that carry a mitigation reason and splits the rest into High,
 * Medium and Low bands by score. ManagementPlanTable then renders one table for each band that has
 * issues. A RiskTreatmentVariables instance carries the report style and the snapshot flag through
 * every step; the flag changes titles, checklist markers and a footnote.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Break = Independentsoft.Office.Word.Break;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Per-call state shared by GenerateAssessmentDocument, ManagementPlanSetup and
    /// ManagementPlanTable, so the static methods need no static fields.
    /// </summary>
    public class RiskTreatmentVariables
    {
        /// <summary>
        /// Style used for the page size, headers, footers, report name and cover.
        /// GenerateAssessmentDocument sets its IsLandscape and HeaderPadding, so those changes are
        /// visible to the caller who supplied the style.
        /// </summary>
        public IReportStyle _reportStyle;
        /// <summary>
        /// When true, titles read "Risk Treatment Plan Update", struck checklist items get an
        /// asterisk, and a compensating-controls footnote may be added below the recommendation.
        /// </summary>
        public bool isForSnapshotBrivolorReport = false;
    }
    public class RiskTreatment
    {
        /// <summary>
        /// Category under which every localized string in this class is looked up, together with a
        /// key such as "S5" and English text.
        /// </summary>
        private const string category = "RiskTreatment";
        /// <summary>
        /// Returns whatever GenerateAssessmentDocument wrote to an in-memory stream. Errors are
        /// logged and swallowed further down, so if one happens before doc.Save the result is an
        /// empty array instead of an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,AssessmentData data, SecurityAssessment securityData,List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            var riskTreatmentVariables = new RiskTreatmentVariables();
            riskTreatmentVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            // The same reportStyle object goes into both the variables holder and the reportStyle
            // argument, so the two references cannot diverge on this path.
            MemoryStream stream = new MemoryStream();
            riskTreatmentVariables._reportStyle = reportStyle;
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList,survey, stream, savedServices, riskTreatmentVariables);
            return stream.ToArray();
        }
        /// <summary>
        /// Writes the whole report to outStream. The thread culture is replaced while the document
        /// is built and put back afterwards. Any exception is logged and not rethrown, so callers
        /// must not treat a normal return as proof that outStream received a document.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, Stream outStream, string[] savedServices, RiskTreatmentVariables riskTreatmentVariables)
        {
            // The run date is set on both the passed style and the style held by data, because
            // later steps read either one.
            reportStyle.SetRunDateAd(data);
            data.reportStyle.SetRunDateAd(data);
            // Captured before the switch so it can be restored at the end; the catch swallows
            // every Exception, so the restore still runs after a failure.
            CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // An empty or null culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which the catch logs, and nothing is saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // The report is forced to portrait with a header padding of 80 whatever the
                // incoming style held, to match the portrait page size set just below.
                riskTreatmentVariables._reportStyle.IsLandscape = false;
                riskTreatmentVariables._reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil ou = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartGen = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;
                sec.PageSize = riskTreatmentVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // The snapshot variant uses key S113 for both the header title and the second
                // ReportName entry. The full report uses S3, so the header and the cover stay
                // consistent with each other.
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S113", "Risk Treatment Plan Update"), IL8NHelper._getstring(category, "S2", "GDPR ASSESSMENT"));
                    riskTreatmentVariables._reportStyle.ReportName = new List<String>() {
                    IL8NHelper._getstring(category, "S1", "GDPR Assessment"),
                    IL8NHelper._getstring(category, "S113", "Risk Treatment Plan Update")
                };
                }
                else
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S3", "Risk Treatment Plan"), IL8NHelper._getstring(category, "S2", "GDPR ASSESSMENT"));
                    riskTreatmentVariables._reportStyle.ReportName = new List<String>() {
                    IL8NHelper._getstring(category, "S1", "GDPR Assessment"),
                    IL8NHelper._getstring(category, "S3", "Risk Treatment Plan")
                };


                }

                // Cover first, then a page break, so the plan itself starts on a new page.
                riskTreatmentVariables._reportStyle.AddCoverTable(doc);
                AddPageBreak(doc);
                // The issue list is built with the reportStyle parameter rather than
                // riskTreatmentVariables._reportStyle; the snapshot flag is passed on as well.
                List<IssueDetail> issueList = DataProtectionImpactAssessment.GetGDPRIssueDetails(surveys, securityData, data, internalScanList, externalScansList,reportStyle, savedServices, riskTreatmentVariables.isForSnapshotBrivolorReport);
                ManagementPlanSetup(doc, issueList, riskTreatmentVariables);

                // Saving is the last step inside the try, so a failure anywhere above leaves
                // outStream untouched.
                doc.Save(outStream);


            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }

            Thread.CurrentThread.CurrentCulture = origCulture;

        }

        /// <summary>
        /// Maps a 0–100 style value to a risk icon with the same thresholds used for banding: above
        /// 70 gives High, above 50 gives Medium, anything else gives Low. For example 71 is High,
        /// 70 is Medium and 50 is Low.
        /// </summary>
        private static Run GetDescription(int number)
        {

            // This placeholder is always replaced by one of the three branches.
            Run logo = new Run();
            if (number > 70)
            {
                logo = RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                logo = RiskLevelLogo_Medium();
            }
            else
            {
                logo = RiskLevelLogo_Low();
            }
            return logo;

        }
        /// <summary>
        /// Writes the heading and intro, then the banded tables in the fixed order High, Medium,
        /// Low. A band with no issues produces no header and no table.
        /// </summary>
        private static void ManagementPlanSetup(WordDocument doc, List<IssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {
            if (riskTreatmentVariables.isForSnapshotBrivolorReport)
            {
                AddParagraphStyle(doc, IL8NHelper._getstring(category, "S113", "Risk Treatment Plan Update"), "Heading 1");
            }
            else
            {
                AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Risk Treatment Plan"), "Heading 1");
            }
            AddEmptyParagraph(doc);
            // The intro paragraph is justified and followed by two empty paragraphs before the
            // first band.
            AddParagraph(doc, IL8NHelper._getstring(category, "S5", "The Risk Treatment Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justified);

            AddEmptyParagraph(doc);
            AddEmptyParagraph(doc);


            List<GDPRIssueDetail> riskHighs = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> riskMediums = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> riskLows = new List<GDPRIssueDetail>();
            // Each element is cast to GDPRIssueDetail by the foreach. An element of another
            // IssueDetail type throws InvalidCastException, which GenerateAssessmentDocument's
            // catch logs.
            foreach (GDPRIssueDetail issue in issueList)
            {
                // Score above 70 goes to High, above 50 to Medium, and everything else, including
                // zero or negative scores, to Low. In every band an issue is kept only when
                // MitigationReason is null or empty.
                if (issue.Score > 70)
                {
                   
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        riskHighs.Add(issue);
                    }
                    
                }
                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        riskMediums.Add(issue);
                    }
                   
                }
                else
                {
                 
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        riskLows.Add(issue);
                    }
                }
            }
     
            if (riskHighs.Count > 0)
            {
                // The band title is rendered as its own header table, padded by single empty
                // paragraphs on both sides, with the issue table after it.
                Table dynamicSubject = RiskTableHeaders(IL8NHelper._getstring(category, "S6", "High"));

                AddEmptyParagraph(doc, 1);
                doc.Body.Add(dynamicSubject);
                AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, riskHighs, riskTreatmentVariables);
                AddEmptyParagraph(doc, 1);
            }

            if (riskMediums.Count > 0)
            {
                Table dynamicSubject = RiskTableHeaders(IL8NHelper._getstring(category, "S7", "Medium"));
                AddEmptyParagraph(doc, 1);
                doc.Body.Add(dynamicSubject);
                AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, riskMediums, riskTreatmentVariables);
                AddEmptyParagraph(doc, 1);
            }
            if (riskLows.Count > 0)
            {
                Table dynamicSubject = RiskTableHeaders(IL8NHelper._getstring(category, "S8", "Low"));
                AddEmptyParagraph(doc, 1);
                doc.Body.Add(dynamicSubject);
                AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, riskLows, riskTreatmentVariables);
                AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one band as a four-column table with Risk Score, Recommendation, Severity and
        /// Probability. The caller's list is sorted in place and then reversed, so rows appear in
        /// the opposite order to GDPRIssueDetailComparer.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<GDPRIssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {


            issueList.Sort(new GDPRIssueDetailComparer());
            issueList.Reverse();
            // Relative column widths, used by both the header row and every data row; the 60 gives
            // most of the room to the Recommendation text.
            int[] widths = new[] { 10, 60, 12, 20 };
            Table t = BasicTable();
            Paragraph[] headerRow = new Paragraph[4];
            headerRow[0] = CreateParagraph(IL8NHelper._getstring(category, "S9", "Risk Score"), HorizontalAlignmentType.Center, true);
            headerRow[1] = CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Justified, true);
            headerRow[2] = CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true);
            headerRow[3] = CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true);


            CreateHeaderRow(headerRow, widths, IL8NHelper._getstring(category, "S13", "Bottom"), t);

            // Issues with a mitigation reason are separated out, and only filteredList is
            // rendered.
            List<GDPRIssueDetail> filteredList = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> ignoredList = new List<GDPRIssueDetail>();
            foreach (GDPRIssueDetail issue in issueList)
            {
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    ignoredList.Add(issue);
                }
                else
                {
                    filteredList.Add(issue);
                }
            }

            foreach (var issue in filteredList)
            {
                // Set when a struck checklist item is drawn in snapshot mode, so the footnote is
                // added once for the row.
                bool first = false;
                Paragraph[] rowCells = new Paragraph[4];
                // counter counts struck checklist items and count is the number of complete groups
                // of three additional-information runs. counter starts at -1 when there is no
                // complete group, so an issue with fewer than three runs can never get its score
                // struck. For example, 7 runs give a count of 2 and a counter that starts at 0.
                int counter = -1;
                var count = issue.AdditionalInformationRuns.Count / 3;
                if (count > 0)
                {
                    counter = 0;
                }
                rowCells[0] = CreateParagraph("", HorizontalAlignmentType.Center, true);
                var scoreRun = CreateRun(issue.Score.ToString() ?? "", true);
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    scoreRun.SingleStrikethrough = ExtendedBoolean.True;
                }
                // The score is bold and eight points larger than the default size, so it stands
                // out in its cell.
                scoreRun = ChangeRunFont(scoreRun, DefaultFontSize + 8, true);
                rowCells[0].Add(scoreRun);

                rowCells[1] = CreateParagraph("", HorizontalAlignmentType.Justified);
                // Cfr holds ';'-separated entries. Each entry goes on its own line, with a break
                // between entries and one more break after the last. For "A;B", counter2 goes 2
                // then 1, giving "A", a break, "B", and a final break.
                if (!string.IsNullOrEmpty(issue.Cfr))
                {
                    Run CFR = CreateRun("", true);
                    int counter2 = issue.Cfr.Split(';').Length;
                    foreach (var value in issue.Cfr.Split(';'))
                    {
                        if (counter2 > 1)
                        {
                            CFR.AddText(value);
                            CFR.AddBreak();

                        }
                        else
                        {
                            CFR.AddText(value);

                        }
                        counter2--;

                    }
                    CFR.Add(new Break());
                    rowCells[1].Add(CFR);

                }
                // Formatted recommendation runs take precedence; the plain Recommendation text is
                // used only when there are none.
                if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                {
                    foreach (var run in issue.RecommendationRuns)
                    {
                        var hyperLink = ChangeRunFont(run);
                        rowCells[1].Add(run);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(issue.Recommendation))
                    {
                        rowCells[1].Add(CreateRun(issue.Recommendation));
                    }
                }
                // blank1 puts two line breaks between the recommendation and the checklist.
                // breakRun ends each checklist line.
                Run blank1 = new Run();
                blank1.Add(new Break());
                blank1.Add(new Break());
                Run breakRun = new Run();
                breakRun.Add(new Break());
                int counter1 = 0;
                // Additional-information runs come in groups of three. counter1 cycles through 0,
                // 1 and 2, and only the middle run of each group, where counter1 is 1, is drawn as
                // a checkbox line. The first and third runs of each group are skipped.
                if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                {
                    rowCells[1].Add(blank1);
                    foreach (var run in issue.AdditionalInformationRuns)
                    {

                        var hyperLink = ChangeRunFont(run);
                        var newRun = "";
                        // The value of the last non-null Text element in the run is passed through
                        // Translations. If it matches one of the worksheets, the run is rebuilt
                        // from the translated text and keeps the original strikethrough. Otherwise
                        // the original run is used as it is.
                        foreach (var content in hyperLink.GetContentElements())
                        {
                            var test = content.GetType().ToString();
                            if (content is Text)
                            {
                                Text p = (Text)content;
                                if (p.Value == null)
                                {
                                    continue;
                                }
                                newRun = Translations(p.Value);
                            }
                        }
                        if (newRun != "")
                        {
                            var hyperLinkNew = CreateRun(newRun);
                            hyperLink = ChangeRunFont(hyperLinkNew);
                            hyperLink.SingleStrikethrough = run.SingleStrikethrough;
                        }
                        Run space = CreateRun("     ");
                        Run space1 = CreateRun("  ");
                        Run space2 = CreateRun(" *");
                        if (counter1 == 1)
                        {


                            // A struck item is drawn greyed with a checked box and adds one to
                            // counter. In snapshot mode it also gets an asterisk pointing to the
                            // footnote. The continue skips the shared counter1++ because counter1
                            // is incremented here already.
                            if (run.SingleStrikethrough == ExtendedBoolean.True)
                            {

                                hyperLink = CreateRunColor(hyperLink,"disabled");
                                Run box = BoxWithCheckParagraph();
                                rowCells[1].Add(space);
                                rowCells[1].Add(box);
                                rowCells[1].Add(space1);
                                rowCells[1].Add(hyperLink);
                                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                                {
                                    rowCells[1].Add(space2);
                                    first = true;
                                }
                                rowCells[1].Add(breakRun);
                                rowCells[1].WordWrap = ExtendedBoolean.True;
                                counter1++;
                                counter++;
                                continue;
                            }
                            else
                            {

                                // An item that is not struck gets an empty box and keeps its
                                // formatting.
                                Run box = BoxParagraph();
                                rowCells[1].Add(space);
                                rowCells[1].Add(box);
                                rowCells[1].Add(space1);
                                rowCells[1].Add(hyperLink);

                                rowCells[1].Add(breakRun);
                            }
                        }
                        else if (counter1 == 2)
                        {
                            // Third run of a group: counter1 is reset to 0 so the next run starts
                            // a new group.
                            counter1 = 0;
                            continue;
                        }
                        counter1++;

                    }
                }
                else
                {
                    // Without formatted runs, the plain AdditionalInformation text follows two
                    // breaks. If there is none either, a single break closes the cell.
                    if (!string.IsNullOrEmpty(issue.AdditionalInformation))
                    {
                        rowCells[1].Add(blank1);
                        rowCells[1].Add(CreateRun(issue.AdditionalInformation));
                    }
                    else
                    {
                        rowCells[1].Add(breakRun);
                    }
                }

                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    // The footnote explains the asterisks and is added only when at least one
                    // struck item was drawn for this issue.
                    if(first)
                    {
                        Run breakRun1 = new Run();
                        breakRun1.Add(new Break());
                        rowCells[1].Add(breakRun1);
                        rowCells[1].Add(new Run("* See Compensating Controls Worksheet from the last full assessment performed"));
                    }
                }
                rowCells[2] = CreateParagraph("", HorizontalAlignmentType.Center, true);
                // Severity and Probability are shown as icons using the same 70 and 50 thresholds
                // as the score bands.
                rowCells[2].Add(GetDescription(issue.Severity));
                rowCells[3] = CreateParagraph("", HorizontalAlignmentType.Center, true);
                rowCells[3].Add(GetDescription(issue.Probability));
                // The score is struck through only when every complete group has a struck middle
                // item. For example, with 6 runs whose runs 1 and 4 are struck, counter and count
                // both reach 2.
                if (counter == count)
                {
                    foreach (Run hyperLinkDescription in rowCells[0].Content)
                    {
                        hyperLinkDescription.SingleStrikethrough = ExtendedBoolean.True;
                    }
                }
                CreateRow(rowCells, widths, t);

            }

            // The table is added to the body only after all of its rows are built, so it follows
            // the band header added by the caller.
            doc.Body.Add(t);

        }
        /// <summary>
        /// Tries the worksheet and questionnaire names in a fixed order and returns the first
        /// non-empty translation of reportText. If none matches, it returns the empty string, which
        /// ManagementPlanTable reads as "keep the original run". A text that matches several names
        /// gets the translation of the earliest one in the list.
        /// </summary>
        public static string Translations(string reportText)
        {
            var result = "";
            // Each matching lookup is done twice, once for the test and once for the result, so
            // SurveyResults.Translations must return the same value for the same arguments.
            if (SurveyResults.Translations("External Port Use Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("External Port Use Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("User Access Review Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("User Access Review Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Asset Inventory Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("Asset Inventory Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Site Walkthrough Checklist", reportText, false) != "")
            {
                result = SurveyResults.Translations("Site Walkthrough Checklist", reportText, false);
            }
            else if (SurveyResults.Translations("Personal Data Scan System Selection Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("Personal Data Scan System Selection Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Personal Data Validation Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("Personal Data Validation Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("ISO 27001 Compliance Questionnaire", reportText, false) != "")
            {
                result = SurveyResults.Translations("ISO 27001 Compliance Questionnaire", reportText, false);
            }
            else if (SurveyResults.Translations("GDPR Compliance Questionnaire", reportText, false) != "")
            {
                result = SurveyResults.Translations("GDPR Compliance Questionnaire", reportText, false);
            }
            else if (SurveyResults.Translations("Compensating Control Worksheet", reportText, false) != "")
            {
                result = SurveyResults.Translations("Compensating Control Worksheet", reportText, false);

            }
            return result;
        }
    }
}
