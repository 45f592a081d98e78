/*
 * Builds the GDPR "Risk Treatment Plan" Word document, or its snapshot "Update" variant, and
 * writes it to a stream or returns it as bytes. GenerateAssessmentDocument sets the thread
 * culture, page layout, headers and cover, then gets the GDPR issues from
 * DataProtectionImpactAssessment and passes them to ManagementPlanSetup. ManagementPlanSetup drops
 * mitigated issues and splits the rest into High, Medium and Low bands by score.
 * ManagementPlanTable then renders one table per band, one row per issue. RiskTreatmentVariables
 * carries the snapshot flag and the report style through every step, so it must be filled in
 * before GenerateAssessmentDocument is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using System.Threading;

namespace NetworkAssessment.Reports.GDPR
{
    using IL8N = NetworkAssessment.IL8N.IL8NHelper;

    public class RiskTreatment2
    {
        /// <summary>
        /// Category key passed to every IL8N._getstring lookup in this class; the third argument of
        /// each lookup is the English fallback text.
        /// </summary>
        private const string category = "RiskTreatment";

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. When generation fails before
        /// doc.Save, the exception is logged inside GenerateAssessmentDocument rather than
        /// rethrown, and the caller gets a zero-length array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices,
       bool forBrivolorSnapshotReport = false)
        {
            RiskTreatmentVariables riskTreatmentVariables = new RiskTreatmentVariables();
            // The snapshot flag changes the titles, adds " *" markers and a footnote, and is
            // passed on to the issue gathering call.
            riskTreatmentVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            MemoryStream outDocumentStream = new MemoryStream();
            // Must be set before GenerateAssessmentDocument, which reads and changes the style
            // only through riskTreatmentVariables.
            riskTreatmentVariables._reportStyle = reportStyle;
          
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, outDocumentStream, savedServices, riskTreatmentVariables);

            return outDocumentStream.ToArray();

        }
        /// <summary>
        /// Writes the finished document to outStream. Any exception, including a bad culture name
        /// or a failed save, is caught and logged, so the caller sees no error and the stream may
        /// hold nothing.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData,
            List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, Stream outStream, string[] savedServices,
            RiskTreatmentVariables riskTreatmentVariables)
        {
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            // The previous culture is saved so it can be put back after the try/catch. That
            // restore also runs after a logged exception, because the catch block does not
            // rethrow.
            System.Globalization.CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // An empty or null data.culture falls back to en-US. Culture-sensitive formatting
                // in the report, such as Score.ToString(), follows whichever culture is chosen
                // here.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These settings are written to the shared style object, so they stay in place
                // after this call for any other code that uses the same style.
                riskTreatmentVariables._reportStyle.IsLandscape = false;
                riskTreatmentVariables._reportStyle.HeaderPadding = 80; // Extra Padding for RiskTreatment

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // The section holds the margins and the portrait page size for the whole body.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section(); //section break
                section1.PageMargins = margins;
                section1.PageSize = riskTreatmentVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                


                // The snapshot variant and the full report differ only in the title string (S113
                // instead of S3). Both set the headers first, then ReportName as a two-part name:
                // the assessment title plus this report's title.
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8N._getstring(category, "S113", "Risk Treatment Plan Update"), IL8N._getstring(category, "S2", "GDPR ASSESSMENT"), reportStyle, theme, "");
                    riskTreatmentVariables._reportStyle.ReportName = new List<string> { IL8N._getstring(category, "S1", "GDPR Assessment"), IL8N._getstring(category, "S113", "Risk Treatment Plan Update") };
                }
                else
                {
                    riskTreatmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8N._getstring(category, "S3", "Risk Treatment Plan"), IL8N._getstring(category, "S2", "GDPR ASSESSMENT"), reportStyle, theme, "");
                    riskTreatmentVariables._reportStyle.ReportName = new List<string> { IL8N._getstring(category, "S1", "GDPR Assessment"), IL8N._getstring(category, "S3", "Risk Treatment Plan") };
                }


                // The cover table is added after ReportName is set, then a page break keeps the
                // plan on its own page.
                riskTreatmentVariables._reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                //RISK ISSUES TABLE
                List<IssueDetail> issueList = DataProtectionImpactAssessment.GetGDPRIssueDetails(surveys, securityData, data, internalScanList, externalScansList, reportStyle, savedServices, riskTreatmentVariables.isForSnapshotBrivolorReport);
                // The issue list is passed in whole; mitigated issues are filtered out inside
                // ManagementPlanSetup.
                ManagementPlanSetup(doc, issueList, riskTreatmentVariables);


                // Saving is the last step, so an exception in any earlier step leaves outStream
                // untouched.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Maps a 0–100 style value to a risk-level logo run, using the same cut-offs as the score
        /// banding. Over 70 gives High, 51–70 gives Medium, and anything else, including zero or
        /// negative values, gives Low. For example, 71 gives High, 70 gives Medium and 50 gives
        /// Low.
        /// </summary>
        private static Run GetDescription(int number)
        {
            Run description = new Run();
            if (number > 70)
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                description = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return description;
        }

        /// <summary>
        /// Writes the plan heading and intro text, then one table per non-empty risk band, in the
        /// order High, Medium, Low. A band with no unmitigated issues gets no heading table and no
        /// issue table at all.
        /// </summary>
        private static void ManagementPlanSetup(WordDocument doc, List<IssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {
            if (riskTreatmentVariables.isForSnapshotBrivolorReport)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N._getstring(category, "S113", "Risk Treatment Plan Update"), "Heading 1");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N._getstring(category, "S4", "Risk Treatment Plan"), "Heading 1");
            }
           
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(category, "S5", "The Risk Treatment Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the global Risk Score, but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The foreach below casts each IssueDetail to GDPRIssueDetail. An element of another
            // type would throw InvalidCastException, which GenerateAssessmentDocument catches and
            // logs.
            List<GDPRIssueDetail> gdprHighIssues = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> gdprMediumIssues = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> gdprLowIssues = new List<GDPRIssueDetail>();
            foreach (GDPRIssueDetail issue in issueList)
            {
                // Bands follow the issue score: over 70 is High, 51–70 is Medium, 50 or below is
                // Low. In every band, an issue with a non-empty MitigationReason is left out, so
                // only unmitigated issues are listed.
                if (issue.Score > 70)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        gdprHighIssues.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        gdprMediumIssues.Add(issue);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(issue.MitigationReason))
                    {
                        gdprLowIssues.Add(issue);
                    }
                }
            }

            if (gdprHighIssues.Count > 0)
            {
                // Each band gets a labelled header table, spacing, then the issue table built by
                // ManagementPlanTable.
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.RiskTableHeaders(IL8N._getstring(category, "S6", "High"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, gdprHighIssues, riskTreatmentVariables);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (gdprMediumIssues.Count > 0)
            {
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.RiskTableHeaders(IL8N._getstring(category, "S7", "Medium"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, gdprMediumIssues, riskTreatmentVariables);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (gdprLowIssues.Count > 0)
            {
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.RiskTableHeaders(IL8N._getstring(category, "S8", "Low"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, gdprLowIssues, riskTreatmentVariables);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Builds and appends one four-column table (score, recommendation, severity, probability)
        /// for a band. It sorts the list it is given in place, so the caller's list order changes.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<GDPRIssueDetail> issueList, RiskTreatmentVariables riskTreatmentVariables)
        {
            // Sorting and then reversing lists the issues in the reverse of
            // GDPRIssueDetailComparer's order.
            issueList.Sort(new GDPRIssueDetailComparer());
            issueList.Reverse();
            
            // Column widths for score, recommendation, severity and probability; they add up to
            // 100.
            int[] cellWidths = new int[] { 17, 50, 15, 18 };
            
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] playload = new Paragraph[4];
            playload[0] = OfficeWordAPIUtil.CreateParagraph(IL8N._getstring(category, "S9", "Risk Score"), HorizontalAlignmentType.Center, true, false, false);
            playload[1] = OfficeWordAPIUtil.CreateParagraph(IL8N._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Justify, true, false, false);
            playload[2] = OfficeWordAPIUtil.CreateParagraph(IL8N._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true, false, false);
            playload[3] = OfficeWordAPIUtil.CreateParagraph(IL8N._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(playload, cellWidths, IL8N._getstring(category, "S13", "Bottom"), table);

            // Issues are split by MitigationReason and only those without one are rendered. When
            // called from ManagementPlanSetup, every issue already has an empty MitigationReason,
            // so all of them go to gdprissuedetailsr.
            List<GDPRIssueDetail> gdprissuedetailsr = new List<GDPRIssueDetail>();
            List<GDPRIssueDetail> gdprissuedetailsres = new List<GDPRIssueDetail>();

            foreach (GDPRIssueDetail issue in issueList)
            {
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    gdprissuedetailsres.Add(issue);
                }
                else
                {
                    gdprissuedetailsr.Add(issue);
                }
            }

            foreach (GDPRIssueDetail IssueDetals in gdprissuedetailsr)
            {
                // Set per issue when a checked item is shown in a snapshot report; it triggers the
                // footnote at the end of the cell.
                bool isSnapshotPage = false;
                 playload = new Paragraph[4];

                // AdditionalInformationRuns are read in groups of three, so deviceCont is the
                // number of complete groups: 7 runs give 2. comCont counts checked items shown
                // below. It starts at -1 when there is no complete group, so in most of those
                // cases it cannot match deviceCont.
                int comCont = -1;
                int deviceCont = (IssueDetals.AdditionalInformationRuns != null ? IssueDetals.AdditionalInformationRuns.Count : 0) / 3;
                if (deviceCont > 0)
                {
                    comCont = 0;
                }

                //iteration of ScoreColumn for each value in IssueDetails
                playload[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                Run score = OfficeWordAPIUtil.CreateRun(IssueDetals.Score.ToString() ?? "", true, false, false);
                if (!string.IsNullOrEmpty(IssueDetals.MitigationReason))
                {
                    score.SingleStrikethrough = ExtendedBoolean.False;
                }
                // The score is drawn bold, 8 points above the default font size.
                score = OfficeWordAPIUtil.ChangeRunFont(score, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                playload[0].Add(score);

                playload[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);

                // Cfr holds semicolon-separated parts, each placed on its own line in one bold
                // run. arrayCont counts down so that every part except the last is followed by a
                // break. For example, "A;B" gives A, break, B, then the extra Break added after
                // the loop.
                if (!string.IsNullOrEmpty(IssueDetals.Cfr))
                {
                    Run cfr = OfficeWordAPIUtil.CreateRun("", true, false, false);
                    int arrayCont = IssueDetals.Cfr.Split(';').Length;
                    foreach (string cfrpoint in IssueDetals.Cfr.Split(';'))
                    {
                        if (arrayCont <= 1)
                            cfr.AddText(cfrpoint);
                        else
                        {
                            cfr.AddText(cfrpoint);
                            cfr.AddBreak();
                        }
                        arrayCont--;
                    }
                    cfr.Add(new Break());
                    playload[1].Add(cfr);
                }

                 // Formatted recommendation runs take priority over the plain Recommendation
                 // string, which is used only when there are no runs.
                 if (IssueDetals.RecommendationRuns != null && IssueDetals.RecommendationRuns.Count > 0)
                {
                    foreach (Run descriptionr in IssueDetals.RecommendationRuns)
                    {
                        Run descriptionrr = OfficeWordAPIUtil.ChangeRunFont(descriptionr);
                        playload[1].Add(descriptionr);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(IssueDetals.Recommendation))
                    {
                        playload[1].Add(OfficeWordAPIUtil.CreateRun(IssueDetals.Recommendation, false, false, false));
                    }
                }
               
                // Two breaks leave a blank line between the recommendation and the additional
                // information.
                Run AddInfoBreak = new Run();
                AddInfoBreak.Add(new Break());
                AddInfoBreak.Add(new Break());


                //iteration of AdditionalInformation for each value in IssueDetails
                Run brkRun = new Run();
                brkRun.Add(new Break());

                // conti cycles 0, 1, 2 across AdditionalInformationRuns, and only the run at
                // position 1 of each group of three is drawn. Runs at positions 0 and 2 are
                // skipped. With six runs, only runs 1 and 4 appear.
                int conti = 0;
                if (IssueDetals.AdditionalInformationRuns != null && IssueDetals.AdditionalInformationRuns.Count > 0)
                {
                    //Add break for additional runs
                    playload[1].Add(AddInfoBreak);
                    
                    foreach (Run additionalInfo in IssueDetals.AdditionalInformationRuns)
                    {
                        Run additionalInfotext = OfficeWordAPIUtil.ChangeRunFont(additionalInfo);
                        string TranslatedText = "";
                        // Each Text element overwrites TranslatedText, so the last non-null text
                        // in the run decides the translation. If no text matches any worksheet,
                        // the value stays empty and the formatted original run is kept.
                        foreach (IContentElement additionalInfoElement in additionalInfotext.GetContentElements())
                        {
                            if (additionalInfoElement is Text)
                            {
                                Text textelement = (Text)additionalInfoElement;
                                if (textelement.Value == null)
                                {
                                    continue;
                                }
                                TranslatedText = Translations(textelement.Value);

                            }
                        }

                        // The translated text replaces the run but keeps the original
                        // strikethrough value, because that value decides the checked or unchecked
                        // state below.
                        if (TranslatedText != "")
                        {
                            Run nrun = OfficeWordAPIUtil.CreateRun(TranslatedText, false, false, false);
                            additionalInfotext = OfficeWordAPIUtil.ChangeRunFont(nrun);
                            additionalInfotext.SingleStrikethrough = additionalInfo.SingleStrikethrough;
                        }

                        // Tab indents the checkbox with five spaces, and tbo puts two spaces
                        // between the box and the text.
                        Run Tab = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                        Run tbo = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                        Run LastParagraph = OfficeWordAPIUtil.CreateRun(" *", false, false, false);

                        // A shown run whose SingleStrikethrough is ExtendedBoolean.False is drawn
                        // greyed with a checked box, and it counts toward comCont. In a snapshot
                        // report it is also marked " *". Any other shown run gets an empty box.
                        // The checked path calls continue, so it increments conti itself.
                        if (conti == 1)
                        {
                            if (additionalInfo.SingleStrikethrough == ExtendedBoolean.False)
                            {
                                additionalInfotext = OfficeWordAPIUtil.CreateRunColor(additionalInfotext, "disabled");
                                Run boxi = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                playload[1].Add(Tab);
                                playload[1].Add(boxi);
                                playload[1].Add(tbo);
                                playload[1].Add(additionalInfotext);
                                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                                {
                                    playload[1].Add(LastParagraph);
                                    isSnapshotPage = true;
                                }
                                
                                playload[1].Add(brkRun);
                                playload[1].WordWrap = ExtendedBoolean.False;
                                conti = conti + 1;
                                comCont = comCont + 1;
                                continue;
                               
                            }
                            Run box = OfficeWordAPIUtil.BoxParagraph();
                            playload[1].Add(Tab);
                            playload[1].Add(box);
                            playload[1].Add(tbo);
                            playload[1].Add(additionalInfotext);
                            playload[1].Add(brkRun);
                        }
                        else if (conti == 2)
                        {
                            conti = 0;
                            continue;
                        }
                        conti = conti + 1;

                    }
                }
                else
                {
                    
                    // Without formatted runs, the plain AdditionalInformation string is used after
                    // the blank line. If that is empty too, only a single break ends the cell.
                    if (!string.IsNullOrEmpty(IssueDetals.AdditionalInformation))
                    {
                        playload[1].Add(AddInfoBreak);
                        playload[1].Add(OfficeWordAPIUtil.CreateRun(IssueDetals.AdditionalInformation, false, false, false));
                    }
                    else
                    {
                        playload[1].Add(brkRun);
                    }
                }
                     
                // The footnote is added once per cell, and only when a checked item was marked "
                // *" in a snapshot report.
                if (riskTreatmentVariables.isForSnapshotBrivolorReport)
                {
                    if (isSnapshotPage)
                    {
                        Run finalBreak = new Run();
                        finalBreak.Add(new Break());
                        playload[1].Add(finalBreak);
                        playload[1].Add(new Run("* See Compensating Controls Worksheet from the last full assessment performed"));
                    }
                }

                //iteration of SeverityColumn for each value in IssueDetails

                playload[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);

                // Severity and probability use the same over 70 / over 50 cut-offs as the score
                // banding.
                playload[2].Add(GetDescription(IssueDetals.Severity));

                //iteration of ProbabilityColumn for each value in IssueDetails
                playload[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                playload[3].Add(GetDescription(IssueDetals.Probability));

                // When every complete group has a checked item, the score runs get
                // SingleStrikethrough set to False. For example, with six runs, deviceCont is 2,
                // and checked runs at positions 1 and 4 bring comCont to 2.
                if (comCont == deviceCont)
                {
                    foreach(Run ScoreColor in playload[0].Content)
                    {
                        ScoreColor.SingleStrikethrough = ExtendedBoolean.False;
                    }
                }
                ReportModernUtil.CreateRowReportModernization(playload, cellWidths, table);
            }

            // The table is added to the body only after all its rows are built, so it follows the
            // band's header table added by ManagementPlanSetup.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Looks up reportText in a fixed list of survey worksheets and returns the first non-empty
        /// translation found. It returns an empty string when none match. Each matching worksheet
        /// is queried twice: once to test the result and once to assign it.
        /// </summary>
        public static string Translations (string reportText)
        {
            string TranslatedText = "";

            if (SurveyResults.Translations("External Port Use Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("External Port Use Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("User Access Review Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("User Access Review Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Asset Inventory Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("Asset Inventory Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Site Walkthrough Checklist", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("Site Walkthrough Checklist", reportText, false);
            }
            else if (SurveyResults.Translations("Personal Data Scan System Selection Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("Personal Data Scan System Selection Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("Personal Data Validation Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("Personal Data Validation Worksheet", reportText, false);
            }
            else if (SurveyResults.Translations("ISO 27001 Compliance Questionnaire", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("ISO 27001 Compliance Questionnaire", reportText, false);
            }
            else if (SurveyResults.Translations("GDPR Compliance Questionnaire", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("GDPR Compliance Questionnaire", reportText, false);
            }
            else if (SurveyResults.Translations("Compensating Control Worksheet", reportText, false) != "")
            {
                TranslatedText = SurveyResults.Translations("Compensating Control Worksheet", reportText, false);
            }
            return TranslatedText;
        }
    }
}
