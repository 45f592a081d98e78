/*
 * Builds parts of a Word report for CMMC controls: table-of-contents entries for a subsection and
 * its sub-subsections, and the narrative text for one control based on its survey answer. The
 * table-of-contents routine numbers headings with counters that the caller passes by ref, so
 * numbering carries from one call to the next. In modern report mode it adds bookmark-id and title
 * pairs to the shared subsections list; otherwise it writes hyperlinks straight into the document.
 * The control routine reads the answer from the survey, lets an assessor checklist value override
 * it, and checks for compensating controls to decide how to style the text. It then appends
 * paragraphs in a fixed order.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Openvas;
using static NetworkAssessment.Util.IssueDetail;
using static NetworkAssessment.Util.CmmcIssueDetail;
using Task = System.Threading.Tasks.Task;

using SurveyResults = NetworkAssessment.Reports.Util.SurveyResults;


namespace NetworkAssessment.Reports.CMMC.Util
{
    public partial class CMMCEoCHelperNA
    {

        /// <summary>
        /// Does nothing unless maxlevel is at least requiredmaxlevel. count is the section number,
        /// count2 the subsection number and count3 the running sub-subsection number. When
        /// isFirstSubsub is false, count2 is incremented before use. For example, count=3, count2=1
        /// and isFirstSubsub=false give a subtitle numbered from NumDots(3, 2, -1, -1). Plain
        /// sub-subsection titles take successive count3 values, and count3 is reset to 1 before
        /// returning. count and count2 keep their new values for the caller.
        /// </summary>
        public static void TableOfContentsAddSubAndSubsubsection(WordDocument doc, int maxlevel, ref int count, ref int count2, ref int count3, int requiredmaxlevel, bool isFirstSubsub, string subTitle, List<string> subSubTitles) {
            // Both branches share the same numbering logic and differ only in output. The modern
            // branch appends (bookmark id, numbered title) pairs to subsections, and the id is
            // built from the same numbered text it is paired with. The legacy branch writes
            // hyperlinks at level 1 for the subtitle, level 2 for plain entries and level 3 for
            // marked entries.
            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                if (maxlevel >= requiredmaxlevel) {
                    if (!isFirstSubsub) {
                        count2++;
                    }

                    subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, count2, -1, -1) + subTitle), NumDots(count, count2, -1, -1) + subTitle));

                    foreach (string subSub in subSubTitles) {
                        // An entry containing the RFTCOUNTTHENINDENT marker is split on it. The
                        // text before the marker becomes the integer passed as NumDots' fourth
                        // argument, and the text after becomes the title. Only the first two
                        // pieces are used, so any text after a second marker is dropped.
                        if (subSub.Contains(RFTCOUNTTHENINDENT)) {
                            var parts = subSub.Split(new string[] { RFTCOUNTTHENINDENT }, StringSplitOptions.None);
                            if (parts.Length > 1) {
                                string firstPart = parts[0];
                                string secondPart = parts[1];
                                int spaces = 1;
                                try {
                                    // If the prefix is not a valid integer, the exception is
                                    // swallowed and spaces stays 1.
                                    spaces = int.Parse(firstPart);
                                } catch (Exception ex) {
                                }
                                // Marked entries are numbered with count3 - 1, the number of the
                                // plain entry just before them, and they do not advance count3.
                                // For example, after two plain entries numbered 1 and 2, count3 is
                                // 3, so a marked entry uses index 2.
                                int count3_index = count3 - 1;
                                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, count2, count3_index, spaces) + secondPart), NumDots(count, count2, count3_index, spaces) + secondPart));
                            }
                        } else {
                            // Plain entries use the current count3 and then advance it, so
                            // successive plain titles are numbered 1, 2, 3 within this subsection.
                            subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, count2, count3, -1) + subSub), NumDots(count, count2, count3, -1) + subSub));
                            count3++;
                        }
                    }
                    // Resetting to 1 makes the next subsection's sub-subsections start from 1
                    // again. Callers therefore pass count3 as 1 on the first call.
                    count3 = 1;
                }
            } else {
                // The legacy path mirrors the modern branch step for step. Any change to numbering
                // here must be made in both places, or the two report modes will number entries
                // differently.
                if (maxlevel >= requiredmaxlevel) {
                    if (!isFirstSubsub) {
                        count2++;
                    }

                    AddBookmarkHyperlink(doc, "", NumDots(count, count2, -1, -1) + subTitle, 1);

                    foreach (string subSub in subSubTitles) {
                        if (subSub.Contains(RFTCOUNTTHENINDENT)) {
                            var parts = subSub.Split(new string[] { RFTCOUNTTHENINDENT }, StringSplitOptions.None);
                            if (parts.Length > 1) {
                                string firstPart = parts[0];
                                string secondPart = parts[1];
                                int spaces = 1;
                                try {
                                    spaces = int.Parse(firstPart);
                                } catch (Exception ex) {
                                }
                                // Same count3 - 1 rule as the modern path: a marked entry sits
                                // under the preceding plain entry and does not use up a number.
                                int count3_index = count3 - 1;
                                AddBookmarkHyperlink(doc, "", NumDots(count, count2, count3_index, spaces) + secondPart, 3);
                            }
                        } else {
                            AddBookmarkHyperlink(doc, "", NumDots(count, count2, count3, -1) + subSub, 2);
                            count3++;
                        }
                    }
                    count3 = 1;
                }
            }
        }

        /// <summary>
        /// Writes the body text for one control into doc. The answer normally comes from survey
        /// topic yesNoPlannedNAtopicId, but a non-empty ColEInCompliance replaces it. The result is
        /// compared in upper case against Yes, No, Planned and Not Applicable. An answer matching
        /// none of these writes nothing. cid is passed by ref, so issue types and changes made by
        /// the mitigation checks in the No branch are visible to the caller. oldIssueDetail is not
        /// read here.
        /// </summary>
        public static void InsertYesNoPlannedNA(WordDocument doc, Survey.Model.Survey survey, string yesNoPlannedNAtopicId,
            string methodologytopicId, string plannedInternalAccessorComments,
            string rationaletopicId, string yesOutput, string noOutput,
            string plannedOutput, string notApplicableOutput,
            string relevantWorksheetNameInternationalized,
            Survey.Model.Survey compensatingWorksheet, 
            ref CmmcIssueDetail cid,
            AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb,
            List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedItemsDetails,
            CmmcIssueDetail oldIssueDetail = null,
            string replaceMethodologyColonText = "",
            string ColEInCompliance = "",
            bool riskTreatmentPlanText = true) {
            // Labels are looked up through IL8NHelper by string key, with the English text as the
            // fallback.
            string MFAImplementation = IL8NHelper._getstring(category, "S1252", "MFA Implementation:");
            string CryptographyImplementation = IL8NHelper._getstring(category, "S1267", "Cryptography Implementation:");
            string Methodology = IL8NHelper._getstring(category, "S323", "Methodology:");
            // A caller can replace the Methodology label; an empty string keeps the localized
            // default.
            if (!string.IsNullOrEmpty(replaceMethodologyColonText)) {
                Methodology = replaceMethodologyColonText;
            }
            string InternalAssessorComments = IL8NHelper._getstring(category, "S325", "Internal Assessor Comments:");
            string Rationale = IL8NHelper._getstring(category, "S332", "Rationale:");

            string YesNoPlannedOrNa = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, yesNoPlannedNAtopicId);

            // Maps the checklist's column E value onto an answer. A YESWCCW value becomes No, so
            // the control is reported through the No branch. There ColEInCompliance equal to
            // YESWCCW sets ccwLink, and the text is shown in compensating-control style instead of
            // red. A non-empty value that matches none of the five strings leaves the survey
            // answer unchanged.
            if (!string.IsNullOrEmpty(ColEInCompliance)) {
                if (ColEInCompliance.Equals(CMMCAssessorChecklist.YES_STRING())) {
                    YesNoPlannedOrNa = YESupper;
                }
                else if (ColEInCompliance.Equals(CMMCAssessorChecklist.NO_STRING())) {
                    YesNoPlannedOrNa = NOupper;
                }
                else if (ColEInCompliance.Equals(CMMCAssessorChecklist.YESWCCW_STRING())) {
                    YesNoPlannedOrNa = NOupper;
                }
                else if (ColEInCompliance.Equals(CMMCAssessorChecklist.PLANNED_STRING())) {
                    YesNoPlannedOrNa = PLANNEDupper;
                }
                else if (ColEInCompliance.Equals(CMMCAssessorChecklist.NA_STRING())) {
                    YesNoPlannedOrNa = NOTAPPLICABLEupper;
                }
            }

            // Yes branch: yesOutput comes first, then fixed extra text for CA003 and AU001, then
            // the methodology section.
            if (YesNoPlannedOrNa.ToUpper() == YESupper) {
                AddPara(doc, yesOutput);

                if (yesNoPlannedNAtopicId == "CA003") {
                    AddEmptyPara(doc);
                    AddPara(doc, IL8NHelper._getstring(category, "S1206", "Our organization has developed and implemented plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational systems."));
                } else if (yesNoPlannedNAtopicId == "AU001") {
                    AddEmptyPara(doc);
                    // For AU001, the Login History report phrase is passed both in the full text
                    // list and in the second list given to GetSpecialFormattingParagraphAddPeriod.
                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1135", "Our organization employs system specific means for logging of significant events, including login events. Events such as failed and successful logins are recorded and can be found in the"),
     IL8NHelper._getstring(category, "S1136", " Login History report") }, new List<string> { IL8NHelper._getstring(category, "S1136", " Login History report") }, new List<string>(), new List<string> { "" }, null, true));
                }

                // The MFA (IA008) and cryptography (SC003) sections are nested inside this check.
                // If the methodology topic has no text, those sections are skipped as well, even
                // when IA008.D or SC003.D has an answer.
                string methodologyTopicText = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, methodologytopicId);
                if (!string.IsNullOrEmpty(methodologyTopicText)) {
                    AddEmptyPara(doc);
                    AddPara(doc, Methodology);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, methodologyTopicText);

                    if (yesNoPlannedNAtopicId == "IA008") {
                        AddEmptyPara(doc);
                        AddPara(doc, MFAImplementation);

                        var ia008DResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "IA008.D");
                        if (!string.IsNullOrEmpty(ia008DResponse)) {
                            var ia008DResult = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "IA008.D");
                            if (!string.IsNullOrEmpty(ia008DResult)) {
                                AddEmptyPara(doc);
                                // Answers are matched by exact English text, so any other wording
                                // falls through to plain italics. A fully covered answer is shown
                                // in italics. The partial answer is checked against a level-3
                                // checklist row built for the IA008D-partial issue type, and only
                                // that row's ColEInCompliance is read.
                                if (ia008DResult.Equals("Remote, privileged, and non-privileged users")) {
                                    AddParaItalics(doc, ia008DResult);
                                }
                                else if (ia008DResult.Equals("Remote and privileged users only")) {
                                    Issue.CMMCLevel3IssueType iT = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial;
                                    CMMCAssessorChecklist cac = new CMMCAssessorChecklist();
                                    var cacrow = cac.CreateL3Row(ad, sa, surveys, ovb, wifiScans, iT, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                    var compStatus = cacrow.ColEInCompliance;
                                    // A compensated partial answer is shown in
                                    // compensating-control style with an asterisk, followed by a
                                    // paragraph pointing to the Compensating Control Worksheet.
                                    // Otherwise it is shown in orange bold.
                                    if (compStatus.Equals(CMMCAssessorChecklist.YESWCCW_STRING())) {
                                        AddParaCCWBold(doc, ia008DResult + " *");
                                        AddEmptyPara(doc);
                                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1091", "* See "), IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw", true));
                                    }
                                    else {
                                        OfficeWordAPIUtil.AddParaOrangeBold(doc, ia008DResult);
                                    }
                                }
                                else if (ia008DResult.Equals("Neither of the above")) {
                                    // The Neither answer goes through the same checklist test with
                                    // the IA008D-neither issue type. It displays
                                    // replaceNeitherTextIA008 instead of the raw answer, in red
                                    // bold when there is no compensating control.
                                    Issue.CMMCLevel3IssueType iT = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither;
                                    CMMCAssessorChecklist cac = new CMMCAssessorChecklist();
                                    var cacrow = cac.CreateL3Row(ad, sa, surveys, ovb, wifiScans, iT, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                    var compStatus = cacrow.ColEInCompliance;
                                    if (compStatus.Equals(CMMCAssessorChecklist.YESWCCW_STRING())) {
                                        AddParaCCWBold(doc, replaceNeitherTextIA008 + " *");
                                        AddEmptyPara(doc);
                                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1091", "* See "), IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw", true));
                                    }
                                    else {
                                        AddParaRedBold(doc, replaceNeitherTextIA008);
                                    }
                                }
                                else {
                                    AddParaItalics(doc, ia008DResult);
                                }
                            }
                        }
                    }
                    else if (yesNoPlannedNAtopicId == "SC003") {
                        AddEmptyPara(doc);
                        AddPara(doc, CryptographyImplementation);

                        var sc003DResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "SC003.D");
                        if (!string.IsNullOrEmpty(sc003DResponse)) {
                            var sc003DResult = sc003DResponse;
                            AddEmptyPara(doc);
                            // SC003.D follows the same pattern. Fully validated is shown in
                            // italics, and partially validated depends on the level-3 checklist
                            // row. The three failing answers are shown in red bold without any
                            // checklist lookup, and unrecognized text is shown in italics.
                            if (sc003DResult.Equals("Fully FIPS validated")) {
                                AddParaItalics(doc, sc003DResult);
                            }
                            else if (sc003DResult.Equals("Partially FIPS validated")) {
                                Issue.CMMCLevel3IssueType iT = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial;
                                CMMCAssessorChecklist cac = new CMMCAssessorChecklist();
                                var cacrow = cac.CreateL3Row(ad, sa, surveys, ovb, wifiScans, iT, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                var compStatus = cacrow.ColEInCompliance;
                                if (compStatus.Equals(CMMCAssessorChecklist.YESWCCW_STRING())) {
                                    AddParaCCWBold(doc, sc003DResult + " *");
                                    AddEmptyPara(doc);
                                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1091", "* See "), IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw", true));
                                }
                                else {
                                    OfficeWordAPIUtil.AddParaOrangeBold(doc, sc003DResult);
                                }
                            }
                            else if (sc003DResult.Equals("Not FIPS validated")) {
                                AddParaRedBold(doc, sc003DResult);
                            }
                            else if (sc003DResult.Equals("CUI not protected by cryptography")) {
                                AddParaRedBold(doc, sc003DResult);
                            }
                            else if (sc003DResult.Equals("None of the above")) {
                                AddParaRedBold(doc, sc003DResult);
                            }
                            else {
                                AddParaItalics(doc, sc003DResult);
                            }
                        }
                    }
                }
            } else if (YesNoPlannedOrNa.ToUpper() == NOupper) {
                // No branch: ccwLink starts true only when the override came from a YESWCCW
                // checklist value. Otherwise it can become true only through the mitigation checks
                // below.
                bool ccwLink = false;
                if (ColEInCompliance.Equals(CMMCAssessorChecklist.YESWCCW_STRING())) {
                    ccwLink = true;
                }
                string NoOutCcw = noOutput;

                // Mitigation checks run only for topic ids listed in
                // cmmcTopicIdsAndIssueTypeStringsDict. Any other id goes straight to red-bold
                // output unless the YESWCCW override already set ccwLink.
                if (cmmcTopicIdsAndIssueTypeStringsDict.ContainsKey(yesNoPlannedNAtopicId)) {
                    string issueTypeString = cmmcTopicIdsAndIssueTypeStringsDict[yesNoPlannedNAtopicId];
                    Issue.CMMCLevel1IssueType iTL1 = Issue.CMMCLevel1IssueType.None;
                    Issue.CMMCLevel2IssueType iTL2 = Issue.CMMCLevel2IssueType.None;
                    Issue.CMMCLevel3IssueType iTL3 = Issue.CMMCLevel3IssueType.None;
                    if (cmmcTopicIdsAndIssueTypesDictL1.ContainsKey(yesNoPlannedNAtopicId)) {
                        iTL1 = cmmcTopicIdsAndIssueTypesDictL1[yesNoPlannedNAtopicId];
                    }
                    if (cmmcTopicIdsAndIssueTypesDictL2.ContainsKey(yesNoPlannedNAtopicId)) {
                        iTL2 = cmmcTopicIdsAndIssueTypesDictL2[yesNoPlannedNAtopicId];
                    }
                    if (cmmcTopicIdsAndIssueTypesDictL3.ContainsKey(yesNoPlannedNAtopicId)) {
                        iTL3 = cmmcTopicIdsAndIssueTypesDictL3[yesNoPlannedNAtopicId];
                    }

                    bool l1Result = false;
                    bool l2Result = false;
                    bool l3Result = false;
                    // Only issue types found for this topic overwrite cid's fields. A level with
                    // no entry keeps whatever value cid already had.
                    if (iTL1 != Issue.CMMCLevel1IssueType.None) {
                        cid.IssueLevel1Type = iTL1;
                    }
                    if (iTL2 != Issue.CMMCLevel2IssueType.None) {
                        cid.IssueLevel2Type = iTL2;
                    }
                    if (iTL3 != Issue.CMMCLevel3IssueType.None) {
                        cid.IssueLevel3Type = iTL3;
                    }
                    // The three level checks are separate ifs, so all of them run even after one
                    // succeeds. Each receives the same cid by ref and sees changes made by the
                    // earlier ones. A success at any level marks the answer as compensated.
                    if (Issue.isL1CmmcIssueMitigated(issueTypeString, compensatingWorksheet, 
                        ref cid, ad, sa, wifiScans, surveys, ovb,
                        networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails,
                        null, null)) {
                        l1Result = true;
                    }
                    if (Issue.isL2CmmcIssueMitigated(issueTypeString, compensatingWorksheet, ref cid,
                        ad, sa, wifiScans, surveys, ovb,
                        networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, 
                        null)) {
                        l2Result = true;
                    }
                    if (Issue.isL3CmmcIssueMitigated(issueTypeString, compensatingWorksheet, ref cid,
                        ad, sa, wifiScans, surveys, ovb,
                        networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails,
                        null)) {
                        l3Result = true;
                    }
                    if (l1Result || l2Result || l3Result) {
                        ccwLink = true;
                    }
                }

                // A compensated No is shown in compensating-control style with an asterisk and the
                // worksheet reference paragraph. An uncompensated No is shown in red bold without
                // the reference.
                if (ccwLink) {
                    AddParaCCWBold(doc, NoOutCcw + " *");
                    AddEmptyPara(doc);
                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1091", "* See "), IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw", true));
                }
                else {
                    AddParaRedBold(doc, NoOutCcw);
                }

                // Here the internal assessor comments come from the note attached to the answer
                // topic itself. The Planned branch instead reads the response of the separate
                // plannedInternalAccessorComments topic.
                string remediationTopicText = SurveyHelper.GetTopicOrFollowupTopicNote(survey, yesNoPlannedNAtopicId);
                if (!string.IsNullOrEmpty(remediationTopicText)) {
                    AddEmptyPara(doc);
                    AddPara(doc, InternalAssessorComments);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, remediationTopicText);
                }

                // riskTreatmentPlanText defaults to true. Callers pass false to leave out the Risk
                // Treatment Plan reference.
                if (riskTreatmentPlanText) {
                    AddEmptyPara(doc);
                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S358", "The issue is noted in the "),
         IL8NHelper._getstring(category, "S359", "Risk Treatment Plan") }, new List<string> { IL8NHelper._getstring(category, "S359", "Risk Treatment Plan") }, new List<string> { IL8NHelper._getstring(category, "S358", "The issue is noted in the "),
         IL8NHelper._getstring(category, "S359", "Risk Treatment Plan") }, new List<string> { "" }, null, true));
                }
            } else if (YesNoPlannedOrNa.ToUpper() == PLANNEDupper) {
                // Planned is always shown in red bold, with no compensating-control check, and
                // always ends with a reference to relevantWorksheetNameInternationalized.
                AddParaRedBold(doc, plannedOutput);
                var plannedTopicText = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, plannedInternalAccessorComments);
                if (!string.IsNullOrEmpty(plannedTopicText)) {
                    AddEmptyPara(doc);
                    AddPara(doc, InternalAssessorComments);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, plannedTopicText);
                }

                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S328", "The actions planned to meet this requirement noted in the "),
     relevantWorksheetNameInternationalized }, new List<string> { relevantWorksheetNameInternationalized }, new List<string> { IL8NHelper._getstring(category, "S328", "The actions planned to meet this requirement noted in the "),
     relevantWorksheetNameInternationalized }, new List<string> { "" }, null, true));
            } else if (YesNoPlannedOrNa.ToUpper() == NOTAPPLICABLEupper) {
                // Not Applicable writes a fixed statement, then the rationale topic's text if
                // present, then a reference to the worksheet where the rationale is recorded.
                AddPara(doc, IL8NHelper._getstring(category, "S331", "This control requirement is not applicable to our organization. Reference the rationale detailed below pertaining to this control requirement's non applicability."));

                string rationaleTopicText = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, rationaletopicId);
                if (!string.IsNullOrEmpty(rationaleTopicText)) {
                    AddEmptyPara(doc);
                    AddPara(doc, Rationale);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, rationaleTopicText);
                }

                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S333", "The documented rationale is noted in the "),
                relevantWorksheetNameInternationalized }, new List<string> { relevantWorksheetNameInternationalized }, new List<string> { IL8NHelper._getstring(category, "S333", "The documented rationale is noted in the "),
     relevantWorksheetNameInternationalized }, new List<string> { "" }, null, true));
            }
        }

        /// <summary>
        /// Appends the same "* See Compensating Control Worksheet" paragraph that
        /// InsertYesNoPlannedNA builds inline after each compensated answer, so wording changes
        /// should be made in both places.
        /// </summary>
        public static void AddParaSeeCCW(WordDocument doc) {
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S1091", "* See "), IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw", true));
        }

    }
}
