/*
 * Turns questionnaire answers from the NIST CSF Detect, Identify, Protect, Recover and Respond
 * worksheets into one filled-in NistIssueDetail, one issue type per call. HasIssue first finds the
 * worksheets by title, then switches on issueDetail.IssueType. Each case reads one topic,
 * follow-up topic or table and works out a detected flag, then passes that flag by ref to
 * SetIssueDetectedAndMitigatedEntries along with the Compensating Control Worksheet. When the flag
 * is still set, or DEBUG is on, the case writes the issue id, three equal weights and the report
 * text into issueDetail. Each case runs inside its own try/catch that logs through ReportLogger,
 * and the method returns true whenever the detail ends with a positive Score.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Checks for questionnaire issues
        /// </summary>
        /// <param name="issueDetail">This issue detail needs to fill in if issue is present, otherwise leave fields blank.</param>
        /// <param name="ad">Assessment Data</param>
        /// <param name="sa">Importer data</param>
        /// <param name="surveys">Survey data</param>
        /// <param name="ovb">OpenVAS vulnerability builder</param>
        /// <param name="networkIssues">list of network issues found</param>
        /// <param name="securityIssues">list of cybersecurity issues found</param>
        /// <param name="badItemsDetailsWithoutMitigated">list of bad items, no mitigated (used for issue adding)</param>
        /// <param name="mitigatedItemsDetails">list of mitigated items (used for issue removing)</param>
        /// <returns>true if issue is present false otherwise</returns>
        public static bool HasIssue(ref NistIssueDetail issueDetail, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, NistIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            // Gathers the plain text an earlier detail carried in its AdditionalInformationRuns,
            // one string per Text element. It stays empty when oldIssueDetail is null, which is
            // the default for that parameter.
            List<string> oldIssueDetails = new List<string>();
            if (oldIssueDetail != null)
            {
                //get previous list of issues added to BADITEMSDETAILS
                foreach (Run r in oldIssueDetail.AdditionalInformationRuns)
                {
                    // A Run's Content can hold several items of different kinds, so each item is
                    // inspected on its own rather than assuming one piece of text per run.
                    RunContentCollection rcc = r.Content;
                    foreach (IRunContent irc in rcc)
                    {
                        // Only Independentsoft Text items carry a Value string. Every other
                        // IRunContent kind falls through without adding anything.
                        if (irc is Independentsoft.Office.Word.Text)
                        {
                            var text = (Independentsoft.Office.Word.Text)irc;
                            // Values are appended in run order, then content order within each
                            // run. Duplicates and empty strings are kept exactly as found.
                            oldIssueDetails.Add(text.Value);
                        }
                    }
                }
            }

            // Starts false so that the early return below reports no issue. After the switch it is
            // reset and decided by Score alone.
            bool ret = false;

            //Handle Surveys first.
            Survey.Model.Survey nistSurveyDetect = SurveyHelper.GetSurveysWithTitle(surveys, "NIST CSF Detect Worksheet").FirstOrDefault();
            // Each worksheet is matched by its exact title. If several share a title only the
            // first is kept, and FirstOrDefault gives null when none matches.
            Survey.Model.Survey nistSurveyProtect = SurveyHelper.GetSurveysWithTitle(surveys, "NIST CSF Protect Worksheet").FirstOrDefault();
            Survey.Model.Survey nistSurveyRecover = SurveyHelper.GetSurveysWithTitle(surveys, "NIST CSF Recover Worksheet").FirstOrDefault();
            Survey.Model.Survey nistSurveyIdentify = SurveyHelper.GetSurveysWithTitle(surveys, "NIST CSF Identify Worksheet").FirstOrDefault();
            Survey.Model.Survey nistSurveyRespond = SurveyHelper.GetSurveysWithTitle(surveys, "NIST CSF Respond Worksheet").FirstOrDefault();
            // This worksheet is never read directly in this method. It is only passed to
            // SetIssueDetectedAndMitigatedEntries in every case, and it may be null because the
            // guard below does not test it.
            Survey.Model.Survey compensatingControlWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

            // All four of these worksheets must be present before any case runs, even a case that
            // reads only one of them. The Respond worksheet is not tested, so the Respond cases
            // can run with nistSurveyRespond null.
            if (nistSurveyDetect == null || nistSurveyProtect == null || nistSurveyRecover == null || nistSurveyIdentify == null)
            {
                // Leaves issueDetail exactly as passed in and reports false, whatever its
                // IssueType.
                return ret;
            }

            // The parameter is replaced with a new local list. Because it is not passed by ref, a
            // caller that supplied null still holds null after the call.
            if (badItemsDetailsWithoutMitigated == null)
            {
                badItemsDetailsWithoutMitigated = new List<string>();
            }
            // Every case passes this list to SetIssueDetectedAndMitigatedEntries, so from here on
            // it is guaranteed to be a real list and never null.
            if (mitigatedItemsDetails == null)
            {
                mitigatedItemsDetails = new List<string>();
            }

            // Exactly one case runs per call, chosen by the detail's IssueType. There is no
            // default branch, so an unlisted type leaves the detail unchanged. Because issueDetail
            // is passed by ref, the caller sees every field written below.
            switch (issueDetail.IssueType)
            {
                // Reads DE001 on the Detect worksheet as free text. The issue stands when the
                // topic is absent or its Response is null, empty or whitespace; any typed text at
                // all clears it.
                case NistIssueType.MissingEvidence_DE_AE_1:
                    try
                    {
                        // The same string becomes IssueCodeId and is also the id handed to the
                        // compensating-control call, so changing it changes both at once.
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_AE_1";
                        bool detected = false;
                        // Each case declares its locals inside its own try block. That lets names
                        // such as detected, nistIssueTypeId and the topic variables repeat across
                        // cases without clashing.
                        Survey.Model.Topic nist014 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE001").FirstOrDefault();
                        // Unlike the yes/no checks further on, an absent topic counts as detected
                        // here. For example, a Response of three spaces sets detected, while any
                        // listed tool name leaves it false.
                        if (nist014 == null || string.IsNullOrWhiteSpace(nist014.Response))
                        {
                            detected = true;
                        }
                        // detected is passed by ref, so this call can overturn the survey result
                        // before the fields are written. dontMitigate and mitigatedItemsDetails go
                        // through exactly as the caller gave them.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        // DEBUG fills the detail even when nothing was found. That also makes the
                        // method report true, because Score becomes positive.
                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Each case gives Probability, Score and Severity one shared value.
                            // Here it is 80, the weight used for missing evidence rather than for
                            // a missing control.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Baseline of Network Operations Tools";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.AE-1.";
                            issueDetail.Recommendation = "Please list all tools in NIST CSF - Protect Worksheet for DE.AE-1 that are used to establish a baseline of network operations and expected data flows for users and systems.";
                            issueDetail.Cfr = @"DE.AE-1: A baseline of network operations and expected data flows for users and systems is established and managed";
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in this case is logged and swallowed. Fields already
                        // written stay written, and control moves to the break and then to the
                        // final Score check.
                        ReportLogger.Log(e);
                    }
                    break;
                // Reads DE002 as a yes/no answer. "no" raises this issue, while "yes" without
                // evidence raises the next case, so one answer can never raise both.
                case NistIssueType.NotAnalyzed_DE_AE_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAnalyzed_DE_AE_2";
                        bool detected = false;
                        Survey.Model.Topic nist014 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE002").FirstOrDefault();
                        // ToLower makes "No" and "NO" match, but nothing is trimmed, so "no " with
                        // a trailing space is not flagged. A missing topic is never flagged here.
                        // A present topic whose Response is null makes ToLower throw, and the
                        // catch below logs it.
                        if (nist014 != null && nist014.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        // Whatever value this call leaves in detected is the value the fill below
                        // tests. The raw answer test only sets the starting value.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100 is the weight this method gives to most controls answered "no".
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Event Analysis";
                            issueDetail.Issue = "Detected events are not analyzed to understand attack targets and methods.";
                            issueDetail.Recommendation = "Analyze detected events to understand attack targets and methods.";
                            issueDetail.Cfr = @"DE.AE-2: Detected events are analyzed to understand attack targets and methods";
                        }
                    }
                    catch (Exception e)
                    {
                        // A bad DE002 answer that throws neither fills the detail nor propagates
                        // to the caller; it only shows up in the log.
                        ReportLogger.Log(e);
                    }
                    break;
                // Flags DE002 answered yes but left bare, with no note text and no attachment.
                // Either kind of evidence on its own clears it.
                case NistIssueType.MissingEvidence_DE_AE_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_AE_2";
                        bool detected = false;
                        Survey.Model.Topic nist042 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE002").FirstOrDefault();
                        // Example: "Yes" with a note and no files passes, and "Yes" with one
                        // attachment and no note passes. "Yes" with neither is flagged, and a note
                        // made only of spaces counts as no note.
                        if (nist042 != null && nist042.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist042.GetNote()) && nist042.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        // When detected is false and DEBUG is off, none of the fields below
                        // change, so the detail keeps any values it held on entry.
                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 80, lower than the 100 used when DE002 is answered "no".
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Event Analysis";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.AE-2.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.AE-2 describing how detected events are not analyzed to understand attack targets and methods.";
                            issueDetail.Cfr = @"DE.AE-2: Detected events are analyzed to understand attack targets and methods";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE003 answered "no" raises this issue. A blank answer, or text such as "n/a",
                // raises nothing in either DE003 case.
                case NistIssueType.NotCollected_DE_AE_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCollected_DE_AE_3";
                        bool detected = false;
                        Survey.Model.Topic nist044 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE003").FirstOrDefault();
                        // The comparison is exact after lowercasing, so only "no" in any letter
                        // case matches; "nope" or "no." does not.
                        if (nist044 != null && nist044.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        // Uses the no-answer id for DE003, which is separate from the evidence id
                        // of the next case, so the two outcomes reach the compensating-control
                        // call under different ids.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Shares the weight of 100 with the other Detect no-answer cases.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Event Correlation";
                            issueDetail.Issue = "Event data are not collected and correlated from multiple sources and sensors.";
                            issueDetail.Recommendation = "Collect and correlate event data from multiple sources and sensors.";
                            issueDetail.Cfr = @"DE.AE-3: Event data are collected and correlated from multiple sources and sensors";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Counterpart for DE003 answered yes. The issue stands only when both the note and
                // the attachment list are empty.
                case NistIssueType.MissingEvidence_DE_AE_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_AE_3";
                        bool detected = false;
                        Survey.Model.Topic nist046 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE003").FirstOrDefault();
                        // GetNote is tested with IsNullOrWhiteSpace, so a null note and a note of
                        // spaces are treated alike. Attachments is read directly for its Count, so
                        // a null list would throw into the catch.
                        if (nist046 != null && nist046.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist046.GetNote()) && nist046.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        // Called whether or not the answer test fired, with the DE003 evidence id.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80 again, as in every evidence case on the Detect worksheet.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Event Correlation";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.AE-3.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.AE-3 describing how event data are collected and correlated from multiple sources and sensors.";
                            issueDetail.Cfr = @"DE.AE-3: Event data are collected and correlated from multiple sources and sensors";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE004 answered "no" records that event impact is not determined.
                case NistIssueType.NotDetermined_DE_AE_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotDetermined_DE_AE_4";
                        bool detected = false;
                        Survey.Model.Topic nist048 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE004").FirstOrDefault();
                        // A DE004 topic missing from the worksheet leaves detected false, so
                        // removing the question from the worksheet silently produces no finding
                        // here.
                        if (nist048 != null && nist048.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Full weight of 100 for a control answered "no".
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Event Impact";
                            issueDetail.Issue = "Impact of events is not determined.";
                            issueDetail.Recommendation = "Determine the impact of events.";
                            issueDetail.Cfr = @"DE.AE-4: Impact of events is determined";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE004 answered yes with neither a note nor an attachment.
                case NistIssueType.MissingEvidence_DE_AE_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_AE_4";
                        bool detected = false;
                        Survey.Model.Topic nist050 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE004").FirstOrDefault();
                        // The four conditions are joined with &&, which stops at the first false
                        // one. The note and attachments are therefore never read when the topic is
                        // missing or the answer is not yes.
                        if (nist050 != null && nist050.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist050.GetNote()) && nist050.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80, because the control is claimed but unsupported.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Event Impact";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.AE-4.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.AE-4 describing how the impact of events is determined.";
                            issueDetail.Cfr = @"DE.AE-4: Impact of events is determined";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE005 answered "no" raises the alert-threshold issue.
                case NistIssueType.NotEstablished_DE_AE_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_DE_AE_5";
                        bool detected = false;
                        Survey.Model.Topic nist052 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE005").FirstOrDefault();
                        // Same exact-match rule as the other yes/no checks: "No" matches, but
                        // "no." or "No - planned" does not.
                        if (nist052 != null && nist052.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        // Passes the DE005 no-answer id so that any compensating entry for this
                        // exact id can change detected.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Alert Thresholds";
                            issueDetail.Issue = "Incident alert thresholds are not established.";
                            issueDetail.Recommendation = "Establish incident alert thresholds.";
                            issueDetail.Cfr = @"DE.AE-5: Incident alert thresholds are established";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE005 answered yes but unsupported by any note or attachment.
                case NistIssueType.MissingEvidence_DE_AE_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_AE_5";
                        bool detected = false;
                        Survey.Model.Topic nist054 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE005").FirstOrDefault();
                        // Example: Response "YES", empty note and zero attachments sets detected.
                        // With one attachment added, detected stays false.
                        if (nist054 != null && nist054.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist054.GetNote()) && nist054.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 80, matching the other evidence gaps.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Incident Alert Thresholds";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.AE-5.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.AE-5 describing how incident alert thresholds are established.";
                            issueDetail.Cfr = @"DE.AE-5: Incident alert thresholds are established";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Treats DE006 as a free-text list of monitoring tools. Only an absent or blank
                // answer raises this, so a typed word such as "none" counts as an answer and is
                // not flagged.
                case NistIssueType.NoTools_DE_CM_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoTools_DE_CM_1";
                        bool detected = false;
                        Survey.Model.Topic nist056 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE006").FirstOrDefault();
                        // The null test comes first, so a missing topic never reaches the Response
                        // read and cannot throw here.
                        if (nist056 == null || string.IsNullOrWhiteSpace(nist056.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // A blank DE006 is weighted 100, the same as a control answered "no",
                            // not 80 as for missing evidence.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Network Monitoring";
                            issueDetail.Issue = "No tools are used to monitor the network and detect potential cybersecurity events.";
                            issueDetail.Recommendation = "Implement tools to monitor the network and detect potential cybersecurity events.";
                            issueDetail.Cfr = @"DE.CM-1: The network is monitored to detect potential cybersecurity events";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE007 uses the blank-answer rule. An absent topic or a whitespace-only Response
                // raises the physical-monitoring issue.
                case NistIssueType.NotMonitored_DE_CM_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMonitored_DE_CM_2";
                        bool detected = false;
                        Survey.Model.Topic nist058 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE007").FirstOrDefault();
                        // Any non-blank text clears this check, whatever it says.
                        if (nist058 == null || string.IsNullOrWhiteSpace(nist058.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100, as for the other blank-answer Detect checks.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Physical Environment Monitoring";
                            issueDetail.Issue = "The physical environment is not monitored to detect potential cybersecurity events.";
                            issueDetail.Recommendation = "Monitor the physical environment to detect potential cybersecurity events (i.e., cameras, badge entry systems, etc.).";
                            issueDetail.Cfr = @"DE.CM-2: The physical environment is monitored to detect potential cybersecurity events";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE008 uses the blank-answer rule for personnel activity monitoring.
                case NistIssueType.NotMonitored_DE_CM_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMonitored_DE_CM_3";
                        bool detected = false;
                        // The local named nist060 appears again in the next case. They are
                        // separate variables in separate try blocks.
                        Survey.Model.Topic nist060 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE008").FirstOrDefault();
                        // Example: a null Response sets detected, while any written description
                        // leaves it false.
                        if (nist060 == null || string.IsNullOrWhiteSpace(nist060.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Personnel Activity Monitoring";
                            issueDetail.Issue = "Personnel activity is not monitored to detect potential cybersecurity event.";
                            issueDetail.Recommendation = "Monitor personnel activity is monitored to detect potential cybersecurity events.";
                            issueDetail.Cfr = @"DE.CM-3: Personnel activity is monitored to detect potential cybersecurity events";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE009 uses the blank-answer rule for mobile-code detection.
                case NistIssueType.NoMechanism_DE_CM_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoMechanism_DE_CM_5";
                        bool detected = false;
                        // The variable name repeats the previous case's, but only the id string
                        // "DE009" decides which topic is read.
                        Survey.Model.Topic nist060 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE009").FirstOrDefault();
                        // A missing DE009 topic raises the issue, as with the other free-text
                        // checks.
                        if (nist060 == null || string.IsNullOrWhiteSpace(nist060.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Unauthorized Mobile Code Detection";
                            issueDetail.Issue = "No mechanism is in place to detect unauthorized mobile code.";
                            issueDetail.Recommendation = "Put in place mechanisms to detect unauthorized mobile code.";
                            issueDetail.Cfr = @"DE.CM-5: Unauthorized mobile code is detected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE010 uses the blank-answer rule for monitoring of external service providers.
                case NistIssueType.NotMonitored_DE_CM_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMonitored_DE_CM_6";
                        bool detected = false;
                        Survey.Model.Topic nist062 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE010").FirstOrDefault();
                        // Whitespace-only text such as a lone tab counts as blank and raises the
                        // issue.
                        if (nist062 == null || string.IsNullOrWhiteSpace(nist062.Response))
                        {
                            detected = true;
                        }
                        // detected may be changed by this call before the fill below tests it.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "External Service Provider Activity Monitoring";
                            issueDetail.Issue = "External service provider activity is not monitored to detect potential cybersecurity events.";
                            issueDetail.Recommendation = "Monitor external service provider activity to detect potential cybersecurity events.";
                            issueDetail.Cfr = @"DE.CM-6: External service provider activity is monitored to detect potential cybersecurity events";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE011 uses the blank-answer rule, the last free-text check on the Detect
                // worksheet.
                case NistIssueType.NotMonitored_DE_CM_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMonitored_DE_CM_7";
                        bool detected = false;
                        Survey.Model.Topic nist064 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE011").FirstOrDefault();
                        // As in the other blank-answer checks, the topic's note and attachments
                        // are not consulted; only Response matters.
                        if (nist064 == null || string.IsNullOrWhiteSpace(nist064.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100, as for each Detect check that finds a missing control.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Unauthorized Personnel, Connections, Devices, and Software";
                            issueDetail.Issue = "Monitoring for unauthorized personnel, connections, devices, and software is not performed.";
                            issueDetail.Recommendation = "Monitor for unauthorized personnel, connections, devices, and software.";
                            issueDetail.Cfr = @"DE.CM-7: Monitoring for unauthorized personnel, connections, devices, and software is performed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE012 answered "no" raises the detection-roles issue. The next case covers a yes
                // answer without evidence.
                case NistIssueType.NotDefined_DE_DP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotDefined_DE_DP_1";
                        bool detected = false;
                        Survey.Model.Topic nist066 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE012").FirstOrDefault();
                        // Only a literal "no" in any case triggers this. A missing DE012 topic is
                        // not flagged.
                        if (nist066 != null && nist066.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Detection Roles and Responsibilities";
                            issueDetail.Issue = "Roles and responsibilities for detection are not well defined to ensure accountability.";
                            issueDetail.Recommendation = "Clearly define and document roles and responsibilities for detection to ensure accountability.";
                            issueDetail.Cfr = @"DE.DP-1: Roles and responsibilities for detection are well defined to ensure accountability";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE012 answered yes with neither a note nor an attachment.
                case NistIssueType.MissingEvidence_DE_DP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_DP_1";
                        bool detected = false;
                        Survey.Model.Topic nist068 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE012").FirstOrDefault();
                        // Example: "yes" with a one-word note passes. "yes" with an empty note and
                        // no attachments is flagged.
                        if (nist068 != null && nist068.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist068.GetNote()) && nist068.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        // The evidence id for DE012 goes to the compensating-control call,
                        // separate from the no-answer id.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Detection Roles and Responsibilities";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.DP-1.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.DP-1 clearly defining roles and responsibilities for detection.";
                            issueDetail.Cfr = @"DE.DP-1: Roles and responsibilities for detection are well defined to ensure accountability";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE013 answered "no" raises the issue about detection activities and
                // requirements.
                case NistIssueType.NoDetection_DE_DP_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoDetection_DE_DP_2";
                        bool detected = false;
                        Survey.Model.Topic nist070 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE013").FirstOrDefault();
                        // Exact lowercase match on "no". A blank or missing DE013 answer leaves
                        // detected false.
                        if (nist070 != null && nist070.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100 for this no-answer case.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Detection Activity Requirements";
                            issueDetail.Issue = "Detection activities do not comply with all applicable requirements.";
                            issueDetail.Recommendation = "Ensure detection activities comply with all applicable requirements.";
                            issueDetail.Cfr = @"DE.DP-2: Detection activities comply with all applicable requirements";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE013 answered yes with no note and no attachment.
                case NistIssueType.MissingEvidence_DE_DP_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_DE_DP_2";
                        bool detected = false;
                        Survey.Model.Topic nist072 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE013").FirstOrDefault();
                        // A note of whitespace counts as no note, so only real text or a file
                        // clears this.
                        if (nist072 != null && nist072.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist072.GetNote()) && nist072.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80 for this evidence gap.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Detection Activity Requirements";
                            issueDetail.Issue = "Missing supporting evidence for compliance with DE.DP-2.";
                            issueDetail.Recommendation = "Please note or attach relevant documentation to NIST CSF - Protect Worksheet for DE.DP-2 ensuring detection activities comply with all applicable requirements.";
                            issueDetail.Cfr = @"DE.DP-1: Roles and responsibilities for detection are well defined to ensure accountability";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE014 uses the blank-answer rule rather than yes/no, so the switch has no
                // separate evidence check for it.
                case NistIssueType.NotTested_DE_DP_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotTested_DE_DP_3";
                        bool detected = false;
                        Survey.Model.Topic nist074 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE014").FirstOrDefault();
                        // Example: a missing DE014 topic or an empty Response sets detected. Any
                        // description of how testing was done clears it.
                        if (nist074 == null || string.IsNullOrWhiteSpace(nist074.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Detection Process Testing";
                            issueDetail.Issue = "Detection processes were not tested as part of this assessment.";
                            issueDetail.Recommendation = "Perform a test of detection processes. Document how the process was tested and findings.";
                            issueDetail.Cfr = @"DE.DP-3: Detection processes are tested";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE015 answered "no". A yes answer is accepted as it stands, with no evidence
                // check in this switch.
                case NistIssueType.NotCommunicated_DE_DP_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCommunicated_DE_DP_4";
                        bool detected = false;
                        Survey.Model.Topic nist076 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE015").FirstOrDefault();
                        // A present DE015 topic with a null Response throws at ToLower; the catch
                        // logs it and no fields are written.
                        if (nist076 != null && nist076.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100 for this no-answer case.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Communication of Event Detection Information";
                            issueDetail.Issue = "Event detection information is not communicated.";
                            issueDetail.Recommendation = "Communicate event detection information to relevant stakeholders.";
                            issueDetail.Cfr = @"DE.DP-4: Event detection information is communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // DE016 answered "no", the last of the Detect worksheet checks.
                case NistIssueType.NoImprovement_DE_DP_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoImprovement_DE_DP_5";
                        bool detected = false;
                        Survey.Model.Topic nist078 = SurveyHelper.GetTopicWithId(nistSurveyDetect, "DE016").FirstOrDefault();
                        // Lowercasing covers "NO" and "No"; nothing else matches.
                        if (nist078 != null && nist078.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100, as for the other Detect no-answer cases.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Detection Continuous Improvement";
                            issueDetail.Issue = "Detection processes are not continuously improved.";
                            issueDetail.Recommendation = "Continuously improve detection processes.";
                            issueDetail.Cfr = @"DE.DP-5: Detection processes are continuously improved";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // The first Identify worksheet check. ID003 answered "no" raises this issue, and
                // the next case handles ID003 answered yes.
                case NistIssueType.NotMapped_ID_AM_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMapped_ID_AM_3";
                        bool detected = false;
                        // Reads nistSurveyIdentify, which the guard at the top has already
                        // confirmed is non-null.
                        Survey.Model.Topic nist102 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID003").FirstOrDefault();
                        // As elsewhere, a missing topic is not flagged; only a present "no" answer
                        // is.
                        if (nist102 != null && nist102.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Organizational Communication Not Mapped";
                            issueDetail.Issue = "Organizational communication and data flows are not mapped";
                            issueDetail.Recommendation = "Document and map organizational communication and data flows.";
                            issueDetail.Cfr = @"ID.AM-3: Organizational communication and data flows are mapped";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID003 answered yes with no attachments. A note alone does not clear this one,
                // unlike the Detect evidence checks.
                case NistIssueType.MissingEvidence_ID_AM_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_AM_3";
                        bool detected = false;
                        Survey.Model.Topic nist104 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID003").FirstOrDefault();
                        // Example: "Yes" with a written note but zero attachments is flagged.
                        // "Yes" with one attachment is not.
                        if (nist104 != null && nist104.Response.ToLower() == "yes" && nist104.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80 for missing evidence.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Organizational Communication Mapping";
                            issueDetail.Issue = "No documents related to Organizational Communication Mapping attached.";
                            issueDetail.Recommendation = "Attach supporting documentation of Organizational Communication Mapping.";
                            issueDetail.Cfr = @"ID.AM-3: Organizational communication and data flows are mapped";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID004 answered "no" raises the issue about roles for the workforce and third
                // parties.
                case NistIssueType.NotEstablished_ID_AM_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_ID_AM_6";
                        bool detected = false;
                        Survey.Model.Topic nist112 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID004").FirstOrDefault();
                        // Exact lowercase match; a blank ID004 answer raises nothing.
                        if (nist112 != null && nist112.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // This no-answer issue carries 80 rather than the 100 most no-answer
                            // cases use.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders";
                            issueDetail.Issue = "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are not established.";
                            issueDetail.Recommendation = "Establish cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners).";
                            issueDetail.Cfr = @"ID.AM-6: Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are established";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID005 answered "no" raises the issue about the role in the supply chain.
                case NistIssueType.NotCommunicated_ID_BE_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCommunicated_ID_BE_1";
                        bool detected = false;
                        Survey.Model.Topic nist114 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID005").FirstOrDefault();
                        // The ID005 topic is looked up again in the next case; the two reads are
                        // independent.
                        if (nist114 != null && nist114.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100 for a control answered "no".
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Role in Supply Chain Not Communicated";
                            issueDetail.Issue = "The organization's role in the supply chain has not been identified and communicated to key stakeholders.";
                            issueDetail.Recommendation = "Identify the organization's role in the supply chain and communicate it to key stakeholders.";
                            issueDetail.Cfr = @"ID.BE-1: The organization's role in the supply chain is identified and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID005 answered yes with a blank note. Attachments are not looked at in this
                // case.
                case NistIssueType.MissingEvidence_ID_BE_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_BE_1";
                        bool detected = false;
                        Survey.Model.Topic nist116 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID005").FirstOrDefault();
                        // Example: "Yes" plus an attached file but no note is still flagged,
                        // because only GetNote is tested.
                        if (nist116 != null && nist116.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist116.GetNote()))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80 for missing evidence.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Role in Supply Chain";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.BE-1.";
                            issueDetail.Recommendation = "Please add a note NIST CSF - Identify Worksheet for ID.BE-1 stating when and who was notified regarding the role of the organization in the supply chain.";
                            issueDetail.Cfr = @"ID.BE-1: The organization's role in the supply chain is identified and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID006 answered "no" raises the critical-infrastructure issue.
                case NistIssueType.NotCommunicated_ID_BE_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCommunicated_ID_BE_2";
                        bool detected = false;
                        Survey.Model.Topic nist118 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID006").FirstOrDefault();
                        // A missing ID006 topic leaves detected false.
                        if (nist118 != null && nist118.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Role in Critical Infrastructure and Industry Sector Not Communicated";
                            issueDetail.Issue = "The organization's place in critical infrastructure and its industry sector has not been identified and communicated.";
                            issueDetail.Recommendation = "Identify organization's place in critical infrastructure and its industry sector and communicate it to key stakeholders.";
                            issueDetail.Cfr = @"ID.BE-2: The organization's place in critical infrastructure and its industry sector is identified and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID006 answered yes with a blank note, the same note-only rule as ID005.
                case NistIssueType.MissingEvidence_ID_BE_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_BE_2";
                        bool detected = false;
                        Survey.Model.Topic nist120 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID006").FirstOrDefault();
                        // Example: "yes" with note "told the board" passes; "yes" with a
                        // whitespace note is flagged.
                        if (nist120 != null && nist120.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist120.GetNote()))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Role in Critical Infrastructure and Industry Sector";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.BE-2.";
                            issueDetail.Recommendation = "Please add a note NIST CSF - Identify Worksheet for ID.BE-2 stating when and who was notified regarding the role of organization's place in critical infrastructure and its industry sector.";
                            issueDetail.Cfr = @"ID.BE-2: The organization's place in critical infrastructure and its industry sector is identified and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID007 answered "no" raises the issue about mission and priorities.
                case NistIssueType.NotEstablished_ID_BE_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_ID_BE_3";
                        bool detected = false;
                        Survey.Model.Topic nist122 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID007").FirstOrDefault();
                        // Exact match after lowercasing.
                        if (nist122 != null && nist122.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100 for this no-answer case.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Priorities for Organizational Mission, Objectives, and Activities ";
                            issueDetail.Issue = "Priorities for organizational mission, objectives, and activities not been established and communicated.";
                            issueDetail.Recommendation = "Establish priorities for organizational mission, objectives, and activities and communicate it to key stakeholders.";
                            issueDetail.Cfr = @"ID.BE-3: Priorities for organizational mission, objectives, and activities are established and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID007 answered yes without a note, the third of the note-only evidence checks.
                case NistIssueType.MissingEvidence_ID_BE_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_BE_3";
                        bool detected = false;
                        Survey.Model.Topic nist124 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID007").FirstOrDefault();
                        // Attachments on ID007 have no effect here; only note text clears it.
                        if (nist124 != null && nist124.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist124.GetNote()))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Priorities for Organizational Mission, Objectives, and Activities";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.BE-3.";
                            issueDetail.Recommendation = "Please add a note NIST CSF - Identify Worksheet for ID.BE-3 stating when and who was notified regarding priorities for organizational mission, objectives, and activities.";
                            issueDetail.Cfr = @"ID.BE-3: Priorities for organizational mission, objectives, and activities are established and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID008 answered "no" raises the critical-services issue.
                case NistIssueType.NotEstablished_ID_BE_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_ID_BE_4";
                        bool detected = false;
                        Survey.Model.Topic nist126 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID008").FirstOrDefault();
                        // A present ID008 topic with a null Response throws and is logged, and the
                        // detail is left as it was.
                        if (nist126 != null && nist126.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Delivery of Critical Services";
                            issueDetail.Issue = "Dependencies and critical functions for delivery of critical services are not established.";
                            issueDetail.Recommendation = "Establish dependencies and critical functions for delivery of critical services.";
                            issueDetail.Cfr = @"ID.BE-4: Dependencies and critical functions for delivery of critical services are established";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID008 answered yes with no attachments. Here evidence means a file, not a note.
                case NistIssueType.MissingEvidence_ID_BE_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_BE_4";
                        bool detected = false;
                        Survey.Model.Topic nist128 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID008").FirstOrDefault();
                        // Example: "Yes" with a note and no files is flagged, and "Yes" with one
                        // file passes.
                        if (nist128 != null && nist128.Response.ToLower() == "yes" && nist128.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Delivery of Critical Services";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.BE-4.";
                            issueDetail.Recommendation = "Please attach relevant documentation to the NIST CSF - Identify Worksheet for ID.BE-4 demonstrating that dependencies and critical functions for delivery of critical services are established.";
                            issueDetail.Cfr = @"ID.BE-4: Dependencies and critical functions for delivery of critical services are established";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID009 answered "no" raises the resilience-requirements issue.
                case NistIssueType.NotEstablished_ID_BE_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_ID_BE_5";
                        bool detected = false;
                        Survey.Model.Topic nist130 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID009").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist130 != null && nist130.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Resilience Requirements ";
                            issueDetail.Issue = "Resilience requirements to support delivery of critical services are not established.";
                            issueDetail.Recommendation = "Establish resilience requirements to support delivery of critical services";
                            issueDetail.Cfr = @"ID.BE-5: Resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID009 answered yes with no attachments.
                case NistIssueType.MissingEvidence_ID_BE_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_BE_5";
                        bool detected = false;
                        Survey.Model.Topic nist132 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID009").FirstOrDefault();
                        // Note text is not considered; only Attachments.Count is tested.
                        if (nist132 != null && nist132.Response.ToLower() == "yes" && nist132.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Resilience Requirements";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.BE-5.";
                            issueDetail.Recommendation = "Please attach relevant documentation to the NIST CSF - Identify Worksheet for ID.BE-5 demonstrating that resilience requirements to support delivery of critical services for all operating states (e.g. under duress/attack, during recovery, normal operations) are established.";
                            issueDetail.Cfr = @"ID.BE-5: Resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID010 answered "no" raises the cybersecurity-policy issue. The local name
                // repeats one from an earlier case but reads a different id.
                case NistIssueType.NotEstablished_ID_GV_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotEstablished_ID_GV_1";
                        bool detected = false;
                        Survey.Model.Topic nist130 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID010").FirstOrDefault();
                        // A missing ID010 topic leaves detected false.
                        if (nist130 != null && nist130.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Organizational Cybersecurity Policy";
                            issueDetail.Issue = "Organizational cybersecurity policy is not established and communicated.";
                            issueDetail.Recommendation = "Establish and communicate organizational cybersecurity policy.";
                            issueDetail.Cfr = @"ID.GV-1: Organizational cybersecurity policy is established and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // ID010 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_ID_GV_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_GV_1";
                        bool detected = false;
                        Survey.Model.Topic nist132 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID010").FirstOrDefault();
                        // Example: "yes" with zero attachments sets detected, whatever the note
                        // says.
                        if (nist132 != null && nist132.Response.ToLower() == "yes" && nist132.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Organizational Cybersecurity Policy";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.GV-1.";
                            issueDetail.Recommendation = "Please attach a copy of the organizational cybersecurity policy to the NIST CSF - Identify Worksheet for ID.GV-1.";
                            issueDetail.Cfr = @"ID.GV-1: Organizational cybersecurity policy is established and communicated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID011 answered "no" raises the issue about coordinating roles with internal
                // roles and partners.
                case NistIssueType.NotCoordinated_ID_GV_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCoordinated_ID_GV_2";
                        bool detected = false;
                        Survey.Model.Topic nist140 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID011").FirstOrDefault();
                        // Only "no" in any letter case matches.
                        if (nist140 != null && nist140.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners";
                            issueDetail.Issue = "Cybersecurity roles and responsibilities are not coordinated and aligned with internal roles and external partners.";
                            issueDetail.Recommendation = "Coordinated and align cybersecurity roles and responsibilities with internal roles and external partners.";
                            issueDetail.Cfr = @"ID.GV-2: Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // ID011 answered yes with no attachments.
                case NistIssueType.MissingEvidence_ID_GV_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_GV_2";
                        bool detected = false;
                        Survey.Model.Topic nist142 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID011").FirstOrDefault();
                        // An attachment on ID011 itself clears this; notes do not.
                        if (nist142 != null && nist142.Response.ToLower() == "yes" && nist142.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Cybersecurity Roles and Responsibilities";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.GV-2.";
                            issueDetail.Recommendation = "Please attach a copy of the organizational cybersecurity policy and procedures to the NIST CSF - Identify Worksheet for ID.GV-2 demonstrating that cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners.";
                            issueDetail.Cfr = @"ID.GV-2: Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID012 answered "no". The switch has no evidence check for ID012, so a yes answer
                // is accepted as it stands.
                case NistIssueType.NotUnderstood_ID_GV_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotUnderstood_ID_GV_3";
                        bool detected = false;
                        Survey.Model.Topic nist142 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID012").FirstOrDefault();
                        // Exact lowercase match; blank or missing answers are not flagged.
                        if (nist142 != null && nist142.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Legal and Regulatory Requirements Regarding Cybersecurity";
                            issueDetail.Issue = "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are not understood and managed.";
                            issueDetail.Recommendation = "Ensure that legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are not understood and managed.";
                            issueDetail.Cfr = @"ID.GV-3: Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Polarity is reversed here: ID013 answered "yes" records that further
                // vulnerabilities were listed, and that raises the issue.
                case NistIssueType.AdditionalVulnerabilities_ID_RA_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.AdditionalVulnerabilities_ID_RA_1";
                        bool detected = false;
                        Survey.Model.Topic nist154 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID013").FirstOrDefault();
                        // Example: "Yes" sets detected, while "no", a blank answer or a missing
                        // topic does not.
                        if (nist154 != null && nist154.Response.ToLower() == "yes")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 100 like a missing control.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Additional Asset Vulnerabilities";
                            issueDetail.Issue = "Additional asset vulnerabilities were identified and documented in the NIST CSF - Identify Worksheet for ID.RA-1.";
                            issueDetail.Recommendation = "Address additional asset vulnerabilities were identified and documented in the NIST CSF - Identify Worksheet for ID.RA-1.";
                            issueDetail.Cfr = @"ID.RA-1: Asset vulnerabilities are identified and documented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Reads ID014 as a table rather than an answer. The issue stands when no rows were
                // entered at all.
                case NistIssueType.NotReceived_ID_RA_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotReceived_ID_RA_2";
                        bool detected = false;
                        Survey.Model.Topic nist156 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID014").FirstOrDefault();
                        // The tests are ordered so each null check guards the next member access.
                        // One row of any content, even with empty cells, clears the issue.
                        if (nist156 == null || nist156.Table == null || nist156.Table.Rows == null || nist156.Table.Rows.Count == 0)
                        {
                            detected = true;
                        }
                        // The table result feeds detected exactly as the answer checks do.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Cyber Threat Intelligence";
                            issueDetail.Issue = "Cyber threat intelligence is not received from information sharing forums and sources.";
                            issueDetail.Recommendation = "Subscribe to cyber threat intelligence is received from information sharing forums and sources (including NIST).";
                            issueDetail.Cfr = @"ID.RA-2: Cyber threat intelligence is received from information sharing forums and sources";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // ID015 answered "no" raises a single issue that covers three ID.RM controls at
                // once.
                case NistIssueType.NotDefined_ID_RM:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotDefined_ID_RM";
                        bool detected = false;
                        Survey.Model.Topic nist139 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID015").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist139 != null && nist139.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Risk Management Strategy";
                            issueDetail.Issue = "The organization's Cybersecurity Policies and Procedures does not define a Risk Management Strategy that meets the criteria set forth in ID.RM.";
                            issueDetail.Recommendation = "Define a Risk Management Strategy that meets the criteria set forth in ID.RM and include it in the organization's Cybersecurity Policies and Procedures.";
                            // Cfr joins three control lines with Environment.NewLine, so the
                            // stored text spans three lines using the running platform's line
                            // break. The next case builds the same text.
                            issueDetail.Cfr = @"ID.RM-1: Risk management processes are established, managed, and agreed to by organizational stakeholders" + Environment.NewLine +
                                "ID.RM-2: Organizational risk tolerance is determined and clearly expressed" + Environment.NewLine +
                                @"ID.RM-3: The organization's determination of risk tolerance is informed by its role in critical infrastructure and sector specific risk analysis";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID015 answered yes with no attachments.
                case NistIssueType.MissingEvidence_ID_RM:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_RM";
                        bool detected = false;
                        Survey.Model.Topic nist158 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID015").FirstOrDefault();
                        // Example: "YES" with an empty attachment list sets detected.
                        if (nist158 != null && nist158.Response.ToLower() == "yes" && nist158.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Risk Management Strategy";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.RM.";
                            issueDetail.Recommendation = "Please attach a copy of the organizational cybersecurity policy and procedures to the NIST CSF - Identify Worksheet for ID.RM demonstrating that a Risk Management Strategy has been defined.";
                            // Same three-line Cfr as the no-answer case, so both ID015 outcomes
                            // cite the same controls.
                            issueDetail.Cfr = @"ID.RM-1: Risk management processes are established, managed, and agreed to by organizational stakeholders" + Environment.NewLine +
                                "ID.RM-2: Organizational risk tolerance is determined and clearly expressed" + Environment.NewLine +
                                @"ID.RM-3: The organization's determination of risk tolerance is informed by its role in critical infrastructure and sector specific risk analysis";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // ID016 answered "no" raises the supply-chain risk-management issue.
                case NistIssueType.NotIdentified_ID_SC_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotIdentified_ID_SC_1";
                        bool detected = false;
                        Survey.Model.Topic nist159 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID016").FirstOrDefault();
                        // A missing ID016 topic leaves detected false.
                        if (nist159 != null && nist159.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Supply Chain Risk Management";
                            issueDetail.Issue = "Cyber supply chain risk management processes are not identified, established, assessed, managed, and agreed to by organizational stakeholders.";
                            issueDetail.Recommendation = "Establish cyber supply chain risk management processes that are assessed, managed, and agreed to by organizational stakeholders.";
                            issueDetail.Cfr = @"ID.SC-1: Cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID016 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_ID_SC_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_SC_1";
                        bool detected = false;
                        Survey.Model.Topic nist160 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID016").FirstOrDefault();
                        // Only attachments count here; a note does not clear it.
                        if (nist160 != null && nist160.Response.ToLower() == "yes" && nist160.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Supply Chain Risk Management";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.SC-1.";
                            issueDetail.Recommendation = "Please attach evidence to the NIST CSF - Identify Worksheet for ID.SC-1 demonstrating that cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders.";
                            issueDetail.Cfr = @"ID.SC-1: Cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID017 uses the blank-answer rule. A missing topic or blank Response raises it,
                // and any description typed in clears it.
                case NistIssueType.MissingEvidence_ID_SC_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_ID_SC_2";
                        bool detected = false;
                        Survey.Model.Topic nist162 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID017").FirstOrDefault();
                        // The null test runs first, so a missing topic cannot throw.
                        if (nist162 == null || string.IsNullOrWhiteSpace(nist162.Response))
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Although titled as missing evidence, this one is weighted 100, like
                            // a missing control, rather than 80.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Evidence - Suppliers and third party partners of information systems, components, and Services";
                            issueDetail.Issue = "Missing description of how suppliers and third party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Identify Worksheet for ID.SC-2 how suppliers and third party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process.";
                            issueDetail.Cfr = @"ID.SC-2: Suppliers and third party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID018 answered "no" raises the issue about contracts with suppliers.
                case NistIssueType.NotImplemented_ID_SC_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotImplemented_ID_SC_3";
                        bool detected = false;
                        Survey.Model.Topic nist163 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID018").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist163 != null && nist163.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Suppliers and Third Party Partners";
                            issueDetail.Issue = "Contracts with suppliers and third-party partners are not used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan.";
                            issueDetail.Recommendation = "Have contracts with suppliers and third-party partners reviewed by a qualified professional, such as a lawyer, to ensure they meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan.";
                            issueDetail.Cfr = @"ID.SC-3: Contracts with suppliers and third-party partners are used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan.";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID019 answered "no" raises the issue about assessing suppliers.
                case NistIssueType.NotAssessed_ID_SC_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAssessed_ID_SC_4";
                        bool detected = false;
                        Survey.Model.Topic nist164 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID019").FirstOrDefault();
                        // Only "no" matches; other text is not flagged.
                        if (nist164 != null && nist164.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Assessment of Suppliers and Third Party Partners";
                            issueDetail.Issue = "Suppliers and third-party partners are not routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations.";
                            issueDetail.Recommendation = "Assess suppliers and third-party partners using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations.";
                            issueDetail.Cfr = @"ID.SC-4: Suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations.";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID020 answered "no". The next case covers ID020 answered yes.
                case NistIssueType.NotConducted_ID_SC_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotConducted_ID_SC_5";
                        bool detected = false;
                        Survey.Model.Topic nist165 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID020").FirstOrDefault();
                        // A missing ID020 topic leaves detected false.
                        if (nist165 != null && nist165.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response and recovery with Suppliers and Third Party Partners";
                            issueDetail.Issue = "Response and recovery planning and testing are not conducted with suppliers and third-party providers";
                            issueDetail.Recommendation = "Conduct response and recovery planning and testing with suppliers and third-party providers";
                            issueDetail.Cfr = @"ID.SC-5: Response and recovery planning and testing are conducted with suppliers and third-party providers";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // ID020 answered yes with no attachments. The id string copies the enum member's
                // spelling, capital E included.
                case NistIssueType.MissingEvidencE_ID_SC_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidencE_ID_SC_5";
                        bool detected = false;
                        Survey.Model.Topic nist167 = SurveyHelper.GetTopicWithId(nistSurveyIdentify, "ID020").FirstOrDefault();
                        // Example: "yes" with no files sets detected, and one file clears it.
                        if (nist167 != null && nist167.Response.ToLower() == "yes" && nist167.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Response and recovery with Suppliers and Third Party Partners";
                            issueDetail.Issue = "Missing supporting evidence for compliance with ID.SC-5.";
                            issueDetail.Recommendation = "Please attach evidence to the NIST CSF - Identify Worksheet for ID.SC-15 demonstrating that response and recovery planning and testing are conducted with suppliers and third-party providers.";
                            issueDetail.Cfr = @"ID.SC-5: Response and recovery planning and testing are conducted with suppliers and third-party providers";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // The first Protect worksheet check: PR001 answered "no".
                case NistIssueType.NotDocumented_PR_AC_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotDocumented_PR_AC_1";
                        bool detected = false;
                        // Reads nistSurveyProtect, which the guard at the top requires.
                        Survey.Model.Topic nist184 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR001").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist184 != null && nist184.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Identity and Credential Management";
                            issueDetail.Issue = "The organization does not have a documented process to issue, manage, verify, revoke and audit identities and credentials.";
                            issueDetail.Recommendation = "Establish a documented process to issue, manage, verify, revoke and audit identities and credentials.";
                            issueDetail.Cfr = @"PR.AC-1: Identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR001 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_AC_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AC_1";
                        bool detected = false;
                        Survey.Model.Topic nist186 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR001").FirstOrDefault();
                        // Attachments alone decide this; a note is not enough.
                        if (nist186 != null && nist186.Response.ToLower() == "yes" && nist186.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Identity and Credential Management";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AC-1.";
                            issueDetail.Recommendation = "Please attach relevant documentation to NIST CSF - Protect Worksheet for PR.AC-1 describing the process by which identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes.";
                            issueDetail.Cfr = @"PR.AC-1: Identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR002 answered "no" raises the physical-access issue.
                case NistIssueType.NotManaged_PR_AC_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotManaged_PR_AC_2";
                        bool detected = false;
                        Survey.Model.Topic nist188 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR002").FirstOrDefault();
                        // A missing PR002 topic leaves detected false.
                        if (nist188 != null && nist188.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Physical Access";
                            issueDetail.Issue = "Deficiencies were found in how physical access to assets are managed and protected.";
                            issueDetail.Recommendation = "Address deficiencies found in how physical access to assets are managed and protected.";
                            issueDetail.Cfr = @"PR.AC-2: Physical access to assets is managed and protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR002 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_AC_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AC_2";
                        bool detected = false;
                        Survey.Model.Topic nist190 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR002").FirstOrDefault();
                        // Example: "Yes" with zero attachments sets detected.
                        if (nist190 != null && nist190.Response.ToLower() == "yes" && nist190.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Physical Access";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AC-2.";
                            issueDetail.Recommendation = "Please attach photo evidence to NIST CSF - Protect Worksheet for PR.AC-2 of locks, cameras and security measures.";
                            issueDetail.Cfr = @"PR.AC-2: Physical access to assets is managed and protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR003 answered "no" raises the remote-access issue.
                case NistIssueType.NotManaged_PR_AC_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotManaged_PR_AC_3";
                        bool detected = false;
                        Survey.Model.Topic nist192 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR003").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist192 != null && nist192.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Remote Access";
                            issueDetail.Issue = "Remote access is not managed.";
                            issueDetail.Recommendation = "Establish a system to manage remote access.";
                            issueDetail.Cfr = @"PR.AC-3: Remote access is managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR003 answered yes, after which the PR003.A follow-up must carry text. A blank
                // or missing follow-up raises the issue.
                case NistIssueType.MissingEvidence_PR_AC_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AC_3";
                        bool detected = false;
                        Survey.Model.Topic nist194 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR003").FirstOrDefault();
                        // The follow-up is fetched only after a yes, so a "no" or blank PR003
                        // answer never reaches it.
                        if (nist194 != null && nist194.Response.ToLower() == "yes")
                        {
                            // GetTopicOrFollowupTopicWithId is the lookup this method uses for the
                            // ".A" ids, while the main questions use GetTopicWithId.
                            Survey.Model.Topic nist196 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR003.A").FirstOrDefault();
                            // Example: PR003 "Yes" with PR003.A "VPN with MFA" is not detected,
                            // while PR003 "Yes" with an empty PR003.A is detected. Attachments on
                            // the follow-up are not considered here.
                            if (nist196 == null || string.IsNullOrWhiteSpace(nist196.Response))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Remote Access";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AC-3.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.AC-3 how remote access is managed (VPN, Remote Desktop).";
                            issueDetail.Cfr = @"PR.AC-3: Remote access is managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR005 answered "no" raises the network-segregation issue.
                case NistIssueType.NotProtected_PR_AC_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotProtected_PR_AC_5";
                        bool detected = false;
                        Survey.Model.Topic nist208 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR005").FirstOrDefault();
                        // A missing PR005 topic leaves detected false.
                        if (nist208 != null && nist208.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Network Segregation and Segmentation";
                            issueDetail.Issue = "Network integrity is not protected through network segregation, network segmentation, or another means.";
                            issueDetail.Recommendation = "Protect network integrity through network segregation, network segmentation, or another means.";
                            issueDetail.Cfr = @"PR.AC-5: Network integrity is protected (e.g., network segregation, network segmentation)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR005 answered yes with a blank or missing PR005.A follow-up.
                case NistIssueType.MissingEvidence_PR_AC_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AC_5";
                        bool detected = false;
                        Survey.Model.Topic nist210 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR005").FirstOrDefault();
                        // Only a yes answer leads to the follow-up lookup.
                        if (nist210 != null && nist210.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist177 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR005.A").FirstOrDefault();
                            // The follow-up's text alone decides, for example "VLANs per
                            // department" clears it.
                            if (nist177 == null || string.IsNullOrWhiteSpace(nist177.Response))
                            {
                                detected = true;
                            }
                        }

                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Network Segregation and Segmentation";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AC-5.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.AC-5 the technique used in your organization to protect network integrity (network segregation, network segmentation, VLAN, firewall, ACL).";
                            issueDetail.Cfr = @"PR.AC-5: Network integrity is protected (e.g., network segregation, network segmentation)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Reads the PR006 table row by row rather than a single answer. Every application
                // or external system whose authentication column is not marked Yes gets listed.
                case NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6";
                        bool detected = false;
                        // Collects the first-column text of each row whose second column is not
                        // exactly Yes; its count alone decides detection.
                        List<string> yesStrings = new List<string>();
                        Survey.Model.Topic nist211 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR006").FirstOrDefault();
                        // A missing topic or table leaves the list empty, so detected ends up
                        // false.
                        if (nist211 != null)
                        {
                            if (nist211.Table != null)
                            {
                                foreach (Survey.Model.InformTableRow row in nist211.Table.Rows)
                                {
                                    // Null rows and rows without a Cells list are skipped and do
                                    // not count.
                                    if (row != null)
                                    {
                                        if (row.Cells != null)
                                        {
                                            // Both values start empty so that a row with fewer
                                            // cells still compares cleanly.
                                            string applicationOrExternalSystemUsed = "";
                                            string authenticationRequired = "";
                                            if (row.Cells.Count > 0)
                                            {
                                                // Cell values are objects; ToString turns them into
                                                // text, and a null Value becomes an empty string.
                                                applicationOrExternalSystemUsed = row.Cells[0].Value?.ToString() ?? "";
                                            }
                                            // A row with only one cell keeps an empty
                                            // authentication value and is therefore listed.
                                            if (row.Cells.Count > 1)
                                            {
                                                authenticationRequired = row.Cells[1].Value?.ToString() ?? "";
                                            }

                                            // The comparison is ordinal and case-sensitive: "Yes"
                                            // clears a row, but "yes", "YES", "No" or "" lists it.
                                            // Example: rows (Email, Yes), (VPN, No) and (Wiki,
                                            // empty) give two entries, VPN and Wiki.
                                            if (!authenticationRequired.Equals("Yes"))
                                            {
                                                yesStrings.Add(applicationOrExternalSystemUsed);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Overwrites the starting false with the list result. One listed row is
                        // enough, even one with a blank name.
                        detected = yesStrings.Count > 0;

                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 90, between the evidence weight of 80 and the usual 100.
                            issueDetail.Probability = 90;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Title = "Authentication Not Required for Application/External System";
                            issueDetail.Issue = "Applications or external systems were found that do not require authentication. Identities should be proven and bound to credentials and asserted in interactions to ensure security of access.";
                            issueDetail.Recommendation = "Ensure authentication is required for critical applications and external systems or a compensating control is in place to mitigate the risk.";
                            issueDetail.Cfr = @"PR.AC-6: Identities are proven and bound to credentials and asserted in interactions";
                            // Each listed name is passed to AddExtraInformation with the detail,
                            // in table order. With DEBUG on and an empty list, nothing is added.
                            foreach (string detectionFound in yesStrings)
                            {
                                AddExtraInformation(issueDetail, detectionFound);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Polarity is reversed: PR007 answered "yes" raises the issue.
                case NistIssueType.NotCommensurate_PR_AC_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCommensurate_PR_AC_7";
                        bool detected = false;
                        Survey.Model.Topic nist213 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR007").FirstOrDefault();
                        // Example: "Yes" or "YES" sets detected, while "no", a blank answer or a
                        // missing topic does not.
                        if (nist213 != null && nist213.Response.ToLower() == "yes")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Asset Authentication";
                            issueDetail.Issue = "Deficiencies were found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)";
                            // The interpolated Recommendation appends the PR007 note on a new
                            // line. A null note becomes empty text, leaving a trailing line break.
                            issueDetail.Recommendation = $"Address deficiencies where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks).{Environment.NewLine}{nist213.GetNote()}";
                            issueDetail.Cfr = @"PR.AC-7: Users, devices, and other assets are authenticated (e.g., single-factor, multi-factor) commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR008 answered "no" raises the all-users training issue.
                case NistIssueType.NotAware_PR_AT_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAware_PR_AT_1";
                        bool detected = false;
                        Survey.Model.Topic nist215 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR008").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist215 != null && nist215.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Awareness and Training - All Users";
                            issueDetail.Issue = "All users do not receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis";
                            issueDetail.Recommendation = "Ensure all users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis.";
                            issueDetail.Cfr = @"PR.AT-1: All users are informed and trained";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR008 answered yes with neither a note nor an attachment. The awareness checks
                // accept either form of evidence.
                case NistIssueType.MissingEvidence_PR_AT_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AT_1";
                        bool detected = false;
                        Survey.Model.Topic nist217 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR008").FirstOrDefault();
                        // Example: "yes" with a note naming a training log passes, and "yes" with
                        // nothing attached and no note is flagged.
                        if (nist217 != null && nist217.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist217.GetNote()) && nist217.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Awareness and Training - All Users";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AT-1.";
                            issueDetail.Recommendation = "Please note or attach any logs or reference to training materials used in the NIST CSF - Protect Worksheet for PR.AT-1.";
                            issueDetail.Cfr = @"PR.AT-1: All users are informed and trained";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR009 answered "no" raises the privileged-users training issue.
                case NistIssueType.NotAware_PR_AT_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAware_PR_AT_2";
                        bool detected = false;
                        Survey.Model.Topic nist219 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR009").FirstOrDefault();
                        // A missing PR009 topic leaves detected false.
                        if (nist219 != null && nist219.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Awareness and Training - Privileged Users";
                            issueDetail.Issue = "Privileged users do not receive enhanced cybersecurity awareness education and training describing their roles and responsibilities.";
                            issueDetail.Recommendation = "Ensure privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities.";
                            issueDetail.Cfr = @"PR.AT-2: Privileged users understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR009 answered yes with no note and no attachment.
                case NistIssueType.MissingEvidence_PR_AT_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AT_2";
                        bool detected = false;
                        Survey.Model.Topic nist221 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR009").FirstOrDefault();
                        // Either a non-blank note or one attachment clears it.
                        if (nist221 != null && nist221.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist221.GetNote()) && nist221.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Awareness and Training - Privileged Users";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AT-2.";
                            issueDetail.Recommendation = "Please note or attach any logs or reference to training materials used in the NIST CSF - Protect Worksheet for PR.AT-2.";
                            issueDetail.Cfr = @"PR.AT-2: Privileged users understand their roles and responsibilities ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR010 answered "no" raises the third-party training issue.
                case NistIssueType.NotAware_PR_AT_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAware_PR_AT_3";
                        bool detected = false;
                        Survey.Model.Topic nist223 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR010").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist223 != null && nist223.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Awareness and Training - Third-party Stakeholders";
                            issueDetail.Issue = "The organization does not communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity.";
                            issueDetail.Recommendation = "Communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity.";
                            issueDetail.Cfr = @"PR.AT-3: Third-party stakeholders (e.g., suppliers, customers, partners) understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR010 answered yes with no note and no attachment.
                case NistIssueType.MissingEvidence_PR_AT_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AT_3";
                        bool detected = false;
                        Survey.Model.Topic nist225 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR010").FirstOrDefault();
                        // A whitespace note is treated as absent.
                        if (nist225 != null && nist225.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist225.GetNote()) && nist225.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Awareness and Training - Third-party Stakeholders";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AT-3.";
                            issueDetail.Recommendation = "Please note or attach any logs or reference to training materials used in the NIST CSF - Protect Worksheet for PR.AT-3.";
                            issueDetail.Cfr = @"PR.AT-3: Third-party stakeholders (e.g., suppliers, customers, partners) understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR011 answered "no" raises the senior-executive training issue.
                case NistIssueType.NotAware_PR_AT_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAware_PR_AT_4";
                        bool detected = false;
                        Survey.Model.Topic nist227 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR011").FirstOrDefault();
                        // Only "no" in any letter case matches.
                        if (nist227 != null && nist227.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Awareness and Training - Senior Executives";
                            issueDetail.Issue = "Senior executives do not receive enhanced cybersecurity awareness education and training describing their roles and responsibilities";
                            issueDetail.Recommendation = "Ensure senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities.";
                            issueDetail.Cfr = @"PR.AT-4: Senior executives understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR011 answered yes with no note and no attachment.
                case NistIssueType.MissingEvidence_PR_AT_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AT_4";
                        bool detected = false;
                        Survey.Model.Topic nist229 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR011").FirstOrDefault();
                        // The && chain stops early, so GetNote and Attachments are only read after
                        // a yes.
                        if (nist229 != null && nist229.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist229.GetNote()) && nist229.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Awareness and Training - Senior Executives";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AT-4.";
                            issueDetail.Recommendation = "Please note or attach any logs or reference to training materials used in the NIST CSF - Protect Worksheet for PR.AT-4.";
                            issueDetail.Cfr = @"PR.AT-4: Senior executives understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR012 answered "no" raises the training issue for physical and cybersecurity
                // personnel.
                case NistIssueType.NotAware_PR_AT_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotAware_PR_AT_5";
                        bool detected = false;
                        Survey.Model.Topic nist231 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR012").FirstOrDefault();
                        // A missing PR012 topic leaves detected false.
                        if (nist231 != null && nist231.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Awareness and Training - Physical and Cybersecurity Personnel";
                            issueDetail.Issue = "Physical and cybersecurity personnel do not receive enhanced cybersecurity awareness education and training describing their roles and responsibilities";
                            issueDetail.Recommendation = "Ensure physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities.";
                            issueDetail.Cfr = @"PR.AT-5: Physical and cybersecurity personnel understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR012 answered yes with no note and no attachment, the last of the awareness
                // evidence checks.
                case NistIssueType.MissingEvidence_PR_AT_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_AT_5";
                        bool detected = false;
                        Survey.Model.Topic nist233 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR012").FirstOrDefault();
                        // Example: "Yes" with one attachment passes; "Yes" with nothing is
                        // flagged.
                        if (nist233 != null && nist233.Response.ToLower() == "yes" && string.IsNullOrWhiteSpace(nist233.GetNote()) && nist233.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Awareness and Training - Physical and Cybersecurity Personnel";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.AT-5.";
                            issueDetail.Recommendation = "Please note or attach any logs or reference to training materials used in the NIST CSF - Protect Worksheet for PR.AT-5.";
                            issueDetail.Cfr = @"PR.AT-5: Physical and cybersecurity personnel understand their roles and responsibilities";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR013 answered "no" raises the data-at-rest issue. The local name nist233
                // repeats the previous case's but refers to PR013.
                case NistIssueType.NotProtected_PR_DS_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotProtected_PR_DS_1";
                        bool detected = false;
                        Survey.Model.Topic nist233 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR013").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist233 != null && nist233.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Data-at-rest";
                            issueDetail.Issue = "The organization does not protect data-at-rest.";
                            issueDetail.Recommendation = "Establish and document a methodology to protect data-at-rest.";
                            issueDetail.Cfr = @"PR.DS-1: Data-at-rest is protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR013 answered yes with a blank or missing PR013.A follow-up.
                case NistIssueType.MissingEvidence_PR_DS_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_1";
                        bool detected = false;
                        Survey.Model.Topic nist235 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR013").FirstOrDefault();
                        // The follow-up is read only after a yes.
                        if (nist235 != null && nist235.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist236 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR013.A").FirstOrDefault();
                            // Example: PR013.A "full-disk encryption" clears it, while an empty
                            // PR013.A sets detected.
                            if (nist236 == null || string.IsNullOrWhiteSpace(nist236.Response))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Data-at-rest";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-1.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.DS-1 the methodology used in your organization to protect data-at-rest.";
                            issueDetail.Cfr = @"PR.DS-1: Data-at-rest is protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR014 answered "no" raises the data-in-transit issue.
                case NistIssueType.NotProtected_PR_DS_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotProtected_PR_DS_2";
                        bool detected = false;
                        Survey.Model.Topic nist237 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR014").FirstOrDefault();
                        // A missing PR014 topic leaves detected false.
                        if (nist237 != null && nist237.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Data-in-transit";
                            issueDetail.Issue = "The organization does not protect data-in-transit.";
                            issueDetail.Recommendation = "Establish and document a methodology to protect data-in-transit.";
                            issueDetail.Cfr = @"PR.DS-2: Data-in-transit is protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR014 answered yes with a blank or missing PR014.A follow-up.
                case NistIssueType.MissingEvidence_PR_DS_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_2";
                        bool detected = false;
                        Survey.Model.Topic nist239 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR014").FirstOrDefault();
                        // A no or blank PR014 answer skips the follow-up entirely.
                        if (nist239 != null && nist239.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist240 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR014.A").FirstOrDefault();
                            // Only the follow-up's Response text counts here, not its attachments.
                            if (nist240 == null || string.IsNullOrWhiteSpace(nist240.Response))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Data-in-transit";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-2.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.DS-2 the methodology used in your organization to protect data-in-transit.";
                            issueDetail.Cfr = @"PR.DS-2: Data-in-transit is protected";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR015 answered "no" raises the asset-disposition issue.
                case NistIssueType.NotManaged_PR_DS_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotManaged_PR_DS_3";
                        bool detected = false;
                        Survey.Model.Topic nist241 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR015").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist241 != null && nist241.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Asset Removal, Transfers, and Disposition";
                            issueDetail.Issue = "The organization does not manage assets throughout removal, transfers, and disposition.";
                            issueDetail.Recommendation = "Establish and document a methodology to formally manage assets throughout removal, transfers, and disposition.";
                            issueDetail.Cfr = @"PR.DS-3: Assets are formally managed throughout removal, transfers, and disposition";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR015 answered yes with a blank or missing PR015.A follow-up.
                case NistIssueType.MissingEvidence_PR_DS_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_3";
                        bool detected = false;
                        Survey.Model.Topic nist243 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR015").FirstOrDefault();
                        // Follow-up read only after a yes.
                        if (nist243 != null && nist243.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist229 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR015.A").FirstOrDefault();
                            // Example: a missing PR015.A topic sets detected, as does one with
                            // only spaces.
                            if (nist229 == null || string.IsNullOrWhiteSpace(nist229.Response))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Asset Removal, Transfers, and Disposition";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-3.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.DS-3 the methodology used in your organization to formally manage assets throughout removal, transfers, and disposition.";
                            issueDetail.Cfr = @"PR.DS-3: Assets are formally managed throughout removal, transfers, and disposition";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR016 answered "no" raises the capacity-monitoring issue; the switch has no
                // evidence check for PR016.
                case NistIssueType.NotMonitored_PR_DS_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMonitored_PR_DS_4";
                        bool detected = false;
                        Survey.Model.Topic nist245 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR016").FirstOrDefault();
                        // A missing PR016 topic leaves detected false.
                        if (nist245 != null && nist245.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Data Capacity Monitoring";
                            issueDetail.Issue = "The organization does not employ a monitoring system to ensure adequate disk and storage is available to ensure data availability.";
                            issueDetail.Recommendation = "Deploy a monitoring system to ensure adequate disk and storage is available to ensure data availability.";
                            issueDetail.Cfr = @"PR.DS-4: Adequate capacity to ensure availability is maintained";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR017 answered "no" raises the firewall issue.
                case NistIssueType.NotFirewalled_PR_DS_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotFirewalled_PR_DS_5";
                        bool detected = false;
                        Survey.Model.Topic nist247 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR017").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist247 != null && nist247.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Firewall";
                            issueDetail.Issue = "The organization does not deploy firewalls between the internal network and all externally facing network connections.";
                            issueDetail.Recommendation = "Deploy firewalls between the internal network and all externally facing network connections.";
                            issueDetail.Cfr = @"PR.DS-5: Protections against data leaks are implemented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR018 answered "no" raises the software-integrity issue.
                case NistIssueType.NotChecked_PR_DS_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotChecked_PR_DS_6";
                        bool detected = false;
                        Survey.Model.Topic nist248 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR018").FirstOrDefault();
                        // A missing PR018 topic is not flagged.
                        if (nist248 != null && nist248.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Integrity Checking Mechanisms";
                            issueDetail.Issue = "The organization does not employ integrity checking mechanisms to verify software, firmware, and information integrity.";
                            issueDetail.Recommendation = "Employ integrity checking mechanisms to verify software, firmware, and information integrity.";
                            issueDetail.Cfr = @"PR.DS-6: Integrity checking mechanisms are used to verify software, firmware, and information integrity";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR018 answered yes, and the PR018.A follow-up has neither text nor attachments.
                case NistIssueType.MissingEvidence_PR_DS_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_6";
                        bool detected = false;
                        Survey.Model.Topic nist250 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR018").FirstOrDefault();
                        // Follow-up read only after a yes.
                        if (nist250 != null && nist250.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist251 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR018.A").FirstOrDefault();
                            // Here a follow-up attachment alone is enough. Response "" with one
                            // attachment is not detected, Response "" with none is detected, and a
                            // missing follow-up is detected.
                            if (nist251 == null || (string.IsNullOrWhiteSpace(nist251.Response) && nist251.Attachments.Count == 0))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Integrity Checking Mechanisms";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-6.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.DS-6 the integrity checking mechanisms to verify software, firmware, and information integrity.";
                            issueDetail.Cfr = @"PR.DS-6: Integrity checking mechanisms are used to verify software, firmware, and information integrity";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR019 answered "no" raises the issue about separating development and testing
                // from production.
                case NistIssueType.NotSeparated_PR_DS_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotSeparated_PR_DS_7";
                        bool detected = false;
                        Survey.Model.Topic nist252 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR019").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist252 != null && nist252.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Separation of Development/Testing from Production Environments";
                            issueDetail.Issue = "The development and testing environment(s) are not separated from the production environment.";
                            issueDetail.Recommendation = "Ensure the development and testing environment(s) are separated from the production environment.";
                            issueDetail.Cfr = @"PR.DS-7: The development and testing environment(s) are separate from the production environment";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR019 answered yes with nothing attached on PR019 itself; there is no follow-up
                // topic here.
                case NistIssueType.MissingEvidence_PR_DS_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_7";
                        bool detected = false;
                        Survey.Model.Topic nist254 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR019").FirstOrDefault();
                        // Example: "Yes" with zero attachments sets detected.
                        if (nist254 != null && nist254.Response.ToLower() == "yes" && nist254.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Separation of Development/Testing from Production Environments";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-7.";
                            issueDetail.Recommendation = "Please attach a network diagram to NIST CSF - Protect Worksheet for PR.DS-7 depicting components of the development/testing environment and production environment.";
                            issueDetail.Cfr = @"PR.DS-7: The development and testing environment(s) are separate from the production environment";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR020 answered "no" raises the hardware-integrity issue.
                case NistIssueType.NotChecked_PR_DS_8:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotChecked_PR_DS_8";
                        bool detected = false;
                        Survey.Model.Topic nist256 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR020").FirstOrDefault();
                        // A missing PR020 topic leaves detected false.
                        if (nist256 != null && nist256.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Hardware Integrity Checking Mechanisms";
                            issueDetail.Issue = "The organization does not employ integrity checking mechanisms to verify hardware integrity.";
                            issueDetail.Recommendation = "Employ integrity checking mechanisms to verify hardware integrity.";
                            issueDetail.Cfr = @"PR.DS-8: Integrity checking mechanisms are used to verify hardware integrity";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR020 answered yes, and the PR020.A follow-up has neither text nor attachments.
                case NistIssueType.MissingEvidence_PR_DS_8:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_DS_8";
                        bool detected = false;
                        Survey.Model.Topic nist258 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR020").FirstOrDefault();
                        // The follow-up is not read unless PR020 is yes.
                        if (nist258 != null && nist258.Response.ToLower() == "yes")
                        {
                            Survey.Model.Topic nist259 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyProtect, "PR020.A").FirstOrDefault();
                            // Same rule as PR018.A: text or one attachment on the follow-up clears
                            // it.
                            if (nist259 == null || (string.IsNullOrWhiteSpace(nist259.Response) && nist259.Attachments.Count == 0))
                            {
                                detected = true;
                            }
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Hardware Integrity Checking Mechanisms";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.DS-8.";
                            issueDetail.Recommendation = "Please describe in the NIST CSF - Protect Worksheet for PR.DS-8 the integrity checking mechanisms are used to verify hardware integrity";
                            issueDetail.Cfr = @"PR.DS-8: Integrity checking mechanisms are used to verify hardware integrity";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR021 answered "no" raises the baseline-configuration issue.
                case NistIssueType.NotCreated_PR_IP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCreated_PR_IP_1";
                        bool detected = false;
                        Survey.Model.Topic nist260 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR021").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist260 != null && nist260.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Information Technology/Industrial Control Systems";
                            issueDetail.Issue = "The organization has not created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality).";
                            issueDetail.Recommendation = "Create and maintain a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)";
                            issueDetail.Cfr = @"PR.IP-1: A baseline configuration of information technology/industrial control systems is created and maintained incorporating security principles (e.g. concept of least functionality)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR021 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_1";
                        bool detected = false;
                        Survey.Model.Topic nist262 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR021").FirstOrDefault();
                        // A note does not clear this; only attachments count.
                        if (nist262 != null && nist262.Response.ToLower() == "yes" && nist262.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Information Technology/Industrial Control Systems";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-1.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-1.";
                            issueDetail.Cfr = @"PR.IP-1: A baseline configuration of information technology/industrial control systems is created and maintained incorporating security principles (e.g. concept of least functionality)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR022 answered "no" raises the development-life-cycle issue.
                case NistIssueType.NotImplemented_PR_IP_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotImplemented_PR_IP_2";
                        bool detected = false;
                        Survey.Model.Topic nist264 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR022").FirstOrDefault();
                        // A missing PR022 topic leaves detected false.
                        if (nist264 != null && nist264.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "System Development Life Cycle";
                            issueDetail.Issue = "The organization has not implemented a System Development Life Cycle to manage systems.";
                            issueDetail.Recommendation = "Implement a System Development Life Cycle to manage systems.";
                            issueDetail.Cfr = @"PR.IP-2: A System Development Life Cycle to manage systems is implemented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR022 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_IP_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_2";
                        bool detected = false;
                        Survey.Model.Topic nist266 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR022").FirstOrDefault();
                        // Example: "YES" with zero attachments sets detected.
                        if (nist266 != null && nist266.Response.ToLower() == "yes" && nist266.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - System Development Life Cycle";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-2.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-2.";
                            issueDetail.Cfr = @"PR.IP-2: A System Development Life Cycle to manage systems is implemented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR023 answered "no" raises the change-control issue.
                case NistIssueType.NotControlled_PR_IP_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotControlled_PR_IP_3";
                        bool detected = false;
                        Survey.Model.Topic nist268 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR023").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist268 != null && nist268.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Configuration Change Control Processes";
                            issueDetail.Issue = "The organization does not have configuration change control processes in place.";
                            issueDetail.Recommendation = "Implement and document configuration change control processes.";
                            issueDetail.Cfr = @"PR.IP-3: Configuration change control processes are in place";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR023 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_3";
                        bool detected = false;
                        Survey.Model.Topic nist270 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR023").FirstOrDefault();
                        // Attachments alone decide.
                        if (nist270 != null && nist270.Response.ToLower() == "yes" && nist270.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Configuration Change Control Processes";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-3.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-3.";
                            issueDetail.Cfr = @"PR.IP-3: Configuration change control processes are in place";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR024 answered "no" raises the backup issue. The enum member name is used as
                // spelled.
                case NistIssueType.NotBackedup_PR_IP_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotBackedup_PR_IP_4";
                        bool detected = false;
                        Survey.Model.Topic nist272 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR024").FirstOrDefault();
                        // A missing PR024 topic is not flagged.
                        if (nist272 != null && nist272.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Information Backups";
                            issueDetail.Issue = "Backups of information are not conducted, maintained, and tested.";
                            issueDetail.Recommendation = "Ensure backups of information are not conducted, maintained, and tested.";
                            issueDetail.Cfr = @"PR.IP-4: Backups of information are conducted, maintained, and tested";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR024 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_4";
                        bool detected = false;
                        Survey.Model.Topic nist274 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR024").FirstOrDefault();
                        // Example: "Yes" plus one attachment passes.
                        if (nist274 != null && nist274.Response.ToLower() == "yes" && nist274.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Information Backups";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-4.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-4 demonstrating that backups of information are conducted, maintained, and tested.";
                            issueDetail.Cfr = @"PR.IP-4: Backups of information are conducted, maintained, and tested";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR025 answered "no" raises the physical-operating-environment issue.
                case NistIssueType.NoPolicy_PR_IP_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoPolicy_PR_IP_5";
                        bool detected = false;
                        Survey.Model.Topic nist276 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR025").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist276 != null && nist276.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Physical Operating Environment";
                            issueDetail.Issue = "Policy and regulations regarding the physical operating environment for organizational assets are not met.";
                            issueDetail.Recommendation = "Ensure policy and regulations regarding the physical operating environment for organizational assets are met.";
                            issueDetail.Cfr = @"PR.IP-5: Policy and regulations regarding the physical operating environment for organizational assets are met";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR025 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_IP_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_5";
                        bool detected = false;
                        Survey.Model.Topic nist278 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR025").FirstOrDefault();
                        // Only Attachments.Count is tested after the yes.
                        if (nist278 != null && nist278.Response.ToLower() == "yes" && nist278.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Physical Operating Environment";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-5.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-5 ensuring policy and regulations regarding the physical operating environment for organizational assets are met.";
                            issueDetail.Cfr = @"PR.IP-5: Policy and regulations regarding the physical operating environment for organizational assets are met";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR026 answered "no" raises the data-destruction issue. The id string copies the
                // enum member's spelling exactly.
                case NistIssueType.NotDestoryed_PR_IP_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotDestoryed_PR_IP_6";
                        bool detected = false;
                        Survey.Model.Topic nist280 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR026").FirstOrDefault();
                        // A missing PR026 topic leaves detected false.
                        if (nist280 != null && nist280.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Data Destruction";
                            issueDetail.Issue = "Data is not destroyed according to policy.";
                            issueDetail.Recommendation = "Ensure data is not destroyed according to policy.";
                            issueDetail.Cfr = @"PR.IP-6: Data is destroyed according to policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR026 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_6:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_6";
                        bool detected = false;
                        Survey.Model.Topic nist282 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR026").FirstOrDefault();
                        // Example: "yes" with zero attachments sets detected.
                        if (nist282 != null && nist282.Response.ToLower() == "yes" && nist282.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Data Destruction";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-6.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-6 ensuring data is destroyed according to policy.";
                            issueDetail.Cfr = @"PR.IP-6: Data is destroyed according to policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR027 answered "no" raises the protection-process issue.
                case NistIssueType.NotImproved_PR_IP_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotImproved_PR_IP_7";
                        bool detected = false;
                        Survey.Model.Topic nist284 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR027").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist284 != null && nist284.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Protection Process Improvement";
                            issueDetail.Issue = "Protection processes are not regularly reviewed and improved.";
                            issueDetail.Recommendation = "Implement a policy and procedure to ensure protection processes are regularly reviewed and improved.";
                            issueDetail.Cfr = @"PR.IP-7: Protection processes are improved";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR027 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_7:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_7";
                        bool detected = false;
                        Survey.Model.Topic nist286 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR027").FirstOrDefault();
                        // Notes are not consulted here.
                        if (nist286 != null && nist286.Response.ToLower() == "yes" && nist286.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Protection Process Improvement";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-7.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-7 demonstrating how protection processes are improved.";
                            issueDetail.Cfr = @"PR.IP-7: Protection processes are improved";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR028 answered "no" raises the issue about sharing the effectiveness of
                // protection.
                case NistIssueType.NotShared_PR_IP_8:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotShared_PR_IP_8";
                        bool detected = false;
                        Survey.Model.Topic nist288 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR028").FirstOrDefault();
                        // A missing PR028 topic is not flagged.
                        if (nist288 != null && nist288.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Protection Technology Effectiveness Not Shared";
                            issueDetail.Issue = "The effectiveness of protection technologies is not shared.";
                            issueDetail.Recommendation = "Implement a policy and procedure to ensure the effectiveness of protection technologies is shared.";
                            issueDetail.Cfr = @"PR.IP-8: Effectiveness of protection technologies is shared ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR028 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_IP_8:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_8";
                        bool detected = false;
                        Survey.Model.Topic nist290 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR028").FirstOrDefault();
                        // Example: "Yes" and one file passes.
                        if (nist290 != null && nist290.Response.ToLower() == "yes" && nist290.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Protection Technology Effectiveness Shared";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-8.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-8 demonstrating how the effectiveness of protection technologies is shared.";
                            issueDetail.Cfr = @"PR.IP-8: Effectiveness of protection technologies is shared ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR029 answered "no" raises the response-and-recovery-plan issue.
                case NistIssueType.NoPlans_PR_IP_9:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoPlans_PR_IP_9";
                        bool detected = false;
                        Survey.Model.Topic nist292 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR029").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist292 != null && nist292.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response and Recovery Plans";
                            issueDetail.Issue = "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are not in place and managed.";
                            issueDetail.Recommendation = "Put in place and manage response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery).";
                            issueDetail.Cfr = @"PR.IP-9: Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are not in place and managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR029 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_9:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_9";
                        bool detected = false;
                        Survey.Model.Topic nist294 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR029").FirstOrDefault();
                        // Attachments alone decide after a yes.
                        if (nist294 != null && nist294.Response.ToLower() == "yes" && nist294.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Response and Recovery Plans";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-9.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-9 demonstrating that response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed.";
                            issueDetail.Cfr = @"PR.IP-9: Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are not in place and managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR030 answered "no" raises the plan-testing issue.
                case NistIssueType.NoTesting_PR_IP_10:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoTesting_PR_IP_10";
                        bool detected = false;
                        Survey.Model.Topic nist296 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR030").FirstOrDefault();
                        // A missing PR030 topic leaves detected false.
                        if (nist296 != null && nist296.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response and Recovery Plan Testing";
                            issueDetail.Issue = "Response and recovery plans regularly tested.";
                            issueDetail.Recommendation = "Regularly test response and recovery plans.";
                            issueDetail.Cfr = @"PR.IP-10: Response and recovery plans are tested";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR030 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_10:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_10";
                        bool detected = false;
                        Survey.Model.Topic nist298 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR030").FirstOrDefault();
                        // Example: "YES" with an empty list sets detected.
                        if (nist298 != null && nist298.Response.ToLower() == "yes" && nist298.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Response and Recovery Plan Testing";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-10.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-10 demonstrating that response and recovery plans are regularly tested.";
                            issueDetail.Cfr = @"PR.IP-10: Response and recovery plans are tested";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR031 answered "no" raises the human-resources-practices issue.
                case NistIssueType.NoPractices_PR_IP_11:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoPractices_PR_IP_11";
                        bool detected = false;
                        Survey.Model.Topic nist300 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR031").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist300 != null && nist300.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Human Resources Practices";
                            issueDetail.Issue = "Cybersecurity is not included in human resources practices (e.g., deprovisioning, personnel screening).";
                            issueDetail.Recommendation = "Include cybersecurity in human resources practices (e.g., deprovisioning, personnel screening).";
                            issueDetail.Cfr = @"PR.IP-11: Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR031 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_IP_11:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_11";
                        bool detected = false;
                        Survey.Model.Topic nist302 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR031").FirstOrDefault();
                        // A note is not accepted in place of a file.
                        if (nist302 != null && nist302.Response.ToLower() == "yes" && nist302.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Human Resources Practices";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-11.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-11 demonstrating that Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening).";
                            issueDetail.Cfr = @"PR.IP-11: Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR032 answered "no" raises the vulnerability-management-plan issue.
                case NistIssueType.NoPlan_PR_IP_12:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoPlan_PR_IP_12";
                        bool detected = false;
                        Survey.Model.Topic nist304 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR032").FirstOrDefault();
                        // A missing PR032 topic is not flagged.
                        if (nist304 != null && nist304.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Vulnerability Management Plan";
                            issueDetail.Issue = "A vulnerability management plan is not developed and implemented";
                            issueDetail.Recommendation = "Develop and implement a vulnerability management plan.";
                            issueDetail.Cfr = @"PR.IP-12: A vulnerability management plan is developed and implemented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR032 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_IP_12:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_IP_12";
                        bool detected = false;
                        Survey.Model.Topic nist306 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR032").FirstOrDefault();
                        // Example: "Yes" with one attachment passes.
                        if (nist306 != null && nist306.Response.ToLower() == "yes" && nist306.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Vulnerability Management Plan";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.IP-12.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.IP-12 demonstrating that a vulnerability management plan is developed and implemented.";
                            issueDetail.Cfr = @"PR.IP-12: A vulnerability management plan is developed and implemented";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR033 answered "no" raises the maintenance-and-repair issue.
                case NistIssueType.NoMaintenance_PR_MA_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoMaintenance_PR_MA_1";
                        bool detected = false;
                        Survey.Model.Topic nist308 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR033").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist308 != null && nist308.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Maintenance and Repair of Organizational Assets";
                            issueDetail.Issue = "Maintenance and repair of organizational assets are not performed and logged, with approved and controlled tools.";
                            issueDetail.Recommendation = "Perform and log maintenance and repair of organizational assets with approved and controlled tools";
                            issueDetail.Cfr = @"PR.MA-1: Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR033 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_MA_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_MA_1";
                        bool detected = false;
                        Survey.Model.Topic nist310 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR033").FirstOrDefault();
                        // Only Attachments.Count is tested after the yes.
                        if (nist310 != null && nist310.Response.ToLower() == "yes" && nist310.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Maintenance and Repair of Organizational Assets";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.MA-1.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.MA-1 demonstrating that maintenance and repair of organizational assets are performed and logged, with approved and controlled tools.";
                            issueDetail.Cfr = @"PR.MA-1: Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR034 answered "no" raises the remote-maintenance issue.
                case NistIssueType.NoMaintenance_PR_MA_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoMaintenance_PR_MA_2";
                        bool detected = false;
                        Survey.Model.Topic nist312 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR034").FirstOrDefault();
                        // A missing PR034 topic leaves detected false.
                        if (nist312 != null && nist312.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Remote Maintenance of Organizational Assets";
                            issueDetail.Issue = "Remote maintenance of organizational assets is not approved, logged, and performed in a manner that prevents unauthorized access.";
                            issueDetail.Recommendation = "Approve, log, and perform remote maintenance of organizational assets in a manner that prevents unauthorized access";
                            issueDetail.Cfr = @"PR.MA-2: Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR034 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_MA_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_MA_2";
                        bool detected = false;
                        Survey.Model.Topic nist314 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR034").FirstOrDefault();
                        // Example: "yes" with zero attachments sets detected.
                        if (nist314 != null && nist314.Response.ToLower() == "yes" && nist314.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Remote Maintenance of Organizational Assets";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.MA-2.";
                            issueDetail.Recommendation = "Please attach supporting evidence to NIST CSF - Protect Worksheet for PR.MA-2 demonstrating that remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access.";
                            issueDetail.Cfr = @"PR.MA-2: Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR036 answered "no" raises the audit-log issue.
                case NistIssueType.NoLogs_PR_PT_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoLogs_PR_PT_1";
                        bool detected = false;
                        Survey.Model.Topic nist316 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR036").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist316 != null && nist316.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Audit/log Records";
                            issueDetail.Issue = "Audit/log records are not determined, documented, implemented, and reviewed in accordance with policy.";
                            issueDetail.Recommendation = "Determine, document, implement, and review audit/log records in accordance with policy.";
                            issueDetail.Cfr = @"PR.PT-1: Audit/log records are determined, documented, implemented, and reviewed in accordance with policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR036 answered yes with nothing attached.
                case NistIssueType.MissingEvidence_PR_PT_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_PT_1";
                        bool detected = false;
                        Survey.Model.Topic nist318 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR036").FirstOrDefault();
                        // Attachments alone decide.
                        if (nist318 != null && nist318.Response.ToLower() == "yes" && nist318.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Audit/log Records";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.PT-1.";
                            issueDetail.Recommendation = "Please attach a copy of the relevant Policy and Procedures along with supporting evidence to NIST CSF - Protect Worksheet for PR.PT-1 demonstrating that audit/log records are determined, documented, implemented, and reviewed in accordance with policy.";
                            issueDetail.Cfr = @"PR.PT-1: Audit/log records are determined, documented, implemented, and reviewed in accordance with policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR037 answered "no" raises the removable-media issue.
                case NistIssueType.NotProtected_PR_PT_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotProtected_PR_PT_2";
                        bool detected = false;
                        Survey.Model.Topic nist320 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR037").FirstOrDefault();
                        // A missing PR037 topic is not flagged.
                        if (nist320 != null && nist320.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Removable Media";
                            issueDetail.Issue = "Removable media is not protected and its use restricted according to policy.";
                            issueDetail.Recommendation = "Protect removable media and restrict its use according to policy.";
                            issueDetail.Cfr = @"PR.PT-2: Removable media is protected and its use restricted according to policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // PR037 answered yes with no attachments.
                case NistIssueType.MissingEvidence_PR_PT_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_PT_2";
                        bool detected = false;
                        Survey.Model.Topic nist322 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR037").FirstOrDefault();
                        // Example: "Yes" plus one file passes.
                        if (nist322 != null && nist322.Response.ToLower() == "yes" && nist322.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Removable Media";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.PT-2.";
                            issueDetail.Recommendation = "Please attach a copy of the relevant Policy and Procedures along with supporting evidence to NIST CSF - Protect Worksheet for PR.PT-2 demonstrating that removable media is protected and its use restricted according to policy.";
                            issueDetail.Cfr = @"PR.PT-2: Removable media is protected and its use restricted according to policy";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR038 answered "no" raises the least-functionality issue; the switch has no
                // evidence check for PR038.
                case NistIssueType.NotIncorporated_PR_PT_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotIncorporated_PR_PT_3";
                        bool detected = false;
                        Survey.Model.Topic nist324 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR038").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist324 != null && nist324.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Principle of Least Functionality";
                            issueDetail.Issue = "The principle of least functionality is not incorporated by configuring systems to provide only essential capabilities.";
                            issueDetail.Recommendation = "Incorporate the principle of least functionality by configuring systems to provide only essential capabilities.";
                            issueDetail.Cfr = @"PR.PT-3: The principle of least functionality is incorporated by configuring systems to provide only essential capabilities ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR039 answered "no" raises the communications-network issue; a yes is accepted
                // without an evidence check.
                case NistIssueType.NotProtected_PR_PT_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotProtected_PR_PT_4";
                        bool detected = false;
                        Survey.Model.Topic nist326 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR039").FirstOrDefault();
                        // A missing PR039 topic leaves detected false.
                        if (nist326 != null && nist326.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Communication and Control Networks";
                            issueDetail.Issue = "Communications and control networks are not protected.";
                            issueDetail.Recommendation = "Protect communications and control networks.";
                            issueDetail.Cfr = @"PR.PT-4: Communications and control networks are protected ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR040 answered "no" raises the resilience-mechanism issue.
                case NistIssueType.NotImplemented_PR_PT_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotImplemented_PR_PT_5";
                        bool detected = false;
                        Survey.Model.Topic nist328 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR040").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist328 != null && nist328.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Resilience Mechanisms";
                            issueDetail.Issue = "Mechanisms (e.g., failsafe, load balancing, hot swap) are not implemented to achieve resilience requirements in normal and adverse situations.";
                            issueDetail.Recommendation = "Implement mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations.";
                            issueDetail.Cfr = @"PR.PT-5: Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // PR040 answered yes with no attachments, the last Protect worksheet check.
                case NistIssueType.MissingEvidence_PR_PT_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_PR_PT_5";
                        bool detected = false;
                        Survey.Model.Topic nist330 = SurveyHelper.GetTopicWithId(nistSurveyProtect, "PR040").FirstOrDefault();
                        // Only attachments clear it, even though the recommendation asks for a
                        // note.
                        if (nist330 != null && nist330.Response.ToLower() == "yes" && nist330.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Resilience Mechanisms";
                            issueDetail.Issue = "Missing supporting evidence for compliance with PR.PT-5.";
                            issueDetail.Recommendation = "Please note the types of resilience mechanisms that are implemented in NIST CSF - Protect Worksheet for PR.PT-5.";
                            issueDetail.Cfr = @"PR.PT-5: Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // The first Recover worksheet check: RC001 answered "no".
                case NistIssueType.NotWritten_RC_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotWritten_RC_RP_1";
                        bool detected = false;
                        // Reads nistSurveyRecover, which the guard at the top requires.
                        Survey.Model.Topic nist454 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC001").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist454 != null && nist454.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Written Recovery Plan";
                            issueDetail.Issue = "The organization does not have a written recovery plan.";
                            issueDetail.Recommendation = "Document in writing recovery plan to be executed during and after a cybersecurity incident.";
                            issueDetail.Cfr = @"RC.RP-1: Recovery plan is executed during or after a cybersecurity incident ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RC001 answered yes with no attachments.
                case NistIssueType.MissingEvidence_RC_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_RC_RP_1";
                        bool detected = false;
                        Survey.Model.Topic nist456 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC001").FirstOrDefault();
                        // Example: "Yes" with zero attachments sets detected.
                        if (nist456 != null && nist456.Response.ToLower() == "yes" && nist456.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Written Recovery Plan";
                            issueDetail.Issue = "Missing supporting evidence for compliance with RC.RP-1.";
                            issueDetail.Recommendation = "Please attach the written recovery plan to NIST CSF - Recover Worksheet for RC.RP-1.";
                            issueDetail.Cfr = @"RC.RP-1: Recovery plan is executed during or after a cybersecurity incident";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RC001.A answered "no". Unlike the Protect follow-up cases, the follow-up is read
                // whatever RC001 says.
                case NistIssueType.NoExecution_RC_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoExecution_RC_RP_1";
                        bool detected = false;
                        // Uses the follow-up lookup for the ".A" id. A missing follow-up topic
                        // leaves detected false.
                        Survey.Model.Topic nist458 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyRecover, "RC001.A").FirstOrDefault();
                        // Example: RC001.A "No" sets detected, while "yes" or blank does not.
                        if (nist458 != null && nist458.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Recovery Plan Execution";
                            issueDetail.Issue = "The recovery plan has not been or will not be executed during or after a cybersecurity incident.";
                            issueDetail.Recommendation = "Ensure the recovery plan will be executed during or after a cybersecurity incident.";
                            issueDetail.Cfr = @"RC.RP-1: Recovery plan is executed during or after a cybersecurity incident ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RC002 answered "no" raises the lessons-learned issue for recovery plans.
                case NistIssueType.NoLessons_RC_IM_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoLessons_RC_IM_1";
                        bool detected = false;
                        Survey.Model.Topic nist491 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC002").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist491 != null && nist491.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Recovery Plan Lessons Learned";
                            issueDetail.Issue = "Recovery plans do not incorporate lessons learned.";
                            issueDetail.Recommendation = "Ensure recovery plans incorporate lessons learned.";
                            issueDetail.Cfr = @"RC.IM-1: Recovery plans incorporate lessons learned";
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RC003 answered "no" raises the recovery-strategy update issue.
                case NistIssueType.NoUpdates_RC_IM_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoUpdates_RC_IM_2";
                        bool detected = false;
                        Survey.Model.Topic nist523 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC003").FirstOrDefault();
                        // A missing RC003 topic is not flagged.
                        if (nist523 != null && nist523.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Recovery Strategy Updates";
                            // The 90-day period is fixed text in the message only; no dates are
                            // checked in code.
                            issueDetail.Issue = "Recovery strategies were not reviewed and updated within the past 90 days.";
                            issueDetail.Recommendation = "Ensure recovery strategies are reviewed and updated at least every 90 days.";
                            issueDetail.Cfr = @"RC.IM-2: Recovery strategies are updated";
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // RC004 answered "no" raises the public-relations issue.
                case NistIssueType.NotManaged_RC_CO_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotManaged_RC_CO_1";
                        bool detected = false;
                        Survey.Model.Topic nist558 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC004").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist558 != null && nist558.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Public Relations Not Managed";
                            issueDetail.Issue = "Public relations are not considered and managed as part of the recovery strategy.";
                            issueDetail.Recommendation = "As part of the recovery strategy, public relations should be considered and managed.";
                            issueDetail.Cfr = @"RC.CO-1: Public relations are managed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RC005 answered "no" raises the reputation-repair issue. The enum member name is
                // used as spelled.
                case NistIssueType.NoRepaire_RC_CO_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoRepaire_RC_CO_2";
                        bool detected = false;
                        Survey.Model.Topic nist564 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC005").FirstOrDefault();
                        // A missing RC005 topic leaves detected false.
                        if (nist564 != null && nist564.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Reputation Repair";
                            issueDetail.Issue = "A program to repair reputation both internally and externally is not part of the recovery strategy.";
                            issueDetail.Recommendation = "As part of the recovery strategy, put in place a program to repair reputation both internally and externally";
                            issueDetail.Cfr = @"RC.CO-2: Reputation is repaired after an incident ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // RC006 answered "no", the last Recover worksheet check.
                case NistIssueType.NoCommunication_RC_CO_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoCommunication_RC_CO_3";
                        bool detected = false;
                        Survey.Model.Topic nist570 = SurveyHelper.GetTopicWithId(nistSurveyRecover, "RC006").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist570 != null && nist570.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Recovery Activity Communication";
                            issueDetail.Issue = "Recovery activities are not communicated to internal and external stakeholders as well as executive and management teams.";
                            issueDetail.Recommendation = "Ensure recovery activities are communicated to internal and external stakeholders as well as executive and management teams.";
                            issueDetail.Cfr = @"RC.CO-3: Recovery activities are communicated to internal and external stakeholders as well as executive and management teams";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // The first Respond worksheet check: RS001 answered "no". The guard at the top
                // does not require this worksheet, so nistSurveyRespond may be null here, and any
                // exception from the lookup is logged by the catch.
                case NistIssueType.NoPlan_RS_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoPlan_RS_RP_1";
                        bool detected = false;
                        Survey.Model.Topic nist630 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS001").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist630 != null && nist630.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Missing Written Response Plan";
                            issueDetail.Issue = "The organization does not have a written response plan.";
                            issueDetail.Recommendation = "Document in writing response plan to be executed during and after a cybersecurity incident.";
                            issueDetail.Cfr = @"RS.RP-1: Response plan is executed during or after an incident";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS001 answered yes with no attachments.
                case NistIssueType.MissingEvidence_RS_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.MissingEvidence_RS_RP_1";
                        bool detected = false;
                        Survey.Model.Topic nist632 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS001").FirstOrDefault();
                        // Example: "Yes" with one attachment passes.
                        if (nist632 != null && nist632.Response.ToLower() == "yes" && nist632.Attachments.Count == 0)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 80.
                            issueDetail.Probability = 80;
                            issueDetail.Score = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Title = "Missing Evidence - Written Response Plan";
                            issueDetail.Issue = "Missing supporting evidence for compliance with RC.RP-1.";
                            issueDetail.Recommendation = "Please attach the written response plan to NIST CSF - Respond Worksheet for RS.RP-1.";
                            issueDetail.Cfr = @"RS.RP-1: Response plan is executed during or after an incident";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS001.A answered "no", read through the follow-up lookup whatever RS001 says.
                case NistIssueType.NotExecuted_RS_RP_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotExecuted_RS_RP_1";
                        bool detected = false;
                        Survey.Model.Topic nist634 = SurveyHelper.GetTopicOrFollowupTopicWithId(nistSurveyRespond, "RS001.A").FirstOrDefault();
                        // A missing follow-up leaves detected false.
                        if (nist634 != null && nist634.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Execution";
                            issueDetail.Issue = "The response plan has not been or will not be executed during or after a cybersecurity incident.";
                            issueDetail.Recommendation = "Ensure the response plan will be executed during or after a cybersecurity incident.";
                            issueDetail.Cfr = @"RS.RP-1: Response plan is executed during or after an incident";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS002 answered "no" raises the issue about personnel knowing their roles.
                case NistIssueType.NoTraining_RS_CO_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoTraining_RS_CO_1";
                        bool detected = false;
                        Survey.Model.Topic nist636 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS002").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist636 != null && nist636.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Personnel Training";
                            issueDetail.Issue = "Personnel do not know their roles and order of operations when a response is needed.";
                            issueDetail.Recommendation = "Ensure personnel know their roles and order of operations when a response is needed.";
                            issueDetail.Cfr = @"RS.CO-1: Personnel know their roles and order of operations when a response is needed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS003 answered "no" raises the incident-reporting issue.
                case NistIssueType.NoReporting_RS_CO_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoReporting_RS_CO_2";
                        bool detected = false;
                        Survey.Model.Topic nist638 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS003").FirstOrDefault();
                        // A missing RS003 topic is not flagged.
                        if (nist638 != null && nist638.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Incident Reporting";
                            issueDetail.Issue = "Incidents are not reported consistent with established criteria.";
                            issueDetail.Recommendation = "Ensure incidents are reported consistent with established criteria.";
                            issueDetail.Cfr = @"RS.CO-2: Incidents are reported consistent with established criteria";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // RS004 answered "no" raises the information-sharing issue.
                case NistIssueType.NoSharing_RS_CO_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoSharing_RS_CO_3";
                        bool detected = false;
                        Survey.Model.Topic nist640 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS004").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist640 != null && nist640.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Information Sharing";
                            issueDetail.Issue = "Information is not shared consistent with response plan.";
                            issueDetail.Recommendation = "Ensure incident response information is shared consistent with response plan.";
                            issueDetail.Cfr = @"RS.CO-3: Information is shared consistent with response plans";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS005 answered "no" raises the stakeholder-coordination issue.
                case NistIssueType.NoCoordination_RS_CO_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoCoordination_RS_CO_4";
                        bool detected = false;
                        Survey.Model.Topic nist642 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS005").FirstOrDefault();
                        // A missing RS005 topic leaves detected false.
                        if (nist642 != null && nist642.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Coordination with Stakeholders";
                            issueDetail.Issue = "Coordination with stakeholders does not occurs consistent with response plans.";
                            issueDetail.Recommendation = "Ensure coordination with stakeholders occurs consistent with response plans.";
                            issueDetail.Cfr = @"RS.CO-4: Coordination with stakeholders occurs consistent with response plans";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // RS006 answered "no" raises the voluntary external-sharing issue.
                case NistIssueType.NoExternalStakeholderSharing_RS_CO_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoExternalStakeholderSharing_RS_CO_5";
                        bool detected = false;
                        Survey.Model.Topic nist644 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS006").FirstOrDefault();
                        // Exact lowercase match.
                        if (nist644 != null && nist644.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // Weighted 20, the lowest weight in this method, still positive so a
                            // fill returns true.
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;
                            issueDetail.Title = "Voluntary Information Sharing With External Stakeholders ";
                            issueDetail.Issue = "Voluntary information sharing does not occur with external stakeholders to achieve broader cybersecurity situational awareness.";
                            issueDetail.Recommendation = "Share information with external stakeholders to achieve broader cybersecurity situational awareness.";
                            issueDetail.Cfr = @"RS.CO-5: Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Reads row 0 of the RS007 table. The first cell holds a boolean, and false raises
                // the notification-investigation issue.
                case NistIssueType.NotInvestigated_RS_AN_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotInvestigated_RS_AN_1";
                        bool detected = false;
                        // The RS007 rows map in order to the five RS.AN cases: rows 0 to 4 give
                        // RS.AN-1 to RS.AN-5.
                        int rowIndex = 0;
                        Survey.Model.Topic nist646 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS007").FirstOrDefault();
                        // Each guard protects the next access, so a short table simply leaves
                        // detected false. The cast unboxes the cell value, so a null or non-bool
                        // value throws and is logged. Example: a cell holding false sets detected,
                        // and true leaves it clear.
                        if (nist646 != null && nist646.Table != null && nist646.Table.Rows != null && nist646.Table.Rows.Count > rowIndex && nist646.Table.Rows[rowIndex].Cells != null && nist646.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist646.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        // The table result goes through the same compensating-control call as the
                        // answer checks.
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Analysis - Notifications from detection systems not investigated ";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that notifications from detection systems are not investigated.";
                            issueDetail.Recommendation = "Ensure notifications from detection systems are investigated.";
                            issueDetail.Cfr = @"RS.AN-1: Notifications from detection systems are investigated ";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // Row 1 of RS007, about understanding incident impact.
                case NistIssueType.NotUnderstood_RS_AN_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotUnderstood_RS_AN_2";
                        bool detected = false;
                        // Index 1 needs at least two rows; with one row this case finds nothing.
                        int rowIndex = 1;
                        Survey.Model.Topic nist648 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS007").FirstOrDefault();
                        // Same guard chain and unboxing as row 0: only a stored false raises it.
                        if (nist648 != null && nist648.Table != null && nist648.Table.Rows != null && nist648.Table.Rows.Count > rowIndex && nist648.Table.Rows[rowIndex].Cells != null && nist648.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist648.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Analysis - Impact of the incident not understood ";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution showed that the impact of incidents was not understood.";
                            issueDetail.Recommendation = "Ensure impact of incidents are understood.";
                            issueDetail.Cfr = @"RS.AN-2: The impact of the incident is understood";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Row 2 of RS007, about performing forensics.
                case NistIssueType.NotPerformed_RS_AN_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotPerformed_RS_AN_3";
                        bool detected = false;
                        // Needs at least three rows in RS007.
                        int rowIndex = 2;
                        Survey.Model.Topic nist650 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS007").FirstOrDefault();
                        // A row with no cells fails the Count test and is not flagged.
                        if (nist650 != null && nist650.Table != null && nist650.Table.Rows != null && nist650.Table.Rows.Count > rowIndex && nist650.Table.Rows[rowIndex].Cells != null && nist650.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist650.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Analysis - Forensics not performed ";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that forensics are not performed.";
                            issueDetail.Recommendation = "Ensure forensics are performed in response to a cybersecurity incident.";
                            issueDetail.Cfr = @"RS.AN-3: Forensics are performed";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // Row 3 of RS007, about categorizing incidents.
                case NistIssueType.NotCategorized_RS_AN_4:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotCategorized_RS_AN_4";
                        bool detected = false;
                        // Needs at least four rows.
                        int rowIndex = 3;
                        Survey.Model.Topic nist652 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS007").FirstOrDefault();
                        // Only the first cell of the row is read; any further cells are ignored.
                        if (nist652 != null && nist652.Table != null && nist652.Table.Rows != null && nist652.Table.Rows.Count > rowIndex && nist652.Table.Rows[rowIndex].Cells != null && nist652.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist652.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Analysis - Incidents not categorized consistent with response plans";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that incidents are not categorized consistent with response plans.";
                            issueDetail.Recommendation = "Ensure incidents are categorized consistent with response plans.";
                            issueDetail.Cfr = @"RS.AN-4: Incidents are categorized consistent with response plans";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // Row 4 of RS007, about handling disclosed vulnerabilities.
                case NistIssueType.NoResponse_RS_AN_5:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NoResponse_RS_AN_5";
                        bool detected = false;
                        // Needs all five rows to be present.
                        int rowIndex = 4;
                        Survey.Model.Topic nist654 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS007").FirstOrDefault();
                        // Example: with five rows and row 4's first cell false, detected is set.
                        if (nist654 != null && nist654.Table != null && nist654.Table.Rows != null && nist654.Table.Rows.Count > rowIndex && nist654.Table.Rows[rowIndex].Cells != null && nist654.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist654.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Analysis - Vulnerability Disclosure Response";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that processes are not established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)";
                            issueDetail.Recommendation = "Ensure processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers).";
                            issueDetail.Cfr = @"RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // Reads row 0 of the RS008 table; a false first cell raises the containment issue.
                case NistIssueType.NotContained_RS_MI_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotContained_RS_MI_1";
                        bool detected = false;
                        // The RS008 rows 0 to 2 map in order to RS.MI-1 to RS.MI-3.
                        int rowIndex = 0;
                        Survey.Model.Topic nist658 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS008").FirstOrDefault();
                        // Same guard chain and unboxing as the RS007 cases; a null cell value
                        // throws into the catch.
                        if (nist658 != null && nist658.Table != null && nist658.Table.Rows != null && nist658.Table.Rows.Count > rowIndex && nist658.Table.Rows[rowIndex].Cells != null && nist658.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist658.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Mitigation - Incidents Not Contained";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that incidents are not contained.";
                            issueDetail.Recommendation = "Ensure cybersecurity incidents are contained.";
                            issueDetail.Cfr = @"RS.MI-1: Incidents are contained";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // Row 1 of RS008, about mitigating incidents.
                case NistIssueType.NotMitigated_RS_MI_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMitigated_RS_MI_2";
                        bool detected = false;
                        // Needs at least two rows in RS008.
                        int rowIndex = 1;
                        Survey.Model.Topic nist660 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS008").FirstOrDefault();
                        // Only a stored false sets detected.
                        if (nist660 != null && nist660.Table != null && nist660.Table.Rows != null && nist660.Table.Rows.Count > rowIndex && nist660.Table.Rows[rowIndex].Cells != null && nist660.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist660.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Mitigation - Incidents Not Mitigated";
                            issueDetail.Issue = "A review the organization's response plan or recent response plan execution found that incidents are not mitigated.";
                            issueDetail.Recommendation = "Ensure cybersecurity incidents are mitigated.";
                            issueDetail.Cfr = @"RS.MI-2: Incidents are mitigated";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // Row 2 of RS008, about newly identified vulnerabilities.
                case NistIssueType.NotMitigated_RS_MI_3:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotMitigated_RS_MI_3";
                        bool detected = false;
                        // Needs at least three rows.
                        int rowIndex = 2;
                        Survey.Model.Topic nist662 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS008").FirstOrDefault();
                        // Example: a three-row table with row 2's first cell true leaves detected
                        // false.
                        if (nist662 != null && nist662.Table != null && nist662.Table.Rows != null && nist662.Table.Rows.Count > rowIndex && nist662.Table.Rows[rowIndex].Cells != null && nist662.Table.Rows[rowIndex].Cells.Count > 0 && ((bool)nist662.Table.Rows[rowIndex].Cells[0].Value) == false)
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Incident Mitigation - Newly identified vulnerabilities";
                            issueDetail.Issue = "A review of the organization's response plan or recent response plan execution found that newly identified vulnerabilities are not mitigated or documented as accepted risks.";
                            issueDetail.Recommendation = "Ensure newly identified vulnerabilities are mitigated or documented as accepted risks.";
                            issueDetail.Cfr = @"RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks";
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                // RS009 answered "no" raises the lessons-learned issue for response plans.
                case NistIssueType.NotLearned_RS_IM_1:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotLearned_RS_IM_1";
                        bool detected = false;
                        Survey.Model.Topic nist679 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS009").FirstOrDefault();
                        // Exact lowercase match on "no".
                        if (nist679 != null && nist679.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Plan Lessons Learned";
                            issueDetail.Issue = "Response plans do not incorporate lessons learned.";
                            issueDetail.Recommendation = "Ensure response plans incorporate lessons learned.";
                            issueDetail.Cfr = @"RS.IM-1: Response plans incorporate lessons learned";
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;

                // RS010 answered "no", the last Respond worksheet check.
                case NistIssueType.NotUpdated_RS_IM_2:
                    try
                    {
                        string nistIssueTypeId = "NistIssueType.NotUpdated_RS_IM_2";
                        bool detected = false;
                        Survey.Model.Topic nist710 = SurveyHelper.GetTopicWithId(nistSurveyRespond, "RS010").FirstOrDefault();
                        // A missing RS010 topic leaves detected false.
                        if (nist710 != null && nist710.Response.ToLower() == "no")
                        {
                            detected = true;
                        }
                        SetIssueDetectedAndMitigatedEntries(compensatingControlWorksheet, nistIssueTypeId, ref detected, mitigatedItemsDetails, dontMitigate);

                        if (detected || DEBUG)
                        {
                            issueDetail.IssueCodeId = nistIssueTypeId;
                            // 100.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Title = "Response Strategy Updates";
                            // The 90-day period is part of the message text only; the code checks
                            // no dates.
                            issueDetail.Issue = "Response strategies were not reviewed and updated within the past 90 days.";
                            issueDetail.Recommendation = "Ensure response strategies are reviewed and updated at least every 90 days.";
                            issueDetail.Cfr = @"RS.IM-2: Response strategies are updated";
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
            }


            // Reset here, so nothing a case did to ret carries over; only Score decides the
            // result.
            ret = false;
            // Every filled case writes a positive Score (20, 80, 90 or 100), so a detection or a
            // DEBUG fill gives true. The test reads whatever Score the detail holds, including a
            // value set before this call.
            if (issueDetail.Score > 0)
            {
                ret = true;
            }

            // The boolean is the only result apart from issueDetail, whose written fields reach
            // the caller through the ref parameter.
            return ret;
        }
    }
}
