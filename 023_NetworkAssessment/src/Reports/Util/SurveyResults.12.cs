/*
 * Translates English labels and questions from a protect worksheet into localized text by matching
 * the exact input string against a fixed list and looking each match up under a key such as "S4".
 * The method first stores the resource name that GetSurveyName derives from the survey name in the
 * shared static categoryResx, which every lookup in the switch reads. Before returning it resets
 * that field to a fixed default, so other code in the partial class reads the default again. Text
 * that matches no case comes back unchanged, or as an empty string when outputResults is false.
 * Several alternate wordings of one question lead to the same key, so either phrasing gives the
 * same result.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

using NLog;
using Newtonsoft.Json;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {

        #region translations

        /// <summary>
        /// Returns the localized form of reportText when it exactly matches one of the cases below,
        /// otherwise reportText itself, or an empty string when outputResults is false.
        /// outputResults therefore only changes the result for unmatched text, because every
        /// matching case overwrites translatedString. With outputResults false, "Yes" still yields
        /// the S20 lookup result, while an unknown heading yields "". surveyName only picks the
        /// resource that the keys are read from. The same input with a different survey name can
        /// give different text.
        /// </summary>
        public static string TranslationsNistProtectWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // Sets the static categoryResx before any lookup, because every _getstring call in the
            // switch passes that field as its first argument. The assignment must come before the
            // switch. Moving it later would make lookups read whatever resource name the field
            // held from an earlier call.
            categoryResx = GetSurveyName(surveyName);

            // Starts from the input so that unmatched text passes through unchanged when output is
            // enabled. A null reportText matches no case, because a C# switch on a null string
            // only matches a null case. The method then returns null, or "" when outputResults is
            // false.
            string translatedString = reportText;

            // Blanks only the fallback value. Any matching case below replaces this empty string
            // with a lookup result, so suppression never applies to recognized labels or
            // questions.
            if (!outputResults)
                translatedString = "";

            // C# string switch cases compare ordinally and are case-sensitive, so a label matches
            // only when every character agrees, including punctuation, apostrophe style, dashes
            // and doubled spaces. "physical access" in lower case, or "Physical Access " with a
            // trailing space, falls through to the fallback value.
            switch (reportText)
            {
                // The worksheet title. Keys start at S1 here and rise roughly in the order the
                // worksheet presents its sections. The key is written out in each case and does
                // not come from the case's position, so inserting or reordering cases does not
                // renumber the others.
                case "NIST CSF Protect Worksheet":
                    translatedString = IL8NHelper._getstring(categoryResx, "S1", "NIST CSF Protect Worksheet");
                    break;
                // Section headings that carry a category code in parentheses have their own keys,
                // separate from the sub-headings and questions that follow them. Here that is S2
                // for the PR.AC section, followed by S3 to S24.
                case "Identity Management, Authentication and Access Control (PR.AC)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S2", "Identity Management, Authentication and Access Control (PR.AC)");
                    break;
                case "Identity and Credential Management":
                    translatedString = IL8NHelper._getstring(categoryResx, "S3", "Identity and Credential Management");
                    break;
                case "Does the organization have a documented process to issue, manage, verify, revoke and audit identities and credentials? Attach the relevant policies and procedures or other documentation.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S4", "Does the organization have a documented process to issue, manage, verify, revoke and audit identities and credentials? Attach the relevant policies and procedures or other documentation.");
                    break;
                case "Physical Access":
                    translatedString = IL8NHelper._getstring(categoryResx, "S5", "Physical Access");
                    break;
                // This label and the next one differ only in "If no" versus "If not". Both map to
                // key S6 and pass the same English text, which is the "If not" wording. Either
                // input phrasing therefore produces one identical result.
                case "Is physical access to assets managed and protected? Attach photo evidence of locks, cameras and security measures. If no, please note any deficiencies in the notes.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S6", "Is physical access to assets managed and protected? Attach photo evidence of locks, cameras and security measures. If not, please note any deficiencies in the notes.");
                    break;
                case "Is physical access to assets managed and protected? Attach photo evidence of locks, cameras and security measures. If not, please note any deficiencies in the notes.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S6", "Is physical access to assets managed and protected? Attach photo evidence of locks, cameras and security measures. If not, please note any deficiencies in the notes.");
                    break;
                case "Remote Access":
                    translatedString = IL8NHelper._getstring(categoryResx, "S7", "Remote Access");
                    break;
                case "Is remote access managed?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S8", "Is remote access managed?");
                    break;
                // The label contains an en dash, not a hyphen. Input built with a plain hyphen
                // will not match this case and falls through to the fallback value.
                case "N/A – Remote access is not allowed":
                    translatedString = IL8NHelper._getstring(categoryResx, "S9", "N/A – Remote access is not allowed");
                    break;
                // This question maps to S11, and the network segregation heading that follows maps
                // to S12. The keys in the switch skip some numbers, such as S10 and S14. Each key
                // is fixed per case, so the gaps do not shift any lookup.
                case "Briefly describe how remote access is managed (VPN, Remote Desktop).":
                    translatedString = IL8NHelper._getstring(categoryResx, "S11", "Briefly describe how remote access is managed (VPN, Remote Desktop).");
                    break;
                case "Network Segregation and Segmentation":
                    translatedString = IL8NHelper._getstring(categoryResx, "S12", "Network Segregation and Segmentation");
                    break;
                case "Is network segregation or network segmentation employed as a means to protect network integrity?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S13", "Is network segregation or network segmentation employed as a means to protect network integrity?");
                    break;
                case "Briefly describe the technique used in your organization to protect network integrity (network segregation, network segmentation, VLAN, firewall, ACL).":
                    translatedString = IL8NHelper._getstring(categoryResx, "S15", "Briefly describe the technique used in your organization to protect network integrity (network segregation, network segmentation, VLAN, firewall, ACL).");
                    break;
                case "Application and System Access":
                    translatedString = IL8NHelper._getstring(categoryResx, "S16", "Application and System Access");
                    break;
                // Questions and table headings for the application list keep separate keys. The
                // list prompt uses S17, the column headings "Application" and "Is Authentication
                // Required" use S18 and S19, and the answer labels use S20 and S21.
                case "List any applications (on-premise or SaaS) and note if authentication is required.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S17", "List any applications (on-premise or SaaS) and note if authentication is required.");
                    break;
                case "Application":
                    translatedString = IL8NHelper._getstring(categoryResx, "S18", "Application");
                    break;
                case "Is Authentication Required":
                    translatedString = IL8NHelper._getstring(categoryResx, "S19", "Is Authentication Required");
                    break;
                // "Yes" and "No" are matched as whole strings wherever they appear in this
                // worksheet's text. Any report text exactly equal to "Yes" gets the S20 lookup
                // from the selected resource, whatever question it answers.
                case "Yes":
                    translatedString = IL8NHelper._getstring(categoryResx, "S20", "Yes");
                    break;
                case "No":
                    translatedString = IL8NHelper._getstring(categoryResx, "S21", "No");
                    break;
                case "Asset Authentication":
                    translatedString = IL8NHelper._getstring(categoryResx, "S22", "Asset Authentication");
                    break;
                // This label and the next one differ in the apostrophe in "individuals’". This one
                // uses a typographic apostrophe and the next uses a straight one. Both map to S23
                // and pass the straight-apostrophe text, so input from either source is
                // recognized.
                case "In reviewing the authentication methods used for users, devices, and other assets, were any deficiencies found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals’ security and privacy risks and other organizational risks)?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S23", "In reviewing the authentication methods used for users, devices, and other assets, were any deficiencies found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)?");
                    break;
                case "In reviewing the authentication methods used for users, devices, and other assets, were any deficiencies found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S23", "In reviewing the authentication methods used for users, devices, and other assets, were any deficiencies found where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)?");
                    break;
                // The follow-up prompt for the asset authentication question. It has its own key,
                // S24, so it is translated independently of whatever the answer to S23 was.
                case "Describe the deficiencies found.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S24", "Describe the deficiencies found.");
                    break;
                // Opens the awareness and training section at S25. Each audience heading is
                // followed by its question, so headings take the even keys and questions the odd
                // ones from S26 to S35.
                case "Awareness and Training (PR.AT)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S25", "Awareness and Training (PR.AT)");
                    break;
                case "All Users":
                    translatedString = IL8NHelper._getstring(categoryResx, "S26", "All Users");
                    break;
                case "Do all users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis? Please note or attach any logs or reference to training materials used.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S27", "Do all users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis? Please note or attach any logs or reference to training materials used.");
                    break;
                case "Privileged Users":
                    translatedString = IL8NHelper._getstring(categoryResx, "S28", "Privileged Users");
                    break;
                case "Do privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S29", "Do privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.");
                    break;
                case "Third-party Stakeholders":
                    translatedString = IL8NHelper._getstring(categoryResx, "S30", "Third-party Stakeholders");
                    break;
                case "Do you communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity? Please note or attach any logs or reference to training materials used.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S31", "Do you communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity? Please note or attach any logs or reference to training materials used.");
                    break;
                case "Senior Executives":
                    translatedString = IL8NHelper._getstring(categoryResx, "S32", "Senior Executives");
                    break;
                case "Do senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S33", "Do senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.");
                    break;
                case "Physical and Cybersecurity Personnel":
                    translatedString = IL8NHelper._getstring(categoryResx, "S34", "Physical and Cybersecurity Personnel");
                    break;
                case "Do physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S35", "Do physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities? Please note or attach any logs or reference to training materials used.");
                    break;
                // Opens the data security section at S36. From here several questions appear
                // twice: once with "Do your organization" and once with "Does your organization".
                // Both spellings of a pair share one key.
                case "Data Security (PR.DS)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S36", "Data Security (PR.DS)");
                    break;
                case "Data-at-rest":
                    translatedString = IL8NHelper._getstring(categoryResx, "S37", "Data-at-rest");
                    break;
                // The "Do your organization" spelling maps to S38, but the English text passed to
                // the lookup is the "Does your organization" wording. The returned value can
                // therefore differ from the input even where the resource holds no translation for
                // it.
                case "Do your organization protect data-at-rest?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S38", "Does your organization protect data-at-rest?");
                    break;
                case "Does your organization protect data-at-rest?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S38", "Does your organization protect data-at-rest?");
                    break;
                case "Describe the methodology used to protect data-at-rest.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S39", "Describe the methodology used to protect data-at-rest.");
                    break;
                case "Data-in-transit":
                    translatedString = IL8NHelper._getstring(categoryResx, "S40", "Data-in-transit");
                    break;
                // Same pairing as the data-at-rest question. Both wordings map to S41 and pass the
                // "Does" text, so a report built from either template resolves identically.
                case "Do your organization protect data-in-transit?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S41", "Does your organization protect data-in-transit?");
                    break;
                case "Does your organization protect data-in-transit?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S41", "Does your organization protect data-in-transit?");
                    break;
                case "Describe the methodology used to protect data-in-transit.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S42", "Describe the methodology used to protect data-in-transit.");
                    break;
                case "Asset Removal, Transfers, and Disposition":
                    translatedString = IL8NHelper._getstring(categoryResx, "S43", "Asset Removal, Transfers, and Disposition");
                    break;
                // Pair for the asset removal question. Both wordings map to S44, and the describe
                // prompt that follows uses S45.
                case "Do your organization formally manage assets throughout removal, transfers, and disposition?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S44", "Does your organization formally manage assets throughout removal, transfers, and disposition?");
                    break;
                case "Does your organization formally manage assets throughout removal, transfers, and disposition?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S44", "Does your organization formally manage assets throughout removal, transfers, and disposition?");
                    break;
                case "Describe the methodology used to formally manage assets throughout removal, transfers, and disposition. Attach supporting documentation and logs.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S45", "Describe the methodology used to formally manage assets throughout removal, transfers, and disposition. Attach supporting documentation and logs.");
                    break;
                // Data capacity and data leak headings each have one question and no alternate
                // wording, using keys S46 to S49.
                case "Data Capacity":
                    translatedString = IL8NHelper._getstring(categoryResx, "S46", "Data Capacity");
                    break;
                case "Does your organization employ a monitoring system to ensure adequate disk and storage is available to ensure data availability?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S47", "Does your organization employ a monitoring system to ensure adequate disk and storage is available to ensure data availability?");
                    break;
                case "Protection Against Data Leaks":
                    translatedString = IL8NHelper._getstring(categoryResx, "S48", "Protection Against Data Leaks");
                    break;
                case "Does your organization deploy firewalls between the internal network and all externally facing network connections?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S49", "Does your organization deploy firewalls between the internal network and all externally facing network connections?");
                    break;
                case "Software, Firmware, and Information Integrity":
                    translatedString = IL8NHelper._getstring(categoryResx, "S50", "Software, Firmware, and Information Integrity");
                    break;
                // This wording contains "are used to", and the next case omits it. Both map to S51
                // and pass the shorter text. The hardware integrity pair at S56 below follows the
                // same pattern.
                case "Does your organization employ integrity checking mechanisms are used to verify software, firmware, and information integrity?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S51", "Does your organization employ integrity checking mechanisms to verify software, firmware, and information integrity?");
                    break;
                case "Does your organization employ integrity checking mechanisms to verify software, firmware, and information integrity?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S51", "Does your organization employ integrity checking mechanisms to verify software, firmware, and information integrity?");
                    break;
                case "Describe the integrity checking mechanisms. Attach supporting documentation and logs.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S52", "Describe the integrity checking mechanisms. Attach supporting documentation and logs.");
                    break;
                case "Separation of Development/Testing from Production Environments":
                    translatedString = IL8NHelper._getstring(categoryResx, "S53", "Separation of Development/Testing from Production Environments");
                    break;
                // A single key, S54, covers the whole two-sentence question. Translating it as one
                // string keeps the "If yes" instruction together with its question.
                case "Is the development and testing environment(s) separated from the production environment? If yes, please attach a network diagram depicting components of the development/testing environment and production environment.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S54", "Is the development and testing environment(s) separated from the production environment? If yes, please attach a network diagram depicting components of the development/testing environment and production environment.");
                    break;
                case "Hardware Integrity":
                    translatedString = IL8NHelper._getstring(categoryResx, "S55", "Hardware Integrity");
                    break;
                // Hardware integrity question pair, both mapping to S56. The next key used is S58
                // for the PR.IP heading, so S57 is never requested by this method.
                case "Does your organization employ integrity checking mechanisms are used to verify hardware integrity?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S56", "Does your organization employ integrity checking mechanisms to verify hardware integrity?");
                    break;
                case "Does your organization employ integrity checking mechanisms to verify hardware integrity?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S56", "Does your organization employ integrity checking mechanisms to verify hardware integrity?");
                    break;
                // Opens the information protection section at S58. Most questions from here end
                // with "Attach any supporting documents.", and that sentence is part of each
                // matched string, not translated separately.
                case "Information Protection Processes and Procedures (PR.IP)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S58", "Information Protection Processes and Procedures (PR.IP)");
                    break;
                case "Information Technology/Industrial Control Systems":
                    translatedString = IL8NHelper._getstring(categoryResx, "S59", "Information Technology/Industrial Control Systems");
                    break;
                // This label contains a doubled space after "configuration" and the word
                // "maintains". The next label has a single space and "maintained". Both map to S60
                // and pass the single-space text, so input with either spacing matches.
                case "Has your organization created and maintains a baseline configuration  of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S60", "Has your organization created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)? Attach any supporting documents.");
                    break;
                case "Has your organization created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S60", "Has your organization created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)? Attach any supporting documents.");
                    break;
                case "System Development Life Cycle":
                    translatedString = IL8NHelper._getstring(categoryResx, "S61", "System Development Life Cycle");
                    break;
                case "Has your organization implemented a System Development Life Cycle to manage systems? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S62", "Has your organization implemented a System Development Life Cycle to manage systems? Attach any supporting documents.");
                    break;
                case "Configuration Change Control Processes":
                    translatedString = IL8NHelper._getstring(categoryResx, "S63", "Configuration Change Control Processes");
                    break;
                // Pair for the change control question: the wording with "are in place" and the
                // one without both resolve to S64.
                case "Does your organization have configuration change control processes are in place? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S64", "Does your organization have configuration change control processes in place? Attach any supporting documents.");
                    break;
                case "Does your organization have configuration change control processes in place? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S64", "Does your organization have configuration change control processes in place? Attach any supporting documents.");
                    break;
                case "Information Backups":
                    translatedString = IL8NHelper._getstring(categoryResx, "S65", "Information Backups");
                    break;
                // Pair for the backup question: the wording with "information are conducted" and
                // the one without "are" both resolve to S66.
                case "Are backups of information are conducted, maintained, and tested? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S66", "Are backups of information conducted, maintained, and tested? Attach any supporting documents.");
                    break;
                case "Are backups of information conducted, maintained, and tested? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S66", "Are backups of information conducted, maintained, and tested? Attach any supporting documents.");
                    break;
                case "Physical Operating Environment":
                    translatedString = IL8NHelper._getstring(categoryResx, "S67", "Physical Operating Environment");
                    break;
                case "Are policy and regulations regarding the physical operating environment for organizational assets met? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S68", "Are policy and regulations regarding the physical operating environment for organizational assets met? Attach any supporting documents.");
                    break;
                case "Data Destruction":
                    translatedString = IL8NHelper._getstring(categoryResx, "S69", "Data Destruction");
                    break;
                // Pair for the data destruction question: "Is data is destroyed" and "Is data
                // destroyed" both resolve to S70.
                case "Is data is destroyed according to policy? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S70", "Is data destroyed according to policy? Attach any supporting documents.");
                    break;
                case "Is data destroyed according to policy? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S70", "Is data destroyed according to policy? Attach any supporting documents.");
                    break;
                case "Protection Process Improvement":
                    translatedString = IL8NHelper._getstring(categoryResx, "S71", "Protection Process Improvement");
                    break;
                case "Are protection processes regularly reviewed and improved? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S72", "Are protection processes regularly reviewed and improved? Attach any supporting documents.");
                    break;
                case "Protection Technology Effectiveness":
                    translatedString = IL8NHelper._getstring(categoryResx, "S73", "Protection Technology Effectiveness");
                    break;
                // Pair for the technology effectiveness question: the wording with "technologies
                // is shared" and the one without "is" both resolve to S74.
                case "Is the effectiveness of protection technologies is shared? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S74", "Is the effectiveness of protection technologies shared? Attach any supporting documents.");
                    break;
                case "Is the effectiveness of protection technologies shared? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S74", "Is the effectiveness of protection technologies shared? Attach any supporting documents.");
                    break;
                case "Response and Recovery Plans":
                    translatedString = IL8NHelper._getstring(categoryResx, "S75", "Response and Recovery Plans");
                    break;
                // The response and recovery questions are single wordings with keys S76 and S78.
                // They have no alternate phrasing, so only this exact text is recognized.
                case "Are response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) in place and managed? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S76", "Are response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) in place and managed? Attach any supporting documents.");
                    break;
                case "Response and Recovery Plan Testing":
                    translatedString = IL8NHelper._getstring(categoryResx, "S77", "Response and Recovery Plan Testing");
                    break;
                case "Are response and recovery plans regularly tested? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S78", "Are response and recovery plans regularly tested? Attach any supporting documents.");
                    break;
                case "Human Resources Practices":
                    translatedString = IL8NHelper._getstring(categoryResx, "S79", "Human Resources Practices");
                    break;
                case "Is Cybersecurity included in human resources practices (e.g., deprovisioning, personnel screening)? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S80", "Is Cybersecurity included in human resources practices (e.g., deprovisioning, personnel screening)? Attach any supporting documents.");
                    break;
                // The vulnerability management entries use S81 and S82, and the next section
                // starts at S87. No case here requests S83 to S86.
                case "Vulnerability Management Plan":
                    translatedString = IL8NHelper._getstring(categoryResx, "S81", "Vulnerability Management Plan");
                    break;
                case "Has a vulnerability management plan been developed and implemented? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S82", "Has a vulnerability management plan been developed and implemented? Attach any supporting documents.");
                    break;
                // Opens the maintenance section at S87. Its two headings and two questions use S88
                // to S91.
                case "Maintenance (PR.MA)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S87", "Maintenance (PR.MA)");
                    break;
                case "Maintenance and Repair of Organizational Assets":
                    translatedString = IL8NHelper._getstring(categoryResx, "S88", "Maintenance and Repair of Organizational Assets");
                    break;
                case "Are maintenance and repair of organizational assets performed and logged, with approved and controlled tools? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S89", "Are maintenance and repair of organizational assets performed and logged, with approved and controlled tools? Attach any supporting documents.");
                    break;
                case "Remote Maintenance of Organizational Assets":
                    translatedString = IL8NHelper._getstring(categoryResx, "S90", "Remote Maintenance of Organizational Assets");
                    break;
                case "Is remote maintenance of organizational assets approved, logged, and performed in a manner that prevents unauthorized access? Attach any supporting documents.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S91", "Is remote maintenance of organizational assets approved, logged, and performed in a manner that prevents unauthorized access? Attach any supporting documents.");
                    break;
                // Opens the protective technology section at S92. Its entries run from S93 to
                // S102, the last key used in this method.
                case "Protective Technology (PR.PT)":
                    translatedString = IL8NHelper._getstring(categoryResx, "S92", "Protective Technology (PR.PT)");
                    break;
                case "Audit/log Records":
                    translatedString = IL8NHelper._getstring(categoryResx, "S93", "Audit/log Records");
                    break;
                case "Are audit/log records determined, documented, implemented, and reviewed in accordance with policy? Attach a copy of the relevant Policy and Procedures.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S94", "Are audit/log records determined, documented, implemented, and reviewed in accordance with policy? Attach a copy of the relevant Policy and Procedures.");
                    break;
                case "Removable Media":
                    translatedString = IL8NHelper._getstring(categoryResx, "S95", "Removable Media");
                    break;
                // Pair for the removable media question: "Is removable media is protected" and "Is
                // removable media protected" both resolve to S96.
                case "Is removable media is protected and its use restricted according to policy? Attach a copy of the relevant Policy and Procedures.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S96", "Is removable media protected and its use restricted according to policy? Attach a copy of the relevant Policy and Procedures.");
                    break;
                case "Is removable media protected and its use restricted according to policy? Attach a copy of the relevant Policy and Procedures.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S96", "Is removable media protected and its use restricted according to policy? Attach a copy of the relevant Policy and Procedures.");
                    break;
                case "Principle of Least Functionality":
                    translatedString = IL8NHelper._getstring(categoryResx, "S97", "Principle of Least Functionality");
                    break;
                case "Is the principle of least functionality incorporated by configuring systems to provide only essential capabilities?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S98", "Is the principle of least functionality incorporated by configuring systems to provide only essential capabilities?");
                    break;
                case "Communication and Control Networks":
                    translatedString = IL8NHelper._getstring(categoryResx, "S99", "Communication and Control Networks");
                    break;
                case "Are communications and control networks protected?":
                    translatedString = IL8NHelper._getstring(categoryResx, "S100", "Are communications and control networks protected?");
                    break;
                case "Resilience Requirements":
                    translatedString = IL8NHelper._getstring(categoryResx, "S101", "Resilience Requirements");
                    break;
                // This wording lacks "etc." inside the parentheses, and the next case includes it.
                // Both map to S102 and pass the "etc." text.
                case "Are mechanisms (e.g., failsafe, load balancing, hot swap) implemented to achieve resilience requirements in normal and adverse situations? Please note the type of mechanisms.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S102", "Are mechanisms (e.g., failsafe, load balancing, hot swap, etc.) implemented to achieve resilience requirements in normal and adverse situations? Please note the type of mechanisms.");
                    break;
                case "Are mechanisms (e.g., failsafe, load balancing, hot swap, etc.) implemented to achieve resilience requirements in normal and adverse situations? Please note the type of mechanisms.":
                    translatedString = IL8NHelper._getstring(categoryResx, "S102", "Are mechanisms (e.g., failsafe, load balancing, hot swap, etc.) implemented to achieve resilience requirements in normal and adverse situations? Please note the type of mechanisms.");
                    break;
            }

            // Default reference current report.
            categoryResx = "Survey Results Docx New";
            // Placed after the reset of categoryResx to its fixed default, so the field is
            // restored whether or not a case matched. The reset relies on the switch never
            // returning early. A return added inside a case would skip it and leave the
            // survey-specific resource name in the shared field for later callers.
            return translatedString;
        }

        #endregion
    }
}
