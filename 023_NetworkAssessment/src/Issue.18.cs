/*
 * Turns answers from a HIPAA privacy questionnaire into a filled-in issue record. The one static
 * method switches on the IssueType already stored in the caller's AGHIPAAIssueDetail and looks up
 * one or two survey topics by id through SurveyHelper.GetTopicOrFollowupTopicWithId. When an
 * answer shows a gap, or generateIssue forces it, the method writes the code, localized texts,
 * regulation reference and three numbers back into that same record. A "No" answer gives a full
 * finding (Score 100, Severity 95), and a "Yes" with nothing attached gives a missing-evidence
 * finding (Score 80, Severity 55). The boolean result is read from the record's Score afterwards,
 * so a Score left over from before the call also counts as an issue.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Linq;

namespace NetworkAssessment
{
    public partial class Issue
    {

        /// <summary>
        /// The caller passes a record whose IssueType is already set. Apart from the final Score
        /// check, that is the only field of the record this method reads. Because issueDetail is
        /// passed by ref, every assignment below lands in the caller's variable. PnPVW is the
        /// answered survey that is searched for top-level ids such as "PRW001" and dotted
        /// follow-ups such as "PRW001.A". When generateIssue is true the answer test is skipped,
        /// but the topic lookups still run first. Example: a record arriving with Score 0 whose
        /// topic is answered "No" leaves with Score 100, and the method returns true.
        /// </summary>
        public static bool HasHIPAAPrivacyRuleIssue(ref AGHIPAAIssueDetail issueDetail, Survey.Model.Survey PnPVW, bool generateIssue)
        {
            // Starts false and is only recomputed after the switch. No case assigns it, so the
            // outcome comes entirely from the Score the cases leave behind.
            bool hasIssue = false;
            // There is no default branch. An IssueType not listed here falls straight through to
            // the Score check with the record untouched, so the result then depends only on the
            // Score the record came in with.
            switch (issueDetail.IssueType)
            {
                // Notice-policy gap. Raised when either the main notice question PRW001 or the
                // companion question PRW002 is answered "No". The matching missing-evidence check
                // over the same two questions follows in the next case.
                case AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy:
                    // Each case wraps its lookups and field writes in a try with an empty catch.
                    // An exception from a lookup, an index or a text lookup ends the case quietly.
                    // Fields written before the failure stay written, and the fields after it,
                    // including Score, keep their incoming values.
                    try
                    {
                        // The result is indexed with [0] in the test below, so only the first
                        // entry returned for the id is ever examined. Its Response and, in the
                        // evidence cases, its Attachments are all that drive the decision.
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001");
                        // Both lookups run before the if, even when generateIssue is true. An
                        // exception thrown by either lookup therefore stops the case before any
                        // field is written, whether or not the issue was being forced.
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW002");
                        // The operators short-circuit from left to right. With generateIssue true,
                        // neither [0] is evaluated. With PRW001 answered "No", the PRW002 entry is
                        // never indexed. Example: PRW001 "Yes" and PRW002 "No" fails the first two
                        // tests and raises the issue through the last one. Only a Response equal
                        // to "No" counts, so an unanswered or differently worded reply raises
                        // nothing.
                        if ((generateIssue || top1[0].Response == "No") || (top2[0].Response == "No"))
                        {
                            // IssueCodeId is a string literal and is not passed through
                            // IL8NHelper, unlike the Title, Issue, Recommendation and Cfr texts
                            // below. It therefore does not vary with the category or form id.
                            issueDetail.IssueCodeId = "MissingNoticeofPrivacyPracticesPolicy";
                            // The category value shared by all lookups in this method and the form
                            // id select the text. The English wording travels along as the
                            // defaultString argument, and whatever string comes back becomes the
                            // Title.
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1010", defaultString: "Missing Notice of Privacy Practices Policy");
                            // Issue and Recommendation follow the same pattern, each with its own
                            // consecutive form id (S1011, S1012). Changing one of these ids
                            // changes only that field.
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1011", defaultString: "No Written Notice of Privacy Practices Policy.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1012", defaultString: "Create an organizational policy requiring that a Notice of Privacy Practices be written to comply with requirements of the HIPAA and HITECH Acts, and be given to all new patients who acknowledge receipt in writing; prominently displayed in patient areas; available to all who request it; and prominently displayed on your website.");
                            // Probability is 100 in every case of this switch. Only Score and
                            // Severity separate the two kinds of finding.
                            issueDetail.Probability = 100;
                            // Score 100 marks a full gap, while the missing-evidence cases use 80.
                            // Any value above zero makes the method return true, so this
                            // assignment is what turns the case into a reported issue.
                            issueDetail.Score = 100;
                            // Severity 95 goes with Score 100 here. The evidence cases pair
                            // Severity 55 with Score 80.
                            issueDetail.Severity = 95;
                            // Form id S1230 is also used by the website-display case further down,
                            // so whatever that id yields appears in both references. This case
                            // prefixes "§ " with a space, whereas many later cases use "§" with
                            // none.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1230", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    // break leaves only the switch. Control then continues to the Score check
                    // after it, whether or not this case wrote anything.
                    break;

                // Evidence counterpart of the notice-policy case, over the same two questions
                // PRW001 and PRW002. It fires when a question was answered "Yes" but carries no
                // attachment. A "No" answer is left to the case above, so one answer never
                // triggers both cases unless generateIssue forces them.
                case AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesPolicy:
                    try
                    {
                        // Same lookup pair as the first case. Each case fetches its topics afresh,
                        // so reordering or merging cases does not change which entries are
                        // examined.
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001");
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW002");
                        // Attachments is tested for null before Count is read, so an answer with
                        // no attachment list counts as missing evidence instead of throwing.
                        // Example: PRW001 "Yes" with 0 attachments is enough on its own. PRW001
                        // "Yes" with one file plus PRW002 "No" is false, because that "No" belongs
                        // to the case above.
                        if ((generateIssue || (top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))) || (top2[0].Response == "Yes" && (top2[0].Attachments == null || top2[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceNoticeofPrivacyPracticesPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1013", defaultString: "Missing Evidence - Notice of Privacy Practices Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1014", defaultString: "No documents related to Written Notice of Privacy Practices Policy attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1015", defaultString: "Attach a copy of the Policy & Procedures Document or portion related to the Notice of Privacy Practices Policy & Procedures.");
                            issueDetail.Probability = 100;
                            // Score 80 and Severity 55 mark a missing-evidence finding, lighter
                            // than the 100/95 given when the answer itself is "No". The method
                            // still returns true, since 80 is above zero.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Uses form id S1242 rather than S1230 and puts no space after the §,
                            // although its default wording matches the first case. A translation
                            // entered under only one of the two ids makes the two references
                            // differ.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1242", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Wording check. Reads follow-up PRW001.A together with top-level PRW003, and a
                // "No" on either raises it. This pair is also examined by the evidence case right
                // after.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesIncorrectWording:
                    try
                    {
                        // Follow-up ids carry a dotted suffix, and GetTopicOrFollowupTopicWithId
                        // is called the same way for them as for top-level ids. Nothing here
                        // distinguishes the two kinds before indexing.
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.A");
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW003");
                        // Same grouping as the first case: generateIssue, else PRW001.A equal to
                        // "No", else PRW003 equal to "No". Example: PRW001.A "Yes" with PRW003
                        // "No" raises the wording issue, while two "Yes" answers leave the record
                        // unchanged.
                        if ((generateIssue || top1[0].Response == "No") || (top2[0].Response == "No"))
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesIncorrectWording";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1016", defaultString: "Notice of Privacy Practices Incorrect Wording");
                            // The default issue text is handed over as defaultString like every
                            // other text here. Only the id S1017 links it to a stored translation.
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1017", defaultString: "Privacy Practices Policy does not include all required wording and changes required by the HIPAA Omnibus Final Rule (2013).");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1018", defaultString: "Ensure that all required wording is included. Refer to the federal Model Notice of Privacy Practices as a guide.");
                            issueDetail.Probability = 100;
                            // Full-weight finding: Score 100 and Severity 95, as for other
                            // "No"-driven cases.
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference text from S1234, prefixed with "§ " including the space.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1234", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }

                    }
                    catch { }
                    break;

                // Missing-evidence partner of the wording check. It tests PRW001.A and PRW003 for
                // "Yes" answers that arrived without files, and its Title and texts speak of the
                // notice copy itself (S1019 to S1021).
                case AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPractices:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.A");
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW003");
                        // Either question alone can trigger it. Example: PRW001.A "Yes" with two
                        // attachments fails the first half, but PRW003 "Yes" with an empty list
                        // still fires through the second half. If both answers carry files,
                        // nothing is written.
                        if ((generateIssue || (top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))) || (top2[0].Response == "Yes" && (top2[0].Attachments == null || top2[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceNoticeofPrivacyPractices";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1019", defaultString: "Missing Evidence - Notice of Privacy Practices");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1020", defaultString: "Copy of Notice of Privacy Practices not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1021", defaultString: "Attach a copy of the Notice of Privacy Practices");
                            issueDetail.Probability = 100;
                            // 80/55 here is the same weighting as the other evidence cases,
                            // regardless of which of the two questions lacked files.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1243 with no space after the §. The default text is
                            // identical to the one used by the four notice cases before it.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1243", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }

                    }
                    catch { }
                    break;

                // Single-question case on follow-up PRW001.B. From here on most cases read just
                // one topic, so there is only one [0] index that can fail. No evidence case for
                // PRW001.B appears in this switch.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.B");
                        // generateIssue short-circuits the test, so top1[0] is not touched when
                        // the issue is forced. With generateIssue false, an answer of "Yes" or an
                        // empty Response writes nothing.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesNotGiventoallNewPatients";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1022", defaultString: "Notice of Privacy Practices Not Given to all New Patients");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1023", defaultString: "All patients do not receive the Notice of Privacy Practices as required by HIPAA.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1024", defaultString: "Ensure that all new patients receive your Notice of Privacy Practices.");
                            issueDetail.Probability = 100;
                            // Score 100: a "No" on whether patients receive the notice is weighted
                            // as a full gap.
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1244, again with no space after the §.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1244", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Acknowledgement finding. PRW001.C answered "No" raises it, and the same question
                // feeds the evidence case right after, which looks for a missing acknowledgement
                // form.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.C");
                        // The same one-operand "No" test as the previous case. Example: PRW001.C
                        // "No" sets Score 100 and returns true. PRW001.C "Yes" skips this block
                        // and leaves room for the evidence case to fire.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients";
                            // Title (S1025) and Issue (S1026) are separate lookups with different
                            // defaults.
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1025", defaultString: "Notice of Privacy Practices Acknowledgement Received from all New Patients");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1026", defaultString: "Notice of Privacy Practices Acknowledgement not received from all New Patients");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1027", defaultString: "Ensure that all new patients receive your Notice of Privacy Practices and have signed an acknowledgement. Note that it is not acceptable for a patient to acknowledge that they have been offered a notice.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1245, the next id in the run S1244–S1250 used by
                            // these notice follow-ups.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1245", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW001.C. It fires on "Yes" with a null or empty attachment
                // list, meaning the acknowledgement was affirmed but no form was attached.
                case AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesAcknowledgementForm:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.C");
                        // The extra parentheses around the Yes/attachment test do not change the
                        // grouping: it is still generateIssue OR (Yes AND no files). Example:
                        // "Yes" with Attachments null makes Attachments == null true, Count is
                        // never read, and the issue is raised.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceNoticeofPrivacyPracticesAcknowledgementForm";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1028", defaultString: "Missing Evidence - Notice of Privacy Practices Acknowledgement Form");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1029", defaultString: "Copy of Notice of Privacy Practices Acknowledgement Form not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1030", defaultString: "Attach a copy of the Notice of Privacy Practices Acknowledgement Form.");
                            issueDetail.Probability = 100;
                            // Evidence weighting: Score 80 and Severity 55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1246", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Availability on request, from follow-up PRW001.D. Like PRW001.B, it has no
                // evidence partner in this switch, so a "Yes" here produces no finding at all.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesNotAvailableUponRequest:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.D");
                        // Only "No" triggers. The record is filled with texts S1031–S1033 and
                        // reference S1247.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesNotAvailableUponRequest";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1031", defaultString: "Notice of Privacy Practices Not Available Upon Request");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1032", defaultString: "Printed copies of Notice of Privacy Practices not available to anyone who requests one.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1033", defaultString: "Written copies of your Notice of Privacy Practices must be easily accessible for all who want one. A best practice is to provide copies in a rack in a waiting area.");
                            issueDetail.Probability = 100;
                            // Full-weight finding (100/95).
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1247", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;


                // PRW001.E answered "No" means the notice is not posted. A "Yes" answer is checked
                // for attached photos in the next case instead.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesNotPostedinPatientArea:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.E");
                        // A single exact "No" comparison. When generateIssue is true, the lookup
                        // on the line above still has to succeed for anything to be written.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesNotPostedinPatientArea";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1034", defaultString: "Notice of Privacy Practices Not Posted in Patient Area");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1035", defaultString: "Notice of Privacy Practices not conspicuously displayed for patients to see.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1036", defaultString: "Display a framed or laminated copy of your Notice of Privacy Practices conspicuously in a patient area. ");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1248.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1248", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Reads the same PRW001.E topic as the case above, but for one answer only one of
                // the two fires: "No" triggers the posting case, and "Yes" without files triggers
                // this one, unless generateIssue forces either.
                case AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesDisplayedinPatientAreas:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.E");
                        // Example: PRW001.E "Yes" with an Attachments list of Count 0 gives true,
                        // so the photo-evidence finding is written with Score 80. The same answer
                        // with one or more attachments gives false, and the record is left as it
                        // came.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceNoticeofPrivacyPracticesDisplayedinPatientAreas";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1037", defaultString: "Missing Evidence - Notice of Privacy Practices - Displayed in Patient Areas");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1038", defaultString: "Photo evidence of Notice of Privacy Practices - Displayed in Patient Areas not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1039", defaultString: "Attach photos showing the Notice of Privacy Practices displayed in Patient Areas.");
                            issueDetail.Probability = 100;
                            // Score 80 marks missing photos, not a missing practice.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1249 with no space after the §.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1249", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }

                    }
                    catch { }
                    break;

                // Website display. A two-question case over PRW001.F and PRW004, where a "No" on
                // either is enough.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite:
                    try
                    {
                        // Both lookups happen before the test. With generateIssue false, PRW004 is
                        // indexed only when PRW001.F is not "No".
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.F");
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW004");
                        // Example: PRW001.F "Yes" and PRW004 "No" raises the finding through the
                        // last operand. PRW001.F "No" raises it without reading PRW004 at all.
                        if ((generateIssue || top1[0].Response == "No") || (top2[0].Response == "No"))
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1040", defaultString: "Notice of Privacy Practices Not Prominently Displayed on Website");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1041", defaultString: "Notice of Privacy Practices not prominently displayed on your website as required by HIPAA.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1042", defaultString: "Ensure that a link to a downloadable Notice of Privacy Practices be displayed prominently on your website.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reuses form id S1230 from the first case, including its "§ "
                            // spacing, so both references carry the same text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1230", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }
                    }
                    catch { }
                    break;

                // Evidence twin of the website case over PRW001.F and PRW004. It looks for a
                // screenshot attached to a "Yes" answer.
                case AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesProminentlyDisplayedonWebsite:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW001.F");
                        var top2 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW004");
                        // The test short-circuits: once PRW001.F is "Yes" with no attachments,
                        // PRW004 is never indexed. If the PRW004 lookup itself throws, though, the
                        // case ends before the test, even when PRW001.F alone would satisfy it.
                        if ((generateIssue || (top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))) || (top2[0].Response == "Yes" && (top2[0].Attachments == null || top2[0].Attachments.Count == 0)))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceNoticeofPrivacyPracticesProminentlyDisplayedonWebsite";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1043", defaultString: "Missing Evidence - Notice of Privacy Practices - Prominently Displayed on Website");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1044", defaultString: "Screenshot of Notice of Privacy Practices - Prominently Displayed on Website not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1045", defaultString: "Attach screenshot showing where the Notice of Privacy Practices is posted on your website.");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1250, the last of the consecutive notice ids.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1250", defaultString: "164.520 - Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice.");
                        }

                    }
                    catch { }
                    break;

                // Training question PRW005, a top-level id. No evidence case follows for it, so
                // only a "No" produces a finding here.
                case AG_HipaaIssueType.NoticeofPrivacyPracticesTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW005");
                        // Example: PRW005 "No" fills the training texts S1046–S1048 and sets Score
                        // 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoticeofPrivacyPracticesTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1046", defaultString: "Notice of Privacy Practices - Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1047", defaultString: "No Notice of Privacy Practices Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1048", defaultString: "Ensure that everyone who may be involved with providing and displaying your Notice of Privacy Practices has been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1231, prefixed "§ ". The same id is read again by
                            // the access-to-records policy case below, so both show one reference
                            // text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1231", defaultString: "164.520 - Notice of Privacy Practices for protected health information.");
                        }
                    }
                    catch { }
                    break;
                // Access-to-records policy from PRW006. The next case checks the same topic for
                // attachments, and the five after that read follow-ups PRW006.A to PRW006.E.
                case AG_HipaaIssueType.NowrittenPatientsRighttoAccessRecordsPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006");
                        // "No" on PRW006 raises the policy gap. "Yes" is left to the evidence
                        // case.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NowrittenPatientsRighttoAccessRecordsPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1049", defaultString: "No written Patient's Right to Access Records Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1050", defaultString: "No written Policy and Procedures that include the rights of a patient to access their records.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1051", defaultString: "Create a written policy requiring compliance with all state and federal requirements related to patients accessing their medical records.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Same S1231 lookup as the training case, so this finding shows that
                            // case's reference text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1231", defaultString: "164.520 - Notice of Privacy Practices for protected health information.");
                        }
                    }
                    catch { }
                    break;

                // PRW006 answered "Yes" without files. This is the evidence case for the
                // access-to-records policy.
                case AG_HipaaIssueType.MissingEvidencePatientsRighttoAccessRecordsPolicyProcedures:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006");
                        // Example: PRW006 "Yes" with Attachments null gives true, and the finding
                        // is written with Score 80. "Yes" with one attachment writes nothing and
                        // leaves the result to the incoming Score.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidencePatientsRighttoAccessRecordsPolicyProcedures";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1052", defaultString: "Missing Evidence - Patient's Right to Access Records Policy & Procedures");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1053", defaultString: "Copy of Patient's Right to Access Records Policy & Procedures not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1054", defaultString: "Attach copy of the Patient's Right to Access Records Policy & Procedures.");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1251, a different id from the policy case, with
                            // default text for section 164.524.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1251", defaultString: "164.524 - Access of individuals to protected health information.");
                        }
                    }
                    catch { }
                    break;

                // Fees follow-up PRW006.A. Only an exact "No" counts, and any other answer leaves
                // the record alone.
                case AG_HipaaIssueType.FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006.A");
                        // Same single "No" test. When the topic is forced, the fee texts
                        // S1055–S1057 are written regardless of the answer.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1055", defaultString: "Fees for medical records not consistent with HIPAA and other regulations");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1056", defaultString: "Fees for accessing medical records by patients, attorneys, insurance companies, and others authorized to receive them, not consistent with HIPAA and other regulations");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1057", defaultString: "Ensure that you are charging all who request medical records in accordance with HIPAA and state laws.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1252, the first of a run S1252–S1256 used by the
                            // PRW006 follow-ups.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1252", defaultString: "164.524 - Access of individuals to protected health information.");
                        }
                    }
                    catch { }
                    break;

                // Deadline follow-up PRW006.B, with the same one-question "No" test.
                case AG_HipaaIssueType.PatientsRighttoAccessRecordsDeadline:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006.B");
                        // Example: PRW006.B "No" writes the deadline finding and returns true.
                        // With "Yes" nothing is written.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "PatientsRighttoAccessRecordsDeadline";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1058", defaultString: "Patient's Right to Access Records Deadline");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1059", defaultString: "Response to requests for medical records not within the timeframes required by HIPAA and other regulations");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1060", defaultString: "Ensure that you provide medical records within deadlines set by all applicable federal and state laws.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1253.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1253", defaultString: "164.524 - Access of individuals to protected health information.");
                        }
                    }
                    catch { }
                    break;

                // Mental-health records follow-up PRW006.C. A "No" raises a full-weight finding.
                case AG_HipaaIssueType.PatientsRighttoAccessMentalHealthRecords:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006.C");
                        // Same "No" test. There is no evidence case for this follow-up.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "PatientsRighttoAccessMentalHealthRecords";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1061", defaultString: "Patient's Right to Access Mental Health Records");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1062", defaultString: "Copies of mental health records not provided to patients in accordance with HIPAA and other regulations");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1063", defaultString: "Ensure that your response to requests for mental health records is in accordance with HIPAA and all other applicable laws.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1254.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1254", defaultString: "164.524 - Access of individuals to protected health information.");
                        }
                    }
                    catch { }
                    break;

                // Designated-record-set follow-up PRW006.D, with the same "No" test and 100/95
                // weighting.
                case AG_HipaaIssueType.PatientsRighttoAccessRecordsWhattoProvide:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006.D");
                        // Example: PRW006.D "No" fills texts S1064–S1066 and reference S1255. Any
                        // other answer skips the block.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "PatientsRighttoAccessRecordsWhattoProvide";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1064", defaultString: "Patient's Right to Access Records - What to Provide");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1065", defaultString: "Patients and other authorized entities not provided with a Designated Record Set.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1066", defaultString: "Ensure that you are providing a 'Designated Record Set' in accordance with HIPAA and all other applicable laws.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1255", defaultString: "164.524 - Access of individuals to protected health information.");
                        }
                    }
                    catch { }
                    break;

                // Deceased-individuals follow-up PRW006.E, the last of the PRW006 group.
                case AG_HipaaIssueType.PatientsRighttoAccessRecordsDeceasedIndividuals:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW006.E");
                        // A single "No" comparison, like the other PRW006 follow-ups.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "PatientsRighttoAccessRecordsDeceasedIndividuals";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1067", defaultString: "Patient's Right to Access Records - Deceased Individuals");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1068", defaultString: "Copies of medical records for deceased individuals not provided in accordance with HIPAA and state laws");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1069", defaultString: "Ensure that all requests for records for deceased individuals are provided in accordance with HIPAA and all other applicable laws.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Three lookups are joined, each behind its own "§". The separating ",
                            // " sits at the end of the S1256 and S1257 defaults. With the
                            // defaults, the result reads "§164.524 - Access ..., §160.103 -
                            // Definitions, §164.502(g)(4) - ...". A returned text without that
                            // ending would run the sections together.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1256", defaultString: "164.524 - Access of individuals to protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1257", defaultString: "160.103 - Definitions, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1258", defaultString: "164.502(g)(4) - Uses and disclosures of protected health information: Deceased individuals.");
                        }
                    }
                    catch { }
                    // Last of the access-to-records cases. The law-enforcement group starts next.
                    break;

                // Law Enforcement, Court Orders and Subpoenas

                case AG_HipaaIssueType.MissingLawEnforcementCourtOrdersandSubpoenasPolicy:
                    // PRW007 drives the law-enforcement policy check, with the same try, lookup
                    // and "No" shape as the earlier one-question cases.
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW007");
                        // Example: PRW007 "No" sets Score 100 and the texts S1070–S1072. PRW007
                        // "Yes" is handled by the evidence case that follows.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingLawEnforcementCourtOrdersandSubpoenasPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1070", defaultString: "Missing Law Enforcement, Court Orders and Subpoenas Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1071", defaultString: "No Policies and Procedures include the requirements for responding to requests from law enforcement, court orders, and subpoenas (not accompanied by a court order).");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1072", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for responding to law enforcement requests, court orders, and subpoenas (not accompanied by a court order).");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1239, prefixed with a spaced "§ ".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1239", defaultString: "164.512(e) - Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings.");
                        }
                    }
                    catch { }
                    break;

                case AG_HipaaIssueType.MissingEvidenceLawEnforcementCourtOrdersandSubpoenasPolicy:
                    // Evidence case for PRW007, for a "Yes" answer with no policy copy attached.
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW007");
                        // generateIssue OR (PRW007 "Yes" AND Attachments null or empty). A "No"
                        // answer fails the second half, so this case and the one above never both
                        // fire from one answer when generateIssue is false.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingLawEnforcementCourtOrdersandSubpoenasPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1073", defaultString: "Missing Evidence - Law Enforcement, Court Orders and Subpoenas Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1074", defaultString: "Copy of Law Enforcement, Court Orders and Subpoenas Policy not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1075", defaultString: "Attach copy of Law Enforcement, Court Orders and Subpoenas Policy.");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // S1259 has the same default text as S1239 above but is a separate
                            // lookup, with no space after the §.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1259", defaultString: "164.512(e) - Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings.");
                        }
                    }
                    catch { }
                    break;

                // Training follow-up PRW007.A. A "No" means staff were not trained on these
                // requests.
                case AG_HipaaIssueType.LawEnforcementCourtOrdersandSubpoenasTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW007.A");
                        // Same single "No" test. Example: PRW007.A "No" writes texts S1076–S1078
                        // with Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "LawEnforcementCourtOrdersandSubpoenasTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1076", defaultString: "Law Enforcement, Court Orders and Subpoenas - Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1077", defaultString: "Workforce members not trained in handling law enforcement requests, court orders, and subpoenas (not accompanied by a court order), and when to involve legal counsel");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1078", defaultString: "Ensure that everyone who may be involved with receiving and responding to law enforcement requests, court orders, and subpoenas (not accompanied by a court order) has been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1260.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1260", defaultString: "164.512(e) - Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW007.A: "Yes" without training records attached.
                case AG_HipaaIssueType.MissingEvidenceLawEnforcementCourtOrdersandSubpoenasTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW007.A");
                        // Example: PRW007.A "Yes" with an empty attachment list gives true and
                        // Score 80. With at least one attachment, nothing changes.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceLawEnforcementCourtOrdersandSubpoenasTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1079", defaultString: "Missing Evidence - Law Enforcement, Court Orders and Subpoenas - Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1080", defaultString: "Training materials and records for Law Enforcement, Court Orders and Subpoenas Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1081", defaultString: "Attach training materials and records for Law Enforcement, Court Orders and Subpoenas Training");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1261, the same default text as the three
                            // law-enforcement cases before it.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1261", defaultString: "164.512(e) - Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings.");
                        }
                    }
                    catch { }
                    break;

                // Marketing

                case AG_HipaaIssueType.NoHIPAArelatedMarketingPolicy:
                    // Marketing policy from top-level PRW008. A "No" raises it, and the next three
                    // cases cover its evidence, training and training evidence.
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW008");
                        // Example: PRW008 "No" writes the marketing policy gap with Score 100.
                        // "Yes" leaves it to the evidence case.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoHIPAArelatedMarketingPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1082", defaultString: "No HIPAA-related Marketing Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1083", defaultString: "No Policies and Procedures include the requirements for marketing activities, including when it is OK to market to patients without their authorization, when authorization is required, and when you want to use patient photos or testimonials in your marketing.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1084", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements related to marketing.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // The S1229 default ends in "," with no space, and the " § " joiner
                            // supplies the space. With the defaults, the result reads "§ 164.501 -
                            // Definitions: Marketing, § 164.508(a)(3) - ...".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1229", defaultString: "164.501 - Definitions: Marketing,") + " § " + IL8NHelper._getstring(category: category, formid: "S122900", defaultString: "164.508(a)(3) - Authorizations for uses and disclosures - Authorization: Marketing.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW008, for a "Yes" answer with no policy copy attached.
                case AG_HipaaIssueType.MissingEvidenceHIPAArelatedMarketingPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW008");
                        // Same shape as the other evidence tests: generateIssue, or "Yes" with
                        // Attachments null or Count 0.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceHIPAArelatedMarketingPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1085", defaultString: "Missing Evidence - HIPAA-related Marketing Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1086", defaultString: "Copy of HIPAA-related Marketing Policy not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1087", defaultString: "Attach copy of HIPAA-related Marketing Policy.");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Here the separator is the trailing ", " in S1262's default plus a
                            // bare "§", unlike the " § " joiner in the policy case. With the
                            // defaults, the two references read alike except for the space after
                            // each §.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1262", defaultString: "164.501 - Definitions: Marketing, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1263", defaultString: "164.508(a)(3) - Authorizations for uses and disclosures - Authorization: Marketing.");
                        }
                    }
                    catch { }
                    break;

                // Marketing training follow-up PRW008.A.
                case AG_HipaaIssueType.NoHIPAArelatedMarketingPolicyTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW008.A");
                        // A "No" answer triggers it. Example: PRW008.A "No" sets texts S1088–S1090
                        // and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoHIPAArelatedMarketingPolicyTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1088", defaultString: "No HIPAA-related Marketing Policy Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1089", defaultString: "Appropriate workforce members not trained in HIPAA's requirements related to marketing");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1090", defaultString: "Ensure that everyone who may be involved with marketing has been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Two lookups, S1264 and S1265, joined the same way as the evidence
                            // case above.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1264", defaultString: "164.501 - Definitions: Marketing, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1265", defaultString: "164.508(a)(3) - Authorizations for uses and disclosures - Authorization: Marketing.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW008.A: training affirmed but no records attached.
                case AG_HipaaIssueType.MissingEvidenceHIPAArelatedMarketingPolicyTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW008.A");
                        // Example: PRW008.A "Yes" with Attachments null gives true without reading
                        // Count.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceHIPAArelatedMarketingPolicyTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1091", defaultString: "Missing Evidence - HIPAA-related Marketing Policy Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1092", defaultString: "Training materials and records for HIPAA-related Marketing Policy Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1093", defaultString: "Attach training materials and records for HIPAA-related Marketing Policy Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference built from S1266 and S1267 with the same two-part layout.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1266", defaultString: "164.501 - Definitions: Marketing, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1267", defaultString: "164.508(a)(3) - Authorizations for uses and disclosures - Authorization: Marketing.");
                        }
                    }
                    catch { }
                    break;

                // Minimum Necessary Access

                case AG_HipaaIssueType.NoMinimumNecessaryAccessPolicy:
                    // Minimum-necessary policy from PRW009. It is followed by evidence, training
                    // and internal-auditing cases that read PRW009, PRW009.A and PRW009.B.
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009");
                        // Example: PRW009 "No" raises the policy gap with Score 100 and Severity
                        // 95.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoMinimumNecessaryAccessPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1094", defaultString: "No Minimum Necessary Access Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1095", defaultString: "No Policies and Procedures include HIPAA's requirements for Minimum Necessary Access");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1096", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirement for Minimum Necessary Access.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Two sections joined with " § ". The S1224 default ends in "," with
                            // no trailing space, so the joiner provides the spacing between them.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1224", defaultString: "164.502(b) - Uses and disclosures of protected health information - Minimum necessary,") + " § " + IL8NHelper._getstring(category: category, formid: "S1225", defaultString: "164.514(d) - Other requirements relating to uses and disclosures of protected health information - Minimum necessary use of electronic personal health information.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW009, for "Yes" with no policy copy attached.
                case AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009");
                        // generateIssue OR ("Yes" AND no attachments). A "No" on PRW009 is handled
                        // only by the case above.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceHIPAArelatedMarketingPolicyTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1097", defaultString: "Missing Evidence - Minimum Necessary Access Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1098", defaultString: "Copy of Minimum Necessary Access Policy not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1099", defaultString: "Attach copy of Minimum Necessary Access Policy");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Three-part reference from S1268–S1270. Each default except the last
                            // ends in ", " to separate it from the next "§".
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1268", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1269", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1270", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Minimum-necessary training follow-up PRW009.A.
                case AG_HipaaIssueType.NoMinimumNecessaryAccessTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009.A");
                        // Example: PRW009.A "No" writes texts S1100–S1102 with Score 100. Any
                        // other answer writes nothing.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoMinimumNecessaryAccessTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1100", defaultString: "No Minimum Necessary Access Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1101", defaultString: "Workforce members not trained in HIPAA's requirements for Minimum Necessary Access");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1102", defaultString: "Ensure that all workforce members have been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Three-part reference from S1271–S1273, with the same layout as the
                            // evidence case above.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1271", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1272", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1273", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW009.A: "Yes" without training records.
                case AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009.A");
                        // Example: PRW009.A "Yes" with Count 0 gives true and Score 80. "Yes" with
                        // files gives false.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceMinimumNecessaryAccessTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1103", defaultString: "Missing Evidence - Minimum Necessary Access Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1104", defaultString: "Training materials and records for Minimum Necessary Access Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1105", defaultString: "Attach training materials and records for Minimum Necessary Access Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Three-part reference from S1274–S1276.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1274", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1275", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1276", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Internal-auditing follow-up PRW009.B. A "No" means access to records is not
                // reviewed.
                case AG_HipaaIssueType.NoMinimumNecessaryAccessInternalAuditing:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009.B");
                        // A single "No" comparison. When generateIssue is true, the texts
                        // S1106–S1108 are written without reading the answer.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoMinimumNecessaryAccessInternalAuditing";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1106", defaultString: "No Minimum Necessary Access Internal Auditing");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1107", defaultString: "Access to patient records to identify violations of the requirements for Minimum Necessary Access not reviewed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1108", defaultString: "Conduct reviews of access to patient records to ensure compliance with HIPAA's requirements for Minimum Necessary Access.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Three-part reference from S1277–S1279.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1277", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1278", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1279", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW009.B: "Yes" with no review records attached.
                case AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessInternalAuditing:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW009.B");
                        // Example: PRW009.B "Yes" with Attachments null gives true and Score 80.
                        // "No" fails here and is picked up only by the auditing case above.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceMinimumNecessaryAccessInternalAuditing";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1109", defaultString: "Missing Evidence - Minimum Necessary Access Internal Auditing");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1110", defaultString: "Records of reviews of access to paper and electronic records not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1111", defaultString: "Attach evidence of minimum necessary access internal auditing including, records of reviews of access to paper and electronic records.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Three-part reference from S1280–S1282, the last of the
                            // minimum-necessary group.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1280", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1281", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1282", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Confidential Communications

                case AG_HipaaIssueType.NoConfidentialCommunicationsPolicy:
                    // Confidential-communications policy from PRW010. Its follow-ups PRW010.A to
                    // PRW010.C feed the cases after the evidence check.
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010");
                        // Example: PRW010 "No" sets texts S1112–S1114 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoConfidentialCommunicationsPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1112", defaultString: "No Confidential Communications Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1113", defaultString: "No Policies and Procedures include the HIPAA's requirements for confidential communications");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1114", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for confidential communications.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // A single-section reference from S1216 with a spaced "§ ".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1216", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW010: "Yes" with no policy copy attached.
                case AG_HipaaIssueType.MissingEvidenceConfidentialCommunicationsPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010");
                        // Same evidence test: generateIssue, or "Yes" with Attachments null or
                        // empty.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceConfidentialCommunicationsPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1115", defaultString: "Missing Evidence - Confidential Communications Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1116", defaultString: "Copy of Confidential Communications Policy not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1117", defaultString: "Attach copy of Confidential Communications Policy.");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1217, prefixed "§ " like the policy case, with the
                            // same default text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1217", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }

                    }
                    catch { }
                    break;

                // Confidential-communications training follow-up PRW010.A.
                case AG_HipaaIssueType.NoConfidentialCommunicationsTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010.A");
                        // Example: PRW010.A "No" writes texts S1118–S1120 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoConfidentialCommunicationsTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1118", defaultString: "No Confidential Communications Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1119", defaultString: "Workforce members not trained in how to properly handle patient requests for confidential communications; what patients must authorize, and the processes and tools required for confidential communications");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1120", defaultString: "Ensure that all workforce members have been trained and reminded what procedures are to be followed for confidential communications.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1283, with no space after the §.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1283", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW010.A: training affirmed but no records attached.
                case AG_HipaaIssueType.MissingEvidenceConfidentialCommunicationsTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010.A");
                        // Example: PRW010.A "Yes" with Count 0 gives true. "Yes" with a file gives
                        // false, and the record keeps its incoming Score.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceConfidentialCommunicationsTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1121", defaultString: "Missing Evidence - Confidential Communications Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1122", defaultString: "Training materials and records for Confidential Communications Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1123", defaultString: "Attach training materials and records for Confidential Communications Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1218 with a spaced "§ ".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1218", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }
                    }
                    catch { }
                    break;

                // Documentation follow-up PRW010.B. There is no evidence case for it, so only "No"
                // raises a finding.
                case AG_HipaaIssueType.NoConfidentialCommunicationsDocumentation:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010.B");
                        // A single "No" test. Example: PRW010.B "No" writes texts S1124–S1126 with
                        // Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoConfidentialCommunicationsDocumentation";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1124", defaultString: "No Confidential Communications Documentation");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1125", defaultString: "Missing Confidential Communications Documentation and Evidence");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1126", defaultString: "Ensure that request forms are available to ensure compliance with HIPAA's requirements for confidential communications.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1284.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1284", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }
                    }
                    catch { }
                    break;

                // Systems and processes follow-up PRW010.C, the last of the
                // confidential-communications group.
                case AG_HipaaIssueType.NoConfidentialCommunicationsSystemsProcesses:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW010.C");
                        // A "No" here raises the automated-systems finding with 100/95.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoConfidentialCommunicationsSystemsProcesses";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1127", defaultString: "No Confidential Communications Systems/Processes");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1128", defaultString: "Automated systems not in place to ensure that patient communications are consistently confidential.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1129", defaultString: "Implement automated systems and processes to ensure consistent compliance with HIPAA's requirements for confidential communications.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1285.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1285", defaultString: "164.522(b) - Rights to request privacy protection for protected health information - Confidential communications requirements.");
                        }
                    }
                    catch { }
                    break;

                // Business-associates policy from PRW011. It is followed by evidence, training,
                // training evidence and agreements cases.
                case AG_HipaaIssueType.MissingBusinessAssociatesPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW011");
                        // Example: PRW011 "No" writes texts S1130–S1132 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingBusinessAssociatesPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1130", defaultString: "Missing Business Associates Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1131", defaultString: "No Policies and Procedures include the requirements for working with Business Associates");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1132", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for working with Business Associates.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Three sections joined with " § ". Form ids S1219, S1220 and S1221
                            // are read again by the next case and by the training case, so all
                            // three show the same reference text.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1219", defaultString: "164.502(e) Uses and disclosures of protected health information,") + " § " + IL8NHelper._getstring(category: category, formid: "S1220", defaultString: "164.504(e) - Uses and disclosures - organizational requirements,") + " § " + IL8NHelper._getstring(category: category, formid: "S1221", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW011: "Yes" with no policy copy attached.
                case AG_HipaaIssueType.MissingEvidenceBusinessAssociatesPolicy:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW011");
                        // Same evidence test shape. A "No" answer fails here and is handled only
                        // by the policy case above.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceBusinessAssociatesPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1133", defaultString: "Missing Evidence - Business Associates Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1134", defaultString: "Copy Business Associates Policy not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1135", defaultString: "Attach copy of Business Associates Policy");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // The same reference expression as the policy case, reading the same
                            // three form ids with the same " § " joiners.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1219", defaultString: "164.502(e) Uses and disclosures of protected health information,") + " § " + IL8NHelper._getstring(category: category, formid: "S1220", defaultString: "164.504(e) - Uses and disclosures - organizational requirements,") + " § " + IL8NHelper._getstring(category: category, formid: "S1221", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Business-associates training follow-up PRW011.A.
                case AG_HipaaIssueType.NoTrainingonBusinessAssociates:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW011.A");
                        // Example: PRW011.A "No" sets texts S1136–S1138 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoTrainingonBusinessAssociates";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1136", defaultString: "No Training on Business Associates");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1137", defaultString: "Workforce members not trained in managing Business Associate relationships");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1138", defaultString: "Ensure that everyone who may be involved with Business Associates have been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // The third use of S1219–S1221, so this finding carries the same
                            // reference as the policy and evidence cases.
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1219", defaultString: "164.502(e) Uses and disclosures of protected health information,") + " § " + IL8NHelper._getstring(category: category, formid: "S1220", defaultString: "164.504(e) - Uses and disclosures - organizational requirements,") + " § " + IL8NHelper._getstring(category: category, formid: "S1221", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW011.A: training affirmed but no records attached.
                case AG_HipaaIssueType.MissingEvidenceTrainingonBusinessAssociates:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW011.A");
                        // Example: PRW011.A "Yes" with Attachments null gives true and Score 80.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceTrainingonBusinessAssociates";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1139", defaultString: "Missing Evidence - Training on Business Associates");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S113000", defaultString: "Training materials and records for Training on Business Associates not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S113100", defaultString: "Attach training materials and records for Training on Business Associates.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Three-part reference from S1286–S1288, joined with bare "§" and the
                            // trailing ", " of the first two defaults.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1286", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1287", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1288", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Agreements follow-up PRW011.B. A "No" means vendors are not required to sign
                // agreements, and there is no evidence case for it.
                case AG_HipaaIssueType.MissingBusinessAssociatesAgreements:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW011.B");
                        // Single "No" test, with 100/95 weighting when it passes.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingBusinessAssociatesAgreements";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S113200", defaultString: "Missing Business Associates Agreements");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S113300", defaultString: "Vendors and contractors not required to sign Business Associate Agreements.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S113400", defaultString: "Have an attorney familiar with HIPAA and your specific needs create a Business Associate Agreement for your organization, following the federal guidance. Make sure all Business Associates sign your agreement, or have you sign theirs, and retain all agreements for six years past the last date you work with the Business Associate.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Three-part reference from S1289–S1291.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1289", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1290", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1291", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Authorizations policy from PRW012. Evidence, training, training evidence and
                // forms cases follow, reading PRW012, PRW012.A and PRW012.B.
                case AG_HipaaIssueType.AuthorizationsforUsesDisclosures:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW012");
                        // Example: PRW012 "No" writes texts S113500–S113700 with Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "AuthorizationsforUsesDisclosures";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S113500", defaultString: "Authorizations for Uses & Disclosures");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S113600", defaultString: "No Policies and Procedures include the requirements for authorizations for use and disclosures.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S113700", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for Authorizations for Uses & Disclosures.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Single-section reference from S1292.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1292", defaultString: "164.508 - Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW012: "Yes" with no copy attached.
                case AG_HipaaIssueType.MissingEvidenceAuthorizationsforUsesDisclosures:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW012");
                        // Same evidence test as the other "MissingEvidence" cases.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceAuthorizationsforUsesDisclosures";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S113800", defaultString: "Missing Evidence - Authorizations for Uses & Disclosures");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S113900", defaultString: "Copy Authorizations for Uses & Disclosures not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1140", defaultString: "Attach copy Authorizations for Uses & Disclosures");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Three-part reference from S1293–S1295. Its default texts are the
                            // business-associates sections, not the S1292 text used by the policy
                            // case.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1293", defaultString: "164.502(e) Uses and disclosures of protected health information, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1294", defaultString: "164.504(e) - Uses and disclosures - organizational requirements, ") + "§" + IL8NHelper._getstring(category: category, formid: "S1295", defaultString: "164.532(d) - Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance.");
                        }
                    }
                    catch { }
                    break;

                // Authorizations training follow-up PRW012.A.
                case AG_HipaaIssueType.NoAuthorizationsforUsesDisclosuresTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW012.A");
                        // Example: PRW012.A "No" writes texts S1141–S1143 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NoAuthorizationsforUsesDisclosuresTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1141", defaultString: "No Authorizations for Uses & Disclosures Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1142", defaultString: "Workforce members not trained in handling authorizations for uses and disclosures.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1143", defaultString: "Ensure that everyone who may be involved with patient authorizations have been trained and reminded what procedures are to be followed.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1296.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1296", defaultString: "164.508 - Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;
                // Evidence for PRW012.A: "Yes" without training records.
                case AG_HipaaIssueType.MissingEvidenceAuthorizationsforUsesDisclosuresTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW012.A");
                        // Example: PRW012.A "Yes" with Count 0 gives true. "No" fails here and is
                        // covered by the training case above.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceAuthorizationsforUsesDisclosuresTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1144", defaultString: "Missing Evidence - Authorizations for Uses & Disclosures Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1145", defaultString: "Training materials and records for Authorizations for Uses & Disclosures Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1146", defaultString: "Attach training materials and records for Authorizations for Uses & Disclosures Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1297.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1297", defaultString: "164.508 - Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Forms follow-up PRW012.B. Only "No" raises a finding, and no evidence case reads
                // this id.
                case AG_HipaaIssueType.MissingAuthorizationsforUsesDisclosuresForms:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW012.B");
                        // Single "No" test. Example: PRW012.B "No" fills texts S1147–S1149 with
                        // Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingAuthorizationsforUsesDisclosuresForms";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1147", defaultString: "Missing Authorizations for Uses & Disclosures Forms");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1148", defaultString: "Missing Authorization for Uses and Disclosures forms that meet HIPAA's requirements.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1149", defaultString: "Implement Authorizations for Uses & Disclosures forms that meet HIPAA's requirements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1298.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1298", defaultString: "164.508 - Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Emergencies and disasters policy from PRW013. Evidence, training and
                // training-evidence cases follow.
                case AG_HipaaIssueType.UsesDisclosuresEmergenciesDisasters:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW013");
                        // Example: PRW013 "No" writes texts S1150–S1152 with Score 100 and
                        // Severity 95.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "UsesDisclosuresEmergenciesDisasters";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1150", defaultString: "Uses & Disclosures - Emergencies & Disasters");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1151", defaultString: "No Policies and Procedures include the requirements for disclosing PHI to a public or private entity authorized by law or by its charter to assist in disaster relief efforts.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1152", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for uses and disclosures during emergencies and disasters.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Single-section reference from S1228 with a spaced "§ ".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1228", defaultString: "164.510(b)(4) Limited uses and disclosures when the individual is not present - Uses and disclosures for disaster relief purposes.");
                        }
                    }
                    catch { }
                    break;

                // Evidence case for PRW013: "Yes" with no copy attached.
                case AG_HipaaIssueType.MissingEvidenceUsesDisclosuresEmergenciesDisasters:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW013");
                        // There are no spaces around || here, but the test is the same
                        // generateIssue OR ("Yes" AND no files) as in the other evidence cases.
                        if (generateIssue||((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceAuthorizationsforUsesDisclosuresTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1153", defaultString: "Missing Evidence - Uses & Disclosures - Emergencies & Disasters");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1154", defaultString: "Copy Uses & Disclosures - Emergencies & Disasters not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1155", defaultString: "Attach copy Uses & Disclosures - Emergencies & Disasters");
                            issueDetail.Probability = 100;
                            // Evidence weighting 80/55.
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1299.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1299", defaultString: "164.510(b) - Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Emergencies training follow-up PRW013.A.
                case AG_HipaaIssueType.NotrainingonUsesDisclosuresEmergenciesDisasters:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW013.A");
                        // Example: PRW013.A "No" writes texts S1156–S1158 and Score 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NotrainingonUsesDisclosuresEmergenciesDisasters";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1156", defaultString: "No training on Uses & Disclosures - Emergencies & Disasters");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1157", defaultString: "Workforce members not trained disclosures during emergencies and disasters.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1158", defaultString: "Ensure that all workforce members have been trained and reminded what procedures are to be followed during emergencies and disasters.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1300.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1300", defaultString: "164.510(b) - Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Evidence for PRW013.A: training affirmed but no records attached.
                case AG_HipaaIssueType.MissingEvidenceUsesDisclosuresEmergenciesDisastersTraining:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW013.A");
                        // Example: PRW013.A "Yes" with Attachments null gives true and Score 80.
                        // "Yes" with one attachment gives false.
                        if (generateIssue || ((top1[0].Response == "Yes" && (top1[0].Attachments == null || top1[0].Attachments.Count == 0))))
                        {
                            issueDetail.IssueCodeId = "MissingEvidenceUsesDisclosuresEmergenciesDisastersTraining";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1159", defaultString: "Missing Evidence - Uses & Disclosures - Emergencies & Disasters Training");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1160", defaultString: "Training materials and records Uses & Disclosures - Emergencies & Disasters Training not attached.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1161", defaultString: "Attach training materials and records for Uses & Disclosures - Emergencies & Disasters Training.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 55;
                            // Reference from S1301.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1301", defaultString: "164.508 - Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // Mental and behavioral health policy from PRW014. A "No" raises a full-weight
                // finding, and no evidence case reads PRW014.
                case AG_HipaaIssueType.MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW014");
                        // Single "No" test. Example: PRW014 "No" fills texts S1162–S1164 and Score
                        // 100.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1162", defaultString: "Missing Policy and Procedures for Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1163", defaultString: "No Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose Policy");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1164", defaultString: "Implement a written policy to ensure compliance with HIPAA's requirements for Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1223 with a spaced "§ ".
                            issueDetail.Cfr = "§ " + IL8NHelper._getstring(category: category, formid: "S1223", defaultString: "164.510(b) - Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes.");
                        }
                    }
                    catch { }
                    break;

                // The last case of the switch. It reads topic "PRW01A.A" with the same
                // one-question "No" test.
                case AG_HipaaIssueType.NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose:
                    try
                    {
                        var top1 = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "PRW01A.A");
                        // Example: a "No" on "PRW01A.A" writes texts S1165–S1167 and Score 100.
                        // Any other answer leaves the record as it arrived.
                        if (generateIssue || top1[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose";
                            issueDetail.Title = IL8NHelper._getstring(category: category, formid: "S1165", defaultString: "No training in Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose ");
                            issueDetail.Issue = IL8NHelper._getstring(category: category, formid: "S1166", defaultString: "No Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose Training");
                            issueDetail.Recommendation = IL8NHelper._getstring(category: category, formid: "S1167", defaultString: "Ensure that all workforce members have been trained and reminded what procedures are to be followed related to Uses & Disclosures - Mental and Behavioral Health, including Opioid Overdose");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 95;
                            // Reference from S1302.
                            issueDetail.Cfr = "§" + IL8NHelper._getstring(category: category, formid: "S1302", defaultString: "164.512(e) - Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings.");
                        }
                    }
                    catch { }
                    // The last break, after which control reaches the Score check below.
                    break;
            }

            // The result is taken from the record, not from which case ran. A Score above zero
            // means an issue, whether it was set just now or before the call.
            hasIssue = false;
            // Example: a "No" case sets Score 100, giving true. An evidence case sets 80, also
            // true. If no case wrote Score and it arrived as 0, the result is false. If it arrived
            // as 80 from an earlier use of the same record, the result is true even though nothing
            // matched now.
            if (issueDetail.Score > 0)
            {
                hasIssue = true;
            }
            // Callers receive this flag and, through ref, the record. A false result can still
            // leave Title and the other fields exactly as they came in, and a case that threw
            // partway may have written some texts without its Score.
            return hasIssue;
        }


    }
}
