/*
 * Turns a list of detected assessment issues into a survey that serves as an issue-exception
 * worksheet: one category holds one free-form topic per issue, and each topic asks the respondent
 * for mitigation or false-positive notes. GenerateIssueExceptionWorksheet drives the work. For
 * each issue detail it tests the concrete detail type, casts to it, and passes that type's
 * IssueType to the matching GetIssueShortName overload. The overload's text becomes the topic
 * name, and the enum member name becomes both the Id and the single tag. The GetIssueShortName
 * overloads are stateless switch tables over the NIST, HIPAA, network, security, Exchange and PCI
 * issue enums, and only the HIPAA table routes most of its labels through IL8NHelper. When the
 * module name is exactly "Security Assessment", a multiple-choice local firewall score topic is
 * appended, and section numbering runs only after every topic is in place.
 */
using System;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Survey.Builders
{
    using System.Collections.Generic;

    using NetworkAssessment.IL8N;

    /// <summary>
    /// Holds no fields, so every method depends only on its arguments and the calls can run in any
    /// order. Only the NIST and HIPAA label tables are public. The network, security, Exchange and
    /// PCI tables are private and are reached here only through GenerateIssueExceptionWorksheet.
    /// </summary>
    public static class IssueExceptionWorksheetBuilder
    {
        /// <summary>
        /// Maps a NIST issue type to a fixed English title with no IL8NHelper lookup, so the text
        /// is the same whatever the locale. Any value without a case falls through to default and
        /// yields an empty string, not null. That includes an integer cast to NistIssueType that
        /// names no member.
        /// </summary>
        public static string GetIssueShortName(Issue.NistIssueType issueType)
        {
            // Starting from string.Empty means the default branch returns "" rather than null.
            // Callers can therefore use the result directly as a topic name or compare it without
            // a null check.
            string toReturn = string.Empty;
            string moduleName = "Issue";

            // Each member name ends with a control identifier such as DE_AE_2, and the part before
            // it says what kind of gap was found. A MissingEvidence_ member for the same
            // identifier gets the same subject with "Missing Evidence" in front. For example,
            // NotAnalyzed_DE_AE_2 gives "Event Analysis" and MissingEvidence_DE_AE_2 gives
            // "Missing Evidence – Event Analysis".
            switch (issueType)
            {
                // In this switch DE_AE_1 appears only in its missing-evidence form; no gap-type
                // member for DE_AE_1 has a case here.
                case Issue.NistIssueType.MissingEvidence_DE_AE_1:
                    // The separator after "Missing Evidence" is an en dash in this string, but
                    // several later strings use a plain hyphen. Text is returned exactly as
                    // written, so any code matching these labels must use the same character.
                    toReturn = "Missing Evidence – Baseline of Network Operations Tools";
                    break;
                case Issue.NistIssueType.NotAnalyzed_DE_AE_2:
                    toReturn = "Event Analysis";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_AE_2:
                    toReturn = "Missing Evidence – Event Analysis";
                    break;
                case Issue.NistIssueType.NotCollected_DE_AE_3:
                    toReturn = "Event Correlation";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_AE_3:
                    toReturn = "Missing Evidence – Event Correlation";
                    break;
                case Issue.NistIssueType.NotDetermined_DE_AE_4:
                    toReturn = "Event Impact";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_AE_4:
                    toReturn = "Missing Evidence – Event Impact";
                    break;
                case Issue.NistIssueType.NotEstablished_DE_AE_5:
                    toReturn = "Incident Alert Thresholds";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_AE_5:
                    toReturn = "Missing Evidence – Incident Alert Thresholds";
                    break;
                // Every DE.CM case has a single gap label; none of these identifiers has a
                // MissingEvidence_ case in this switch.
                case Issue.NistIssueType.NoTools_DE_CM_1:
                    toReturn = "Network Monitoring";
                    break;
                case Issue.NistIssueType.NotMonitored_DE_CM_2:
                    toReturn = "Physical Environment Monitoring";
                    break;
                case Issue.NistIssueType.NotMonitored_DE_CM_3:
                    toReturn = "Personnel Activity Monitoring";
                    break;
                case Issue.NistIssueType.NoMechanism_DE_CM_5:
                    toReturn = "Unauthorized Mobile Code Detection";
                    break;
                case Issue.NistIssueType.NotMonitored_DE_CM_6:
                    toReturn = "External Service Provider Activity Monitoring";
                    break;
                case Issue.NistIssueType.NotMonitored_DE_CM_7:
                    toReturn = "Unauthorized Personnel, Connections, Devices, and Software";
                    break;
                // For DE.DP the first two identifiers have both a gap label and a missing-evidence
                // label. DP_3 to DP_5 have only the gap label.
                case Issue.NistIssueType.NotDefined_DE_DP_1:
                    toReturn = "Detection Roles and Responsibilities";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_DP_1:
                    toReturn = "Missing Evidence – Detection Roles and Responsibilities";
                    break;
                case Issue.NistIssueType.NoDetection_DE_DP_2:
                    toReturn = "Detection Activity Requirements";
                    break;
                case Issue.NistIssueType.MissingEvidence_DE_DP_2:
                    toReturn = "Missing Evidence – Detection Activity Requirements";
                    break;
                case Issue.NistIssueType.NotTested_DE_DP_3:
                    toReturn = "Detection Process Testing";
                    break;
                case Issue.NistIssueType.NotCommunicated_DE_DP_4:
                    toReturn = "Communication of Event Detection Information";
                    break;
                case Issue.NistIssueType.NoImprovement_DE_DP_5:
                    toReturn = "Detection Continuous Improvement";
                    break;
                // Unlike most gap labels, which name only the subject, this one states the failure
                // itself ("Not Mapped"). The same happens later with "Not Communicated", "Not
                // Shared" and "Not Managed".
                case Issue.NistIssueType.NotMapped_ID_AM_3:
                    toReturn = "Organizational Communication Not Mapped";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_AM_3:
                    // This missing-evidence label uses a plain hyphen rather than the en dash used
                    // for the DE groups above.
                    toReturn = "Missing Evidence - Organizational Communication Mapping";
                    break;

                    //ID.BE
                case Issue.NistIssueType.NotCommunicated_ID_BE_1:
                    toReturn = "Role in Supply Chain Not Communicated";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_BE_1:
                    toReturn = "Missing Evidence – Role in Supply Chain";
                    break;
                case Issue.NistIssueType.NotCommunicated_ID_BE_2:
                    toReturn = "Role in Critical Infrastructure and Industry Sector Not Communicated";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_BE_2:
                    toReturn = "Missing Evidence – Role in Critical Infrastructure and Industry Sector";
                    break;
                case Issue.NistIssueType.NotEstablished_ID_BE_3:
                    // The literal ends with a space, and the method returns it unchanged. Exact
                    // comparisons against this label have to include that trailing space, as with
                    // the ID_BE_5 label below.
                    toReturn = "Priorities for Organizational Mission, Objectives, and Activities ";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_BE_3:
                    // The assignment is split over two lines only for width; the value is one
                    // literal, not a concatenation.
                    toReturn =
                        "Missing Evidence – Priorities for Organizational Mission, Objectives, and Activities";
                    break;
                case Issue.NistIssueType.NotEstablished_ID_BE_4:
                    toReturn = "Delivery of Critical Services";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_BE_4:
                    toReturn = "Missing Evidence – Delivery of Critical Services";
                    break;
                case Issue.NistIssueType.NotEstablished_ID_BE_5:
                    toReturn = "Resilience Requirements ";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_BE_5:
                    toReturn = "Missing Evidence – Resilience Requirements";
                    break;

                    //ID.GV
                case Issue.NistIssueType.NotEstablished_ID_GV_1:
                    toReturn = "Organizational Cybersecurity Policy";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_GV_1:
                    toReturn = "Missing Evidence – Organizational Cybersecurity Policy";
                    break;
                case Issue.NistIssueType.NotCoordinated_ID_GV_2:
                    toReturn = "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_GV_2:
                    toReturn = "Missing Evidence – Cybersecurity Roles and Responsibilities";
                    break;
                case Issue.NistIssueType.NotUnderstood_ID_GV_3:
                    toReturn = "Legal and Regulatory Requirements Regarding Cybersecurity";
                    break;

                    //ID.RA
                case Issue.NistIssueType.AdditionalVulnerabilities_ID_RA_1:
                    // ID.RA has no missing-evidence cases here, and its two members end in
                    // different verbs (AdditionalVulnerabilities, NotReceived), each with its own
                    // subject label.
                    toReturn = "Additional Asset Vulnerabilities";
                    break;
                case Issue.NistIssueType.NotReceived_ID_RA_2:
                    toReturn = "Cyber Threat Intelligence";
                    break;
                // This identifier is ID_RM with no trailing number, so one gap label and one
                // missing-evidence label stand for the whole RM group.
                case Issue.NistIssueType.NotDefined_ID_RM:
                    toReturn = "Risk Management Strategy";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_RM:
                    toReturn = "Missing Evidence – Risk Management Strategy";
                    break;

                    //ID.SC
                case Issue.NistIssueType.NotIdentified_ID_SC_1:
                    toReturn = "Supply Chain Risk Management";
                    break;
                case Issue.NistIssueType.MissingEvidence_ID_SC_1:
                    toReturn = "Missing Evidence – Supply Chain Risk Management";
                    break;

                // ID_SC_2 has only a missing-evidence case in this switch. Its label keeps
                // lower-case words after the hyphen, unlike the title-cased labels around it.
                case Issue.NistIssueType.MissingEvidence_ID_SC_2:
                    toReturn =
                        "Missing Evidence - Suppliers and third party partners of information systems, components, and Services";
                    break;
                case Issue.NistIssueType.NotImplemented_ID_SC_3:
                    toReturn = "Suppliers and Third Party Partners";
                    break;
                case Issue.NistIssueType.NotAssessed_ID_SC_4:
                    toReturn = "Assessment of Suppliers and Third Party Partners";
                    break;
                case Issue.NistIssueType.NotConducted_ID_SC_5:
                    toReturn = "Response and recovery with Suppliers and Third Party Partners";
                    break;
                // The case label must match the enum member's exact spelling, including the
                // capital final E, because C# identifiers are case sensitive.
                case Issue.NistIssueType.MissingEvidencE_ID_SC_5:
                    toReturn =
                        "Missing Evidence – Response and recovery with Suppliers and Third Party Partners";
                    break;

                    //PR.AC
                case Issue.NistIssueType.NotDocumented_PR_AC_1:
                    toReturn = "Identity and Credential Management";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AC_1:
                    toReturn = "Missing Evidence – Identity and Credential Management";
                    break;
                case Issue.NistIssueType.NotManaged_PR_AC_2:
                    toReturn = "Physical Access";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AC_2:
                    toReturn = "Missing Evidence – Physical Access";
                    break;
                case Issue.NistIssueType.NotManaged_PR_AC_3:
                    toReturn = "Remote Access";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AC_3:
                    toReturn = "Missing Evidence – Remote Access";
                    break;
                case Issue.NistIssueType.NotProtected_PR_AC_5:
                    toReturn = "Network Segregation and Segmentation";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AC_5:
                    toReturn = "Missing Evidence - Network Segregation and Segmentation";
                    break;
                // PR_AC_7 has a gap label only; no missing-evidence case follows it.
                case Issue.NistIssueType.NotCommensurate_PR_AC_7:
                    toReturn = "Asset Authentication";
                    break;

                    //PR.AT
                case Issue.NistIssueType.NotAware_PR_AT_1:
                    toReturn = "Awareness and Training - All Users";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AT_1:
                    toReturn = "Missing Evidence - Awareness and Training - All Users";
                    break;
                case Issue.NistIssueType.NotAware_PR_AT_2:
                    toReturn = "Awareness and Training - Privileged Users";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AT_2:
                    toReturn = "Missing Evidence - Awareness and Training - Privileged Users";
                    break;
                case Issue.NistIssueType.NotAware_PR_AT_3:
                    toReturn = "Awareness and Training - Third-party Stakeholders";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AT_3:
                    toReturn = "Missing Evidence - Awareness and Training - Third-party Stakeholders";
                    break;
                case Issue.NistIssueType.NotAware_PR_AT_4:
                    toReturn = "Awareness and Training - Senior Executives";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AT_4:
                    toReturn = "Missing Evidence - Awareness and Training - Senior Executives";
                    break;
                case Issue.NistIssueType.NotAware_PR_AT_5:
                    toReturn = "Awareness and Training - Physical and Cybersecurity Personnel";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_AT_5:
                    toReturn = "Missing Evidence - Awareness and Training - Physical and Cybersecurity Personnel";
                    break;
                // From here to the end of the switch the PR.DS, PR.IP, PR.MA, PR.PT and RC groups
                // follow with no group header comments. The identifier suffix on each member shows
                // which group a case belongs to.
                case Issue.NistIssueType.NotProtected_PR_DS_1:
                    toReturn = "Data-at-rest";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_1:
                    toReturn = "Missing Evidence - Data-at-rest";
                    break;
                case Issue.NistIssueType.NotProtected_PR_DS_2:
                    toReturn = "Data-in-transit";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_2:
                    toReturn = "Missing Evidence - Data-in-transit";
                    break;
                case Issue.NistIssueType.NotManaged_PR_DS_3:
                    toReturn = "Asset Removal, Transfers, and Disposition";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_3:
                    toReturn = "Missing Evidence - Asset Removal, Transfers, and Disposition";
                    break;
                // Here "Missing" names the gap itself and is not the "Missing Evidence" prefix.
                // NotMonitored_PR_DS_4 gives "Missing Data Capacity Monitoring", which any
                // label-based grouping must not treat as an evidence case.
                case Issue.NistIssueType.NotMonitored_PR_DS_4:
                    toReturn = "Missing Data Capacity Monitoring";
                    break;
                // PR_DS_5 has a gap label only, so "Missing Firewall" is the only text any PR_DS_5
                // member can produce here.
                case Issue.NistIssueType.NotFirewalled_PR_DS_5:
                    toReturn = "Missing Firewall";
                    break;
                case Issue.NistIssueType.NotChecked_PR_DS_6:
                    toReturn = "Missing Integrity Checking Mechanisms";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_6:
                    toReturn = "Missing Evidence - Integrity Checking Mechanisms";
                    break;
                case Issue.NistIssueType.NotSeparated_PR_DS_7:
                    toReturn = "Separation of Development/Testing from Production Environments";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_7:
                    toReturn = "Missing Evidence - Separation of Development/Testing from Production Environments";
                    break;
                case Issue.NistIssueType.NotChecked_PR_DS_8:
                    toReturn = "Hardware Integrity Checking Mechanisms";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_DS_8:
                    toReturn = "Missing Evidence - Hardware Integrity Checking Mechanisms";
                    break;
                // PR.IP runs from 1 to 12, and every identifier in it has both a gap case and a
                // MissingEvidence_ case.
                case Issue.NistIssueType.NotCreated_PR_IP_1:
                    toReturn = "Information Technology/Industrial Control Systems";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_1:
                    toReturn = "Missing Evidence - Information Technology/Industrial Control Systems";
                    break;
                case Issue.NistIssueType.NotImplemented_PR_IP_2:
                    toReturn = "System Development Life Cycle";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_2:
                    toReturn = "Missing Evidence - System Development Life Cycle";
                    break;
                case Issue.NistIssueType.NotControlled_PR_IP_3:
                    toReturn = "Configuration Change Control Processes";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_3:
                    toReturn = "Missing Evidence - Configuration Change Control Processes";
                    break;
                case Issue.NistIssueType.NotBackedup_PR_IP_4:
                    toReturn = "Information Backups";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_4:
                    toReturn = "Missing Evidence - Information Backups";
                    break;
                case Issue.NistIssueType.NoPolicy_PR_IP_5:
                    toReturn = "Physical Operating Environment";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_5:
                    toReturn = "Missing Evidence - Physical Operating Environment";
                    break;
                // The member name is used exactly as it is spelled in the enum; the label text is
                // spelled normally.
                case Issue.NistIssueType.NotDestoryed_PR_IP_6:
                    toReturn = "Data Destruction";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_6:
                    toReturn = "Missing Evidence - Data Destruction";
                    break;
                case Issue.NistIssueType.NotImproved_PR_IP_7:
                    toReturn = "Protection Process Improvement";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_7:
                    toReturn = "Missing Evidence - Protection Process Improvement";
                    break;
                // The gap label says "Not Shared", and its missing-evidence partner below ends in
                // "Shared". The two labels differ in more than the prefix.
                case Issue.NistIssueType.NotShared_PR_IP_8:
                    toReturn = "Protection Technology Effectiveness Not Shared";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_8:
                    toReturn = "Missing Evidence - Protection Technology Effectiveness Shared";
                    break;
                case Issue.NistIssueType.NoPlans_PR_IP_9:
                    toReturn = "Response and Recovery Plans";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_9:
                    toReturn = "Missing Evidence - Response and Recovery Plans";
                    break;
                // Two-digit controls (IP_10 to IP_12) follow the same pattern of a gap case paired
                // with a missing-evidence case.
                case Issue.NistIssueType.NoTesting_PR_IP_10:
                    toReturn = "Response and Recovery Plan Testing";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_10:
                    toReturn = "Missing Evidence - Response and Recovery Plan Testing";
                    break;
                case Issue.NistIssueType.NoPractices_PR_IP_11:
                    toReturn = "Human Resources Practices";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_11:
                    toReturn = "Missing Evidence - Human Resources Practices";
                    break;
                case Issue.NistIssueType.NoPlan_PR_IP_12:
                    toReturn = "Vulnerability Management Plan";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_IP_12:
                    toReturn = "Missing Evidence - Vulnerability Management Plan";
                    break;
                // Both PR.MA identifiers begin with NoMaintenance_ and differ only in the trailing
                // number, so the case must name the full member.
                case Issue.NistIssueType.NoMaintenance_PR_MA_1:
                    toReturn = "Maintenance and Repair of Organizational Assets";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_MA_1:
                    toReturn = "Missing Evidence - Maintenance and Repair of Organizational Assets";
                    break;
                case Issue.NistIssueType.NoMaintenance_PR_MA_2:
                    toReturn = "Remote Maintenance of Organizational Assets";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_MA_2:
                    toReturn = "Missing Evidence - Remote Maintenance of Organizational Assets";
                    break;
                // PR.PT mixes paired and unpaired identifiers: PT_1, PT_2 and PT_5 have
                // missing-evidence cases, while PT_3 and PT_4 do not.
                case Issue.NistIssueType.NoLogs_PR_PT_1:
                    toReturn = "Audit/log Records";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_PT_1:
                    toReturn = "Missing Evidence - Audit/log Records";
                    break;
                case Issue.NistIssueType.NotProtected_PR_PT_2:
                    toReturn = "Removable Media";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_PT_2:
                    toReturn = "Missing Evidence - Removable Media";
                    break;
                case Issue.NistIssueType.NotIncorporated_PR_PT_3:
                    toReturn = "Principle of Least Functionality";
                    break;
                case Issue.NistIssueType.NotProtected_PR_PT_4:
                    toReturn = "Communication and Control Networks";
                    break;
                case Issue.NistIssueType.NotImplemented_PR_PT_5:
                    toReturn = "Resilience Mechanisms";
                    break;
                case Issue.NistIssueType.MissingEvidence_PR_PT_5:
                    toReturn = "Missing Evidence - Resilience Mechanisms";
                    break;
                // Three members share the identifier RC_RP_1 (NotWritten, MissingEvidence and
                // NoExecution) and get three different labels. The suffix alone does not pick a
                // label; the full member does.
                case Issue.NistIssueType.NotWritten_RC_RP_1:
                    toReturn = "Missing Written Recovery Plan";
                    break;
                case Issue.NistIssueType.MissingEvidence_RC_RP_1:
                    toReturn = "Missing Evidence – Written Recovery Plan";
                    break;
                case Issue.NistIssueType.NoExecution_RC_RP_1:
                    toReturn = "Recovery Plan Execution";
                    break;
                // RC.IM and RC.CO cases have gap labels only, with no missing-evidence forms.
                case Issue.NistIssueType.NoLessons_RC_IM_1:
                    toReturn = "Recovery Plan Lessons Learned";
                    break;
                case Issue.NistIssueType.NoUpdates_RC_IM_2:
                    toReturn = "Recovery Strategy Updates";
                    break;
                case Issue.NistIssueType.NotManaged_RC_CO_1:
                    toReturn = "Public Relations Not Managed";
                    break;
                case Issue.NistIssueType.NoRepaire_RC_CO_2:
                    toReturn = "Reputation Repair";
                    break;
                case Issue.NistIssueType.NoCommunication_RC_CO_3:
                    toReturn = "Recovery Activity Communication";
                    break;
                // Unmatched values leave toReturn as the empty string set at the top.
                default:
                    break;
            }
            return toReturn;
        }

        /// <summary>
        /// Maps a HIPAA issue type to its display text. Most cases call IL8NHelper._getstring with
        /// the module name "Issue", a string key, and the English wording written in the call. A
        /// few cases assign a plain literal instead, and unmatched values return "".
        /// </summary>
        public static string GetIssueShortName(Issue.HipaaIssueType issueType)
        {
            string toReturn = string.Empty;
            // This single value is the first argument of every IL8NHelper call below, so all of
            // this method's keys are looked up under the same module name.
            string moduleName = "Issue";

            switch (issueType)
            {
                // Each localized case passes the same module name, a distinct key and the English
                // text. Changing the English text here does not change the key that is sent.
                case Issue.HipaaIssueType.UnsupportedOs:
                    toReturn = IL8NHelper._getstring(moduleName, "S55", "Unsupported operating systems");
                    break;
                case Issue.HipaaIssueType.NoExternalFirewall:
                    toReturn = IL8NHelper._getstring(moduleName, "S127", "No External Firewall");
                    break;
                // FirewallDisabled, UserAddRemoveAuditing, GenericLoginShare and Gmail assign
                // literals and never go through IL8NHelper. They always return exactly this text.
                case Issue.HipaaIssueType.FirewallDisabled:
                    toReturn = "Firewall Disabled";
                    break;
                case Issue.HipaaIssueType.UserNotLoggedIn30Days:
                    toReturn = IL8NHelper._getstring(moduleName, "S60", "User has not logged in in 30 days");
                    break;
                case Issue.HipaaIssueType.PasswordExpiration:
                    toReturn = IL8NHelper._getstring(moduleName, "S64", "User password set to never expire");
                    break;
                case Issue.HipaaIssueType.UserAddRemoveAuditing:
                    toReturn = "User Auditing";
                    break;
                case Issue.HipaaIssueType.GenericLoginEphiShare:
                    toReturn =
                        IL8NHelper._getstring(moduleName, "S133", "Non-administrative generic logons have access to Network Share on system with ePHI");
                    break;
                case Issue.HipaaIssueType.GenericLoginShare:
                    toReturn = "Generic Login Share";
                    break;
                case Issue.HipaaIssueType.PasswordComplexityNotEnabled:
                    toReturn = IL8NHelper._getstring(moduleName, "S15", "Password complexity not enabled");
                    break;
                case Issue.HipaaIssueType.ScreenLockoutTurnedOff:
                    toReturn = IL8NHelper._getstring(moduleName, "S18", "Automatic screen lock not turned on.");
                    break;
                // The 15-minute figure exists only in the label text; this method compares nothing
                // and only maps the enum value.
                case Issue.HipaaIssueType.ScreenLockoutTooLong:
                    toReturn = IL8NHelper._getstring(moduleName, "S138", "Lockout time is > 15 minutes");
                    break;
                case Issue.HipaaIssueType.GenericLogins:
                    toReturn = IL8NHelper._getstring(moduleName, "S141", "Use of generic logins");
                    break;
                case Issue.HipaaIssueType.EphiComputerWithoutObjectLogging:
                    toReturn = IL8NHelper._getstring(moduleName, "S145", "Computer with ePHI does not have object level auditing on");
                    break;
                case Issue.HipaaIssueType.TooManyDomainAdmins:
                    toReturn = IL8NHelper._getstring(moduleName, "S69", "Significantly high number of Domain Administrators");
                    break;
                case Issue.HipaaIssueType.WorkstationComputers:
                    toReturn = IL8NHelper._getstring(moduleName, "S151", "Computers are in Workgroup Environment");
                    break;
                case Issue.HipaaIssueType.Gmail:
                    toReturn = "Detected use of Gmail";
                    break;
                case Issue.HipaaIssueType.PasswordHistoryNotEnforced:
                    toReturn = IL8NHelper._getstring(moduleName, "S24", "Password history not enforced");
                    break;
                
                // PasswordHistoryNotEnforced and PasswordHistorySixPasswords are separate members
                // with separate keys and texts. Which one a detail carries is decided before this
                // method is called.
                case Issue.HipaaIssueType.PasswordHistorySixPasswords:
                    toReturn = IL8NHelper._getstring(moduleName, "S27", "Password history not remembered for at least six passwords");
                    break;
                
                case Issue.HipaaIssueType.PasswordLength:
                    toReturn = IL8NHelper._getstring(moduleName, "S30", "Passwords less than 8 characters allowed");
                    break;
                
                case Issue.HipaaIssueType.PasswordAge:
                    toReturn = IL8NHelper._getstring(moduleName, "S33", "Maximum password age greater than 90 days");
                    break;
                
                case Issue.HipaaIssueType.AccountLockoutDisabled:
                    toReturn = IL8NHelper._getstring(moduleName, "S36", "Account lockout disabled");
                    break;
                
                case Issue.HipaaIssueType.AuditUserLogin:
                    toReturn = IL8NHelper._getstring(moduleName, "S155", "Audit user login in not turned on");
                    break;
                
                case Issue.HipaaIssueType.AntiVirusNotInstalled:
                    toReturn = IL8NHelper._getstring(moduleName, "S73", "Anti-virus not installed");
                    break;
                
                case Issue.HipaaIssueType.AntiVirusNotEnabled:
                    toReturn = IL8NHelper._getstring(moduleName, "S76", "Anti-virus not turned on");
                    break;
                
                case Issue.HipaaIssueType.AntiVirusNotUpToDate:
                    toReturn = IL8NHelper._getstring(moduleName, "S79", "Anti-virus not up to date");
                    break;
                
                case Issue.HipaaIssueType.AntiSpywareNotInstalled:
                    toReturn = IL8NHelper._getstring(moduleName, "S82", "Anti-spyware not installed");
                    break;
                
                case Issue.HipaaIssueType.AntiSpywareNotEnabled:
                    toReturn = IL8NHelper._getstring(moduleName, "S87", "Anti-spyware not turned on");
                    break;
                
                case Issue.HipaaIssueType.AntiSpywareNotUpToDate:
                    toReturn = IL8NHelper._getstring(moduleName, "S84", "Anti-spyware not up to date");
                    break;
                
                // UnencryptedUsbDrives and UsbDrives each return their own text; this method does
                // not merge or rank them.
                case Issue.HipaaIssueType.UnencryptedUsbDrives:
                    toReturn = IL8NHelper._getstring(moduleName, "S169", "USB drives detected in use (unencrypted)");
                    break;
                
                case Issue.HipaaIssueType.UsbDrives:
                    toReturn = IL8NHelper._getstring(moduleName, "S172", "USB drives detected in use");
                    break;
                
                case Issue.HipaaIssueType.EphiNotBackedUp:
                    toReturn = IL8NHelper._getstring(moduleName, "S177", "Workstations with ePHI not backed up");
                    break;
                
                case Issue.HipaaIssueType.FirewallIps:
                    toReturn = IL8NHelper._getstring(moduleName, "S180", "Firewall does not support IPS");
                    break;
                
                case Issue.HipaaIssueType.FirewallMalwareFiltering:
                    toReturn = IL8NHelper._getstring(moduleName, "S183", "Firewall does not have malware filtering");
                    break;
                
                case Issue.HipaaIssueType.FirewallMalwareFilteringSubscription:
                    toReturn = IL8NHelper._getstring(moduleName, "S186", "Firewall malware filtering subscription not up-to-date");
                    break;
                
                case Issue.HipaaIssueType.CloudServiceBA:
                    toReturn = IL8NHelper._getstring(moduleName, "S191", "Business Associate won't sign agreement for Cloud Service that could expose ePHI");
                    break;
                
                case Issue.HipaaIssueType.DataCenterBA:
                    toReturn = IL8NHelper._getstring(moduleName, "S194", "Business Associate won't sign agreement for Data Center that could expose ePHI");
                    break;
                
                case Issue.HipaaIssueType.SyncFolderBA:
                    toReturn = IL8NHelper._getstring(moduleName, "S197", "Business Associate won't sign agreement for Sync folder service");
                    break;
                
                case Issue.HipaaIssueType.InconsistentPasswordPolicy:
                    toReturn = IL8NHelper._getstring(moduleName, "S200", "Inconsistent password policy / Exceptions to password policy");
                    break;
                
                case Issue.HipaaIssueType.FreeHostedEmail:
                    toReturn = IL8NHelper._getstring(moduleName, "S201", "Potential free hosted web-based email solution in use");
                    break;
                
                case Issue.HipaaIssueType.InsecureWifi:
                    toReturn = IL8NHelper._getstring(moduleName, "S204", "Company WiFi open or using insecure security (i.e., WEP)");
                    break;
                
                case Issue.HipaaIssueType.PotentialEphiLogin:
                    toReturn = IL8NHelper._getstring(moduleName, "S206", "User marked as not requiring ePHI login detected on computer containing ePHI");
                    break;
                
                case Issue.HipaaIssueType.PotentialEphiShare:
                    toReturn = IL8NHelper._getstring(moduleName, "S209", "User marked as not requiring ePHI has access to network share with ePHI");
                    break;
                
                case Issue.HipaaIssueType.HomeEdition:
                    toReturn = IL8NHelper._getstring(moduleName, "S212", "Using Home (personal) edition of Windows");
                    break;
                
                case Issue.HipaaIssueType.TerminatedEmployeeAccount:
                    toReturn = IL8NHelper._getstring(moduleName, "S215", "Terminated employee account enabled");
                    break;
                
                case Issue.HipaaIssueType.TerminatedVendorAccount:
                    toReturn = IL8NHelper._getstring(moduleName, "S218", "Terminated vendor account enabled");
                    break;
                
                case Issue.HipaaIssueType.TerminatedLoginAttempt:
                    toReturn = IL8NHelper._getstring(moduleName, "S221", "Terminated employee/vendor attempting to login (even if disabled)");
                    break;
                
                // This 90-day member is separate from UserNotLoggedIn30Days earlier in the switch.
                // Each returns its own label, and this method applies no day threshold.
                case Issue.HipaaIssueType.UserNotLoggedIn90Days:
                    toReturn = IL8NHelper._getstring(moduleName, "S224", "User not logged in in 90 days (not terminated)");
                    break;
                
                case Issue.HipaaIssueType.UnrestrictedNetworkShareWithEphi:
                    toReturn = IL8NHelper._getstring(moduleName, "S228", "Unrestricted network share with ePHI");
                    break;
                
                // FewSecurityPatches and LotsSecurityPatches differ only in the member passed in.
                // The count that separates them is not computed here.
                case Issue.HipaaIssueType.FewSecurityPatches:
                    toReturn = IL8NHelper._getstring(moduleName, "S90", "Few Security patches missing on computers with ePHI");
                    break;
                
                case Issue.HipaaIssueType.LotsSecurityPatches:
                    toReturn = IL8NHelper._getstring(moduleName, "S233", "Lots of Security patches missing on computers with ePHI");
                    break;
                
                case Issue.HipaaIssueType.DecommissionedComputers:
                    // This label ends with a period, as does the ScreenLockoutTurnedOff label.
                    // Most others do not, so text comparisons should keep the punctuation as
                    // written.
                    toReturn = IL8NHelper._getstring(moduleName, "S908", "Active Directory contains computers verified as inactive/decommissioned.");
                    break;
                
                case Issue.HipaaIssueType.CloudServicesEphi:
                    toReturn = IL8NHelper._getstring(moduleName, "S893", "Remote Access Cloud Services could potentially expose ePHI either visually or through data transmission.");
                    break;

                case Issue.HipaaIssueType.eFaxSendBA:
                    toReturn = IL8NHelper._getstring(moduleName, "S997", "Business Associate won't sign agreement for eFax Sending Service");
                    break;

                case Issue.HipaaIssueType.eFaxReceiveBA:
                    toReturn = IL8NHelper._getstring(moduleName, "S999", "Business Associate won't sign agreement for eFax Receiving Service");
                    break;

                // The two external vulnerability severities are separate members with separate
                // keys.
                case Issue.HipaaIssueType.ExternalVulMedium:
                    toReturn = IL8NHelper._getstring(moduleName, "S48", "Medium External Vulnerabilities Detected");
                    break;

                case Issue.HipaaIssueType.ExternalVulCritical:
                    toReturn = IL8NHelper._getstring(moduleName, "S45", "Critical External Vulnerabilities Detected");
                    break;
                // A value with no case returns the empty string set at the start, with no
                // IL8NHelper call.
                default:
                    break;


            }
            return toReturn;
        }

        /// <summary>
        /// Private network label table with plain English literals and no localization. An
        /// unmatched value returns "".
        /// </summary>
        private static string GetIssueShortName(Issue.NetworkIssueType issueType)
        {
            string toReturn = string.Empty;

            switch (issueType)
            {
                // HipaaIssueType and SecurityIssueType have members of the same name with
                // different text; this one gives "Unsupported OS" while the HIPAA table gives
                // "Unsupported operating systems". The worksheet Id is the member name from
                // ToString, so a network and a HIPAA detail for this type would both get the Id
                // "UnsupportedOs".
                case Issue.NetworkIssueType.UnsupportedOs:
                    toReturn = "Unsupported OS";
                    break;
                case Issue.NetworkIssueType.UserNotLoggedIn30Days:
                    toReturn = "User Not Logged in within 30 days";
                    break;
                case Issue.NetworkIssueType.PasswordExpiration:
                    toReturn = "Password Expiration";
                    break;
                case Issue.NetworkIssueType.TooManyDomainAdmins:
                    toReturn = "Too Many domain Admins";
                    break;
                case Issue.NetworkIssueType.AntiVirusNotInstalled:
                    toReturn = "Anti Virus not installed";
                    break;
                case Issue.NetworkIssueType.AntiVirusNotEnabled:
                    toReturn = "Anti Virus not enabled";
                    break;
                case Issue.NetworkIssueType.AntiVirusNotUpToDate:
                    toReturn = "Anti Virus not up to date";
                    break;
                case Issue.NetworkIssueType.AntiSpywareNotInstalled:
                    toReturn = "Anti Spyware not installed";
                    break;
                case Issue.NetworkIssueType.AntiSpywareNotEnabled:
                    toReturn = "Anti Spyware not enabled";
                    break;
                case Issue.NetworkIssueType.AntiSpywareNotUpToDate:
                    toReturn = "Anti Spyware not up to date";
                    break;
                case Issue.NetworkIssueType.FewSecurityPatches:
                    toReturn = "Few Security Patches";
                    break;
                case Issue.NetworkIssueType.LotsSecurityPatches:
                    toReturn = "Lots of Security Patches";
                    break;
                case Issue.NetworkIssueType.ComputerNotLoggedIn30Days:
                    toReturn = "Computer Not Logged in within 30 days";
                    break;
                // TooFewOU, TooFewDC, NotPopulatedOU and OfflineDC produce abbreviated labels
                // taken almost directly from the member names.
                case Issue.NetworkIssueType.TooFewOU:
                    toReturn = "Too Few OUs";
                    break;
                case Issue.NetworkIssueType.TooFewDC:
                    toReturn = "Too Few DCs";
                    break;
                case Issue.NetworkIssueType.NotPopulatedOU:
                    toReturn = "Not Populated OU";
                    break;
                case Issue.NetworkIssueType.OfflineDC:
                    toReturn = "Offline DC";
                    break;
                // The two MBSA password members differ only in severity word, and each maps
                // straight to its own label.
                case Issue.NetworkIssueType.MBSAPwdPotentialRisk:
                    toReturn = "MBSA Password Potential Risk";
                    break;
                case Issue.NetworkIssueType.MBSAPwdSevereRisk:
                    toReturn = "MBSA Password Severe Risk";
                    break;
                case Issue.NetworkIssueType.InsecureListeningPorts:
                    toReturn = "Insecure Listening Ports";
                    break;
                case Issue.NetworkIssueType.OSExtendedSupport:
                    toReturn = "OS Extended Support";
                    break;
                case Issue.NetworkIssueType.DHCPErrors:
                    toReturn = "DHCP Errors";
                    break;
                case Issue.NetworkIssueType.DiskSpace:
                    toReturn = "Disk Space";
                    break;
                case Issue.NetworkIssueType.UnsupportedOffice:
                    toReturn = "Unsupported Microsoft Office Version";
                    break;
                case Issue.NetworkIssueType.AccountCredentialsPotentiallyCompromised:
                    toReturn = "Account Credentials Potentially Compromised";
                    break;
                // Unmatched network values fall through and return "".
                default:
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Private security label table. Most labels are the member name split into words, but a
        /// few are rewritten, so the label cannot be rebuilt from the Id.
        /// </summary>
        private static string GetIssueShortName(Issue.SecurityIssueType issueType)
        {
            string toReturn = string.Empty;

            switch (issueType)
            {
                case Issue.SecurityIssueType.PasswordComplexityNotEnabled:
                    toReturn = "Password Complexity Not Enabled";
                    break;
                case Issue.SecurityIssueType.ScreenLockoutTurnedOff:
                    toReturn = "Screen Lockout Turned Off";
                    break;
                case Issue.SecurityIssueType.ScreenLockoutTooLong:
                    toReturn = "Screen Lockout Too Long";
                    break;
                case Issue.SecurityIssueType.PasswordHistoryNotEnforced:
                    toReturn = "Password History Not Enforced";
                    break;
                case Issue.SecurityIssueType.PasswordHistorySixPasswords:
                    toReturn = "Password History Six Passwords";
                    break;
                case Issue.SecurityIssueType.PasswordLength:
                    toReturn = "Password Length";
                    break;
                case Issue.SecurityIssueType.PasswordAge:
                    toReturn = "Password Age";
                    break;
                case Issue.SecurityIssueType.AccountLockoutDisabled:
                    toReturn = "Account Lockout Disabled";
                    break;
                case Issue.SecurityIssueType.InconsistentPasswordPolicy:
                    toReturn = "Inconsistent Password Policy";
                    break;
                case Issue.SecurityIssueType.InsecureWifi:
                    toReturn = "Insecure WiFi";
                    break;
                case Issue.SecurityIssueType.SecurityExternalVulCritical:
                    toReturn = "Security External Vul Critical";
                    break;
                case Issue.SecurityIssueType.SecurityExternalVulMedium:
                    toReturn = "Security External Vul Medium";
                    break;
                case Issue.SecurityIssueType.SecurityInternalVulCritical:
                    toReturn = "Security Internal Vul Critical";
                    break;
                case Issue.SecurityIssueType.SecurityInternalVulMedium:
                    toReturn = "Security Internal Vul Medium";
                    break;
                // The member name and the label differ: the topic Id becomes "LeakedProtocols"
                // while the visible name reads "Unrestricted Outbound System Traffic". Lookups by
                // Id must use the member name.
                case Issue.SecurityIssueType.LeakedProtocols:
                    toReturn = "Unrestricted Outbound System Traffic";
                    break;
                case Issue.SecurityIssueType.UnrestrictedSystemControlPorts:
                    toReturn = "Unrestricted System Control Ports in Use";
                    break;
                case Issue.SecurityIssueType.CompleteLackOfWebFiltering:
                    toReturn = "Complete Lack of Web Filtering";
                    break;
                // The label again adds wording that is not in the member name. Only the Id and tag
                // keep "CompromisedPasswords".
                case Issue.SecurityIssueType.CompromisedPasswords:
                    toReturn = "Compromised Passwords found on the Dark Web";
                    break;
                default:
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Private Exchange label table. An unmatched value returns the empty string.
        /// </summary>
        private static string GetIssueShortName(Issue.ExchangeIssueType issueType)
        {
            string toReturn = string.Empty;

            switch (issueType)
            {
                case Issue.ExchangeIssueType.EmptyDistributionLists:
                    toReturn = "Empty Distribution Lists";
                    break;
                case Issue.ExchangeIssueType.MailboxNoQuota:
                    toReturn = "Mailbox Without Quota";
                    break;
                // The three quota members have fixed percentages written into their labels, and no
                // arithmetic happens here. A detail carrying MailboxQuota75 always reads "Mailbox
                // is filled to 75 Percent of Quota".
                case Issue.ExchangeIssueType.MailboxQuota90:
                    toReturn = "Mailbox is filled to 90 Percent of Quota";
                    break;
                case Issue.ExchangeIssueType.MailboxQuota75:
                    toReturn = "Mailbox is filled to 75 Percent of Quota";
                    break;
                case Issue.ExchangeIssueType.MailboxQuota50:
                    toReturn = "Mailbox is filled to 50 Percent of Quota";
                    break;
                case Issue.ExchangeIssueType.MailboxDisabled:
                    toReturn = "Mailbox Disabled";
                    break;
                default:
                    break;
            }
            return toReturn;
        }
        
        /// <summary>
        /// Private PCI label table. Plain literals, with "" for any value without a case.
        /// </summary>
        private static string GetIssueShortName(Issue.PciIssueType issueType)
        {
            string toReturn = string.Empty;

            switch (issueType)
            {
                case Issue.PciIssueType.NotSecuredByFirewall:
                    toReturn = "Not Secured By Firewall";
                    break;
                case Issue.PciIssueType.DiagramNotConsistent:
                    toReturn = "Diagram Not Consistent";
                    break;
                case Issue.PciIssueType.MissingPortJustification:
                    toReturn = "Missing Port Justification";
                    break;
                case Issue.PciIssueType.SecurityFeaturesNotDocumented:
                    toReturn = "Security Features Not Documented";
                    break;
                case Issue.PciIssueType.FirewallMissingInboundRule:
                    toReturn = "Firewall Missing Inbound Rule";
                    break;
                case Issue.PciIssueType.FirewallMissingOutboundRule:
                    toReturn = "Firewall Missing Outbound Rule";
                    break;
                case Issue.PciIssueType.OutboundCommunicationAllowed:
                    toReturn = "Outbound Communication Allowed";
                    break;
                case Issue.PciIssueType.SystemControlledProtocols:
                    toReturn = "System Controlled Protocols Not Limited";
                    break;
                case Issue.PciIssueType.UnrestrictedWebAccess:
                    toReturn = "Unrestricted Web Access";
                    break;
                case Issue.PciIssueType.StatefulInspectionNotActivated:
                    toReturn = "Stateful Inspection Not Activated";
                    break;
                case Issue.PciIssueType.NatNotInUse:
                    toReturn = "NAT Not In Use";
                    break;
                case Issue.PciIssueType.VendorDefaultPassword:
                    toReturn = "Vendor Default Password In Use";
                    break;
                case Issue.PciIssueType.MultiplePrimaryFunctions:
                    toReturn = "Server Has Multiple Primary Functions";
                    break;
                case Issue.PciIssueType.UnnecessaryServerFunctionality:
                    toReturn = "Unnecessary Server Functionality";
                    break;
                case Issue.PciIssueType.InherentlyInsecureProtocols:
                    toReturn = "Inherently Insecure Protocols";
                    break;
                case Issue.PciIssueType.StrongEncryptionNotUsed:
                    toReturn = "Strong Encryption Not Used";
                    break;
                case Issue.PciIssueType.InsecureRemoteLogin:
                    toReturn = "Insecure Remote Login";
                    break;
                case Issue.PciIssueType.InsecureWebManagement:
                    toReturn = "Insecure Web Management";
                    break;
                case Issue.PciIssueType.Rfc1918Addresses:
                    toReturn = "RFC 1918 Addresses In Use";
                    break;
                case Issue.PciIssueType.PansFound:
                    toReturn = "PAN Data Found";
                    break;
                case Issue.PciIssueType.CvcFound:
                    toReturn = "CVC Data Found";
                    break;
                case Issue.PciIssueType.PinFound:
                    toReturn = "PIN Found";
                    break;
                case Issue.PciIssueType.InsecureWirelessProtocol:
                    toReturn = "Insecure Wireless Protocol";
                    break;
                case Issue.PciIssueType.InsecureWirelessProtocolInCde:
                    toReturn = "Insecure Wireless Protocol In CDE";
                    break;
                case Issue.PciIssueType.WirelessKeyChange:
                    toReturn = "Wireless Key Change";
                    break;
                case Issue.PciIssueType.EmployeeTraining:
                    toReturn = "Employee Training";
                    break;
                case Issue.PciIssueType.AntiVirusNotEnabled:
                    toReturn = "Anti-Virus Not Enabled";
                    break;
                case Issue.PciIssueType.AntiVirusNotUpToDate:
                    toReturn = "Anti-Virus Not Up To Date";
                    break;
                case Issue.PciIssueType.AntiSpywareNotEnabled:
                    toReturn = "Anti-Spyware Not Enabled";
                    break;
                // The case uses the member exactly as spelled; only the label text reads "Not Up
                // To Date".
                case Issue.PciIssueType.AntiSpywareNoteUpToDate:
                    toReturn = "Anti-Spyware Not Up To Date";
                    break;
                case Issue.PciIssueType.AntiVirusMinimumStandards:
                    toReturn = "AntiVirus Does Not Meet Minimum Standards";
                    break;
                case Issue.PciIssueType.PeriodicEvaluation:
                    toReturn = "Periodic Evaluation";
                    break;
                case Issue.PciIssueType.AutomaticUpdate:
                    toReturn = "Automatic Update";
                    break;
                case Issue.PciIssueType.AntiVirusCanBeDisabled:
                    toReturn = "AntiVirus Can Be Disabled";
                    break;
                case Issue.PciIssueType.LatestVulnerbilities:
                    toReturn = "Latest Vulnerabilities";
                    break;
                case Issue.PciIssueType.FewSecurityPatches:
                    toReturn = "Few Security Patches";
                    break;
                case Issue.PciIssueType.LotsSecurityPatches:
                    toReturn = "Lots Of Security Patches";
                    break;
                case Issue.PciIssueType.TimelyPatchInstallation:
                    toReturn = "Timely Patch Installation";
                    break;
                case Issue.PciIssueType.ChangeControl:
                    toReturn = "Change Control";
                    break;
                case Issue.PciIssueType.DeveloperTraining:
                    toReturn = "Developer Training";
                    break;
                case Issue.PciIssueType.PotentialGenericAccounts:
                    toReturn = "Potential Generic Accounts";
                    break;
                // Labels for vendor-related members say "Third Party" while the members keep
                // "Vendor". For example, VendorNotInUse gets the topic name "Third Party Not In
                // Use" but the Id and tag "VendorNotInUse".
                case Issue.PciIssueType.FormerEmployeeWithEnabledAccount:
                    toReturn = "Former Employee With Enabled Account";
                    break;
                case Issue.PciIssueType.PotentialFormerEmployeeWithEnabledAccount:
                    toReturn = "Potential Former Employee With Enabled Account";
                    break;
                case Issue.PciIssueType.InteractiveLoginByFormerEmployeeOrVendor:
                    toReturn = "Interactive Login By Former Employee Or Third Party";
                    break;
                case Issue.PciIssueType.VendorNotInUse:
                    toReturn = "Third Party Not In Use";
                    break;
                case Issue.PciIssueType.FormerVendorWithEnabledAccount:
                    toReturn = "Former Third Party With Enabled Account";
                    break;
                case Issue.PciIssueType.PotentialFormerVendorWithEnabledAccount:
                    toReturn = "Potential Former Third Party With Enabled Account";
                    break;
                case Issue.PciIssueType.PasswordLockout:
                    toReturn = "Password Lockout Policy";
                    break;
                case Issue.PciIssueType.PasswordLockoutDuration:
                    toReturn = "Password Lockout Duration Policy";
                    break;
                case Issue.PciIssueType.RequiredAuthentication:
                    toReturn = "Required Authentication";
                    break;
                case Issue.PciIssueType.PasswordComplexity:
                    toReturn = "Password Complexity Policy";
                    break;
                case Issue.PciIssueType.PasswordChangePolicy:
                    toReturn = "Password Change Policy";
                    break;
                case Issue.PciIssueType.PasswordRepeatPolicy:
                    toReturn = "Password Repeat Policy";
                    break;
                case Issue.PciIssueType.UnauthorizedRemoteAccess:
                    toReturn = "Unauthorized Remote Access";
                    break;
                case Issue.PciIssueType.PasswordOnlyRemoteEmployeeAccess:
                    toReturn = "Password Only Remote Employee Access";
                    break;
                case Issue.PciIssueType.PasswordOnlyRemoteVendorAccess:
                    toReturn = "Password Only Remote Third-Party Access";
                    break;
                case Issue.PciIssueType.InadequatePhysicalSafeguards:
                    toReturn = "Inadequate Physical Safeguards";
                    break;
                case Issue.PciIssueType.AdministrativeAccountAuditing:
                    toReturn = "Administrative Account Auditing";
                    break;
                case Issue.PciIssueType.ExcessiveLoginFailures:
                    toReturn = "Excessive Login Failures";
                    break;
                case Issue.PciIssueType.AccountChangeAuditing:
                    toReturn = "Account Change Auditing";
                    break;
                case Issue.PciIssueType.SecurityLogReview:
                    toReturn = "Security Log Review";
                    break;
                case Issue.PciIssueType.ChangeDetectionMechanism:
                    toReturn = "Change Detection Mechanism";
                    break;
                case Issue.PciIssueType.ChangeDetectionMechanismConfiguration:
                    toReturn = "Change Detectiion Mechanism Configuration";
                    break;
                case Issue.PciIssueType.ChangeAlertingProcess:
                    toReturn = "Change Alerting Process";
                    break;
                case Issue.PciIssueType.CdeNetworkDiagram:
                    toReturn = "CDE Network Diagram Missing";
                    break;
                case Issue.PciIssueType.IvulNotPerformed:
                    toReturn = "Internal Vulnerability Scan Not Performed";
                    break;
                // Unmatched PCI values return "".
                default:
                    break;
            }

            return toReturn;
        }

        /// <summary>
        /// Builds the worksheet survey in three steps: create one category named after moduleName,
        /// add a free-form topic per issue detail in list order, and optionally append the firewall
        /// adjustment topic. issueDetails and moduleName must not be null, since the code
        /// enumerates the list and calls Equals on moduleName. An empty list still yields a survey
        /// containing the one category, which holds no topics unless the firewall topic is added.
        /// </summary>
        public static NetworkAssessment.Survey.Model.Survey GenerateIssueExceptionWorksheet(List<IssueDetail> issueDetails, string moduleName)
        {
            NetworkAssessment.Survey.Model.Survey toReturn = new Model.Survey();

            // The survey name comes from the shared constant, not from moduleName; moduleName is
            // used only for the category name and the firewall check.
            toReturn.Name = SurveyConstants.TITLE_ISSUEEXCEPTION;

            // Every topic created below goes into this single category. Its Id is the fixed string
            // "IssueExceptions" whatever module is passed.
            Category category = new Category
            {
                Enabled = true,
                Name = moduleName,
                Id = "IssueExceptions"
            };
            // The category is added before any topics are created; the later Topics.Add calls go
            // through this same category variable.
            toReturn.Categories.Add(category);

            // Topics are added in list order. Two details with the same issue type produce two
            // topics with the same Id and tag; no deduplication happens here.
            foreach (IssueDetail issueDetail in issueDetails)
            {
                Model.Topic topic = new Model.Topic();


                // Every issue topic gets a free-form style so the respondent can type a note; only
                // the firewall topic below uses multiple choice.
                topic.Style = Survey.Util.SurveyHelper.TopicStyle.FreeForm;

                // The type tests run in order and the first match wins. Each branch casts so that
                // IssueType has that detail's enum type, and that type is what selects the
                // overload.
                if (issueDetail is NetworkIssueDetail)
                {
                    NetworkIssueDetail networkIssueDetail = (NetworkIssueDetail)issueDetail;

                    // The overload is picked at compile time from the static type of IssueType. An
                    // issue type without a case gives an empty topic name, but the Id and tag are
                    // still set.
                    string shortName = GetIssueShortName(networkIssueDetail.IssueType);

                    topic.Name = shortName;

                    // Enum ToString gives the member name, so the tag and Id hold the same string.
                    // For example, IssueType UnsupportedOs yields Name "Unsupported OS", Tags
                    // ["UnsupportedOs"] and Id "UnsupportedOs".
                    topic.Tags = new List<string> { networkIssueDetail.IssueType.ToString() };
                    topic.Id = networkIssueDetail.IssueType.ToString();
                }
                else if (issueDetail is SecurityIssueDetail)
                {
                    // Same pattern for security details; the Id is the member name, which can
                    // differ from the label (LeakedProtocols versus its outbound traffic label).
                    SecurityIssueDetail securityIssueDetail = (SecurityIssueDetail)issueDetail;

                    string shortName = GetIssueShortName(securityIssueDetail.IssueType);

                    topic.Name = shortName;


                    topic.Tags = new List<string> { securityIssueDetail.IssueType.ToString() };
                    topic.Id = securityIssueDetail.IssueType.ToString();

                }
                else if (issueDetail is ExchangeIssueDetail)
                {
                    // Exchange details follow the same mapping; the Id and tag come from the
                    // ExchangeIssueType member name.
                    ExchangeIssueDetail exchangeIssueDetail = (ExchangeIssueDetail)issueDetail;

                    string shortName = GetIssueShortName(exchangeIssueDetail.IssueType);

                    topic.Name = shortName;


                    topic.Tags = new List<string> { exchangeIssueDetail.IssueType.ToString() };
                    topic.Id = exchangeIssueDetail.IssueType.ToString();

                }
                else if (issueDetail is HipaaIssueDetail)
                {
                    // Here Tags is set before Name, but the assignments are independent, so the
                    // order has no effect on the result. The name may come from IL8NHelper, while
                    // the Id stays the untranslated member name.
                    HipaaIssueDetail hipaaIssueDetail = (HipaaIssueDetail) issueDetail;

                    string shortName = GetIssueShortName(hipaaIssueDetail.IssueType);

                    topic.Tags = new List<string> { hipaaIssueDetail.IssueType.ToString() };
                    topic.Name = shortName;
                    topic.Id = hipaaIssueDetail.IssueType.ToString();
                }
                else if (issueDetail is PciIssueDetail)
                {
                    // PCI details follow the same pattern through the private PCI table.
                    PciIssueDetail pciIssueDetail = (PciIssueDetail) issueDetail;

                    string shortName = GetIssueShortName(pciIssueDetail.IssueType);

                    topic.Tags = new List<string> { pciIssueDetail.IssueType.ToString() };
                    topic.Name = shortName;
                    topic.Id = pciIssueDetail.IssueType.ToString();
                }
                else
                {
                    // Details of any other kind use Title for both the name and the Id, and Tags
                    // is not assigned in this branch. Two such details with the same title share
                    // an Id.
                    topic.Name = issueDetail.Title;
                    topic.Id = issueDetail.Title;
                }

                // Every issue topic gets the same instruction text. This method only sets the
                // text; it applies no risk scoring itself.
                topic.Instructions = "If the issue has been mitigated or is a false positive, please enter in notes in the response field. Any issue that has a mitigation response will be documented with the note and the issue will not affect risk scoring.";


                // Each topic is added only after its style, name, Id and instructions are set.
                category.Topics.Add(topic);
            }


            // Add an option to add a firewall score adjustment
            if (moduleName.Equals("Security Assessment"))
            {
                // The topic is added only when moduleName equals "Security Assessment" under the
                // ordinal, case-sensitive comparison that string.Equals performs. Any other name,
                // including a different case, skips it.
                string topicName = "Local Firewall Score Adjustment";
                Model.Topic topic = new Model.Topic();

                // A multiple-choice topic with five labels added in this order: "A", "B", "C", "F"
                // and "-". Choice order in the survey follows the order of these Add calls.
                topic.Style = Survey.Util.SurveyHelper.TopicStyle.MultipleChoice;
                topic.Choices.Add(new Choice() { Label = "A" });
                topic.Choices.Add(new Choice() { Label = "B" });
                topic.Choices.Add(new Choice() { Label = "C" });
                topic.Choices.Add(new Choice() { Label = "F" });
                topic.Choices.Add(new Choice() { Label = "-" });
                topic.Name = topicName;
                // The tag and Id share one constant string, so code reading the adjustment can
                // find the topic by either.
                topic.Tags = new List<string> { "LOCAL_FIREWALL_SCORE_ADJUSTMENT" };
                topic.Id = "LOCAL_FIREWALL_SCORE_ADJUSTMENT";
                topic.Instructions = "If you believe the Consolidated Security Report Card Local Firewall scores should be adjusted, please select the score. Enter the reasons for the override in Notes. An example of a valid reason to adjust the score would be you use a firewall that is not currently being detected.";

                // The firewall topic is added after all issue topics, so it always comes last in
                // the category.
                category.Topics.Add(topic);
            }

            // Runs after the last topic is added so that whatever it fills in covers every topic,
            // including the optional firewall one. Calling it earlier would leave later-added
            // topics out.
            toReturn.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return toReturn;
        }

        /// <summary>
        /// Adds the category to the survey only when it has at least one topic, so a category with
        /// zero topics leaves the survey unchanged. GenerateIssueExceptionWorksheet does not use
        /// this check and adds its category unconditionally.
        /// </summary>
        private static void AddCategory(NetworkAssessment.Survey.Model.Survey survey, Category category)
        {
            if (category.Topics.Count > 0)
            {
                survey.Categories.Add(category);
            }
        }
    }
}
