/*
 * Writes parts of a System Security Plan Word document: three overview-section writers and a
 * writer for one requirement's status entry. InsertYesNoPlannedNASspPlan finds the assessment
 * requirement for the active standard and sorts it into a YesNoPlannedNAResult. It then draws a
 * number/description table and a three-cell status row, and writes text that depends on that
 * result. AddCommentsAndAttachments and AddCommentText are the shared helpers that turn comment
 * text and attachment lists into paragraphs. Everything is appended to doc.Body as it is produced,
 * so the order of calls inside each method is the order of content in the finished document.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        /// <summary>
        /// Writes the CMMC 2.13 Level 2 overview as four blocks, each after an empty paragraph: the
        /// assessment statement, the plan summary (shared key S44), a mixed-format sentence built
        /// from pieces, and the supplement statement. Only the standard-specific keys (S490, S491,
        /// S492) differ from the two NIST versions below.
        /// </summary>
        public static void OverviewSectionTextCmmc213Level2(WordDocument doc)
        {
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S490", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the CMMC 2.13 - Level 2 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

            AddEmptyPara(doc);

            // The first list holds the sentence pieces in reading order, and the second repeats
            // three of them under the same keys. Changing a key or text in one list without the
            // other makes the two lists disagree. How each list is formatted and how the period is
            // added is decided by GetSpecialFormattingParagraphAddPeriod.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
            new List<string>() {
                        _getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                        _getstring(category, "S491", "CMMC 2.13"),
                        "",
                        "",
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5001", " and "),
                        _getstring(category, "S5002", "Assessment Report"),
                        _getstring(category, "S47", "). Issues are noted in the "),
                        _getstring(category, "S48", "Plan of Action and Milestones report") },
            new List<string>()
            {
                        _getstring(category, "S491", "CMMC 2.13"),
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5002", "Assessment Report"),
            },
            new List<string>() { "" },
                      new List<string>() { "" },
            null, true));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S492", "This document supplements the Risk Analysis, Risk Treatment Plan, and CMMC 2.13 - Level 2 NIST SP 800-171 DoD Assessment Scoring report and offers substantiation and verification of compliance with control requirements."));
        }


        /// <summary>
        /// Same four-block layout as the CMMC 2.13 version, with the NIST 800-171 keys S51004,
        /// S51005 and S51007 in place of the CMMC ones. The S44 summary paragraph and the
        /// checklist, report and plan-of-action pieces are shared with the other two overview
        /// writers.
        /// </summary>
        public static void OverviewSectionTextNist800171(WordDocument doc)
        {
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S51004", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the NIST 800-171 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

            AddEmptyPara(doc);

            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
            new List<string>() {
                        _getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                        _getstring(category, "S51005", "NIST 800-171"),
                        "",
                        "",
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5001", " and "),
                        _getstring(category, "S5002", "Assessment Report"),
                        _getstring(category, "S47", "). Issues are noted in the "),
                        _getstring(category, "S48", "Plan of Action and Milestones report") },
            new List<string>()
            {
                        _getstring(category, "S51005", "NIST 800-171"),
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5002", "Assessment Report"),
            },
            new List<string>() { "" },
                      new List<string>() { "" },
            null, true));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S51007", "This document supplements the Risk Analysis, Risk Treatment Plan, and NIST SP 800-171 DoD Assessment Scoring report and offers substantiation and verification of compliance with control requirements."));
        }


        /// <summary>
        /// Identical to OverviewSectionTextNist800171 except for the standard name in the
        /// mixed-format sentence (key S51006). The opening and closing paragraphs use the same
        /// 800-171 keys, so a change to those keys affects both sections.
        /// </summary>
        public static void OverviewSectionTextNist800171A(WordDocument doc)
        {
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S51004", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the NIST 800-171 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

            AddEmptyPara(doc);

            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
            new List<string>() {
                        _getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                        _getstring(category, "S51006", "NIST 800-171A"),
                        "",
                        "",
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5001", " and "),
                        _getstring(category, "S5002", "Assessment Report"),
                        _getstring(category, "S47", "). Issues are noted in the "),
                        _getstring(category, "S48", "Plan of Action and Milestones report") },
            new List<string>() {
                        _getstring(category, "S51006", "NIST 800-171A"),
                        _getstring(category, "S50", " Assessor Checklist"),
                        _getstring(category, "S5002", "Assessment Report"),
            },
            new List<string>() { "" },
                      new List<string>() { "" },
            null, true));

            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S51007", "This document supplements the Risk Analysis, Risk Treatment Plan, and NIST SP 800-171 DoD Assessment Scoring report and offers substantiation and verification of compliance with control requirements."));
        }

        /// <summary>
        /// Writes one requirement entry in this order: a header table, an empty paragraph, the
        /// status row, an empty paragraph, the result-specific text, and then any internal
        /// controls. The requirement is looked up by cmmc213Requirement, cmmcReq or nistReq
        /// depending on the active standard. cmmcReq is also read again for the CMMC 2.0 Level 1
        /// "L1" check, so it must not be null when that standard is active.
        /// </summary>
        public static void InsertYesNoPlannedNASspPlan(WordDocument doc, string numDotNumDotNum, string numDotNumDotNumDesc, SSPAssessmentVariables reportVariables, string cmmcReq, string nistReq, string cmmc213Requirement = "")
        {
            // Starts as an empty issue and is replaced only on the "Not Addressed" path. The
            // Planned, NotApplicable and Partially branches read its Milestones and
            // ChangesToMilestones whichever way the result was reached.
            Util.StandardsIssue issue = new Util.StandardsIssue();
            string response_02 = _getstring(category, "S451", "Our organization has implemented this control requirement using the methodology presented below.");
            string response_03 = _getstring(category, "S452", "Our organization has implemented this control requirement. *");
            string response_03_b = _getstring(category, "S453", "* See the Plan of Action and Milestones");
            string response_04 = _getstring(category, "S454", "Our organization has not implemented this control requirement.");
            string response_05 = _getstring(category, "S455", "Our organization plans to implement this control requirement per the plan detailed below.");
            string response_05_a = _getstring(category, "S456", "Plan to Meet Requirement:");

            string response_15 = _getstring(category, "S178", "This control requirement is not applicable to our organization. Reference the rationale detailed below pertaining to this control requirement's non applicability.");
            string response_16 = _getstring(category, "S489", "This requirement is Partially Implemented, as documented in the Plan of Action and Milestones.");

            string response_17 = _getstring(category, "S176", "The actions planned to meet this requirement noted in the ");
            string response_17_a = _getstring(category, "S177", "Plan of Action and Milestones Report");

            string Action_Plan_Milestones = _getstring(category, "S168", "Action Plan Milestones:");
            string Changes_To_Action_Plan_Milestones = _getstring(category, "S16800", "Changes to Action Plan Milestones:");
            string comments = _getstring(category, "S172", "Comments:");
            string exhibits = _getstring(category, "S17200", "Exhibits:");
            string itGlue = _getstring(category, "S17201", "Documents in IT Glue:");
            string issueNone = _getstring(category, "S17202", "No action plan documented.");
            string issueNoComments = _getstring(category, "S17203", "No comments.");

            string cmmcNotRequired = _getstring(category, "S481", "This security requirement is not required nor applicable when implementing the CMMC 2.0 - Level 1 control requirements.");

            // The number cell shows the id with a trailing period, e.g. "3.1.1" becomes "3.1.1.".
            string response_number = numDotNumDotNum + ".";

            // Header table of one row: the number cell takes 10 percent of the width and the
            // description 90 percent. It goes into the document before any status is worked out.
            Table tbl_Req = OfficeWordAPIUtil.BasicTable();

            // One black colour object is shared by every run in the header and status row.
            RunContentColor rcc = new RunContentColor(new Independentsoft.Office.Word.Color(System.Drawing.Color.Black));

            Run number = new Run(response_number) { FontSize = 24, Bold = Independentsoft.Office.ExtendedBoolean.False, Color = rcc };
            Paragraph strNumberPs = new Paragraph();
            strNumberPs.Add(number);
            Cell strNumberCell = new Cell() { Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 10) };
            strNumberCell.Add(strNumberPs);

            Run number_desc = new Run(numDotNumDotNumDesc) { FontSize = 20, Color = rcc };
            Paragraph strNumberPs_desc = new Paragraph();
            strNumberPs_desc.Add(number_desc);
            Cell strNumberCell_desc = new Cell() { Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 90) };
            strNumberCell_desc.Add(strNumberPs_desc);
            Row rowstrNumber = new Row();
            rowstrNumber.Add(strNumberCell);
            rowstrNumber.Add(strNumberCell_desc);
            tbl_Req.Add(rowstrNumber);
            doc.Body.Add(tbl_Req);

            // Each of the three status cells gets either the symbol named check or the symbol
            // named cross, chosen from the flags below.
            Symbol check = new Symbol() { Character = "52", Font = "Wingdings 2" };
            Symbol cross = new Symbol() { Character = "A3", Font = "Wingdings 2" };

            // Each flag drives one status cell. The if-chain that sets them is exclusive, so at
            // most one cell shows check.
            bool yesPoam = false;
            bool planned = false;
            bool NA = false;

            // Every branch of the classification below assigns a value, so None never reaches the
            // output stage.
            YesNoPlannedNAResult yesNoPlannedNAResult = YesNoPlannedNAResult.None;

            Util.AssessmentRequirementsItem req = new Util.AssessmentRequirementsItem();

            // For CMMC 2.13 Level 2, a non-empty cmmc213Requirement wins; otherwise cmmcReq is
            // used. For a standard matched by none of these tests, no lookup runs and req keeps
            // the item created above.
            if (reportVariables.standard.IsCmmc213Level2())
            {
                if (!string.IsNullOrEmpty(cmmc213Requirement))
                {
                    // FirstOrDefault yields null when no requirement has this id; the null check
                    // below handles that case.
                    req = reportVariables.requirements
                       .Where(x => x.RequirementObj.RequirementId == cmmc213Requirement)
                       .FirstOrDefault();
                }
                else
                {
                    req = reportVariables.requirements
                       .Where(x => x.RequirementObj.RequirementId == cmmcReq)
                       .FirstOrDefault();
                }
                
            }
            else if (reportVariables.standard.IsCmmc20Level1() || reportVariables.standard.IsCmmc20Level2())
            {
                // Both CMMC 2.0 levels look up by cmmcReq; Level 1 additionally filters by id
                // further down.
                req = reportVariables.requirements
                   .Where(x => x.RequirementObj.RequirementId == cmmcReq)
                   .FirstOrDefault();
            }
            else if (reportVariables.standard.IsNist800171() || reportVariables.standard.IsNist800171A())
            {
                // NIST 800-171 and 800-171A share the nistReq id.
                req = reportVariables.requirements
                   .Where(x => x.RequirementObj.RequirementId == nistReq)
                   .FirstOrDefault();
            }

            // A requirement that was not found becomes an item with Response "N/A" and empty
            // lists. It then falls to the NotApplicable branch, and the Count checks on
            // Attachments and Controls later see zero.
            if(req == null)
            {
                req = new Util.AssessmentRequirementsItem();
                req.Response = "N/A";
                req.Attachments = new List<Util.Attachment>();
                req.Controls = new List<AssessmentControlItem>();
            }

            // Responses are matched by exact, case-sensitive Equals against these three strings;
            // anything else is NotApplicable.
            if (req.Response.Equals("Addressed"))
            {
                yesNoPlannedNAResult = YesNoPlannedNAResult.Yes;
            }
            else if (req.Response.Equals("Addressed by Controls"))
            {
                // Yes only when every control's response is exactly "Yes, Fully"; any other
                // response counts against it. E.g. "Yes, Fully", "Yes, Fully", "Partially" gives
                // numNo 1, so the result is NoUnmitigated. A requirement addressed by controls
                // with no controls at all is also NoUnmitigated.
                if (req.Controls.Any())
                {
                    int numYes = 0;
                    int numNo = 0;
                    foreach(AssessmentControlItem ctrl in req.Controls)
                    {
                        if(ctrl.Response == "Yes, Fully")
                        {
                            numYes++;
                        }
                        else
                        {
                            numNo++;
                        }
                    }

                    if(numNo > 0)
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.NoUnmitigated;
                    }
                    else
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.Yes;
                    }

                }
                else
                {
                    yesNoPlannedNAResult = YesNoPlannedNAResult.NoUnmitigated;
                }
            }
            else if (req.Response.Equals("Not Addressed"))
            {
                // The plan-of-action issue whose Id equals req.Requirement decides the result. The
                // status tests run in this order, so an issue with status "Not Applicable" but a
                // ScheduledCompletionDate counts as Planned. An issue with none of the listed
                // statuses and no date, or a missing StandardsIssues list, gives NoUnmitigated.
                if (reportVariables.poam.StandardsIssues != null)
                {
                    issue = reportVariables.poam.StandardsIssues
                        .Where(x => x.Id == req.Requirement)
                        .FirstOrDefault();
                    // No matching issue becomes an empty one, so the status tests below and the
                    // later milestone reads have an object to read.
                    if (issue == null) issue = new Util.StandardsIssue();

                    if (issue.ImplementationStatus == "Complete" || issue.ImplementationStatus == "Implemented")
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.YesPoam;
                    }
                    else if (issue.ImplementationStatus == "Planned" || issue.ScheduledCompletionDate != null)
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.Planned;
                    }
                    else if (issue.ImplementationStatus == "Not Applicable")
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.NotApplicable;
                    }
                    else if (issue.ImplementationStatus == "Partially Implemented")
                    {
                        yesNoPlannedNAResult = YesNoPlannedNAResult.Partially;
                    }
                    else yesNoPlannedNAResult = YesNoPlannedNAResult.NoUnmitigated;
                }
                else yesNoPlannedNAResult = YesNoPlannedNAResult.NoUnmitigated;
            }
            else
            {
                // Every other response, including the "N/A" set above for a missing requirement,
                // is NotApplicable.
                yesNoPlannedNAResult = YesNoPlannedNAResult.NotApplicable;
            }

            // Applied after classification, so for CMMC 2.0 Level 1 it overrides any response: an
            // id containing "L1" (case-sensitive) keeps its result, and any other id becomes
            // NotRequired.
            if (reportVariables.standard.IsCmmc20Level1())
            {
                if (!cmmcReq.Contains("L1"))
                {
                    yesNoPlannedNAResult = YesNoPlannedNAResult.NotRequired;
                }
            }

            // Yes and YesPoam both tick Implemented; Planned ticks Planned; NotApplicable and
            // NotRequired tick Not Applicable. NoUnmitigated and Partially set no flag, so all
            // three cells show cross.
            if (yesNoPlannedNAResult == YesNoPlannedNAResult.Yes)
            {
                yesPoam = true;
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.YesPoam)
            {
                yesPoam = true;
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.Planned)
            {
                planned = true;
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.NotApplicable || yesNoPlannedNAResult == YesNoPlannedNAResult.NotRequired)
            {
                NA = true;
            }

            // Each status cell holds a symbol run followed by a label run with a leading space.
            Run yesPoam_Check = new Run();
            Run planned_Check = new Run();
            Run NA_Check = new Run();
            Run rn9 = new Run(" " + _getstring(category, "S163", "Implemented"));
            Run rn10 = new Run(" " + _getstring(category, "S164", "Planned to be Implemented"));
            Run rn11 = new Run(" " + _getstring(category, "S165", "Not Applicable"));
            if (yesPoam)
            {
                yesPoam_Check.Add(check);
            }
            else
            {
                yesPoam_Check.Add(cross);
            }
            if (planned)
            {
                planned_Check.Add(check);
            }
            else
            {
                planned_Check.Add(cross);
            }
            if (NA)
            {
                NA_Check.Add(check);
            }
            else
            {
                NA_Check.Add(cross);
            }
            Paragraph pln = new Paragraph();
            Paragraph pla = new Paragraph();
            Paragraph na = new Paragraph();
            yesPoam_Check.Color = rcc;
            rn9.Color = rcc;
            planned_Check.Color = rcc;
            rn10.Color = rcc;
            NA_Check.Color = rcc;
            rn11.Color = rcc;
            pln.Add(yesPoam_Check);
            pln.Add(rn9);
            pla.Add(planned_Check);
            pla.Add(rn10);
            na.Add(NA_Check);
            na.Add(rn11);
            // The three widths, 34 + 33 + 33, fill 100 percent of the row.
            Cell cell48 = new Cell() { Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 34) };
            cell48.Add(pln);
            Cell cell48ab = new Cell() { Width= new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 33) };
            cell48ab.Add(pla);
            Cell cell48abc = new Cell() { Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 33) };
            cell48abc.Add(na);
            Row row48 = new Row();
            row48.Add(cell48);
            row48.Add(cell48ab);
            row48.Add(cell48abc);
            Table tbl_Action_Items_R = OfficeWordAPIUtil.BasicTable();
            tbl_Action_Items_R.Add(row48);
            // Empty paragraphs before and after the status table separate it from the header table
            // and the text below.
            AddEmptyPara(doc);
            doc.Body.Add(tbl_Action_Items_R);

            AddEmptyPara(doc);

            // Only one of these branches runs. All except NotRequired write the
            // comments-and-attachments block right after their status sentence.
            if (yesNoPlannedNAResult == YesNoPlannedNAResult.Yes)
            {
                AddPara(doc, response_02);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.YesPoam)
            {
                // The bold sentence ends in an asterisk, and response_03_b is the line that
                // explains it.
                string response = response_03;
                AddParaCCWBold(doc, response);
                AddEmptyPara(doc);

                AddPara(doc, response_03_b);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.NoUnmitigated)
            {
                // Red bold statement, then comments and attachments, then the plan-of-action
                // notice written by TheIssueIsNotedInThePlanOfActionAndMilestonesReport.
                string response = response_04;
                AddParaRedBold(doc, response);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);

                AddEmptyPara(doc);

                TheIssueIsNotedInThePlanOfActionAndMilestonesReport(doc);
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.Planned)
            {
                // Planned is reachable only from the "Not Addressed" path, so issue here is the
                // plan-of-action entry (or the empty one put in its place). Its milestone texts
                // are printed under their headings.
                AddParaRedBold(doc, response_05);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);

                AddEmptyPara(doc);

                AddPara(doc, Action_Plan_Milestones);
                AddEmptyPara(doc);
                // A null or empty milestone text prints issueNone instead, so the heading is never
                // left without a line under it.
                if (!string.IsNullOrEmpty(issue.Milestones))
                {
                    AddPara(doc, issue.Milestones);
                }
                else
                    AddPara(doc, issueNone);

                AddEmptyPara(doc);

                AddPara(doc, Changes_To_Action_Plan_Milestones);
                AddEmptyPara(doc);
                if (!string.IsNullOrEmpty(issue.ChangesToMilestones))
                {
                    AddPara(doc, issue.ChangesToMilestones);
                }
                else
                    AddPara(doc, issueNone);

                AddEmptyPara(doc);
                // Closing sentence built from response_17 and response_17_a. The two lists after
                // the first repeat those same strings, so they must stay in step with the first
                // list.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                new List<string>() { response_17, response_17_a },
                new List<string>() {
                    response_17_a
                },
                new List<string>()
                {
                response_17,
                response_17_a,
                },
                new List<string>() { "" },
                null, true));
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.NotApplicable)
            {
                // Also reached when the response was not "Not Addressed" at all. In that case
                // issue is the object created at the start of the method rather than a
                // plan-of-action entry.
                AddPara(doc, response_15);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);

                AddEmptyPara(doc);

                AddPara(doc, Action_Plan_Milestones);
                AddEmptyPara(doc);
                if (!string.IsNullOrEmpty(issue.Milestones))
                {
                    AddPara(doc, issue.Milestones);
                }
                else
                    AddPara(doc, issueNone);

                AddEmptyPara(doc);

                AddPara(doc, Changes_To_Action_Plan_Milestones);
                AddEmptyPara(doc);
                if (!string.IsNullOrEmpty(issue.ChangesToMilestones))
                {
                    AddPara(doc, issue.ChangesToMilestones);
                }
                else
                    AddPara(doc, issueNone);
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.NotRequired)
            {
                // NotRequired writes only the CMMC Level 1 sentence, with no comments, attachments
                // or milestones.
                AddPara(doc, cmmcNotRequired);
                AddEmptyPara(doc);
            }
            else if (yesNoPlannedNAResult == YesNoPlannedNAResult.Partially)
            {
                // Orange bold statement, then the same comments, milestone blocks and closing
                // sentence as the Planned branch.
                AddParaOrangeBold(doc, response_16);

                AddCommentsAndAttachments(doc, req, comments, exhibits, itGlue, issueNoComments);

                AddEmptyPara(doc);

                AddPara(doc, Action_Plan_Milestones);
                AddEmptyPara(doc);
                if (!string.IsNullOrEmpty(issue.Milestones))
                {
                    AddPara(doc, issue.Milestones);
                }
                else
                {
                    AddPara(doc, issueNone);
                }

                AddEmptyPara(doc);

                AddPara(doc, Changes_To_Action_Plan_Milestones);
                AddEmptyPara(doc);
                if (!string.IsNullOrEmpty(issue.ChangesToMilestones))
                {
                    AddPara(doc, issue.ChangesToMilestones);
                }
                else
                {
                    AddPara(doc, issueNone);
                }
                AddEmptyPara(doc);

                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                new List<string>() { response_17, response_17_a },
                new List<string>() {
                    response_17_a
                },
                new List<string>()
                {
                response_17,
                response_17_a,
                },
                new List<string>() { "" },
                null, true));
            }

            // Runs after whichever branch wrote its text, NotRequired included. Controls is always
            // non-null here when req came from the not-found path, since that path sets an empty
            // list.
            if (req.Controls.Count > 0)
            {
                AddInternalControls(doc, req, reportVariables, issueNoComments, exhibits, itGlue);
                AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Writes each line of commentText as its own paragraph, with tabs turned into spaces. Null
        /// or empty text writes noCommentText instead.
        /// </summary>
        public static void AddCommentText(WordDocument doc, string commentText, string noCommentText)
        {
            if (!String.IsNullOrEmpty(commentText))
            {
                // Splits on "\n" and "\r\n" and keeps empty pieces, so blank lines stay as empty
                // paragraphs: "a\r\n\r\nb" gives "a", "", "b". A lone "\r" is not a break here,
                // unlike in AddOverviewText.
                string[] strSpl = commentText.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                foreach (string str in strSpl)
                {
                    AddPara(doc, str.Replace("\t", " "));
                }
            }
            else
            {
                AddPara(doc, noCommentText);
            }
        }

        /// <summary>
        /// Like AddCommentText, but it also breaks on a lone "\r" and has no fallback text. A null
        /// text throws when Split is called, so callers must pass a string.
        /// </summary>
        public static void AddOverviewText(WordDocument doc, string text)
        {
            // E.g. "a\rb\nc" gives three paragraphs; empty pieces are kept as empty paragraphs.
            string[] strSpl = text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
            foreach (string str in strSpl)
            {
                AddPara(doc, str.Replace("\t", " "));
            }
        }

        /// <summary>
        /// Writes the comments heading and text, then splits attachments into two groups by whether
        /// Id contains "itglue.com". req.Attachments must be non-null. With no attachments nothing
        /// follows the comment text.
        /// </summary>
        private static void AddCommentsAndAttachments(WordDocument doc, Util.AssessmentRequirementsItem req, string internalAccessorCommentsColonText, string exhibitText, string itGluetext, string noCommentText)
        {
            AddEmptyPara(doc);
            AddPara(doc, internalAccessorCommentsColonText);
            AddEmptyPara(doc);
            AddCommentText(doc, req.Comment, noCommentText);

            if (req.Attachments.Count > 0)
            {
                // Counts the marked attachments so each group's heading is written only when that
                // group has entries. E.g. 3 attachments with 1 marked gives 1 ≠ 3, so the exhibit
                // list shows 2 names and the itGlue list shows 1 entry.
                int numItgluedocs = 0;
                foreach(var atch in req.Attachments)
                {
                    if (atch.Id.Contains("itglue.com")) numItgluedocs++;
                }

                if (numItgluedocs != req.Attachments.Count)
                {
                    AddEmptyPara(doc);
                    AddPara(doc, exhibitText);
                    AddEmptyPara(doc);
                    foreach (Util.Attachment att in req.Attachments)
                    {
                        if (!att.Id.Contains("itglue.com"))
                        {
                            // Exhibit names are URL-decoded before printing, e.g.
                            // "Access%20Policy.pdf" becomes "Access Policy.pdf".
                            AddPara(doc, HttpUtility.UrlDecode(att.Name));
                        }
                    }
                }

                if (numItgluedocs > 0)
                {
                    AddEmptyPara(doc);
                    AddPara(doc, itGluetext);
                    AddEmptyPara(doc);
                    foreach (Util.Attachment att in req.Attachments)
                    {
                        // Marked attachments print as name, a dash, then the raw Id, with no
                        // decoding.
                        if (att.Id.Contains("itglue.com")) AddPara(doc, att.Name + " - " + att.Id);
                    }
                }
            }
        }
    }
}
