/*
 * Decides whether one CMMC Level 1 issue applies to the current assessment and, when it does,
 * fills the caller's issue detail with a code id, title, issue and recommendation text, a Cfr
 * reference, scores and a list of affected items. HasIssueLevel1 can first reject types that are
 * not on the snapshot whitelist. It then gathers text carried over from an earlier detail and
 * looks up, by exact title, every worksheet it may need. A switch on IssueLevel1Type then does one
 * of two things. Some cases forward a worksheet question to a shared CMMC helper. The others run a
 * detection over collected data: directory users and password settings, domain controllers and
 * OUs, endpoint protection, web connection tests, dark web results, user and asset reviews, and
 * external ports. Most detections send their found flag through
 * SetIssueDetectedAndMitigatedEntries by ref before testing it. The result is true exactly when
 * the detail ends with a Score above zero.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Issue;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns true only when issueDetail.Score is above zero after the switch. The result
        /// therefore depends on what the chosen case or helper writes. When nothing writes a Score,
        /// it depends on the Score the detail already carried on entry, because the method never
        /// resets it. issueDetail is passed by ref so the question helpers, which also receive it
        /// by ref, may replace the object itself. badItemsDetailsWithoutMitigated,
        /// mitigatedItemsDetails and the carried-over text are handed to every helper that records
        /// item lines. The issue-specific data the cases read comes from ad, sa, surveys and
        /// savedServices.
        /// </summary>
        public static bool HasIssueLevel1(
            ref global::NetworkAssessment.Util.CmmcIssueDetail issueDetail,
            global::NetworkAssessment.SQLite.Data.AssessmentData ad,
            SecurityAssessment sa,
            List<WifiScan> wifiScans,
            List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            global::NetworkAssessment.Openvas.OpenVasBuilder ovb,
            List<global::NetworkAssessment.Util.IssueDetail> networkIssues,
            List<global::NetworkAssessment.Util.IssueDetail> securityIssues,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedItemsDetails,
            string[] savedServices,
            global::NetworkAssessment.Util.CmmcIssueDetail oldIssueDetail = null,
            bool dontMitigate = false,
            bool forCmmcSnapshotReport = false,
            bool hasModifiedLogic = false
            )
        {
            // The modified logic detects the issue unmitigated; the caller applies the worksheet.
            dontMitigate |= hasModifiedLogic;
            // The snapshot filter runs before anything else. A type missing from
            // cmmcLevel1SnapshotReportWhitelist ends at once with false, with no worksheet lookup
            // or data query. issueDetail is left untouched even if it already holds a positive
            // Score, so a snapshot caller can rely on false for every type outside the whitelist.
            if (forCmmcSnapshotReport)
            {
                if (!cmmcLevel1SnapshotReportWhitelist.Contains(issueDetail.IssueLevel1Type))
                {
                    return false;
                }
            }

            // Holds the plain text of a previous run's additional information, in its original
            // order. It stays empty when oldIssueDetail is null. Every
            // AddExtraInformationByStringsAndMitigatedIssueDetails call below receives it, so a
            // fresh detection can take earlier wording into account.
            List<string> additionalInformation = new List<string>();

            if (oldIssueDetail != null)
            {
                // Every run in AdditionalInformationRuns is walked in order. Each Text element
                // becomes its own entry, so a run holding two Text elements yields two strings
                // rather than one joined string.
                foreach (Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection contents = run.Content;

                    foreach (IRunContent content in contents)
                    {
                        // Only Text content is kept. Any other IRunContent kind in the run is
                        // skipped, so whatever structure those elements carried between the words
                        // is not reproduced in additionalInformation.
                        if (content is Text)
                        {
                            Text text = (Text)content;
                            additionalInformation.Add(text.Value);
                        }
                    }
                }
            }

            // Each worksheet is found by its exact title. FirstOrDefault gives null when no survey
            // has that title and the first match when several do. All 24 lookups run on every
            // call, whatever IssueLevel1Type is. A title that differs by one character from the
            // survey data leaves the variable null, and the cases that use it then get null passed
            // on. externalPortsSurvey feeds the two external port cases at the end of the switch.
            global::NetworkAssessment.Survey.Model.Survey externalPortsSurvey = surveys.GetSurveysWithTitle("External Port Use Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey atvSurvey = surveys.GetSurveysWithTitle("Antivirus Verification Worksheet").FirstOrDefault();
            // uarSurvey is the source for the user access review cases UAR002 through UAR009. If
            // it is missing, those cases receive null and any exception from the lookup is caught
            // and logged inside their own try blocks.
            global::NetworkAssessment.Survey.Model.Survey uarSurvey = surveys.GetSurveysWithTitle("User Access Review Worksheet").FirstOrDefault();
            // aiSurvey supplies the asset table that the unauthorized asset case scans for devices
            // classified as not authorized.
            global::NetworkAssessment.Survey.Model.Survey aiSurvey = surveys.GetSurveysWithTitle("Asset Inventory Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey apSurvey = surveys.GetSurveysWithTitle("Application Inventory Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey extISSurvey = surveys.GetSurveysWithTitle("External Information System Worksheet").FirstOrDefault();
            // The Access Control worksheet answers every AC question case, both the No-answer and
            // the planned variants, for AC001, AC004, AC018 and AC019.
            global::NetworkAssessment.Survey.Model.Survey cmmcAccessControlSurvey = surveys.GetSurveysWithTitle("CMMC Access Control Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcAssetManagementSurvey = surveys.GetSurveysWithTitle("CMMC Asset Management Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcAuditandAccountabilitySurvey = surveys.GetSurveysWithTitle("CMMC Audit and Accountability Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcAwarenessandTrainingSurvey = surveys.GetSurveysWithTitle("CMMC Awareness and Training Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcConfigurationManagementSurvey = surveys.GetSurveysWithTitle("CMMC Configuration Management Worksheet").FirstOrDefault();
            // The Identification and Authentication worksheet is the source for the IA001 and
            // IA002 cases in both variants.
            global::NetworkAssessment.Survey.Model.Survey cmmcIdentificationandAuthenticationSurvey = surveys.GetSurveysWithTitle("CMMC Identification and Authentication Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcIncidentResponseSurvey = surveys.GetSurveysWithTitle("CMMC Incident Response Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcMaintenanceSurvey = surveys.GetSurveysWithTitle("CMMC Maintenance Worksheet").FirstOrDefault();
            // The Media Protection worksheet serves only the MP006 pair of cases.
            global::NetworkAssessment.Survey.Model.Survey cmmcMediaProtectionSurvey = surveys.GetSurveysWithTitle("CMMC Media Protection Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcPersonnelSecuritySurvey = surveys.GetSurveysWithTitle("CMMC Personnel Security Worksheet").FirstOrDefault();
            // The Physical Protection worksheet serves the PE001 to PE004 cases, four No-answer
            // and four planned.
            global::NetworkAssessment.Survey.Model.Survey cmmcPhysicalProtectionSurvey = surveys.GetSurveysWithTitle("CMMC Physical Protection Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcRecoverySurvey = surveys.GetSurveysWithTitle("CMMC Recovery Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcRiskManagementSurvey = surveys.GetSurveysWithTitle("CMMC Risk Management Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcSecurityAssessmentSurvey = surveys.GetSurveysWithTitle("CMMC Security Assessment Worksheet").FirstOrDefault();
            global::NetworkAssessment.Survey.Model.Survey cmmcSituationalAwarenessSurvey = surveys.GetSurveysWithTitle("CMMC Situational Awareness Worksheet").FirstOrDefault();
            // The System and Communications Protection worksheet serves the SC016 and SC017 pairs.
            global::NetworkAssessment.Survey.Model.Survey cmmcSystemandCommunicationsProtectionSurvey = surveys.GetSurveysWithTitle("CMMC System and Communications Protection Worksheet").FirstOrDefault();
            // The System and Information Integrity worksheet serves the SI008, SI010, SI011 and
            // SI017 cases.
            global::NetworkAssessment.Survey.Model.Survey cmmcSystemandInformationIntegritySurvey = surveys.GetSurveysWithTitle("CMMC System and Information Integrity Worksheet").FirstOrDefault();
            // The Compensating Control Worksheet goes to every No-answer question helper and to
            // every SetIssueDetectedAndMitigatedEntries call. The planned-without-CCW helper is
            // the one path that does not receive it, and the web filtering, OU count and domain
            // controller count cases never consult it.
            global::NetworkAssessment.Survey.Model.Survey ccwSurvey = surveys.GetSurveysWithTitle("Compensating Control Worksheet").FirstOrDefault();

            // Null lists are replaced with empty local ones so the helpers can add to them without
            // a null check. These parameters are not passed by ref, so a caller that passed null
            // never sees the new list or anything added to it. Only callers that pass a real list
            // collect item lines.
            if (badItemsDetailsWithoutMitigated == null)
            {
                badItemsDetailsWithoutMitigated = new List<string>();
            }

            // mitigatedItemsDetails goes both to the question helpers and to
            // SetIssueDetectedAndMitigatedEntries, so it has to exist before any case runs.
            if (mitigatedItemsDetails == null)
            {
                mitigatedItemsDetails = new List<string>();
            }

            // The first 34 cases forward a worksheet question to one of two helpers. The rest
            // detect the issue from collected data and write the detail fields themselves. A type
            // with no case here leaves issueDetail as it came in, and the method falls straight to
            // the Score test.
            switch (issueDetail.IssueLevel1Type)
            {
                // Question AC001 on the Access Control worksheet is tested against the answer text
                // returned by GetCMMCNoString. The code name string passed third is the enum
                // member's own name, the same form the detection cases use for IssueCodeId. The
                // Cfr line cites practice AC.1.001.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001:
                    // CmmcDetailSetRiskIfBadAnswer receives issueDetail by ref, so whatever it
                    // writes into Score decides this method's return value. Every question case in
                    // this switch passes the same three values of 80, followed by the title,
                    // issue, recommendation and Cfr texts in that order.
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoAC001",
                    cmmcAccessControlSurvey,
                    "AC001",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "System access not limited",
                    @"The company does not limit access to the information system.",
                    @"Establish a system access policy and implement necessary mechanisms to limit information system access in accordance with the control requirement.",
                    "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question AC004 maps to practice AC.1.002. Its title, issue and Cfr texts are
                // repeated word for word in the planned AC004 case further down, so a wording
                // change must be made in both places to keep the two variants consistent.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC004:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoAC004",
                    cmmcAccessControlSurvey,
                    "AC004",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Types of transactions and functions are not limited",
                    @"The company does not limit information system access to the types of transactions and functions that authorized users are permitted to execute.",
                    @"Implement the necessary mechanism to limit information system access to the types of transactions that users are authorized to access.",
                    "AC.1.002: Limit information system access to the types of transactions and functions that authorized users are permitted to execute. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question AC018 maps to practice AC.1.003 and control 3.1.20. The question number
                // and the practice number do not follow each other, so this string literal is the
                // only place the link between them is kept.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoAC018",
                    cmmcAccessControlSurvey,
                    "AC018",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Mechanisms to control connections to external systems not implemented",
                    @"The company has not implemented a mechanism to verify and control/limit connections to and use of external information systems.",
                    @"Implement a mechanism to verify and control/limit connections to and use of external information systems in accordance with this control requirement.",
                    "AC.1.003: Verify and control/limit connections to and use of external information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.20)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question AC019 maps to practice AC.1.004, which covers information posted on
                // publicly accessible systems. It uses the same worksheet, answer string and CCW
                // survey as the other No-answer access control questions.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC019:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoAC019",
                    cmmcAccessControlSurvey,
                    "AC019",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Controls of information posting on public systems not implemented",
                    @"The company does not have a mechanism or process to control the posting of information on publicly accessible information systems.",
                    @"Implement a mechanism or process to control the posting of information on publicly accessible information systems in accordance with this control requirement.",
                    "AC.1.004: Control information posted or processed on publicly accessible information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.22)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // The planned variant goes through CmmcDetailSetRiskIfPlannedNoCCW, which takes
                // neither the CCW survey nor an answer string. Its recommendation ends with the
                // label "Plan to Meet Requirement: " and a trailing space, while the title, issue
                // and Cfr match the No-answer AC001 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC001:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC001",
                    cmmcAccessControlSurvey,
                    "AC001",
                    80,
                    80,
                    80,
                    "System access not limited",
                    @"The company does not limit access to the information system.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned AC004 reuses the AC004 title and issue text. The recommendation is the
                // same open plan label that every planned case in this switch shares.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC004:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC004",
                    cmmcAccessControlSurvey,
                    "AC004",
                    80,
                    80,
                    80,
                    "Types of transactions and functions are not limited",
                    @"The company does not limit information system access to the types of transactions and functions that authorized users are permitted to execute.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "AC.1.002: Limit information system access to the types of transactions and functions that authorized users are permitted to execute. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned AC018 reuses the external-connections wording and the AC.1.003 reference
                // from the No-answer AC018 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC018:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC018",
                    cmmcAccessControlSurvey,
                    "AC018",
                    80,
                    80,
                    80,
                    "Mechanisms to control connections to external systems not implemented",
                    @"The company has not implemented a mechanism to verify and control/limit connections to and use of external information systems.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "AC.1.003: Verify and control/limit connections to and use of external information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.20)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned AC019 pairs with the No-answer AC019 case. It is the last access control
                // question; identification and authentication questions follow.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC019:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedAC019",
                    cmmcAccessControlSurvey,
                    "AC019",
                    80,
                    80,
                    80,
                    "Controls of information posting on public systems not implemented",
                    @"The company does not have a mechanism or process to control the posting of information on publicly accessible information systems.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "AC.1.004: Control information posted or processed on publicly accessible information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.22)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question IA001 on the Identification and Authentication worksheet is tested
                // against the No string. The Cfr cites practice IA.1.076, the first of the two
                // identification practices handled here.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoIA001",
                    cmmcIdentificationandAuthenticationSurvey,
                    "IA001",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Identification and authentication of organizational users and devices not implemented",
                    @"The company has not implemented the necessary mechanism to identify information system users, processes acting on behalf of users, or devices.",
                    @"Implement the mechanism necessary to identify information system users, processes acting on behalf of users, or devices in accordance with this control requirement.",
                    "IA.1.076: Identify information system users, processes acting on behalf of users, or devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question IA002 carries practice IA.1.077, authentication as a prerequisite to
                // access. The Cfr text here differs slightly from the recommendation wording, and
                // both are reused verbatim in the planned IA002 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA002:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoIA002",
                    cmmcIdentificationandAuthenticationSurvey,
                    "IA002",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Authentication of users, processes, and devices not implemented",
                    @"The company has not implemented the necessary mechanism to authenticate or verify identities of users, processes, or devices, as a prerequisite to allowing access to the information system.",
                    @"Implement the mechanism necessary to authenticate or verify identities of users, processes, or devices, as a prerequisite to allowing access to the information system in accordance with this control requirement.",
                    "IA.1.077: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned IA001 reuses the IA001 title, issue and IA.1.076 reference, with the
                // shared plan label as its recommendation.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA001:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA001",
                    cmmcIdentificationandAuthenticationSurvey,
                    "IA001",
                    80,
                    80,
                    80,
                    "Identification and authentication of organizational users and devices not implemented",
                    @"The company has not implemented the necessary mechanism to identify information system users, processes acting on behalf of users, or devices.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "IA.1.076: Identify information system users, processes acting on behalf of users, or devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned IA002 is the second planned identification question and mirrors the
                // IA002 texts.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA002:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedIA002",
                    cmmcIdentificationandAuthenticationSurvey,
                    "IA002",
                    80,
                    80,
                    80,
                    "Authentication of users, processes, and devices not implemented",
                    @"The company has not implemented the necessary mechanism to authenticate or verify identities of users, processes, or devices, as a prerequisite to allowing access to the information system.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "IA.1.077: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.5.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // MP006 is the only Media Protection question in this switch. It is tested against
                // the No string and cites practice MP.1.118 on sanitizing media that holds Federal
                // Contract Information.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoMP006",
                    cmmcMediaProtectionSurvey,
                    "MP006",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Sanitization of media containing federal contract information not implemented",
                    @"The company has not implemented a process or mechanism to sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse.",
                    @"Implement the process or mechanism to sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse in accordance with this control requirement.",
                    "MP.1.118: Sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.3)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // The planned form of MP006 keeps the same title and issue as the No-answer case,
                // with the plan label in place of a recommendation.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedMP006:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedMP006",
                    cmmcMediaProtectionSurvey,
                    "MP006",
                    80,
                    80,
                    80,
                    "Sanitization of media containing federal contract information not implemented",
                    @"The company has not implemented a process or mechanism to sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "MP.1.118: Sanitize or destroy information system media containing Federal Contract Information before disposal or release for reuse. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.8.3)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question PE001 on the Physical Protection worksheet opens a group of four
                // physical access questions. Each of the four has a planned twin further down.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoPE001",
                    cmmcPhysicalProtectionSurvey,
                    "PE001",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Physical access to information systems, equipment, and operating environments not limited",
                    @"The company does not limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.",
                    @"Implement the necessary controls to limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals in accordance with the control requirement.",
                    "PE.1.131: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question PE002 maps to practice PE.1.132, escorting and monitoring visitors, and
                // control 3.10.3.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoPE002",
                    cmmcPhysicalProtectionSurvey,
                    "PE002",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Visitor access not monitored",
                    @"The company has not implemented the required practices of escorting visitors and monitoring visitor activity.",
                    @"Implement the required practices of escorting visitors and monitoring visitor activity in accordance with the control requirement.",
                    "PE.1.132: Escort visitors and monitor visitor activity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.3)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question PE003 maps to practice PE.1.133, audit logs of physical access, and
                // control 3.10.4.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoPE003",
                    cmmcPhysicalProtectionSurvey,
                    "PE003",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Audit logs of physical access not maintained",
                    @"The company does not maintain audit logs of physical access.",
                    @"Implement the necessary policies and mechanisms to maintain audit logs of physical access in accordance with the control requirement.",
                    "PE.1.133: Maintain audit logs of physical access. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.4)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question PE004 maps to practice PE.1.134, control of physical access devices,
                // and control 3.10.5.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoPE004",
                    cmmcPhysicalProtectionSurvey,
                    "PE004",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Physical access devices not controlled and managed",
                    @"The company does not control and manage physical access devices.",
                    @"Implement the required practices to control and manage physical access devices in accordance with the control requirement.",
                    "PE.1.134: Control and manage physical access devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned PE001 mirrors the PE001 texts. The title, issue and Cfr must stay word
                // for word equal to the No-answer case if both are to describe the same control.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE001:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE001",
                    cmmcPhysicalProtectionSurvey,
                    "PE001",
                    80,
                    80,
                    80,
                    "Physical access to information systems, equipment, and operating environments not limited",
                    @"The company does not limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "PE.1.131: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned PE002 reuses the visitor monitoring texts from the PE002 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE002:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE002",
                    cmmcPhysicalProtectionSurvey,
                    "PE002",
                    80,
                    80,
                    80,
                    "Visitor access not monitored",
                    @"The company has not implemented the required practices of escorting visitors and monitoring visitor activity.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "PE.1.132: Escort visitors and monitor visitor activity. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.3)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned PE003 reuses the physical access log texts from the PE003 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE003:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE003",
                    cmmcPhysicalProtectionSurvey,
                    "PE003",
                    80,
                    80,
                    80,
                    "Audit logs of physical access not maintained",
                    @"The company does not maintain audit logs of physical access.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "PE.1.133: Maintain audit logs of physical access. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.4)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned PE004 closes the physical protection group; communications protection
                // questions follow.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE004:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedPE004",
                    cmmcPhysicalProtectionSurvey,
                    "PE004",
                    80,
                    80,
                    80,
                    "Physical access devices not controlled and managed",
                    @"The company does not control and manage physical access devices.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "PE.1.134: Control and manage physical access devices. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.10.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SC016 on the System and Communications Protection worksheet cites
                // practice SC.1.175 on monitoring and protecting communications at external and
                // key internal boundaries.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSC016",
                    cmmcSystemandCommunicationsProtectionSurvey,
                    "SC016",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Mechanisms to control and protect external and key internal communications boundaries not implemented",
                    @"The company has not implemented a mechanism to monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.",
                    @"Implement a mechanism to monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems in accordance with this control requirement.",
                    "SC.1.175: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SC017 cites practice SC.1.176 on subnetworks for publicly accessible
                // components, tied to control 3.13.5.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSC017",
                    cmmcSystemandCommunicationsProtectionSurvey,
                    "SC017",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Subnetworks for publicly accessible system components not implemented",
                    @"The company has not implemented subnetworks for publicly accessible system components that are physically or logically separated from internal networks.",
                    @"Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks in accordance with this control requirement.",
                    "SC.1.176: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SC016 repeats the SC016 boundary-protection texts with the plan label as
                // its recommendation.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC016:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC016",
                    cmmcSystemandCommunicationsProtectionSurvey,
                    "SC016",
                    80,
                    80,
                    80,
                    "Mechanisms to control and protect external and key internal communications boundaries not implemented",
                    @"The company has not implemented a mechanism to monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SC.1.175: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SC017 repeats the subnetwork texts from the SC017 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC017:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSC017",
                    cmmcSystemandCommunicationsProtectionSurvey,
                    "SC017",
                    80,
                    80,
                    80,
                    "Subnetworks for publicly accessible system components not implemented",
                    @"The company has not implemented subnetworks for publicly accessible system components that are physically or logically separated from internal networks.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SC.1.176: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.13.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SI008 on the System and Information Integrity worksheet opens the four
                // integrity questions. It cites practice SI.1.210 on flaw remediation.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSI008",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI008",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Information and information system flaw remediation not implemented",
                    @"The company does not have processes and mechanisms in place to identify, report, and correct information and information system flaws in a timely manner.",
                    @"Implement processes and mechanisms to identify, report, and correct information and information system flaws in a timely manner in accordance with the control requirement.",
                    "SI.1.210: Identify, report, and correct information and information system flaws in a timely manner. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SI010 cites practice SI.1.211, the same reference the anti-virus and
                // anti-spyware not-installed detections below place in their Cfr field.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSI010",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI010",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Protection from malicious code not implemented",
                    @"The company has not implemented procedures or mechanisms to provide protection from malicious code at appropriate locations within the organizational information systems.",
                    @"Implement the necessary procedures or mechanisms to provide protection from malicious code at appropriate locations within the organizational information systems in accordance with this control requirement.",
                    "SI.1.211: Provide protection from malicious code at appropriate locations within organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SI017 cites practice SI.1.212, the reference also used by the two
                // not-up-to-date detections. Its position before SI011 has no effect, because each
                // switch label is matched independently.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSI017",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI017",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Malicious code protection mechanisms are not updated with new releases",
                    @"The company does not periodically update malicious code protection mechanisms with new releases.",
                    @"Implement the necessary procedures or mechanisms to update malicious code protection mechanisms with new releases.",
                    "SI.1.212: Update malicious code protection mechanisms when new releases are available. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.4)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Question SI011 cites practice SI.1.213, shared with the not-enabled endpoint
                // protection detections.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011:
                    CmmcDetailSetRiskIfBadAnswer(
                    ccwSurvey,
                    ref issueDetail,
                    "CMMCLevel1IssueTypeResponseIsNoSI011",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI011",
                    GetCMMCNoString(),
                    80,
                    80,
                    80,
                    "Procedures and mechanisms required to perform periodic and real-time scans of files from external sources not implemented",
                    @"The company has not implemented the required procedures and mechanisms necessary to perform periodic and real-time scans of files from external sources as files are downloaded, opened, or executed.",
                    @"Implement the procedures and mechanisms necessary to perform periodic and real-time scans of files from external sources as files are downloaded, opened, or executed. in accordance with this control requirement.",
                    "SI.1.213: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SI008 repeats the flaw remediation texts with the shared plan label.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI008:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI008",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI008",
                    80,
                    80,
                    80,
                    "Information and information system flaw remediation not implemented",
                    @"The company does not have processes and mechanisms in place to identify, report, and correct information and information system flaws in a timely manner.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SI.1.210: Identify, report, and correct information and information system flaws in a timely manner. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.1)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SI010 repeats the malicious code protection texts from the SI010 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI010:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI010",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI010",
                    80,
                    80,
                    80,
                    "Protection from malicious code not implemented",
                    @"The company has not implemented procedures or mechanisms to provide protection from malicious code at appropriate locations within the organizational information systems.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SI.1.211: Provide protection from malicious code at appropriate locations within organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.2)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SI017 repeats the definition update texts from the SI017 case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI017:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI017",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI017",
                    80,
                    80,
                    80,
                    "Malicious code protection mechanisms are not updated with new releases",
                    @"The company does not periodically update malicious code protection mechanisms with new releases.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SI.1.212: Update malicious code protection mechanisms when new releases are available. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.4)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Planned SI011 is the last worksheet-driven case. Every case after it computes
                // its finding from collected data instead of a question answer.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI011:
                    CmmcDetailSetRiskIfPlannedNoCCW(
                    ref issueDetail,
                    "CMMCLevel1IssueTypeNoCCWResponseIsPlannedSI011",
                    cmmcSystemandInformationIntegritySurvey,
                    "SI011",
                    80,
                    80,
                    80,
                    "Procedures and mechanisms required to perform periodic and real-time scans of files from external sources not implemented",
                    @"The company has not implemented the required procedures and mechanisms necessary to perform periodic and real-time scans of files from external sources as files are downloaded, opened, or executed.",
                    @"The organization plans to implement this control requirement per the plan detailed below. Plan to Meet Requirement: ",
                    "SI.1.213: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.5)",
                    mitigatedItemsDetails,
                    dontMitigate);
                    break;

                // Builds one list of enabled accounts, across every domain and including service
                // accounts, whose passwords count as never expiring. The issue applies when that
                // list is not empty after the CCW pass. Probability, Score and Severity are all
                // fixed at 30, and each list entry reads "UserName / DisplayName".
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePasswordExpiration:
                    // The S and F lines, each stamped with DateTime.Now, bracket the detection so
                    // its duration can be read from the issue log. Most of the detections below
                    // repeat the same pattern with their own label.
                    LogIssueOutput("PasswordExpiration S " + DateTime.Now.ToString() + "\n");
                    List<string> bEPasswordExpirationChecker = new List<string>();

                    // The count is read once, for all domains together. When it is zero, both the
                    // per-user settings lookup and the expiry date calculation below are skipped.
                    // That leaves pwdExpires empty for every user whose PwdExpires is "true", so
                    // no such user is listed.
                    int basePwdSettingsCount = ad.GetPasswordSettingsCount();
                    // Each domain starts with fresh active and inactive lists, so users from one
                    // domain never spill into the next. All findings still go into the single
                    // bEPasswordExpirationChecker list.
                    foreach (global::NetworkAssessment.SQLite.Data.SqlDomain domain in ad.domains)
                    {
                        List<User> activeUsers = new List<User>();
                        List<User> inactiveUsers = new List<User>();

                        bool neverExpiresVal = false;
                        // The domain's maximum password age decides the starting value for every
                        // user in this domain. A TimeSpan of minus 42 days prints as
                        // "-42.00:00:00" and sets the flag. Plus 42 days, or zero printing as
                        // "00:00:00", leaves it false.
                        if (domain.maxPwdAge.ToString().StartsWith("-"))
                            neverExpiresVal = true;

                        // get our domain password settings
                        string pwdExpires = string.Empty;
                        // The settings are fetched per domain even though the count above covers
                        // all domains. A domain with no settings of its own therefore still enters
                        // the lookup branch below with an empty loop, and keeps the domain-level
                        // age and flag.
                        List<global::NetworkAssessment.SQLite.Data.SqlPasswordSetting> baseSettings =
                            ad.GetPasswordSettings(domain.id);

                        // get our users
                        ad.GetSortedUsersForDomain(domain.id, ref activeUsers, ref inactiveUsers, ad.runDate, false);

                        // add our service accounts
                        global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2
                            .AddActiveInactiveServiceAccountUsers(ad, domain, ref activeUsers, ref inactiveUsers, true, false);

                        // combine our lists
                        activeUsers.AddRange(inactiveUsers);

                        // Each user is sorted into one of four outcomes. Accounts not enabled are
                        // skipped. Accounts whose PwdExpires is "n/a" are skipped. Accounts with
                        // "true" go through the expiry calculation. Any other value, null
                        // included, is listed directly as never expiring.
                        foreach (User userIter in activeUsers)
                        {
                            // Enabled is compared case-insensitively with "enabled", so only
                            // accounts reporting exactly that word, in any case, continue. Enabled
                            // is expected to be non-null: ToLower on null throws, and this case
                            // has no catch, so the exception would leave HasIssueLevel1.
                            if (!userIter.Enabled.ToLower().Equals("enabled"))
                                continue;

                            // check if we are "n/a"
                            if (userIter.PwdExpires != null && userIter.PwdExpires.ToLower() == "n/a")
                                continue;

                            // check if we are "true"
                            if (userIter.PwdExpires != null && userIter.PwdExpires.ToLower() == "true")
                            {
                                // we will get the password expiration date
                                pwdExpires = string.Empty;

                                // we will grab the max password age and see if it "never"
                                DateTime expirationDateTime = new DateTime();
                                // maxPwdAgeData starts as the domain value, and a matching
                                // password setting below may override it for this user only. It is
                                // reassigned for every user, so one user's override never carries
                                // over to the next.
                                TimeSpan maxPwdAgeData = domain.maxPwdAge;
                                // The try wraps the whole settings loop. A maximumpasswordage that
                                // long.Parse rejects, or a null MemberOf, ends the loop silently
                                // and keeps whatever age had been chosen up to that point.
                                if (basePwdSettingsCount > 0)
                                {
                                    try
                                    {
                                        // Settings are examined in the order GetPasswordSettings
                                        // returns them. A direct match on the user's distinguished
                                        // name ends the search at once. A group match only ends
                                        // the inner loop, so a later setting that also matches
                                        // replaces the age chosen earlier.
                                        foreach (global::NetworkAssessment.SQLite.Data.SqlPasswordSetting
                                            baseSetting in
                                            baseSettings)
                                        {
                                            // first we will try and find by userDN
                                            if (baseSetting.appliesTo.Contains(userIter.distinguishedname))
                                            {
                                                // The stored age is read as a tick count and
                                                // negated. For example, "-36288000000000" parses to
                                                // minus 36,288,000,000,000 ticks, which is minus 42
                                                // days. Negating it gives plus 42 days, the span
                                                // added to the last-set time further down.
                                                long longDataLong = long.Parse(baseSetting.maximumpasswordage);
                                                maxPwdAgeData = new TimeSpan(longDataLong);
                                                maxPwdAgeData = -maxPwdAgeData;
                                                // This break leaves the settings loop with
                                                // neverExpiresVal unchanged from the domain value.
                                                // The group match below, by contrast, explicitly
                                                // clears it.
                                                break;
                                            }
                                            // else we will look through our membership

                                            List<string> memberOfList =
                                                userIter.MemberOf.Replace(" ", string.Empty).Split(',').ToList();
                                            foreach (string passwordSetting in baseSetting.appliesTo)
                                            {
                                                // A group match replaces the age with the negated
                                                // stored ticks, exactly as the direct match does. It
                                                // also clears neverExpiresVal, so a domain that
                                                // never expires can still yield a dated expiry for a
                                                // group member.
                                                if (memberOfList.Exists(x => x.Contains(passwordSetting)))
                                                {
                                                    long longData = long.Parse(baseSetting.maximumpasswordage);
                                                    maxPwdAgeData = new TimeSpan(longData);
                                                    maxPwdAgeData = -maxPwdAgeData;
                                                    neverExpiresVal = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // With no password settings at all, the never-expires flag is
                                    // cleared. The date calculation is also gated on the same
                                    // count, so such users end with an empty pwdExpires and are
                                    // not listed.
                                    neverExpiresVal = false;
                                }

                                // When the flag survives, the user is marked "<never>" without
                                // looking at PwdLastSet. Every "true" user in a domain whose
                                // maximum age printed with a leading minus, and who had no group
                                // match, is therefore listed.
                                if (neverExpiresVal)
                                {
                                    pwdExpires = "<never>";
                                }
                                else
                                {
                                    // The expiry date is computed only when some password setting
                                    // exists. It is the last-set time plus the chosen age: last
                                    // set plus 42 days gives a date 42 days later. That user is
                                    // then skipped, because only "<never>" leads to a listing.
                                    if (basePwdSettingsCount > 0)
                                    {
                                        try
                                        {
                                            // DateTime.Parse follows the current culture. Text it
                                            // cannot read, or a sum outside the DateTime range,
                                            // which makes Add throw, is caught below and turns
                                            // into "<never>". Such a user is therefore listed as
                                            // never expiring.
                                            expirationDateTime = DateTime.Parse(userIter.PwdLastSet).Add(maxPwdAgeData);

                                            DateTime tempTime = ad.runDate;
                                            if (tempTime.Year < 2000)
                                            {
                                                tempTime = DateTime.Now;
                                            }

                                            // The computed expiry is formatted by
                                            // TryConvertDateFormat. Any result other than the
                                            // literal "<never>", including an empty string, causes
                                            // the user to be skipped below.
                                            pwdExpires = global::NetworkAssessment.IL8N.IL8NHelper.TryConvertDateFormat(expirationDateTime);
                                        }
                                        catch (Exception)
                                        {
                                            // A failed parse or add is recorded as "<never>", so
                                            // an account with an unreadable last-set time is
                                            // reported instead of quietly dropped.
                                            pwdExpires = "<never>";
                                        }
                                    }
                                }

                                // Both branches apply the same rule: the account is listed as
                                // "UserName / DisplayName" only when pwdExpires is "<never>", and
                                // otherwise the loop moves to the next user.
                                if (userIter.Enabled == "disabled")
                                    if (pwdExpires == "<never>")
                                        bEPasswordExpirationChecker.Add(userIter.UserName + " / " + userIter.DisplayName);
                                    else
                                        continue;
                                else
                                {
                                    if (pwdExpires == "<never>")
                                        bEPasswordExpirationChecker.Add(userIter.UserName + " / " + userIter.DisplayName);
                                    else
                                        continue;
                                }
                            }
                            // else we are set to never expire
                            else
                            {
                                // just add the issue - no need to check password expiration date
                                bEPasswordExpirationChecker.Add(userIter.UserName + " / " + userIter.DisplayName);
                            }
                        }
                    }

                    // The issue is present when at least one account was listed. The flag then
                    // goes by ref through the CCW check, which may change it before it is tested.
                    bool policyNeverExpires = bEPasswordExpirationChecker.Count > 0;
                    string policyNeverExpiresName = "CMMCLevel1IssueTypePasswordExpiration";
                    // This is the same list object, not a copy, so anything that modifies the
                    // details list later also modifies bEPasswordExpirationChecker.
                    List<string> policyNeverExpiresDetails = bEPasswordExpirationChecker;

                    // This call must stay before the test below, because the test reads the flag
                    // that SetIssueDetectedAndMitigatedEntries receives by ref.
                    SetIssueDetectedAndMitigatedEntries(ccwSurvey, policyNeverExpiresName, ref policyNeverExpires, mitigatedItemsDetails, dontMitigate);

                    // DEBUG forces the detail to be filled even when no account was found. In that
                    // case the details list passed on is empty.
                    if (policyNeverExpires || DEBUG)
                    {
                        issueDetail.IssueCodeId = policyNeverExpiresName;
                        issueDetail.Probability = 30;
                        issueDetail.Score = 30;
                        issueDetail.Severity = 30;
                        issueDetail.Title = IL8NHelper._getstring(category, "S64",  @"User password set to never expire");
                        // The categories are looked up from IssueCodeId, so the code id has to be
                        // assigned above this line. The same order holds in every detection case
                        // below.
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        // The issue text is assembled from three localized fragments joined with
                        // single spaces. A translation of any one fragment must still read
                        // correctly next to the other two.
                        issueDetail.Issue = IL8NHelper._getstring(category, "S65",  @"User accounts with passwords set to never expire present a risk of") + " " +
                            IL8NHelper._getstring(category, "S66", @"use by unauthorized users. They are more easily compromised than passwords that are") + " " +
                            IL8NHelper._getstring(category, "S67", @"routinely changed.");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S68",  @"Investigate all accounts with passwords set to never expire and configure them to expire regularly.");
                        issueDetail.Cfr = "If the identified risk issue is not consistent with the organization's IT Security Policy, then use this assessment's Compensating Control Worksheet to mark this risk as invalid.";
                        // The full list of flagged accounts is passed together with the mitigated
                        // list and the carried-over text. The helper receives both the raw and the
                        // mitigated entries rather than a pre-filtered list.
                        AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, policyNeverExpiresDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                    }

                    LogIssueOutput("PasswordExpiration F " + DateTime.Now.ToString() + "\n");
                    break;

                // Reports computers where no anti-virus product was found. The lines returned by
                // General.AntiVirusNotInstalled become the detail's items, and the issue applies
                // when there is at least one line after the CCW pass.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotInstalled:
                    LogIssueOutput("AntiVirusNotInstalled S " + DateTime.Now.ToString() + "\n");
                    // The try covers the data query and the detail writing. An exception is logged
                    // with the prefix "Error determining issue: ", and the F marker is still
                    // written. Fields assigned before the failure stay set, so if Score was
                    // already written the method still returns true.
                    try
                    {
                        // "id > 0" is a filter fragment handed to GetComputerIds, selecting every
                        // computer with a positive id. The not-installed and not-enabled checks
                        // use it, while the not-up-to-date checks use a separate query.
                        List<int> computerIds = ad.GetComputerIds("id > 0");
                        List<int> computerIdsWithIssue = new List<int>();
                        // savedServices is passed through to the checker. computerIdsWithIssue is
                        // filled by ref alongside the returned text lines.
                        List<string> neItems = General.AntiVirusNotInstalled(ad, computerIds, savedServices, ref computerIdsWithIssue);

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiVirusNotInstalled";
                        List<string> neItemsIssueDetails = neItems;

                        // The CCW pass comes before the test, as in the other detections, so a
                        // finding handled through the worksheet can change the flag before the
                        // detail is written.
                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            issueDetail.Title = IL8NHelper._getstring(category, "S73",  @"Anti-virus not installed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S74",  @"To prevent both security and productivity issues, we strongly recommend ensuring that anti-virus is deployed to all possible endpoints.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S415",  @"Anti-virus software was not detected on some computers. Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant.");
                            // The endpoint protection cases use fixed values: Probability 100 and
                            // Severity 99. Score is 94 for not installed, 92 for not enabled and
                            // 90 for not up to date, so the variants rank in that order.
                            issueDetail.Probability = 100;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 99;
                            // The Cfr cites practice SI.1.211, the same reference as the SI010
                            // worksheet question, which links this finding to that control in the
                            // report.
                            issueDetail.Cfr = "SI.1.211: Provide protection from malicious code at appropriate locations within organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.2)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        // The log entry includes the exception's full text. The detail may be
                        // partly filled, and nothing is rolled back.
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiVirusNotInstalled F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags computers where anti-virus could not be confirmed as enabled. The flow
                // matches the not-installed case, with its own checker, the Score 92 and the
                // SI.1.213 reference.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotEnabled:
                    LogIssueOutput("AntiVirusNotEnabled S " + DateTime.Now.ToString() + "\n");
                    try
                    {
                        List<int> computerIds = ad.GetComputerIds("id > 0");
                        List<int> computerIdsWithIssue = new List<int>();
                        // Like the not-installed check, this one runs over every computer with a
                        // positive id and receives savedServices.
                        List<string> neItems = General.AntiVirusNotEnabled(ad, computerIds, savedServices, ref computerIdsWithIssue);

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiVirusNotEnabled";
                        List<string> neItemsIssueDetails = neItems;

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            issueDetail.Title = IL8NHelper._getstring(category, "S76", @"Anti-virus not turned on");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S77",  @"Determine if anti-virus is enabled properly.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S78",  @"We were unable to determine if anti-virus software is enabled and running on some computers.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 99;
                            issueDetail.Cfr = "SI.1.213: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.5)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiVirusNotEnabled F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags out-of-date anti-virus definitions. The computers come from
                // UpToDateEndpointGetComputerIdsQuery instead of "id > 0", so a change to that
                // query changes which machines are checked here and in the anti-spyware up-to-date
                // case.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotUpToDate:
                    LogIssueOutput("AntiVirusNotUpToDate S " + DateTime.Now.ToString() + "\n");
                    try
                    {
                        List<int> computerIds = ad.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<int> computerIdsWithIssue = new List<int>();
                        // The returned lines are the items shown under the issue. An empty result
                        // means no issue unless DEBUG is set.
                        List<string> neItems = General.AntiVirusNotUpToDate(ad, computerIds, savedServices, ref computerIdsWithIssue);

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiVirusNotUpToDate";
                        List<string> neItemsIssueDetails = neItems;

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            issueDetail.Title = IL8NHelper._getstring(category, "S79",  @"Anti-virus not up to date");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S80",  @"Ensure anti-virus definitions are up to date on specified computers.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S81",  @"Up to date anti-virus definitions are required to properly prevent the spread of malicious software. Some anti-virus definitions were found to not be up to date.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 99;
                            // The Cfr cites practice SI.1.212, the definition-update practice also
                            // used by the SI017 worksheet question.
                            issueDetail.Cfr = "SI.1.212: Update malicious code protection mechanisms when new releases are available. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.4)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiVirusNotUpToDate F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags computers with no anti-spyware. Unlike the anti-virus checks, this checker
                // fills a list of Computer objects by ref rather than ids.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotInstalled:
                    LogIssueOutput("AntiSpywareNotInstalled S " + DateTime.Now.ToString() + "\n");
                    try
                    {
                        List<int> computerIds = ad.GetComputerIds("id > 0");
                        List<Computer> computersWithIssue = new List<Computer>();
                        List<string> neItems = General.AntiSpywareNotInstalled(ad, computerIds, savedServices, ref computersWithIssue);

                        // Each distinct computer Id is collected once, in first-seen order. The
                        // Contains scan makes this quadratic in the number of computers returned.
                        List<int> computersWithIssueIdsStored = new List<int>();
                        foreach (Computer computerWithIssue in computersWithIssue)
                        {
                            if (!computersWithIssueIdsStored.Contains(computerWithIssue.Id))
                            {
                                computersWithIssueIdsStored.Add(computerWithIssue.Id);
                            }
                        }

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiSpywareNotInstalled";
                        List<string> neItemsIssueDetails = neItems;

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            // The title, recommendation and issue are taken from separate
                            // localization keys. The fallback texts describe anti-spyware,
                            // although the issue text also mentions anti-virus.
                            issueDetail.Title = IL8NHelper._getstring(category, "S82",  @"Anti-spyware not installed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S83",  @"Assure that anti-spyware is deployed to all possible endpoints in order to prevent both security and productivity issues.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S75",  @"Anti-spyware software was not detected on some computers. Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 99;
                            issueDetail.Cfr = "SI.1.211: Provide protection from malicious code at appropriate locations within organizational information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.2)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiSpywareNotInstalled F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags out-of-date anti-spyware definitions. It uses the same up-to-date computer
                // query as the anti-virus variant, with Score 90 and the SI.1.212 reference.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotUpToDate:
                    LogIssueOutput("AntiSpywareNotUpToDate S " + DateTime.Now.ToString() + "\n");
                    try
                    {
                        List<int> computerIds = ad.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<Computer> computersWithIssue = new List<Computer>();
                        List<string> neItems = General.AntiSpywareNotUpToDate(ad, computerIds, savedServices, ref computersWithIssue);

                        // The same distinct-Id collection as in the not-installed case.
                        List<int> computersWithIssueIdsStored = new List<int>();
                        foreach (Computer computerWithIssue in computersWithIssue)
                        {
                            if (!computersWithIssueIdsStored.Contains(computerWithIssue.Id))
                            {
                                computersWithIssueIdsStored.Add(computerWithIssue.Id);
                            }
                        }

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiSpywareNotUpToDate";
                        List<string> neItemsIssueDetails = neItems;

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            issueDetail.Title = IL8NHelper._getstring(category, "S84",  @"Anti-spyware not up to date");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S85",  @"Ensure anti-spyware definitions are up to date on specified computers.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S86",  @"Up to date anti-spyware definitions are required to properly prevent the spread of malicious software. Some anti-spyware definitions were found to not be up to date.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 99;
                            issueDetail.Cfr = "SI.1.212: Update malicious code protection mechanisms when new releases are available. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.4)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiSpywareNotUpToDate F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags anti-spyware that could not be confirmed as enabled. It checks every
                // computer with a positive id, uses Score 92 and cites SI.1.213.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotEnabled:
                    LogIssueOutput("AntiSpywareNotEnabled S " + DateTime.Now.ToString() + "\n");
                    try
                    {
                        List<int> computerIds = ad.GetComputerIds("id > 0");
                        List<Computer> computersWithIssue = new List<Computer>();
                        List<string> neItems = General.AntiSpywareNotEnabled(ad, computerIds, savedServices, ref computersWithIssue);

                        // The same distinct-Id collection as in the other anti-spyware cases.
                        List<int> computersWithIssueIdsStored = new List<int>();
                        foreach (Computer computerWithIssue in computersWithIssue)
                        {
                            if (!computersWithIssueIdsStored.Contains(computerWithIssue.Id))
                            {
                                computersWithIssueIdsStored.Add(computerWithIssue.Id);
                            }
                        }

                        bool neItemsHasIssue = neItems.Count > 0;
                        string neItemsIssueIdentifier = "CMMCLevel1IssueTypeAntiSpywareNotEnabled";
                        List<string> neItemsIssueDetails = neItems;

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, neItemsIssueIdentifier, ref neItemsHasIssue, mitigatedItemsDetails, dontMitigate);

                        if (neItemsHasIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = neItemsIssueIdentifier;
                            issueDetail.Title = IL8NHelper._getstring(category, "S87",  @"Anti-spyware not turned on");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S88",  @"Determine if anti-spyware is enabled properly.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S89",  @"We were unable to determine if anti-spyware software is enabled and running on some computers.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 99;
                            issueDetail.Cfr = "SI.1.213: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.14.5)";
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, neItemsIssueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log(("Error determining issue: " + e));
                    }

                    LogIssueOutput("AntiSpywareNotEnabled F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags a network with many computers but few populated organization units. There
                // is no CCW pass and no item list: the detail is either written with fixed scores
                // of 8 or left alone.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeTooFewOU:
                    LogIssueOutput("TooFewOU S " + DateTime.Now.ToString() + "\n");

                    int totalComputers = ad.GetDomainComputersTotal();
                    int totalPopulatedOUs = ad.GetPopulatedOuCount();
                    // Both limits are strict. 21 computers with 4 populated OUs is an issue. 20
                    // computers with 0 OUs, or 500 computers with 5 OUs, is not.
                    if ((totalComputers > 20 && totalPopulatedOUs < 5) || DEBUG)
                    {
                        issueDetail.IssueCodeId = "CMMCLevel1IssueTypeTooFewOU";
                        issueDetail.Title = IL8NHelper._getstring(category, "S98",  @"Too Few Organization Units");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S99",  @"Evaluate the need to add additional Organization Units.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S100", 
                            @"Fewer than 5 Organization Units were found which is indicator that the computer and user permission management may not be in line with best practices for a network of this size.");
                        issueDetail.Probability = 8;
                        issueDetail.Score = 8;
                        issueDetail.Severity = 8;
                        // This Cfr text, reused by several data-driven cases, points readers to
                        // the Compensating Control Worksheet instead of citing a CMMC practice.
                        issueDetail.Cfr = "If the identified risk issue is not consistent with the organization's IT Security Policy, then use this assessment's Compensating Control Worksheet to mark this risk as invalid.";
                    }

                    LogIssueOutput("TooFewOU F " + DateTime.Now.ToString() + "\n");
                    break;

                // Flags a missing redundant domain controller, using only the controller count. As
                // with the OU case, there is no CCW pass and no item list.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeTooFewDC:
                    LogIssueOutput("TooFewDC S " + DateTime.Now.ToString() + "\n");
                    int controllers = ad.GetControllersCount();
                    // Only a count of exactly one raises the issue. A count of zero, or two or
                    // more, leaves the detail untouched unless DEBUG is set.
                    if (controllers == 1 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "CMMCLevel1IssueTypeTooFewDC";
                        issueDetail.Title = IL8NHelper._getstring(category, "S101", @"Lack of redundant domain controller");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S102", @"Evaluate the risk, cost, and benefits of implementing a redundant Domain Controller.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S103",  @"Only one domain controller was found on the network. There is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.");
                        issueDetail.Probability = 90;
                        issueDetail.Score = 85;
                        issueDetail.Severity = 85;
                        issueDetail.Cfr = "If the identified risk issue is not consistent with the organization's IT Security Policy, then use this assessment's Compensating Control Worksheet to mark this risk as invalid.";
                    }
                    LogIssueOutput("TooFewDC F " + DateTime.Now.ToString() + "\n");
                    break;

                // Lists organization units with nothing in them. The issue applies when
                // GetUnpopulatedOus returns any, after the CCW pass.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeNotPopulatedOU:
                    LogIssueOutput("NotPopulatedOU S " + DateTime.Now.ToString() + "\n");

                    // get the ous
                    var unPopulatedOUs = ad.GetUnpopulatedOus();
                    // The flag is taken from the raw OU count before the list is flattened into
                    // strings, so the two always agree.
                    bool unPopulatedOUhasIssue = unPopulatedOUs.Count > 0;
                    string unPopulatedOUissueIdentifier = "CMMCLevel1IssueTypeNotPopulatedOU";
                    List<string> unPopulatedOUissueDetails = new List<string>();

                    // flatten
                    foreach (var unPopulatedOU in unPopulatedOUs)
                    {
                        // Each item reads "Name / distinguishedname", so two OUs that share a name
                        // can still be told apart by their full path.
                        unPopulatedOUissueDetails.Add(unPopulatedOU.Name + " / " + unPopulatedOU.distinguishedname);
                    }

                    SetIssueDetectedAndMitigatedEntries(ccwSurvey, unPopulatedOUissueIdentifier, ref unPopulatedOUhasIssue, mitigatedItemsDetails, dontMitigate);
                    if (unPopulatedOUhasIssue || DEBUG)
                    {
                        issueDetail.IssueCodeId = unPopulatedOUissueIdentifier;
                        issueDetail.Title = IL8NHelper._getstring(category, "S104",  @"Un-populated organization units");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S105",  @"Remove or populate empty organizational units.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S106", @"Empty organizational units (OU) were found in Active Directory. They may not be needed and can lead to misconfiguration.");
                        issueDetail.Probability = 10;
                        issueDetail.Score = 10;
                        issueDetail.Severity = 10;
                        issueDetail.Cfr = "If the identified risk issue is not consistent with the organization's IT Security Policy, then use this assessment's Compensating Control Worksheet to mark this risk as invalid.";
                        AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, unPopulatedOUissueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                    }

                    LogIssueOutput("NotPopulatedOU F " + DateTime.Now.ToString() + "\n");
                    break;

                // Gathers domain controller names reported offline across all domains. The issue
                // applies when at least one is found, after the CCW pass, with fixed scores of 88.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeOfflineDC:
                    LogIssueOutput("OfflineDC S " + DateTime.Now.ToString() + "\n");

                    List<string> offlineDCsList = new List<string>();
                    foreach (global::NetworkAssessment.SQLite.Data.SqlDomain domainIter in ad.GetDomains())
                    {
                        // The dictionary maps each controller name to its status text. Only the
                        // exact lowercase string "offline" counts, so "Offline" or "offline "
                        // would not be reported.
                        Dictionary<string, string> addc = ad.GetDomainControllers(domainIter.id);
                        foreach (string dc in addc.Keys)
                        {
                            string status = addc[dc];
                            if (status == "offline")
                            {
                                // A controller name listed under two domains is reported once,
                                // because the check against the accumulated list covers every
                                // domain already visited.
                                if (!offlineDCsList.Contains(dc))
                                {
                                    offlineDCsList.Add(dc);
                                }
                            }
                        }
                    }
                    bool OfflineDChasIssue = offlineDCsList.Count > 0;
                    string OfflineDCissueIdentifier = "CMMCLevel1IssueTypeOfflineDC";
                    List<string> OfflineDCissueDetails = offlineDCsList;

                    SetIssueDetectedAndMitigatedEntries(ccwSurvey, OfflineDCissueIdentifier, ref OfflineDChasIssue, mitigatedItemsDetails, dontMitigate);

                    if (OfflineDChasIssue || DEBUG)
                    {
                        issueDetail.IssueCodeId = OfflineDCissueIdentifier;
                        issueDetail.Title = IL8NHelper._getstring(category, "S107",  @"Offline Domain Controller");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S108", @"Investigate all offline Domain Controllers and determine if they need to be properly un-joined from the domain or if they should be brought back online.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S109", @"One or more offline Domain Controller were found. This could either be an indication of an error caused by an improperly de-commissioned Domain Controller or a fail-over condition that should be remediated.");
                        issueDetail.Probability = 88;
                        issueDetail.Score = 88;
                        issueDetail.Severity = 88;
                        issueDetail.Cfr = "If the identified risk issue is not consistent with the organization's IT Security Policy, then use this assessment's Compensating Control Worksheet to mark this risk as invalid.";
                        AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, OfflineDCissueDetails, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                    }

                    LogIssueOutput("OfflineDC F " + DateTime.Now.ToString() + "\n");
                    break;

                // Decides that web filtering is absent when some computer reached every URL it
                // tried. There is no CCW pass, no item list and no Categories assignment, so this
                // detail differs in shape from most others.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompleteLackOfWebFiltering:
                    bool webFilteringIssue = false;
                    foreach (ComputerSecurityAssessment computerPair in sa.ComputerList)
                    {
                        int connectionAttempts = 0;
                        // Only URLs with gotConnected set are counted. The result is compared with
                        // the full list length just below.
                        foreach (Url url in computerPair.urlList)
                        {
                            if (url.gotConnected)
                            {
                                connectionAttempts++;
                            }
                        }

                        // A computer with no URLs, or with no successful connections, cannot raise
                        // the issue. With 5 URLs tried, 5 connections set the flag but 4 do not.
                        // One fully connected computer is enough, whatever the rest show.
                        if (connectionAttempts > 0)
                        {
                            if (connectionAttempts == computerPair.urlList.Count)
                            {
                                webFilteringIssue = true;
                            }
                        }
                    }
                    if (webFilteringIssue || DEBUG)
                    {
                        issueDetail.IssueCodeId = "CMMCLevel1IssueTypeCompleteLackOfWebFiltering";
                        issueDetail.Title = IL8NHelper._getstring(category, "S52",  @"Lack of web filtering");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S53",  @"Put access controls in place to block websites that violate the company's Internet use policy.");
                        // Three spaces are appended after the localized text, so the Issue string
                        // always ends in whitespace.
                        issueDetail.Issue = IL8NHelper._getstring(category, "S54", 
                            @"Access to websites appears to be unrestricted. This issue does not imply that any particular user is currently accessing restricted sites, but rather that they can. Controlling access to the Internet and websites may help reduce risks related to security, legal, and productivity concerns. Lack of adequate content management filtering to block restricted sites may lead to increased network risk and business liability.") + @"   ";
                        issueDetail.Probability = 60;
                        issueDetail.Score = 62;
                        issueDetail.Severity = 60;
                        issueDetail.Cfr = "AC.1.003: Verify and control/limit connections to and use of external information systems. (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.20)";
                    }

                    break;

                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompromisedPasswords:
                    {
                        // With no dark web data attached to the assessment, the item list is empty
                        // and the issue is not raised unless DEBUG is set. Otherwise the items
                        // come from the dark web helper, one line per compromised entry.
                        List<string> lwCompromisedPasswordsItems = sa.ad != null ? global::NetworkAssessment.Util.DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLineItems(sa.ad) : new List<string>();
                        bool lwCompromisedPasswordsName = lwCompromisedPasswordsItems.Count > 0;

                        // The copy goes through the CCW pass by ref. The test below reads the
                        // original count-based flag, so the block runs whenever compromised items
                        // exist or DEBUG is set.
                        bool hasCompromisedPasswordsItems = lwCompromisedPasswordsName;
                        string lwCompromisedPasswordsNameIdentifiers = "CMMCLevel1IssueTypeCompromisedPasswords";

                        SetIssueDetectedAndMitigatedEntries(ccwSurvey, lwCompromisedPasswordsNameIdentifiers, ref hasCompromisedPasswordsItems, mitigatedItemsDetails, dontMitigate);

                        if (lwCompromisedPasswordsName || DEBUG)
                        {
                            // Only the year of the latest breach is used, both in the issue text
                            // and in choosing the scores below.
                            DateTime filteredDateTime = global::NetworkAssessment.Util.DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLatestBreachDateTime(sa.ad);
                            string filteredDateTimeYearString = filteredDateTime.Year.ToString() + "";

                            issueDetail.IssueCodeId = lwCompromisedPasswordsNameIdentifiers;
                            issueDetail.Title = IL8NHelper._getstring(category, "S889",  @"Compromised Passwords found on the Dark Web");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                            // When the dark web id table is present, the recommendation omits the
                            // sentence saying only the first 5 per domain are listed.
                            if (global::NetworkAssessment.Util.DarkWebNA.HasDwidTable(sa.ad))
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S89000",  @"Ensure the compromised passwords are no longer in use. We recommend having all users reset their password as the extent of the compromise is difficult to assess.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S890",  @"Ensure the compromised passwords are no longer in use. We recommend having all users reset their password as the extent of the compromise is difficult to assess. Only the first 5 per domain are listed here.");
                            }

                            issueDetail.Issue = IL8NHelper._getstring(category, "S891", 
                                @"A scan of the Dark Web revealed one or more compromised passwords from your domain. The most recent compromise occurred in ") + filteredDateTimeYearString + @".";
                            issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                            // The tiers compare calendar years, not elapsed time. A breach late in
                            // the previous year, seen early in the current year, counts as one
                            // year old even if only weeks have passed.
                            DateTime currentDateTime = DateTime.Today;

                            // Less < 1 yr
                            if (currentDateTime.Year == filteredDateTime.Year)
                            {
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                            }
                            else
                            {
                                currentDateTime = DateTime.Today;
                                currentDateTime = currentDateTime.AddYears(-1);
                                // With current year Y, a breach in Y minus 1 gets Probability 75,
                                // Score 90 and Severity 100.
                                if (currentDateTime.Year == filteredDateTime.Year)
                                {
                                    issueDetail.Probability = 75;
                                    issueDetail.Score = 90;
                                    issueDetail.Severity = 100;
                                }
                                else
                                {
                                    currentDateTime = DateTime.Today;
                                    currentDateTime = currentDateTime.AddYears(-2);
                                    // A breach in Y minus 2 or earlier gets Probability 30, Score
                                    // 50 and Severity 100. A breach year later than Y matches no
                                    // tier, so the scores keep their values from before the call,
                                    // and a Score of 0 makes the method return false despite the
                                    // filled texts.
                                    if (currentDateTime.Year >= filteredDateTime.Year)
                                    {
                                        issueDetail.Probability = 30;
                                        issueDetail.Score = 50;
                                        issueDetail.Severity = 100;
                                    }
                                }
                            }

                            // The compromised items are attached last, after the tier choice, so
                            // they appear under the final title and scores.
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, lwCompromisedPasswordsItems, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }

                    break;

                // Lists accounts that may be generic logins. These user access review cases gate
                // on DEMO_MODE rather than DEBUG, and they log only the bare exception on failure.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialGenericAccountsUAR001:
                    {
                        try
                        {
                            // The title is set before the lookup, so if the lookup throws the
                            // detail keeps this title with no code id or scores, and the method's
                            // result depends on the Score it held on entry.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S53", "Potential generic accounts found");

                            // This check reads only the assessment data. The later review cases
                            // also take the User Access Review worksheet.
                            List<string> genericAccounts =
                                global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil.GetPotentialGenericAccounts(ad);
                            bool genericAccountsIssue = genericAccounts.Count > 0;

                            string genericAccountsIssueCodeId = "CMMCLevel1IssueTypePotentialGenericAccountsUAR001";
                            List<string> genericAccountsIssueDetails = genericAccounts;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, genericAccountsIssueCodeId,
                                ref genericAccountsIssue, mitigatedItemsDetails, dontMitigate);
                            // The title is replaced with the GDPRIssueTitles lookup whether or not
                            // the issue is found. A detail that ends up unused still has its title
                            // changed.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S53",
                                "Potential generic accounts found");

                            if (genericAccountsIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = genericAccountsIssueCodeId;
                                // The issue text is a literal, while the recommendation is
                                // localized under key S575. A translated report therefore shows
                                // this paragraph in English.
                                issueDetail.Issue =
                                    @"Generic account logins were used on one or more computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access organizational systems. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.";
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S575",  "Investigate and either disable or note compensating controls to ensure these potential generic accounts are not used inappropriately.\u00A0Service accounts are excluded.");
                                // Probability and Severity of 60 with a Score of 70 place this
                                // finding below the former-employee cases and above the
                                // potential-former-user cases.
                                issueDetail.Probability = 60;
                                issueDetail.Severity =60;
                                issueDetail.Score = 70;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    genericAccountsIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002:
                    {
                        try
                        {
                            // Former employees with enabled accounts are found by combining the
                            // assessment data with the User Access Review worksheet. A null
                            // uarSurvey goes straight to the helper, and any exception it throws
                            // is caught below.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S54", "Former employee\u00A0with enabled accounts");

                            List<string> formerEmployeeWithEnabledAccountIssues =
                                global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                    .GetFormerEmployeeWithEnabledAccount(ad, uarSurvey);
                            bool formerEmployeeWithEnabledAccountIssue = formerEmployeeWithEnabledAccountIssues.Count > 0;

                            string formerEmployeeWithEnabledAccountIssueCodeId =
                                "CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002";
                            List<string> formerEmployeeWithEnabledAccountIssueDetails =
                                formerEmployeeWithEnabledAccountIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, formerEmployeeWithEnabledAccountIssueCodeId,
                                ref formerEmployeeWithEnabledAccountIssue, mitigatedItemsDetails, dontMitigate);
                            // As in the other review cases, the second title lookup runs after the
                            // CCW pass whatever the flag's value.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S54",
                                "Former employee\u00A0with enabled accounts");

                            if (formerEmployeeWithEnabledAccountIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = formerEmployeeWithEnabledAccountIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S838",  @"Terminated employees should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former employees were identified. These accounts should be disabled or removed.");
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S846",  @"Disable or remove accounts for former employees.");
                                issueDetail.Probability = 60;
                                issueDetail.Severity = 60;
                                // A Score of 72 ranks this just below the former third-party case,
                                // which uses 74, with both at 60 for Probability and Severity.
                                issueDetail.Score = 72;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    formerEmployeeWithEnabledAccountIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Flags users who may be former employees or third parties, based on inactivity as
                // the issue text describes. Probability 40 against Severity 60 gives a Score of
                // 62.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S55",
                                "Potential former employee and former third parties with enabled accounts");

                            // Both the assessment data and the review worksheet feed this lookup,
                            // and the returned strings become the detail's items unchanged.
                            List<string>
                                potentialFormerUserswithEnabledAccountsIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                        .GetPotentialFormerUsersWithEnabledAccounts(ad, uarSurvey);
                            bool potentialFormerUserswithEnabledAccountsIssue =
                                potentialFormerUserswithEnabledAccountsIssues.Count > 0;

                            string potentialFormerUserswithEnabledAccountsIssueCodeId =
                                "CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003";
                            List<string> potentialFormerUserswithEnabledAccountsIssueDetails =
                                potentialFormerUserswithEnabledAccountsIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey,
                                potentialFormerUserswithEnabledAccountsIssueCodeId,
                                ref potentialFormerUserswithEnabledAccountsIssue, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S55",
                                "Potential former employee and former third parties with enabled accounts");

                            if (potentialFormerUserswithEnabledAccountsIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = potentialFormerUserswithEnabledAccountsIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S582",  @"One or more user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S583",  @"Investigate and determine if the users are former employees or third parties. Disable the accounts if they are no longer necessary.");
                                issueDetail.Probability = 40;
                                issueDetail.Severity = 60;
                                issueDetail.Score = 62;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    potentialFormerUserswithEnabledAccountsIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Flags logins by accounts marked as former employees or third parties. Its Score
                // of 100 is the highest among the user access review cases.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S56", "Active login by former employee and former third parties");

                            // The helper uses the review worksheet to know who is marked as
                            // former, and the assessment data to find their logins.
                            List<string>
                                activeLoginForEmployeeOrThirdPartyIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                        .GetActiveLoginForEmployeeOrThirdParty(ad, uarSurvey);
                            bool activeLoginForEmployeeOrThirdPartyIssue = activeLoginForEmployeeOrThirdPartyIssues.Count > 0;

                            string activeLoginForEmployeeOrThirdPartyIssueCodeId =
                                "CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004";
                            List<string> activeLoginForEmployeeOrThirdPartyIssueDetails =
                                activeLoginForEmployeeOrThirdPartyIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey,
                                activeLoginForEmployeeOrThirdPartyIssueCodeId,
                                ref activeLoginForEmployeeOrThirdPartyIssue, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S56",
                                "Active login by former employee and former third parties");

                            if (activeLoginForEmployeeOrThirdPartyIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = activeLoginForEmployeeOrThirdPartyIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S839",  @"Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data.");
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S587",  @"Investigate the attempted and successful logins by users marked as former employees or third parties.");
                                issueDetail.Probability = 80;
                                issueDetail.Severity = 80;
                                issueDetail.Score = 100;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    activeLoginForEmployeeOrThirdPartyIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Flags third-party accounts that should be disabled when not in use. The items
                // come from the potential former third-party helper, and the Score is 67.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S57",
                                "Third-party access should be disabled when not in use");

                            List<string>
                                disableFormerThirdPartyAccountIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                        .GetPotentialFormerThirdPartyAccounts(ad, uarSurvey);
                            bool disableFormerThirdPartyAccountIssue = disableFormerThirdPartyAccountIssues.Count > 0;

                            string disableFormerThirdPartyAccountIssueCodeId =
                                "CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005";
                            List<string> disableFormerThirdPartyAccountIssueDetails =
                                disableFormerThirdPartyAccountIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey,
                                disableFormerThirdPartyAccountIssueCodeId,
                                ref disableFormerThirdPartyAccountIssue, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S57",
                                "Third-party access should be disabled when not in use");

                            if (disableFormerThirdPartyAccountIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = disableFormerThirdPartyAccountIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S841",  @"Third-party user accounts with access rights to the Data Processing Environment and/or system components must be disabled when not in use.");
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S591",  @"Disable third-party accounts when not in use.");
                                issueDetail.Probability = 60;
                                issueDetail.Severity = 60;
                                issueDetail.Score = 67;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    disableFormerThirdPartyAccountIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Flags former third parties whose accounts are still enabled. With a Score of 74,
                // it ranks above the matching former-employee case at 72.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S58",
                                "Former third parties with enabled accounts");

                            List<string>
                                formerThirdPartyWithEnabledAccountIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                        .GetFormerThirdPartyWithEnabledAccount(ad, uarSurvey);
                            bool formerThirdPartyWithEnabledAccountIssue = formerThirdPartyWithEnabledAccountIssues.Count > 0;

                            string formerThirdPartyWithEnabledAccountIssueCodeId =
                                "CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006";
                            List<string> formerThirdPartyWithEnabledAccountIssueDetails =
                                formerThirdPartyWithEnabledAccountIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey,
                                formerThirdPartyWithEnabledAccountIssueCodeId,
                                ref formerThirdPartyWithEnabledAccountIssue, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S58",
                                "Former third parties with enabled accounts");

                            if (formerThirdPartyWithEnabledAccountIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = formerThirdPartyWithEnabledAccountIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S840",  @"Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former third parties were identified. These accounts should be disabled or removed.");
                                issueDetail.Recommendation =IL8NHelper._getstring(category, "S847",  @"Disable or remove accounts for former third parties.");
                                issueDetail.Probability = 60;
                                issueDetail.Severity = 60;
                                issueDetail.Score = 74;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    formerThirdPartyWithEnabledAccountIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Flags possible former third parties with enabled accounts, using the same 40, 60
                // and 62 values as the potential former user case.
                case Issue.CMMCLevel1IssueType.
                    CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S59",
                                "Potential former third parties with enabled accounts");

                            List<string>
                                potentialFormerThirdPartyWithEnabledAccountIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil
                                        .GetPotentialFormerThirdPartyWithEnabledAccount(ad, uarSurvey);
                            bool potentialFormerThirdPartyWithEnabledAccountIssue =
                                potentialFormerThirdPartyWithEnabledAccountIssues.Count > 0;

                            string potentialFormerThirdPartyWithEnabledAccountIssueCodeId =
                                "CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007";
                            List<string> potentialFormerThirdPartyWithEnabledAccountIssueDetails =
                                potentialFormerThirdPartyWithEnabledAccountIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey,
                                potentialFormerThirdPartyWithEnabledAccountIssueCodeId,
                                ref potentialFormerThirdPartyWithEnabledAccountIssue, mitigatedItemsDetails,
                                dontMitigate);
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S59",
                                "Potential former third parties with enabled accounts");

                            if (potentialFormerThirdPartyWithEnabledAccountIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = potentialFormerThirdPartyWithEnabledAccountIssueCodeId;
                                issueDetail.Issue =IL8NHelper._getstring(category, "S598",  @"The following user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                                // The recommendation here is a literal, not a localized lookup,
                                // unlike the issue text above it.
                                issueDetail.Recommendation = "Investigate and determine if the users are former third parties. Disable the accounts if they are no longer necessary.";
                                issueDetail.Probability = 40;
                                issueDetail.Severity = 60;
                                issueDetail.Score = 62;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    potentialFormerThirdPartyWithEnabledAccountIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Lists users who may have been terminated, scored 80 on all three values. The
                // issue and recommendation are plain literals.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialTerminatedUserUAR008:
                    {
                        try
                        {
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S72",
                                "Potential terminated users");

                            List<string>
                                potentialTerminatedUserIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil.GetPotentialTerminatedUsers(
                                        ad, uarSurvey);
                            bool potentialTerminatedUserIssue = potentialTerminatedUserIssues.Count > 0;

                            string potentialTerminatedUserIssueCodeId =
                                "CMMCLevel1IssueTypePotentialTerminatedUserUAR008";
                            List<string> potentialTerminatedUserIssueDetails = potentialTerminatedUserIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, potentialTerminatedUserIssueCodeId,
                                ref potentialTerminatedUserIssue, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title =
                                IL8NHelper._getstring(GDPRIssueTitles, "S72", "Potential terminated users");

                            if (potentialTerminatedUserIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = potentialTerminatedUserIssueCodeId;
                                issueDetail.Issue = @"Remove or adjust access rights of former users.";
                                issueDetail.Recommendation = @"Investigate the states of the network user, and remove or adjust user access as necessary.";
                                issueDetail.Probability = 80;
                                issueDetail.Severity = 80;
                                issueDetail.Score = 80;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    potentialTerminatedUserIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Lists users the review worksheet marks as unauthorized, reading only uarSurvey.
                // No title is set before the lookup, so a failure leaves the detail's title as it
                // came in.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedUserUAR009:
                    {
                        try
                        {
                            List<string>
                                unauthorizedUserIssues =
                                    global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil.GetUnauthorizedUsers(uarSurvey);
                            bool unauthorizedUserIssue = unauthorizedUserIssues.Count > 0;

                            string unauthorizedUserIssueCodeId =
                                "CMMCLevel1IssueTypeUnauthorizedUserUAR009";
                            List<string> unauthorizedUserIssueDetails = unauthorizedUserIssues;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, unauthorizedUserIssueCodeId,
                                ref unauthorizedUserIssue, mitigatedItemsDetails, dontMitigate);
                            // The literal title is set after the CCW pass, whether or not any
                            // unauthorized user was found.
                            issueDetail.Title = @"Unauthorized user";

                            if (unauthorizedUserIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = unauthorizedUserIssueCodeId;
                                issueDetail.Issue = @"As part of reviewing the user access, some users were identified as unauthorized.";
                                issueDetail.Recommendation = @"Investigate and remove all users that are not authorized.";
                                // Unauthorized users and unauthorized assets are the only
                                // review-style cases scored 100 on every value.
                                issueDetail.Probability = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Score = 100;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    unauthorizedUserIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Scans the asset inventory worksheet for devices classified as not authorized.
                // Each one becomes an item reading "DeviceName : Ip".
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedAsset:
                    {
                        try
                        {
                            List<string>
                                unauthorizedAssetIssue = new List<string>();
                            // The asset table comes from the UK GDPR utilities, built from the
                            // asset inventory worksheet. If the worksheet is missing, aiSurvey is
                            // null, and any exception from the table builder is logged below.
                            foreach (global::NetworkAssessment.Reports.GDPR.GDPRAsset asset in global::NetworkAssessment.Reports.UKGDPR.Util.UKGDPRUtils
                                         .OutputAssetTable(aiSurvey))
                            {
                                // The comparison is exact and case-sensitive, so only the
                                // classification "Not Authorized" counts.
                                if (asset.DeviceClassification == "Not Authorized")
                                {
                                    unauthorizedAssetIssue.Add(asset.DeviceName + " : " + asset.Ip);
                                }
                            }

                            bool unauthorizedAssetIssues = unauthorizedAssetIssue.Count > 0;

                            string unauthorizedAssetIssueCodeId =
                                "CMMCLevel1IssueTypeUnauthorizedAsset";

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, unauthorizedAssetIssueCodeId,
                                ref unauthorizedAssetIssues, mitigatedItemsDetails, dontMitigate);
                            issueDetail.Title = @"Unauthorized asset";

                            if (unauthorizedAssetIssues || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = unauthorizedAssetIssueCodeId;
                                issueDetail.Issue = @"As part of reviewing the asset inventory, some assets were identified as unauthorized.";
                                issueDetail.Recommendation = @"Investigate and remove all assets that are not authorized.";
                                issueDetail.Probability = 100;
                                issueDetail.Severity = 100;
                                issueDetail.Score = 100;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    unauthorizedAssetIssue,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Lists externally exposed ports whose business justification is missing, as
                // selected by the CMMC helper from the external port worksheet. The issue applies
                // when any port is returned, after the CCW pass.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeMissingPortJustification:
                    {
                        try
                        {
                            // The title is set before the lookup, so it is present even when the
                            // lookup throws and the rest of the detail is left unset.
                            issueDetail.Title = @"Business justification for external port missing";

                            System.Collections.Generic.List<global::NetworkAssessment.Reports.GDPR.ExternalPortClass> externalPortClasses = 
                                global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil.CMMC_MissingPortJustificationDisplay(externalPortsSurvey);

                            List<string> externalPorts = new List<string>();
                            foreach (global::NetworkAssessment.Reports.GDPR.ExternalPortClass externalPort in externalPortClasses)
                            {
                                // Each item is the Ip followed by " (Port: ", the port number and
                                // ")". Two ports on one address therefore show up as two separate
                                // items.
                                externalPorts.Add(externalPort.Ip + " (Port: " + externalPort.PortNumber + ")");
                            }

                            bool missingPortJustificationIssue = externalPorts.Count > 0;

                            string missingPortJustificationIssueCodeId =
                                "CMMCLevel1IssueTypeMissingPortJustification";
                            List<string> missingPortJustificationIssueDetails = externalPorts;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, missingPortJustificationIssueCodeId,
                                ref missingPortJustificationIssue, mitigatedItemsDetails, dontMitigate);

                            if (missingPortJustificationIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = missingPortJustificationIssueCodeId;
                                issueDetail.Issue = @"A business justification is required for all external ports.";
                                issueDetail.Recommendation = @"Close or unpublish external facing ports with no business justification.";
                                issueDetail.Probability = 80;
                                // Severity 93 sits one below the security-features case, while
                                // both use 80 for Probability and Score.
                                issueDetail.Severity = 93;
                                issueDetail.Score = 80;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    missingPortJustificationIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;

                // Uses the same external port worksheet with a different helper filter, for ports
                // that rely on insecure protocols without documented security features. Items have
                // the same Ip and port format.
                case Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeSecurityFeaturesNotDocumented:
                    {
                        try
                        {
                            issueDetail.Title = @"Security features not documented";

                            System.Collections.Generic.List<global::NetworkAssessment.Reports.GDPR.ExternalPortClass> externalPortClasses = 
                                global::NetworkAssessment.Reports.CMMC.Util.CMMCGeneralUtil.CMMC_SecurityFeaturesNotDocumented(externalPortsSurvey);

                            List<string> externalPorts = new List<string>();
                            foreach (global::NetworkAssessment.Reports.GDPR.ExternalPortClass externalPort in externalPortClasses)
                            {
                                externalPorts.Add(externalPort.Ip + " (Port: " + externalPort.PortNumber + ")");
                            }

                            bool securityFeaturesNotDocumentedIssue = externalPorts.Count > 0;

                            string securityFeaturesNotDocumentedIssueCodeId =
                                "CMMCLevel1IssueTypeSecurityFeaturesNotDocumented";
                            List<string> securityFeaturesNotDocumentedIssueDetails = externalPorts;

                            SetIssueDetectedAndMitigatedEntries(ccwSurvey, securityFeaturesNotDocumentedIssueCodeId,
                                ref securityFeaturesNotDocumentedIssue, mitigatedItemsDetails, dontMitigate);

                            if (securityFeaturesNotDocumentedIssue || DEMO_MODE)
                            {
                                issueDetail.IssueCodeId = securityFeaturesNotDocumentedIssueCodeId;
                                issueDetail.Issue = @"Security features for external ports using inherently unsecure protocols not documented.";
                                issueDetail.Recommendation = @"Close or unpublish external facing ports using inherently unsecure protocols or provide additional security features and documentation.";
                                issueDetail.Probability = 80;
                                issueDetail.Severity = 94;
                                issueDetail.Score = 80;
                                issueDetail.Cfr = "AC.1.001: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems). (Refer to NIST 800-171 Rev. 2 Control No. Ref: 3.1.1)";

                                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail,
                                    securityFeaturesNotDocumentedIssueDetails,
                                    ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                            }
                        }
                        catch (Exception e)
                        {
                            global::NetworkAssessment.Util.ReportLogger.Log(e);
                        }
                    }

                    break;
            }

            // The result reflects Score alone. Texts and items may be filled while Score is 0,
            // which returns false. A Score left over from before the call returns true even when
            // no case wrote anything.
            bool returnValue = false;
            if (issueDetail.Score > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }
    }
}
