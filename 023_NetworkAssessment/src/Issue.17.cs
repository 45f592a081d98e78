/*
 * Decides whether a completed survey reveals one specific HIPAA Security Rule gap and, if it does,
 * fills the caller's AGHIPAAIssueDetail with that gap's id, localized text, numeric ratings and
 * regulation citation. HasIssue picks a branch by the detail's IssueType, looks up one survey
 * topic by id and treats an exact "No" in its first response as the gap; one branch instead needs
 * a "Yes" followed by a "No" on a follow-up topic. The detail is passed by ref and changed in
 * place, so the caller reads the results from the same object it passed in. After the switch the
 * same detail always goes through HasHIPAAPrivacyRuleIssue and then
 * HasHIPAABreachNotificationRuleIssue. The boolean result is just whether the detail's Score ends
 * up above zero.
 */
using Ionic.Zip;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Web;
using System.Windows.Forms;

namespace NetworkAssessment
{
    public partial class Issue
    {

        /// <summary>
        /// The caller must set issueDetail.IssueType before calling, because that field alone
        /// chooses the branch; PnPVW is the answered survey the topics are read from. The method
        /// never clears or resets any field of the detail. Whatever Score the detail carries on
        /// entry survives when no branch fires, so a detail arriving with Score 40 and a "Yes"
        /// answer still returns true unless one of the two later calls changes the Score.
        /// </summary>
        public static bool HasIssue(ref AGHIPAAIssueDetail issueDetail, Survey.Model.Survey PnPVW)
        {
            // There are 23 case labels and no default. An IssueType that matches none of them
            // leaves the detail untouched here and goes straight to the privacy and
            // breach-notification checks after the switch. Topic ids run from pp1t2 to pp1t23 in
            // the same order as the cases, with pp1t7 read by two cases and pp1t7f1 read only as a
            // follow-up.
            switch (issueDetail.IssueType)
            {
                // Sanction policy gap: fires only when topic pp1t2 has "No" as its first response.
                // "Yes", "no" in lower case, an empty string or a null Response all leave the
                // detail unchanged.
                case AG_HipaaIssueType.MissingSanctionPolicy:
                    // Every case wraps its lookup and assignments in a try with an empty catch, so
                    // a failed lookup or indexing error ends the case silently. If a throw happens
                    // after some fields were assigned, those assignments stay on the detail,
                    // because nothing rolls them back.
                    try
                    {
                        // GetTopicWithId searches the whole survey by topic id. Only element [0]
                        // of the result is read below, so any further matches for the same id are
                        // ignored. An empty or null result makes tempTopic[0] throw, which the
                        // catch turns into "no issue from this case".
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t2");
                        // C# string == is an exact, case-sensitive comparison that returns false
                        // for null instead of throwing, so only the literal "No" counts as a
                        // missing sanction policy.
                        if (tempTopic[0].Response == "No")
                        {
                            // IssueCodeId is a fixed, untranslated literal that repeats the enum
                            // member's name. Title, Issue and Recommendation below are fetched
                            // through IL8NHelper._getstring, each with its own key (S911 to S913
                            // here) and an English text passed alongside it.
                            issueDetail.IssueCodeId = "MissingSanctionPolicy";                                                                                               //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S911", "Missing written Sanction Policy");                                                          //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S912", "Organizations are required to have a written Sanction Policy that is shared with your workforce members.");                     //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S913", "Create a written Sanction Policy and share it with your workforce members.");                        //Recommendation
                            // Probability, Score and Severity all get the same value in every
                            // branch of this switch. Score is the field the method's return value
                            // depends on, so 85 here makes HasIssue return true unless a later
                            // call lowers it.
                            issueDetail.Probability = 85;                                                                                                   //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // The section number "§164.308(a)(1)(ii)(C): " is a plain literal that
                            // is not passed through the localizer; only the text after it is
                            // fetched with key S980. Translated output therefore always keeps the
                            // citation prefix in this exact form.
                            issueDetail.Cfr = "§164.308(a)(1)(ii)(C): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S980", "Sanction policy - Apply appropriate sanctions against workforce members who fail to comply with the security policies and procedures of the covered entity or business associate."); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Each case ends with break, so at most one branch fills the detail per call,
                    // and control then reaches the two extra checks below the switch.
                    break;

                // Access policy gap: read from topic pp1t3 and triggered only by an exact "No" as
                // its first response, using the same lookup-then-compare pattern as the sanction
                // case.
                case AG_HipaaIssueType.MissingAccessPolicy:
                    try
                    {
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t3");
                        // A "Yes" or any other value skips the block, and the detail keeps
                        // whatever fields it already had, including any Score set earlier.
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingAccessPolicy";                                                                                                                                                    //Id
                            // The localized keys continue in sequence, S914 to S916, for title,
                            // description and recommendation. The English text passed with S915
                            // ends in a trailing space, which stays part of that argument.
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S914", "Missing written Access Policy");                                                                                                           //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S915", "Organizations are required to have a written procedure to establish and modify access. ");                                                                //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S916", "Create a written Access Policy and share it with the individuals responsible for its implementation.");                                           //Recommendation
                            // Access policy uses the common rating of 85 for probability, score
                            // and severity alike, the same level as most other written-policy gaps
                            // in this switch.
                            issueDetail.Probability = 85;                                                                                                                                                                       //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // The citation uses §164.308(a)(4)(ii)(B) with its text under key
                            // S981, so the Cfr string is the literal prefix joined directly to
                            // whatever S981 returns.
                            issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S981", "Implement policies and procedures for granting access to electronic protected health information; for example, through access to a workstation, transaction, program, process, or other mechanism."); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Leaving this case goes to the shared tail of the method, where the privacy
                    // and breach-notification checks run regardless of whether this branch set
                    // anything.
                    break;

                // Incident response and reporting plan: a "No" on topic pp1t4 fills the detail
                // with keys S917 to S919 and citation key S982.
                case AG_HipaaIssueType.MissingSecurityIncidentResponsePlan:
                    try
                    {
                        // Looked up the same way as the earlier topics; only the first match's
                        // Response decides the outcome.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t4");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingSecurityIncidentResponsePlan";                                                                                                                                                                      //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S917", "Missing written Security Incident Response and Reporting Plan");                                                                                                                           //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S918", "Organizations are required to have a written Security Incident Response and Reporting Plan.");                                                                                                 //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S919", "Create a written Security Incident Response and Reporting Plan and share it with the individuals responsible for its implementation.");                                                    //Recommendation
                            // Rated 85 across probability, score and severity, so a missing
                            // incident plan ranks the same as a missing sanction or access policy.
                            issueDetail.Probability = 85;                                                                                                                                                                                           //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // The citation text under S982 is passed with an English text that
                            // itself repeats the issue title after the regulation sentence, and
                            // Cfr holds whatever _getstring returns for that key after the
                            // §164.308(a)(6)(i) prefix.
                            issueDetail.Cfr = "§164.308(a)(6)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S982", "Security incident procedures - Implement policies and procedures to address security incidents. Missing written Security Incident Response and Reporting Plan"); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // The break keeps this case from running into the disaster recovery case that
                    // follows.
                    break;

                // Disaster recovery plan: triggered by "No" on topic pp1t5, with detail text from
                // keys S920 to S922.
                case AG_HipaaIssueType.MissingDisasterRecoveryPlan:
                    try
                    {
                        // Each case declares its own tempTopic inside its try block, so the
                        // variable's scope never reaches another case and nothing is carried over
                        // between lookups.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t5");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingDisasterRecoveryPlan";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S920", "Missing written Disaster Recovery Plan");                                                                                                                                                      //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S921", "Organizations are required to have a written Disaster Recovery Plan.");                                                                                                                            //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S922", "Create a written Disaster Recovery Plan and share it with the individuals responsible for its implementation.");                                                                               //Recommendation
                            // Standard rating of 85 on all three numeric fields for this gap.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // This citation uses key S983 for the full §164.308(a)(7)
                            // contingency-plan text, including the (A) to (E) implementation
                            // specifications separated by CR-LF pairs. The same key and prefix are
                            // reused by four more cases below, so changing the S983 translation
                            // changes the Cfr of all five issue types.
                            issueDetail.Cfr = "§164.308(a)(7)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S983", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.\r\n (ii) Implementation specifications: \r\n (A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. \r\n (B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data. \r\n (C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode. \r\n (D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans. \r\n (E) Applications and data criticality analysis (Addressable). Assess the  relative criticality of specific applications and data in support of other contingency plan components"); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Ends the disaster recovery case; only one topic, pp1t5, was read.
                    break;

                // Emergency mode operations plan: a "No" on topic pp1t6 fills the detail with keys
                // S923 to S925.
                case AG_HipaaIssueType.MissingEmergencyModeOperationsPlan:
                    try
                    {
                        // Read with GetTopicWithId like the other single-topic cases; an empty
                        // result is absorbed by the catch, leaving the detail unchanged.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t6");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingEmergencyModeOperationsPlan";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S923", "Missing written Emergency Mode Operations Plan");                                                                                                                                                      //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S924", "Organizations are required to have a written Emergency Mode Operations Plan.");                                                                                                                            //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S925", "Create a written Emergency Mode Operations Plan and share it with the individuals responsible for its implementation.");                                                                               //Recommendation
                            // Rated 85 on probability, score and severity, matching the disaster
                            // recovery case.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Shares key S983 and the §164.308(a)(7)(i) prefix with disaster
                            // recovery, contingency plan, testing procedure and criticality
                            // analysis, so these five issue types print identical citations.
                            issueDetail.Cfr = "§164.308(a)(7)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S983", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.\r\n (ii) Implementation specifications: \r\n (A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. \r\n (B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data. \r\n (C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode. \r\n (D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans. \r\n (E) Applications and data criticality analysis (Addressable). Assess the  relative criticality of specific applications and data in support of other contingency plan components"); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // No further topics are examined for this issue type before control leaves the
                    // switch.
                    break;

                // Contingency plan: a "No" on topic pp1t7 raises this issue. The same topic is
                // read by the testing-procedure case below, which needs "Yes" there instead, so
                // one survey answer on pp1t7 can never produce both issues.
                case AG_HipaaIssueType.MissingContingencyPlan:
                    try
                    {
                        // Only element [0] of the lookup result is compared; later elements with
                        // the same id have no effect.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t7");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingContingencyPlan";                                                                                                                                                                                                                    //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S926", "Missing written Contingency Plan");                                                                                                                                                                //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S927", "Organizations are required to have a written Contingency Plan.");                                                                                                                                      //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S928", "Create a written Contingency Plan and share it with the individuals responsible for its implementation.");                                                                                         //Recommendation
                            // Rated 85, with Score again being the value that decides the method's
                            // return.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                         //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // This is the only citation that joins two sections: the S983
                            // contingency text, a CR-LF, then "§164.310(a)(1): " with the facility
                            // access text under key S984. S984 carries the same English text as
                            // S987, used by the facility cases below, but is a separate key and
                            // can be translated separately.
                            issueDetail.Cfr = "§164.308(a)(7)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S983", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.\r\n (ii) Implementation specifications: \r\n (A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. \r\n (B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data. \r\n (C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode. \r\n (D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans. \r\n (E) Applications and data criticality analysis (Addressable). Assess the  relative criticality of specific applications and data in support of other contingency plan components") + "\r\n" + "§164.310(a)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S984", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Leaves the contingency plan case; the follow-up topic pp1t7f1 is never
                    // consulted here.
                    break;

                // Testing and revision procedure: only relevant when a contingency plan exists.
                // Worked through: pp1t7 = "Yes" and pp1t7f1 = "No" raises this issue; pp1t7 = "No"
                // skips it here (the contingency plan case covers that); pp1t7 = "Yes" with
                // pp1t7f1 = "Yes" raises nothing.
                case AG_HipaaIssueType.MissingContingencyPlanTestingRevisionProcedure:
                    try
                    {
                        // The parent topic is fetched with the same GetTopicWithId call used by
                        // the contingency plan case.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t7");
                        // The opposite test from the contingency plan case: this branch continues
                        // only on an exact "Yes" answer to pp1t7.
                        if (tempTopic[0].Response == "Yes")
                        {
                            // The first result is cleared before tempTopic is pointed at the
                            // second lookup's result; after reassignment only the follow-up
                            // collection is read.
                            tempTopic.Clear();
                            // GetTopicOrFollowupTopicWithId is used because pp1t7f1 is a follow-up
                            // id under pp1t7 rather than a top-level topic id. Its result is
                            // indexed at [0], so an empty result throws into the same silent
                            // catch.
                            tempTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(PnPVW, "pp1t7f1");
                            // An exact "No" on the follow-up is the second half of the two-step
                            // condition; any other value, or a null Response, leaves the detail
                            // unchanged.
                            if (tempTopic[0].Response == "No")
                            {
                                // The id and text keys S929 to S931 apply only when both answers
                                // match, so a survey with no contingency plan never shows this
                                // issue.
                                issueDetail.IssueCodeId = "MissingContingencyPlanTestingRevisionProcedure";                                                                                                                                                                                                           //Id
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S929", "Missing written Contingency Plan testing and revision procedure");                                                                                                                                                        //Title
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S930", "Organizations are required to have a written procedure for testing and revising its Contingency Plan.");                                                                                                            //Description
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S931", "Create a written procedure for testing and revising the Contingency Plan and share it with the individuals responsible for its implementation.");                                                            //Recommendation
                                // Rated 85, the same as the contingency plan gap.
                                issueDetail.Probability = 85;                                                                                                                                                                                                                                         //IssueProbability
                                issueDetail.Score = 85;
                                issueDetail.Severity = 85;
                                // Cites the same S983 contingency text as the parent case, but
                                // without the added §164.310(a)(1) section that the contingency
                                // plan case appends.
                                issueDetail.Cfr = "§164.308(a)(7)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S983", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.\r\n (ii) Implementation specifications: \r\n (A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. \r\n (B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data. \r\n (C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode. \r\n (D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans. \r\n (E) Applications and data criticality analysis (Addressable). Assess the  relative criticality of specific applications and data in support of other contingency plan components"); //CFR 
                            }
                        }
                    }
                    catch
                    {

                    }
                    // Both lookups sit in the one try, so a failure in either ends this case
                    // without touching the detail.
                    break;

                // Application data and criticality analysis: triggered by "No" on topic pp1t8,
                // with detail text from keys S932 to S934.
                case AG_HipaaIssueType.MissingApplicationDataCriticalityAnalysis:
                    try
                    {
                        // Single-topic lookup; only the first match's Response is used.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t8");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingApplicationDataCriticalityAnalysis";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S932", "Missing written Application Data and Criticality Analysis");                                                                                                                                                      //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S933", "Organizations are required to perform an analysis of application data and criticality.");                                                                                                                            //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S934", "Perform an analysis of application data and criticality. Use the analysis to properly implement safeguards that protect critical data.");                                                                   //Recommendation
                            // Rated 88 rather than 85, so this gap scores above the plain
                            // written-policy gaps but below the business associates case.
                            issueDetail.Probability = 88;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 88;
                            issueDetail.Severity = 88;
                            // Reuses key S983 and the §164.308(a)(7)(i) prefix, making this the
                            // fifth case with that exact citation.
                            issueDetail.Cfr = "§164.308(a)(7)(i): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S983", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.\r\n (ii) Implementation specifications: \r\n (A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. \r\n (B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data. \r\n (C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode. \r\n (D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans. \r\n (E) Applications and data criticality analysis (Addressable). Assess the  relative criticality of specific applications and data in support of other contingency plan components");         //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Leaves the criticality analysis case; no other topic is read for it.
                    break;

                // Ongoing monitoring and evaluation of security plans: triggered by "No" on topic
                // pp1t9, with keys S935 to S937.
                case AG_HipaaIssueType.MissingSecurityPlanEvaluation:
                    try
                    {
                        // Looked up by id through the same helper as the other single-topic cases.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t9");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingSecurityPlanEvaluation";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S935", "Missing evidence of ongoing monitoring and planning to evaluate security plans and procedures");                                                                                                                           //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S936", "Organizations are required to implement ongoing monitoring and planning to evaluate security plans and procedures to adequately protect ePHI.");                                                                 //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S937", "Implement ongoing monitoring and planning to evaluate security plans and procedures to adequately protect ePHI.");                                                                                        //Recommendation
                            // Standard rating of 85 on all three fields.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.308(a)(8) with text under S985; the English text
                            // passed with that key ends with a space, so that space is part of the
                            // argument.
                            issueDetail.Cfr = "§164.308(a)(8): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S985", "Evaluation - Perform a periodic technical and nontechnical evaluation, based initially upon the standards implemented under this rule and, subsequently, in response to environmental or operational changes affecting the security of electronic protected health information, that establishes the extent to which a covered entity's or business associate's security policies and procedures meet the requirements of this subpart. "); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Ends the evaluation case.
                    break;

                // Business associates agreements: triggered by "No" on topic pp1t10. Its title and
                // description cover both missing and inadequate agreements, though the trigger is
                // still the single "No" answer.
                case AG_HipaaIssueType.MissingBusinessAssociatesAgreement:
                    try
                    {
                        // One topic, pp1t10, decides this issue; no follow-up topic is checked.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t10");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingBusinessAssociatesAgreement";                                                                                                                                                                                                           //Id
                            // Title, description and recommendation come from keys S938 to S940;
                            // the English text passed with S939 and S940 refers to the 2013 HIPAA
                            // Omnibus Final Rule.
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S938", "Missing or inadequate Business Associates Agreements");                                                                                                                                                            //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S939", "Organizations are required to have signed Business Associates Agreements with all vendors who may have access to ePHI. The agreement must meet the requirements of the 2013 HIPAA Omnibus Final Rule.");                      //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S940", "Create or modify the existing Business Associates Agreements to comply with the 2013 HIPAA Omnibus Final Rule.");                                                                                               //Recommendation
                            // Rated 89, the highest value set anywhere in this switch.
                            issueDetail.Probability = 89;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 89;
                            issueDetail.Severity = 89;
                            // The citation is built from five pieces: the §164.308(b)(1) prefix,
                            // localized text S986, the literal " §160.103. ", localized S9860, the
                            // literal " §164.314(a)(1) ", and localized S9861. Keeping the section
                            // numbers as literals lets translators handle the sentence fragments
                            // while the references stay fixed; the spaces around the literals
                            // supply the word breaks between pieces.
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S986", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S9860", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S9861", "standards."); //CFR
                        }
                    }
                    catch
                    {

                    }
                    // Ends the business associates case.
                    break;

                // Facility security plan: triggered by "No" on topic pp1t11, with keys S941 to
                // S943.
                case AG_HipaaIssueType.MissingFacilitySecurityPlan:
                    try
                    {
                        // Only the first element of the pp1t11 lookup is compared.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t11");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingFacilitySecurityPlan";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S941", "Missing written Facility Security Plan");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S942", "Organizations are required to have a written Facility Security Plan.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S943", "Create a written Facility Security Plan and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85 for a missing facility security plan.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.310(a)(1) with text under S987. The same key and
                            // prefix are used by the next two cases, so all three facility-related
                            // issue types share one citation.
                            issueDetail.Cfr = "§164.310(a)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S987", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the facility security plan case.
                    break;

                // Access control and validation procedure: triggered by "No" on topic pp1t12, with
                // keys S944 to S946.
                case AG_HipaaIssueType.MissingAccessControlValidationProcedure:
                    try
                    {
                        // Read through the same single-topic lookup used across most cases.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t12");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingAccessControlValidationProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S944", "Missing written Access Control and Validation Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S945", "Organizations are required to have a written Access Control and Validation Procedure.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S946", "Create a written Access Control and Validation Procedure and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85 on all three fields.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Same S987 facility access citation as the facility security plan
                            // case, even though the issue is about access control validation.
                            issueDetail.Cfr = "§164.310(a)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S987", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the access control validation case.
                    break;

                // Facility access control maintenance records: triggered by "No" on topic pp1t13,
                // with keys S947 to S949.
                case AG_HipaaIssueType.MissingFacilityAccessControlMaintenanceRecords:
                    try
                    {
                        // The pp1t13 lookup result is indexed at [0] only.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t13");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingFacilityAccessControlMaintenanceRecords";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S947", "Missing written procedure for maintaining Facility Access Control maintenance records");                                                                                                                                                         //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S948", "Organizations are required to have a written procedure for maintaining Facility Access Control maintenance records.");                                                                                                                   //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S949", "Create a written procedure for maintaining Facility Access Control maintenance records and share it with the individuals responsible for its implementation.");                                                                //Recommendation
                            // Rated 82, the lowest value in this switch, so this gap ranks below
                            // every other issue type here.
                            issueDetail.Probability = 82;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 82;
                            issueDetail.Severity = 82;
                            // Third use of the S987 citation under §164.310(a)(1).
                            issueDetail.Cfr = "§164.310(a)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S987", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the maintenance records case.
                    break;

                // Workstation use policy: triggered by "No" on topic pp1t14, with keys S950 to
                // S952. Like the sanction policy case, its text speaks of sharing with workforce
                // members rather than with the people implementing it.
                case AG_HipaaIssueType.MissingWorkstationUsePolicy:
                    try
                    {
                        // Single lookup on pp1t14; a missing topic throws on [0] and is absorbed
                        // by the catch.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t14");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingWorkstationUsePolicy";                                                                                                                                                                                   //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S950", "Missing written Workstation Use Policy");                                                                                                                      //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S951", "Organizations are required to have a written Workstation Use Policy that is shared with your workforce members.");                                                //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S952", "Create a written Workstation Use Policy and share it with your workforce members.");                                                                  //Recommendation
                            // Standard rating of 85 on all three fields.
                            issueDetail.Probability = 85;                                                                                                            //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.310(b) with its workstation use text under key S988.
                            issueDetail.Cfr = "§164.310(b): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S988", "Workstation use - Implement policies and procedures that specify the proper functions to be performed, the manner in which those functions are to be performed, and the physical attributes of the surroundings of a specific workstation or class of workstation that can access electronic protected health information"); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the workstation use case.
                    break;

                // Workstation security procedure: triggered by "No" on topic pp1t15, with keys
                // S953 to S955.
                case AG_HipaaIssueType.MissingWorkstationSecurityProcedure:
                    try
                    {
                        // Only pp1t15 is consulted for this issue type.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t15");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingWorkstationSecurityProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S953", "Missing written Workstation Security Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S954", "Organizations are required to have a written Workstation Security Procedure.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S955", "Create a written Workstation Security Procedure and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.310(c) with its workstation security text under key
                            // S989.
                            issueDetail.Cfr = "§164.310(c): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S989", "Workstation security - Implement physical safeguards for all workstations that access electronic protected health information, to restrict access to authorized users."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the workstation security case.
                    break;

                // Media disposal policy: triggered by "No" on topic pp1t16, with keys S956 to
                // S958.
                case AG_HipaaIssueType.MissingMediaDisposalPolicy:
                    try
                    {
                        // The first result of the pp1t16 lookup decides the outcome.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t16");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingMediaDisposalPolicy";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S956", "Missing written Media Disposal Policy");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S957", "Organizations are required to have a written Media Disposal Policy.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S958", "Create a written Media Disposal Policy and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.310(d)(1) under key S990. The next three cases use the
                            // same key and prefix; the English text passed here ends with a
                            // trailing space, while the one passed in those cases does not.
                            issueDetail.Cfr = "§164.310(d)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S990", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility. "); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the media disposal case.
                    break;

                // Media reuse policy: triggered by "No" on topic pp1t17, with keys S959 to S961.
                case AG_HipaaIssueType.MissingMediaReusePolicy:
                    try
                    {
                        // Looked up through GetTopicWithId with only element [0] compared.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t17");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingMediaReusePolicy";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S959", "Missing written Media Reuse Policy");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S960", "Organizations are required to have a written Media Reuse Policy.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S961", "Create a written Media Reuse Policy and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Second of four cases citing §164.310(d)(1) device and media controls
                            // through key S990.
                            issueDetail.Cfr = "§164.310(d)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S990", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the media reuse case.
                    break;

                // Media accountability policy: triggered by "No" on topic pp1t18, with keys S962
                // to S964.
                case AG_HipaaIssueType.MissingMediaAccountabilityPolicy:
                    try
                    {
                        // Single lookup on pp1t18.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t18");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingMediaAccountabilityPolicy";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S962", "Missing written Media Accountability Policy");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S963", "Organizations are required to have a written Media Accountability Policy.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S964", "Create a written Media Accountability Policy and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Third use of the S990 device and media controls citation.
                            issueDetail.Cfr = "§164.310(d)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S990", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."); //CFR  
                        }
                    }
                    catch
                    {

                    }
                    // Ends the media accountability case.
                    break;

                // Data backup and storage procedure: triggered by "No" on topic pp1t19, with keys
                // S965 to S967.
                case AG_HipaaIssueType.MissingDataBackupAndStorageProcedure:
                    try
                    {
                        // Only the first pp1t19 match is read.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t19");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingDataBackupAndStorageProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S965", "Missing written Data Backup and Storage Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S966", "Organizations are required to have a written Data Backup and Storage Procedure.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S967", "Create a written Data Backup and Storage Procedure and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Cites the S990 device and media controls text, not the S983
                            // contingency text that names the data backup plan among its
                            // specifications.
                            issueDetail.Cfr = "§164.310(d)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S990", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the data backup case.
                    break;

                // Emergency access procedure: triggered by "No" on topic pp1t20, with keys S968 to
                // S970.
                case AG_HipaaIssueType.MissingEmergencyAccessProcedure:
                    try
                    {
                        // Lookup on pp1t20; an empty result ends the case through the catch.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t20");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingEmergencyAccessProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S968", "Missing written Emergency Access Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S969", "Organizations are required to have a written Emergency Access Procedure.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S970", "Create a written Emergency Access Procedure and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.312(a)(1) with the access control text under key S991.
                            // That text itself refers to § 164.308(a)(4), which is part of the
                            // localized string, unlike the business associates case where section
                            // references are literals outside the key.
                            issueDetail.Cfr = "§164.312(a)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S991", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in § 164.308(a)(4)."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the emergency access case.
                    break;

                // Integrity of data against improper alteration or destruction: triggered by "No"
                // on topic pp1t21, with keys S971 to S973.
                case AG_HipaaIssueType.MissingIntegrityOfDataProcedure:
                    try
                    {
                        // Only the first pp1t21 match is compared.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t21");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingIntegrityOfDataProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S971", "Missing Written ePHI Data Integrity Protection Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S972", "Organizations are required to have a written procedure to protect the Integrity of Data Against Improper Alteration and Destruction.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S973", "Create a written procedure to protect the Integrity of Data Against Improper Alteration and Destruction and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.312(c)(1) with the integrity text under key S992.
                            issueDetail.Cfr = "§164.312(c)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S992", "Integrity - Implement policies and procedures to protect electronic protected health information from improper alteration or destruction"); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the data integrity case.
                    break;

                // Integrity controls during ePHI transmission: triggered by "No" on topic pp1t22,
                // with keys S974 to S976.
                case AG_HipaaIssueType.MissingIntegrityControls:
                    try
                    {
                        // Single lookup on pp1t22.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t22");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingIntegrityControls";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S974", "Missing written ePHI transmission Integrity Control Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S975", "Organizations are required to have a written procedure for maintaining Integrity Controls used during transmission of ePHI.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S976", "Create a written procedure for maintaining Integrity Controls used during transmissions of ePHI and share it with the individuals responsible for its implementation.");                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Citation §164.312(e)(1) under key S993. The next case passes the
                            // same prefix and the same English text under a different key, S994,
                            // so the two can be translated independently.
                            issueDetail.Cfr = "§164.312(e)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S993", "Transmission Security - Implement technical security measures to guard against unauthorized access to electronic protected health information that is being transmitted over an electronic communications network."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the integrity controls case.
                    break;

                // Transmission encryption procedure: triggered by "No" on topic pp1t23, the
                // highest topic id read here, with keys S977 to S979.
                case AG_HipaaIssueType.MissingePHITransmissionProcedure:
                    try
                    {
                        // Looked up like the other single-topic cases; only element [0] is used.
                        var tempTopic = SurveyHelper.GetTopicWithId(PnPVW, "pp1t23");
                        if (tempTopic[0].Response == "No")
                        {
                            issueDetail.IssueCodeId = "MissingePHITransmissionProcedure";                                                                                                                                                                                                           //Id
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S977", "Missing written ePHI Transmission Encryption Procedure");                                                                                                                                                                   //Title
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S978", "Organizations are required to have a written procedure to protect and encrypt ePHI during transmission.");                                                                                                                                         //Description
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S979", "Create a written procedure to protect and encrypt ePHI during transmission.");                                                                                                                            //Recommendation
                            // Standard rating of 85.
                            issueDetail.Probability = 85;                                                                                                                                                                                                                                //IssueProbability
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            // Same §164.312(e)(1) transmission security citation as the previous
                            // case, fetched through key S994.
                            issueDetail.Cfr = "§164.312(e)(1): " + IL8NHelper._getstring(IL8NHelper.Category.CODE_STRING, "S994", "Transmission Security - Implement technical security measures to guard against unauthorized access to electronic protected health information that is being transmitted over an electronic communications network."); //CFR 
                        }
                    }
                    catch
                    {

                    }
                    // Ends the last case; control falls to the two additional checks below.
                    break;




            }

            // Runs after the switch for every IssueType, matched or not, and receives the same
            // detail by ref, so it can change or replace any field the switch just set. The false
            // argument is passed the same way to both calls.
            HasHIPAAPrivacyRuleIssue(ref issueDetail, PnPVW, false);
            // Called after the privacy rule check on the same detail, so any fields it sets land
            // on top of both the switch's and the privacy check's results.
            HasHIPAABreachNotificationRuleIssue(ref issueDetail, PnPVW, false);

            // Starts false, so a Score of zero or below after all three stages yields false.
            bool hastopicIssue = false;
            // Only Score is tested. Probability and Severity are ignored, and IssueCodeId or Title
            // being set does not matter on their own. For example, a "No" on pp1t2 sets Score to
            // 85, giving true unless a later call lowered it to zero or below.
            if (issueDetail.Score > 0)
            {
                hastopicIssue = true;
            }

            // The caller receives this flag along with the detail modified in place; with true,
            // the detail holds the fields from whichever stage last wrote them.
            return hastopicIssue;
        }

    }
}
