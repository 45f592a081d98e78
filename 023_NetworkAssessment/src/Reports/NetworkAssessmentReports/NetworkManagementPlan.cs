/*
 * Builds the Network Management Plan Word report and either returns it as bytes or writes it to a
 * stream. The byte entry point produces a one-sentence notice document when no assessment data is
 * given. Otherwise it builds the full report: it sets the thread culture, page layout, headers and
 * cover, gathers the current issues and any previous ones, and passes them to ManagementPlan.
 * ManagementPlan sorts the unmitigated issues into High, Medium and Low bands by score and calls
 * ManagementPlanTable once for each non-empty band. The static _reportStyle field is assigned at
 * the start of each generator call and read by the later steps of that same call.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.style;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NLog;
using Table = Independentsoft.Office.Word.Tables.Table;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using RowAlignment = Independentsoft.Office.Word.RowAlignment;
using Section = Independentsoft.Office.Word.Sections.Section;
using NetworkAssessment.IL8N;






namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class NetworkManagementPlan
    {
        /// <summary>
        /// Static, so every call of this class shares it. Each generator assigns it from its
        /// reportStyle argument, then sets portrait orientation and a header padding of 80 on it
        /// before building the document.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Localization category passed to IL8NHelper._getstring together with keys such as "S1" or
        /// "S13". The third argument of each of those calls is the English fallback text.
        /// </summary>
        static string category = "Network Management Plan";
        /// <summary>
        /// Returns the finished document as bytes. A null data selects the notice document;
        /// otherwise every argument is forwarded to GenerateAssessmentDocument. Both generators
        /// catch and print their own exceptions, so a failure while building still returns whatever
        /// the stream holds, which may be nothing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data,
            List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionSurvey, AssessmentData oldData, List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
            string reportName = "Network Management Plan", bool isBaseline = false)
        {
            var outputStream = new MemoryStream();

            if (data == null) //no survey.db file. So generate alternate report
                                GenerateApologyDocument(theme, reportStyle, outputStream);
                else
                                GenerateAssessmentDocument(theme, reportStyle, outputStream, data, surveyIssues,
                                    issueExceptionSurvey, oldData, oldSurveyIssues, oldIssueExceptionSurvey, savedServices, reportParameterCollection, reportName, isBaseline);
            

            // MemoryStream.ToArray copies the whole buffer whatever the current position is, so
            // the stream does not need rewinding after Save.
            return outputStream.ToArray();
        }

        /// <summary>
        /// Builds a portrait document with the shared margins and styles and a single localized
        /// sentence saying the report needs newer scan files. The theme parameter is not read here.
        /// </summary>
        public static void GenerateApologyDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream)
        {
            // The culture is restored after the catch block, so it is put back whether Save
            // succeeds or throws inside the try.
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // This method has no assessment data and so no data.culture, so formatting is
                // fixed to en-US.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "This report is only available with newer scan files."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        public static void GenerateAssessmentDocument(
            ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            AssessmentData data,
            List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionSurvey,
            AssessmentData oldData,
            List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionSurvey,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            string reportName = "Network Management Plan",
            bool isBaseline = false
         )
        {
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // These calls and BuildDetectByServiceList run before the try. An exception from them
            // reaches the caller uncaught, and at that point the thread culture has not yet been
            // changed. Both the passed style and the style held by data receive the run date.
            reportStyle.SetRunDateAd(data,false);
            data.reportStyle.SetRunDateAd(data,false);
            _reportStyle = reportStyle;

            data.BuildDetectByServiceList(savedServices);

            try
            {
                // The culture affects all later number and date formatting, including
                // ToShortDateString on the previous run date in ManagementPlan. If data.culture is
                // not a known culture name, CultureInfo throws. The catch below then takes it, and
                // nothing is saved to outStream.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                var officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);




                var doc = new WordDocument();


                var margins = OfficeWordAPIUtil.Margins;

                // Same page setup as the notice document: shared margins and a portrait page size
                // taken from the style.
                var section = new Independentsoft.Office.Word.Sections.Section();

                section.PageMargins = margins;

                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;

                
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();



                // Only the default English name is swapped for the localized S2 string. Any other
                // reportName is used exactly as passed in the headers and on the cover.
                if (reportName == "Network Management Plan")
                {
                    reportName = IL8NHelper._getstring(category, "S2", "Network Management Plan");
                }



                _reportStyle.SetHeadersAndFooters(doc, reportName, "");

                // Two entries: the localized "Network Assessment" title and the report name. They
                // are assigned before the cover table is added on the next line.
                _reportStyle.ReportName = new List<string>
                { IL8NHelper._getstring(category, "S4",
                    "Network Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);
                // The page break keeps the cover on its own page, ahead of the Management Plan
                // heading.
                OfficeWordAPIUtil.AddPageBreak(doc);






                // Stays null when there is no previous data. The null skips the baseline
                // adjustment, and the later branch on oldData then picks the single-list
                // ManagementPlan overload.
                List<IssueDetail> TheOldIssues = null;
                if (oldData != null)
                {
                    // Previous issues are built with null as the prior-issue argument. The current
                    // issues at 173 instead receive TheOldIssues, so the current list is built
                    // with the earlier results in hand. Previous survey issues are then appended
                    // to the previous list.
                    TheOldIssues = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData,
                        oldIssueExceptionSurvey, null, savedServices, reportParameterCollection);

                    if (oldSurveyIssues != null)
                    {
                        TheOldIssues.AddRange(oldSurveyIssues); // add survey issues to list of ad issues
                    }

                }


                // The current survey issues are appended after the generated issues, so everything
                // in the list goes through the same banding and table code.
                List<IssueDetail> issues =
                    NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data,
                        issueExceptionSurvey, TheOldIssues, savedServices, reportParameterCollection);
                if (surveyIssues != null)
                {
                    issues.AddRange(surveyIssues); // add survey issues to list of ad issues
                }

                //---------if it's baseline report--------------
                //set current scan mitigatereason to last time, if last time mitigatereason exist
                if (isBaseline && TheOldIssues != null)
                {
                    // Runs only for a baseline report that also has previous issues. It adjusts
                    // the current list in place before it is banded.
                    IssueUtil.AdjustNewIssuesToBaseline(issues, TheOldIssues);
                }
                //-----------


                if (oldData != null)
                    ManagementPlan(doc, issues, TheOldIssues, oldData.runDate);
                else
                    ManagementPlan(doc, issues);
                    

                // Reached only if every step above succeeded. Otherwise the catch prints the
                // message and outStream may be left empty.
                doc.Save(outStream);

            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
        }






        /// <summary>
        /// Maps a 0–100 style value to a risk logo run, using the same thresholds ManagementPlan
        /// uses for its bands. For example, 71 gives High, 70 and 51 give Medium, and 50 or any
        /// lower value gives Low. The Run created first is always replaced by one of the three
        /// branches.
        /// </summary>
        private static Run GetDescription(int num)
        { 
            var run = new Run();
            if (num > 70) { run = OfficeWordAPIUtil.RiskLevelLogo_High();  }
            else if (num > 50) { run = OfficeWordAPIUtil.RiskLevelLogo_Medium(); }
            else { run = OfficeWordAPIUtil.RiskLevelLogo_Low();  }

            return run;
        }






        /// <summary>
        /// Appends one four-column table: score, recommendation text, severity logo and probability
        /// logo. The list it receives is sorted in place, so the caller's band list is reordered. A
        /// header row is always written, even for an empty list, but the ManagementPlan overloads
        /// only call this with non-empty bands.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {

            // Reverse after Sort yields the opposite of IssueDetailComparer's order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            // Relative column widths, in header order: score, recommendation, severity,
            // probability.
            var widths = new[] { 10, 60, 12, 20 };

            var table = OfficeWordAPIUtil.BasicTable();

            var headerTitles = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9","Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10","Recommendation"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11","Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12","Probability"), HorizontalAlignmentType.Center, true, false, false)
            };

            OfficeWordAPIUtil.CreateHeaderRow(headerTitles, widths, "Center", table);



            foreach (var issue in issueList)
            {
                var values = new Paragraph[4];
                // The first cell starts empty; the enlarged score run is added to it only inside
                // the branch below.
                values[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);


                var run = OfficeWordAPIUtil.CreateRun(issue.Score.ToString() ?? "", true, false, false);
                // A row is produced only for an issue without a MitigationReason; any other issue
                // adds nothing to the table. Both ManagementPlan overloads already filter such
                // issues out before calling here.
                if (string.IsNullOrEmpty(issue.MitigationReason))
                {
                    // The score is bold and printed 8 points above the default font size, so it
                    // stands out from the recommendation text.
                    run = OfficeWordAPIUtil.ChangeRunFont(run,
                        OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    values[0].Add(run);

                    values[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                    // When present, the bold Cfr text is followed by a run holding one Break, so
                    // the recommendation starts on the next line.
                    if (!string.IsNullOrEmpty(issue.Cfr))
                    {
                        var cfr = OfficeWordAPIUtil.CreateRun(issue.Cfr, true, false, false);
                        var enter = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        enter.Add(new Break());
                        values[1].Add(cfr);
                        values[1].Add(enter);
                    }




                    // Pre-formatted RecommendationRuns take precedence. The plain Recommendation
                    // string is used only when those runs are null or empty, and when both are
                    // missing the cell gets no recommendation text.
                    if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                    {
                        foreach (var recommendationRun in issue.RecommendationRuns)
                        {
                            values[1].Add(recommendationRun);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(issue.Recommendation))
                        {
                            values[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                        }
                    }

                    // Two breaks leave a blank line between the recommendation and the additional
                    // information. The single-break run below ends each rendered checklist line,
                    // or ends the cell when there is no additional information.
                    var enterRecommendation = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    enterRecommendation.Add(new Break());
                    enterRecommendation.Add(new Break());

                    var enterAdditionalInformation = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    enterAdditionalInformation.Add(new Break());


                    // Position within each group of three AdditionalInformationRuns. Tracing six
                    // runs: index 0 (count 0) is skipped and count becomes 1, index 1 is rendered
                    // and count becomes 2, index 2 resets count to 0, and indexes 3–5 repeat the
                    // same pattern. Only the middle run of each group of three reaches the cell.
                    var count = 0;




                    if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                    {
                        values[1].Add(enterRecommendation);
                        foreach (var run2 in issue.AdditionalInformationRuns)
                        {
                            //if we have a checkbox, add the checkbox here. There should be 3 items, first one with checkbox,2nd is tab,3rd is actual text
                            var run2test = OfficeWordAPIUtil.ChangeRunFont(run2);
                            var tabs = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                            var space = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                            // A rendered line is five spaces, a box image, two spaces, the
                            // font-adjusted run and a line break. The box is checked when the run
                            // has no single strikethrough; otherwise it is drawn empty. The
                            // checked path increments count itself and continues, and the
                            // empty-box path reaches the shared count++ below. Either way count
                            // leaves this step as 2.
                            if (count == 1)
                            {
                                if (run2.SingleStrikethrough == 0)
                                {
                                    var imageRun = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    values[1].Add(tabs);
                                    values[1].Add(imageRun);
                                    values[1].Add(space);
                                    values[1].Add(run2test);
                                    values[1].Add(enterAdditionalInformation);
                                    count++;
                                    continue;
                                }




                                var imageRun2 = OfficeWordAPIUtil.BoxParagraph();
                                values[1].Add(tabs);
                                values[1].Add(imageRun2);
                                values[1].Add(space);
                                values[1].Add(run2test);
                                values[1].Add(enterAdditionalInformation);
                            }
                            else if (count == 2)
                            {
                                count = 0; //we skip count 0, since its just the ssid logo. the next one here, is our text.
                                continue;
                            }

                            count++;
                        }
                    }
                    else
                    {
                        // Without AdditionalInformationRuns, the plain AdditionalInformation
                        // string follows a blank line. If that string is also empty, a single
                        // break closes the cell.
                        if (!string.IsNullOrEmpty(issue.AdditionalInformation))
                        {
                            values[1].Add(enterRecommendation);
                            values[1].Add(OfficeWordAPIUtil.CreateRun(issue.AdditionalInformation, false, false, false));
                        }
                        else
                        {
                            values[1].Add(enterAdditionalInformation);
                        }
                    }



                    if (!string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        var enter = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        enter.Add(new Break());
                        var txt = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S23","Exception Explanation")+": ", true, false, false);
                        var txt2 = OfficeWordAPIUtil.CreateRun(issue.MitigationReason, false, false, false);
                        
                        values[1].Add(enter);
                        values[1].Add(txt);
                        values[1].Add(txt2);
                    }




                    // Severity and Probability are shown as High, Medium or Low logos through
                    // GetDescription's thresholds.
                    values[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    values[2].Add(GetDescription(issue.Severity));

                    values[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    values[3].Add(GetDescription(issue.Probability));

                    OfficeWordAPIUtil.CreateRow(values, widths, table);
                }
            }

            doc.Body.Add(table);
        } 




        /// <summary>
        /// Writes the Management Plan section when previous results exist. The heading and intro
        /// paragraph are followed by a sentence carrying the earlier run date, and then by one
        /// table for each non-empty band.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList,
           List<IssueDetail> oldIssueList, DateTime oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13","Management Plan"),
                "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, @IL8NHelper._getstring(category, "S14",
                "The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. " +
                "Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the " +
                "health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Left,
                false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The date is formatted with ToShortDateString under the thread culture that
            // GenerateAssessmentDocument set from data.culture. The three runs are placed in a
            // single paragraph.
            if (oldIssueList != null)
            {
                var txt1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21","This Management Plan report reflects changes to the " +
                                                                "assessment done on"), false, false, false);
                var date = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString() + ".", false, false, true);
                var txt2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22","Items that have been fixed or remediated are crossed out."), false, false, false);

                var par = new Paragraph();

                par.Add(txt1);
                par.Add(date); 
                par.Add(txt2); 



                doc.Body.Add(par);
            }

            // Banding uses Score only. Issues with a MitigationReason are dropped from every band,
            // so they never appear in this section.
            var high = new List<IssueDetail>();
            var medium = new List<IssueDetail>();
            var low = new List<IssueDetail>();
            
            foreach (var issue in issueList)
            {
                // Worked thresholds: a score of 71 goes to high; 70 and 51 go to medium; 50, 0 and
                // any negative score go to low.
                if (issue.Score > 70)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high.Add(issue);
                    }
                }
                    
                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium.Add(issue);
                    }
                }
                    
                else
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low.Add(issue);
                    }
                        
                }      
            }
            



            // Bands are written in fixed order, High then Medium then Low. Each non-empty band
            // gets a spacer, its risk header, a small spacer, the table and another small spacer.
            // Empty bands add nothing.
            if (high.Count > 0)
            {
                var tableheaderhigh = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheaderhigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, high);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            
            if (medium.Count > 0)
            {
                var tableheadermed = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheadermed);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, medium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (low.Count > 0)
            {
                var tableheaderlow = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheaderlow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, low);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // Shown when every band is empty. That includes an empty issue list and a list in
            // which every issue has a MitigationReason. The text comes from the "Asset Detail"
            // category, key S165, with a period appended.
            if (high.Count + medium.Count + low.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165","No issues detected") + ".", HorizontalAlignmentType.Left,
                    false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            }

        }

        /// <summary>
        /// Same banding and tables as the overload above, for a report without previous data. It
        /// writes no run-date sentence and no empty paragraph after the intro, so the first band
        /// spacer follows the intro directly.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13","Management Plan"),
                "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14","The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. " +
                "Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the " +
                "health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Left,
                false, false, false);

            var high = new List<IssueDetail>();
            var medium = new List<IssueDetail>();
            var low = new List<IssueDetail>();

            foreach (var issue in issueList)
            {
                // Same thresholds as the other overload: above 70 is high, 51–70 is medium, and
                // everything else is low, with mitigated issues skipped.
                if (issue.Score > 70)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high.Add(issue);
                    }
                        
                }

                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium.Add(issue);
                    }
                        
                }

                else
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low.Add(issue);
                    }
                        
                }
            }




            // Same fixed High, Medium, Low order and spacing as the other overload, with empty
            // bands omitted.
            if (high.Count > 0)
            {
                var tableheaderhigh = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheaderhigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, high);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (medium.Count > 0)
            {
                var tableheadermed = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheadermed);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, medium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (low.Count > 0)
            {
                var tableheaderlow = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(tableheaderlow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, low);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // Same "No issues detected." fallback, shown when no unmitigated issue remains in any
            // band.
            if (high.Count + medium.Count + low.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165","No issues detected") + ".", HorizontalAlignmentType.Left,
                    false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
