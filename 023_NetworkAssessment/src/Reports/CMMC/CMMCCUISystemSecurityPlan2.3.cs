/*
 * Writes one control requirement's section of a CUI system security plan into a Word document. The
 * section has a heading table with the requirement number and text, a three-way status legend
 * (Implemented, Planned to be Implemented, Not Applicable), and the paragraphs that explain that
 * status. InsertYesNoPlannedNACuiPlan reads the survey's Yes/No/Planned/Not Applicable answer for
 * a topic and runs the Issue mitigation checks to decide whether a "No" is covered by a
 * compensating control. It then lets the assessor checklist's in-compliance column replace that
 * answer when the two disagree, and skips the survey entirely when the assessment level is below
 * the level the requirement needs. ResultToString gives the checklist wording used for that
 * comparison, and TheIssueIsNotedInThePlanOfActionAndMilestonesReport appends the shared pointer
 * to the Plan of Action and Milestones report. Everything is appended to doc.Body in sequence, so
 * the order of calls is the order of content in the document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan2
    {

        /// <summary>
        /// Appends one requirement's heading table, legend table and explanation paragraphs to doc.
        /// The level notices show that maxlevel is the assessment's level and requiredlevel is the
        /// requirement's level. cid is passed by ref and is only touched on the "NO" answer path,
        /// where its level issue types are set and the mitigation checks receive it. A non-empty
        /// replaceMethodologyColonText replaces the "Methodology:" label, which is only printed in
        /// the Yes branch.
        /// </summary>
        public static void InsertYesNoPlannedNACuiPlan(WordDocument doc,
                                               int maxlevel,
                                               int requiredlevel,
                                               string numDotNumDotNum,
                                               string numDotNumDotNumDesc,
                                               Survey.Model.Survey survey,
                                               string yesNoPlannedNAtopicId,
                                               Survey.Model.Survey compensatingWorksheet,
                                               ref CmmcIssueDetail cid,
                                               AssessmentData ad,
                                               SecurityAssessment sa,
                                               List<WifiScan> wifiScans,
                                               List<Survey.Model.Survey> surveys,
                                               OpenVasBuilder ovb,
                                               List<IssueDetail> networkIssues,
                                               List<IssueDetail> securityIssues,
                                               List<String> badItemsDetailsWithoutMitigated,
                                               List<String> mitigatedItemsDetails,
                                               List<Issue.CMMCLevel1IssueType> depL1,
                                               List<Issue.CMMCLevel2IssueType> depL2,
                                               List<Issue.CMMCLevel3IssueType> depL3,
                                               string[] savedServices,
                                               CmmcIssueDetail oldIssueDetail = null,
                                               string replaceMethodologyColonText = "" // default param
                                               )
        {
            // Holds the checklist's in-compliance text for this topic. It stays empty when no
            // checklist row is built, and the survey answer is then used unchanged.
            string columnE = "";
            // One checklist instance builds every row below and also writes the log line when the
            // checklist and survey disagree.
            CMMCAssessorChecklist checklist = new CMMCAssessorChecklist();

            if (!String.IsNullOrEmpty(yesNoPlannedNAtopicId))
            {
                // A TBD topic id or the scoring supplement survey skips the checklist lookup. The
                // same supplement name check also skips the mitigation test further down.
                if (!yesNoPlannedNAtopicId.Equals(TOPICIDTBD) && survey.Name != "NIST 800 171 Scoring Supplement")
                {
                    // Levels are tried in the order L1, L2, L3, and each match overwrites columnE.
                    // For example, a topic found in both the L1 and L3 dictionaries, with both
                    // lists non-empty, ends with the L3 row's value.
                    if (depL1.Count > 0)
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            Issue.CMMCLevel1IssueType issue = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1[yesNoPlannedNAtopicId];
                            // Only the L1 row builder receives savedServices. Each builder
                            // receives the requirement number and description joined by a space,
                            // together with that level's dependency list.
                            CMMCAssessorChecklist.CMMCAssessorRow row = checklist.CreateL1Row(ad, sa, surveys, ovb, wifiScans, issue, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", savedServices, depL1);
                            columnE = row.ColEInCompliance;
                        }
                    }
                    // The L2 block runs only when depL2 has entries and the topic is in the L2
                    // dictionary; the same count test is repeated inside.
                    if (depL2.Count > 0)
                    {
                        if (depL2.Count > 0)
                        {
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                Issue.CMMCLevel2IssueType issue = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2[yesNoPlannedNAtopicId];
                                CMMCAssessorChecklist.CMMCAssessorRow row = checklist.CreateL2Row(ad, sa, surveys, ovb, wifiScans, issue, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", depL2);
                                columnE = row.ColEInCompliance;
                            }
                        }
                    }
                    // L3 is checked last, so a match here takes precedence over any L1 or L2 value
                    // already in columnE.
                    if (depL3.Count > 0)
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            Issue.CMMCLevel3IssueType issue = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3[yesNoPlannedNAtopicId];
                            CMMCAssessorChecklist.CMMCAssessorRow row = checklist.CreateL3Row(ad, sa, surveys, ovb, wifiScans, issue, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", depL3);
                            columnE = row.ColEInCompliance;
                        }
                    }
                }
            }

            // Three localized level notices with English defaults. The gating flags below pick
            // which one, if any, is printed.
            string notEvaluatedForThisLevel = IL8NHelper._getstring(category, "S457", "A CMMC Level 1 assessment cannot be used to examine or test compliance with this Level 2 control requirement.");
            string notRequired = IL8NHelper._getstring(category, "S458", "A CMMC Level 1 assessment cannot be used to examine or test compliance with this Level 3 control requirement.");
            string link47010 = IL8NHelper._getstring(category, "S459", "A CMMC Level 2 assessment cannot be used to examine or test compliance with this Level 3 control requirement.");
            bool doNotEvaluateForThisLevel = false;
            bool notRequiredL1 = false;
            bool notRequiredL2 = false;
            bool doEvalOrNotRequired = false;
            // Gating table: required 2 with max 1 sets doNotEvaluateForThisLevel, required 3 with
            // max 2 sets notRequiredL2, and required 3 with max 1 sets notRequiredL1. Any other
            // pair, such as required 1 or max at or above required, leaves every flag false, and
            // the survey is then read.
            if (requiredlevel == 2)
            {
                if (maxlevel == 1)
                {
                    doNotEvaluateForThisLevel = true;
                    doEvalOrNotRequired = true;
                }
            }
            if (requiredlevel == 3)
            {
                if (maxlevel == 2)
                {
                    notRequiredL2 = true;
                    doEvalOrNotRequired = true;
                }
                else if (maxlevel == 1)
                {
                    notRequiredL1 = true;
                    doEvalOrNotRequired = true;
                }
            }
            // Localized status sentences and labels, each with an English fallback, used by the
            // branch that matches the final result.
            string methodologyImplemented = IL8NHelper._getstring(category, "S451", "Our organization has implemented this control requirement using the methodology presented below.");
            string compensatingControlImplemented = IL8NHelper._getstring(category, "S452", "Our organization has implemented this control requirement by using a Compensating Control. *");
            string compensatingControlFootnote = IL8NHelper._getstring(category, "S453", "* See Compensating Control worksheet.");
            string notImplemented = IL8NHelper._getstring(category, "S454", "Our organization has not implemented this control requirement.");
            string planToImplement = IL8NHelper._getstring(category, "S455", "Our organization plans to implement this control requirement per the plan detailed below.");
            string planToMeetRequirementLabel = IL8NHelper._getstring(category, "S456", "Plan to Meet Requirement:");
            string notApplicable = IL8NHelper._getstring(category, "S178", "This control requirement is not applicable to our organization. Reference the rationale detailed below pertaining to this control requirement's non applicability.");
            string noCanSeeFollowupPOAMReport1 = IL8NHelper._getstring(category, "S176", "The actions planned to meet this requirement noted in the ");
            string noCanSeeFollowupPOAMReport2 = IL8NHelper._getstring(category, "S177", "Plan of Action and Milestones Report");
            string noCanSeeFollowupMethodology = IL8NHelper._getstring(category, "S168", "Methodology:");
            string noCanSeeFollowupLabelingYesOrNo = IL8NHelper._getstring(category, "S172", "Internal Assessor Comments:");
            string paraTitleRationale = IL8NHelper._getstring(category, "S17800", "Rationale:");
            // The heading cell shows the number with a trailing period, so "3.1.1" becomes
            // "3.1.1.".
            string numDotNumDotNumColon = numDotNumDotNum + ".";
            // Follow-up topics are the main id plus a letter. For "AC020", ".A" holds the
            // methodology, ".B" the plan and ".C" the not-applicable rationale.
            string methodologyTopicId = yesNoPlannedNAtopicId + ".A";
            string plannedTopicId = yesNoPlannedNAtopicId + ".B";
            string notApplicableTopicId = yesNoPlannedNAtopicId + ".C";

            // The heading table is one row split 10/90 percent between the number and the
            // description, and it is appended before the legend.
            Table table = OfficeWordAPIUtil.BasicTable();
            var runContentColor = new RunContentColor(new global::Independentsoft.Office.Word.Color(System.Drawing.Color.Black));
            Run run1 = new Run(numDotNumDotNumColon);
            run1.FontSize = 24;
            run1.Bold = ExtendedBoolean.False;
            run1.Color = runContentColor;
            Paragraph para1 = new Paragraph();
            para1.Add(run1);
            global::Independentsoft.Office.Word.Tables.Cell cell1 = new global::Independentsoft.Office.Word.Tables.Cell();
            cell1.Width = new Width(TableWidthUnit.Percent, 10);
            cell1.Add(para1);
            Run run2 = new Run(numDotNumDotNumDesc);
            run2.FontSize = 20;
            run2.Color = runContentColor;
            Paragraph para2 = new Paragraph();
            para2.Add(run2);
            global::Independentsoft.Office.Word.Tables.Cell cell2 = new global::Independentsoft.Office.Word.Tables.Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 90);
            cell2.Add(para2);
            Row row1 = new Row();
            row1.Add(cell1);
            row1.Add(cell2);
            table.Add(row1);
            doc.Body.Add(table);
            // REF: https://docs.microsoft.com/en-us/openspecs/office_standards/ms-oe376/6c085406-a698-4e12-9d4d-c3b0ee3dbc4a
            Symbol symbolChecked = new Symbol();
            // Two Wingdings 2 glyphs picked by character code: symbolChecked marks the chosen
            // status in the legend and symbolDot fills each other cell.
            symbolChecked.Character = "52";
            symbolChecked.Font = "Wingdings 2";
            Symbol symbolDot = new Symbol();
            symbolDot.Character = "A3";
            symbolDot.Font = "Wingdings 2";
            // All three flags start false. They stay false on the gated path and for NoUnmitigated
            // or None results, which leaves every legend cell showing symbolDot.
            bool dotImplemented = false;
            bool dotDeclinedOrPlanned = false;
            bool dotNotApplicable = false;
            // result stays None when the level gate is set, so none of the status branches further
            // down can run on that path.
            YesNoPlannedNACuiResult result = YesNoPlannedNACuiResult.None;
            if (!doEvalOrNotRequired)
            {
                // The answer is upper-cased before the comparisons, so "Yes" or "yes" both match
                // "YES". Any answer that is not one of the four values leaves result as None.
                string yesNoPlannedNanonConfirmation = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, yesNoPlannedNAtopicId).ToUpper();
                if (yesNoPlannedNanonConfirmation == "YES")
                {
                    result = YesNoPlannedNACuiResult.Yes;
                }
                else if (yesNoPlannedNanonConfirmation == "NO")
                {
                    //
                    // Look to see if that test is complete.
                    //
                    bool testcomplete = false;
                    // For a "NO" answer, the topic counts as mitigated only if it is not the
                    // scoring supplement, it has an issue type string, and at least one level's
                    // mitigation check passes.
                    if (survey.Name != "NIST 800 171 Scoring Supplement")
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypeStringsDict.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            string issueType = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypeStringsDict[yesNoPlannedNAtopicId];
                            // Each level starts at None and is filled only when the topic appears
                            // in that level's dictionary.
                            Issue.CMMCLevel1IssueType issueTypeL1 = Issue.CMMCLevel1IssueType.None;
                            Issue.CMMCLevel2IssueType issueTypeL2 = Issue.CMMCLevel2IssueType.None;
                            Issue.CMMCLevel3IssueType issueTypeL3 = Issue.CMMCLevel3IssueType.None;
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                issueTypeL1 = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1[yesNoPlannedNAtopicId];
                            }
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                issueTypeL2 = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2[yesNoPlannedNAtopicId];
                            }
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                issueTypeL3 = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3[yesNoPlannedNAtopicId];
                            }
                            bool clearedCmmcL1IssueMitigated = false;
                            bool clearedCmmcL2IssueMitigated = false;
                            bool clearedCmmcL3IssueMitigated = false;
                            // Only a non-zero issue type is copied into cid, so a level with no
                            // mapping keeps whatever cid already held for it.
                            if (issueTypeL1 != 0)
                            {
                                cid.IssueLevel1Type = issueTypeL1;
                            }
                            if (issueTypeL2 != 0)
                            {
                                cid.IssueLevel2Type = issueTypeL2;
                            }
                            if (issueTypeL3 != 0)
                            {
                                cid.IssueLevel3Type = issueTypeL3;
                            }
                            // All three mitigation checks are always called in turn with no
                            // short-circuit. Each one gets the same issue type string, cid by ref,
                            // and the shared issue and detail lists.
                            if (Issue.isL1CmmcIssueMitigated(issueType, compensatingWorksheet, ref cid, ad, sa, wifiScans, surveys, ovb, networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            {
                                clearedCmmcL1IssueMitigated = true;
                            }
                            if (Issue.isL2CmmcIssueMitigated(issueType, compensatingWorksheet, ref cid, ad, sa, wifiScans, surveys, ovb, networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            {
                                clearedCmmcL2IssueMitigated = true;
                            }
                            if (Issue.isL3CmmcIssueMitigated(issueType, compensatingWorksheet, ref cid, ad, sa, wifiScans, surveys, ovb, networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            {
                                clearedCmmcL3IssueMitigated = true;
                            }
                            // A single passing level is enough. For example, the L2 check true and
                            // the other two false still gives NoMitigated.
                            if (clearedCmmcL1IssueMitigated || clearedCmmcL2IssueMitigated || clearedCmmcL3IssueMitigated)
                            {
                                testcomplete = true;
                            }
                        }
                    }
                    if (testcomplete)
                    {
                        result = YesNoPlannedNACuiResult.NoMitigated;
                    }
                    else
                    {
                        result = YesNoPlannedNACuiResult.NoUnmitigated;
                    }
                }
                else if (yesNoPlannedNanonConfirmation == "PLANNED")
                {
                    result = YesNoPlannedNACuiResult.Planned;
                }
                else if (yesNoPlannedNanonConfirmation == "NOT APPLICABLE")
                {
                    result = YesNoPlannedNACuiResult.NotApplicable;
                }

                // The survey result is turned into checklist wording so it can be compared with
                // column E. With the English defaults, NoMitigated becomes "Yes w/CCW".
                string isolonteResult = "";
                isolonteResult = ResultToString(result);

                string isolonteColumnE = isolonteResult;

                // A non-empty column E that differs from the survey wording is logged with the
                // requirement number and then replaces it. For example, survey "Yes" against
                // checklist "Yes w/CCW" logs the change and uses "Yes w/CCW".
                if (!String.IsNullOrEmpty(columnE))
                {
                    if (!isolonteResult.Equals(columnE))
                    {
                        checklist.LogCMMCAC("AFTERNAMSAM IN COMPLIANCE CHANGED: " + numDotNumDotNum + " " + columnE + "\n");
                        isolonteColumnE = columnE;
                    }
                }
                // The chosen text is converted back with StringToResult, so the legend and every
                // branch below follow the checklist-adjusted value and not the raw survey answer.
                result = StringToResult(isolonteColumnE);
                // A compensating-control result is shown as Implemented, like Yes. NoUnmitigated
                // and None mark no cell.
                if (result == YesNoPlannedNACuiResult.Yes)
                {
                    dotImplemented = true;
                }
                else if (result == YesNoPlannedNACuiResult.NoMitigated)
                {
                    dotImplemented = true;
                }
                else if (result == YesNoPlannedNACuiResult.Planned)
                {
                    dotDeclinedOrPlanned = true;
                }
                else if (result == YesNoPlannedNACuiResult.NotApplicable)
                {
                    dotNotApplicable = true;
                }
            }

            // Each legend cell holds a glyph run followed by a localized label with a leading
            // space.
            Run runDotImplemented = new Run();
            Run runDotDeclinedOrPlanned = new Run();
            Run runDotNotApplicable = new Run();
            Run implementedRun = new Run(" " + IL8NHelper._getstring(category, "S163", "Implemented"));
            Run declinedOrPlannedRun = new Run(" " + IL8NHelper._getstring(category, "S164", "Planned to be Implemented"));
            Run notApplicableRun = new Run(" " + IL8NHelper._getstring(category, "S165", "Not Applicable"));

            // Each cell gets exactly one glyph. Because the flags are set in an else-if chain, at
            // most one cell shows symbolChecked.
            if (dotImplemented)
            {
                runDotImplemented.Add(symbolChecked);
            }
            else
            {
                runDotImplemented.Add(symbolDot);
            }
            if (dotDeclinedOrPlanned)
            {
                runDotDeclinedOrPlanned.Add(symbolChecked);
            }
            else
            {
                runDotDeclinedOrPlanned.Add(symbolDot);
            }
            if (dotNotApplicable)
            {
                runDotNotApplicable.Add(symbolChecked);
            }
            else
            {
                runDotNotApplicable.Add(symbolDot);
            }

            Paragraph paragraphLeft = new Paragraph();
            Paragraph paragraphMiddle = new Paragraph();
            Paragraph paragraphRight = new Paragraph();
            // Every glyph and label run is set to the same black colour as the heading runs.
            runDotImplemented.Color = runContentColor;
            implementedRun.Color = runContentColor;
            runDotDeclinedOrPlanned.Color = runContentColor;
            declinedOrPlannedRun.Color = runContentColor;
            runDotNotApplicable.Color = runContentColor;
            notApplicableRun.Color = runContentColor;
            paragraphLeft.Add(runDotImplemented);
            paragraphLeft.Add(implementedRun);
            paragraphMiddle.Add(runDotDeclinedOrPlanned);
            paragraphMiddle.Add(declinedOrPlannedRun);
            paragraphRight.Add(runDotNotApplicable);
            paragraphRight.Add(notApplicableRun);

            // The three legend cells are sized 34, 33 and 33 percent, which adds up to the full
            // table width.
            global::Independentsoft.Office.Word.Tables.Cell cellLeft = new global::Independentsoft.Office.Word.Tables.Cell();
            cellLeft.Width = new Width(TableWidthUnit.Percent, 34);
            cellLeft.Add(paragraphLeft);
            global::Independentsoft.Office.Word.Tables.Cell cellMiddle = new global::Independentsoft.Office.Word.Tables.Cell();
            cellMiddle.Width = new Width(TableWidthUnit.Percent, 33);
            cellMiddle.Add(paragraphMiddle);
            global::Independentsoft.Office.Word.Tables.Cell cellRight = new global::Independentsoft.Office.Word.Tables.Cell();
            cellRight.Width = new Width(TableWidthUnit.Percent, 33);
            cellRight.Add(paragraphRight);
            Row rowTableLegend = new Row();
            rowTableLegend.Add(cellLeft);
            rowTableLegend.Add(cellMiddle);
            rowTableLegend.Add(cellRight);
            var tableLegend = OfficeWordAPIUtil.BasicTable();
            tableLegend.Add(rowTableLegend);
            // An empty paragraph separates the heading table from the legend table.
            AddEmptyPara(doc);
            doc.Body.Add(tableLegend);

            // The replacement label is used only when the Yes branch prints a methodology answer.
            if (!String.IsNullOrEmpty(replaceMethodologyColonText))
            {
                noCanSeeFollowupMethodology = replaceMethodologyColonText;
            }

            // The level notices are checked before the result. On those paths result is None, so
            // only the notice and the Plan of Action and Milestones pointer are written.
            AddEmptyPara(doc);
            // Each gated notice is printed in red bold, followed by an empty paragraph and the
            // Plan of Action and Milestones pointer.
            if (doNotEvaluateForThisLevel)
            {
                AddParaRedBold(doc, notEvaluatedForThisLevel);
                AddEmptyPara(doc);

                TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (notRequiredL1)
            {
                AddParaRedBold(doc, notRequired);
                AddEmptyPara(doc);

                TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (notRequiredL2)
            {
                AddParaRedBold(doc, link47010);
                AddEmptyPara(doc);

                TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (result == YesNoPlannedNACuiResult.Yes)
            {
                AddPara(doc, methodologyImplemented);
                // When the ".A" answer is empty, the label, the answer and all topic-specific
                // extras for AC020, IA008 and SC003 are skipped.
                string noCanSeeFollowupMethodologyExpo = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, methodologyTopicId);
                if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpo))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, noCanSeeFollowupMethodology);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, noCanSeeFollowupMethodologyExpo);
                    // For AC020, a sentence is added that points to the User Access Review
                    // Worksheet; the worksheet title is passed a second time in its own list.
                    if (yesNoPlannedNAtopicId.Equals("AC020"))
                    {
                        AddEmptyPara(doc);
                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                            new List<string>() {
                                IL8NHelper._getstring(category, "S18600", "Refer to the "),
                                IL8NHelper._getstring(category, "S18601", "User Access Review Worksheet"),
                                IL8NHelper._getstring(category, "S18602", " supporting document containing a list of users authorized to access CUI")
                            },
                            new List<string>() {
                                IL8NHelper._getstring(category, "S18601", "User Access Review Worksheet"),
                            },
                            new List<string>() { },
                            new List<string>() { "" },
                            null,
                            true
                            ));
                    }
                    // For IA008, the MFA scope answer from "IA008.D" is compared exactly with
                    // fixed English answer strings.
                    if (yesNoPlannedNAtopicId.Equals("IA008"))
                    {
                        string noCanSeeFollowupMethodologyExpoD = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "IA008.D");
                        if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpoD))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S460", "MFA Implementation:"));
                            AddEmptyPara(doc);
                            // Full coverage is printed as plain italics with no checklist lookup.
                            if (noCanSeeFollowupMethodologyExpoD.Equals("Remote, privileged, and non-privileged users"))
                            {
                                AddParaItalics(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("Remote and privileged users only"))
                            {
                                // Partial coverage builds a one-off L3 checklist row for the
                                // partial issue type with a null dependency list. If its column E
                                // equals YESWCCW_STRING, the answer is shown as
                                // compensating-control text with an asterisk footnote; otherwise
                                // it is shown in orange bold.
                                Issue.CMMCLevel3IssueType issueType = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial;
                                CMMCAssessorChecklist.CMMCAssessorRow tempRow = checklist.CreateL3Row(ad, sa, surveys, ovb, wifiScans, issueType, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string isolonte = tempRow.ColEInCompliance;
                                if (isolonte.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    AddParaCCWBold(doc, noCanSeeFollowupMethodologyExpoD + " *");
                                    AddEmptyPara(doc);
                                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1091", "* See "),
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() { "" },
                                        new List<string>() { "" },
                                        "ccw",
                                        true));
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddParaOrangeBold(doc, noCanSeeFollowupMethodologyExpoD);
                                }
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("Neither of the above"))
                            {
                                // The "Neither" answer gets the same checklist test, but its text
                                // is replaced by replaceNeitherTextIA008 and it is printed in red
                                // bold when not covered.
                                Issue.CMMCLevel3IssueType issueType = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither;
                                CMMCAssessorChecklist.CMMCAssessorRow tempRow = checklist.CreateL3Row(ad, sa, surveys, ovb, wifiScans, issueType, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string isolonte = tempRow.ColEInCompliance;
                                if (isolonte.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    AddParaCCWBold(doc, CMMCEoCHelperNA.replaceNeitherTextIA008 + " *");
                                    AddEmptyPara(doc);
                                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1091", "* See "),
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() { "" },
                                        new List<string>() { "" },
                                        "ccw",
                                        true));
                                }
                                else
                                {
                                    AddParaRedBold(doc, CMMCEoCHelperNA.replaceNeitherTextIA008);
                                }
                            }
                            else
                            {
                                // Any IA008.D answer not listed above is printed as-is in italics.
                                AddParaItalics(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                        }
                    }
                    // For SC003, the cryptography answer from "SC003.D" is handled the same way as
                    // IA008.D: fixed strings are matched exactly, and only the partial case checks
                    // the checklist.
                    if (yesNoPlannedNAtopicId.Equals("SC003"))
                    {
                        string noCanSeeFollowupMethodologyExpoD = "";
                        noCanSeeFollowupMethodologyExpoD = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "SC003.D");
                        if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpoD))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S461", "Cryptography Implementation:"));
                            AddEmptyPara(doc);
                            // "Fully FIPS validated" is printed in italics. The three failing
                            // answers below are printed in red bold, and an unknown answer falls
                            // through to italics.
                            if (noCanSeeFollowupMethodologyExpoD.Equals("Fully FIPS validated"))
                            {
                                AddParaItalics(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("Partially FIPS validated"))
                            {
                                // The partial FIPS answer uses the same YESWCCW_STRING test as
                                // IA008: compensating-control text with a footnote if it matches,
                                // orange bold if it does not.
                                Issue.CMMCLevel3IssueType issueType = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial;
                                CMMCAssessorChecklist.CMMCAssessorRow tempRow = checklist.CreateL3Row(ad, sa, surveys, ovb, wifiScans, issueType, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string isolonte = tempRow.ColEInCompliance;
                                if (isolonte.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    AddParaCCWBold(doc, noCanSeeFollowupMethodologyExpoD + " *");
                                    AddEmptyPara(doc);
                                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1091", "* See "),
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() {
                                            IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet"),
                                        },
                                        new List<string>() { "" },
                                        new List<string>() { "" },
                                        "ccw",
                                        true));
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddParaOrangeBold(doc, noCanSeeFollowupMethodologyExpoD);
                                }
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("Not FIPS validated"))
                            {
                                AddParaRedBold(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("CUI not protected by cryptography"))
                            {
                                AddParaRedBold(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                            else if (noCanSeeFollowupMethodologyExpoD.Equals("None of the above"))
                            {
                                AddParaRedBold(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                            else
                            {
                                AddParaItalics(doc, noCanSeeFollowupMethodologyExpoD);
                            }
                        }
                    }
                }
            }
            else if (result == YesNoPlannedNACuiResult.NoMitigated)
            {
                // A mitigated "No" prints the compensating-control statement and its worksheet
                // footnote, with no Plan of Action and Milestones pointer.
                string noText = compensatingControlImplemented;
                AddParaCCWBold(doc, noText);
                AddEmptyPara(doc);
                AddPara(doc, compensatingControlFootnote);
            }
            else if (result == YesNoPlannedNACuiResult.NoUnmitigated)
            {
                // An unmitigated "No" is printed in red bold. The survey note for the topic, not
                // its response, is added under the assessor-comments label, and the Plan of Action
                // and Milestones pointer follows.
                string noText = notImplemented;
                AddParaRedBold(doc, noText);
                string noCanSeeFollowupMethodologyExpn = SurveyHelper.GetTopicOrFollowupTopicNote(survey, yesNoPlannedNAtopicId);
                if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpn))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, noCanSeeFollowupLabelingYesOrNo);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, noCanSeeFollowupMethodologyExpn);
                }
                AddEmptyPara(doc);

                TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (result == YesNoPlannedNACuiResult.Planned)
            {
                // Planned prints the plan statement in red bold and the ".B" plan text, then a
                // closing sentence referring to the Plan of Action and Milestones report, built
                // from two localized pieces.
                string noText = planToImplement;
                AddParaRedBold(doc, noText);
                string noCanSeeFollowupMethodologyExpn = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, plannedTopicId);
                if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpn))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, planToMeetRequirementLabel);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, noCanSeeFollowupMethodologyExpn);
                }
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string>() {
                        noCanSeeFollowupPOAMReport1,
                        noCanSeeFollowupPOAMReport2,
                    },
                    new List<string>() {
                        noCanSeeFollowupPOAMReport2,
                    },
                    new List<string>() {
                        noCanSeeFollowupPOAMReport1,
                        noCanSeeFollowupPOAMReport2,
                    },
                    new List<string>() { "" },
                    null,
                    true));
            }
            else if (result == YesNoPlannedNACuiResult.NotApplicable)
            {
                // Not Applicable prints the statement in normal weight and the ".C" rationale when
                // one exists. A None result writes nothing after the legend.
                string noText = notApplicable;
                AddPara(doc, noText);
                string noCanSeeFollowupMethodologyExpn = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, notApplicableTopicId);
                if (!String.IsNullOrEmpty(noCanSeeFollowupMethodologyExpn))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, paraTitleRationale);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, noCanSeeFollowupMethodologyExpn);
                }
            }
        }

        /// <summary>
        /// Appends the shared sentence that points to the Plan of Action and Milestones report. Two
        /// localized pieces are passed to GetSpecialFormattingParagraphAddPeriod, and its returned
        /// paragraph is added to the body. This is used by the three level notices and the
        /// unmitigated "No" branch.
        /// </summary>
        public static void TheIssueIsNotedInThePlanOfActionAndMilestonesReport(WordDocument doc)
        {
            string poamNoteTemp1 = IL8NHelper._getstring(category, "S173", "The issue is noted in the ");
            string poamLink = IL8NHelper._getstring(category, "S174", "Plan of Action and Milestones Report");
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                new List<string>() {
                    poamNoteTemp1,
                        poamLink,
                    },
                    new List<string>() {
                        poamLink,
                    },
                    new List<string>() {
                        poamNoteTemp1,
                        poamLink,
                    },
                    new List<string>() { "" },
                    null,
                    true));
        }

        /// <summary>
        /// Maps a result to its checklist wording, looked up under the "CMMCAssessorChecklist"
        /// category and not this class's category. InsertYesNoPlannedNACuiPlan compares this text
        /// with the checklist's column E.
        /// </summary>
        public static String ResultToString(YesNoPlannedNACuiResult result)
        {
            string yesStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S213", "Yes");
            string noStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S214", "No");
            string notApplicableStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S215", "N/A");
            string plannedStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S217", "Planned");
            string noMitigated = IL8NHelper._getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW");

            // None, or any value not matched below, returns an empty string. With the English
            // defaults, NoMitigated maps to "Yes w/CCW" and not to a "No" wording.
            string value = "";
            if (result == YesNoPlannedNACuiResult.Yes)
            {
                value = yesStr;
            }
            else if (result == YesNoPlannedNACuiResult.NoMitigated)
            {
                value = noMitigated;
            }
            else if (result == YesNoPlannedNACuiResult.NoUnmitigated)
            {
                value = noStr;
            }
            else if (result == YesNoPlannedNACuiResult.Planned)
            {
                value = plannedStr;
            }
            else if (result == YesNoPlannedNACuiResult.NotApplicable)
            {
                value = notApplicableStr;
            }
            return value;
        }
    }
}
