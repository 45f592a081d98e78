/*
 * Translates one piece of ISO 27001 compliance questionnaire text for a report: it maps each known
 * English label, question or answer to a numbered resource key and looks that key up through
 * IL8NHelper._getstring. The only method here first points the shared static categoryResx at the
 * value GetSurveyName returns for the survey. It then picks a key by exact match on the input text
 * and finally sets categoryResx back to "Survey Results Docx New". Text with no matching case is
 * returned unchanged, or as an empty string when outputResults is false. Every lookup passes the
 * same English text it matched as its third argument.
 */
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Returns the looked-up text for reportText when it equals one of the 127 case labels, and
        /// otherwise the fallback chosen before the switch. Trace: ("…", "Yes", true) returns
        /// _getstring(categoryResx, "S69", "Yes"); ("…", "Free text", true) returns "Free text";
        /// ("…", "Free text", false) returns "". The call has a side effect: categoryResx is
        /// overwritten twice. Other members of this class that read that field therefore see the
        /// reset value once this method has returned.
        /// </summary>
        public static string TranslationsISO27001ComplianceQuestionnaire(string surveyName, string reportText, bool outputResults)
        {

            // The method is static and assigns categoryResx without qualification, so this is a
            // static field shared by the whole class. Every _getstring call in the switch reads
            // it, so it must be set before the switch runs. The value GetSurveyName produces is
            // passed on without being checked here.
            categoryResx = GetSurveyName(surveyName);
            // The pass-through default: unless a case below overwrites it, the caller gets back
            // the very string it passed in, untranslated.
            string translateTxt = reportText;
            // Only the fallback is blanked. The switch tests reportText, not translateTxt, so a
            // matched label is still looked up. For example, "No" with outputResults false still
            // returns the S70 lookup. Only text that no case knows comes back as "".
            if (!outputResults)
                    translateTxt = "";
            // C# string switch uses ordinal, case-sensitive equality. A label matches only if
            // every character, space and punctuation mark is identical. A null reportText matches
            // no case, and there is no default branch, so the result is then null when
            // outputResults is true and "" when it is false. Duplicate case labels do not compile,
            // so each distinct text maps to exactly one key.
            switch (reportText)
            {
                // Keys run S1 to S127 in the order the cases appear, one new number per case.
                // Renumbering an existing case changes which resource entry its text is looked up
                // by.
                case "ISO 27001 Compliance Questionnaire":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S1", "ISO 27001 Compliance Questionnaire");
                    break;
                case "Complete this questionnaire to collect information required to demonstrate ISO 27001 compliance.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S2", "Complete this questionnaire to collect information required to demonstrate ISO 27001 compliance.");
                    break;
                // Section headings are written in capitals, and matching is case-sensitive.
                // "Information Security Policy (ISO 27001-2013 A.5)" would therefore not reach S3
                // and would fall through to the pass-through result.
                case "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S3", "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)");
                    break;
                // The clause reference in parentheses is part of the label. The caller has to pass
                // the title together with "(ISO 27001-2013 A.5.1.2)" to get S4; the bare title
                // "Policy Last Reviewed" is not matched.
                case "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S4", "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)");
                    break;
                case "When was the last time that the Information Security Policy and Procedures document was reviewed?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S5", "When was the last time that the Information Security Policy and Procedures document was reviewed?");
                    break;
                // The answer options S6 and S7 are matched by text alone. Any input that is
                // exactly "Less than a year ago" gets S6, whichever question it belongs to.
                case "Less than a year ago":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S6", "Less than a year ago");
                    break;
                case "More than a year ago":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S7", "More than a year ago");
                    break;
                case "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S8", "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)");
                    break;
                case "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S9", "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)");
                    break;
                // The whole two-sentence prompt, including "If yes, please attach the document.",
                // is a single label. Passing only the first sentence misses S10.
                case "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S10", "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.");
                    break;
                case "Contact with special interest groups (ISO 27001-2013 A.6.1.4)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S11", "Contact with special interest groups (ISO 27001-2013 A.6.1.4)");
                    break;
                case "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S12", "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?");
                    break;
                // The S13 title and the S14 instruction below are separate cases. Each line of
                // text has to be passed on its own to be translated.
                case "List of special interest groups":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S13", "List of special interest groups");
                    break;
                case "List the groups and the individual in the organisation who maintains the contact.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S14", "List the groups and the individual in the organisation who maintains the contact.");
                    break;

                // "Special Interest Groups" differs in capitalisation and wording from the S11
                // title, so it needs and has its own key, S15.
                case "Special Interest Groups":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S15", "Special Interest Groups");
                    break;
                // A short, generic label like this is translated wherever the exact text "By whom"
                // is passed, not only in the special-interest-groups table.
                case "By whom":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S16", "By whom");
                    break;
                case "Project management process (ISO 27001-2013 A.6.1.5)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S17", "Project management process (ISO 27001-2013 A.6.1.5)");
                    break;
                // The A.6.2 section heading (S18) and the "Mobile devices" title (S19) cite the
                // same clause but are different strings, so each has its own key.
                case "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S18", "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)");
                    break;
                case "Mobile devices (ISO 27001-2013 A.6.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S19", "Mobile devices (ISO 27001-2013 A.6.2)");
                    break;
                case "Are mobile devices allowed to connect to your network?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S20", "Are mobile devices allowed to connect to your network?");
                    break;
                case "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S21", "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)");
                    break;
                // The match depends on the wording word for word. Editing this label without
                // changing the text the caller sends makes the input fall through to the
                // untranslated result. The first and third arguments must stay the same string.
                case "Do you employee a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S22", "Do you employee a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?");
                    break;
                // A bare clause number is also routed through the lookup and given its own key,
                // S23, rather than being returned as is.
                case "A.6.2.1.1":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S23", "A.6.2.1.1");
                    break;
                // S24 and S25 differ only by the parenthesised clause reference and by "the", yet
                // they are distinct strings and so distinct keys.
                case "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S24", "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)");
                    break;
                case "Name of the Mobile Device Management (MDM) system":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S25", "Name of the Mobile Device Management (MDM) system");
                    break;

                // The three A.6.2.2 titles (S26, S28, S30) share a clause reference but differ in
                // their leading words, so each has its own case.
                case "Teleworking (ISO 27001-2013 A.6.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S26", "Teleworking (ISO 27001-2013 A.6.2.2)");
                    break;
                case "Is teleworking or remote access allowed in your networking environment?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S27", "Is teleworking or remote access allowed in your networking environment?");
                    break;
                case "Remote connectivity secured (ISO 27001-2013 A.6.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S28", "Remote connectivity secured (ISO 27001-2013 A.6.2.2)");
                    break;
                case "Is remote connectivity provided to remote workers in a secure manner?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S29", "Is remote connectivity provided to remote workers in a secure manner?");
                    break;
                case "Remote access method (ISO 27001-2013 A.6.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S30", "Remote access method (ISO 27001-2013 A.6.2.2)");
                    break;
                // The parentheses, commas and the trailing "etc.)" all take part in the match.
                // Dropping the full stop after "etc" means the S31 case is not reached.
                case "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S31", "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)");
                    break;
                case "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S32", "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)");
                    break;
                case "Background checks (ISO 27001-2013 A.7.1.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S33", "Background checks (ISO 27001-2013 A.7.1.1)");
                    break;
                case "Are background checks performed on all employees prior to employment?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S34", "Are background checks performed on all employees prior to employment?");
                    break;
                case "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S35", "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)");
                    break;
                // The text contains a straight apostrophe in "organisation's". Input using a
                // typographic apostrophe would not be equal under ordinal comparison and would
                // pass through unchanged.
                case "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S36", "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?");
                    break;
                case "Information security awareness training (ISO 27001-2013 A.7.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S37", "Information security awareness training (ISO 27001-2013 A.7.2.2)");
                    break;
                case "Do all employees receive information security awareness training?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S38", "Do all employees receive information security awareness training?");
                    break;
                case "Records of training activities (ISO 27001-2013 A.7.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S39", "Records of training activities (ISO 27001-2013 A.7.2.2)");
                    break;
                case "Where is a record of training documented? Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S40", "Where is a record of training documented? Attach documentation if applicable.");
                    break;
                // Uppercase section headings continue with S41. Each heading is matched only in
                // full capitals, with its clause reference.
                case "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S41", "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)");
                    break;
                case "Off-boarding process (ISO 27001-2013 A.7.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S42", "Off-boarding process (ISO 27001-2013 A.7.3.1)");
                    break;
                case "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S43", "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?");
                    break;
                case "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S44", "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)");
                    break;
                case "Where is a record of off-boarding activities documented? Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S45", "Where is a record of off-boarding activities documented? Attach documentation if applicable.");
                    break;
                case "ASSET MANAGEMENT (ISO 27001-2013 A.8)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S46", "ASSET MANAGEMENT (ISO 27001-2013 A.8)");
                    break;
                // "labeling" here is spelled with one l, while "organisation" elsewhere uses the s
                // spelling. Ordinal matching requires the caller's spelling to agree exactly with
                // each label.
                case "Documented information labeling process (ISO 27001-2013 A.8.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S47", "Documented information labeling process (ISO 27001-2013 A.8.2.2)");
                    break;
                case "Do you have a documented procedure for labeling information assets in both physical and electronic formats?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S48", "Do you have a documented procedure for labeling information assets in both physical and electronic formats?");
                    break;
                case "Information labeling process description (ISO 27001-2013 A.8.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S49", "Information labeling process description (ISO 27001-2013 A.8.2.2)");
                    break;
                case "Briefly describe the process for information labeling. Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S50", "Briefly describe the process for information labeling. Attach documentation if applicable.");
                    break;
                case "MEDIA HANDLING (ISO 27001-2013 A.8.3)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S51", "MEDIA HANDLING (ISO 27001-2013 A.8.3)");
                    break;
                case "Physical media transfer (ISO 27001-2013 A.8.3.3)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S52", "Physical media transfer (ISO 27001-2013 A.8.3.3)");
                    break;
                // This lead-in sentence (S53) is followed by five checklist items (S54 to S58).
                // Each item is a separate case, so each has to be passed to this method on its
                // own.
                case "Regarding physical media, verify the following best practices are adhered to.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S53", "Regarding physical media, verify the following best practices are adhered to.");
                    break;
                case "Only reliable transport or couriers are used":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S54", "Only reliable transport or couriers are used");
                    break;
                case "Authorised couriers are agreed upon with management":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S55", "Authorised couriers are agreed upon with management");
                    break;
                case "A procedure exists to identify couriers":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S56", "A procedure exists to identify couriers");
                    break;
                case "Packaging is sufficient to protect contents in transit":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S57", "Packaging is sufficient to protect contents in transit");
                    break;
                // The longest checklist item is still a single case. The whole sentence must
                // arrive intact to get S58.
                case "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S58", "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination");
                    break;
                // The A.9.2 heading and the two titles after it all cite A.9.2 but are different
                // strings, mapped to S59, S60 and S62.
                case "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S59", "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)");
                    break;
                case "Documented user access procedures (ISO 27001-2013 A.9.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S60", "Documented user access procedures (ISO 27001-2013 A.9.2)");
                    break;
                case "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S61", "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?");
                    break;
                case "User access procedure description (ISO 27001-2013 A.9.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S62", "User access procedure description (ISO 27001-2013 A.9.2)");
                    break;
                case "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S63", "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.");
                    break;
                // Both the hyphen in "Log-on" and the spaced " - " separator are plain ASCII
                // characters in the label. A dash of another kind in the input would not match
                // S64.
                case "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S64", "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)");
                    break;
                case "Identify the various applications used in the environment and what log-on procedure is used.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S65", "Identify the various applications used in the environment and what log-on procedure is used.");
                    break;
                // S66 to S68 are three single-phrase labels. Like every case they are matched by
                // text alone, so any input equal to "Application" gets S66.
                case "Application":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S66", "Application");
                    break;
                case "Log-on Procedure":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S67", "Log-on Procedure");
                    break;
                case "Is the Application Secure?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S68", "Is the Application Secure?");
                    break;
                // "Yes" and "No" are generic answers. Every caller passing exactly "Yes" gets S69
                // and every caller passing "No" gets S70, whatever question they answer.
                // Lower-case "yes" matches nothing and falls back.
                case "Yes":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S69", "Yes");
                    break;
                case "No":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S70", "No");
                    break;
                // The A.9.4.5 title (S71) is followed by eight related questions (S72 to S79).
                // Each has its own key, so each must be sent as a separate string.
                case "Access control to program source code (ISO 27001-2013 A.9.4.5)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S71", "Access control to program source code (ISO 27001-2013 A.9.4.5)");
                    break;
                case "Does your organisation maintain or develop programs where access to source code is required?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S72", "Does your organisation maintain or develop programs where access to source code is required?");
                    break;
                case "Are program source libraries held in operational systems?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S73", "Are program source libraries held in operational systems?");
                    break;
                case "Are program source code and libraries managed according to established policies?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S74", "Are program source code and libraries managed according to established policies?");
                    break;
                case "Do support personnel have unrestricted access to program source libraries?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S75", "Do support personnel have unrestricted access to program source libraries?");
                    break;
                // The single key S76 covers the whole long question, including "only performed
                // after appropriate authorisation is received?".
                case "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S76", "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?");
                    break;
                case "Are program listings held in a secure environment?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S77", "Are program listings held in a secure environment?");
                    break;
                case "Is an audit log maintained of all access to program source libraries?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S78", "Is an audit log maintained of all access to program source libraries?");
                    break;
                case "Is maintaining and copying program source libraries subject to strict control procedures?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S79", "Is maintaining and copying program source libraries subject to strict control procedures?");
                    break;
                // The A.10 heading, S80, starts the cryptography group. Its two titles below both
                // cite A.10.1 but differ in wording, so they resolve to S81 and S83.
                case "CRYPTOGRAPHY (ISO 27001-2013 A.10)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S80", "CRYPTOGRAPHY (ISO 27001-2013 A.10)");
                    break;
                case "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S81", "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)");
                    break;
                case "Do you have a documented procedure for the use of cryptography in your environment?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S82", "Do you have a documented procedure for the use of cryptography in your environment?");
                    break;
                case "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S83", "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)");
                    break;
                case "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S84", "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.");
                    break;
                case "OPERATIONS SECURITY (ISO 27001-2013 A.12)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S85", "OPERATIONS SECURITY (ISO 27001-2013 A.12)");
                    break;
                case "Documented operating procedures (ISO 27001-2013 A.12.1.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S86", "Documented operating procedures (ISO 27001-2013 A.12.1.1)");
                    break;
                // Each \" in these literals is one straight double-quote character. The input must
                // contain literal quotes around Yes, such as If "Yes", to reach S87, and the same
                // holds for S89 below.
                case "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S87", "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.");
                    break;
                case "Information backup (ISO 27001-2013 A.12.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S88", "Information backup (ISO 27001-2013 A.12.3.1)");
                    break;
                case "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S89", "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.");
                    break;
                // The backup group pairs each title with its own prompt (S90/S91, S92/S93,
                // S94/S95). A title and its prompt are never combined into one lookup.
                case "Information backup solution (ISO 27001-2013 A.12.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S90", "Information backup solution (ISO 27001-2013 A.12.3.1)");
                    break;
                case "Name of information backup solution":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S91", "Name of information backup solution");
                    break;
                case "Last successful backup (ISO 27001-2013 A.12.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S92", "Last successful backup (ISO 27001-2013 A.12.3.1)");
                    break;
                case "When was the last successful backup?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S93", "When was the last successful backup?");
                    break;
                case "Last successful restore test (ISO 27001-2013 A.12.3.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S94", "Last successful restore test (ISO 27001-2013 A.12.3.1)");
                    break;
                case "When was the last successful restore test?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S95", "When was the last successful restore test?");
                    break;
                // The A.13 heading maps to S96. The questions under it follow the same
                // one-case-per-string pattern.
                case "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S96", "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)");
                    break;
                case "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S97", "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)");
                    break;
                case "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S98", "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?");
                    break;
                case "Agreements on information transfer (ISO 27001-2013 A.13.2.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S99", "Agreements on information transfer (ISO 27001-2013 A.13.2.2)");
                    break;
                // This whole paragraph is one label, S100. Any change in the caller's wording,
                // spacing, line breaks or punctuation means it is not matched and comes back
                // unchanged, or as "" when outputResults is false.
                case "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S100", "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.");
                    break;
                case "Agreement":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S101", "Agreement");
                    break;
                case "Management responsibilities defined":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S102", "Management responsibilities defined");
                    break;
                // "N/A", with its slash, maps to S103. Like "Yes" and "No", it is translated for
                // any caller that passes exactly this text.
                case "N/A":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S103", "N/A");
                    break;
                case "Procedures to ensure traceability and non-repudiation":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S104", "Procedures to ensure traceability and non-repudiation");
                    break;
                // The A.14 heading, S105, starts a group whose table prompt (S107) is followed by
                // its column labels, S108, S109 and S111.
                case "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S105", "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)");
                    break;
                case "Securing applications on public networks (ISO 27001-2013 A.14.1.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S106", "Securing applications on public networks (ISO 27001-2013 A.14.1.2)");
                    break;
                case "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S107", "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.");
                    break;
                // The parenthesised "(URL)" is part of this column label. "Web Application" alone
                // does not match S108.
                case "Web Application (URL)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S108", "Web Application (URL)");
                    break;
                case "Is a Secure Protocol Employed?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S109", "Is a Secure Protocol Employed?");
                    break;
                // "Cannot Determine" is the one answer value here besides Yes, No and N/A. It also
                // matches on exact capitalisation only.
                case "Cannot Determine":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S110", "Cannot Determine");
                    break;
                case "Are Authentication Procedures Employed?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S111", "Are Authentication Procedures Employed?");
                    break;
                case "In-house Development (ISO 27001-2013 A.14.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S112", "In-house Development (ISO 27001-2013 A.14.2)");
                    break;
                case "Does your organisation perform in-house development?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S113", "Does your organisation perform in-house development?");
                    break;
                // The incident-management group repeats the heading, title, question and
                // description pattern seen for A.8.2.2, A.9.2 and A.10.1, keyed S114 to S118.
                case "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S114", "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)");
                    break;
                case "Documented information security incident management system (ISO 27001-2013 A.16)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S115", "Documented information security incident management system (ISO 27001-2013 A.16)");
                    break;
                case "Do you have a documented procedure for information security incident management?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S116", "Do you have a documented procedure for information security incident management?");
                    break;
                case "Information security incident management system description (ISO 27001-2013 A.16)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S117", "Information security incident management system description (ISO 27001-2013 A.16)");
                    break;
                case "Briefly describe the information security incident management system. Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S118", "Briefly describe the information security incident management system. Attach documentation if applicable.");
                    break;
                // The continuity group, S119 to S123, cites A.17.1 and A.17.2 only in its titles.
                // The questions themselves have no clause reference.
                case "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S119", "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)");
                    break;
                case "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S120", "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)");
                    break;
                case "Do you have a documented Business Continuity Plan? Attach documentation if applicable.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S121", "Do you have a documented Business Continuity Plan? Attach documentation if applicable.");
                    break;
                case "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S122", "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)");
                    break;
                case "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S123", "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?");
                    break;
                // S124 and S125 cite A.18.1.1, yet they come before the A.18 heading (S126),
                // because keys follow the position of each case in this list.
                case "Applicable legislation (ISO 27001-2013 A.18.1.1)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S124", "Applicable legislation (ISO 27001-2013 A.18.1.1)");
                    break;
                // "GDPR" and "(one per line)" are part of the label, so the instruction must be
                // passed verbatim to get S125.
                case "List all applicable legislation (one per line) other than GDPR that are relevant.":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S125", "List all applicable legislation (one per line) other than GDPR that are relevant.");
                    break;
                case "COMPLIANCE (ISO 27001-2013 A.18)":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S126", "COMPLIANCE (ISO 27001-2013 A.18)");
                    break;
                // The final key, S127, is the highest number used here. A new case taking the next
                // free key would be S128, which leaves existing keys untouched.
                case "Is information security integrated into the project management process, regardless of the type of project?":
                    translateTxt = IL8NHelper._getstring(categoryResx, "S127", "Is information security integrated into the project management process, regardless of the type of project?");
                    break;

            }
            // Sets the shared static field to a fixed value, so code in this class that reads
            // categoryResx after this call gets "Survey Results Docx New", not the survey value
            // from GetSurveyName. Because the reset is not in a finally block, an exception from
            // GetSurveyName or _getstring skips it, and the field keeps whatever it last held.
            categoryResx = "Survey Results Docx New";
            // Returns the lookup result, reportText unchanged, "" or null, as chosen above.
            // Nothing is cached, so repeated calls with the same text repeat the lookup.
            return translateTxt;
                    
        }
    }
}
