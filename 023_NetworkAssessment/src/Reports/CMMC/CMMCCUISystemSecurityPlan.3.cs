/*
 * Writes one control requirement's section of a CUI system security plan into a Word document. The
 * section has a two-cell heading table with the control number and text, a three-box Implemented /
 * Planned / Not Applicable table, and the paragraphs below it. InsertYesNoPlannedNACuiPlan turns
 * the survey answer for a topic into a YesNoPlannedNACuiResult and tests a "No" answer for
 * mitigation. A CMMC assessor checklist row can overrule that answer when the row gives a
 * different compliance string, which is compared with the output of ResultToString.
 * TheIssueIsNotedInThePlanOfActionAndMilestonesReport adds the closing reference paragraph.
 * Everything is appended to doc.Body in call order, so the order of the Add calls is the printed
 * order.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan
    {
        /// <summary>
        /// Builds the section for one requirement. Comparing maxlevel with requiredlevel decides
        /// whether the survey answer is used at all. numDotNumDotNum and numDotNumDotNumDesc fill
        /// the heading. yesNoPlannedNAtopicId names the survey topic whose answer and ".A", ".B"
        /// and ".C" follow-ups supply the text. cid is passed by ref, receives the topic's issue
        /// types and is handed on to the mitigation checks. A non-empty replaceMethodologyColonText
        /// replaces the "Methodology:" label.
        /// </summary>
        public static void InsertYesNoPlannedNACuiPlan(WordDocument doc, int maxlevel, int requiredlevel, string numDotNumDotNum, string numDotNumDotNumDesc,
            Survey.Model.Survey survey,
            string yesNoPlannedNAtopicId,
            Survey.Model.Survey compensatingWorksheet, ref CmmcIssueDetail cid,
            AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails,
            List<Issue.CMMCLevel1IssueType> depL1, List<Issue.CMMCLevel2IssueType> depL2, List<Issue.CMMCLevel3IssueType> depL3, string[] savedServices,
            CmmcIssueDetail oldIssueDetail = null, string replaceMethodologyColonText = "")
        {
            // Look for existing input.
            string inCompliance = "";
            // One checklist instance serves the compliance lookups just below, the IA008 and SC003
            // rows further down, and the log call made when the answer is overridden.
            CMMCAssessorChecklist cmmcAc = new CMMCAssessorChecklist();

            // A null or empty topic id leaves inCompliance empty, so the survey answer is later
            // used without any override. The TBD id and the "NIST 800 171 Scoring Supplement"
            // survey are skipped the same way.
            if (!string.IsNullOrEmpty(yesNoPlannedNAtopicId))
            {
                if (!yesNoPlannedNAtopicId.Equals(TOPICIDTBD) && survey.Name != "NIST 800 171 Scoring Supplement")
                {
                    // Each level is looked up only when its dependency list is non-empty and the
                    // topic id maps to an issue type at that level. The blocks run in the order
                    // L1, L2, L3. When a topic maps at more than one level, the last matching
                    // row's ColEInCompliance wins. For example, an id found in both the L1 and L3
                    // dictionaries ends with the L3 row's value.
                    if (depL1.Count > 0)
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            Issue.CMMCLevel1IssueType l1it = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1[yesNoPlannedNAtopicId];
                            // Only ColEInCompliance is kept from the returned row. The L1 row is
                            // the only one of the three that also receives savedServices.
                            CMMCAssessorChecklist.CMMCAssessorRow cmmcRow = cmmcAc.CreateL1Row(ad, sa, surveys, ovb, wifiScans, l1it, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", savedServices, depL1);
                            inCompliance = cmmcRow.ColEInCompliance;
                        }
                    }
                    // L2 takes the same path as L1 but without savedServices, and it overwrites
                    // any L1 value.
                    if (depL2.Count > 0)
                    {
                        if (depL2.Count > 0)
                        {
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                Issue.CMMCLevel2IssueType l2it = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2[yesNoPlannedNAtopicId];
                                CMMCAssessorChecklist.CMMCAssessorRow cmmcRow = cmmcAc.CreateL2Row(ad, sa, surveys, ovb, wifiScans, l2it, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", depL2);
                                inCompliance = cmmcRow.ColEInCompliance;
                            }
                        }
                    }
                    // L3 is checked last, so its value overwrites any L1 or L2 value for the same
                    // topic.
                    if (depL3.Count > 0)
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            Issue.CMMCLevel3IssueType l3it = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3[yesNoPlannedNAtopicId];
                            CMMCAssessorChecklist.CMMCAssessorRow cmmcRow = cmmcAc.CreateL3Row(ad, sa, surveys, ovb, wifiScans, l3it, "domainUnused", "cUnused", numDotNumDotNum + " " + numDotNumDotNumDesc, "eocWsUnused", depL3);
                            inCompliance = cmmcRow.ColEInCompliance;
                        }
                    }
                }
            }

            // These three notices replace every answer-based paragraph when the assessment level
            // is too low for the requirement; see the flags below.
            string l1RequiredString = IL8NHelper._getstring(category, "S457", "A CMMC Level 1 assessment cannot be used to examine or test compliance with this Level 2 control requirement.");
            string l2RequiredString = IL8NHelper._getstring(category, "S458", "A CMMC Level 1 assessment cannot be used to examine or test compliance with this Level 3 control requirement.");
            string l3RequiredString = IL8NHelper._getstring(category, "S459", "A CMMC Level 2 assessment cannot be used to examine or test compliance with this Level 3 control requirement.");

            // no-yes-plannedna
            bool requiredl1 = false;
            bool requiredl2 = false;
            bool requiredl3 = false;
            bool required = false;
            // Only three level pairs mark a requirement as out of reach. Required level 2 with max
            // level 1 sets requiredl1; required level 3 with max level 2 sets requiredl3; required
            // level 3 with max level 1 sets requiredl2. For example, requiredlevel 3 and maxlevel
            // 1 sets requiredl2: the survey is not read, no box is ticked, and the section prints
            // the S458 notice and then the Plan of Action reference. Any other pair, including
            // requiredlevel 1, leaves required false.
            if (requiredlevel == 2)
            {
                if (maxlevel == 1)
                {
                    requiredl1 = true;
                    required = true;
                }
            }
            if (requiredlevel == 3)
            {
                if (maxlevel == 2)
                {
                    requiredl3 = true;
                    required = true;
                }
                else if (maxlevel == 1)
                {
                    requiredl2 = true;
                    required = true;
                }
            }
            // All display strings are fetched up front from the localized category with English
            // defaults, even though each call prints only a few of them.
            string tstring = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S451", "Our organization has implemented this control requirement using the methodology presented below.");
            string tstring2 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S452", "Our organization has implemented this control requirement by using a Compensating Control. *");
            string tstring2a = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S453", "* See Compensating Control worksheet.");
            string tstring3 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S454", "Our organization has not implemented this control requirement.");
            string tstring4 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S455", "Our organization plans to implement this control requirement per the plan detailed below.");
            string tstring4a = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S456", "Plan to Meet Requirement:");
            string tstring5 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S178", "This control requirement is not applicable to our organization. Reference the rationale detailed below pertaining to this control requirement's non applicability.");
            string tstring5start = IL8NHelper._getstring(category, "S176", "The actions planned to meet this requirement noted in the ");
            string tstring5mid = IL8NHelper._getstring(category, "S177", "Plan of Action and Milestones Report");
            string tstringMethodologyColon = IL8NHelper._getstring(category, "S168", "Methodology:");
            string tstringAssessorCommentsColon = IL8NHelper._getstring(category, "S172", "Internal Assessor Comments:");
            string tstringRationaleColon = IL8NHelper._getstring(category, "S17800", "Rationale:");

            // Worked example of the derived ids. A numDotNumDotNum of "3.1.1" gives the heading
            // "3.1.1.". The topic id "AC020" gives the follow-up ids "AC020.A" (methodology),
            // "AC020.B" (plan) and "AC020.C" (rationale).
            string numDotNum24 = numDotNumDotNum + ".";
            string topicId_NYPN_Methodology = yesNoPlannedNAtopicId + ".A";
            string topicId_NYPN_Plan = yesNoPlannedNAtopicId + ".B";
            string topicId_NYPN_Rationale = yesNoPlannedNAtopicId + ".C";


            // Single row table for Control Number and Control Text
            Table table = OfficeWordAPIUtil.BasicTable();

            // A single black color object is shared by every run in both tables.
            RunContentColor rcc = new RunContentColor(new Color(System.Drawing.Color.Black));

            // The heading row splits its width 10% / 90% between the number and the requirement
            // text. The number run is larger (24 against 20) and is set explicitly to not bold.
            Run run1 = new Run(numDotNum24);
            run1.FontSize = 24;
            run1.Bold = Independentsoft.Office.ExtendedBoolean.False;
            run1.Color = rcc;
            Paragraph para1 = new Paragraph();
            para1.Add(run1);
            Cell cell1 = new Cell();
            cell1.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 10);
            cell1.Add(para1);

            Run run2 = new Run(numDotNumDotNumDesc);
            run2.FontSize = 20;
            run2.Color = rcc;
            Paragraph para2 = new Paragraph();
            para2.Add(run2);
            Cell cell2 = new Cell();
            cell2.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 90);
            cell2.Add(para2);

            Row row = new Row();
            row.Add(cell1);
            row.Add(cell2);

            table.Add(row);

            // The heading table is appended before anything else, so it leads the section even for
            // out-of-level requirements.
            doc.Body.Add(table);

            // 3 cell Y/N/NA table
            Symbol cb = new Symbol();
            // cb is the unticked box and checkedCb the ticked one, both in Wingdings 2. The same
            // two symbol objects are added to all three label runs.
            cb.Character = "A3";
            cb.Font = "Wingdings 2";
            Symbol checkedCb = new Symbol();
            checkedCb.Character = "52";
            checkedCb.Font = "Wingdings 2";

            // All three flags start false. So when the requirement is out of level, or the result
            // is None or an unmitigated No, the table shows three empty boxes.
            bool yesChecked = false;
            bool plannedChecked = false;
            bool naChecked = false;
            YesNoPlannedNACuiResult yesno = YesNoPlannedNACuiResult.None;
            // The survey answer is read only when the requirement is within the assessed level.
            if (!required)
            {
                // The answer is compared by upper-casing it. An answer matching none of YES, NO,
                // PLANNED or NOT APPLICABLE leaves yesno as None.
                string yesNoPlannedResponse = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicResponse(survey, yesNoPlannedNAtopicId);
                if (yesNoPlannedResponse.ToUpper() == "YES")
                {
                    yesno = YesNoPlannedNACuiResult.Yes;
                }
                else if (yesNoPlannedResponse.ToUpper() == "NO")
                {
                    // Only make this check if we are definitely looking at a CMMC topic
                    bool mitigated = false;
                    // Mitigation is tested only outside the scoring supplement survey and only for
                    // topic ids with an issue-type string. In every other case a No ends as
                    // NoUnmitigated.
                    if (survey.Name != "NIST 800 171 Scoring Supplement")
                    {
                        if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypeStringsDict.ContainsKey(yesNoPlannedNAtopicId))
                        {
                            string uniqueIssueTypeString = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypeStringsDict[yesNoPlannedNAtopicId];
                            Issue.CMMCLevel1IssueType l1pi = Issue.CMMCLevel1IssueType.None;
                            Issue.CMMCLevel2IssueType l2pi = Issue.CMMCLevel2IssueType.None;
                            Issue.CMMCLevel3IssueType l3pi = Issue.CMMCLevel3IssueType.None;
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                l1pi = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL1[yesNoPlannedNAtopicId];
                            }
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                l2pi = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL2[yesNoPlannedNAtopicId];
                            }
                            if (CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3.ContainsKey(yesNoPlannedNAtopicId))
                            {
                                l3pi = CMMCEoCHelperNA.cmmcTopicIdsAndIssueTypesDictL3[yesNoPlannedNAtopicId];
                            }

                            bool l1mitigated = false;
                            bool l2mitigated = false;
                            bool l3mitigated = false;
                            // The topic's issue types are written into cid before the mitigation
                            // checks, because cid is passed by ref into each of them. A level with
                            // no mapping leaves cid's existing value for that level unchanged.
                            if (l1pi != Issue.CMMCLevel1IssueType.None)
                            {
                                cid.IssueLevel1Type = l1pi;
                            }
                            if (l2pi != Issue.CMMCLevel2IssueType.None)
                            {
                                cid.IssueLevel2Type = l2pi;
                            }
                            if (l3pi != Issue.CMMCLevel3IssueType.None)
                            {
                                cid.IssueLevel3Type = l3pi;
                            }

                            // All three checks run even after one succeeds, each with the same
                            // issue-type string, compensating worksheet and detail lists, so each
                            // one may update cid and those lists. A single success at any level is
                            // enough to count the No as mitigated.
                            if (Issue.isL1CmmcIssueMitigated(uniqueIssueTypeString, compensatingWorksheet, ref cid, ad, sa, wifiScans,
                              surveys, ovb, networkIssues, securityIssues,
                              badItemsDetailsWithoutMitigated, mitigatedItemsDetails,
                              null, null
                              ))
                            {
                                l1mitigated = true;
                            }
                            if (Issue.isL2CmmcIssueMitigated(uniqueIssueTypeString, compensatingWorksheet, ref cid, ad, sa, wifiScans,
                              surveys, ovb, networkIssues, securityIssues,
                              badItemsDetailsWithoutMitigated, mitigatedItemsDetails,
                              null
                              ))
                            {
                                l2mitigated = true;
                            }
                            if (Issue.isL3CmmcIssueMitigated(uniqueIssueTypeString, compensatingWorksheet, ref cid, ad, sa, wifiScans,
                              surveys, ovb, networkIssues, securityIssues,
                              badItemsDetailsWithoutMitigated, mitigatedItemsDetails,
                              null))
                            {
                                l3mitigated = true;
                            }

                            if ((l1mitigated || l2mitigated || l3mitigated))
                            {
                                mitigated = true;
                            }
                        }
                    }

                    // A mitigated No becomes NoMitigated. That result ticks the Implemented box
                    // and is later printed as implemented through a compensating control.
                    if (mitigated)
                    {
                        yesno = YesNoPlannedNACuiResult.NoMitigated;
                    }
                    else
                    {
                        yesno = YesNoPlannedNACuiResult.NoUnmitigated;
                    }
                }
                else if (yesNoPlannedResponse.ToUpper() == "PLANNED")
                {
                    yesno = YesNoPlannedNACuiResult.Planned;
                }
                else if (yesNoPlannedResponse.ToUpper() == "NOT APPLICABLE")
                {
                    yesno = YesNoPlannedNACuiResult.NotApplicable;
                }

                // The result is turned into checklist wording so it can be compared with
                // inCompliance. For example, survey "Yes" gives the Yes wording. If inCompliance
                // held the wording ResultToString gives for NoMitigated instead, the difference is
                // logged and the checklist wording replaces the survey's. StringToResult then
                // turns that wording into the result that drives the boxes and text below.
                string yesnoString = "";
                yesnoString = CMMCCUISystemSecurityPlan.ResultToString(yesno);
                string yesnoStringOrig = yesnoString;

                // With no checklist value (empty inCompliance), the survey result goes through the
                // string round trip unchanged in wording.
                if (!string.IsNullOrEmpty(inCompliance))
                {
                    if (!yesnoString.Equals(inCompliance))
                    {
                        cmmcAc.LogCMMCAC("AFTERNAMSAM IN COMPLIANCE CHANGED: " + numDotNumDotNum + " " + inCompliance + "\n");
                        yesnoString = inCompliance;
                    }
                }
                yesno = CMMCCUISystemSecurityPlan.StringToResult(yesnoString);
                // NoMitigated ticks the Implemented box just like Yes. NoUnmitigated and None tick
                // nothing, since the table has no No column.
                if (yesno == YesNoPlannedNACuiResult.Yes)
                {
                    yesChecked = true;
                }
                else if (yesno == YesNoPlannedNACuiResult.NoMitigated)
                {
                    yesChecked = true;
                }
                else if (yesno == YesNoPlannedNACuiResult.Planned)
                {
                    plannedChecked = true;
                }
                else if (yesno == YesNoPlannedNACuiResult.NotApplicable)
                {
                    naChecked = true;
                }
            }

            Run yesRun1 = new Run();
            Run plannedRun1 = new Run();
            Run naRun1 = new Run();

            // Each box is two runs: a symbol run and a label run that starts with a space. This
            // keeps the symbol apart from the localized label.
            Run yesRun2 = new Run(" " + IL8NHelper._getstring(category, "S163", "Implemented"));
            Run plannedRun2 = new Run(" " + IL8NHelper._getstring(category, "S164", "Planned to be Implemented"));
            Run naRun2 = new Run(" " + IL8NHelper._getstring(category, "S165", "Not Applicable"));

            // The flags are set in one if/else chain, so at most one of them is true and at most
            // one box gets checkedCb.
            if (yesChecked)
            {
                yesRun1.Add(checkedCb);
            }
            else
            {
                yesRun1.Add(cb);
            }
            if (plannedChecked)
            {
                plannedRun1.Add(checkedCb);
            }
            else
            {
                plannedRun1.Add(cb);
            }
            if (naChecked)
            {
                naRun1.Add(checkedCb);
            }
            else
            {
                naRun1.Add(cb);
            }

            Paragraph yesPara = new Paragraph();
            Paragraph plannedPara = new Paragraph();
            Paragraph naPara = new Paragraph();

            yesRun1.Color = rcc;
            yesRun2.Color = rcc;

            plannedRun1.Color = rcc;
            plannedRun2.Color = rcc;

            naRun1.Color = rcc;
            naRun2.Color = rcc;

            yesPara.Add(yesRun1);
            yesPara.Add(yesRun2);

            plannedPara.Add(plannedRun1);
            plannedPara.Add(plannedRun2);

            naPara.Add(naRun1);
            naPara.Add(naRun2);

            Cell yesCell = new Cell();
            // The widths 34, 33 and 33 percent together cover the full table width.
            yesCell.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 34);
            yesCell.Add(yesPara);

            Cell plannedCell = new Cell();
            plannedCell.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 33);
            plannedCell.Add(plannedPara);

            Cell naCell = new Cell();
            naCell.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 33);
            naCell.Add(naPara);

            Row yesNoPlannedNArow = new Row();
            yesNoPlannedNArow.Add(yesCell);
            yesNoPlannedNArow.Add(plannedCell);
            yesNoPlannedNArow.Add(naCell);

            Table yesNoPlannedNAtable = OfficeWordAPIUtil.BasicTable();

            yesNoPlannedNAtable.Add(yesNoPlannedNArow);

            // An empty paragraph separates the heading table from the box table, so the two tables
            // are not placed directly against each other.
            AddEmptyPara(doc);
            doc.Body.Add(yesNoPlannedNAtable);

            // The label override is applied before the branches below. Only the Yes branch reads
            // tstringMethodologyColon.
            if (!string.IsNullOrEmpty(replaceMethodologyColonText))
            {
                tstringMethodologyColon = replaceMethodologyColonText;
            }

            AddEmptyPara(doc);
            // The out-of-level notices come first in the chain, so they take the place of every
            // answer-based paragraph. Because required also skipped the survey, yesno is still
            // None in these cases. When yesno is None and the requirement is in level, no branch
            // matches and nothing follows this empty paragraph.
            if (requiredl1)
            {
                AddParaRedBold(doc, l1RequiredString);
                AddEmptyPara(doc);
                CMMCCUISystemSecurityPlan.TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (requiredl2)
            {
                AddParaRedBold(doc, l2RequiredString);
                AddEmptyPara(doc);
                CMMCCUISystemSecurityPlan.TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (requiredl3)
            {
                AddParaRedBold(doc, l3RequiredString);
                AddEmptyPara(doc);
                CMMCCUISystemSecurityPlan.TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (yesno == CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult.Yes)
            {
                // For Yes, the methodology block appears only when the ".A" follow-up has a
                // response. The AC020, IA008 and SC003 extras are nested inside that block, so
                // they are also skipped when the methodology is empty.
                AddPara(doc, tstring);
                string yesNoPlannedMethodology = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicResponse(survey, topicId_NYPN_Methodology);
                if (!string.IsNullOrEmpty(yesNoPlannedMethodology))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, tstringMethodologyColon);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, yesNoPlannedMethodology);

                    // AC020 adds a sentence pointing to the user access review worksheet. Only the
                    // worksheet name is in the underline list.
                    if (yesNoPlannedNAtopicId == "AC020")
                    {
                        AddEmptyPara(doc);
                        List<string> parts = new List<string>() { IL8NHelper._getstring(category, "S18600", "Refer to the "),
                                                    IL8NHelper._getstring(category, "S18601", "User Access Review Worksheet"),
                                                    IL8NHelper._getstring(category, "S18602", " supporting document containing a list of users authorized to access CUI") };
                        List<string> underlineOnly = new List<string>() { IL8NHelper._getstring(category, "S18601", "User Access Review Worksheet") };
                        // The null style argument and the empty italics list differ from the
                        // compensating-control footnotes below, which pass "ccw".
                        doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(parts, underlineOnly, new List<string>(), new List<string>() { "" }, null, true));
                    }

                    // IA008 reads its ".D" follow-up and prints it under an MFA heading, styled by
                    // the answer. The full answer is italic. A partial answer is orange bold or
                    // compensating-control bold. "Neither" is red bold or compensating-control
                    // bold. Any other text is plain italic.
                    if (yesNoPlannedNAtopicId == "IA008")
                    {
                        // Special additional wording requirement for IA008
                        string response = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "IA008.D");
                        if (!string.IsNullOrEmpty(response))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S460", "MFA Implementation:"));
                            AddEmptyPara(doc);

                            if (response.Equals("Remote, privileged, and non-privileged users"))
                            {
                                AddParaItalics(doc, response);
                            }
                            else if (response.Equals("Remote and privileged users only"))
                            {
                                // add CmmcChecklist.xlsx
                                CMMCAssessorChecklist.CMMCAssessorRow newRow;
                                // The partial answer is scored through its own level-3 issue type,
                                // with a null dependency list. The compensating-control form is
                                // used only when that row's compliance equals YESWCCW_STRING. That
                                // form adds an asterisk to the response and a footnote pointing to
                                // the Compensating Control Worksheet.
                                Issue.CMMCLevel3IssueType l3it = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial;
                                newRow = cmmcAc.CreateL3Row(ad, sa, surveys, ovb, wifiScans, l3it, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string inCompliance3 = newRow.ColEInCompliance;
                                if (inCompliance3.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    // Has CCW that is being used.
                                    AddParaCCWBold(doc, response + " *");
                                    AddEmptyPara(doc);
                                    List<string> parts = new List<string>() { IL8NHelper._getstring(category, "S1091", "* See "),
                                                    IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet")
                                                  };
                                    List<string> underlineOnly = new List<string>() { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") };
                                    List<string> italicsOnly = new List<string>() { "" };
                                    List<string> orangeOnly = new List<string>() { "" };
                                    doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(parts, underlineOnly, italicsOnly, orangeOnly, "ccw", true));
                                }
                                else
                                {
                                    // With no compensating control in use, the partial answer is
                                    // shown in orange bold instead.
                                    OfficeWordAPIUtil.AddParaOrangeBold(doc, response);
                                }
                            }
                            else if (response.Equals("Neither of the above"))
                            {
                                // Failure
                                Issue.CMMCLevel3IssueType l3it = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither;
                                // "Neither" is scored the same way through its own level-3 issue
                                // type. Either way the printed text is
                                // CMMCEoCHelperNA.replaceNeitherTextIA008, not the raw response.
                                CMMCAssessorChecklist.CMMCAssessorRow newRow = cmmcAc.CreateL3Row(ad, sa, surveys, ovb, wifiScans, l3it, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string inCompliance3 = newRow.ColEInCompliance;
                                if (inCompliance3.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    // Has CCW that is being used.
                                    AddParaCCWBold(doc, CMMCEoCHelperNA.replaceNeitherTextIA008 + " *");
                                    AddEmptyPara(doc);
                                    List<string> parts = new List<string>() { IL8NHelper._getstring(category, "S1091", "* See "),
                                                    IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet")
                                                  };
                                    List<string> underlineOnly = new List<string>() { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") };
                                    List<string> italicsOnly = new List<string>() { "" };
                                    List<string> orangeOnly = new List<string>() { "" };
                                    doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(parts, underlineOnly, italicsOnly, orangeOnly, "ccw", true));
                                }
                                else
                                {
                                    // Red Bold - Failure
                                    AddParaRedBold(doc, CMMCEoCHelperNA.replaceNeitherTextIA008);
                                }
                            }
                            else
                            {
                                // Unexpected response - at least print the respose.
                                AddParaItalics(doc, response);
                            }
                        }
                    }
                    // SC003 follows the same pattern with its ".D" follow-up under a cryptography
                    // heading. Full validation is italic. Partial validation is scored through its
                    // own level-3 row. The three failing answers are red bold with no checklist
                    // lookup.
                    if (yesNoPlannedNAtopicId == "SC003")
                    {
                        // Special additional wording requirement for SC003
                        string response = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, "SC003.D");
                        if (!string.IsNullOrEmpty(response))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S461", "Cryptography Implementation:"));
                            AddEmptyPara(doc);

                            if (response.Equals("Fully FIPS validated"))
                            {
                                AddParaItalics(doc, response);
                            }
                            else if (response.Equals("Partially FIPS validated"))
                            {
                                // add CmmcChecklist.xlsx
                                CMMCAssessorChecklist.CMMCAssessorRow newRow;
                                // As with IA008, compensating-control bold and the worksheet
                                // footnote are used only when this row's compliance equals
                                // YESWCCW_STRING; otherwise the answer is orange bold.
                                Issue.CMMCLevel3IssueType l3it = Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial;
                                newRow = cmmcAc.CreateL3Row(ad, sa, surveys, ovb, wifiScans, l3it, "domainUnused", "cUnused", "numDotNumDotNumUnused numDotNumDotNumDescUnused", "eocWsUnused", null);
                                string inCompliance3 = newRow.ColEInCompliance;
                                if (inCompliance3.Equals(CMMCAssessorChecklist.YESWCCW_STRING()))
                                {
                                    // Has CCW that is being used.
                                    AddParaCCWBold(doc, response + " *");
                                    AddEmptyPara(doc);
                                    List<string> parts = new List<string>() { IL8NHelper._getstring(category, "S1091", "* See "),
                                                    IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet")
                                                  };
                                    List<string> underlineOnly = new List<string>() { IL8NHelper._getstring(category, "S1092", "Compensating Control Worksheet") };
                                    List<string> italicsOnly = new List<string>() { "" };
                                    List<string> orangeOnly = new List<string>() { "" };
                                    doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(parts, underlineOnly, italicsOnly, orangeOnly, "ccw", true));
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddParaOrangeBold(doc, response);
                                }
                            }
                            else if (response.Equals("Not FIPS validated"))
                            {
                                // Failures
                                AddParaRedBold(doc, response);
                            }
                            else if (response.Equals("CUI not protected by cryptography"))
                            {
                                // Failures
                                AddParaRedBold(doc, response);
                            }
                            else if (response.Equals("None of the above"))
                            {
                                // Failures
                                AddParaRedBold(doc, response);
                            }
                            else
                            {
                                // Unexpected response - at least print the respose.
                                AddParaItalics(doc, response);
                            }
                        }
                    }
                }
            }
            else if (yesno == CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult.NoMitigated)
            {
                // NoMitigated prints the compensating-control sentence in compensating-control
                // bold, followed by the footnote that points to the worksheet. No methodology and
                // no Plan of Action paragraph is added.
                string tstring2res = tstring2;
                AddParaCCWBold(doc, tstring2res);
                AddEmptyPara(doc);
                AddPara(doc, tstring2a);
            }
            else if (yesno == CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult.NoUnmitigated)
            {
                // NoUnmitigated prints its sentence in red bold and ends with the Plan of Action
                // reference in every case.
                string tstring3res = tstring3;
                AddParaRedBold(doc, tstring3res);
                // The assessor comments come from the topic's note, not from a follow-up response.
                string yesNoPlannedCommentReason = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicNote(survey, yesNoPlannedNAtopicId);
                if (!string.IsNullOrEmpty(yesNoPlannedCommentReason))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, tstringAssessorCommentsColon);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, yesNoPlannedCommentReason);
                }
                AddEmptyPara(doc);
                CMMCCUISystemSecurityPlan.TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (yesno == CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult.Planned)
            {
                // Planned prints its sentence in red bold. It adds the ".B" follow-up as the plan
                // when present, then a Plan of Action sentence.
                string tstring4res = tstring4;
                AddParaRedBold(doc, tstring4res);
                string yesNoPlannedMethodology = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicResponse(survey, topicId_NYPN_Plan);
                if (!string.IsNullOrEmpty(yesNoPlannedMethodology))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, tstring4a);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, yesNoPlannedMethodology);
                }

                // Now add the "see plan of action blah blah" paragraph.
                AddEmptyPara(doc);

                // In the Plan of Action sentence both parts are italic and only the report name is
                // underlined. Its lead-in wording (S176) differs from the S173 wording used for
                // failed requirements.
                List<string> parts = new List<string>() { tstring5start, tstring5mid };
                List<string> underlineOnly = new List<string>() { tstring5mid };
                List<string> italicsOnly = new List<string>() { tstring5start, tstring5mid };
                List<string> orangeOnly = new List<string>() { "" };
                doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(parts, underlineOnly, italicsOnly, orangeOnly, null, true));
            }
            else if (yesno == CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult.NotApplicable)
            {
                // Not Applicable prints the plain statement. When the ".C" follow-up has a
                // response, that response is added as the rationale.
                string tstring5res = tstring5;
                AddPara(doc, tstring5res);
                string yesNoPlannedCommentReason = SurveyHelper.GetTopicOrFollowupTopicResponse(survey, topicId_NYPN_Rationale);
                if (!string.IsNullOrEmpty(yesNoPlannedCommentReason))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, tstringRationaleColon);
                    AddEmptyPara(doc);
                    AddParaItalics(doc, yesNoPlannedCommentReason);
                }
            }
        }
        // Used when a requirement is FAILS and un-mitigated.
        public static void TheIssueIsNotedInThePlanOfActionAndMilestonesReport(WordDocument doc)
        {
            // Builds one two-part paragraph: the lead-in and the report name. Both parts are
            // italic and only the name is underlined. The arguments match the Planned branch's
            // call except for the lead-in text.
            string tstring5start = IL8NHelper._getstring(category, "S173", "The issue is noted in the ");
            string tstring5mid = IL8NHelper._getstring(category, "S174", "Plan of Action and Milestones Report");
            doc.Body.Add(CMMCCUISystemSecurityPlan.GetSpecialFormattingParagraphAddPeriod(
                            new List<string>() { tstring5start, tstring5mid },
                            new List<string>() { tstring5mid },
                            new List<string>() { tstring5start, tstring5mid },
                            new List<string>() { "" },
                            null, true));
        }

        /// <summary>
        /// Maps a result to checklist wording, read from the "CMMCAssessorChecklist" category
        /// rather than this class's category. InsertYesNoPlannedNACuiPlan compares this output
        /// directly with a checklist row's ColEInCompliance.
        /// </summary>
        public static string ResultToString(CMMCCUISystemSecurityPlan.YesNoPlannedNACuiResult result)
        {
            string yesString = IL8NHelper._getstring("CMMCAssessorChecklist", "S213", "Yes");
            string noString = IL8NHelper._getstring("CMMCAssessorChecklist", "S214", "No");
            string naString = IL8NHelper._getstring("CMMCAssessorChecklist", "S215", "N/A");
            string plannedString = IL8NHelper._getstring("CMMCAssessorChecklist", "S217", "Planned");
            string yesCCWstring = IL8NHelper._getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW");

            string value = "";
            // NoMitigated returns the "Yes w/CCW" wording and NoUnmitigated returns "No". None, or
            // any value not listed, returns the empty string.
            if (result == YesNoPlannedNACuiResult.Yes)
            {
                value = yesString;
            }
            else if (result == YesNoPlannedNACuiResult.NoMitigated)
            {
                value = yesCCWstring;
            }
            else if (result == YesNoPlannedNACuiResult.NoUnmitigated)
            {
                value = noString;
            }
            else if (result == YesNoPlannedNACuiResult.Planned)
            {
                value = plannedString;
            }
            else if (result == YesNoPlannedNACuiResult.NotApplicable)
            {
                value = naString;
            }
            return value;
        }
    }
}
