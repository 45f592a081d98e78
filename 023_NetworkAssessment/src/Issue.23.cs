/*
 * Checks one cyber-insurance issue at a time by comparing questionnaire answers with scan
 * findings. When the answers contradict the scan, or a required control is missing, it fills in
 * the given CyberInsuranceIssueDetail with an id, equal probability, score and severity, a
 * localized title, issue text and a recommendation. The short HasIssue overload forwards to the
 * full one. The full one first gathers the text of a previous run's additional information, then
 * finds the worksheets by title and switches on IssueType to run one check. Each check computes
 * issueDetected, hands it to SetIssueDetectedAndMitigatedEntries for compensating-control
 * handling, then writes the issue and its per-item details.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Short form for callers that track only unmitigated details. rowListString becomes the
        /// list that receives unmitigated item details, no mitigated-details list is supplied, no
        /// previous issue is compared, and mitigation stays allowed.
        /// </summary>
        public static bool HasIssue(ref CyberInsuranceIssueDetail issueDetail, AssessmentData ad, SecurityAssessment sa, List<global::NetworkAssessment.Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<IssueDetail> networkIssues = null, List<IssueDetail> securityIssues = null, List<String> rowListString = null)
        {
            // The trailing null fills mitigatedItemsDetails, so the full overload creates a local
            // list for mitigated entries and this caller never sees them; oldIssueDetail and
            // dontMitigate keep their defaults of null and false.
            return HasIssue(ref issueDetail, ad, sa, surveys, ovb, networkIssues, securityIssues, rowListString, null);
        }

        /// <summary>
        /// Fills issueDetail in place for its IssueType and returns whether its Score is above zero
        /// afterwards. ad supplies scan data such as card, PII and ePHI computers, patch summaries
        /// and the run date. sa supplies per-computer password policies and ovb supplies external
        /// vulnerability scans. networkIssues and securityIssues are scored findings read only by
        /// the internal-systems check. oldIssueDetail, when given, supplies the previous run's
        /// additional text. dontMitigate is passed to SetIssueDetectedAndMitigatedEntries in every
        /// case.
        /// </summary>
        public static bool HasIssue(ref CyberInsuranceIssueDetail issueDetail, AssessmentData ad, SecurityAssessment sa, List<global::NetworkAssessment.Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            // this is used to compare the old and new issue to see if they have text differences.
            List<String> previousAdditionalInformationList = new List<String>();
            // if a previous run of CNA was found, then retrieve its additional information.
            if (oldIssueDetail != null)
            {
                // Only Text items are kept, in run and content order, and any other IRunContent is
                // skipped; with no previous issue the list stays empty and the helpers receive an
                // empty list rather than null.
                foreach (Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    // The cast assumes every run's Content is a RunContentCollection; a different
                    // content type throws before the worksheets are even looked up, and that
                    // exception is not caught in this method.
                    RunContentCollection runColl = (RunContentCollection)run.Content;
                    foreach (IRunContent runContent in runColl)
                    {
                        if (runContent is Text)
                        {
                            Text text = (Text)runContent;
                            previousAdditionalInformationList.Add(text.Value);
                        }
                    }
                }
            }

            // Get the surveys files.
            Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
            // Each lookup takes the first worksheet with the matching title, so duplicate titles
            // are ignored after the first. The user review and antivirus verification worksheets
            // are not read directly in this method, yet they are required by the gate below.
            Survey.Model.Survey userReviewSurvey = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET).FirstOrDefault();
            Survey.Model.Survey antivirusVerificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET).FirstOrDefault();
            // This worksheet is optional and may be null. Every check passes it to
            // SetIssueDetectedAndMitigatedEntries, and the internal-systems check treats null as
            // no compensating control at all.
            Survey.Model.Survey compensatingControlSurveySurvey = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();

            // The cyber liability, user review and antivirus verification worksheets must all be
            // present, while the compensating worksheet is not part of this gate. If any of the
            // three is missing, no check runs, issueDetail is left untouched and the method
            // returns false.
            if (cyberLiabilitySurvey != null && userReviewSurvey != null && antivirusVerificationSurvey != null)
            {
                // A null list is replaced by a new empty one so the helpers can append without
                // null checks. Because only the parameter is reassigned, a caller that passed null
                // does not receive the entries added to it.
                if (badItemsDetailsWithoutMitigated == null)
                {
                    badItemsDetailsWithoutMitigated = new List<string>();
                }
                // mitigatedItemsDetails is also read back by the internal-systems check, which
                // compares its count with a worksheet's follow-up topics, so entries appended
                // earlier in this call affect that check.
                if (mitigatedItemsDetails == null)
                {
                    mitigatedItemsDetails = new List<string>();
                }

                // Exactly one case runs per call. An IssueType without a case here leaves
                // issueDetail as given, so the return value then reflects whatever Score it
                // carried in.
                switch (issueDetail.IssueType)
                {
                    case CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound:
                        // Every case wraps its work in try/catch. Any exception, such as a table
                        // with too few rows or a cell that is not a bool, is logged and ends that
                        // case at that point, and the method still returns based on issueDetail's
                        // Score at that moment.
                        try
                        {
                            // The tester id is written as IssueCodeId on detection and is also
                            // handed to SetIssueDetectedAndMitigatedEntries, so the two must stay
                            // in step when a case is renamed.
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound";
                            bool issueDetected = false;
                            // CLQ-002 holds a table whose first cell in each row is a boolean
                            // answer. Row 0 is read here for card data, row 1 in the ePHI case and
                            // row 3 in the personal-data case.
                            Topic topicQ2 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-002").FirstOrDefault();
                            // Computers where the scan found card numbers; the same ids are listed
                            // in the issue's details when it fires.
                            List<int> computerIdsWithPan = ad.GetComputerIdsWithPan();
                            if (topicQ2 != null && topicQ2.Table != null && topicQ2.Table.Rows != null)
                            {
                                // The contradiction is an answer of false together with at least
                                // one scanned computer. Example: a false answer and two computer
                                // ids give a detection, while a true answer gives none whatever
                                // the count.
                                if ((bool)topicQ2.Table.Rows[0].Cells[0].Value == false && computerIdsWithPan.Count > 0)
                                {
                                    issueDetected = true;
                                }
                            }
                            // Called whether or not anything was detected, so the helper sees
                            // every outcome. It receives issueDetected by ref and may change it
                            // before the fill-in test below.
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            // When DEBUG is true, the issue is filled in even if nothing was
                            // detected.
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                // Probability, score and severity always get the same value within
                                // a case. A nonzero Score is what makes the method return true.
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                // _getstring resolves the title from category under key Z99, with
                                // the English literal as its last argument. Issue and
                                // Recommendation are assigned as plain literals without that
                                // lookup.
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Credit Card Numbers found");
                                issueDetail.Issue = "You indicated that credit card information was not present on computers in your environment; however, a scan found credit card numbers.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or remove the found instances of credit card information. See the Personal Data File Scan Report for details.";
                                // Passes the detected computer ids, ad for resolving them, both
                                // detail lists and the previous run's text to the helper that
                                // builds the issue's additional information.
                                AddExtraInformationByComputerIdsAndMitigatedIssueDetails(issueDetail, computerIdsWithPan, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Logging is the only handling here, so the exception never reaches
                            // the caller.
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound";
                            bool issueDetected = false;
                            Topic topicQ2 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-002").FirstOrDefault();
                            // ePHI computers are gathered domain by domain from the keys of each
                            // domain's HIPAA medical-file map. The map's string values are not
                            // used by this check.
                            List<int> computerIdsWithePhi = new List<int>();

                            // Loops over all domains
                            foreach (SqlDomain domain in ad.GetDomains())
                            {
                                Dictionary<int, string> computersWithHipaaMedicalFiles = ad.GetComputersWithHipaaMedicalFiles(domain.id);
                                computerIdsWithePhi.AddRange(computersWithHipaaMedicalFiles.Keys);
                            }

                            if (topicQ2 != null && topicQ2.Table != null && topicQ2.Table.Rows != null)
                            {
                                // Row 1 of CLQ-002 is read here, and the same false-and-found rule
                                // as the card-data case applies.
                                if ((bool)topicQ2.Table.Rows[1].Cells[0].Value == false && computerIdsWithePhi.Count > 0)
                                {
                                    issueDetected = true;
                                }
                            }
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Electronic Protected Health Information (ePHI) found");
                                issueDetail.Issue = "You indicated that electronic Protected Health Information (ePHI) was not present on computers in your environment; however, a scan found instances of ePHI.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or remove the found instances of ePHI. See the Personal Data File Scan Report for details.";
                                AddExtraInformationByComputerIdsAndMitigatedIssueDetails(issueDetail, computerIdsWithePhi, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound";
                            bool issueDetected = false;
                            Topic topicQ2 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-002").FirstOrDefault();
                            // Same PII source as the sensitive-data case below, so both can fire
                            // for the same computers when their answers differ.
                            List<int> computerIdsWithPii = ad.GetComputerIdsWithPii();
                            if (topicQ2 != null && topicQ2.Table != null && topicQ2.Table.Rows != null)
                            {
                                // Row 3 is read, not row 2. A table with fewer than four rows
                                // throws, and the catch logs it and ends this case.
                                if ((bool)topicQ2.Table.Rows[3].Cells[0].Value == false && computerIdsWithPii.Count > 0)
                                {
                                    issueDetected = true;
                                }
                            }
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Personal Data (PD) found");
                                issueDetail.Issue = "You indicated that Personal Data (PD) was not present on computers in your environment; however, a scan found instances of personal data.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or remove the found instances of personal data. See the Personal Data File Scan Report for details.";
                                AddExtraInformationByComputerIdsAndMitigatedIssueDetails(issueDetail, computerIdsWithPii, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectNoFrameworksListed:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectNoFrameworksListed";
                            bool issueDetected = false;

                            // CLQ-006 is checked first; only a yes answer leads to a check of its
                            // CLQ-006a follow-up table.
                            Topic topicQ6 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-006").FirstOrDefault();
                            if (topicQ6 != null)
                            {
                                // The comparison ignores case, so 'Yes' and 'YES' both count; any
                                // other answer skips detection.
                                if (topicQ6.Response.ToLower() == "yes")
                                {
                                    Topic topicQ6a = SurveyHelper.GetFollowupsWithId(topicQ6, "CLQ-006a").FirstOrDefault();
                                    // Detected when the follow-up has no table, a table with null
                                    // rows, or zero rows, meaning yes was answered but nothing was
                                    // listed.
                                    if (!(topicQ6a.Table != null && topicQ6a.Table.Rows != null) || topicQ6a.Table.Rows.Count == 0)
                                    {
                                        issueDetected = true;
                                    }
                                }
                                // Here SetIssueDetectedAndMitigatedEntries and the fill-in run
                                // only when CLQ-006 itself exists. Without the topic, issueDetail
                                // is left untouched even under DEBUG.
                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    // Unlisted answers weigh 50, half of the 100 used for
                                    // scan-verified contradictions.
                                    issueDetail.Probability = 50;
                                    issueDetail.Score = 50;
                                    issueDetail.Severity = 50;
                                    issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: No security frameworks listed");
                                    issueDetail.Issue = "You indicated that your company leverage any industry security frameworks for confidentiality, integrity and availability (e.g., NIST, COBIT); however, you failed to list any.";
                                    // No per-item details are added for this check, because it has
                                    // no scanned items to list.
                                    issueDetail.Recommendation = "Modify your response on the Cyber Liability Questionnaire to list which security frameworks your company leverages.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectNoOutsideSecurityGroups:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectNoOutsideSecurityGroups";
                            bool issueDetected = false;

                            // Same pattern as the frameworks check: a yes to CLQ-007 with an empty
                            // CLQ-007a follow-up table is the finding.
                            Topic topicQ7 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-007").FirstOrDefault();
                            if (topicQ7 != null)
                            {
                                if (topicQ7.Response.ToLower() == "yes")
                                {
                                    Topic topicQ7a = SurveyHelper.GetFollowupsWithId(topicQ7, "CLQ-007a").FirstOrDefault();
                                    if (!(topicQ7a.Table != null && topicQ7a.Table.Rows != null) || topicQ7a.Table.Rows.Count == 0)
                                    {
                                        issueDetected = true;
                                    }
                                }
                                // As with CLQ-006, a missing CLQ-007 topic skips the helper and
                                // the fill-in altogether.
                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 50;
                                    issueDetail.Score = 50;
                                    issueDetail.Severity = 50;
                                    issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: No outside security or privacy groups listed");
                                    issueDetail.Issue = "You indicated that your company is an active member in outside security or privacy groups (e.g., ISAC, IAPP, ISACA); however, you failed to list any.";
                                    issueDetail.Recommendation = "Modify your response on the Cyber Liability Questionnaire to list the security or privacy groups  (e.g., ISAC, IAPP, ISACA) in which your company is an active member.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectSensitiveDataFound:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectSensitiveDataFound";
                            bool issueDetected = false;

                            // CLQ-008's table is read in rows 1 and 2 only, while row 0 is not
                            // consulted by this check.
                            Topic topicQ8 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-008").FirstOrDefault();
                            List<int> computerIdsWithPii = ad.GetComputerIdsWithPii();
                            if (topicQ8 != null && topicQ8.Table != null && topicQ8.Table.Rows != null)
                            {
                                // Either row answered false is enough, provided at least one PII
                                // computer exists. Example: row 1 true, row 2 false and three PII
                                // computers give a detection, while both rows true give none.
                                if ((bool)topicQ8.Table.Rows[1].Cells[0].Value == false || (bool)topicQ8.Table.Rows[2].Cells[0].Value == false)
                                {
                                    if (computerIdsWithPii.Count > 0)
                                    {
                                        issueDetected = true;
                                    }
                                }
                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Sensitive Data (PII) found");
                                // The same PII computer list as the personal-data case is
                                // reported, so the two issues can show identical details.
                                issueDetail.Issue = "You indicated that Sensitive Data (PII) was not present on computers in your environment; however, a scan found instances of sensitive data. ";
                                issueDetail.Recommendation = " Modify your response on your insurance application or remove the found instances of sensitive data. See the Personal Data File Scan Report for details.";
                                AddExtraInformationByComputerIdsAndMitigatedIssueDetails(issueDetail, computerIdsWithPii, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.MissingSensitiveDataAccessProcess:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.MissingSensitiveDataAccessProcess";
                            bool issueDetected = false;

                            // CLQ-039 alone decides this case, and no scan data is involved.
                            Topic topicQ39 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-039").FirstOrDefault();
                            if (topicQ39 != null)
                            {
                                // Only an answer of 'no', ignoring case, is the finding; a blank
                                // or other answer leaves issueDetected false.
                                if (topicQ39.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    // Weighted 85, between the 50 used for listing gaps and the
                                    // 100 used for scan contradictions.
                                    issueDetail.Probability = 85;
                                    issueDetail.Score = 85;
                                    issueDetail.Severity = 85;
                                    issueDetail.Title = _getstring(category, "Z99", "Missing sensitive data access management process");
                                    issueDetail.Issue = "A process to manage access to sensitive data including timely account termination is crucial to maintaining data security.";
                                    issueDetail.Recommendation = "Implement and document a process to manage access to sensitive data.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound";
                            // This helper works from the surveys alone and returns user names. Any
                            // name at all means detected, so the questionnaire tables are not
                            // consulted here.
                            List<string> terminatedComputerUsers = General.CLVerifiedIncorrectTerminatedUsersFound(surveys);
                            bool issueDetected = (terminatedComputerUsers.Count > 0);
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Terminated users with enabled accounts found");
                                issueDetail.Issue = "You indicated that the company has established processes to ensure proper account management, including terminating computer access when an employee leaves the company. Users that were marked as terminated were found with enabled accounts.";
                                issueDetail.Recommendation = "Disable all accounts from terminated users.";
                                // The string variant of the details helper is used because the
                                // items are names, not computer ids.
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, terminatedComputerUsers, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV";
                            // Returns computer ids rather than names, so the id-based details
                            // helper is used below.
                            List<int> insufficientUpdatedAVComputerIds = General.CLVerifiedIncorrectUpdatedAV(surveys, ad);
                            bool issueDetected = (insufficientUpdatedAVComputerIds.Count > 0);
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Missing updated anti-virus");
                                issueDetail.Issue = "You indicated that anti-virus is installed and updated on computer systems in the network; however, some computers were detected as not having updated anti-virus.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or install and update anti-virus on indicated computers.";
                                AddExtraInformationByComputerIdsAndMitigatedIssueDetails(issueDetail, insufficientUpdatedAVComputerIds, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectUnsupportedOS:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectUnsupportedOS";
                            // Returns computer descriptions as strings; any entry means detected.
                            List<string> unsupportedOSComputers = General.CLVerifiedIncorrectUnsupportedOS(surveys, ad);
                            bool issueDetected = (unsupportedOSComputers.Count > 0);
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Unsupported Operating Systems found");
                                issueDetail.Issue = "You indicated that the company does not use software or hardware that has been officially retired; however, some computers with Operating Systems considered “end-of-life”.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or discontinue use or upgrade systems with unsupported Operating Systems.";
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, unsupportedOSComputers, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectPatchManagementProgram:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectPatchManagementProgram";
                            bool issueDetected = false;

                            Topic verifyPatchTopic = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-064").FirstOrDefault();
                            // A missing CLQ-064 topic counts the same as an answer other than yes.
                            bool q64question = (verifyPatchTopic != null) ? verifyPatchTopic.Response.ToLower() == "yes" : false;

                            bool q64MissingPatches = false;
                            // Walks every MBSA issue from the Windows Update summary looking for a
                            // critical patch older than 30 days at run time. A single such patch
                            // on any computer sets the flag.
                            List<Msba> msbaPatchSummaryFromWindowsUpdates = ad.GetMbsaPatchSummaryFromWindowsUpdates();
                            foreach (Msba msba in msbaPatchSummaryFromWindowsUpdates)
                            {
                                foreach (MbsaIssue mbsaIssue in msba.IssueList)
                                {
                                    // 'critical' must appear and 'non-critical' must not, both
                                    // ignoring case, so 'Critical' passes and 'Non-Critical' does
                                    // not. Issues with a null Score or a PublishDate of
                                    // DateTime.MinValue are skipped.
                                    if (mbsaIssue.Score != null && mbsaIssue.Score.ToLower().Contains("critical") && !(mbsaIssue.Score.ToLower().Contains("non-critical")) && mbsaIssue.PublishDate > DateTime.MinValue)
                                    {
                                        // Strictly older than 30 days: a patch published 31 days
                                        // before runDate sets the flag, while one published
                                        // exactly 30 days before gives equal times and does not.
                                        if (mbsaIssue.PublishDate.AddDays(30) < ad.runDate)
                                        {
                                            q64MissingPatches = true;
                                        }
                                    }
                                }
                            }

                            // Detection needs both the yes answer and at least one stale critical
                            // patch.
                            if (q64question && q64MissingPatches)
                            {
                                issueDetected = true;
                            }

                            // The computers listed with the issue come from the timely-patches
                            // helper, which is separate from the flag computed above, so the
                            // detection and the listed computers come from different calculations.
                            List<string> q64MissingPatchComputers = General.CLVerifiedIncorrectTimelyPatches(surveys, ad);

                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Failure in automated patching system");
                                issueDetail.Issue = "You indicated that the company has an automated patch management program; however, some computers were found with missing critical patches not applied within 30 days.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or apply critical patches within 30 days and ensure your automated patch management program is operational.";
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, q64MissingPatchComputers, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectDMZSecured:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectDMZSecured";

                            bool issueDetected = false;
                            // A yes to either CLQ-071 or CLQ-043 is enough for this check; a
                            // missing topic counts as no.
                            Topic topicRespondedToDMZQuestion = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-071").FirstOrDefault();
                            Topic topicRespondedToQNetworkVulnQuestion = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-043").FirstOrDefault();
                            bool respondedToDMZQuestion = (topicRespondedToDMZQuestion != null) ? topicRespondedToDMZQuestion.Response.ToLower() == "yes" : false;
                            bool respondedToNetworkVulnQuestion = (topicRespondedToQNetworkVulnQuestion != null) ? topicRespondedToQNetworkVulnQuestion.Response.ToLower() == "yes" : false;

                            bool pluginWasTriggered = false;
                            // Maps each matched NVT label to the distinct scan IPs where it had a
                            // High or Medium result; only its keys are reported below.
                            Dictionary<string, List<string>> nvtHitByIPsDict = new Dictionary<string, List<string>>();
                            Dictionary<string, OpenVas7Nvt> nvtsHit = new Dictionary<string, OpenVas7Nvt>();
                            // Without an OpenVAS builder no scan is read, pluginWasTriggered stays
                            // false and the issue cannot be detected. The builder is cast to
                            // OpenVas7Builder, so any other builder type throws and the catch logs
                            // it.
                            if (ovb != null)
                            {
                                foreach (OpenVas7Scan scan in ((OpenVas7Builder)ovb).GetScans())
                                {
                                    // A scan triggers when its highest CVSS is at least 4 and it
                                    // has any high, medium or low issue. Example: cvssHighest 4.0
                                    // with one low issue triggers, while 3.9 does not.
                                    if (scan.cvssHighest >= 4 && (scan.totalIssuesHigh + scan.totalIssuesMedium + scan.totalIssuesLow > 0))
                                    {
                                        pluginWasTriggered = true;
                                    }

                                    foreach (OpenVas7Nvt nvt in scan.nvtList)
                                    {
                                        foreach (OpenVas7Result result in nvt.resultList)
                                        {
                                            // Only results whose severity is exactly 'High' or
                                            // 'Medium' are listed, compared with case. The listed
                                            // items can therefore differ from the trigger test
                                            // above, which also admits low issues.
                                            if (result.severity == "High" || result.severity == "Medium")
                                            {
                                                // The label joins name and OID. Example: nvtName 'X'
                                                // with nvtOid '1.2' gives 'NVT: X (OID: 1.2)', so
                                                // two NVTs with the same name but different OIDs
                                                // stay separate.
                                                string nvtDict = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                                                if (!nvtHitByIPsDict.ContainsKey(nvtDict))
                                                {
                                                    nvtHitByIPsDict.Add(nvtDict, new List<string>());
                                                }
                                                if (!nvtsHit.ContainsKey(nvtDict))
                                                {
                                                    nvtsHit.Add(nvtDict, nvt);
                                                }
                                                // Each IP is recorded once per NVT, even when a scan
                                                // returns several matching results for it.
                                                if (!nvtHitByIPsDict[nvtDict].Contains(scan.ip))
                                                {
                                                    nvtHitByIPsDict[nvtDict].Add(scan.ip);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Detection needs a yes claim and at least one triggering scan.
                            if ((respondedToDMZQuestion || respondedToNetworkVulnQuestion) && pluginWasTriggered)
                            {
                                issueDetected = true;
                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: high risk external vulnerabilities detected");
                                issueDetail.Issue = "You indicated that systems in your Internet/DMZ environment are secure; however, an external vulnerability scan found issues with CVSS scores greater than 4 indicating a high risk.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or secure systems in your Internet/DMZ environment.";
                                // Only the NVT labels are reported; the per-IP lists are not
                                // included in the details.
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, nvtHitByIPsDict.Keys.ToList(), ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectInternalSystemsSecured:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectInternalSystemsSecured";
                            bool issueDetected = false;

                            Topic q72Topic = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-072").FirstOrDefault();
                            bool q72Response = (q72Topic != null) ? q72Topic.Response.ToLower() == "yes" : false;

                            bool q72Vulns = false;

                            // Collects network and security findings with a Score above 89, that
                            // is 90 and up. Their titles become the reported items, whether or not
                            // a worksheet later clears them.
                            List<IssueDetail> vulnsToCheck = new List<IssueDetail>();
                            List<string> vulnNames = new List<string>();
                            foreach (IssueDetail network in networkIssues)
                            {
                                if (network.Score > 89)
                                {
                                    vulnsToCheck.Add(network);
                                    vulnNames.Add(network.Title);
                                }
                            }
                            foreach (IssueDetail security in securityIssues)
                            {
                                if (security.Score > 89)
                                {
                                    vulnsToCheck.Add(security);
                                    vulnNames.Add(security.Title);
                                }
                            }

                            // q72Vulns is set when any high finding is not cleared by the
                            // compensating worksheet topic found under that finding's IssueCodeId.
                            // With no compensating worksheet, every high finding counts.
                            foreach (IssueDetail vulnCheck in vulnsToCheck)
                            {
                                if (compensatingControlSurveySurvey == null)
                                {
                                    q72Vulns = true;
                                }
                                else
                                {
                                    Topic topic = SurveyHelper.GetTopicWithId(compensatingControlSurveySurvey, vulnCheck.IssueCodeId).FirstOrDefault();
                                    // A missing topic or a 'Valid' response leaves the finding
                                    // open, while 'False Positive' or 'Mitigated through
                                    // Compensating Control' clears it. These responses are
                                    // compared exactly, with case.
                                    if (topic == null)
                                    {
                                        q72Vulns = true;
                                    }
                                    else if (topic.Response == "Valid")
                                    {
                                        q72Vulns = true;
                                    }
                                    else if (topic.Response == "False Positive")
                                    {
                                        continue;
                                    }
                                    else if (topic.Response == "Mitigated through Compensating Control")
                                    {
                                        continue;
                                    }
                                    else if (topic.Response == "Review Individual Entries")
                                    {
                                        // For per-entry review, the finding counts as cleared only
                                        // when the number of follow-up topics under the 'Review
                                        // Individual Entries' choice equals the count of
                                        // mitigatedItemsDetails gathered so far in this call;
                                        // otherwise it stays open.
                                        Choice topicChoiceForReview = topic.Choices.Find(x => x.Label == "Review Individual Entries");
                                        List<Topic> followUpTopicsForReview = topicChoiceForReview.FollowUpTopics;
                                        foreach (Topic followupTopic in followUpTopicsForReview)
                                        {
                                            if (followupTopic.Response == "Mitigated through Compensating Control")
                                            {
                                                continue;
                                            }
                                            else if (followupTopic.Response == "False Positive")
                                            {
                                                continue;
                                            }
                                        }

                                        if (followUpTopicsForReview.Count == mitigatedItemsDetails.Count)
                                        {
                                            //then we covered
                                            continue;
                                        }

                                        q72Vulns = true;
                                    }
                                }
                            }

                            // Detection needs the yes answer to CLQ-072 and at least one finding
                            // left open.
                            if (q72Response && q72Vulns)
                            {
                                issueDetected = true;
                            }


                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: high risk internal vulnerabilities detected");
                                issueDetail.Issue = "You indicated that systems in your internal environment are secure; however, some high-risk vulnerabilities were found.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or address all high-risk internal vulnerabilities as indicated in the Cyber Risk Management Plan.";
                                // All high findings' titles are listed, including those that a
                                // worksheet cleared.
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, vulnNames, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy";
                            bool issueDetected = false;

                            Topic q47Topic = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-047").FirstOrDefault();
                            Topic q48Topic = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-048").FirstOrDefault();
                            // A yes to either CLQ-047 or CLQ-048 counts as a claim of password
                            // management; a missing topic counts as no.
                            bool respondedToProcessQuestion = (q47Topic != null) ? q47Topic.Response.ToLower() == "yes" : false;
                            bool respondedToDefaultPolicies = (q48Topic != null) ? q48Topic.Response.ToLower() == "yes" : false;

                            bool minPassLength = false;
                            bool maxPassAge = false;
                            // Looks through every computer's password policy, grouped by setting
                            // name, for a parsable positive minimum length and for a maximum age
                            // value.
                            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                            {
                                Dictionary<string, List<PolicySettingRow>> dictPolicy = new Dictionary<string, List<PolicySettingRow>>();
                                // GetPolicySettingRows fills dictPolicy for this computer. Its
                                // keys are setting names, compared below in upper case, so
                                // 'Minimum password length' matches.
                                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref dictPolicy);
                                foreach (string dpKey in dictPolicy.Keys)
                                {
                                    List<PolicySettingRow> values = dictPolicy[dpKey];
                                    //foreach each one I need.  MinPassLenth and Max Password Age
                                    foreach (PolicySettingRow psr in values)
                                    {
                                        if (dpKey.ToUpper() == "MINIMUM PASSWORD LENGTH")
                                        {
                                            // The setting's first space-separated token is parsed.
                                            // Example: '8 characters' gives 8 and sets
                                            // minPassLength, while a non-numeric token throws and
                                            // the empty catch ignores it.
                                            string[] splitResult = psr.setting.Split(new char[] { ' ' });
                                            if (splitResult.Length > 0)
                                            {
                                                try
                                                {
                                                    int passLength = Convert.ToInt32(splitResult[0]);
                                                    if (passLength > 0)
                                                    {
                                                        minPassLength = true;
                                                        // break leaves only the loop over this key's rows.
                                                        // The remaining keys and computers are still
                                                        // visited, and the flag, once true, stays true.
                                                        break;
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                        if (dpKey.ToUpper() == "MAXIMUM PASSWORD AGE")
                                        {
                                            // The maximum age uses the same first-token parsing,
                                            // and unparsable values are ignored in the same way.
                                            string[] splitResult = psr.setting.Split(new char[] { ' ' });
                                            if (splitResult.Length > 0)
                                            {
                                                try
                                                {
                                                    int passLength = Convert.ToInt32(splitResult[0]);
                                                    if (passLength > 0 || passLength <= 180)
                                                    {
                                                        maxPassAge = true;
                                                        break;
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }

                            // Computer lists from General's complexity and password-history
                            // helpers; both must be non-empty for detection.
                            List<string> passwordComplexityComputers = General.PasswordComplexity(sa);
                            List<string> enforcePasswordHistoryComputers = General.EnforcePasswordHistory(sa);

                            // Detection requires a yes claim, no computer with a minimum length or
                            // maximum age found, and both lists non-empty. Example: one computer
                            // whose minimum length reads '7 characters' sets minPassLength and
                            // blocks detection for the whole network.
                            if ((respondedToProcessQuestion || respondedToDefaultPolicies) && !minPassLength && !maxPassAge
                                && passwordComplexityComputers.Count != 0 && enforcePasswordHistoryComputers.Count != 0)
                            {
                                issueDetected = true;
                            }

                            // Runs before SetIssueDetectedAndMitigatedEntries. A worksheet topic
                            // with the id 'VerifiedIncorrectPasswordManagementPolicy' answered as
                            // mitigated or false positive clears detection, on top of whatever the
                            // helper does with the full tester id.
                            if (compensatingControlSurveySurvey != null)
                            {
                                Topic topicCompensating = SurveyHelper.GetTopicWithId(compensatingControlSurveySurvey, "VerifiedIncorrectPasswordManagementPolicy").FirstOrDefault();
                                if (topicCompensating != null)
                                {
                                    if (topicCompensating.Response == "Mitigated through Compensating Control" || topicCompensating.Response == "False Positive")
                                    {
                                        issueDetected = false;
                                    }
                                }
                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                            // No per-item details are added for this check; only the fixed texts
                            // are written.
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Password management process not enforced");
                                issueDetail.Issue = "You indicated that your company enforces a password management process; however, the default password policies do not enforce minimum password lengths, password complexity, maximum password page, and password history. ";
                                issueDetail.Recommendation = "Modify your response on your insurance application or setup internal password policies that enforce a combination of minimum password lengths, complexity, password complexity, maximum password page, and password history. Exceptions can be noted as Compensating Controls if a means other than default policies are employed.";
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches";
                            // The same helper that supplies the listed computers in the
                            // patch-program case decides detection here on its own: any entry
                            // means detected.
                            List<string> timelyPatchComputers = General.CLVerifiedIncorrectTimelyPatches(surveys, ad);
                            bool issueDetected = (timelyPatchComputers.Count > 0);
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Critical Patches not applied within 30 days");
                                issueDetail.Issue = "You indicated that patches are applied in a timely manner; however, some computers were found with missing critical patches not applied within 30 days.";
                                issueDetail.Recommendation = "Modify your response on your insurance application or apply critical patches on a timely basis (within 30 days).";
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, timelyPatchComputers, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.VerifiedIncorrectDefaultSettingsChange:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.VerifiedIncorrectDefaultSettingsChange";
                            // Returns descriptions of systems with default settings. Any entry
                            // means detected, and those entries are listed as the details.
                            List<string> defaultSettingsComputers = General.CLVerifiedIncorrectDefaultSettingsChange(surveys, ad);
                            bool issueDetected = (defaultSettingsComputers.Count > 0);
                            SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);
                            if (issueDetected || DEBUG)
                            {
                                issueDetail.IssueCodeId = testerId;
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Default passwords found");
                                issueDetail.Issue = "You indicated that you replace factory default settings to ensure your information security systems are securely configured; however, the use of some default passwords were found.";
                                issueDetail.Recommendation = "Ensure default passwords are not used on any systems. See the CNA Response Verification Report for additional details.";
                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, defaultSettingsComputers, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, previousAdditionalInformationList);
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                    case CyberInsuranceIssueType.MissingNatureOfSensitiveInformation:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.MissingNatureOfSensitiveInformation";
                            bool issueDetected = false;

                            // Same yes-with-empty-follow-up pattern as CLQ-006, applied to CLQ-009
                            // and its CLQ-009a table.
                            Topic topicQ9 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-009").FirstOrDefault();
                            if (topicQ9 != null)
                            {
                                if (topicQ9.Response.ToLower() == "yes")
                                {
                                    Topic topicQ9a = SurveyHelper.GetFollowupsWithId(topicQ9, "CLQ-009a").FirstOrDefault();
                                    if (!(topicQ9a.Table != null && topicQ9a.Table.Rows != null) || topicQ9a.Table.Rows.Count == 0)
                                    {
                                        issueDetected = true;
                                    }
                                }
                                // A missing CLQ-009 topic skips the helper and the fill-in, as in
                                // the other questionnaire-only checks.
                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 50;
                                    issueDetail.Score = 50;
                                    issueDetail.Severity = 50;
                                    issueDetail.Title = _getstring(category, "Z99", "Verified incorrect response: Missing nature of sensitive information");
                                    issueDetail.Issue = "You indicated that your company is aware of what sensitive or private information is in your custody along with whose info it is, where it is, and how to contact those individuals if their information is breached; however, you failed to list any.";
                                    issueDetail.Recommendation = "Modify your response on the Cyber Liability Questionnaire to list the nature of sensitive or private information along with its location.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;

                    case CyberInsuranceIssueType.MissingPatchManagementProcedure:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.MissingPatchManagementProcedure";
                            bool issueDetected = false;

                            // CLQ-078 answered 'no', ignoring case, is the finding, weighted 75.
                            Topic topicQ78 = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-078").FirstOrDefault();
                            if (topicQ78 != null)
                            {
                                if (topicQ78.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 75;
                                    issueDetail.Score = 75;
                                    issueDetail.Severity = 75;
                                    issueDetail.Title = _getstring(category, "Z99", "Missing patch management procedures");
                                    issueDetail.Issue = "Patch management is a crucial component of maintaining a secure network. You indicated that you currently do not have a patch management process in place.";
                                    issueDetail.Recommendation = "Document and put in place patch management procedures.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;

                    case CyberInsuranceIssueType.PCINonCompliance:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.PCINonCompliance";
                            bool issueDetected = false;

                            // CLQ-100 answered 'no', ignoring case, is the finding, weighted 90.
                            Topic topicPCICheck = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-100").FirstOrDefault();
                            if (topicPCICheck != null)
                            {
                                if (topicPCICheck.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 90;
                                    issueDetail.Score = 90;
                                    issueDetail.Severity = 90;
                                    issueDetail.Title = _getstring(category, "Z99", "PCI DSS non-compliance");
                                    issueDetail.Issue = "You indicated that you process, store, or handle credit card transactions but are no non-compliance with PCI DSS.";
                                    issueDetail.Recommendation = "Address all issues with non-compliance with PCI DSS in a timely manner.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;

                    case CyberInsuranceIssueType.WebApplicationNonCompliance:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.WebApplicationNonCompliance";
                            bool issueDetected = false;

                            // This lookup also searches follow-up topics, unlike the
                            // GetTopicWithId calls used in the other cases, so CLQ-101b is found
                            // even when nested.
                            Topic topicPCICheck = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-101b").FirstOrDefault();
                            if (topicPCICheck != null)
                            {
                                if (topicPCICheck.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    // Weighted 89, one below the PCI case.
                                    issueDetail.Probability = 89;
                                    issueDetail.Score = 89;
                                    issueDetail.Severity = 89;
                                    issueDetail.Title = _getstring(category, "Z99", "Non-compliance with vulnerability tests on Websites with Sensitive Data");
                                    issueDetail.Issue = "You indicated that you were found in non-compliance based on vulnerability tests performed on applications on websites with sensitive data.";
                                    issueDetail.Recommendation = "Address all issues with non-compliance with vulnerability scans on web sites with sensitive data in a timely manner.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;

                    case CyberInsuranceIssueType.MissingBCPBDRCompliance:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.MissingBCPBDRCompliance";
                            bool issueDetected = false;

                            // CLQ-106 answered 'no', ignoring case, is the finding, weighted 80.
                            Topic topicBCPCheck = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-106").FirstOrDefault();
                            if (topicBCPCheck != null)
                            {
                                if (topicBCPCheck.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 80;
                                    issueDetail.Score = 80;
                                    issueDetail.Severity = 80;
                                    issueDetail.Title = _getstring(category, "Z99", "Missing Business Continuity (BCP) and Disaster Recovery (DR) plan");
                                    issueDetail.Issue = "A documented Business Continuity (BCP) and Disaster Recovery (DR) plan allows you respond quickly and appropriately in the event of disaster to ensure business continuity.";
                                    issueDetail.Recommendation = "Document and put in place a Business Continuity (BCP) and Disaster Recovery (DR) plan";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;

                    case CyberInsuranceIssueType.MissingSecurityIncidentPlan:
                        try
                        {
                            string testerId = "CyberInsuranceIssueType.MissingSecurityIncidentPlan";
                            bool issueDetected = false;

                            // CLQ-110 answered 'no', ignoring case, is the finding, also weighted
                            // 80.
                            Topic topicSecurityCheck = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-110").FirstOrDefault();
                            if (topicSecurityCheck != null)
                            {
                                if (topicSecurityCheck.Response.ToLower() == "no")
                                {
                                    issueDetected = true;
                                }

                                SetIssueDetectedAndMitigatedEntries(compensatingControlSurveySurvey, testerId, ref issueDetected, mitigatedItemsDetails, dontMitigate);

                                if (issueDetected || DEBUG)
                                {
                                    issueDetail.IssueCodeId = testerId;
                                    issueDetail.Probability = 80;
                                    issueDetail.Score = 80;
                                    issueDetail.Severity = 80;
                                    issueDetail.Title = _getstring(category, "Z99", "Missing security incident plan");
                                    issueDetail.Issue = "A documented security incident response plan in the event of a security breach allows you respond quickly and appropriately.";
                                    issueDetail.Recommendation = "Document and put in place a security incident response plan.";
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            ReportLogger.Log(exception);
                        }
                        break;
                }
                // Score is written only on detection or under DEBUG, so otherwise the value
                // issueDetail carried in decides the result. A caller that expects false for 'not
                // detected' must pass a detail whose Score is zero or less.
                return issueDetail.Score > 0;
            }

            // Reached only when a required worksheet is missing; issueDetail is left untouched.
            return false;
        }
    }
}
