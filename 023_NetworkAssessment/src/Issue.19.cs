/*
 * Turns survey answers about breach notification into HIPAA issue records. One static method
 * switches on the issue type already set on the detail passed in, looks up the survey topic tied
 * to that type, and fills the detail when the answer calls for it or when generateIssue is set. A
 * filled detail gets a code, localized title, issue text, recommendation, fixed probability, score
 * and severity, and a CFR citation, and the method returns true. Policy topics use ids BNW001 to
 * BNW004 and their training follow-ups add ".A". Each topic feeds two cases: one fires on a "No"
 * answer, the other on a "Yes" answer that has no attachments. When no case fills the detail, the
 * result depends on the Score the detail already held.
 */
using Independentsoft.Office;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Collections.Generic;
using MindFusion.Charting;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Decides whether one breach-notification issue applies and, if it does, writes its fields
        /// into issueDetail through the ref parameter so the caller sees them. The caller must set
        /// issueDetail.IssueType before the call, because that alone picks the case. When
        /// generateIssue is true, short-circuit evaluation skips the survey answer, so the case
        /// fills the detail without reading list[0]. The topic lookup still runs first, and if it
        /// throws, the case gives up. The return value is true after any case fills the detail;
        /// otherwise it reflects whether the incoming Score was positive.
        /// </summary>
        public static bool HasHIPAABreachNotificationRuleIssue(ref AGHIPAAIssueDetail issueDetail, Survey.Model.Survey PnPVW, bool generateIssue)
        {
            // Sixteen enum values are handled here, two per topic id. Any other IssueType falls to
            // default and is decided only by the Score check after the switch.
            switch (issueDetail.IssueType)
            {
                // Fires when the survey says there is no breach complaint and determination
                // policy.
                case AG_HipaaIssueType.MissingBreachComplaintandDeterminationPolicy:
                    try
                    {
                        // Only the first element of the returned list is read, so any further
                        // topics with the same id have no effect. If the list is empty, list[0]
                        // throws ArgumentOutOfRangeException, and a null list throws
                        // NullReferenceException. In both cases the empty catch below swallows the
                        // exception and the case ends at break without filling the detail.
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW001");

                        // The answer must equal exactly "No", so "no" or a null Response does not
                        // fire the issue, and a null Response does not throw. Example: Response
                        // "No" with generateIssue false fills the detail and returns true.
                        // Response "Yes" skips to break.
                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            // The code string repeats the enum member's name, one per case, so the
                            // two stay in step only by hand.
                            issueDetail.IssueCodeId = "MissingBreachComplaintandDeterminationPolicy";
                            // Each text field comes from IL8NHelper._getstring, given the class's
                            // category, a resource key and the English wording for that key.
                            issueDetail.Title = IL8NHelper._getstring(category, "S1168", "Missing Breach Complaint and Determination Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1169", "No Written Breach Complaint and Determination Policy");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1170", "Create an organizational policy requiring that process be established to receive breach complaints, to investigate complaints, to determine if a breach has occurred, in accordance with the Breach Notification Rule and all other applicable laws and requirements.");
                            // Every case that fires on a "No" answer sets probability 100, score
                            // 100 and severity 95. The evidence cases use 100, 80 and 55, so a
                            // missing policy or training ranks above missing proof of one that
                            // exists.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // The citation is a section sign put in front of the looked-up text.
                            // Spacing after the sign differs between cases, so the rendered
                            // citations are not uniform.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1226", "164.414 - Administrative requirements and burden of proof.");

                            // Returning here bypasses the Score check at the end, so a detail
                            // filled by any case always yields true.
                            return true;
                        }
                    }
                    catch
                    {

                    }
                    // Reached when the answer did not call for the issue or when the lookup or
                    // indexing threw. The detail is left as it came in.
                    break;
                // Uses the same BNW001 topic as the policy case but asks the opposite question:
                // the policy is claimed to exist, yet nothing backs it up.
                case AG_HipaaIssueType.MissingEvidenceBreachComplaintandDeterminationPolicy:
                    try
                    {
                        List<Topic> list = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW001");

                        // Because && binds tighter than ||, this reads as generateIssue || (answer
                        // "Yes" && no attachments), the same grouping as the fully bracketed
                        // conditions in later cases. A null Attachments and an empty one are
                        // treated alike. Example: "Yes" with 2 attachments gives no issue, while
                        // "Yes" with 0 attachments or null fires it. A "No" answer never fires
                        // this case; that answer belongs to the policy case instead.
                        if ((generateIssue) || (list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachComplaintandDeterminationPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1171", "Missing Evidence - Breach Complaint and Determination Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1172", "No documents related to Breach Complaint and Determination Policy attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1173", "Attach a copy of the Policy & Procedures Document or portion related to the Breach Complaint and Determination Policy.");
                            issueDetail.Probability = 100;
                            // Evidence gaps score 80 with severity 55, lower than the 100 and 95
                            // used when the policy itself is absent.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // The citation text matches the policy case, but it is read under a
                            // separate key, so the two can be translated independently.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1303", "164.414 - Administrative requirements and burden of proof.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The training follow-up for BNW001 is read by passing the id with ".A" to the
                // same lookup helper.
                case AG_HipaaIssueType.BreachComplaintandDeterminationTraining:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW001.A");

                        // Same rule as the policy cases: only an exact "No" on the follow-up, or
                        // generateIssue, fills the detail.
                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "BreachComplaintandDeterminationTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1174", "Breach Complaint and Determination Training");
                            // The default issue wording equals the title here, unlike the policy
                            // cases, which phrase the issue as a statement of absence.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1175", "Breach Complaint and Determination Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1176", "Ensure that all workforce members receive Breach Complaint and Determination training pertaining to the Breach Notification Rule.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Every training case cites 164.530(b) rather than the section tied to
                            // its policy, since the training requirement sits there.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1304", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                case AG_HipaaIssueType.MissingEvidenceBreachComplaintandDeterminationTraining:
                    try
                    {
                        // Same follow-up id as the training case above, now checked for missing
                        // training records instead of a "No" answer.
                        List<Topic> list = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW001.A");

                        // Relies on && binding tighter than ||, as at the first evidence case, so
                        // generateIssue alone still forces the issue.
                        if ((generateIssue) || (list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachComplaintandDeterminationTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1177", "Missing Evidence - Breach Complaint and Determination Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1178", "Training materials and records for Breach Complaint and Determination Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1179", "Attach training materials and records for Breach Complaint and Determination Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1305", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The second topic pair begins here, with BNW002 for breach risk assessment, and
                // follows the same four-case pattern as BNW001.
                case AG_HipaaIssueType.MissingBreachRiskAssessmentPolicy:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW002");

                        // An exception from the lookup or from list[0] lands in the empty catch
                        // below, so an absent BNW002 topic never yields this issue unless the
                        // detail's incoming Score is positive.
                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "MissingBreachRiskAssessmentPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1180", "Missing Breach Risk Assessment Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1181", "No Written Breach Risk Assessment Policy");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1182", "Create an organizational policy requiring that process be established to conduct a risk assessment of all breaches in accordance with the Breach Notification Rule and all other applicable laws and requirements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Cites the definitions section because the risk assessment
                            // requirement is defined there, not in an administrative section.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1227", "164.402 - Definitions - Risk assessment of breach.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                case AG_HipaaIssueType.MissingEvidenceBreachRiskAssessmentPolicy:
                    try
                    {
                        List<Topic> list = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW002");

                        // Bracketed explicitly, but the grouping is identical to the cases that
                        // omit the outer brackets.
                        if ((generateIssue) || ((list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachRiskAssessmentPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1183", "Missing Evidence - Breach Risk Assessment Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1184", "No documents related to Breach Risk Assessment Policy attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1185", "Attach a copy of the Policy & Procedures Document or portion related to the Breach Risk Assessment Policy");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1306", "164.402 - Definitions - Risk assessment of breach.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The risk assessment training follow-up uses BNW002.A and scores like the other
                // training cases.
                case AG_HipaaIssueType.BreachRiskAssessmentTraining:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW002.A");

                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "BreachRiskAssessmentTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1186", "Breach Risk Assessment Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1187", "No Breach Risk Assessment Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1188", "Ensure that all applicable workforce members receive training pertaining to the Breach Notification Rule's requirements for a risk assessment.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1307", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                case AG_HipaaIssueType.MissingEvidenceBreachRiskAssessmentTraining:
                    try
                    {
                        // The same follow-up topic as the case above is re-read here, so a single
                        // survey answer can produce at most one of these two issues: "No" gives
                        // the training issue, and "Yes" without attachments gives the evidence
                        // one.
                        List<Topic> list = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW002.A");

                        if ((generateIssue) || (list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachRiskAssessmentTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1189", "Missing Evidence - Breach Risk Assessment Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1190", "Training materials and records for Breach Risk Assessment Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1191", "Attach training materials and records for Breach Risk Assessment Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // This case reads its citation under a key from a lower range than its
                            // neighbours, so edits to the shared citation text must be made under
                            // each key separately.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1237", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The third topic pair, BNW003, covers notifying individuals. Unlike most cases,
                // it calls the helper and Topic through the imported namespaces rather than fully
                // qualified names, which resolve to the same members.
                case AG_HipaaIssueType.MissingBreachIndividualNotificationPolicy:
                    try
                    {
                        List<Topic> list = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW003");

                        // A null Response makes the comparison false instead of throwing, so an
                        // unanswered topic does not raise this issue.
                        if ((generateIssue) || (list[0].Response == "No"))
                        {
                            issueDetail.IssueCodeId = "MissingBreachIndividualNotificationPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1192", "Missing Breach Individual Notification Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1193", "No Breach Individual Notification Policy.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1194", "Create an organizational policy requiring that individuals receive notification of a breach of their Protected Health Information in accordance with HIPAA and all other applicable laws and requirements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // The citation for individual notification points at 164.404, which
                            // the evidence case for the same topic repeats under its own key.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1236", "164.404 - Notification to individuals - Standard: General rule for unsecured protected health information breach notification.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                case AG_HipaaIssueType.MissingEvidenceBreachIndividualNotificationPolicy:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW003");

                        // Example: generateIssue false, Response "Yes", Attachments null gives
                        // true and fills the detail. Response "Yes" with one attachment falls to
                        // break.
                        if ((generateIssue) || ((list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachIndividualNotificationPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1195", "Missing Evidence - Breach Individual Notification Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1196", "No documents related to Breach Individual Notification Policy attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1197", "Attach a copy of the Policy & Procedures Document or portion related to the Breach Individual Notification Policy.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1308", "164.404 - Notification to individuals - Standard: General rule for unsecured protected health information breach notification.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The individual notification training follow-up is BNW003.A, with the standard
                // training scores.
                case AG_HipaaIssueType.BreachIndividualNotificationTraining:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW003.A");

                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "BreachIndividualNotificationTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1198", "Breach Individual Notification Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1199", "No Breach Individual Notification Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1200", "Ensure that all applicable workforce members receive training pertaining to the Breach Notification Rule's requirements for notifying individuals after a breach.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1309", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                case AG_HipaaIssueType.MissingEvidenceBreachIndividualNotificationTraining:
                    try
                    {
                        // Re-reads BNW003.A. Nothing is cached between calls, so each evaluation
                        // queries the survey afresh.
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW003.A");

                        if ((generateIssue) || ((list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachIndividualNotificationTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1201", "Missing Evidence - Breach Individual Notification Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1202", "Training materials and records for Breach Individual Notification Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1203", "Attach training materials and records for Breach Individual Notification Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // This key is also used by the reporting training evidence case, so
                            // changing its translation changes both citations.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1233", "164.530(b) Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // The fourth pair, BNW004, covers reporting breaches to the Secretary.
                case AG_HipaaIssueType.MissingBreachReportingPolicy:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW004");

                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "MissingBreachReportingPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1204", "Missing Breach Reporting Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1205", "No Breach Reporting Policy");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1206", "Create an organizational policy requiring that breaches be reported in accordance with HIPAA and all other applicable laws and requirements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // The citation joins two lookups with " § " between them, so both
                            // resource strings must read as halves of one sentence in every
                            // language.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1240", "164.408 - Notification to the Secretary - Standard: A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in") + " § " + IL8NHelper._getstring(category, "S1241", "164.404(a)(2) notify the Secretary of HHS.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // Same BNW004 topic as the reporting policy case, checked for a "Yes" answer with
                // no attachments.
                case AG_HipaaIssueType.MissingEvidenceBreachReportingPolicy:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW004");

                        if ((generateIssue) || ((list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachReportingPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1207", "Missing Evidence - Breach Reporting Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1208", "No documents related to Breach Reporting Policy attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1209", "Attach a copy of the Policy & Procedures Document or portion related to the Breach Reporting Policy.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Joins its two lookups with a bare "§". The first default string ends
                            // in a space to separate the words, so a translation that drops that
                            // space runs the text into the section sign.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1310", "164.408 - Notification to the Secretary - Standard: A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in ") + "§" + IL8NHelper._getstring(category, "S1311", "164.404(a)(2) notify the Secretary of HHS.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // Reporting training reads BNW004.A and fires on an exact "No".
                case AG_HipaaIssueType.BreachReportingTraining:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW004.A");

                        if ((generateIssue) || ((list[0].Response == "No")))
                        {
                            issueDetail.IssueCodeId = "BreachReportingTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1210", "Breach Reporting Training");
                            // As with the complaint training case, the default issue text equals
                            // the title.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1211", "Breach Reporting Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1212", "Ensure that all workforce members receive Breach Reporting training pertaining to the Breach Notification Rule.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category, "S1312", "164.530(b) - Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // This is the last handled type; its evidence check mirrors the other training
                // evidence cases.
                case AG_HipaaIssueType.MissingEvidenceBreachReportingTraining:
                    try
                    {
                        List<Survey.Model.Topic> list = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "BNW004.A");

                        if ((generateIssue) || ((list[0].Response == "Yes") && ((list[0].Attachments == null) || (list[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBreachReportingTraining";
                            issueDetail.Title = IL8NHelper._getstring(category, "S1213", "Missing Evidence - Breach Reporting Training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1214", "Training materials and records for Breach Reporting Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1215", "Attach training materials and records for Breach Reporting Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Shares key S1233 with the individual notification training evidence
                            // case, so both read identical citation text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category, "S1233", "164.530(b) Administrative requirements - Standard: Training and Implementation specifications: Training.");

                            return true;
                        }
                    }
                    catch
                    {

                    }
                    break;
                // Unhandled issue types skip every lookup and go straight to the Score check
                // below.
                default:
                    break;
            }
            // Only reached when no case filled the detail. The result then echoes the incoming
            // Score: a detail arriving with Score 80 from an earlier evaluation returns true with
            // its old fields unchanged, while Score 0 or a negative value returns false.
            if (issueDetail.Score > 0)
                return true;
            return false;
        }
    }
}
