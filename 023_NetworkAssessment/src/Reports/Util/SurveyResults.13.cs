/*
 * Maps the fixed English texts of four worksheet surveys (the NIST CSF Detect, Respond and Recover
 * worksheets and an external information system worksheet) to strings fetched from
 * IL8NHelper._getstring by per-worksheet keys such as "S1". Each method starts from the caller's
 * text and blanks it when outputResults is false. It replaces that text only when it exactly
 * equals one of its cases, so unmatched text either passes through unchanged or comes back empty.
 * The Detect method looks strings up under the value GetSurveyName returns for the survey name,
 * while the Respond and Recover methods pass the shared categoryResx field as it stands when they
 * are called. The external information system method writes GetSurveyName's result into
 * categoryResx for its own lookups, then sets the field to "Survey Results Docx New" before
 * returning, so later calls that read the field see that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkDetectiveHelper;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Returns the looked-up string for a known Detect worksheet text, otherwise the input text
        /// or an empty string. The cases cover the worksheet title, the three section headings
        /// (DE.AE, DE.CM, DE.DP), each item heading with its question, and the Yes/No answers. All
        /// of them share one switch, so the same text gets the same key wherever it appears on the
        /// worksheet.
        /// </summary>
        public static string TranslationsNistDetectWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // The value GetSurveyName derives from the survey name is the first argument to every
            // lookup in this method, so two surveys that map to different values can get different
            // strings for the same key.
            string locale = GetSurveyName(surveyName);
            var outputReportText = reportText;
            // This blanking only affects texts that have no case below, because a matching case
            // overwrites the value. Example: "Baseline" with outputResults false still returns the
            // S3 lookup, while "Custom note" with false returns "" and with true returns "Custom
            // note" unchanged.
            if (outputResults == false)
            {
                outputReportText = "";
            }
            // Matching is exact and case-sensitive, so extra spaces, changed punctuation or
            // different capitalisation fall through to the default value set above. A null
            // reportText matches no case and comes back as null when outputResults is true, or as
            // "" when it is false; an empty string also matches nothing.
            switch (reportText)
            {
                // Keys here run from S1 to S38 in the order the cases appear. S8, S12 and S32 are
                // each reached from two input wordings, so there are more cases than keys.
                case "NIST CSF Detect Worksheet":
                    outputReportText = IL8NHelper._getstring(locale, "S1", "NIST CSF Detect Worksheet");
                    break;
                case "Anomalies and Events (DE.AE)":
                    outputReportText = IL8NHelper._getstring(locale, "S2", "Anomalies and Events (DE.AE)");
                    break;
                case "Baseline":
                    outputReportText = IL8NHelper._getstring(locale, "S3", "Baseline");
                    break;
                case "List all tools used to establish a baseline of network operations and expected data flows for users and systems. Enter one per line.":
                    outputReportText = IL8NHelper._getstring(locale, "S4", "List all tools used to establish a baseline of network operations and expected data flows for users and systems. Enter one per line.");
                    break;
                case "Event Analysis":
                    outputReportText = IL8NHelper._getstring(locale, "S5", "Event Analysis");
                    break;
                case "Are detected events analyzed to understand attack targets and methods? Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S6", "Are detected events analyzed to understand attack targets and methods? Please provide any additional notes or support documentation.");
                    break;
                case "Event Correlation":
                    outputReportText = IL8NHelper._getstring(locale, "S7", "Event Correlation");
                    break;
                // This wording and the one in the next case both resolve to key S8 and both pass
                // the "Is event data collected..." text. Input in either form therefore yields the
                // same string.
                case "Are event data collected and correlated from multiple sources and sensors. Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S8", "Is event data collected and correlated from multiple sources and sensors. Please provide any additional notes or support documentation.");
                    break;
                case "Is event data collected and correlated from multiple sources and sensors. Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S8", "Is event data collected and correlated from multiple sources and sensors. Please provide any additional notes or support documentation.");
                    break;
                case "Event Impact":
                    outputReportText = IL8NHelper._getstring(locale, "S9", "Event Impact");
                    break;
                case "Is the impact of events determined? Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S10", "Is the impact of events determined? Please provide any additional notes or support documentation.");
                    break;
                case "Incident Alert Thresholds":
                    outputReportText = IL8NHelper._getstring(locale, "S11", "Incident Alert Thresholds");
                    break;
                // The extra "are" in this case label is part of the matched text. This case and
                // the next both resolve to S12 with the same English text passed, so both
                // spellings produce one result.
                case "Are incident alert thresholds are established? Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S12", "Are incident alert thresholds established? Please provide any additional notes or support documentation.");
                    break;
                case "Are incident alert thresholds established? Please provide any additional notes or support documentation.":
                    outputReportText = IL8NHelper._getstring(locale, "S12", "Are incident alert thresholds established? Please provide any additional notes or support documentation.");
                    break;
                case "Security Continuous Monitoring (DE.CM)":
                    outputReportText = IL8NHelper._getstring(locale, "S13", "Security Continuous Monitoring (DE.CM)");
                    break;
                case "Network Monitoring":
                    outputReportText = IL8NHelper._getstring(locale, "S14", "Network Monitoring");
                    break;
                case "List all tools used to monitor the network and detect potential cybersecurity events. Enter one per line. Leave blank if no tools are used.":
                    outputReportText = IL8NHelper._getstring(locale, "S15", "List all tools used to monitor the network and detect potential cybersecurity events. Enter one per line. Leave blank if no tools are used.");
                    break;
                case "Physical Environment":
                    outputReportText = IL8NHelper._getstring(locale, "S16", "Physical Environment");
                    break;
                case "Describe how the physical environment is monitored to detect potential cybersecurity events (i.e., cameras, badge entry systems, etc.). Attach photo evidence. Leave blank if no monitoring is performed.":
                    outputReportText = IL8NHelper._getstring(locale, "S17", "Describe how the physical environment is monitored to detect potential cybersecurity events (i.e., cameras, badge entry systems, etc.). Attach photo evidence. Leave blank if no monitoring is performed.");
                    break;
                case "Personnel Activity":
                    outputReportText = IL8NHelper._getstring(locale, "S18", "Personnel Activity");
                    break;
                case "Describe how personnel activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.":
                    outputReportText = IL8NHelper._getstring(locale, "S19", "Describe how personnel activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.");
                    break;
                case "Unauthorized Mobile Code":
                    outputReportText = IL8NHelper._getstring(locale, "S20", "Unauthorized Mobile Code");
                    break;
                case "Describe how unauthorized mobile code is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.":
                    outputReportText = IL8NHelper._getstring(locale, "S21", "Describe how unauthorized mobile code is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.");
                    break;
                case "External Service Provider Activity":
                    outputReportText = IL8NHelper._getstring(locale, "S22", "External Service Provider Activity");
                    break;
                case "Describe how external service provider activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.":
                    outputReportText = IL8NHelper._getstring(locale, "S23", "Describe how external service provider activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.");
                    break;
                case "Unauthorized Personnel, Connections, Devices, and Software":
                    outputReportText = IL8NHelper._getstring(locale, "S24", "Unauthorized Personnel, Connections, Devices, and Software");
                    break;
                case "Describe how your organization monitors for unauthorized personnel, connections, devices, and software? Leave blank if no monitoring is performed.":
                    outputReportText = IL8NHelper._getstring(locale, "S25", "Describe how your organization monitors for unauthorized personnel, connections, devices, and software? Leave blank if no monitoring is performed.");
                    break;
                case "Detection Processes (DE.DP)":
                    outputReportText = IL8NHelper._getstring(locale, "S26", "Detection Processes (DE.DP)");
                    break;
                case "Roles and Responsibilities":
                    outputReportText = IL8NHelper._getstring(locale, "S27", "Roles and Responsibilities");
                    break;
                case "Are roles and responsibilities for detection well defined to ensure accountability? Attach supporting documentation describing the roles and responsibilities for detection.":
                    outputReportText = IL8NHelper._getstring(locale, "S28", "Are roles and responsibilities for detection well defined to ensure accountability? Attach supporting documentation describing the roles and responsibilities for detection.");
                    break;
                case "Detection Activity Requirements":
                    outputReportText = IL8NHelper._getstring(locale, "S29", "Detection Activity Requirements");
                    break;
                case "Do detection activities comply with all applicable requirements?":
                    outputReportText = IL8NHelper._getstring(locale, "S30", "Do detection activities comply with all applicable requirements?");
                    break;
                case "Detection Process Testing":
                    outputReportText = IL8NHelper._getstring(locale, "S31", "Detection Process Testing");
                    break;
                // Input beginning with "Are part of" and input beginning with "As part of" both
                // map to key S32. In both cases the "As part of" wording is the text passed to the
                // lookup.
                case "Are part of this assessment process, you should perform a test of the detection process. Describe below how the process was tested and findings.":
                    outputReportText = IL8NHelper._getstring(locale, "S32", "As part of this assessment process, you should perform a test of the detection process. Describe below how the process was tested and findings.");
                    break;
                case "As part of this assessment process, you should perform a test of the detection process. Describe below how the process was tested and findings.":
                    outputReportText = IL8NHelper._getstring(locale, "S32", "As part of this assessment process, you should perform a test of the detection process. Describe below how the process was tested and findings.");
                    break;
                case "Communication of Event Detection Information":
                    outputReportText = IL8NHelper._getstring(locale, "S33", "Communication of Event Detection Information");
                    break;
                case "Is event detection information communicated?":
                    outputReportText = IL8NHelper._getstring(locale, "S34", "Is event detection information communicated?");
                    break;
                case "Continuous Improvement":
                    outputReportText = IL8NHelper._getstring(locale, "S35", "Continuous Improvement");
                    break;
                case "Are detection processes continuously improved?":
                    outputReportText = IL8NHelper._getstring(locale, "S36", "Are detection processes continuously improved?");
                    break;

                // The answer values share this switch with the headings and questions, so a cell
                // containing just "Yes" or "No" is converted too. Here they use S37 and S38. The
                // Respond method uses S36/S37 for the same words and the Recover method uses
                // S19/S20, so keys cannot be reused across methods.
                case "Yes":
                    outputReportText = IL8NHelper._getstring(locale, "S37", "Yes");
                    break;
                case "No":
                    outputReportText = IL8NHelper._getstring(locale, "S38", "No");
                    break;
            }
            // At this point the value is a looked-up string for a matched case, the original text
            // for an unmatched one with outputResults true, or "" for an unmatched one with
            // outputResults false.
            return outputReportText;
        }

        /// <summary>
        /// Handles the Respond worksheet with the same start, blank and switch steps as the Detect
        /// method: the title, the RS.RP, RS.CO, RS.AN, RS.MI and RS.IM headings, their questions
        /// and the Yes/No answers. Every lookup below passes the categoryResx field, so the result
        /// depends on what that field holds when this method runs.
        /// </summary>
        public static string TranslationsNistRespondWorksheet(string surveyName, string reportText, bool outputResults)
        {
            string locale = GetSurveyName(surveyName);
            var outputReportText = reportText;
            if (outputResults == false)
            {
                outputReportText = "";
            }
            // The matching rules are the same as in the Detect method: exact, case-sensitive text,
            // null or unmatched input falling through to the original text or "". Keys run from S1
            // to S37, and S9 is reached from two wordings.
            switch (reportText)
            {
                case "NIST CSF Respond Worksheet":
                    // The first argument is categoryResx, not a value derived from surveyName.
                    // After the external information system method has run, the field holds
                    // "Survey Results Docx New" until other code assigns it again.
                    outputReportText = IL8NHelper._getstring(categoryResx, "S1", "NIST CSF Respond Worksheet");
                    break;

                case "Response Planning (RS.RP)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S2", "Response Planning (RS.RP)");
                    break;
                case "Response Plan":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S3", "Response Plan");
                    break;
                case "Does your organization have a written response plan? Please attach a copy of the response plan if available.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S4", "Does your organization have a written response plan? Please attach a copy of the response plan if available.");
                    break;
                case "Response Plan Execution":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S5", "Response Plan Execution");
                    break;
                case "Has or will the response plan be executed during or after an incident?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S6", "Has or will the response plan be executed during or after an incident?");
                    break;
                case "Communications (RS.CO)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S7", "Communications (RS.CO)");
                    break;
                case "Personnel Training":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S8", "Personnel Training");
                    break;
                // Both the "Has your personnel" and the "Have your personnel" forms of this
                // question resolve to key S9. Both pass the "Have" wording, so either input
                // returns the same string.
                case "Has your personnel been trained to know their roles and order of operations when a response is needed?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S9", "Have your personnel been trained to know their roles and order of operations when a response is needed?");
                    break;
                case "Have your personnel been trained to know their roles and order of operations when a response is needed?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S9", "Have your personnel been trained to know their roles and order of operations when a response is needed?");
                    break;
                case "Incident Reporting":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S10", "Incident Reporting");
                    break;
                case "Are incidents reported consistent with established criteria?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S11", "Are incidents reported consistent with established criteria?");
                    break;
                case "Information Sharing":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S12", "Information Sharing");
                    break;
                case "Is information shared consistent with response plans?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S13", "Is information shared consistent with response plans?");
                    break;
                case "Coordination with Stakeholders":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S14", "Coordination with Stakeholders");
                    break;
                case "Does coordination with stakeholders occur consistent with response plans?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S15", "Does coordination with stakeholders occur consistent with response plans?");
                    break;
                case "Information Sharing with External Stakeholders":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S16", "Information Sharing with External Stakeholders");
                    break;
                case "Does voluntary information sharing occur with external stakeholders to achieve broader cybersecurity situational awareness?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S17", "Does voluntary information sharing occur with external stakeholders to achieve broader cybersecurity situational awareness?");
                    break;
                case "Analysis (RS.AN)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S18", "Analysis (RS.AN)");
                    break;
                case "Incident Analysis":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S19", "Incident Analysis");
                    break;
                // Long instruction texts like this one are matched in full, so any edit to the
                // worksheet's wording needs the identical edit in this case label. Otherwise the
                // text stops matching and is returned untranslated or blank.
                case "Review the organization's response plan or recent response plan execution to ensure the following analysis steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S20", "Review the organization's response plan or recent response plan execution to ensure the following analysis steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.");
                    break;
                // Each numbered outcome (RS.AN-1 through RS.AN-5) is its own case with its own
                // key, S21 to S25. The "RS.AN-n: " prefix is part of the matched text, so a row
                // without the prefix does not match.
                case "RS.AN-1: Notifications from detection systems are investigated":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S21", "RS.AN-1: Notifications from detection systems are investigated");
                    break;
                case "RS.AN-2: The impact of the incident is understood":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S22", "RS.AN-2: The impact of the incident is understood");
                    break;
                case "RS.AN-3: Forensics are performed":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S23", "RS.AN-3: Forensics are performed");
                    break;
                case "RS.AN-4: Incidents are categorized consistent with response plans":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S24", "RS.AN-4: Incidents are categorized consistent with response plans");
                    break;
                case "RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S25", "RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)");
                    break;
                case "Incident Mitigation":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S26", "Incident Mitigation");
                    break;
                case "Review the organization's response plan or recent response plan execution to ensure the following mitigation steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S27", "Review the organization's response plan or recent response plan execution to ensure the following mitigation steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.");
                    break;
                // The mitigation outcomes follow the same pattern as the analysis ones: RS.MI-1 to
                // RS.MI-3 map to S28 to S30, and their prefixes are included in the match.
                case "RS.MI-1: Incidents are contained":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S28", "RS.MI-1: Incidents are contained");
                    break;
                case "RS.MI-2: Incidents are mitigated":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S29", "RS.MI-2: Incidents are mitigated");
                    break;
                case "RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S30", "RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks");
                    break;
                case "Improvements (RS.IM)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S31", "Improvements (RS.IM)");
                    break;
                // In this method "Lessons Learned" maps to S32. The Recover method maps the same
                // text to S8, so the method the caller picks decides which key is used.
                case "Lessons Learned":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S32", "Lessons Learned");
                    break;
                case "Do the response plans incorporate lessons learned?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S33", "Do the response plans incorporate lessons learned?");
                    break;
                case "Response Strategy Updates":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S34", "Response Strategy Updates");
                    break;
                case "Were response strategies reviewed and updated within the past 90 days?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S35", "Were response strategies reviewed and updated within the past 90 days?");
                    break;

                // The Respond worksheet's answers use S36 and S37, one lower than in the Detect
                // method, because this worksheet has one fewer question key.
                case "Yes":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S36", "Yes");
                    break;
                case "No":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S37", "No");
                    break;
            }
            return outputReportText;
        }

        /// <summary>
        /// Handles the Recover worksheet in the same way as the other methods: the title, the
        /// RC.RP, RC.IM and RC.CO headings, their item headings and questions, and the Yes/No
        /// answers. Each case here has one wording and its own key, from S1 to S20. Like the
        /// Respond method, every lookup passes the categoryResx field.
        /// </summary>
        public static string TranslationsNistRecoverWorksheet(string surveyName, string reportText, bool outputResults)
        {
            string locale = GetSurveyName(surveyName);
            var outputReportText = reportText;
            if (outputResults == false)
            {
                outputReportText = "";
            }
            // The same exact, case-sensitive matching applies. Unmatched or null text returns the
            // original value or "" depending on outputResults.
            switch (reportText)
            {
                case "NIST CSF Recover Worksheet":
                    // The lookup passes categoryResx in its state at call time, which may be the
                    // reset value left by the external information system method.
                    outputReportText = IL8NHelper._getstring(categoryResx, "S1", "NIST CSF Recover Worksheet");
                    break;

                case "Recovery Planning (RC.RP)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S2", "Recovery Planning (RC.RP)");
                    break;
                case "Recovery Plan":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S3", "Recovery Plan");
                    break;
                case "Does your organization have a written recovery plan? Please attach a copy of the recovery plan if available.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S4", "Does your organization have a written recovery plan? Please attach a copy of the recovery plan if available.");
                    break;
                case "Recovery Plan Execution":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S5", "Recovery Plan Execution");
                    break;
                case "Has or will the recovery plan be executed during or after an incident?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S6", "Has or will the recovery plan be executed during or after an incident?");
                    break;
                case "Improvements (RC.IM)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S7", "Improvements (RC.IM)");
                    break;
                // This text is shared with the Respond worksheet but resolves to S8 here, not S32
                // as in the Respond method.
                case "Lessons Learned":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S8", "Lessons Learned");
                    break;
                case "Do the recovery plans incorporate lessons learned?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S9", "Do the recovery plans incorporate lessons learned?");
                    break;
                case "Recovery Strategy Updates":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S10", "Recovery Strategy Updates");
                    break;
                case "Were recovery strategies reviewed and updated within the past 90 days?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S11", "Were recovery strategies reviewed and updated within the past 90 days?");
                    break;
                case "Communications (RC.CO)":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S12", "Communications (RC.CO)");
                    break;
                case "Public Relations":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S13", "Public Relations");
                    break;
                case "As part of the recovery strategy, are public relations considered and managed? Attach supporting documentation.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S14", "As part of the recovery strategy, are public relations considered and managed? Attach supporting documentation.");
                    break;
                case "Reputation Repair":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S15", "Reputation Repair");
                    break;
                case "As part of the recovery strategy, is a program in place to repair reputation both internally and externally? Attach supporting documentation.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S16", "As part of the recovery strategy, is a program in place to repair reputation both internally and externally? Attach supporting documentation.");
                    break;
                case "Recovery Activity Communication":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S17", "Recovery Activity Communication");
                    break;
                case "Are recovery activities communicated to internal and external stakeholders as well as executive and management teams?":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S18", "Are recovery activities communicated to internal and external stakeholders as well as executive and management teams?");
                    break;

                // For this worksheet the answers use S19 and S20, after its eighteen heading and
                // question keys.
                case "Yes":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S19", "Yes");
                    break;
                case "No":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S20", "No");
                    break;
            }
            return outputReportText;
        }

        /// <summary>
        /// Handles the external information system worksheet: its title, section heading,
        /// instruction paragraph, column headings and the four criticality levels. Unlike the other
        /// three methods, it assigns the shared categoryResx field for the duration of its lookups
        /// and resets it to a fixed value afterward.
        /// </summary>
        public static string TranslationsNistExternalInformationSystemWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // This overwrites the shared field rather than setting a local, so the lookups in the
            // switch below pass the survey's value. Whatever the field held before the call is not
            // restored at the end.
            categoryResx = GetSurveyName(surveyName);
            var outputReportText = reportText;
            // The same blanking rule applies: unmatched text becomes "" only when outputResults is
            // false, and matched text is always replaced by its lookup.
            if (outputResults == false)
            {
                outputReportText = "";
            }
            switch (reportText)
            {
                // The one-line cases behave exactly like the multi-line ones; each one assigns the
                // lookup result and leaves the switch.
                case "External Information System Worksheet": outputReportText = IL8NHelper._getstring(categoryResx, "S1", "External Information System Worksheet"); break;
                case "External Information Systems": outputReportText = IL8NHelper._getstring(categoryResx, "S2", "External Information Systems"); break;
                // The instruction paragraph is matched as one exact string, including the product
                // examples and the final period. Any change to the worksheet text must be made
                // identically here for the lookup to fire.
                case "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.":
                    outputReportText = IL8NHelper._getstring(categoryResx, "S3", "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365."); break;
                // Column headings such as "Name" and "Description" are short common words. Any
                // cell whose whole text equals one of them is converted as well, not just the
                // header row.
                case "Name": outputReportText = IL8NHelper._getstring(categoryResx, "S4", "Name"); break;
                case "Description": outputReportText = IL8NHelper._getstring(categoryResx, "S5", "Description"); break;
                case "Purpose": outputReportText = IL8NHelper._getstring(categoryResx, "S6", "Purpose"); break;
                case "Business Owner": outputReportText = IL8NHelper._getstring(categoryResx, "S7", "Business Owner"); break;
                case "Criticality": outputReportText = IL8NHelper._getstring(categoryResx, "S8", "Criticality"); break;
                // The four level names (Critical, High, Medium, Low) use keys S9 to S12 and share
                // the switch with the headings. A cell holding exactly "High", for example, gets
                // the S10 lookup wherever it occurs.
                case "Critical": outputReportText = IL8NHelper._getstring(categoryResx, "S9", "Critical"); break;
                case "High": outputReportText = IL8NHelper._getstring(categoryResx, "S10", "High"); break;
                case "Medium": outputReportText = IL8NHelper._getstring(categoryResx, "S11", "Medium"); break;
                case "Low": outputReportText = IL8NHelper._getstring(categoryResx, "S12", "Low"); break;
            }
            // This reset runs only on the normal return path. The Respond and Recover methods read
            // the field, so calls to them after this one pass "Survey Results Docx New". If a
            // lookup above throws, this line is skipped and the field keeps the survey's value.
            categoryResx = "Survey Results Docx New";
            // The returned value follows the same three outcomes as the other methods: the
            // looked-up string, the original text, or "".
            return outputReportText;
        }

    }
}
