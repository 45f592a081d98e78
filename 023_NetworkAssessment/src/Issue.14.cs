/*
 * Decides whether one PCI issue applies to an assessment and, if so, fills in its ratings, texts
 * and list of affected items. HasIssue first gathers the plain text of the earlier report's extra
 * information for this issue. It then looks up six required surveys by title and returns false if
 * any of them is missing. A switch on issueDetail.IssueType runs one check, which reads survey
 * answers, tags and notes, the assessment database, endpoint security data or OpenVAS scan
 * results. A check that finds a problem, or runs with DEBUG set, writes Probability, Score,
 * Severity and the texts, lists the affected items and carries forward earlier entries that no
 * current item matches. The result is simply whether Score ends above zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Reports.PCI;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Reads issueDetail.IssueType to choose one check and writes the outcome back into the
        /// same object, which the ref parameter hands back to the caller. data supplies lookups for
        /// computers, users, logon events and scan records, and also exposes a raw database handle.
        /// surveys must hold all six titled surveys fetched at the top. oldIssueDetail, when given,
        /// supplies earlier extra-information text to carry forward. savedServices feeds the
        /// endpoint-software lookups. internalScans and externalScan feed the vulnerability checks.
        /// The return value depends only on issueDetail.Score after the switch.
        /// </summary>
        public static bool HasIssue(ref PciIssueDetail issueDetail, AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScan, List<NetworkAssessment.Survey.Model.Survey> surveys, PciIssueDetail oldIssueDetail, string[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            // Holds the plain text of the earlier report's extra information for this issue.
            // Checks that list affected items re-add each string unless
            // IssueUtil.ContainsIssueDetailNewLogic finds it among the current items, so earlier
            // lines survive into the new report. Checks that list nothing never read this list.
            List<string> extraInformation = new List<string>();
            // When oldIssueDetail is null the list stays empty, and every carry-forward loop in
            // the switch does nothing.
            if(oldIssueDetail != null)
            {
                // A Word run can hold several content parts. Only Text parts are read, and each
                // one becomes its own list entry, so a run with two Text parts gives two entries.
                // Any other IRunContent kind adds nothing, and a run with no Text parts is skipped
                // entirely.
                foreach (Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection runContents = run.Content;
                    foreach (IRunContent rc in runContents)
                    {
                        if (rc is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)rc;
                            extraInformation.Add(text.Value);
                        }
                    }
                }
            }

            // Fetches by title the surveys that the cases read; the variable names are used as
            // they stand. surveyCCW drives most survey-based checks and surveyPreVFQ the yes/no
            // policy questions. surveyInsecProt covers the protocol, card-data, vendor and
            // scan-status questions. surveyCHENS holds the service list, surveyVFQ the CDE
            // wireless names, and userIdWorksheet the user classifications.
            Survey.Model.Survey surveyCCW = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            Survey.Model.Survey surveyCHENS = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);
            Survey.Model.Survey surveyInsecProt = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            Survey.Model.Survey surveyVFQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_POSTQ);
            Survey.Model.Survey surveyPreVFQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            Survey.Model.Survey userIdWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET);
            // If any one of the six surveys is missing, the method returns false before the switch
            // runs. IssueCodeId and the ratings keep whatever the caller supplied. This also
            // happens for checks, such as the external-scan ones, that would never have read the
            // missing survey.
            if ((surveyCCW == null) || (surveyCHENS == null) || (surveyInsecProt == null) || (surveyVFQ == null) || (surveyPreVFQ == null) || (userIdWorksheet == null))
            {
                return false;
            }
            // Every case starts by writing IssueCodeId as the enum member's qualified name in
            // text, so the code is recorded whether or not a problem is found. A case raises the
            // issue by giving Score a positive value, together with Probability, Severity and the
            // texts. In most cases DEBUG forces that branch to run even when nothing was found. An
            // IssueType with no matching case leaves issueDetail untouched.
            switch (issueDetail.IssueType)
            {
                case PciIssueType.NotSecuredByFirewall:
                    issueDetail.IssueCodeId = "PciIssueType.NotSecuredByFirewall";
                    // Starts true, which means no issue; only the first CCW_1_1_4 topic can change
                    // it.
                    bool notInTransactionProc = true;
                    string reason = String.Empty;
                    List<Topic> iutopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_1_4");
                    // Only the first returned topic is examined, because the unconditional break
                    // exits this foreach (not the switch) after one pass. An empty Response sets
                    // the flag to false and raises the issue; any answer sets it back to true.
                    // Example: topics answered "" and "Yes" raise the issue, because the second
                    // one is never read. With no CCW_1_1_4 topic at all the body never runs, the
                    // flag stays true and nothing is raised.
                    foreach (Topic iutopic in iutopics)
                    {
                        notInTransactionProc = false;
                        if (!String.IsNullOrEmpty(iutopic.Response))
                        {
                            notInTransactionProc = true;
                        }
                        break;
                    }
                    if (!notInTransactionProc || DEBUG)
                    {
                        // Score 100 is the highest value any case assigns; here Probability and
                        // Severity are both 80. Only Score decides the method's return value; the
                        // other two are stored for the report.
                        issueDetail.Probability = 80;
                        issueDetail.Score = 100;
                        issueDetail.Severity = 80;
                        // Cfr holds the requirement text, Title the heading, Issue the finding and
                        // Recommendation the remedy. Each is fetched through IL8NHelper._getstring
                        // with its own string key and its English wording, and every case repeats
                        // this pattern.
                        issueDetail.Cfr = IL8NHelper._getstring(category, "S416", "PCI DSS Requirement 1.1.4 - Requirements for a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S417", "Internet connection not secured by firewall");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S418", "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks.\u00A0");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S419", "Deploy a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone.");
                    }
                    break;
                case PciIssueType.DiagramNotConsistent:
                    issueDetail.IssueCodeId = "PciIssueType.DiagramNotConsistent";
                    // Reuses the bool declared in the previous case section, because all switch
                    // sections share one block scope. The assignment is required: when control
                    // jumps to this label, a variable declared in another section is still
                    // unassigned.
                    notInTransactionProc = true;
                    List<Topic> dntopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_1_4b");
                    // As in the previous check, only the first CCW_1_1_4b topic is read. An empty
                    // Response raises the issue, while a filled answer or a missing topic does
                    // not.
                    foreach (Topic dntopic in dntopics)
                    {
                        if (String.IsNullOrEmpty(dntopic.Response))
                        {
                            notInTransactionProc = false;
                        }
                        break;
                    }
                    if (!notInTransactionProc || DEBUG)
                    {
                        // Rated 60 on all three values, below the firewall check's 80/100/80.
                        issueDetail.Probability = 60;
                        issueDetail.Score = 60;
                        issueDetail.Severity = 60;
                        issueDetail.Cfr = IL8NHelper._getstring(category, "S420", "PCI DSS Requirement 1.1.4.b - Verify that the current network diagram is consistent with the firewall configuration standards.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S421", "Network diagram not consistent with firewall configuration standard");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S422", "The current network diagram is not consistent with the firewall configuration standards.\u00A0");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S423", "Updated the network diagram to be consistent with the requirement to deploy a firewall at each Internet connection or note in the CCW any exceptions.");
                    }
                    break;
                case PciIssueType.MissingPortJustification:
                    issueDetail.IssueCodeId = "PciIssueType.MissingPortJustification";
                    // This case and the next one rethrow whatever they catch instead of logging
                    // it. A failure here therefore leaves HasIssue as an exception, while most
                    // later cases log the failure and carry on.
                    try
                    {
                        bool responseNo = false;
                        List<string> noResponses = new List<string>();
                        // The external port worksheet is fetched here and is not among the six
                        // surveys checked at the top. If it is absent, cpsws is null, reading
                        // Categories throws, and through the rethrow the whole call fails.
                        Survey.Model.Survey cpsws = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET);
                        // Walks every topic of every category. The category name is kept so that
                        // each finding reads "category : first tag"; for example, a topic tagged
                        // "3389" under a category named "Server A" gives "Server A : 3389".
                        foreach (Category c in cpsws.Categories)
                        {
                            string category = c.Name;
                            foreach (Topic cpsqt in c.Topics)
                            {
                                // Topics whose Id ends in "a" belong to the
                                // SecurityFeaturesNotDocumented check; this one judges only the
                                // other topics that carry tags. An answer of NO, in any letter
                                // case, means the port has no business justification. Untagged
                                // topics are ignored whatever their answer. A tagged topic with a
                                // null Response throws at ToUpper and, through the rethrow, ends
                                // the call.
                                if (!cpsqt.Id.EndsWith("a"))
                                {
                                    if ((cpsqt.Tags != null) && (cpsqt.Tags.Count > 0))
                                    {
                                        if(cpsqt.Response.ToUpper() == "NO")
                                        {
                                            responseNo = true;
                                            noResponses.Add(category + " : " + cpsqt.Tags[0]);
                                        }
                                    }
                                }
                            }
                        }
                        if (responseNo || DEBUG)
                        {
                            // Score 93 with Probability and Severity 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 93;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S424", "PCI DSS Requirement 1.1.6 - Documentation and business justification for use of all services, protocols, and ports allowed, including documentation of security features implemented for those protocols considered to be insecure.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S425", "Business justification for external port missing");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S426", "A business justification is required for all external ports.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S427", "Close or unpublish external facing ports with no business justification.");
                            // Records the items written in this run, so the carry-forward pass can
                            // tell which earlier strings already have a current counterpart.
                            List<string> oldCfiDone = new List<string>();
                            foreach (string noResponse in noResponses)
                            {
                                // Each current finding is written through the two-argument
                                // AddExtraInformation, in worksheet order. Nothing is
                                // de-duplicated, so two identical "category : tag" findings are
                                // written twice.
                                AddExtraInformation(issueDetail, noResponse);
                                oldCfiDone.Add(noResponse);
                            }
                            // Each earlier string that IssueUtil.ContainsIssueDetailNewLogic does
                            // not match against the current items is appended through the
                            // three-argument overload with true. This pass runs only when the
                            // issue is raised, so when the current survey shows no problem the
                            // earlier strings are dropped as well.
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    break;
                case PciIssueType.SecurityFeaturesNotDocumented:
                    issueDetail.IssueCodeId = "PciIssueType.SecurityFeaturesNotDocumented";
                    try
                    {
                        bool responseNoAdditionalSecurityFeatures = false;
                        List<string> responsesNoAdditionalSecurityFeatures = new List<string>();
                        Survey.Model.Survey cpsws = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET);
                        foreach (Category c in cpsws.Categories)
                        {
                            string category = c.Name;
                            foreach (Topic cpsqt in c.Topics)
                            {
                                // Here only topics whose Id ends in "a" count, the opposite of the
                                // previous check, and they must carry tags. A topic answered YES
                                // leads to the first follow-up topic of its first choice, and a NO
                                // there records "category : first tag". Choices[0] and
                                // FollowUpTopics[0] are indexed directly, so a YES topic without
                                // them throws and the rethrow ends the call.
                                if (cpsqt.Id.EndsWith("a"))
                                {
                                    if (cpsqt.Tags != null && cpsqt.Tags.Count > 0)
                                    {
                                        if (cpsqt.Response.ToUpper() == "YES")
                                        {
                                            Topic fut = cpsqt.Choices[0].FollowUpTopics[0];
                                            if (fut.Response.ToUpper() == "NO")
                                            {
                                                responseNoAdditionalSecurityFeatures = true;
                                                responsesNoAdditionalSecurityFeatures.Add(category + " : " + cpsqt.Tags[0]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (responseNoAdditionalSecurityFeatures || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Score 94, one above the missing-justification check, with the same
                            // Probability and Severity of 80.
                            issueDetail.Score = 94;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S428", "PCI DSS Requirement 1.1.6 - Documentation and business justification for use of all services, protocols, and ports allowed, including documentation of security features implemented for those protocols considered to be insecure.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S429", "Security features not documented");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S430", "Security features for external ports using inherently insecure protocols not documented.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S431", "Close or unpublish external facing ports using inherently insecure protocols or provide additional security features and documentation.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string noResponse in responsesNoAdditionalSecurityFeatures)
                            {
                                AddExtraInformation(issueDetail, noResponse);
                                oldCfiDone.Add(noResponse);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    break;
                case PciIssueType.FirewallMissingInboundRule:
                    issueDetail.IssueCodeId = "PciIssueType.FirewallMissingInboundRule";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Every CCW_1_2_1_b topic that is unanswered and carries at least one tag
                        // marks a device, named by its first tag. Unlike the first two checks, all
                        // topics are scanned, so three unanswered devices give three items. An
                        // unanswered topic without tags neither lists an item nor raises the
                        // issue.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_2_1_b");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response) && choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devices.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Score 97 with Probability and Severity 80; the outbound variant
                            // below is rated lower, at 60/76/60.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S432", "PCI DSS Requirement 1.2.1.b - Examine firewall and router configurations to verify that inbound and outbound traffic is limited to that which is necessary for the cardholder data environment.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S433", "Firewall missing explicit Deny Inbound rule");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S434", "Upon examination of the firewall configuration, an explicit inbound deny rule was not found.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S435", "Add an explicit Deny Inbound rule to the firewall configuration.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // From this case on, failures are logged through ReportLogger with the
                        // exception text and then swallowed. Scoring comes late in each try block,
                        // so a failure while collecting leaves Score unset by this case, and
                        // HasIssue returns false unless the caller already supplied a Score.
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.FirewallMissingOutboundRule:
                    issueDetail.IssueCodeId = "PciIssueType.FirewallMissingOutboundRule";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Same rule as the inbound check, applied to the CCW_1_2_1_a topics: each
                        // unanswered, tagged topic lists its first tag as a device.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_2_1_a");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response) && choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devices.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 76;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S436", "PCI DSS Requirement 1.2.1.b - Examine firewall and router configurations to verify that inbound and outbound traffic is limited to that which is necessary for the cardholder data environment.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S437", "Firewall missing explicit Deny Outbound rule");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S438", "Upon examination of the firewall configuration, an explicit outbound deny rule was not found.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S439", "Add an explicit Deny Outbound rule to the firewall configuration.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.OutboundCommunicationAllowed:
                    issueDetail.IssueCodeId = "PciIssueType.OutboundCommunicationAllowed";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Reads the CCW_1_3_5_SYSLEAK topics. Each unanswered topic with tags
                        // lists its first tag as an affected end point, and a single one is enough
                        // to raise the issue.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_3_5_SYSLEAK");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response) && choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devices.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Probability and Severity 60 with Score 65.
                            issueDetail.Probability = 60;
                            issueDetail.Score = 65;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S440", "PCI DSS Requirement 1.3.4 - Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S441", "Outbound communication allowed to unknown source");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S442", "Traffic from some end-points were allowed to unknown sources using system protocols typically not allowed outbound.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S443", "Block all outbound system protocol traffic from all end points to unknown sources.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.SystemControlledProtocols:
                    issueDetail.IssueCodeId = "PciIssueType.SystemControlledProtocols";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Same collection, applied to the CCW_1_3_5_SYSMGMT topics.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_3_5_SYSMGMT");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response) && choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devices.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Score 55 with Probability and Severity 40, among the lowest ratings
                            // this method assigns.
                            issueDetail.Probability = 40;
                            issueDetail.Score = 55;
                            issueDetail.Severity = 40;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S444", "PCI DSS Requirement 1.3.4 - Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S445", "System controlled protocols not limited");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S446", "Traffic completely unrestricted for the protocols that should be restricted to centrally control access. \u00A0These protocols typically include DNS and other protocols that can be used maliciously if the end point communicates to an untrusted source.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S447", "Restrict controlled protocols to the minimum set necessary.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.UnrestrictedWebAccess:
                    issueDetail.IssueCodeId = "PciIssueType.UnrestrictedWebAccess";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Unlike its neighbours, this check needs no tags: the affected entries
                        // come from each unanswered topic's Note, one per line.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_3_5_WEB");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                                // Note is split on Environment.NewLine with empty pieces removed.
                                // On Windows, the note "site1\r\nsite2\r\n" gives two items, while
                                // text separated only by a bare \n stays a single item. A null
                                // Note throws; the outer catch logs it and this issue stays
                                // unscored.
                                string[] allDevices = choicetopic.Note.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                foreach(string currentDevice in allDevices)
                                {
                                    devices.Add(currentDevice);
                                }
                                
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 87;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S448", "PCI DSS Requirement 1.3.4 - Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S449", "Unrestricted web access from CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S450", "Web access should be restricted to what is necessary. \u00A0Access to various sites were found to be unrestricted in the Cardholder Data Environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S451", "Block web traffic to all sites not required by the CDE.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.StatefulInspectionNotActivated:
                    issueDetail.IssueCodeId = "PciIssueType.StatefulInspectionNotActivated";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Collects unanswered, tagged CCW_1_3_6 topics and lists the first tag of
                        // each as a device, in the same way as the firewall rule checks.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_1_3_6");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response) && choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devices.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Score 88 with Probability and Severity 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 88;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S452", "PCI DSS Requirement 1.3.5 - Permit only \"established\" connections into the network.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S453", "Stateful inspection on firewall not activated");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S454", "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S455", "Enable stateful inspection on firewalls.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                AddExtraInformation(issueDetail, device);
                                oldCfiDone.Add(device);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                    }
                    break;
                case PciIssueType.NatNotInUse:
                    issueDetail.IssueCodeId = "PciIssueType.NatNotInUse";
                    try
                    {
                        bool notPresent = false;
                        List<string> devicesRaw = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_NAT1000");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // A topic counts when it is unanswered, or when it is answered NO in
                            // any letter case and carries tags. The first tag is read in both
                            // situations, so an unanswered topic without tags throws here. The
                            // outer catch logs that, and no rating is set for this issue.
                            if (String.IsNullOrEmpty(choicetopic.Response) || (choicetopic.Response.ToUpper() == "NO" && choicetopic.Tags != null && choicetopic.Tags.Count > 0))
                            {
                                notPresent = true;
                                string device = choicetopic.Tags[0];
                                devicesRaw.Add(device);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 84;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S456", "PCI DSS Requirement 1.3.7 - Do not disclose private IP addresses and routing information to unauthorized parties.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S457", "NAT not in use from inside the CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S458", "Network Address Translation (NAT) not in used to mask the IP address of computer in the CDE.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S459", "Use Network Address Translation to hide the IP address of computers in the CDE.");
                            // Holds the text used for matching earlier strings. In this case it
                            // differs from what AddExtraInformation writes for each computer.
                            List<string> devices = new List<string>();
                            foreach (string deviceRaw in devicesRaw)
                            {
                                try
                                {
                                    // Here the tag is a computer id: it is converted to an int and
                                    // the computer's base details are loaded. A tag that does not
                                    // convert, or a lookup that throws, is skipped silently by the
                                    // inner catch, so one bad entry does not stop the others.
                                    Computer device = data.GetComputerDetails(Convert.ToInt32(deviceRaw), AssessmentData.ComputerParts.Base);

                                    // The Computer overload of AddExtraInformation writes the
                                    // entry. devices receives the GetExtraInformationNoOsVersion
                                    // string, and earlier strings are compared against that string
                                    // rather than against the written entry.
                                    AddExtraInformation(issueDetail, device);
                                    devices.Add(GetExtraInformationNoOsVersion(device));
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch(Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.VendorDefaultPassword:
                    issueDetail.IssueCodeId = "PciIssueType.VendorDefaultPassword";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Finds every scan record with a failed default-password test by joining
                        // scanRecords to defaultPwdTests on the record id. A record with several
                        // failed tests returns one row per test, and each row becomes its own
                        // item.
                        string devicesc = "select scanRecords.id, scanRecords.ip, scanRecords.hostname from scanRecords join defaultPwdTests on ( scanRecords.id = defaultPwdTests.scanRecordId) where defaultPwdTests.result = 'failed' ";
                        DataTable dt = new DataTable();

                        // GetDataTable fills dt through the ref argument. With no rows the loop
                        // body never runs and notPresent stays false.
                        data.db.GetDataTable(devicesc, ref dt);
                        foreach (DataRow dr in dt.Rows)
                        {
                            notPresent = true;
                            string ip = SqliteHelper.GetStringFromDataRow(dr, "ip");
                            string hostname = SqliteHelper.GetStringFromDataRow(dr, "hostname");
                            if(hostname.Contains("\0\0"))
                                hostname = String.Empty;
                            devices.Add(hostname + " \\ " + ip);

                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            // Score 98 with Probability and Severity 80, among the highest here.
                            issueDetail.Score = 98;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S460", "PCI DSS Requirement  2.1 - Always change vendor-supplied defaults and remove or disable unnecessary default accounts before installing a system on the network.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S461", "Vendor default password in use");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S462", "One or more system components contain Login accounts and/or passwords using vendor-supplied defaults. \u00A0Malicious individuals (external and internal to an entity) often use vendor default passwords and other vendor default settings to compromise systems. These passwords and settings are well known by hacker communities and are easily determined via public information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S463", "Discontinue use of vendor default passwords.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                // The per-item try means a failure while writing one entry skips
                                // only that entry and its match record, and the rest are still
                                // written.
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.MultiplePrimaryFunctions:
                    issueDetail.IssueCodeId = "PciIssueType.MultiplePrimaryFunctions";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_2_2_1");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // A CCW_2_2_1 topic counts when it is unanswered, or when it is
                            // answered NO and has more than four tags. Tags 1, 2 and 4 are read as
                            // address, role and reasons. An unanswered topic with fewer than five
                            // tags throws at the index; the outer catch logs that, and the issue
                            // stays unscored.
                            if ((String.IsNullOrEmpty(choicetopic.Response)) || (choicetopic.Response.ToUpper() == "NO" && choicetopic.Tags != null && choicetopic.Tags.Count > 4))
                            {
                                notPresent = true;
                                string ip = choicetopic.Tags[1];
                                string role = choicetopic.Tags[2];
                                string reasons = choicetopic.Tags[4];
                                devices.Add(ip + " / " + role + " / " + reasons.Replace(System.Environment.NewLine, ", "));
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Probability is 40 but Severity is 60; each value is set on its own
                            // and they need not match.
                            issueDetail.Probability = 40;
                            issueDetail.Score = 45;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S464", "PCI DSS Requirements 2.2.1 - Implement only one primary function per server to prevent functions that require different security levels from co-existing on the same server. (For example, web servers, database servers, and DNS should be implemented on separate servers.)");
                            issueDetail.Title = IL8NHelper._getstring(category, "S465", "Multiple primary functions found on servers in the CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S466", "One or more servers are configured to serve more than one function (role) within the Cardholder Data Environment. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S467", "Implement only one primary function per server to prevent functions that require different security levels from co-existing on the same server.\u00A0");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.UnnecessaryServerFunctionality:
                    issueDetail.IssueCodeId = "PciIssueType.UnnecessaryServerFunctionality";
                    try
                    {
                        
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Walks every category and topic of the necessary-services survey.
                        foreach (NetworkAssessment.Survey.Model.Category category in surveyCHENS.Categories)
                        {
                            foreach (Topic cheqt in category.Topics)
                            {
                                // Keeps topics whose Name starts with "Startup", "Service" or
                                // "Listen". Tags is read without a null check at this level, so a
                                // matching topic with null Tags throws outside the inner try; the
                                // outer catch logs it before any rating is set.
                                if ((cheqt.Name.StartsWith("Startup")) || (cheqt.Name.StartsWith("Service")) || (cheqt.Name.StartsWith("Listen")))
                                {
                                    if (cheqt.Tags.Count > 3)
                                    {
                                        try
                                        {
                                            // With more than three tags, tag 0 must convert to an
                                            // int even though the item uses only tags 1 and 2. A
                                            // non-numeric tag 0 makes the inner catch skip the
                                            // topic, even when it is answered NO.
                                            int computerId = Convert.ToInt32(cheqt.Tags[0]);
                                            string servicename = cheqt.Tags[1];
                                            string name = cheqt.Tags[2];
                                            string serviceReason = cheqt.Tags[3];
                                            // A NO answer in any letter case marks the service as
                                            // unnecessary and lists "name / service" from tags 2
                                            // and 1, for example "FileServer / Spooler". A null
                                            // Response throws inside the inner try and skips only
                                            // that topic.
                                            if (cheqt.Response.ToUpper() == "NO")
                                            {
                                                notPresent = true;

                                                devices.Add(name + " / " + servicename);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            //do nothing
                                        }
                                    }
                                }
                            }
                           
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 55;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S468", "PCI DSS Requirements 2.2.2 - Enable only necessary services, protocols, daemons, etc., as required for the function of the system.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S469", "Remove functionality not required for primary role of servers");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S470", "Some functionality deemed not required for the server to function in its primary role and should be disabled or removed.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S471", "Disable or remove functionality that has been documented as unnecessary for the server to function properly in its role.\u00A0");

                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InherentlyInsecureProtocols:
                    issueDetail.IssueCodeId = "PciIssueType.InherentlyInsecureProtocols";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Reads only the categories that GetCategoryWithId returns for
                        // "c_insecureproto1" in surveyInsecProt. Each topic with more than two
                        // tags gives a scan-record id, a protocol and a reason in tags 0 to 2.
                        foreach (NetworkAssessment.Survey.Model.Category category in SurveyHelper.GetCategoryWithId(surveyInsecProt, "c_insecureproto1"))
                        {
                            string categoryName = String.Empty;
                            foreach (Topic topic in category.Topics)
                            {
                                if ((topic.Tags != null) && (topic.Tags.Count > 2))
                                {
                                    string deviceId = topic.Tags[0];
                                    // The scan record is loaded for every qualifying topic before
                                    // its answer is checked, so answered topics also cost a
                                    // lookup.
                                    SqlScanRecord scanRecord = data.GetScanRecordById(deviceId);
                                    string protocol = topic.Tags[1];
                                    string protocolReason = topic.Tags[2];
                                    if ((String.IsNullOrEmpty(topic.Response)) || (topic.Response.ToUpper() == "NO"))
                                    {
                                        notPresent = true;
                                        string deviceName = scanRecord.hostname;
                                        if (String.IsNullOrEmpty(scanRecord.hostname))
                                        {
                                            deviceName = scanRecord.ip;
                                        }
                                        devices.Add(deviceName + " / " + protocol);
                                    }
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Probability 80 and Severity 60 with Score 77.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 77;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S472", "PCI DSS Requirement 2.2.3 - Implement additional security features for any required services, protocols, or daemons that are considered to be insecure.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S473", "Missing additional security features for inherently insecure protocols");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S474", "Additional security features should be implemented for protocols that are typically considered insecure.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S475", "Implement additional security features for any required services, protocols, or daemons that are considered to be insecure.\u00A0");

                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.UnnecessarySystemComponents:
                    issueDetail.IssueCodeId = "PciIssueType.UnnecessarySystemComponents";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_2_2_5");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // Needs more than three tags: type, ip and role sit in tags 1 to 3,
                            // and tag 0 must convert to an int, otherwise the inner catch skips
                            // the topic.
                            if (choicetopic.Tags != null && choicetopic.Tags.Count > 3)
                            {
                                try
                                {
                                    int computerId = Convert.ToInt32(choicetopic.Tags[0]);
                                    string type = choicetopic.Tags[1];
                                    string ip = choicetopic.Tags[2];
                                    string role = choicetopic.Tags[3];
                                    if((String.IsNullOrEmpty(choicetopic.Response)))
                                    {
                                        notPresent = true;
                                        
                                        devices.Add(ip + " / " + type);
                                    }
                                }
                                catch (Exception)
                                {
                                    //do nothing
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 74;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S476", "PCI DSS Requirement 2.2.5 - Remove all unnecessary functionality, such as scripts, drivers, features, subsystems, file systems, and unnecessary web servers.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S477", "Unnecessary system components");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S478", "Some components (including scripts, drivers, features, subsystems, file systems, etc.) were determined to be unnecessary for the proper operation of the server and marked for removal.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S479", "Remove all system components marked for removal.");

                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.StrongEncryptionNotUsed:
                    issueDetail.IssueCodeId = "PciIssueType.StrongEncryptionNotUsed";
                    try
                    {
                        bool notPresent = false;
                        // Raises the issue as soon as one CCW_2_3_a topic is unanswered, and the
                        // break stops at that first empty answer. Nothing is listed, and earlier
                        // extra information is not re-added in this check.
                        foreach (Topic chqt in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_2_3_a"))
                        {
                            if ((String.IsNullOrEmpty(chqt.Response)))
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S480", "PCI DSS Requirement 2.3.a - Observe an administrator log on to each system and examine system configurations to verify that a strong encryption method is invoked before the administrator's password is requested. ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S481", "Strong encryption not invoked on administrative log on");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S482", "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S483", "Enabled strong encryption on the observed systems before requesting administrative passwords.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InsecureRemoteLogin:
                    issueDetail.IssueCodeId = "PciIssueType.InsecureRemoteLogin";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_2_3_b");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // Unanswered CCW_2_3_b topics with more than two tags list "ip / type"
                            // from tags 2 and 1. An unanswered topic with fewer tags neither lists
                            // anything nor raises the issue, unlike the strong-encryption check,
                            // where any empty answer counts.
                            if ((String.IsNullOrEmpty(choicetopic.Response)))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 2)
                                {
                                    notPresent = true;
                                    string type = choicetopic.Tags[1];
                                    string ip = choicetopic.Tags[2];
                                    
                                    devices.Add(ip + " / " + type);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S484", "PCI DSS Requirement 2.3.b - Review services and parameter files on systems to determine that Telnet and other insecure remote-login commands are not available for non-console access.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S485", "Non-console access allowed through insecure remote-login commands");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S486", "Insecure remote-login commands, such as Telnet, are available for non-console access to computers in the CDE.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S487", "Block or disable access to Telnet and other insecure remote-login commands for non-console access.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InsecureWebManagement:
                    issueDetail.IssueCodeId = "PciIssueType.InsecureWebManagement";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        // Lists the first tag of each unanswered, tagged CCW_2_3_c topic; an
                        // unanswered topic without tags is ignored.
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_2_3_c");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            if ((String.IsNullOrEmpty(choicetopic.Response)))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                                {
                                    notPresent = true;
                                    devices.Add(choicetopic.Tags[0]);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Score 94 with Probability and Severity 80, the same as the
                            // undocumented security features check.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S488", "PCI DSS Testing Requirement 2.3.c - Observe an administrator log on to each system to verify that administrator access to any web-based management interfaces is encrypted with strong cryptography.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S489", "Insecure access to web-based management interfaces");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S490", "Insecure administrator log on to web-based management interfaces was observed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S491", "Ensure that administrator access to web-based management interfaces are encrypted with strong cryptography.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.Rfc1918Addresses:
                    issueDetail.IssueCodeId = "PciIssueType.Rfc1918Addresses";
                    try
                    {
                        bool notPresent = false;
                        List<string> devicesRaw = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_NAT1001");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // Uses the same selection rule as the NAT check, applied to the
                            // CCW_NAT1001 topics, and throws in the same way when an unanswered
                            // topic has no tags.
                            if ((String.IsNullOrEmpty(choicetopic.Response)) || (choicetopic.Response.ToUpper() == "NO" && choicetopic.Tags != null && choicetopic.Tags.Count > 0))
                            {
                                notPresent = true;
                                devicesRaw.Add(choicetopic.Tags[0]);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 86;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S492", "PCI DSS Requirement 1.3.7 - Do not disclose private IP addresses and routing information to unauthorized parties.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S493", "Non-RFC1918 addresses in use in the CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S494", "The use of external IP address may be an indication of external access to computers in the CDE and pose a potential risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S495", "Discontinue use of non-RFC1918 \u00A0(Internal) compliant addresses on computers in the CDE.");
                            List<string> devices = new List<string>();
                            foreach (string deviceRaw in devicesRaw)
                            {
                                try
                                {
                                    // Loads the NIC list as well as the base details, so the
                                    // listed address can be replaced.
                                    Computer device = data.GetComputerDetails(Convert.ToInt32(deviceRaw), AssessmentData.ComputerParts.Nics | AssessmentData.ComputerParts.Base);
                                    if (device.Nics != null)
                                    {
                                        // Each NIC's IpAddresses string is split on semicolons.
                                        // The first address for which
                                        // Utility.IsNonRoutableIpAddress returns false overwrites
                                        // device.IpAddresses. The break leaves only the address
                                        // loop, so a later NIC with such an address overwrites the
                                        // earlier choice and the last qualifying NIC wins. When no
                                        // address qualifies, IpAddresses keeps what
                                        // GetComputerDetails loaded. A NIC whose IpAddresses is
                                        // null throws, and the inner catch drops that computer.
                                        foreach (Nic nic in device.Nics)
                                        {
                                            foreach (string ipaddr in nic.IpAddresses.Split(new char[] { ';' }))
                                            {
                                                if (!Utility.IsNonRoutableIpAddress(ipaddr))
                                                {
                                                    device.IpAddresses = ipaddr;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // The entry is written after the address substitution, so it
                                    // shows the chosen address. devices again keeps the
                                    // no-OS-version string for matching earlier text.
                                    AddExtraInformation(issueDetail, device);
                                    devices.Add(GetExtraInformationNoOsVersion(device));
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PansFound:
                    issueDetail.IssueCodeId = "PciIssueType.PansFound";
                    try
                    {
                        bool notPresent = false;
                        List<string> devices = new List<string>();
                        List<Topic> choicetopics = SurveyHelper.GetTopicWithId(surveyCCW, "CCW_3_2");
                        foreach (Topic choicetopic in choicetopics)
                        {
                            // An unanswered CCW_3_2 topic raises the issue even when it has too
                            // few tags to describe a file, so the issue can be reported with no
                            // items. Tags is read without a null check, so null Tags throws and
                            // the outer catch logs it.
                            if ((String.IsNullOrEmpty(choicetopic.Response)))
                            {
                                notPresent = true;
                                if (choicetopic.Tags.Count > 3)
                                {
                                    try
                                    {
                                        // Tag 0 is the computer id and tag 3 the file name. The
                                        // domain and the computer are looked up to build the
                                        // label, and any failure drops only this file from the
                                        // list.
                                        int computerId = Convert.ToInt32(choicetopic.Tags[0]);
                                        string fileLocation = choicetopic.Tags[2];
                                        string fileName = choicetopic.Tags[3];
                                        string domainName = data.GetDomainNameForComputerId(computerId, false);
                                        Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                        string computerPrefix = String.Empty;
                                        // With a null domain there is no prefix. Otherwise the
                                        // item reads "DOMAIN\NAME: file", for example "CORP\POS01:
                                        // export.csv".
                                        if (domainName != null)
                                        {
                                            computerPrefix = domainName + "\\";
                                        }
                                        devices.Add(computerPrefix + computer.Name + ": " + fileName);
                                    }
                                    catch (Exception)
                                    {
                                        //continue
                                    }
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S496", "PCI DSS Requirement 3.2 - Do not store sensitive authentication data after authorization (even if encrypted). If sensitive authentication data is received, render all data unrecoverable upon completion of the authorization process.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S497", "Primary Account Numbers found");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S498", "Although the environment is believed to not store Cardholder Data on the file system, Primary Account Numbers (PAN) were found during a file system scan.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S499", "Identify and remove the source resulting in storage of Primary Account Numbers (PAN) in the file system.");
                            List<string> oldCfiDone = new List<string>();
                            foreach (string device in devices)
                            {
                                try
                                {
                                    AddExtraInformation(issueDetail, device);
                                    oldCfiDone.Add(device);
                                }
                                catch (Exception)
                                {
                                    //continue
                                }
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.CvcFound:
                    issueDetail.IssueCodeId = "PciIssueType.CvcFound";
                    try
                    {
                        bool notPresent = false;
                        
                        // Here a YES answer is the problem. The first CHD_CVC topic answered YES,
                        // in any letter case, raises the issue and stops the scan. Empty or
                        // missing answers do not raise it.
                        foreach (Topic vfqt in SurveyHelper.GetTopicWithId(surveyInsecProt, "CHD_CVC"))
                        {
                            if (!String.IsNullOrEmpty(vfqt.Response) && (vfqt.Response.ToUpper() == "YES"))
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S500", "PCI DSS Requirement 3.2.2 - Do not store the card verification code or value (three-digit or four-digit number printed on the front or back of a payment card) used to verify card-not-present transactions.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S501", "Card Validation Code stored in environment");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S502", "Instances where the Card Validation Code is stored in the environment. \u00A0 This is expressly prohibited.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S503", "Identify and remove the source resulting in storage of Card Validation Codes in the file system. \u00A0See the Evidence of Compliance for further details.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PinFound:
                    issueDetail.IssueCodeId = "PciIssueType.PinFound";
                    try
                    {
                        bool notPresent = false;

                        // Same rule as the CVC check, applied to the CHD_PIN topics; a stored PIN
                        // is rated the same 80/100/80.
                        foreach (Topic vfqt in SurveyHelper.GetTopicWithId(surveyInsecProt, "CHD_PIN"))
                        {
                            if ((!String.IsNullOrEmpty(vfqt.Response)) && (vfqt.Response.ToUpper() == "YES"))
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S504", "PCI DSS Requirement 3.2.3 - Do not store the personal identification number (PIN) or the encrypted PIN block.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S505", "Personal Identification Numbers stored in environment");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S506", "Instances where the Personal Identification Number is stored in the environment. \u00A0 This is expressly prohibited.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S507", "Identify and remove the source resulting in storage of Personal Identification Numbers in the file system. \u00A0See the Evidence of Compliance for further details.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InsecureWirelessProtocol:
                    issueDetail.IssueCodeId = "PciIssueType.InsecureWirelessProtocol";
                    try
                    {
                        bool notPresent = false;
                        // Any unanswered CCW_4 topic raises the general wireless issue; no SSIDs
                        // are listed.
                        foreach (Topic chqt in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_4"))
                        {
                            if ((String.IsNullOrEmpty(chqt.Response)))
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S508", "PCI DSS Requirement 4 - Encrypt transmission of cardholder data across open, public networks ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S509", "Company wireless using insecure protocol");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S510", "Insecure wireless protocols should not be used within the corporate environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S511", "Disable or modify any wireless connections using insecure protocols.");

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InsecureWirelessProtocolInCde:
                    issueDetail.IssueCodeId = "PciIssueType.InsecureWirelessProtocolInCde";
                    try
                    {
                        bool notPresent = false;
                        foreach (Topic chqt in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_4"))
                        {
                            if ((String.IsNullOrEmpty(chqt.Response)))
                            {
                                if (chqt.Tags != null && chqt.Tags.Count > 2)
                                {
                                    // Narrows the wireless check to the CDE. An unanswered CCW_4
                                    // topic with more than two tags supplies an SSID in tag 2,
                                    // which is compared case-sensitively with tag 0 of every
                                    // SSID_CDE topic or follow-up topic in surveyVFQ. Example:
                                    // CCW_4 SSID "Store" and an SSID_CDE tag "Store" raise the
                                    // issue, but "store" would not.
                                    string ssid = chqt.Tags[2];
                                    foreach (Topic cedht in SurveyHelper.GetTopicOrFollowupTopicWithId(surveyVFQ, "SSID_CDE"))
                                    {
                                        if (cedht.Tags != null && cedht.Tags.Count > 0)
                                        {
                                            if (ssid == cedht.Tags[0])
                                            {
                                                notPresent = true;
                                                // This break ends only the SSID_CDE scan; the outer
                                                // CCW_4 loop keeps going, and the flag is never
                                                // cleared once it is set.
                                                break;
                                            }
                                        }
                                    }
                                }
                                
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 98;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S512", "PCI DSS Requirement 4 - Encrypt transmission of cardholder data across open, public networks ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S513", "Company wireless using insecure protocol within CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S514", "Insecure wireless protocols should never be used within the Cardholder Data environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S515", "Disable or modify any wireless connections using insecure protocols within the CDE.");

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.WirelessKeyChange:
                    issueDetail.IssueCodeId = "PciIssueType.WirelessKeyChange";
                    try
                    {
                        bool notPresent = false;
                        // The first WIFI_KEYS_CHANGED answer that is NO or empty raises the issue
                        // and ends the scan.
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "WIFI_KEYS_CHANGED"))
                        {
                            if ((String.IsNullOrEmpty(vpqt.Response)) || (vpqt.Response.ToUpper() == "NO"))
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 99;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S516", "PCI DSS Requirement 4 - Encrypt transmission of cardholder data across open, public networks ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S517", "The wireless key has not been changed since the latest high risk employee termination");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S518", "Wireless keys should be changed immediately after high risk employees are terminated.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S519", "Change wireless key to prevent access by recently terminated employees.");

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.EmployeeTraining:
                    issueDetail.IssueCodeId = "PciIssueType.EmployeeTraining";
                    try
                    {
                        bool notPresent = false;
                        // Uses the Checked state instead of Response: the first NO_PAN_OVERMSG
                        // topic left unchecked raises the issue. With no such topic, nothing is
                        // raised.
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "NO_PAN_OVERMSG"))
                        {
                            if (!vpqt.Checked)
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 82;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S520", "PCI DSS Requirement 4.2 - Never send unprotected PANs by end-user messaging technologies (for example, e-mail, instant messaging, chat, etc.).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S521", "Employee training required");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S522", "Employees have not been trained not to send unprotected PANs using end-user messaging technologies.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S523", "Train employees in the requirement to not send unprotected PANs using end-user messaging.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AntiVirusNotEnabled:
                    issueDetail.IssueCodeId = "PciIssueType.AntiVirusNotEnabled";
                    try
                    {
                        bool notPresent = false;

                        // Called once before the computer loop, with the same savedServices that
                        // every GetEndpointSoftware call below receives.
                        data.BuildDetectByServiceList(savedServices);
                        // Examines every computer id matching the filter "id > 0". Computers whose
                        // Include check against data.runDate fails are skipped before any further
                        // lookup.
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<int> issueIds = new List<int>();

                        foreach (int id in computerIds)
                        {
                            Computer computer = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                            if (!computer.Include(data.runDate))
                            {
                                continue;
                            }
                            bool wmiWorks = false;
                            string wmiWorksStr = String.Empty;
                            // The wmiWorks column is read as text and counts as true only when it
                            // equals "true" in any letter case. Any other value, including an
                            // empty result, means false.
                            data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksStr);
                            if (wmiWorksStr.ToLower() == "true")
                            {
                                wmiWorks = true;
                            }

                            List<SecurityCenter> antiviruses = new List<SecurityCenter>();
                            List<SecurityCenter> firewalls = new List<SecurityCenter>();
                            List<SecurityCenter> backups = new List<SecurityCenter>();
                            List<SecurityCenter> antispywares = new List<SecurityCenter>();
                            // Fills the four lists through ref arguments; this check reads only
                            // antiviruses.
                            data.GetEndpointSoftware(id, ref antiviruses, ref firewalls, ref antispywares, ref backups, savedServices);
                            // A computer with no antivirus found while WMI works is flagged as
                            // lacking one. With no antivirus and WMI not working it is not
                            // flagged, since nothing could be read. The & operator evaluates both
                            // sides but gives the same result as && here.
                            if ((antiviruses.Count == 0) & (wmiWorks == true))
                            {
                                notPresent = true;
                                issueIds.Add(id);
                            }
                            else if (antiviruses.Count > 0)
                            {
                                bool enabled = false;
                                // With products found, the computer is flagged unless at least one
                                // reports IsEnabled as exactly "True". Example: products reporting
                                // "False" and "True" leave it unflagged, while a single product
                                // reporting "true" in lower case still flags it.
                                foreach (SecurityCenter antivirus in antiviruses)
                                {
                                    if (antivirus.IsEnabled == "True")
                                    {
                                        enabled = true;
                                    }
                                }
                                if (!enabled)
                                {
                                    notPresent = true;
                                    issueIds.Add(id);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S524", "PCI DSS Requirement 5.1 - Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S525", "Antivirus not enabled");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S526", "Antivirus is not enabled as required to fulfill PCI requirement 5.1.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S527", "Enable antivirus on all computers commonly affected by malicious software.");
                            List<string> devices = new List<string>();
                            // Each flagged computer's details are loaded again to build its entry.
                            // devices keeps the no-OS-version string used to match earlier text.
                            foreach (int curid in issueIds)
                            {
                                Computer computer = data.GetComputerDetails(curid, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, computer);
                                devices.Add(GetExtraInformationNoOsVersion(computer));
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AntiVirusNotUpToDate:
                    issueDetail.IssueCodeId = "PciIssueType.AntiVirusNotUpToDate";
                    try
                    {
                        bool notPresent = false;
                        data.BuildDetectByServiceList(savedServices);
                        // Takes its ids from the UpToDateEndpointGetComputerIdsQuery filter
                        // instead of "id > 0".
                        List<int> computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<int> issueIds = new List<int>();
                        foreach (int id in computerIds)
                        {
                            Computer computer = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                            if (!computer.Include(data.runDate))
                            {
                                continue;
                            }
                            bool wmiWorks = false;
                            string wmiWorksStr = String.Empty;
                            data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksStr);
                            if (wmiWorksStr.ToLower() == "true")
                            {
                                wmiWorks = true;
                            }

                            List<SecurityCenter> antiviruses = new List<SecurityCenter>();
                            List<SecurityCenter> firewalls = new List<SecurityCenter>();
                            List<SecurityCenter> backups = new List<SecurityCenter>();
                            List<SecurityCenter> antispywares = new List<SecurityCenter>();
                            data.GetEndpointSoftware(id, ref antiviruses, ref firewalls, ref antispywares, ref backups, savedServices);
                            // Computers without any antivirus are never flagged here, whether or
                            // not WMI works. The first branch skips them, and the else branch
                            // needs at least one product.
                            if ((antiviruses.Count == 0) & (wmiWorks == true))
                            {
                                 continue;
                            }
                            else if (antiviruses.Count > 0)
                            {
                                bool uptodate = false;
                                foreach (SecurityCenter antivirus in antiviruses)
                                {
                                    // A computer is flagged only when none of its products reports
                                    // UpToDate as exactly "True" or "N/A". One current product is
                                    // enough to clear it.
                                    if (antivirus.UpToDate == "True" || antivirus.UpToDate == "N/A")
                                    {
                                        uptodate = true;
                                    }
                                }
                                if (!uptodate)
                                {
                                    notPresent = true;
                                    issueIds.Add(id);
                                }
                            }
                        }
                        // Any non-empty CCW_5_2b answer clears the flag and overrides the endpoint
                        // findings. issueIds is kept, but it is listed only if DEBUG still forces
                        // the branch. The break stops at the first answered topic.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_5_2b"))
                        {
                            if (!String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = false;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S528", "PCI DSS Requirement 5.1 - Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S529", "Antivirus definitions not current");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S530", "Antivirus definitions are not up to date and may not protect against the latest threats.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S531", "Update antivirus definitions to ensure protection against the latest threats.");
                            List<string> devices = new List<string>();
                            foreach (int curid in issueIds)
                            {
                                Computer computer = data.GetComputerDetails(curid, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, computer);
                                devices.Add(GetExtraInformationNoOsVersion(computer));
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;

                case PciIssueType.AntiSpywareNotEnabled:
                    issueDetail.IssueCodeId = "PciIssueType.AntiSpywareNotEnabled";
                    try
                    {
                        bool notPresent = false;

                        data.BuildDetectByServiceList(savedServices);
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<int> issueIds = new List<int>();
                        foreach (int id in computerIds)
                        {
                            Computer computer = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                            if (!computer.Include(data.runDate))
                            {
                                continue;
                            }
                            bool wmiWorks = false;
                            string wmiWorksStr = String.Empty;
                            data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksStr);
                            if (wmiWorksStr.ToLower() == "true")
                            {
                                wmiWorks = true;
                            }

                            List<SecurityCenter> antiviruses = new List<SecurityCenter>();
                            List<SecurityCenter> firewalls = new List<SecurityCenter>();
                            List<SecurityCenter> backups = new List<SecurityCenter>();
                            List<SecurityCenter> antispywares = new List<SecurityCenter>();
                            // The endpoint lookup fills the lists passed by ref; the test below
                            // reads only antispywares.
                            data.GetEndpointSoftware(id, ref antiviruses, ref antispywares, ref firewalls, ref backups, savedServices);
                            // Same decision as the antivirus check, applied to antispyware
                            // products. None found while WMI works flags the computer, and found
                            // products flag it unless one of them reports IsEnabled as "True".
                            if ((antispywares.Count == 0) & (wmiWorks == true))
                            {
                                notPresent = true;
                                issueIds.Add(id);
                            }
                            else if (antispywares.Count > 0)
                            {
                                bool enabled = false;
                                foreach (SecurityCenter antispyware in antispywares)
                                {
                                    if (antispyware.IsEnabled == "True")
                                    {
                                        enabled = true;
                                    }
                                }
                                if (!enabled)
                                {
                                    notPresent = true;
                                    issueIds.Add(id);
                                }
                            }
                        }
                        // A non-empty CCW_5_2c answer cancels the issue regardless of what the
                        // endpoints report.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_5_2c"))
                        {
                            if (!String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = false;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S532", "PCI DSS Requirement 5.1 - Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S533", "Antispyware not enabled");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S534", "Antispyware is not enabled as required to fulfill PCI requirement 5.1.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S535", "Enable antispyware on all computers commonly affected by malicious software.");
                            List<string> devices = new List<string>();
                            foreach (int curid in issueIds)
                            {
                                Computer computer = data.GetComputerDetails(curid, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, computer);
                                devices.Add(GetExtraInformationNoOsVersion(computer));
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AntiSpywareNoteUpToDate:
                    issueDetail.IssueCodeId = "PciIssueType.AntiSpywareNoteUpToDate";
                    try
                    {
                        bool notPresent = false;
                        data.BuildDetectByServiceList(savedServices);
                        List<int> computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<int> issueIds = new List<int>();
                        foreach (int id in computerIds)
                        {
                            Computer computer = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                            if (!computer.Include(data.runDate))
                            {
                                continue;
                            }
                            bool wmiWorks = false;
                            string wmiWorksStr = String.Empty;
                            data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksStr);
                            if (wmiWorksStr.ToLower() == "true")
                            {
                                wmiWorks = true;
                            }

                            List<SecurityCenter> antiviruses = new List<SecurityCenter>();
                            List<SecurityCenter> firewalls = new List<SecurityCenter>();
                            List<SecurityCenter> backups = new List<SecurityCenter>();
                            List<SecurityCenter> antispywares = new List<SecurityCenter>();
                            data.GetEndpointSoftware(id, ref antiviruses, ref antispywares, ref firewalls, ref backups, savedServices);
                            // As in the antivirus up-to-date check, computers with no antispyware
                            // are skipped. One product reporting UpToDate as "True" or "N/A" is
                            // enough to leave a computer unflagged.
                            if ((antispywares.Count == 0) & (wmiWorks == true))
                            {
                                continue;
                            }
                            else if (antispywares.Count > 0)
                            {
                                bool uptodate = false;
                                foreach (SecurityCenter antispyware in antispywares)
                                {
                                    if (antispyware.UpToDate == "True" || antispyware.UpToDate == "N/A")
                                    {
                                        uptodate = true;
                                    }
                                }
                                if (!uptodate)
                                {
                                    notPresent = true;
                                    issueIds.Add(id);
                                }
                            }
                        }
                        // CCW_5_2d answers override the endpoint findings for this check.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_5_2d"))
                        {
                            if (!String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = false;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S536", "PCI DSS Requirement 5.1 - Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S537", "Antispyware definitions not current");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S538", "Antispyware definitions are not up to date and may not protect against the latest threats.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S539", "Update antispyware definitions to ensure protection against the latest threats.");
                            List<string> devices = new List<string>();
                            foreach (int curid in issueIds)
                            {
                                Computer computer = data.GetComputerDetails(curid, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, computer);
                                devices.Add(GetExtraInformationNoOsVersion(computer));
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AntiVirusMinimumStandards:
                    issueDetail.IssueCodeId = "PciIssueType.AntiVirusMinimumStandards";
                    try
                    {
                        bool notPresent = false;
                        List<string> antiViruses = new List<string>();
                        // Only the first unanswered CCW_5_1_1 topic with non-null Tags is used:
                        // all of its tags are added as antivirus names and the loop stops. A topic
                        // with an empty tag list still raises the issue but lists nothing.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_5_1_1"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null)
                                {
                                    notPresent = true;
                                    antiViruses.AddRange(choicetopic.Tags);
                                    break;
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S540", "PCI DSS Requirement 5.1.1 - Ensure that anti-virus programs are capable of detecting, removing, and protecting against all known types of malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S541", "Antivirus does not meet minimum standards");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S542", "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S543", "Enable features or replace antivirus with a version that meets the minimum required standards set in the PCI requirement 5.1.1.");
                            List<string> oldCfiDone = new List<string>();
                            // Each antivirus name becomes one item, in tag order, and is also
                            // recorded for matching earlier text.
                            foreach (string antiVirus in antiViruses)
                            {
                                AddExtraInformation(issueDetail, antiVirus);
                                oldCfiDone.Add(antiVirus);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PeriodicEvaluation:
                    issueDetail.IssueCodeId = "PciIssueType.PeriodicEvaluation";
                    try
                    {
                        bool notPresent = false;
                        // The first MALWARE_UNCOMMON answer that is empty or NO raises the issue.
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "MALWARE_UNCOMMON"))
                        {
                            if (String.IsNullOrEmpty(vpqt.Response) || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                                break;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 40;
                            issueDetail.Score = 55;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S544", "PCI DSS Requirement 5.1.2 - For systems considered to be not commonly affected by malicious software, perform periodic evaluations to identify and evaluate evolving malware threats in order to confirm whether such systems continue to not require anti-virus software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S545", "Periodic evaluation of systems not commonly affected by malicious software");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S546", "For systems considered to be not commonly affected by malicious software, a procedure is not in place to perform periodic evaluations to identify and evaluate evolving malware threats in order to confirm whether such systems continue to not require anti-virus software.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S547", "Establish a program to periodically evaluate if systems not commonly affected by malware threats continue to not require antivirus software.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AutomaticUpdate:
                    issueDetail.IssueCodeId = "PciIssueType.AutomaticUpdate";
                    try
                    {
                        bool notPresent = false;
                        List<int> issueIds = new List<int>();
                        // Scans every category of surveyInsecProt for topics whose Name starts
                        // with "PeriodicScans".
                        foreach (var category in surveyInsecProt.Categories)
                        {
                            foreach (Topic cdhtt in category.Topics)
                            {                                
                                if (cdhtt.Name.StartsWith("PeriodicScans"))
                                {
                                    // An unanswered topic, or one answered NO that carries tags,
                                    // raises the issue, and tag 0 is then converted to a computer
                                    // id. The inner catch also covers an unanswered topic with no
                                    // tags, so such a topic raises the issue without adding an id.
                                    if (String.IsNullOrEmpty(cdhtt.Response) || (cdhtt.Response.ToUpper() == "NO" && cdhtt.Tags != null && cdhtt.Tags.Count > 0))
                                    {
                                        notPresent = true;
                                        try
                                        {
                                            issueIds.Add(Convert.ToInt32(cdhtt.Tags[0]));
                                        }
                                        catch (Exception)
                                        {
                                            //continue
                                        }
                                    }
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 80;
                            // The requirement text is built by joining the bullet lines into one
                            // string before the lookup.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S676", "PCI DSS Requirement 5.2 - : " +
                                                                                    "*  Are kept current. " +
                                                                                    "*  Perform periodic scans. " +
                                                                                    "*  Generate audit logs which are retained per PCI DSS Requirement 10.7.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S677", "Automatic update and/or periodic scan for antivirus software not configured");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S678", "There are one or more instances whereby anti-virus software is not configured to automatically update and/or perform periodic scans of established policies and a mandatory PCI requirement. The Cardholder Data Environment may potentially be exposed to unknown security vulnerabilities. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S679", "Enable automatic update on and ensure periodic scans are scheduled for antivirus software.");
                            List<string> devices = new List<string>();
                            // Each collected id is loaded here outside any inner try. If one
                            // cannot be loaded, the outer catch ends the case, but the ratings
                            // were already set, so the issue is still reported with only the items
                            // written so far.
                            foreach (int issueId in issueIds)
                            {
                                Computer computer = data.GetComputerDetails(issueId, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, computer);
                                devices.Add(GetExtraInformationNoOsVersion(computer));
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(devices, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AntiVirusCanBeDisabled:
                    issueDetail.IssueCodeId = "PciIssueType.AntiVirusCanBeDisabled";
                    try
                    {
                        bool notPresent = false;
                        foreach (Topic cdhtt in SurveyHelper.GetTopicWithId(surveyInsecProt, "ADMIN_CONTROL"))
                        {
                            // Flags the issue when any ADMIN_CONTROL answer is null or "NOT
                            // VERIFIED" in any letter case. An empty string is neither, so it does
                            // not raise the issue. All topics are scanned without a break, which
                            // does not change the outcome.
                            if (cdhtt.Response == null || cdhtt.Response.ToUpper() == "NOT VERIFIED")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S548", "PCI DSS Requirement 5.3 - Ensure that anti-virus mechanisms are actively running and cannot be disabled or altered by users, unless specifically authorized by management on a case-by-case basis for a limited time period.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S549", "Antivirus in the CDE can be disabled or altered by users");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S550", "There are one or more instances whereby the anti-virus software installed on endpoints within the Cardholder Data Environment is not configured to prevent software from being disabled or altered by users.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S551", "Ensure that antivirus installed in the Cardholder Data Environment cannot be disabled or altered by users.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.LatestVulnerbilities:
                    issueDetail.IssueCodeId = "PciIssueType.LatestVulnerbilities";
                    try
                    {
                        bool notPresent = false;
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "TRUSTWORTHY_SOURCES"))
                        {
                            // A null or NO answer to TRUSTWORTHY_SOURCES raises the issue, while
                            // an empty string does not.
                            if (vpqt.Response == null || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 70;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S552", "PCI DSS Requirement 6.1 - Establish a process to identify security vulnerabilities, using reputable outside sources for security vulnerability information, and assign a risk ranking (for example, as \"high,\" \"medium,\" or \"low\") to newly discovered security vulnerabilities.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S553", "No program to keep current with latest vulnerabilities");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S554", "A program is currently not in place to keep up-to-date with the latest vulnerabilities. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S555", "Establish a program to keep up-to-date with the latest vulnerabilities.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.FewSecurityPatches:
                    issueDetail.IssueCodeId = "PciIssueType.FewSecurityPatches";
                    try
                    {
                        // Counts unanswered CCW_6_2 topics by a "tag0 / tag1" key, so each count
                        // is how many topics share that exact pair. Topics with fewer than two
                        // tags are ignored.
                        Dictionary<string, int> names = new Dictionary<string, int>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_6_2"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 1)
                                {
                                    try
                                    {
                                        string patch = choicetopic.Tags[0];
                                        string name = choicetopic.Tags[1];
                                        string key = patch + " / " + name;
                                        // A new key is first added with zero, and the increment
                                        // that follows makes every stored count at least 1.
                                        if (!names.ContainsKey(key))
                                        {
                                            names.Add(key, 0);
                                        }
                                        names[key] += 1;
                                    }
                                    catch (Exception)
                                    {
                                        //continue
                                    }
                                }
                            }
                        }
                        List<string> cfiDone = new List<string>();

                        // Keys counted 1 to 3 form the "few" group, and the count > 0 test always
                        // holds given the counting above. Example: a key seen twice is listed
                        // here, while one seen five times is left to the LotsSecurityPatches
                        // check.
                        foreach (string key in names.Keys)
                        {
                            int count = names[key];
                            if (count > 0)
                            {
                                if (count <= 3)
                                {
                                    cfiDone.Add(key);
                                }
                            }
                        }
                        if ((cfiDone.Count > 0) || DEBUG)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S556", "PCI DSS Requirement 6.2 - Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches. Install critical security patches within one month of release.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S557", "Few Security patches missing on computers");
                            // Only this case sets Categories, which it gets from IssueCategories
                            // using the IssueCodeId written at the start of the case.
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S558", "Address patching on computers missing 1-3 security patches.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S559", "Security patches are missing on computers. \u00A0Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. \u00A0Few is defined as missing 3 or less patches.");
                            issueDetail.Probability = 80;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 60;
                            List<string> oldCfiDone = new List<string>();
                            // Keys are listed in the order the dictionary enumerates them, and
                            // each is recorded for the carry-forward comparison.
                            foreach (string key in cfiDone)
                            {
                                AddExtraInformation(issueDetail, key);
                                oldCfiDone.Add(key);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.LotsSecurityPatches:
                    issueDetail.IssueCodeId = "PciIssueType.LotsSecurityPatches";
                    try
                    {
                        // Rebuilds the same counts from CCW_6_2 independently of the previous
                        // case, because each call runs only one case.
                        Dictionary<string, int> names = new Dictionary<string, int>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_6_2"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 1)
                                {
                                    try
                                    {
                                        string patch = choicetopic.Tags[0];
                                        string name = choicetopic.Tags[1];
                                        string key = patch + " / " + name;
                                        if (!names.ContainsKey(key))
                                        {
                                            names.Add(key, 0);
                                        }
                                        names[key] += 1;
                                    }
                                    catch (Exception)
                                    {
                                        //continue
                                    }
                                }
                            }
                        }
                        List<string> cfiDone = new List<string>();

                        // Keys counted more than three times form the "lots" group, the complement
                        // of FewSecurityPatches over the same counts: a count of exactly 4 lands
                        // here and a count of 3 does not.
                        foreach (string key in names.Keys)
                        {
                            int count = names[key];
                            if (count > 3)
                            {
                                cfiDone.Add(key);
                            }
                        }
                        if ((cfiDone.Count > 0) || DEBUG)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S560", "PCI DSS Requirement 6.2 - Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches. Install critical security patches within one month of release.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S561", "Lots of security patches missing on computers");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S562", "Security patches are missing on computers.\u00A0Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Lots is defined as missing four or more patches.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S563", "Address patching on computers missing 4+ security patches.");
                            issueDetail.Probability = 80;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 80;
                            List<string> oldCfiDone = new List<string>();
                            foreach (string key in cfiDone)
                            {
                                AddExtraInformation(issueDetail, key);
                                oldCfiDone.Add(key);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(oldCfiDone, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;

                case PciIssueType.TimelyPatchInstallation:
                    break;

                case PciIssueType.ChangeControl:
                    issueDetail.IssueCodeId = "PciIssueType.ChangeControl";
                    try
                    {
                        bool notPresent = false;
                        // First pass: a null or NO answer to PATCH_BESTPRACTICE marks the issue,
                        // while an empty string does not.
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "PATCH_BESTPRACTICE"))
                        {

                            if (vpqt.Response == null || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent)
                        {
                            // The second pass runs only when the first found a problem, and any
                            // non-empty CCW_6_4_5 answer clears it. DEBUG is applied after both
                            // passes, so it still forces the branch.
                            foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_6_4_5"))
                            {
                                if (!String.IsNullOrEmpty(choicetopic.Response))
                                {
                                    notPresent = false;
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 73;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S564", "PCI DSS Requirement 6.4.5 - Change control procedures for the implementation of security patches and software modifications must include the following: " +
                                                                        "* Documented change approval by authorized parties. " +
                                                                        "* Functionality testing to verify that the change does not adversely impact the security of the system. " +
                                                                        "* Back-out procedures.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S565", "Patch installation and change control does not meet industry best practices");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S566", "Patch installation policy is required to meet industry best practices for procedures to control, document, and authorize changes to the system components.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S567", "Review \u00A0patch installation policy to ensure industry best practices for change control processes, including procedures to control, document, and authorize changes to the system components are followed.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.DeveloperTraining:
                    issueDetail.IssueCodeId = "PciIssueType.DeveloperTraining";
                    try
                    {
                        bool notPresent = false;
                        // Applies only when DEV_DOWE is answered YES. Then any DEV_TRAINED topic
                        // or follow-up answered NO, or left null, raises the issue. The inner
                        // break leaves only the DEV_TRAINED loop.
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "DEV_DOWE"))
                        {
                            if (vpqt.Response != null && vpqt.Response.ToUpper() == "YES")
                            {
                                foreach (Topic vpqdtt in SurveyHelper.GetTopicOrFollowupTopicWithId(surveyPreVFQ, "DEV_TRAINED"))
                                {
                                    if (vpqdtt.Response == null || vpqdtt.Response.ToUpper() == "NO")
                                    {
                                        notPresent = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 50;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S568", "PCI DSS Requirement 6.5 - Address common coding vulnerabilities in software-development processes.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S569", "Developer training required");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S570", "Developers have not received training in developing applications based on secure coding guidelines to protect applications\u00A0\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S571", "Establish a program to train developers on secure coding guidelines to protect applications.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;

                case PciIssueType.PotentialGenericAccounts:
                    issueDetail.IssueCodeId = "PciIssueType.PotentialGenericAccounts";
                    try
                    {
                        bool notPresent = false;
                        List<string> gnames = new List<string>();
                        // Unanswered GENERIC topics that carry tags are listed by their topic Name
                        // rather than by a tag.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "GENERIC"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 0)
                                {
                                    notPresent = true;
                                    gnames.Add(choicetopic.Name);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 70;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S572", "PCI DSS Requirement 8.1.1 - Assign all users a unique ID before allowing them to access system components or cardholder data.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S573", "Potential Generic Accounts found");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S574", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Cardholder Data Environment. \u00A0If access is deemed inappropriate, further action should be taken to ensure the situation is remediated. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S575", "Investigate and either disable or note compensating controls to ensure these potential generic accounts are not used inappropriately. \u00A0Service accounts are excluded.");
                            List<string> priorCfis = new List<string>();
                            foreach (string gname in gnames)
                            {
                                AddExtraInformation(issueDetail, gname);
                                priorCfis.Add(gname);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.FormerEmployeeWithEnabledAccount:
                    issueDetail.IssueCodeId = "PciIssueType.FormerEmployeeWithEnabledAccount";
                    try
                    {
                        bool notPresent = false;
                        List<string> fenames = new List<string>();
                        foreach (Topic uivt in SurveyHelper.GetTopicWithId(userIdWorksheet, "USERIDENTIFICATION"))
                        {
                            // Matches user identification topics whose Response equals "FORMER
                            // EMPLOYEE" in any letter case. Response is upper-cased without a null
                            // check, so a null answer throws and the outer catch logs it before
                            // any rating is set.
                            if(uivt.Response.ToUpper() == "FORMER EMPLOYEE")
                            {
                                if (uivt.Tags != null && uivt.Tags.Count > 2)
                                {
                                    // Items read "name / domain", taken from tags 3 and 2.
                                    string name = uivt.Tags[3];
                                    string domain = uivt.Tags[2];
                                    notPresent = true;
                                    fenames.Add(name + " / " + domain);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 72;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S576", "PCI DSS Requirement 8.1.3 - Immediately revoke access for any terminated users.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S577", "Former Employee\u00A0with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S578", "Terminated employees should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. \u00A0The following active accounts designated as former employees were identified. \u00A0These accounts should be disabled or removed. \u00A0\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S579", "Disable or remove accounts for former employees and third parties.");
                            List<string> priorCfis = new List<string>();
                            foreach (string fename in fenames)
                            {
                                AddExtraInformation(issueDetail, fename);
                                priorCfis.Add(fename);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PotentialFormerEmployeeWithEnabledAccount:
                    issueDetail.IssueCodeId = "PciIssueType.PotentialFormerEmployeeWithEnabledAccount";
                    try
                    {
                        bool notPresent = false;
                        List<string> pfenames = new List<string>();
                        // Unanswered CCW_8_1_3 topics with more than two tags give a name in tag 1
                        // and a domain in tag 2.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_1_3"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 2)
                                {
                                    string name = choicetopic.Tags[1];
                                    string domain = choicetopic.Tags[2];
                                    // Names that NdHelper.IsSystemUser reports as system users are
                                    // skipped with continue. That moves on to the next topic
                                    // without raising the issue.
                                    if(NetworkDetectiveHelper.NdHelper.IsSystemUser(name, String.Empty))
                                    {
                                        continue;
                                    }
                                    notPresent = true;
                                    pfenames.Add(name + " / " + domain);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 40;
                            issueDetail.Score = 62;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S580", "PCI DSS Requirement 8.1.3 - Immediately revoke access for any terminated users.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S581", "Potential Former Employee and Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S582", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled. \u00A0\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S583", "Investigate and determine if the users are former employees or third parties.");
                            List<string> priorCfis = new List<string>();
                            foreach (string pfename in pfenames)
                            {
                                AddExtraInformation(issueDetail, pfename);
                                priorCfis.Add(pfename);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InteractiveLoginByFormerEmployeeOrVendor:
                    issueDetail.IssueCodeId = "PciIssueType.InteractiveLoginByFormerEmployeeOrVendor";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        List<Topic> topics = SurveyHelper.GetTopicWithId(userIdWorksheet, "USERIDENTIFICATION");
                        // GetDomainUserDictionary groups the user identification topics under
                        // integer keys. This check only walks the groups and reads tag 0 of each
                        // topic as a user id.
                        Dictionary<int, List<Topic>> usersDictionary = SQLite.Reports.PCI.Evidence.DssSection8_1_2.GetDomainUserDictionary(data, topics, true);
                        // Negative logons should be included in addition to positive logons. 
                        List<string> logonTypes;
                        List<string> logonTypesAdd = new List<string>();
                        logonTypesAdd.Add("INTERACTIVE");
                        logonTypesAdd.Add("REMOTE");
                        logonTypes = logonTypesAdd;

                        if (usersDictionary.Count > 0)
                        {
                            foreach (int k in usersDictionary.Keys)
                            {
                                List<Topic> userList = usersDictionary[k];
                                if (userList.Count > 0)
                                {
                                    foreach (Topic user in userList)
                                    {
                                        if (user.Tags.Count > 0)
                                        {
                                            int userId = Convert.ToInt32(user.Tags[0]);
                                            NetworkAssessment.User sUser = data.GetUserById(userId);

                                            // A user id that does not resolve compares equal to
                                            // default(User) and is skipped. A non-numeric tag 0
                                            // throws instead, and the outer catch ends the case.
                                            if (sUser == default(NetworkAssessment.User))
                                            {
                                                continue;
                                            }

                                            // Logon events come back keyed by computer id and then
                                            // by logon type. Each computer's base details are
                                            // loaded once per user and computer.
                                            Dictionary<int, Dictionary<string, List<LogonEvent>>> womap = data.GetLogonEventsForUser(userId, true);
                                            foreach (int computerId in womap.Keys)
                                            {
                                                Computer oComputer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                                foreach (string logonType in logonTypes)
                                                {
                                                    int pos = 0;
                                                    int neg = 0;
                                                    int posWeek = 0;
                                                    int negWeek = 0;
                                                    int posDay = 0;
                                                    int negDay = 0;

                                                    // For INTERACTIVE and REMOTE logons, failed and
                                                    // successful events are summed separately over the
                                                    // total, last-week and last-day counters. The logon
                                                    // type is looked up with the dictionary indexer, so
                                                    // a computer entry missing either key throws and the
                                                    // outer catch logs it.
                                                    foreach (LogonEvent oEvent in womap[computerId][logonType])
                                                    {
                                                        if (oEvent.failed)
                                                        {
                                                            neg += oEvent.Count;
                                                            negWeek += oEvent.countLastWeek;
                                                            negDay += oEvent.countLastDay;
                                                        }
                                                        else
                                                        {
                                                            pos += oEvent.Count;
                                                            posWeek += oEvent.countLastWeek;
                                                            posDay += oEvent.countLastDay;
                                                        }
                                                    }

                                                    // A type is skipped only when all six sums are zero.
                                                    // Otherwise the computer is listed once per active
                                                    // type. Example: a user with 3 successful
                                                    // interactive logons and 1 failed remote logon on
                                                    // one computer adds that computer twice, and each
                                                    // further user with activity there adds it again.
                                                    if (neg + pos + negWeek + posWeek + negDay + posDay == 0)
                                                    {
                                                        continue;
                                                    }
                                                    notPresent = true;
                                                    names.Add(GetExtraInformationNoOsVersion(oComputer));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S584", "PCI DSS Requirement 8.1.3 - Immediately revoke access for any terminated users.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S585", "Interactive Login by Former Employee and Former Third Parties\u00A0");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S586", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S587", "Investigate the attempted and successful logins by users marked as former employees or third parties.");
                            List<string> ocfis = new List<string>();
                            foreach (string name in names)
                            {
                                AddExtraInformation(issueDetail, name);
                                ocfis.Add(name);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(ocfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                    
                case PciIssueType.VendorNotInUse:
                    issueDetail.IssueCodeId = "PciIssueType.VendorNotInUse";
                    try
                    {
                        bool notPresent = false;
                        List<string> vtNames = new List<string>();
                        foreach (Topic vtt in SurveyHelper.GetTopicWithId(surveyInsecProt, "VENDOR"))
                        {
                            // VENDOR topics answered NO or left empty, with at least one tag,
                            // raise the issue. The flag is set before tag 0 is resolved to a user,
                            // so the issue stays raised even if that lookup fails and the user is
                            // left out of the list.
                            if ((String.IsNullOrEmpty(vtt.Response) || vtt.Response.ToUpper() == "NO") && vtt.Tags != null && vtt.Tags.Count > 0)
                            {
                                notPresent = true;
                                try
                                {
                                    int vtiuser = Convert.ToInt32(vtt.Tags[0]);
                                    User vtuser = data.GetUserById(vtiuser);
                                    // Items read "UserName / DisplayName", taken from the stored
                                    // user.
                                    vtNames.Add(vtuser.UserName + " / " + vtuser.DisplayName);
                                }
                                catch (Exception)
                                {
                                    // continue
                                }
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 67;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S588", "PCI DSS Requirement 8.1.5  - Manage IDs used by third parties to access, support, or maintain system components via remote access.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S589", "Third-party access should be disabled when not in use");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S590", "Third-party user accounts with access rights to the Cardholder Data Environment and/or system components must be disabled when not in use. \u00A0\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S591", "Disable third-party accounts when not in use.");
                            List<string> ocfis = new List<string>();
                            foreach (string vtname in vtNames)
                            {
                                AddExtraInformation(issueDetail, vtname);
                                ocfis.Add(vtname);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(ocfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.FormerVendorWithEnabledAccount:
                    issueDetail.IssueCodeId = "PciIssueType.FormerVendorWithEnabledAccount";
                    try
                    {
                        bool notPresent = false;
                        List<string> fvnames = new List<string>();
                        foreach (Topic uivt in SurveyHelper.GetTopicWithId(userIdWorksheet, "USERIDENTIFICATION"))
                        {
                            // Accepts either "FORMER VENDOR" or "FORMER THIRD PARTY" in any letter
                            // case, each needing more than two tags. Response is upper-cased
                            // without a null check, so a null answer throws and the outer catch
                            // logs it.
                            if ((uivt.Response.ToUpper() == "FORMER VENDOR" && uivt.Tags != null && uivt.Tags.Count > 2) ||
                                (uivt.Response.ToUpper() == "FORMER THIRD PARTY" && uivt.Tags != null && uivt.Tags.Count > 2))
                            {
                                string name = uivt.Tags[3];
                                string domain = uivt.Tags[2];
                                notPresent = true;
                                fvnames.Add(name + " / " + domain);
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            // Probability and Severity 60 with Score 74.
                            issueDetail.Probability = 60;
                            issueDetail.Score = 74;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S592", "PCI DSS Requirement 8.1.5  - Manage IDs used by third parties to access, support, or maintain system components via remote access.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S593", "Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S594", "Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. \u00A0The following active accounts designated as former third parties were identified. \u00A0These accounts should be disabled or removed. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S595", "Disable or remove accounts for former employees and third parties.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PotentialFormerVendorWithEnabledAccount:
                    issueDetail.IssueCodeId = "PciIssueType.PotentialFormerVendorWithEnabledAccount";
                    try
                    {
                        bool notPresent = false;
                        List<string> pfvnames = new List<string>();
                        // Unanswered CCW_8_1_5 topics with more than two tags raise the issue.
                        // Unlike the former-employee counterpart, no system-user filter is
                        // applied.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_1_5"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                if (choicetopic.Tags != null && choicetopic.Tags.Count > 2)
                                {
                                    string name = choicetopic.Tags[1];
                                    string domain = choicetopic.Tags[2];
                                    notPresent = true;
                                    pfvnames.Add(name + " / " + domain);
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 40;
                            issueDetail.Score = 62;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S596", "PCI DSS Requirement 8.1.5  - Manage IDs used by third parties to access, support, or maintain system components via remote access.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S597", "Potential Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S598", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S599", "Disable or remove accounts for former employees and third parties.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordLockout:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordLockout";
                    try
                    {
                        bool notPresent = false;
                        List<string> plnames = new List<string>();
                        // Any unanswered CCW_8_1_6 topic raises the issue; every topic is scanned,
                        // but one empty answer is enough.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_1_6"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 77;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S910", "PCI DSS Requirement 8.1.6 - Limit repeated access attempts by locking out the user ID after not more than six attempts.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S601", "Password attempt lockout not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S602", "Limit repeated access attempts by locking out the user ID after not more than six attempts.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S603", "Ensure password lockout is enforced after more than six attempts.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordLockoutDuration:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordLockoutDuration";
                    try
                    {
                        bool notPresent = false;
                        List<string> plnames = new List<string>();
                        // Same rule, applied to the CCW_8_1_7 topics.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_1_7"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 74;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S604", "PCI DSS Requirement 8.1.7 - Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S605", "Inadequate password lockout duration");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S606", "Account lockout duration not set to a minimum of 30 minutes or until an administrator enables the user ID.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S607", "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.RequiredAuthentication:
                    issueDetail.IssueCodeId = "PciIssueType.RequiredAuthentication";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyPreVFQ, "NOAUTH"))
                        {
                            // Reversed sense: YES to NOAUTH means some systems need no
                            // authentication, and an empty answer also counts as a problem.
                            if (String.IsNullOrEmpty(choicetopic.Response) || choicetopic.Response.ToUpper() == "YES")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 85;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S608", "PCI DSS Requirement 8.2 - In addition to assigning a unique ID, ensure proper user-authentication management for non-consumer users and administrators on all system components ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S609", "Systems without required authentication");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S610", "Some systems are present that do not require authentication. \u00A0These system, even if not part of the Cardholder Data Environment, may pose a risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S611", "Implement authentication mechanism for systems not requiring authentication or implement additional compensating controls.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordComplexity:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordComplexity";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        // Any unanswered CCW_8_2_3_b topic raises the issue.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_2_3_b"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 83;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S612", "PCI DSS Requirement 8.2.3 - Passwords/phrases must meet the following: " +
                                                                        "* Require a minimum length of at least seven characters. " +
                                                                        "* Contain both numeric and alphabetic characters. " +
                                                                        "Alternatively, the passwords/phrases must have complexity and strength at least equivalent to the parameters specified above.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S613", "Password complexity not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S614", "Passwords/phrases must require a minimum length of at least seven characters and contain both numeric and alphabetic characters.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S615", "Enforce password complexity of at least 7 characters and contain both numeric and alphabetic characters.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordChangePolicy:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordChangePolicy";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        // Any unanswered CCW_8_2_4 topic raises the issue.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_2_4"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 82;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S616", "PCI DSS Requirement 8.2.4 - Change user passwords/passphrases at least every 90 days.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S617", "Password change policy not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S618", "Passwords/phrases must be required to be changed at least every 90 days.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S619", "Enforce password changes at least every 90 days.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordRepeatPolicy:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordRepeatPolicy";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        // Any unanswered CCW_8_2_5 topic raises the issue.
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_8_2_5"))
                        {
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 81;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S620", "PCI DSS Requirement 8.2.5 - Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S621", "Password repeat policy not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S622", "Passwords/phrases must not be the same as the last four passwords/phrases.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S623", "Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.UnauthorizedRemoteAccess:
                    issueDetail.IssueCodeId = "PciIssueType.UnauthorizedRemoteAccess";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        bool permittedRemote = false;
                        List<int> employeeUserIds = new List<int>();
                        List<int> authorizedUserIds = new List<int>();

                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "REMOTE_ACCESS_CDE"))
                        {
                            // permittedRemote becomes true as soon as any REMOTE_ACCESS_CDE answer
                            // is YES, in any letter case. Response is upper-cased without a null
                            // check, so a null answer throws and the outer catch logs it.
                            if (vpqt.Response.ToUpper() == "YES")
                            {
                                permittedRemote = true;
                                break;
                            }
                        }
                        // Collects employees with remote access: REMOTE_ACCESS topics or
                        // follow-ups answered YES with more than three tags, whose tag 0 contains
                        // EMPLOYEE in any letter case. Tag 1 must convert to a user id, otherwise
                        // the topic is skipped.
                        foreach (Topic uwst in SurveyHelper.GetTopicOrFollowupTopicWithId(userIdWorksheet, "REMOTE_ACCESS"))
                        {
                            if (uwst.Response != null && uwst.Response.ToUpper() == "YES")
                            {
                                if (uwst.Tags != null && uwst.Tags.Count > 3)
                                {
                                    try
                                    {
                                        string category = uwst.Tags[0];
                                        int userId = Convert.ToInt32(uwst.Tags[1]);
                                        string domain = uwst.Tags[3];
                                        string name = uwst.Tags[2];
                                        if (category.ToUpper().Contains("EMPLOYEE"))
                                        {
                                            employeeUserIds.Add(userId);
                                            // Items read "domain / name", the reverse of most
                                            // other user lists. Example: tags "Employee - CDE
                                            // access", "42", "user1" and "CORP" give "CORP /
                                            // user1".
                                            names.Add(domain + " / " + name);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        //continue
                                    }
                                }
                            }
                        }

                        // The issue needs both conditions: remote access not declared as
                        // permitted, and at least one employee with remote access. Names are
                        // collected either way, but they are listed only when the branch runs.
                        if ((!permittedRemote) && (employeeUserIds.Count > 0))
                        {
                            notPresent = true;
                        }
                        
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 98;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S624", "PCI DSS Requirements 8.3 - Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S625", "Unauthorized remote access to CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S626", "Although we believed that we require no remote access to the Cardholder Data Environment, some users were identified as having remote access.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S627", "Disable remote access to the Cardholder Data Environment.");
                            List<string> priorCfis = new List<string>();
                            foreach (string name in names)
                            {
                                AddExtraInformation(issueDetail, name);
                                priorCfis.Add(name);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordOnlyRemoteEmployeeAccess:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordOnlyRemoteEmployeeAccess";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic uwst in SurveyHelper.GetTopicWithId(userIdWorksheet, "USERIDENTIFICATION"))
                        {
                            // Requires the exact Response "Employee - CDE access", compared
                            // case-sensitively, and more than three tags.
                            if (uwst.Response == "Employee - CDE access")
                            {
                                if (uwst.Tags != null && uwst.Tags.Count > 3)
                                {
                                    string name = uwst.Tags[3];
                                    string domain = uwst.Tags[2];
                                    foreach (Choice uwstc in uwst.Choices)
                                    {
                                        // Finds the choice whose Label equals the Response and
                                        // reads its first follow-up topic, whose answer must be
                                        // exactly "YES"; unlike most checks here, this comparison
                                        // is case-sensitive. The first follow-up of that topic's
                                        // first choice must then read PASSWORD ONLY in any letter
                                        // case. A matching choice without these nested topics
                                        // throws, and the outer catch logs it.
                                        if (uwstc.Label == uwst.Response)
                                        {
                                            Topic mssfast = uwstc.FollowUpTopics[0];
                                            if (!String.IsNullOrEmpty(mssfast.Response) && mssfast.Response == "YES")
                                            {
                                                Topic mutpatt = mssfast.Choices[0].FollowUpTopics[0];
                                                if (!String.IsNullOrEmpty(mutpatt.Response) && mutpatt.Response.ToUpper() == "PASSWORD ONLY")
                                                {
                                                    notPresent = true;
                                                    names.Add(name + " / " + domain);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 86;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S628", "PCI DSS Requirements 8.3 - Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S629", "Remote employee access with password only");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S630", "Multi-factor authentication is required for remote employee access.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S631", "Enable multi-factor authentication for remote employee access.");
                            List<string> priorCfis = new List<string>();
                            foreach (string name in names)
                            {
                                AddExtraInformation(issueDetail, name);
                                priorCfis.Add(name);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.PasswordOnlyRemoteVendorAccess:
                    issueDetail.IssueCodeId = "PciIssueType.PasswordOnlyRemoteVendorAccess";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic uwst in SurveyHelper.GetTopicWithId(userIdWorksheet, "USERIDENTIFICATION"))
                        {
                            // Same nested walk as the employee check, started from either "Vendor
                            // - CDE access" or "Third Party - CDE access" with more than three
                            // tags.
                            if ((uwst.Response == "Vendor - CDE access" && uwst.Tags != null && uwst.Tags.Count > 3) ||
                                (uwst.Response == "Third Party - CDE access" && uwst.Tags != null && uwst.Tags.Count > 3))
                            {
                                string name = uwst.Tags[3];
                                string domain = uwst.Tags[2];
                                foreach (Choice uwstc in uwst.Choices)
                                {
                                    if (uwstc.Label == uwst.Response)
                                    {
                                        Topic mssfast = uwstc.FollowUpTopics[0];
                                        if (!String.IsNullOrEmpty(mssfast.Response) && mssfast.Response == "YES")
                                        {
                                            Topic mutpatt = mssfast.Choices[0].FollowUpTopics[0];
                                            if (!String.IsNullOrEmpty(mutpatt.Response) && mutpatt.Response.ToUpper() == "PASSWORD ONLY")
                                            {
                                                notPresent = true;
                                                names.Add(name + " / " + domain);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 86;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S632", "PCI DSS Requirements 8.3 - Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S633", "Remote third-party access with password only");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S634", "Multi-factor authentication is required for remote third-party access.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S635", "Enable multi-factor authentication for remote employee access.");
                            List<string> priorCfis = new List<string>();
                            foreach (string name in names)
                            {
                                AddExtraInformation(issueDetail, name);
                                priorCfis.Add(name);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InadequatePhysicalSafeguards:
                    issueDetail.IssueCodeId = "PciIssueType.InadequatePhysicalSafeguards";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "ACCESS_CONTROL"))
                        {
                            // An empty or NO ACCESS_CONTROL answer raises the issue.
                            if (String.IsNullOrEmpty(vpqt.Response) || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 80;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S636", "PCI DSS Requirement 9.1 - Use appropriate facility entry controls to limit and monitor physical access to systems in the cardholder data environment.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S637", "Inadequate physical safeguards to CDE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S638", "Access to systems in the Cardholder Data Environment is not limited through use of authorized badges read by badge readers that operate door controls, or 2) door lock keys.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S639", "Ensure adequate physical safeguards to the Cardholder Data Environment are in place.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AdministrativeAccountAuditing:
                    issueDetail.IssueCodeId = "PciIssueType.AdministrativeAccountAuditing";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_10_2_2"))
                        {
                            // Any unanswered CCW_10_2_2 topic raises the issue, and nothing is
                            // listed.
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 89;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S640", "PCI DSS Requirement 10.2.2 - All actions taken by any individual with root or administrative privileges.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S641", "Administrative account auditing not adequately enabled");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S642", "Accounts with increased privileges, such as the \"administrator\" or \"root\" account, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organization is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S643", "Enable auditing of all actions taken by any individual with root or administrative privileges.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ExcessiveLoginFailures:
                    issueDetail.IssueCodeId = "PciIssueType.ExcessiveLoginFailures";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_10_2_4"))
                        {
                            // Each unanswered CCW_10_2_4 topic is listed by its Name.
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                                names.Add(choicetopic.Name);
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 77;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S644", "PCI DSS Requirement 10.2.4 - Invalid logical access attempts.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S645", "Excessive login failures");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S646", "Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S647", "Investigate excessive login failures.");
                            List<string> priorCfis = new List<string>();
                            foreach (string name in names)
                            {
                                AddExtraInformation(issueDetail, name);
                                priorCfis.Add(name);
                            }
                            foreach (string priorInformation in extraInformation)
                            {
                                if (!(IssueUtil.ContainsIssueDetailNewLogic(priorCfis, priorInformation)))
                                {
                                    AddExtraInformation(issueDetail, priorInformation, true);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining risk: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.AccountChangeAuditing:
                    issueDetail.IssueCodeId = "PciIssueType.AccountChangeAuditing";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();
                        foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_10_2_5"))
                        {
                            // Any unanswered CCW_10_2_5 topic raises the issue.
                            if (String.IsNullOrEmpty(choicetopic.Response))
                            {
                                notPresent = true;
                            }
                        }

                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 69;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S648", "PCI DSS Requirement 10.2.5 - Use of and changes to identification and authentication mechanisms-including but not limited to creation of new accounts and elevation of privileges- and all changes, additions, or deletions to accounts with root or administrative privileges.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S649", "Auditing for account changes required");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S650", "Auditing use of and changes to identification and authentication mechanisms-including but not limited to creation of new accounts and elevation of privileges- and all changes, additions, or deletions to accounts with root or administrative privileges is required.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S651", "Enable auditing of changes to account identification and authentication mechanisms.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.SecurityLogReview:
                    issueDetail.IssueCodeId = "PciIssueType.SecurityLogReview";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "LOG_REVIEWED"))
                        {
                            // An empty or NO LOG_REVIEWED answer raises the issue.
                            if (String.IsNullOrEmpty(vpqt.Response) || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 89;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S652", "PCI DSS Requirement 10.6.1.b - Review the following at least daily: " +
                                                                        "* All security events " +
                                                                        "* Logs of all system components that store, process, or transmit CHD and/or SAD, or that could impact the security of CHD and/or SAD " +
                                                                        "* Logs of all critical system components " +
                                                                        "* Logs of all servers and system components that perform security functions (for example, firewalls, intrusion-detection systems/intrusion-prevention systems (IDS/IPS), authentication servers, e-commerce redirection servers, etc.).");
                            issueDetail.Title = IL8NHelper._getstring(category, "S653", "Security logs not periodically reviewed");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S654", "Due to a lapse in performing the periodic evaluation mandated by this requirement, the Cardholder Data Environment may potentially be exposed to unknown security threats. \u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S655", "Implement a procedure or automated alerting to review security logs daily.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ChangeDetectionMechanism:
                    issueDetail.IssueCodeId = "PciIssueType.ChangeDetectionMechanism";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "CHANGE_AUTOMATED"))
                        {
                            // Raised when CHANGE_AUTOMATED is empty or NO, unless some CCW_11_5_1
                            // topic carries an answer.
                            if (String.IsNullOrEmpty(vpqt.Response) || vpqt.Response.ToUpper() == "NO")
                            {
                                notPresent = true;
                            }
                        }
                        if (notPresent)
                        {
                            foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_5_1"))
                            {
                                if (!String.IsNullOrEmpty(choicetopic.Response))
                                {
                                    notPresent = false;
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 85;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S656", "PCI DSS Requirement 11.5 - Deploy a change-detection mechanism (for example, file-integrity monitoring tools) to alert personnel to unauthorized modification of critical system files, configuration files, or content files; and configure the software to perform critical file comparisons at least weekly.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S657", "Change-detection mechanism not in place");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S658", "A mechanism for change-detection is not in place.\u00A0");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S659", "Implement a mechanism for change-detection\u00A0");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ChangeDetectionMechanismConfiguration:
                    issueDetail.IssueCodeId = "PciIssueType.ChangeDetectionMechanismConfiguration";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "CHANGE_AUTOMATED"))
                        {
                            // CHANGE_CONFIGED answers are checked only when CHANGE_AUTOMATED is
                            // YES, so a single CHANGE_AUTOMATED answer cannot raise both this
                            // issue and the previous one. An empty or NO configuration answer
                            // marks the issue, and a non-empty CCW_11_5_2 answer clears it.
                            if ((!String.IsNullOrEmpty(vpqt.Response)) && (vpqt.Response.ToUpper() == "YES"))
                            {
                                foreach (Topic vpqcat in SurveyHelper.GetTopicOrFollowupTopicWithId(surveyPreVFQ, "CHANGE_CONFIGED"))
                                {
                                    if (String.IsNullOrEmpty(vpqcat.Response) || vpqcat.Response.ToUpper() == "NO")
                                    {
                                        notPresent = true;
                                    }

                                }
                            }
                        }
                        if (notPresent)
                        {
                            foreach (Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_5_2"))
                            {
                                if (!String.IsNullOrEmpty(choicetopic.Response))
                                {
                                    notPresent = false;
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 78;
                            issueDetail.Severity = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S660", "PCI DSS Requirement 11.5 - Deploy a change-detection mechanism (for example, file-integrity monitoring tools) to alert personnel to unauthorized modification of critical system files, configuration files, or content files; and configure the software to perform critical file comparisons at least weekly.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S661", "Change-detection mechanism not configured properly");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S662", "The change-detection is not configured properly to perform critical file comparisons at least weekly.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S663", "Configure the change-detection mechanism to perform critical file comparisions at least weekly.");

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ChangeAlertingProcess:
                    issueDetail.IssueCodeId = "PciIssueType.ChangeAlertingProcess";
                    try
                    {
                        bool notPresent = false;
                        List<string> names = new List<string>();

                        foreach (Topic vpqt in SurveyHelper.GetTopicWithId(surveyPreVFQ, "CHANGE_AUTOMATED"))
                        {
                            // Same structure, checking CHANGE_ALERTED under a YES CHANGE_AUTOMATED
                            // answer; a non-empty CCW_11_5_3 answer clears the issue.
                            if ((!String.IsNullOrEmpty(vpqt.Response)) && (vpqt.Response.ToUpper() == "YES"))
                            {
                                foreach (Topic vpqcat in SurveyHelper.GetTopicOrFollowupTopicWithId(surveyPreVFQ, "CHANGE_ALERTED"))
                                {
                                    if (String.IsNullOrEmpty(vpqcat.Response) || vpqcat.Response.ToUpper() == "NO")
                                    {
                                        notPresent = true;
                                    }

                                }
                            }
                        }
                        if (notPresent)
                        {
                            foreach(Topic choicetopic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_5_3"))
                            {
                                if (!String.IsNullOrEmpty(choicetopic.Response))
                                {
                                    notPresent = false;
                                }
                            }
                        }
                        if (notPresent || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 72;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S664", "PCI DSS Requirement 11.5.1 - Implement a process to respond to any alerts generated by the change-detection solution.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S665", "Process to respond to any alerts generated by the change-detection solution not implemented");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S666", "The process to respond to any alerts generated by the change-detection solution is not implemented.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S667", "Implement a process to investigate any alerts generated by the change-detection solution and to resolve identified issues.");

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.CdeNetworkDiagram:
                    issueDetail.IssueCodeId = "PciIssueType.CdeNetworkDiagram";
                    try
                    {
                        // Assumes a diagram exists until some CDE_NETWORKDIAGRAM answer of NO, in
                        // any letter case, says otherwise. With no topic there is no issue, and a
                        // null Response throws and is logged.
                        bool hasGraphic = true;
                        foreach (Topic cdt in SurveyHelper.GetTopicWithId(surveyInsecProt, "CDE_NETWORKDIAGRAM"))
                        {
                            if (cdt.Response.ToUpper() == "NO")
                            {
                                hasGraphic = false;
                            }
                        }
                        if (hasGraphic == false || DEBUG)
                        {
                            issueDetail.Probability = 60;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 60;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S668", "PCI DSS Requirement 1.1.4.b - Verify that the current network diagram is consistent with the firewall configuration standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S669", "CDE Network Diagram missing");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S670", "A network diagram identifying elements of the Cardholder Data Environment (CDE) is required for PCI compliance but has not been produced.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S671", "Produce a network diagram that identifies elements of the Cardholder Data Environment (CDE) and attach it as part of this assessment.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.IvulNotPerformed:
                    issueDetail.IssueCodeId = "PciIssueType.IvulNotPerformed";
                    try
                    {
                        // Same rule for IVUL_PERFORMED: a NO answer raises the issue, rated 90 on
                        // all three values.
                        bool ivulPerformed = true;
                        foreach (Topic ivulTopic in SurveyHelper.GetTopicWithId(surveyInsecProt, "IVUL_PERFORMED"))
                        {
                            if (ivulTopic.Response.ToUpper() == "NO")
                            {
                                ivulPerformed = false;
                            }
                        }
                        if (ivulPerformed == false || DEBUG)
                        {
                            issueDetail.Probability = 90;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S672", "PCI DSS Requirement 11 - Regularly test security systems and processes ");
                            issueDetail.Title = IL8NHelper._getstring(category, "S673", "Internal Vulnerability Scan not performed");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S674", "An internal vulnerability scan is required for PCI compliance but has not been performed. Vulnerabilities are being discovered continually by malicious individuals and researchers, and being introduced by new software. System components, processes, and custom software should be tested frequently to ensure security controls continue to reflect a changing environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S675", "Perform an internal vulnerability scan and attach it as part of this assessment.");
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InternalVulMedium:
                    issueDetail.IssueCodeId = "PciIssueType.InternalVulMedium";
                    try
                    {
                        // With no internal scans this case sets nothing, so the issue is not
                        // raised even under DEBUG.
                        if (internalScans != null)
                        {
                            List<string> exceptions = new List<string>();
                            // Collects exception names from the CCW_11_2_3_INT topics whose
                            // Response is not the empty string; a null Response also passes this
                            // test. Exceptions are later matched against vulnerability keys by
                            // exact string equality, so a topic Name must match the "NVT: name
                            // (OID: oid)" form to take effect.
                            foreach (Topic topic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_2_3_INT"))
                            {
                                if (topic.Response != "")
                                {
                                    exceptions.Add(topic.Name);
                                }
                            }
                            Dictionary<string, List<string>> vulHashMap = new Dictionary<string, List<string>>();
                            Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt> vulNvtMap = new Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt>();
                            // Groups results by NVT across all internal scans, keeping only
                            // results whose severity is exactly "Medium". The key combines name
                            // and OID, for example "NVT: weak cipher (OID: 1.2.3)", and maps to
                            // the distinct host IPs where it was found. One NVT seen on two hosts
                            // gives one key with two IPs.
                            foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan scan in internalScans)
                            {
                                foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                                {
                                    foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                                    {
                                        if (result.severity == "Medium")
                                        {
                                            string key = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                            if (!vulHashMap.ContainsKey(key))
                                            {
                                                vulHashMap.Add(key, new List<string>());
                                            }
                                            if (!vulNvtMap.ContainsKey(key))
                                            {
                                                vulNvtMap.Add(key, nvt);
                                            }
                                            if (!vulHashMap[key].Contains(scan.ip))
                                            {
                                                vulHashMap[key].Add(scan.ip);
                                            }
                                        }
                                    }
                                }
                            }
                            // Raised when vulHashMap holds more than one distinct NVT key, or
                            // under DEBUG.
                            if (vulHashMap.Count > 1 || DEBUG)
                            {
                                issueDetail.Title = IL8NHelper._getstring(category, "S1378", "Medium Internal Network Vulnerabilities Detected");
                                issueDetail.Issue = IL8NHelper._getstring(category, "S1379", "Medium severity internal network vulnerabilities may potentially allow malicious attacks from within your network and should be addressed as soon as possible. Internal network vulnerabilities are considered potential security holes that can allow malicious individuals to access to your network and information.");
                                // A period is appended after the looked-up recommendation text,
                                // outside the localized string.
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1380", "Assess the risk of each vulnerability and remediate all internal network vulnerabilities as prescribed") + ".";
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S1381", "PCI DSS Requirements: 11.2.3 Internal Network Vulnerabilities");
                                issueDetail.Probability = 70;
                                issueDetail.Severity = 70;
                                issueDetail.Score = 70;
                                List<string> oldCfiDone = new List<string>();
                                // Each key becomes one item. Keys named by an exception topic go
                                // through the three-argument overload with true, and the rest
                                // through the two-argument one. The vulnerability checks carry no
                                // earlier extra information forward.
                                foreach (string key in vulHashMap.Keys)
                                {
                                    if (exceptions.Contains(key))
                                    {
                                        AddExtraInformation(issueDetail, key, true);
                                        oldCfiDone.Add(key);
                                    }
                                    else
                                    {
                                        AddExtraInformation(issueDetail, key);
                                        oldCfiDone.Add(key);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.InternalVulCritical:
                    issueDetail.IssueCodeId = "PciIssueType.InternalVulCritical";
                    try
                    {
                        if (internalScans != null)
                        {
                            List<string> exceptions = new List<string>();
                            foreach (Topic topic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_2_3_INT"))
                            {
                                if (topic.Response != "")
                                {
                                    exceptions.Add(topic.Name);
                                }
                            }
                            Dictionary<string, List<string>> vulHashMap = new Dictionary<string, List<string>>();
                            Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt> vulNvtMap = new Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt>();
                            foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan scan in internalScans)
                            {
                                foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                                {
                                    foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                                    {
                                        // Same as the medium internal check, except that only
                                        // results with severity exactly "High" are grouped and the
                                        // ratings are 95.
                                        if (result.severity == "High")
                                        {
                                            string key = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                            if (!vulHashMap.ContainsKey(key))
                                            {
                                                vulHashMap.Add(key, new List<string>());
                                            }
                                            if (!vulNvtMap.ContainsKey(key))
                                            {
                                                vulNvtMap.Add(key, nvt);
                                            }
                                            if (!vulHashMap[key].Contains(scan.ip))
                                            {
                                                vulHashMap[key].Add(scan.ip);
                                            }
                                        }
                                    }
                                }
                            }
                            if (vulHashMap.Count > 1 || DEBUG)
                            {
                                issueDetail.Title = IL8NHelper._getstring(category, "S1382", "Critical Internal Vulnerabilities Detected");
                                issueDetail.Issue = IL8NHelper._getstring(category, "S1383", "Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1384", "We recommend assessing the risk of each vulnerability and remediating all internal vulnerabilities as prescribed") + ".";
                                // Uses the same S1381 key and requirement text as the medium
                                // internal check.
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S1381", "PCI DSS Requirements: 11.2.3 Internal Network Vulnerabilities");
                                issueDetail.Probability = 95;
                                issueDetail.Severity = 95;
                                issueDetail.Score = 95;
                                List<string> oldCfiDone = new List<string>();

                                foreach (string key in vulHashMap.Keys)
                                {
                                    if (exceptions.Contains(key))
                                    {
                                        AddExtraInformation(issueDetail, key, true);
                                        oldCfiDone.Add(key);
                                    }
                                    else
                                    {
                                        AddExtraInformation(issueDetail, key);
                                        oldCfiDone.Add(key);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ExternalVulMedium:
                    issueDetail.IssueCodeId = "PciIssueType.ExternalVulMedium";
                    try
                    {
                        // External exceptions come from the CCW_11_2_3_EXT topics, with the same
                        // non-empty test.
                        List<string> exceptions = new List<string>();
                        foreach (Topic topic in SurveyHelper.GetTopicWithId(surveyCCW, "CCW_11_2_3_EXT"))
                        {
                            if (topic.Response != "")
                            {
                                exceptions.Add(topic.Name);
                            }
                        }
                        Dictionary<string, List<string>> vulHashMap = new Dictionary<string, List<string>>();
                        Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt> vulNvtMap = new Dictionary<string, NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt>();
                        // externalScan is iterated without a null check, so a null list throws and
                        // is logged, and the issue stays unscored.
                        foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan scan in externalScan)
                        {
                            foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                            {
                                foreach (NetworkAssessment.Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                                {
                                    // Unlike the internal medium check, both "High" and "Medium"
                                    // results are grouped here.
                                    if (result.severity == "High" || result.severity == "Medium")
                                    {
                                        string key = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                        if (!vulHashMap.ContainsKey(key))
                                        {
                                            vulHashMap.Add(key, new List<string>());
                                        }
                                        if (!vulNvtMap.ContainsKey(key))
                                        {
                                            vulNvtMap.Add(key, nvt);
                                        }
                                        if (!vulHashMap[key].Contains(scan.ip))
                                        {
                                            vulHashMap[key].Add(scan.ip);
                                        }
                                    }
                                }
                            }
                        }
                        if (vulHashMap.Count > 1 || DEBUG)
                        {
                            issueDetail.Title = IL8NHelper._getstring(category, "S48", "Medium External Vulnerabilities Detected");
                            // A trailing space is appended to the looked-up issue text.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S844", "Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "Assess the risk of each vulnerability and remediate all external vulnerabilities as prescribed") + ".";
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S995", "PCI DSS Requirements 11.2.3: External Vulnerabilities");
                            issueDetail.Probability = 70;
                            issueDetail.Severity = 70;
                            issueDetail.Score = 70;
                            List<string> oldCfiDone = new List<string>();

                            foreach (string key in vulHashMap.Keys)
                            {
                                if (exceptions.Contains(key))
                                {
                                    AddExtraInformation(issueDetail, key, true);
                                    oldCfiDone.Add(key);
                                }
                                else
                                {
                                    AddExtraInformation(issueDetail, key);
                                    oldCfiDone.Add(key);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
                case PciIssueType.ExternalVulCritical:
                    issueDetail.IssueCodeId = "PciIssueType.ExternalVulCritical";
                    try
                    {
                        // Counts high-severity results through data.OpenVasBuilder rather than the
                        // externalScan list. The issue is raised when GetTotalHighCount returns
                        // more than one, and no items are listed.
                        int count = data.OpenVasBuilder.GetTotalHighCount();       
                        if (count > 1 || DEBUG)
                        {
                            issueDetail.Title = IL8NHelper._getstring(category, "S45", "Critical External Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S842", "Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed") + ".";
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S995", "PCI DSS Requirements 11.2.3: External Vulnerabilities");
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error determining issue: " + e.ToString());
                        //continue
                    }
                    break;
            }
            // The result depends only on Score: every branch that raises an issue assigns a
            // positive Score. issueDetail arrives by ref and Score is never reset, so a positive
            // Score supplied by the caller yields true even when no check fires.
            bool hasIssue = false;
            if (issueDetail.Score > 0)
            {
                hasIssue = true;
            }
            return hasIssue;
        }
    }
}
