/*
 * Translates fixed English report strings into localised text for the survey results report. The
 * one static method compares the incoming string against a long run of case labels. On a match it
 * asks IL8NHelper._getstring for the text stored under an S-numbered key, passing the English
 * wording as the third argument. The resource category for those lookups sits in the shared
 * categoryResx field: the method sets it from GetSurveyName before the switch and, after a normal
 * return, leaves it holding a fixed category name rather than the survey's own. Text that matches
 * no label is either echoed back or blanked, depending on outputResults. Matching is exact and
 * case-sensitive, so casing and spacing variants of one text appear as separate labels that share
 * a key.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using NetworkAssessment.IL8N;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Xml.XPath;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Returns the localised form of reportText when it equals one of the case labels below;
        /// otherwise returns reportText itself, or an empty string when outputResults is false.
        /// surveyName only picks the resource category; it never takes part in matching. Worked
        /// cases: ("Yes", true) and ("Yes", false) both return whatever the lookup gives for key
        /// S18. ("Hello", true) returns "Hello". ("Hello", false) returns "". A null reportText
        /// matches no label, so it comes back as null when outputResults is true and as "" when it
        /// is false.
        /// </summary>
        public static string TranslationsCompensatingControlWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // This must run before the switch, because nearly every lookup below reads
            // categoryResx as its first argument. The field is shared by the whole partial class
            // rather than being a local, so it stays set until the reset at the end of this
            // method. Whatever GetSurveyName returns for surveyName becomes the category for this
            // call only.
            categoryResx = GetSurveyName(surveyName);

            // Starting from the input is what lets unrecognised text pass through unchanged when
            // outputResults is true. Text the switch does not know, such as a device name or a
            // user-entered answer, reaches the report exactly as supplied.
            String new_reportText = reportText;

            // The blanking happens before the switch, so any matched case overwrites the empty
            // string with its lookup result. outputResults therefore only affects text that
            // matches no label. If this step were moved after the switch, matched labels would be
            // blanked too, and a false flag would suppress every translated heading instead of
            // only the unknown ones.
            if (!outputResults)
                new_reportText = "";

            // The switch tests the original reportText, not new_reportText, so blanking it above
            // cannot stop a label from matching. Comparison is exact and ordinal: case, every
            // space (including trailing and doubled ones), punctuation and escaped quotes must all
            // agree. There is no default section, so unmatched input simply leaves the value
            // prepared above. Each label is a distinct constant, so the order of the cases has no
            // effect on which one is chosen. Adding a label that already appears verbatim
            // elsewhere in this switch does not compile.
            switch (reportText)
            {
                // Compensating control worksheet texts use keys S1 and S2. The worksheet title and
                // its single prompt are looked up separately, so a caller translating the
                // worksheet passes each one in its own call.
                case "Compensating Control Worksheet":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S1", "Compensating Control Worksheet");
                    break;
                // The label ends with a space after the full stop. Sending the prompt without that
                // trailing space matches nothing, and the English text is then returned or blanked
                // instead of translated. For example, "If applicable, please note any compensating
                // controls." comes back unchanged when outputResults is true.
                case "If applicable, please note any compensating controls. ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S2", "If applicable, please note any compensating controls. ");
                    break;

                // User access review texts take keys S3 through S20. These cover the worksheet
                // title, the instruction paragraph, the table column headers, the account-type
                // choices and the yes/no/not-specified answers, all looked up in the survey's
                // category.
                case "User Access Review":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S3", "User Access Review");
                    break;
                case "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S4", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.");
                    break;
                // "No Domain" (S5) is matched as a plain label. Whatever produces this value must
                // send exactly this casing for it to be localised; "No domain" would pass through
                // untouched.
                case "No Domain":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S5", "No Domain");
                    break;
                // The user table column headers map one-to-one onto S6 through S10. Each heading
                // text in the report is sent through this method separately, so a header whose
                // caller text differs in any character stays in English.
                case "User Name":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S6", "User Name");
                    break;
                case "Display Name":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S7", "Display Name");
                    break;
                case "Privileged (Administrator) Account":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S8", "Privileged (Administrator) Account");
                    break;
                case "Last Login":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S9", "Last Login");
                    break;
                case "Account Type":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S10", "Account Type");
                    break;
                // Account-type choices run from S11 (Current User) to S16 (System Account).
                // Because the keys are consecutive, adding a new account type here means choosing
                // a key not used elsewhere in the switch, since one key may serve several labels
                // but should name one text.
                case "Current User":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S11", "Current User");
                    break;
                case "Current Third Party":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S12", "Current Third Party");
                    break;
                case "Former User":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S13", "Former User");
                    break;
                case "Former Third Party":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S14", "Former Third Party");
                    break;
                case "Service Account":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S15", "Service Account");
                    break;
                case "System Account":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S16", "System Account");
                    break;
                // The authorisation question and its answers take S17 through S20. "Yes", "No" and
                // "Not Specified" are generic words: any worksheet in this method that passes them
                // gets the same S18, S19 or S20 text, because the switch has no context besides
                // the string itself.
                case "Is this Account Authorised?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S17", "Is this Account Authorised?");
                    break;
                // This one label serves every "Yes" in every worksheet that calls this method. A
                // worksheet that needs a different translation of "Yes" cannot get one through
                // this switch; it would need distinct English text.
                case "Yes":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S18", "Yes");
                    break;
                case "No":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S19", "No");
                    break;
                case "Not Specified":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S20", "Not Specified");
                    break;

                // Topic specification uses S21 and S22. Both strings are matched exactly as
                // written, including the question mark at the end of S22.
                case "Topic Specification":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S21", "Topic Specification");
                    break;
                case "Has your organisation specified what topics this worksheet has?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S22", "Has your organisation specified what topics this worksheet has?");
                    break;

                // Site walkthrough checklist texts start at S23. The issue items that follow carry
                // the related ISO 27001 clause in parentheses as part of the label, so the clause
                // reference must match character for character too.
                case "Site Walkthrough Checklist":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S23", "Site Walkthrough Checklist");
                    break;
                case "Issue Checklist":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S24", "Issue Checklist");
                    break;
                // This label has two spaces before "Note:", while the next one has one. Both
                // resolve to S25, and both pass the single-spaced English text to the lookup, so
                // callers that emit either spacing get the same translation. Sending "Note:" after
                // three spaces would match neither.
                case "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find.  Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S25", "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.");
                    break;
                // This is the single-spaced twin of the previous label. Keeping both labels
                // pointed at one key means the resource file needs only one S25 entry to cover
                // both spellings.
                case "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S25", "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.");
                        break;
                // Checklist items S26 to S47 each carry their clause reference, for example
                // "(8.3.1)". Changing the reference in the calling text, even from "8.3.1" to
                // "8.3.1 ", breaks the match and leaves that item in English.
                case "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S26", "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)");
                    break;
                // This is the double-spaced variant before "(8.3.2)". It shares key S27 with the
                // next case, and both pass the single-spaced English wording to the lookup.
                case "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas.  (8.3.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S27", "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)");
                    break;
                case "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S27", "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)");
                    break;
                // The 11.1.1 items have letter suffixes (a, b, c, e, f, g). Each suffix is a
                // separate label with its own key, S28 through S33, so similar sentences never
                // collapse into one translation.
                case "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S28", "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)");
                    break;
                case "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S29", "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)");
                    break;
                case "Lack of physical access control either manned or unmanned (11.1.1c)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S30", "Lack of physical access control either manned or unmanned (11.1.1c)");
                    break;
                case "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S31", "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)");
                    break;
                case "Lack of physical intrusion detection system (11.1.1f)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S32", "Lack of physical intrusion detection system (11.1.1f)");
                    break;
                case "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S33", "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)");
                    break;
                // Two items cite the same clause "(11.1.2a)" but differ in wording, so they get
                // distinct keys S34 and S35. The clause text alone never decides the key; the
                // whole sentence does.
                case "Visitors allowed entry to secured areas without recording date and time (11.1.2a)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S34", "Visitors allowed entry to secured areas without recording date and time (11.1.2a)");
                    break;
                case "Visitors allowed to move unsupervised through secured areas (11.1.2a)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S35", "Visitors allowed to move unsupervised through secured areas (11.1.2a)");
                    break;
                case "Lack of authentication mechanism to secure areas (11.1.2b)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S36", "Lack of authentication mechanism to secure areas (11.1.2b)");
                    break;
                case "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S37", "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)");
                    break;
                case "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S38", "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)");
                    break;
                case "Un-monitored third-parties in secure areas (11.1.2e)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S39", "Un-monitored third-parties in secure areas (11.1.2e)");
                    break;
                // Items S40 to S47 continue the physical-security list. "(11.1.3d)" is the longest
                // label in this group, and like the rest it must arrive verbatim to be matched.
                case "Direct access by public to key facilities (11.1.3a)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S40", "Direct access by public to key facilities (11.1.3a)");
                    break;
                case "Obvious signage indicating the presence of information processing activities (11.1.3b)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S41", "Obvious signage indicating the presence of information processing activities (11.1.3b)");
                    break;
                case "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S42", "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)");
                    break;
                case "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S43", "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)");
                    break;
                case "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S44", "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)");
                    break;
                case "Storage facilities are not secured to prevent unauthorised access (11.2.1c)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S45", "Storage facilities are not secured to prevent unauthorised access (11.2.1c)");
                    break;
                case "Lack of cabling security could allow unauthorised access (11.2.3)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S46", "Lack of cabling security could allow unauthorised access (11.2.3)");
                    break;
                // S47 ends the walkthrough checklist. The next key, S48, begins a different
                // worksheet, so keys below S48 belong to the walkthrough and earlier worksheets.
                case "Sensitive information on paper found in unlocked areas (11.2.9a)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S47", "Sensitive information on paper found in unlocked areas (11.2.9a)");
                    break;

                // Personal data validation worksheet texts take S48 through S55. They are the
                // title, the instruction, and six column headers of the scan result table.
                case "Personal Data Validation Worksheet":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S48", "Personal Data Validation Worksheet");
                    break;
                // This label contains two spaces after "valid." and escaped double quotes around
                // No. The escapes are part of C# syntax, so the text really holds quote
                // characters. Both spacing variants resolve to S49 with the single-spaced English
                // text.
                case "Verify that all the results of the personal data scan are valid.  Mark any false positives by changing the verified selection to \"No\".":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S49", "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".");
                    break;
                // This is the single-spaced twin of the S49 instruction. Without it, a caller
                // using one space would not be translated.
                case "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S49", "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".");
                    break;
                // The scan result column headers use S50 to S55. "Type" (S52) and "Verified" (S55)
                // are short enough that any worksheet passing those exact words gets these keys
                // too.
                case "File Path":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S50", "File Path");
                    break;
                case "File Position":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S51", "File Position");
                    break;
                case "Type":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S52", "Type");
                    break;
                case "Trigger Term":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S53", "Trigger Term");
                    break;
                case "Personal Data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S54", "Personal Data");
                    break;
                case "Verified":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S55", "Verified");
                    break;

                // Personal data scan system selection worksheet texts use S56 to S72. They cover
                // the title, the "Scan Selection" heading, the long instruction, the device table
                // headers and the Server/Workstation values.
                case "Personal Data Scan System Selection Worksheet":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S56", "Personal Data Scan System Selection Worksheet");
                    break;
                case "Scan Selection":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S57", "Scan Selection");
                    break;
                // The instruction exists with two spaces before "NOTE:" here and one space in the
                // next case. Both point at S58 with the single-spaced English text. Any other
                // spacing, or a line break inside the text, is not matched.
                case "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment.  NOTE: You must select at least one computer to proceed.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S58", "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.");
                    break;
                // This is the single-spaced twin of S58.
                case "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S58", "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.");
                    break;

                // Device table headers take S59 through S70. Several of them, such as "Operating
                // System" and "Asset Owner", also appear in the asset inventory worksheet further
                // down. Since a label can only appear once in a switch, those worksheets share
                // these keys.
                case "Device Name":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S59", "Device Name");
                    break;
                case "Device Type":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S60", "Device Type");
                    break;
                case "IP Address(es)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S61", "IP Address(es)");
                    break;
                case "Operating System":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S62", "Operating System");
                    break;
                case "System Description":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S63", "System Description");
                    break;
                case "Asset Owner":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S64", "Asset Owner");
                    break;
                case "Acceptable Use":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S65", "Acceptable Use");
                    break;
                // "Environment" (S66) is the column heading; its values "Development", "Test" and
                // "Operation" are looked up further down under S272 to S274.
                case "Environment":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S66", "Environment");
                    break;
                case "Has Backup Agent":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S67", "Has Backup Agent");
                    break;
                case "Device Classification":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S68", "Device Classification");
                    break;
                case "Sensitive Information Classification":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S69", "Sensitive Information Classification");
                    break;
                // "Include in Scan?" (S70) keeps its question mark in the label. "Include in Scan"
                // without it is not matched.
                case "Include in Scan?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S70", "Include in Scan?");
                    break;
                // Device type values "Server" (S71) and "Workstation" (S72) are matched only in
                // this capitalisation. A lowercase "server" from scan data passes through
                // unchanged.
                case "Server":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S71", "Server");
                    break;
                case "Workstation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S72", "Workstation");
                    break;


                // ISO 27001 compliance questionnaire texts start at S73. Section headers in
                // capitals are followed by question titles with clause references, question
                // prompts, and answer choices, all keyed in the order they appear here.
                case "ISO 27001 Compliance Questionnaire":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S73", "ISO 27001 Compliance Questionnaire");
                    break;
                case "Complete this questionnaire to collect information required to demonstrate ISO 27001 compliance.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S74", "Complete this questionnaire to collect information required to demonstrate ISO 27001 compliance.");
                    break;

                // Section headers like this one are all upper case, with the clause in
                // parentheses. Only this exact upper-case form is a label, so a title-case header
                // is not translated.
                case "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S75", "INFORMATION SECURITY POLICY (ISO 27001-2013 A.5)");
                    break;
                // Question titles carry the full clause reference, for example "A.5.1.2", and the
                // prompt that follows them has its own key. A question usually takes two
                // consecutive keys, title then prompt, here S76 and S77.
                case "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S76", "Policy Last Reviewed (ISO 27001-2013 A.5.1.2)");
                    break;
                case "When was the last time that the Information Security Policy and Procedures document was reviewed?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S77", "When was the last time that the Information Security Policy and Procedures document was reviewed?");
                    break;
                // The review-age answers take S78 and S79. Both are full sentences rather than
                // dates, so the report shows the chosen bucket rather than the review date itself.
                case "Less than a year ago":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S78", "Less than a year ago");
                    break;
                case "More than a year ago":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S79", "More than a year ago");
                    break;

                // The Organisation of Information Security section runs from S80 to S89. It holds
                // the authorities-contact question, the special interest group question with its
                // table, and the project management title.
                case "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S80", "ORGANISATION OF INFORMATION SECURITY (ISO 27001-2013 A.6)");
                    break;
                case "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S81", "Documentation of Contact with Authorities (ISO 27001-2013 A.6.1.3)");
                    break;
                // The prompt asks for an attachment. This method only translates the wording;
                // nothing here reads or checks the attachment.
                case "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S82", "Does your organisation have documentation which specifies how to report security incidents in a timely manner, including which authorities to contact and when? If yes, please attach the document.");
                    break;

                case "Contact with special interest groups (ISO 27001-2013 A.6.1.4)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S83", "Contact with special interest groups (ISO 27001-2013 A.6.1.4)");
                    break;
                case "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S84", "Does your organisation maintain appropriate contacts with special interest groups, security forums, and professional organisations?");
                    break;
                // The special interest group table uses S85 to S88: a table title, an instruction,
                // and two column headers, "Special Interest Groups" and "By whom".
                case "List of special interest groups":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S85", "List of special interest groups");
                    break;
                case "List the groups and the individual in the organisation who maintains the contact.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S86", "List the groups and the individual in the organisation who maintains the contact.");
                    break;
                case "Special Interest Groups":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S87", "Special Interest Groups");
                    break;
                case "By whom":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S88", "By whom");
                    break;
                // The project management process (S89) has only a title label in this block. Its
                // findings appear later as an issue title (S295), a recommendation (S328) and a
                // description (S354).
                case "Project management process (ISO 27001-2013 A.6.1.5)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S89", "Project management process (ISO 27001-2013 A.6.1.5)");
                    break;

                // The mobile device and teleworking section runs from S90 to S103. Mobile devices,
                // MDM use, MDM name, teleworking, remote connectivity and remote access method
                // each take a title and a prompt.
                case "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S90", "MOBILE DEVICE AND TELEWORKING (ISO 27001-2013 A.6.2)");
                    break;
                case "Mobile devices (ISO 27001-2013 A.6.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S91", "Mobile devices (ISO 27001-2013 A.6.2)");
                    break;
                case "Are mobile devices allowed to connect to your network?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S92", "Are mobile devices allowed to connect to your network?");
                    break;
                case "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S93", "Use of Mobile Device Management (MDM) (ISO 27001-2013 A.6.2.1)");
                    break;
                // The prompt is matched exactly as written, including the word "employee" used as
                // a verb. Correcting the spelling in the calling text would stop the match unless
                // this label were changed in step.
                case "Do you employee a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S94", "Do you employee a Mobile Device Management (MDM) system to ensure the protection of mobile devices connecting to your environment?");
                    break;
                // The bare clause identifier "A.6.2.1.1" gets a key of its own, S95, so a caller
                // that shows the clause number by itself can still translate it.
                case "A.6.2.1.1":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S95", "A.6.2.1.1");
                    break;
                // S96 and S97 are two different texts: the question title with its clause
                // reference, and the plain prompt. Sending the prompt with the clause suffix
                // attached matches S96, not S97.
                case "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S96", "Name of Mobile Device Management (MDM) system (ISO 27001-2013 A.6.2.1.1)");
                    break;
                case "Name of the Mobile Device Management (MDM) system":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S97", "Name of the Mobile Device Management (MDM) system");
                    break;
                // Teleworking and remote connectivity questions share clause A.6.2.2 but are
                // separate labels with keys S98 to S103. The remote access method prompt lists
                // example methods, so its translation must keep that list.
                case "Teleworking (ISO 27001-2013 A.6.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S98", "Teleworking (ISO 27001-2013 A.6.2.2)");
                    break;
                case "Is teleworking or remote access allowed in your networking environment?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S99", "Is teleworking or remote access allowed in your networking environment?");
                    break;
                case "Remote connectivity secured (ISO 27001-2013 A.6.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S100", "Remote connectivity secured (ISO 27001-2013 A.6.2.2)");
                    break;
                case "Is remote connectivity provided to remote workers in a secure manner?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S101", "Is remote connectivity provided to remote workers in a secure manner?");
                    break;
                case "Remote access method (ISO 27001-2013 A.6.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S102", "Remote access method (ISO 27001-2013 A.6.2.2)");
                    break;
                case "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S103", "Describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)");
                    break;

                // Human Resource Security runs from S104 to S112. It covers background checks,
                // employment terms, awareness training and training records, each as title plus
                // prompt.
                case "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S104", "HUMAN RESOURCE SECURITY (ISO 27001-2013 A.7)");
                    break;
                case "Background checks (ISO 27001-2013 A.7.1.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S105", "Background checks (ISO 27001-2013 A.7.1.1)");
                    break;
                case "Are background checks performed on all employees prior to employment?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S106", "Are background checks performed on all employees prior to employment?");
                    break;
                case "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S107", "Terms and conditions of employment (ISO 27001-2013 A.7.1.2)");
                    break;
                // This is one of the longest prompts. The whole paragraph is the matching key, so
                // a one-word edit in the calling text, such as "organization" for "organisation",
                // drops it back to English.
                case "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S108", "Review the contractual agreements with employees and contractors. Do the agreements reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements?");
                    break;
                case "Information security awareness training (ISO 27001-2013 A.7.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S109", "Information security awareness training (ISO 27001-2013 A.7.2.2)");
                    break;
                case "Do all employees receive information security awareness training?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S110", "Do all employees receive information security awareness training?");
                    break;
                case "Records of training activities (ISO 27001-2013 A.7.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S111", "Records of training activities (ISO 27001-2013 A.7.2.2)");
                    break;
                case "Where is a record of training documented? Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S112", "Where is a record of training documented? Attach documentation if applicable.");
                    break;

                // Employee termination runs from S113 to S117: the section header, the
                // off-boarding process question, and where off-boarding records are kept.
                case "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S113", "EMPLOYEE TERMINATION (ISO 27001-2013 A.7.3)");
                    break;
                case "Off-boarding process (ISO 27001-2013 A.7.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S114", "Off-boarding process (ISO 27001-2013 A.7.3.1)");
                    break;
                case "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S115", "Do you have a documented off-boarding process that communicates any ongoing information security responsibilities to the employee or contractor?");
                    break;
                case "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S116", "Records of off-boarding activities (ISO 27001-2013 A.7.3.1)");
                    break;
                case "Where is a record of off-boarding activities documented? Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S117", "Where is a record of off-boarding activities documented? Attach documentation if applicable.");
                    break;

                // Asset Management runs from S118 to S122. Here "labeling" is spelled with one l,
                // while the later issue texts spell it "labelling"; each spelling is its own exact
                // label.
                case "ASSET MANAGEMENT (ISO 27001-2013 A.8)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S118", "ASSET MANAGEMENT (ISO 27001-2013 A.8)");
                    break;
                case "Documented information labeling process (ISO 27001-2013 A.8.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S119", "Documented information labeling process (ISO 27001-2013 A.8.2.2)");
                    break;
                case "Do you have a documented procedure for labeling information assets in both physical and electronic formats?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S120", "Do you have a documented procedure for labeling information assets in both physical and electronic formats?");
                    break;
                case "Information labeling process description (ISO 27001-2013 A.8.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S121", "Information labeling process description (ISO 27001-2013 A.8.2.2)");
                    break;
                case "Briefly describe the process for information labeling. Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S122", "Briefly describe the process for information labeling. Attach documentation if applicable.");
                    break;

                // Media handling runs from S123 to S130. The five best-practice checklist items
                // S126 to S130 are separate labels, so each checkbox text is translated on its
                // own.
                case "MEDIA HANDLING (ISO 27001-2013 A.8.3)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S123", "MEDIA HANDLING (ISO 27001-2013 A.8.3)");
                    break;
                case "Physical media transfer (ISO 27001-2013 A.8.3.3)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S124", "Physical media transfer (ISO 27001-2013 A.8.3.3)");
                    break;
                case "Regarding physical media, verify the following best practices are adhered to.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S125", "Regarding physical media, verify the following best practices are adhered to.");
                    break;
                // The checklist items start with words like "Only" and "Authorised". The British
                // spelling is part of the label, so "Authorized" is not matched.
                case "Only reliable transport or couriers are used":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S126", "Only reliable transport or couriers are used");
                    break;
                case "Authorised couriers are agreed upon with management":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S127", "Authorised couriers are agreed upon with management");
                    break;
                case "A procedure exists to identify couriers":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S128", "A procedure exists to identify couriers");
                    break;
                case "Packaging is sufficient to protect contents in transit":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S129", "Packaging is sufficient to protect contents in transit");
                    break;
                case "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S130", "Logs are kept identifying the content and protections applied as well as recording times of transfer to the transit custodian and receipt at destination");
                    break;

                // User Access Management runs from S131 to S140. It covers the registration
                // procedure question, its description, and the application log-on table.
                case "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S131", "USER ACCESS MANAGEMENT (ISO 27001-2013 A.9.2)");
                    break;
                case "Documented user access procedures (ISO 27001-2013 A.9.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S132", "Documented user access procedures (ISO 27001-2013 A.9.2)");
                    break;
                case "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S133", "Do you have a documented procedure for user registration and de-registration as well as provisioning user access privileges?");
                    break;
                case "User access procedure description (ISO 27001-2013 A.9.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S134", "User access procedure description (ISO 27001-2013 A.9.2)");
                    break;
                case "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S135", "Briefly describe the process for granting and revoking user access. Attach documentation if applicable.");
                    break;
                case "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S136", "Application Access (ISO 27001-2013 A.9.4.2 - Security Log-on Procedures)");
                    break;
                case "Identify the various applications used in the environment and what log-on procedure is used.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S137", "Identify the various applications used in the environment and what log-on procedure is used.");
                    break;
                // The application log-on table headers take S138 to S140. "Application" (S138) is
                // a generic word, so any caller sending it gets this key regardless of worksheet.
                case "Application":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S138", "Application");
                    break;
                case "Log-on Procedure":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S139", "Log-on Procedure");
                    break;
                case "Is the Application Secure?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S140", "Is the Application Secure?");
                    break;

                // The source code access questions take S141 to S149. S142 asks whether source
                // code access is needed at all; the following seven are the control questions
                // whose "no" answers lead to the S302 issue and the S361 description later in the
                // switch.
                case "Access control to program source code (ISO 27001-2013 A.9.4.5)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S141", "Access control to program source code (ISO 27001-2013 A.9.4.5)");
                    break;
                case "Does your organisation maintain or develop programs where access to source code is required?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S142", "Does your organisation maintain or develop programs where access to source code is required?");
                    break;
                case "Are program source libraries held in operational systems?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S143", "Are program source libraries held in operational systems?");
                    break;
                case "Are program source code and libraries managed according to established policies?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S144", "Are program source code and libraries managed according to established policies?");
                    break;
                case "Do support personnel have unrestricted access to program source libraries?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S145", "Do support personnel have unrestricted access to program source libraries?");
                    break;
                case "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S146", "Are activities such as updating program source libraries and issuing access to these libraries only performed after appropriate authorisation is received?");
                    break;
                case "Are program listings held in a secure environment?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S147", "Are program listings held in a secure environment?");
                    break;
                case "Is an audit log maintained of all access to program source libraries?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S148", "Is an audit log maintained of all access to program source libraries?");
                    break;
                case "Is maintaining and copying program source libraries subject to strict control procedures?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S149", "Is maintaining and copying program source libraries subject to strict control procedures?");
                    break;


                // Cryptography runs from S150 to S154: a header, a procedure question, and a
                // description prompt that mentions key management.
                case "CRYPTOGRAPHY (ISO 27001-2013 A.10)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S150", "CRYPTOGRAPHY (ISO 27001-2013 A.10)");
                    break;
                case "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S151", "Documented cryptographic controls procedures (ISO 27001-2013 A.10.1)");
                    break;
                case "Do you have a documented procedure for the use of cryptography in your environment?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S152", "Do you have a documented procedure for the use of cryptography in your environment?");
                    break;
                case "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S153", "Cryptographic controls procedure description (ISO 27001-2013 A.10.1)");
                    break;
                case "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S154", "Briefly describe the policy on the use of cryptographic controls including key management. Attach documentation if applicable.");
                    break;


                // Operations Security runs from S155 to S165. It covers documented operating
                // procedures, backup policy, backup solution name, last backup and last restore
                // test.
                case "OPERATIONS SECURITY (ISO 27001-2013 A.12)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S155", "OPERATIONS SECURITY (ISO 27001-2013 A.12)");
                    break;
                case "Documented operating procedures (ISO 27001-2013 A.12.1.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S156", "Documented operating procedures (ISO 27001-2013 A.12.1.1)");
                    break;
                // The label holds escaped quotes around "Yes", so the calling text must contain
                // literal double quotes there. Curly quotes or single quotes will not match.
                case "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S157", "Do you have documented operating procedures? If \"Yes\", attach the relevant documentation.");
                    break;
                case "Information backup (ISO 27001-2013 A.12.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S158", "Information backup (ISO 27001-2013 A.12.3.1)");
                    break;
                case "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S159", "Does your organisation have an information backup policy? If \"Yes\", attach the relevant documentation.");
                    break;
                case "Information backup solution (ISO 27001-2013 A.12.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S160", "Information backup solution (ISO 27001-2013 A.12.3.1)");
                    break;
                case "Name of information backup solution":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S161", "Name of information backup solution");
                    break;
                // The last-backup and last-restore questions each take a title and a prompt, S162
                // to S165. The answers themselves are dates or free text and are not translated by
                // this switch.
                case "Last successful backup (ISO 27001-2013 A.12.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S162", "Last successful backup (ISO 27001-2013 A.12.3.1)");
                    break;
                case "When was the last successful backup?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S163", "When was the last successful backup?");
                    break;
                case "Last successful restore test (ISO 27001-2013 A.12.3.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S164", "Last successful restore test (ISO 27001-2013 A.12.3.1)");
                    break;
                case "When was the last successful restore test?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S165", "When was the last successful restore test?");
                    break;

                // Communications Security runs from S166 to S174. It covers network operational
                // responsibility and the information-transfer agreement table with its headers.
                case "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S166", "COMMUNICATIONS SECURITY (ISO 27001-2013 A.13)");
                    break;
                case "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S167", "Operational responsibility for networks (ISO 27001-2013 A.13.1.1)");
                    break;
                case "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S168", "Does your organisation manage and control networks to protect information in systems and applications, including separating operational responsibilities for networks from computer operations?");
                    break;
                case "Agreements on information transfer (ISO 27001-2013 A.13.2.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S169", "Agreements on information transfer (ISO 27001-2013 A.13.2.2)");
                    break;
                // The information-transfer instruction is one long label (S170). Because matching
                // is exact, the caller must send the whole paragraph as a single string, not
                // sentence by sentence.
                case "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S170", "There should be policies and procedures to protect information that is transferred within and outside of the organisation. Agreements should define the responsibilities for how information is transferred between the organisation and third parties. In the table below, list each agreement between the organisation and a third party that governs the transfer of information. Indicate whether the agreement defines management's responsibilities for ensuring information security. Also indicate whether the agreement details specific technical procedures to ensure security.");
                    break;
                // The agreement table headers and values use S171 to S174. "N/A" (S173) sits
                // between them and is shared by every worksheet that sends the exact text "N/A".
                case "Agreement":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S171", "Agreement");
                    break;
                case "Management responsibilities defined":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S172", "Management responsibilities defined");
                    break;
                case "N/A":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S173", "N/A");
                    break;
                case "Procedures to ensure traceability and non-repudiation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S174", "Procedures to ensure traceability and non-repudiation");
                    break;

                // System acquisition, development and maintenance runs from S175 to S183. It
                // covers the public web application table and the in-house development question.
                case "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S175", "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)");
                    break;

                case "Securing applications on public networks (ISO 27001-2013 A.14.1.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S176", "Securing applications on public networks (ISO 27001-2013 A.14.1.2)");
                    break;
                case "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S177", "If your organisation stores or transmits sensitive information on public web-based applications, list those in the table below. Indicate whether the application uses a secure protocol, and whether users must authenticate their identities.");
                    break;
                // The web application table uses S178 to S181. "Cannot Determine" (S180) is an
                // answer choice; like "Yes" and "No" it is matched as a bare word anywhere.
                case "Web Application (URL)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S178", "Web Application (URL)");
                    break;
                case "Is a Secure Protocol Employed?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S179", "Is a Secure Protocol Employed?");
                    break;
                case "Cannot Determine":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S180", "Cannot Determine");
                    break;
                case "Are Authentication Procedures Employed?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S181", "Are Authentication Procedures Employed?");
                    break;

                case "In-house Development (ISO 27001-2013 A.14.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S182", "In-house Development (ISO 27001-2013 A.14.2)");
                    break;
                case "Does your organisation perform in-house development?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S183", "Does your organisation perform in-house development?");
                    break;

                // Incident management runs from S184 to S188: header, procedure question, and
                // system description prompt.
                case "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S184", "INFORMATION SECURITY INCIDENT MANAGEMENT (ISO 27001-2013 A.16)");
                    break;
                case "Documented information security incident management system (ISO 27001-2013 A.16)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S185", "Documented information security incident management system (ISO 27001-2013 A.16)");
                    break;
                case "Do you have a documented procedure for information security incident management?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S186", "Do you have a documented procedure for information security incident management?");
                    break;
                case "Information security incident management system description (ISO 27001-2013 A.16)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S187", "Information security incident management system description (ISO 27001-2013 A.16)");
                    break;
                case "Briefly describe the information security incident management system. Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S188", "Briefly describe the information security incident management system. Attach documentation if applicable.");
                    break;

                // Business continuity runs from S189 to S193: header, continuity plan question,
                // and redundancy question.
                case "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S189", "BUSINESS CONTINUITY MANAGEMENT (ISO 27001-2013 A.17)");
                    break;
                case "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S190", "Documented Business Continuity Plan (ISO 27001-2013 A.17.1)");
                    break;
                case "Do you have a documented Business Continuity Plan? Attach documentation if applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S191", "Do you have a documented Business Continuity Plan? Attach documentation if applicable.");
                    break;
                case "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S192", "Redundancies for Information Processing Facilities (ISO 27001-2013 A.17.2)");
                    break;
                case "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S193", "Are information processing facilities implemented with redundancy sufficient to meet availability requirements?");
                    break;


                // The applicable legislation question (S194, S195) is listed before the compliance
                // header (S196), unlike the other sections. Case order has no effect on matching,
                // so this placement changes nothing at run time.
                case "Applicable legislation (ISO 27001-2013 A.18.1.1)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S194", "Applicable legislation (ISO 27001-2013 A.18.1.1)");
                    break;
                case "List all applicable legislation (one per line) other than GDPR that are relevant.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S195", "List all applicable legislation (one per line) other than GDPR that are relevant.");
                    break;

                case "COMPLIANCE (ISO 27001-2013 A.18)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S196", "COMPLIANCE (ISO 27001-2013 A.18)");
                    break;

                // GDPR compliance questionnaire texts start at S197. They run through processor
                // contracts, EU representatives, the privacy policy checklist, special categories,
                // child consent, data use, principles and the data protection officer, ending at
                // S262.
                case "GDPR Compliance Questionnaire":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S197", "GDPR Compliance Questionnaire");
                    break;
                case "Complete this questionnaire to collect information required to demonstrate GDPR compliance.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S198", "Complete this questionnaire to collect information required to demonstrate GDPR compliance.");
                    break;

                // The processor section takes S199 to S203. "Pending verification" (S203) is an
                // answer choice alongside the shared Yes and No keys.
                case "PROCESSOR OR SUB-PROCESSOR":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S199", "PROCESSOR OR SUB-PROCESSOR");
                    break;
                case "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S200", "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR.");
                    break;

                case "Name and Contact Information of Processor":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S201", "Name and Contact Information of Processor");
                    break;
                case "Contractually agrees to abide by GDPR":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S202", "Contractually agrees to abide by GDPR");
                    break;
                case "Pending verification":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S203", "Pending verification");
                    break;

                // The section covering representatives of organisations outside the Union takes
                // S204 to S208. The prompt asks for a representative's name and contact details;
                // those entries are free text and pass through untranslated.
                case "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S204", "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION");
                    break;
                case "Non-EU Organisation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S205", "Non-EU Organisation");
                    break;
                case "Is your organisation established outside of the European Union?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S206", "Is your organisation established outside of the European Union?");
                    break;
                case "Designated EU Representative":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S207", "Designated EU Representative");
                    break;
                case "Enter the name and contact information of the designated representative within the European Union.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S208", "Enter the name and contact information of the designated representative within the European Union.");
                    break;

                // Privacy policy review runs from S209 to S225. The thirteen checklist items S213
                // to S225 each start with a short name, then a dash, then the explanation, and the
                // full string is the label.
                case "PRIVACY POLICY REVIEW":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S209", "PRIVACY POLICY REVIEW");
                    break;
                case "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S210", "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.");
                    break;
                case "Privacy Policy Review Checklist":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S211", "Privacy Policy Review Checklist");
                    break;
                case "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S212", "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.");
                    break;
                // Each checklist item is matched as a whole. A caller that shows only the short
                // name before the dash, such as "Identity and Contact Details", does not hit these
                // labels and gets that text back unchanged or blank.
                case "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S213", "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.");
                    break;
                case "DPO Contact Details - the contact details of the data protection officer, where applicable.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S214", "DPO Contact Details - the contact details of the data protection officer, where applicable.");
                    break;
                case "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S215", "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.");
                    break;
                case "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S216", "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.");
                    break;
                case "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S217", "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.");
                    break;
                // This is the longest privacy checklist label (S218). It cites Articles 46, 47 and
                // 49(1); every parenthesis and comma must match.
                case "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S218", "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
                    break;
                case "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S219", "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.");
                    break;
                case "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S220", "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.");
                    break;
                case "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S221", "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.");
                    break;
                case "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S222", "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
                    break;
                case "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S223", "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.");
                    break;
                case "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S224", "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.");
                    break;
                // The label is matched with its wording exactly as written, including the repeated
                // "the obtained from" and "confirms". Editing the calling text to correct it would
                // require changing this label and the English text in step.
                case "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S225", "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.");
                    break;

                // Special categories and child consent take S226 to S235. Each question has a
                // short title (for example "Explicit Consent") and a full prompt.
                case "SPECIAL CATEGORIES OF PERSONAL DATA":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S226", "SPECIAL CATEGORIES OF PERSONAL DATA");
                    break;
                case "Special Personal Data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S227", "Special Personal Data");
                    break;
                case "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S228", "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation?");
                    break;
                case "Explicit Consent":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S229", "Explicit Consent");
                    break;
                // The prompt has no question mark at the end. A caller adding one will not match
                // S230.
                case "Do you acquire explicit consent for such processing":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S230", "Do you acquire explicit consent for such processing");
                    break;

                case "CHILD CONSENT":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S231", "CHILD CONSENT");
                    break;
                case "Collection from minors":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S232", "Collection from minors");
                    break;
                // "Under the age of 16" is part of the label. The later recommendation S324 uses
                // the same age and is a separate label.
                case "Does your organisation collect data from children under the age of 16?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S233", "Does your organisation collect data from children under the age of 16?");
                    break;
                case "Parental Consent":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S234", "Parental Consent");
                    break;
                case "Do you acquire consent through the holder of parental responsibility?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S235", "Do you acquire consent through the holder of parental responsibility?");
                    break;

                // Personal data use runs from S236 to S242. The table headers "Description of
                // Personal Data" through "How?" are S238 to S242. "How?" is short and generic, so
                // it is shared with any caller sending it.
                case "PERSONAL DATA USE":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S236", "PERSONAL DATA USE");
                    break;
                case "Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S237", "Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.");
                    break;
                case "Description of Personal Data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S238", "Description of Personal Data");
                    break;
                case "Processing Purpose":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S239", "Processing Purpose");
                    break;
                case "Minimum Necessary?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S240", "Minimum Necessary?");
                    break;
                case "Is consent provided?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S241", "Is consent provided?");
                    break;

                case "How?":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S242", "How?");
                    break;

                // Processing principles run from S243 to S256. Each principle has a short title
                // followed by its full statement, and both are separate labels.
                case "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S243", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
                    break;
                case "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S244", "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.");
                    break;
                case "Lawfulness, Fairness, and Transparency":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S245", "Lawfulness, Fairness, and Transparency");
                    break;
                // This statement ends with a trailing space, as does the English text passed to
                // the lookup. Without the space the string is not matched.
                case "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S246", "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ");
                    break;
                case "Purpose Limitation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S247", "Purpose Limitation");
                    break;
                // The purpose-limitation statement includes a parenthetical remark, which is part
                // of the key. A shortened version of the principle will not be translated.
                case "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S248", "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)");
                    break;
                case "Data Minimisation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S249", "Data Minimisation");
                    break;
                case "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S250", "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed");
                    break;
                case "Accuracy":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S251", "Accuracy");
                    break;
                case "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S252", "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.");
                    break;
                case "Storage Limitation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S253", "Storage Limitation");
                    break;
                case "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S254", "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)");
                    break;
                case "Integrity and Confidentiality":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S255", "Integrity and Confidentiality");
                    break;
                case "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S256", "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures");
                    break;

                // Data protection officer texts take S257 to S262. The name and contact prompts
                // are separate keys; the entered name and contact details pass through.
                case "DATA PROTECTION OFFICER":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S257", "DATA PROTECTION OFFICER");
                    break;
                case "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S258", "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.");
                    break;
                case "DPO Name":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S259", "DPO Name");
                    break;
                case "Enter the name of the designated Data Protection Officer.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S260", "Enter the name of the designated Data Protection Officer.");
                    break;
                case "DPO Contact":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S261", "DPO Contact");
                    break;
                case "Enter the contact information for the designated Data Protection Officer.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S262", "Enter the contact information for the designated Data Protection Officer.");
                    break;
                // Port use and security review runs from S263 to S268. The headers "Port",
                // "Business Justification", "Protocol Secure" and "Security Feature Documented"
                // come from the external scan table.
                case "Port Use and Security Review":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S263", "Port Use and Security Review");
                    break;
                case "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S264", "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.");
                    break;
                case "Port":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S265", "Port");
                    break;
                case "Business Justification":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S266", "Business Justification");
                    break;
                case "Protocol Secure":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S267", "Protocol Secure");
                    break;
                case "Security Feature Documented":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S268", "Security Feature Documented");
                    break;
                // Asset inventory runs from S269 to S282. It holds titles, the long instruction,
                // environment values, device classification values and sensitive information
                // levels.
                case "Asset Inventory":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S269", "Asset Inventory");
                    break;
                case "Computer Asset Inventory":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S270", "Computer Asset Inventory");
                    break;
                // The instruction holds escaped quotes around "user workstation" and the
                // abbreviation "i.e.,". All of these characters must appear exactly for S271 to
                // match.
                case "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S271", "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");
                    break;
                // Environment values take S272 to S274. "Test" is a generic word; any caller
                // sending "Test" gets this key.
                case "Development":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S272", "Development");
                    break;
                case "Test":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S273", "Test");
                    break;
                case "Operation":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S274", "Operation");
                    break;
                // Device classification values take S275 to S277. Only this capitalisation
                // matches; "Authorised desktop" is passed through.
                case "Authorised Desktop":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S275", "Authorised Desktop");
                    break;
                case "Authorised Server":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S276", "Authorised Server");
                    break;
                case "Not Authorised":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S277", "Not Authorised");
                    break;
                // "None" (S278) is generic, so it applies to every worksheet that sends the exact
                // word, not only the asset inventory.
                case "None":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S278", "None");
                    break;
                // The sensitive information levels S279 to S282 include their level number and
                // description in one label. A caller sending just "Level 1" is not matched.
                case "Level 1 - Disclosure causes no harm":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S279", "Level 1 - Disclosure causes no harm");
                    break;
                case "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S280", "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience");
                    break;
                case "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S281", "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives");
                    break;
                case "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S282", "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk");
                    break;
                // From here, issue titles come as two stacked labels, one in capitals and one in
                // sentence case. Both run the same section and pass the capitalised English text.
                // Worked case: "Non-compliance with principles relating to processing of personal
                // data" becomes _getstring(category, "S286", "NON-COMPLIANCE WITH PRINCIPLES
                // RELATING TO PROCESSING OF PERSONAL DATA"). The returned casing therefore comes
                // from the resource, not from the input.
                case "NON-COMPLIANCE WITH PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA":
                case "Non-compliance with principles relating to processing of personal data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S286", "NON-COMPLIANCE WITH PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
                    break;
                // The stacked pairs continue through S323. Stacking works because an empty case
                // section may sit directly on the next one; C# forbids falling through from a
                // section that contains statements.
                case "NON-MINIMAL PROCESSING OF PERSONAL DATA":
                case "Non-minimal processing of personal data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S287", "NON-MINIMAL PROCESSING OF PERSONAL DATA");
                    break;
                case "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA":
                case "Consent not provided for the use of personal data":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S288", "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
                    break;
                case "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS":
                case "Parental consent not provided for the collection of data from minors":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S289", "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS");
                    break;
                case "PRIVACY POLICY MISSING REQUIRED ELEMENTS":
                case "Privacy policy missing required elements":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S290", "PRIVACY POLICY MISSING REQUIRED ELEMENTS");
                    break;
                case "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR":
                case "Processors or sub-processors not contractually bound to abide by GDPR":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S291", "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR");
                    break;
                // The issue text "Policy Last Reviewed" keeps its capital letters in the
                // sentence-case label. "Policy last reviewed longer than one year ago" is not
                // matched.
                case "POLICY LAST REVIEWED LONGER THAN ONE YEAR AGO":
                case "Policy Last Reviewed longer than one year ago":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S292", "POLICY LAST REVIEWED LONGER THAN ONE YEAR AGO");
                    break;
                case "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED":
                case "Documentation of contact with authorities not provided":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S293", "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
                    break;
                case "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED":
                case "Contact with special interest groups not provided":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S294", "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED");
                    break;
                case "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS":
                case "Information security not integrated into the project management process":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S295", "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS");
                    break;
                case "BACKGROUND CHECKS NOT PERFORMED":
                case "Background checks not performed":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S296", "BACKGROUND CHECKS NOT PERFORMED");
                    break;
                case "INADEQUATE TERMS AND CONDITIONS OF EMPLOYMENT":
                case "Inadequate terms and conditions of employment":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S297", "INADEQUATE TERMS AND CONDITIONS OF EMPLOYMENT");
                    break;
                case "LACK OF INFORMATION SECURITY AWARENESS TRAINING":
                case "Lack of information security awareness training":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S298", "LACK OF INFORMATION SECURITY AWARENESS TRAINING");
                    break;
                case "LACK OF DOCUMENTED OFF-BOARDING FOR EMPLOYEES SECURITY RESPONSIBILITIES":
                case "Lack of documented off-boarding for employees security responsibilities":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S299", "LACK OF DOCUMENTED OFF-BOARDING FOR EMPLOYEES SECURITY RESPONSIBILITIES");
                    break;
                // The issue labels spell "labelling" with two l's, unlike the questionnaire texts
                // S119 and S121. Each spelling only matches its own labels.
                case "LACK OF DOCUMENTED INFORMATION LABELLING PROCESS":
                case "Lack of documented information labelling process":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S300", "LACK OF DOCUMENTED INFORMATION LABELLING PROCESS");
                    break;
                case "BEST PRACTICES NOT ADHERED TO DURING PHYSICAL MEDIA TRANSFER":
                case "Best practices not adhered to during physical media transfer":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S301", "BEST PRACTICES NOT ADHERED TO DURING PHYSICAL MEDIA TRANSFER");
                    break;
                case "BEST PRACTICES NOT ADHERED TO REGARDING ACCESS TO PROGRAM SOURCE CODE":
                case "Best practices not adhered to regarding access to program source code":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S302", "BEST PRACTICES NOT ADHERED TO REGARDING ACCESS TO PROGRAM SOURCE CODE");
                    break;
                case "DOCUMENTATION OF CRYPTOGRAPHIC CONTROLS PROCEDURES NOT PROVIDED":
                case "Documentation of cryptographic controls procedures not provided":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S303", "DOCUMENTATION OF CRYPTOGRAPHIC CONTROLS PROCEDURES NOT PROVIDED");
                    break;
                case "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT":
                case "Issues found during walk-through of physical environment":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S304", "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
                    break;
                case "LACK OF DOCUMENTED OPERATING PROCEDURES":
                case "Lack of documented operating procedures":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S305", "LACK OF DOCUMENTED OPERATING PROCEDURES");
                    break;
                case "LACK OF DOCUMENTED INFORMATION SECURITY INCIDENT MANAGEMENT":
                case "Lack of documented information security incident management":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S306", "LACK OF DOCUMENTED INFORMATION SECURITY INCIDENT MANAGEMENT");
                    break;
                case "LACK OF DOCUMENTED INFORMATION SECURITY CONTINUITY PLAN":
                case "Lack of documented information security continuity plan":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S307", "LACK OF DOCUMENTED INFORMATION SECURITY CONTINUITY PLAN");
                    break;
                case "INADEQUATE REDUNDANCY IN INFORMATION PROCESSING FACILITIES":
                case "Inadequate redundancy in information processing facilities":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S308", "INADEQUATE REDUNDANCY IN INFORMATION PROCESSING FACILITIES");
                    break;
                case "PASSWORD ATTEMPT LOCKOUT NOT ENFORCED":
                case "Password attempt lockout not enforced":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S309", "PASSWORD ATTEMPT LOCKOUT NOT ENFORCED");
                    break;
                case "INADEQUATE PASSWORD LOCKOUT DURATION":
                case "Inadequate password lockout duration":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S310", "INADEQUATE PASSWORD LOCKOUT DURATION");
                    break;
                case "PASSWORD REPEAT POLICY NOT ENFORCED":
                case "Password repeat policy not enforced":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S311", "PASSWORD REPEAT POLICY NOT ENFORCED");
                    break;
                case "ANTI-VIRUS NOT UP TO DATE":
                case "Anti-virus not up to date":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S312", "ANTI-VIRUS NOT UP TO DATE");
                    break;
                // "DPE" stays in capitals in both labels of S313. A caller sending "dpe" matches
                // neither.
                case "UNRESTRICTED WEB ACCESS FROM DPE":
                case "Unrestricted web access from DPE":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S313", "UNRESTRICTED WEB ACCESS FROM DPE");
                    break;
                case "ADMINISTRATIVE ACCOUNT AUDITING NOT ADEQUATELY ENABLED":
                case "Administrative account auditing not adequately enabled":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S314", "ADMINISTRATIVE ACCOUNT AUDITING NOT ADEQUATELY ENABLED");
                    break;
                case "AUDITING FOR ACCOUNT CHANGES REQUIRED":
                case "Auditing for account changes required":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S315", "AUDITING FOR ACCOUNT CHANGES REQUIRED");
                    break;
                case "AUTOMATIC SCREEN LOCK NOT TURNED ON":
                case "Automatic screen lock not turned on":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S316", "AUTOMATIC SCREEN LOCK NOT TURNED ON");
                    break;
                case "MEDIUM INTERNAL VULNERABILITIES DETECTED":
                case "Medium internal vulnerabilities detected":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S317", "MEDIUM INTERNAL VULNERABILITIES DETECTED");
                    break;
                case "THIRD PARTY MANAGEMENT RESPONSIBILITIES NOT DEFINED":
                case "Third party management responsibilities not defined":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S318", "THIRD PARTY MANAGEMENT RESPONSIBILITIES NOT DEFINED");
                    break;
                case "THIRD PARTY SECURITY PROCEDURES NOT DEFINED":
                case "Third party security procedures not defined":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S319", "THIRD PARTY SECURITY PROCEDURES NOT DEFINED");
                    break;
                // The second label is "Lack Of Backup Policy" with a capital O. "Lack of backup
                // policy" is not matched, so the sentence-case form used by the other pairs does
                // not work for this issue.
                case "LACK OF BACKUP POLICY":
                case "Lack Of Backup Policy":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S320", "LACK OF BACKUP POLICY");
                    break;
                // The sentence-case twin of S321 is in title case, "Missing Provision Deprovision
                // Procedure". As with S320, only this exact capitalisation is matched besides the
                // all-capitals form.
                case "MISSING PROVISION DEPROVISION PROCEDURE":
                case "Missing Provision Deprovision Procedure":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S321", "MISSING PROVISION DEPROVISION PROCEDURE");
                    break;
                case "MISSING BACKUP ENDPOINT":
                case "Missing backup endpoint":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S322", "MISSING BACKUP ENDPOINT");
                    break;
                // S323 repeats the A.14 header text without its clause reference. "SYSTEM
                // ACQUISITION, DEVELOPMENT AND MAINTENANCE (ISO 27001-2013 A.14)" is still S175,
                // so the two forms reach different keys.
                case "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE":
                case "System acquisition, development and maintenance":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S323", "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE");
                    break;
                // Recommendation texts run from S324 to S341. Each is a single label with no
                // casing twin, so it must arrive in exactly this sentence form.
                case "Ensure parental consent is provided for the processing of data from children under the age of 16.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S324", "Ensure parental consent is provided for the processing of data from children under the age of 16.");
                    break;
                case "Review the Information Security Policies and Procedures to ensure they are still suitable, adequate, and effective.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S325", "Review the Information Security Policies and Procedures to ensure they are still suitable, adequate, and effective.");
                    break;
                case "Maintain documentation of when and which authorities to contact and how identified information security incidents should be reported in a timely manner.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S326", "Maintain documentation of when and which authorities to contact and how identified information security incidents should be reported in a timely manner.");
                    break;
                case "Maintain contact with special interest groups and document which individuals participate in the organisations.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S327", "Maintain contact with special interest groups and document which individuals participate in the organisations.");
                    break;
                case "Integrate information security into the project management methodology to ensure risks are identified and addressed.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S328", "Integrate information security into the project management methodology to ensure risks are identified and addressed.");
                    break;
                case "Perform background checks on all employees prior to employment.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S329", "Perform background checks on all employees prior to employment.");
                    break;
                case "Ensure the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S330", "Ensure the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements.");
                    break;
                case "Provide security awareness and training for employees and contractors, if relevant, and provide appropriate records and documentation.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S331", "Provide security awareness and training for employees and contractors, if relevant, and provide appropriate records and documentation.");
                    break;
                case "Implement a documented off-boarding process that communicates to terminated employees their on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S332", "Implement a documented off-boarding process that communicates to terminated employees their on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements.");
                    break;
                case "Implement a documented information labelling process.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S333", "Implement a documented information labelling process.");
                    break;
                case "Document cryptographic control procedures, including key management.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S334", "Document cryptographic control procedures, including key management.");
                    break;
                // This recommendation cites "(12.1.1)" inside the sentence. The later description
                // S364 cites the same clause in its own label; the two are unrelated keys.
                case "Document operating procedures and make them available to all users who need them. See ISO 27001-2013 (12.1.1) for additional guidance.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S335", "Document operating procedures and make them available to all users who need them. See ISO 27001-2013 (12.1.1) for additional guidance.");
                    break;
                case "Document information security incident management procedures. See ISO 27001-2013 (16) for additional guidance.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S336", "Document information security incident management procedures. See ISO 27001-2013 (16) for additional guidance.");
                    break;
                case "Document information security continuity as part of the business continuity plan.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S337", "Document information security continuity as part of the business continuity plan.");
                    break;
                case "Implement adequate redundancies in information processing facilities to meet availability requirements.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S338", "Implement adequate redundancies in information processing facilities to meet availability requirements.");
                    break;
                case "Enable auditing of all actions taken by any individual with root or administrative privileges.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S339", "Enable auditing of all actions taken by any individual with root or administrative privileges.");
                    break;
                case "Enable auditing of changes to account identification and authentication mechanisms.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S340", "Enable auditing of changes to account identification and authentication mechanisms.");
                    break;
                // "Attach documentation if applicable" (S341) has no full stop. Many prompts above
                // end with the same words plus a full stop, but they are matched only as part of
                // their whole sentence.
                case "Attach documentation if applicable":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S341", "Attach documentation if applicable");
                    break;

                // Issue descriptions from S345 on begin with a regulation or clause reference,
                // then two spaces, a dash and a space. A caller that builds this prefix with one
                // space before the dash does not match. The English text passed to the lookup
                // keeps the two spaces.
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 5  - GDPR lists a set of guiding principles relating to the processing of personal data. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these principles.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S345", "GDPR REGULATION (EU) 2016/679 ARTICLE 5  - GDPR lists a set of guiding principles relating to the processing of personal data. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these principles.");
                    break;
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 6  - GDPR requires that all processing of personal data be minimal and be related only to the intended purpose. Some processing of personal data was indicated to be non-minimal in the GDPR Compliance Questionnaire.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S346", "GDPR REGULATION (EU) 2016/679 ARTICLE 6  - GDPR requires that all processing of personal data be minimal and be related only to the intended purpose. Some processing of personal data was indicated to be non-minimal in the GDPR Compliance Questionnaire.");
                    break;
                // The Article 6 and 7 descriptions (S346, S347) differ from the Article 6
                // description S416 further down. The whole sentence decides the key, not the
                // article number.
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 7  - GDPR requires that all processing of personal data have explicit consent. Some processing of personal data was indicated to not have consent in the GDPR Compliance Questionnaire.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S347", "GDPR REGULATION (EU) 2016/679 ARTICLE 7  - GDPR requires that all processing of personal data have explicit consent. Some processing of personal data was indicated to not have consent in the GDPR Compliance Questionnaire.");
                    break;
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 8  - GDPR requires that all processing of personal data from minors has explicit parent consent.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S348", "GDPR REGULATION (EU) 2016/679 ARTICLE 8  - GDPR requires that all processing of personal data from minors has explicit parent consent.");
                    break;
                // S349 refers to the privacy policy checklist above (S213 to S225). The connection
                // is only in the wording; nothing in this method links the two.
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 13  - GDPR lists a set of requirements for information that should be presented to the data subject where personal data is collected. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these required elements in the Privacy Policy.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S349", "GDPR REGULATION (EU) 2016/679 ARTICLE 13  - GDPR lists a set of requirements for information that should be presented to the data subject where personal data is collected. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of these required elements in the Privacy Policy.");
                    break;
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 28  - GDPR requires that all processors and sub-processors of personal data from a natural person from the European Union agree to comply with the principles and standards for data protection of GDPR. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of the listed processors regarding contractual obligations to comply with GDPR.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S350", "GDPR REGULATION (EU) 2016/679 ARTICLE 28  - GDPR requires that all processors and sub-processors of personal data from a natural person from the European Union agree to comply with the principles and standards for data protection of GDPR. A response of 'no' was provided in the GDPR Compliance Questionnaire to one or more of the listed processors regarding contractual obligations to comply with GDPR.");
                    break;
                // S351 and S352 both begin "ISO 27001-2013 (5.1.2)  -" but continue differently.
                // Matching uses the complete string, so each gets its own key.
                case "ISO 27001-2013 (5.1.2)  - GDPR and ISO 27001 requires Security Policies and Procedures to be reviewed at regular intervals or when significant changes occur. Although not specifically stated, it is highly recommended that you review your policies at least once a year. The last review date was longer than one year ago.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S351", "ISO 27001-2013 (5.1.2)  - GDPR and ISO 27001 requires Security Policies and Procedures to be reviewed at regular intervals or when significant changes occur. Although not specifically stated, it is highly recommended that you review your policies at least once a year. The last review date was longer than one year ago.");
                    break;
                case "ISO 27001-2013 (5.1.2)  - ISO 27001 requires contacts with relevant authorities be maintained. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of contact with authorities or did not provide attached documentation.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S352", "ISO 27001-2013 (5.1.2)  - ISO 27001 requires contacts with relevant authorities be maintained. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of contact with authorities or did not provide attached documentation.");
                    break;
                case "ISO 27001-2013 (6.1.4)  - ISO 27001 suggests the maintenance of contacts with special interest groups and information security-related professional organisations to stay up to date with relevant security information.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S353", "ISO 27001-2013 (6.1.4)  - ISO 27001 suggests the maintenance of contacts with special interest groups and information security-related professional organisations to stay up to date with relevant security information.");
                    break;
                // This variant has two spaces after "addressed." and the next has one; both map to
                // S354. The English text handed to the lookup uses the single-spaced form.
                case "ISO 27001-2013 (6.1.5)  - ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed.  The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S354", "ISO 27001-2013 (6.1.5)  - ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed. The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.");
                    break;
                // This is the single-spaced twin of S354.
                case "ISO 27001-2013 (6.1.5)  - ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed. The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S354", "ISO 27001-2013 (6.1.5)  - ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed. The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.");
                    break;
                case "ISO 27001-2013 (7.1.1)  - ISO 27001 requires that background checks be performed on all employees prior to employment. The ISO 27001 Compliance Questionnaire indicates that background checks are not performed on all employees.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S355", "ISO 27001-2013 (7.1.1)  - ISO 27001 requires that background checks be performed on all employees prior to employment. The ISO 27001 Compliance Questionnaire indicates that background checks are not performed on all employees.");
                    break;
                case "ISO 27001-2013 (7.1.2)  - ISO 27001 requires the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements. The ISO 27001 Compliance Questionnaire indicates that requirements for the terms and conditions of employment are not reflected in contractual agreements with employees and contractors.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S356", "ISO 27001-2013 (7.1.2)  - ISO 27001 requires the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements. The ISO 27001 Compliance Questionnaire indicates that requirements for the terms and conditions of employment are not reflected in contractual agreements with employees and contractors.");
                    break;
                case "ISO 27001-2013 (7.2.2)  - ISO 27001 requires that all employees and contractors, if relevant, receive awareness education and training and regular updates of security policies and procedures. The ISO 27001 Compliance Questionnaire indicates that documentation that all employees have received information security awareness training is not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S357", "ISO 27001-2013 (7.2.2)  - ISO 27001 requires that all employees and contractors, if relevant, receive awareness education and training and regular updates of security policies and procedures. The ISO 27001 Compliance Questionnaire indicates that documentation that all employees have received information security awareness training is not available.");
                    break;
                case "ISO 27001-2013 (7.3.1)  - ISO 27001 requires a terminated employee's on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements, be communicated as part of a formal termination process. The ISO 27001 Compliance Questionnaire indicates that a documented off-boarding process is not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S358", "ISO 27001-2013 (7.3.1)  - ISO 27001 requires a terminated employee's on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements, be communicated as part of a formal termination process. The ISO 27001 Compliance Questionnaire indicates that a documented off-boarding process is not available.");
                    break;
                case "ISO 27001-2013 (8.2.2)  - ISO 27001 requires a documented information labelling process. The ISO 27001 Compliance Questionnaire indicates that a documented information labelling process is not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S359", "ISO 27001-2013 (8.2.2)  - ISO 27001 requires a documented information labelling process. The ISO 27001 Compliance Questionnaire indicates that a documented information labelling process is not available.");
                    break;
                // The media transfer and source code descriptions (S360, S361) correspond to the
                // questionnaire checklists at S125 to S130 and S141 to S149. Their wording is
                // independent, and each is matched on its own.
                case "ISO 27001-2013 (8.3.3)  - ISO 27001 requires that media containing sensitive information be protected during transport. The ISO 27001 Compliance Questionnaire indicates that some best practices are not adhered to.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S360", "ISO 27001-2013 (8.3.3)  - ISO 27001 requires that media containing sensitive information be protected during transport. The ISO 27001 Compliance Questionnaire indicates that some best practices are not adhered to.");
                    break;
                case "ISO 27001-2013 (9.4.5)  - ISO 27001 requires controls regarding access to program source code. The ISO 27001 Compliance Questionnaire indicates that some controls are not adhered to.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S361", "ISO 27001-2013 (9.4.5)  - ISO 27001 requires controls regarding access to program source code. The ISO 27001 Compliance Questionnaire indicates that some controls are not adhered to.");
                    break;
                case "ISO 27001-2013 (10.1)  - ISO 27001 requires a documented cryptographic control procedure which includes key management. The ISO 27001 Compliance Questionnaire indicates lack of a documented cryptographic control procedure.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S362", "ISO 27001-2013 (10.1)  - ISO 27001 requires a documented cryptographic control procedure which includes key management. The ISO 27001 Compliance Questionnaire indicates lack of a documented cryptographic control procedure.");
                    break;
                // This prefix is written "ISO 27001 - 2013" with spaces around the dash, unlike
                // the "ISO 27001-2013" prefixes around it. It matches only that spacing.
                case "ISO 27001 - 2013 (8.3.1)  - ISO 27001 defines several controls to protect the physical environment, media, and computing facilities from unauthorised physical access. Issues were found during the walk-through of the physical environment and documented in the Site Walkthrough Checklist.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S363", "ISO 27001 - 2013 (8.3.1)  - ISO 27001 defines several controls to protect the physical environment, media, and computing facilities from unauthorised physical access. Issues were found during the walk-through of the physical environment and documented in the Site Walkthrough Checklist.");
                    break;
                // The S364 label reads "ISO 27001 that requires" exactly. A caller sending the
                // wording without "that" does not match.
                case "ISO 27001-2013 (12.1.1)  - ISO 27001 that requires operating procedures for information processing be documented and made available to all users who need them. The ISO 27001 Compliance Questionnaire indicates that documented operating procedures are not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S364", "ISO 27001-2013 (12.1.1)  - ISO 27001 that requires operating procedures for information processing be documented and made available to all users who need them. The ISO 27001 Compliance Questionnaire indicates that documented operating procedures are not available.");
                    break;
                // S365 cites clause 16. The S426 label further down has the same body under
                // "(17.1)". They are separate keys because the prefixes differ.
                case "ISO 27001-2013 (16)  - ISO 27001 requires documented procedures for information security incident management, including procedures for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S365", "ISO 27001-2013 (16)  - ISO 27001 requires documented procedures for information security incident management, including procedures for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.");
                    break;
                case "ISO 27001-2013 (17.1)  - ISO 27001 requires documented procedures for information security continuity be part of a documented business continuity process. A documented business continuity plan that includes information security continuity is not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S366", "ISO 27001-2013 (17.1)  - ISO 27001 requires documented procedures for information security continuity be part of a documented business continuity process. A documented business continuity plan that includes information security continuity is not available.");
                    break;
                case "ISO 27001-2013 (17.2.1)  - ISO 27001 requires adequate redundancies in information processing facilities to meet availability requirements. The ISO 27001 Compliance Questionnaire indicates inadequate redundancies in information processing facilities.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S367", "ISO 27001-2013 (17.2.1)  - ISO 27001 requires adequate redundancies in information processing facilities to meet availability requirements. The ISO 27001 Compliance Questionnaire indicates inadequate redundancies in information processing facilities.");
                    break;
                // S368 to S370 all cite 9.4.3 and state password lockout and history rules. The
                // numbers in the text (six attempts, 30 minutes, last four passwords) are just
                // wording, and the lookup does not compute them.
                case "ISO 27001-2013 (9.4.3)  - Limit repeated access attempts by locking out the user ID after not more than six attempts.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S368", "ISO 27001-2013 (9.4.3)  - Limit repeated access attempts by locking out the user ID after not more than six attempts.");
                    break;
                case "ISO 27001-2013 (9.4.3)  - Account lockout duration not set to a minimum of 30 minutes or until an administrator enables the user ID.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S369", "ISO 27001-2013 (9.4.3)  - Account lockout duration not set to a minimum of 30 minutes or until an administrator enables the user ID.");
                    break;
                case "ISO 27001-2013 (9.4.3)  - Passwords/phrases must not be the same as the last four passwords/phrases.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S370", "ISO 27001-2013 (9.4.3)  - Passwords/phrases must not be the same as the last four passwords/phrases.");
                    break;
                // S371 is one of several 12.2.1 descriptions (S371, S399, S400, S401, S425). Each
                // is a distinct sentence and key.
                case "ISO 27001-2013 (12.2.1)  - Out-of-date definitions may not properly protect a computer from attacks by malicious software.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S371", "ISO 27001-2013 (12.2.1)  - Out-of-date definitions may not properly protect a computer from attacks by malicious software.");
                    break;
                case "ISO 27001-2013 (13.1.1)  - Web access should be restricted to what is necessary. \u00A0Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S372", "ISO 27001-2013 (13.1.1)  - Web access should be restricted to what is necessary. Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).");
                    break;
                // This is the ordinary-space twin of S372.
                case "ISO 27001-2013 (13.1.1)  - Web access should be restricted to what is necessary. Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S372", "ISO 27001-2013 (13.1.1)  - Web access should be restricted to what is necessary. Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).");
                    break;
                // The escaped quotes around "administrator" and "root" are literal characters in
                // the label. Callers must send straight double quotes there.
                case "ISO 27001-2013 (12.4.3)  - Accounts with increased privileges, such as the \"administrator\" or \"root\" accounts, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organisation is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S373", "ISO 27001-2013 (12.4.3)  - Accounts with increased privileges, such as the \"administrator\" or \"root\" accounts, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organisation is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.");
                    break;
                case "ISO 27001-2013 (12.4.3)  - Auditing use of and changes to identification and authentication mechanisms - including but not limited to creation of new accounts and elevation of privileges - and all changes, additions, or deletions to accounts with root or administrative privileges is required.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S374", "ISO 27001-2013 (12.4.3)  - Auditing use of and changes to identification and authentication mechanisms - including but not limited to creation of new accounts and elevation of privileges - and all changes, additions, or deletions to accounts with root or administrative privileges is required.");
                    break;
                case "ISO 27001-2013 (11.2.8)  - Automatic screen lock prevents unauthorized access when users leave their computers. Having no screen lock enabled allows unauthorized access to network resources.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S375", "ISO 27001-2013 (11.2.8)  - Automatic screen lock prevents unauthorized access when users leave their computers. Having no screen lock enabled allows unauthorized access to network resources.");
                    break;
                // S376 ends with a trailing space after "information.", and the English text
                // passed keeps it. Input without that space is not matched.
                case "ISO 27001-2013 (12.6.1)  - Medium severity internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S376", "ISO 27001-2013 (12.6.1)  - Medium severity internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ");
                    break;
                case "ISO 27001-2013 (13.2.2)  - Agreements should define the responsibilities for how information is transferred between the organisation and third parties":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S377", "ISO 27001-2013 (13.2.2)  - Agreements should define the responsibilities for how information is transferred between the organisation and third parties");
                    break;
                case "ISO 27001-2013 (12.3.1)  - Your organisation is missing an information backup policy.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S378", "ISO 27001-2013 (12.3.1)  - Your organisation is missing an information backup policy.");
                    break;
                case "ISO 27001-2013 (9.2)  - Missing documented procedure for user registration and de-registration as well as provisioning user access privileges":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S379", "ISO 27001-2013 (9.2)  - Missing documented procedure for user registration and de-registration as well as provisioning user access privileges");
                    break;
                // S380 and S381 use a different prefix pattern: "ISO 27001 (clause) - TOPIC -
                // text", with single spaces around the dashes. They match only that layout.
                case "ISO 27001 (12.3.1) - INFORMATION BACKUP - Local machines missing backup endpoint":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S380", "ISO 27001 (12.3.1) - INFORMATION BACKUP - Local machines missing backup endpoint");
                    break;
                case "ISO 27001 (14.1.2) - SECURING APPLICATIONS ON PUBLIC NETWORKS - Users must authenticate their identities":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S381", "ISO 27001 (14.1.2) - SECURING APPLICATIONS ON PUBLIC NETWORKS - Users must authenticate their identities");
                    break;
                // The stacked issue pairs resume at S385 with anti-virus and anti-spyware titles.
                // As above, the capitalised English text is passed for both casings.
                case "ANTI-VIRUS NOT TURNED ON":
                case "Anti-virus not turned on":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S385", "ANTI-VIRUS NOT TURNED ON");
                    break;
                case "ANTI-SPYWARE NOT TURNED ON":
                case "Anti-spyware not turned on":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S386", "ANTI-SPYWARE NOT TURNED ON");
                    break;
                case "ANTI-SPYWARE DEFINITIONS NOT CURRENT":
                case "Anti-spyware definitions not current":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S387", "ANTI-SPYWARE DEFINITIONS NOT CURRENT");
                    break;
                // "MANY SECURITY PATCHES MISSING" (S388) and "FEW SECURITY PATCHES MISSING" (S424)
                // are separate issues. Which one a caller sends decides the key; this method does
                // not count patches.
                case "MANY SECURITY PATCHES MISSING ON COMPUTERS":
                case "Many security patches missing on computers":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S388", "MANY SECURITY PATCHES MISSING ON COMPUTERS");
                    break;
                // This label has no sentence-case twin and is not in English. Only this exact
                // upper-case string reaches S389.
                case "ACCESSO WEB NON RISTRETTO DA DPE":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S389", "ACCESSO WEB NON RISTRETTO DA DPE");
                    break;
                case "SECURITY FEATURES NOT DOCUMENTED":
                case "Security features not documented":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S390", "SECURITY FEATURES NOT DOCUMENTED");
                    break;
                // S391 to S395 continue the stacked title pairs for accounts, password expiry and
                // vulnerability severity.
                case "POTENTIAL GENERIC ACCOUNTS FOUND":
                case "Potential generic accounts found":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S391", "POTENTIAL GENERIC ACCOUNTS FOUND");
                    break;
                case "POTENTIAL FORMER EMPLOYEE AND FORMER THIRD PARTIES WITH ENABLED ACCOUNTS":
                case "Potential former employee and former third parties with enabled accounts":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S392", "POTENTIAL FORMER EMPLOYEE AND FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
                    break;
                case "USER PASSWORD SET TO NEVER EXPIRE":
                case "User password set to never expire":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S393", "USER PASSWORD SET TO NEVER EXPIRE");
                    break;
                case "CRITICAL INTERNAL VULNERABILITIES DETECTED":
                case "Critical internal vulnerabilities detected":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S394", "CRITICAL INTERNAL VULNERABILITIES DETECTED");
                    break;
                case "MEDIUM EXTERNAL VULNERABILITIES DETECTED":
                case "Medium external vulnerabilities detected":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S395", "MEDIUM EXTERNAL VULNERABILITIES DETECTED");
                    break;
                // Descriptions S396 to S407 follow the "ISO 27001-2013 (clause)  - text" layout
                // with two spaces before the dash.
                case "ISO 27001-2013 (6.2.1)  - ISO 27001 requires Mobile Device Management (MDM) be employed to manage the risks introduced by using mobile devices. The ISO 27001 Compliance Questionnaire indicates an MDM system is not employed in your environment.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S396", "ISO 27001-2013 (6.2.1)  - ISO 27001 requires Mobile Device Management (MDM) be employed to manage the risks introduced by using mobile devices. The ISO 27001 Compliance Questionnaire indicates an MDM system is not employed in your environment.");
                    break;
                case "ISO 27001-2013 (6.2.2)  - ISO 27001 requires remote connectivity for teleworking to be secured. The ISO 27001 Compliance Questionnaire indicates that remote connectivity is not secured.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S397", "ISO 27001-2013 (6.2.2)  - ISO 27001 requires remote connectivity for teleworking to be secured. The ISO 27001 Compliance Questionnaire indicates that remote connectivity is not secured.");
                    break;
                case "ISO 27001-2013 (8.1.2)  - As part of reviewing the asset inventory, some assets were identified as not having an owner.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S398", "ISO 27001-2013 (8.1.2)  - As part of reviewing the asset inventory, some assets were identified as not having an owner.");
                    break;
                case "ISO 27001-2013 (12.2.1)  - Malware protection is required but not identified as being enabled on computers in the network.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S399", "ISO 27001-2013 (12.2.1)  - Malware protection is required but not identified as being enabled on computers in the network.");
                    break;
                case "ISO 27001-2013 (12.2.1)  - Anti-spyware definitions are not up to date and may not protect against the latest threats.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S400", "ISO 27001-2013 (12.2.1)  - Anti-spyware definitions are not up to date and may not protect against the latest threats.");
                    break;
                // "4+" in S401 is literal text. The lookup does not compute the threshold, and
                // "four or more" would not match.
                case "ISO 27001-2013 (12.2.1)  - Address patching on computers missing 4+ security patches.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S401", "ISO 27001-2013 (12.2.1)  - Address patching on computers missing 4+ security patches.");
                    break;
                case "ISO 27001-2013 (14.1.2)  - Security features for external ports using inherently unsecure protocols not documented.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S402", "ISO 27001-2013 (14.1.2)  - Security features for external ports using inherently unsecure protocols not documented.");
                    break;
                case "ISO 27001-2013 (9.4.1)  - Generic account logins were used on one or more computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment (DPE).\u00A0If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S403", "ISO 27001-2013 (9.4.1)  - Generic account logins were used on one or more computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment (DPE). If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.");
                    break;
                // S404 and S436 are near-identical wordings about 30 days of inactivity, "One or
                // more user accounts" versus "The following user accounts". They are matched and
                // keyed separately.
                case "ISO 27001-2013 (9.4.1)  - One or more user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S404", "ISO 27001-2013 (9.4.1)  - One or more user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                    break;
                case "ISO 27001-2013 (9.4.3)  - User accounts with passwords set to never expire present a risk of use by unauthorized users. They are more easily compromised than passwords that are routinely changed.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S405", "ISO 27001-2013 (9.4.3)  - User accounts with passwords set to never expire present a risk of use by unauthorized users. They are more easily compromised than passwords that are routinely changed.");
                    break;
                case "ISO 27001-2013 (12.6.1)  - Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S406", "ISO 27001-2013 (12.6.1)  - Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                    break;
                // This variant has two spaces after "possible." and the next has one. Both end
                // with a trailing space and both map to S407, with the English text passed in
                // single-spaced form.
                case "ISO 27001-2013 (12.6.1)  - Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible.  External vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S407", "ISO 27001-2013 (12.6.1)  - Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ");
                    break;
                // This is the single-spaced twin of S407.
                case "ISO 27001-2013 (12.6.1)  - Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S407", "ISO 27001-2013 (12.6.1)  - Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information. ");
                    break;
                // Titles S408, S409, S411 and S413 are stacked pairs. Recommendations S410 and
                // S412 between them are single labels.
                case "UNOWNED ASSET":
                case "Unowned Asset":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S408", "UNOWNED ASSET");
                    break;
                case "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED":
                case "Mobile Device Management (MDM) not employed":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S409", "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED");
                    break;
                case "Implement a Mobile Device Management (MDM) system to manage the risks introduced by using mobile devices.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S410", "Implement a Mobile Device Management (MDM) system to manage the risks introduced by using mobile devices.");
                    break;
                case "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED":
                case "Secure remote access method for teleworking not employed":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S411", "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED");
                    break;
                case "Implement a secure method of remote connectivity for teleworking.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S412", "Implement a secure method of remote connectivity for teleworking.");
                    break;
                case "POTENTIAL TERMINATED USERS":
                case "Potential terminated users":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S413", "POTENTIAL TERMINATED USERS");
                    break;
                // S414 uses the "ISO 27001 (clause) - TOPIC - text" layout with single spaces,
                // like S380 and S381.
                case "ISO 27001 (9.2.6) - REMOVAL OR ADJUSTMENT OF ACCESS RIGHTS - Removal or adjust access rights of former users":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S414", "ISO 27001 (9.2.6) - REMOVAL OR ADJUSTMENT OF ACCESS RIGHTS - Removal or adjust access rights of former users");
                    break;
                // S415 and S416 are the title and description for missing processing purposes.
                // S416's Article 6 text differs from S346's, so the two never collide.
                case "PROCESSING PURPOSE NOT PROVIDED":
                case "Processing purpose not provided":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S415", "PROCESSING PURPOSE NOT PROVIDED");
                    break;
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 6  - GDPR requires that all processing of personal data is necessary. No purpose was provided for the processing of some personal data.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S416", "GDPR REGULATION (EU) 2016/679 ARTICLE 6  - GDPR requires that all processing of personal data is necessary. No purpose was provided for the processing of some personal data.");
                    break;
                // Both labels pass "Designated EU Representative Not Provided" in title case, not
                // the all-capitals form used by the other pairs. So if the lookup returns its
                // third argument, this title appears in title case.
                case "DESIGNATED EU REPRESENTATIVE NOT PROVIDED":
                case "Designated EU Representative not provided":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S417", "Designated EU Representative Not Provided");
                    break;
                // S418 spells "organizations" with a z, unlike most labels here. The exact
                // spelling must come from the caller.
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 27  - GDPR requires that all organizations not established in the European Union have a designated representative within the European Union.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S418", "GDPR REGULATION (EU) 2016/679 ARTICLE 27  - GDPR requires that all organizations not established in the European Union have a designated representative within the European Union.");
                    break;
                case "Establish a designated representative within the European Union and provide their name and contact information in the GDPR Compliance Questionnaire.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S419", "Establish a designated representative within the European Union and provide their name and contact information in the GDPR Compliance Questionnaire.");
                    break;
                // Titles and descriptions for unauthorised users (S420, S421) and critical
                // external vulnerabilities (S422, S423) follow the same pairing: a stacked title,
                // then a single description label.
                case "UNAUTHORISED USER":
                case "Unauthorised user":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S420", "UNAUTHORISED USER");
                    break;
                case "ISO 27001-2013 (9.2.5)  - As part of reviewing the user access, some users were identified as unauthorised.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S421", "ISO 27001-2013 (9.2.5)  - As part of reviewing the user access, some users were identified as unauthorised.");
                    break;
                case "CRITICAL EXTERNAL VULNERABILITIES DETECTED":
                case "Critical external vulnerabilities detected":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S422", "CRITICAL EXTERNAL VULNERABILITIES DETECTED");
                    break;
                case "ISO 27001-2013 (12.6.1)  - Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S423", "ISO 27001-2013 (12.6.1)  - Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                    break;
                // Few-patch texts take S424 and S425. "3 or less" is literal text in the label.
                case "FEW SECURITY PATCHES MISSING ON COMPUTERS":
                case "Few security patches missing on computers":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S424", "FEW SECURITY PATCHES MISSING ON COMPUTERS");
                    break;
                case "ISO 27001-2013 (12.2.1)  - Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S425", "ISO 27001-2013 (12.2.1)  - Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.");
                    break;
                // S426 repeats S365's body under "(17.1)". Whichever prefix the caller sends
                // decides the key.
                case "ISO 27001-2013 (17.1)  - ISO 27001 requires documented procedures for information security incident management, including procedures for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S426", "ISO 27001-2013 (17.1)  - ISO 27001 requires documented procedures for information security incident management, including procedures for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.");
                    break;
                // S427 ends in a trailing space after "guidance.", and the English text passed
                // keeps it. The similar S336 text cites "(16)" and has no trailing space.
                case "Document information security incident management procedures. See ISO 27001-2013 (17) for additional guidance. ":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S427", "Document information security incident management procedures. See ISO 27001-2013 (17) for additional guidance. ");
                    break;
                case "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorised access and the spread of malicious software. Many is defined as missing three or more patches.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S428", "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.");
                    break;
                // Former third party titles and descriptions run from S429 to S436, in the same
                // title-then-description pattern.
                case "FORMER THIRD PARTIES WITH ENABLED ACCOUNTS":
                case "Former third parties with enabled accounts":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S429", "FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
                    break;
                case "ISO 27001-2013 (9.4.1)  - Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former third parties were identified. These accounts should be disabled or removed.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S430", "ISO 27001-2013 (9.4.1)  - Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former third parties were identified. These accounts should be disabled or removed.");
                    break;
                // Excessive login failure texts are S431 and S432. The S432 label contains escaped
                // quotes around "brute force".
                case "EXCESSIVE LOGIN FAILURES":
                case "Excessive login failures":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S431", "EXCESSIVE LOGIN FAILURES");
                    break;
                case "ISO 27001-2013 (12.4.1)  - Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S432", "ISO 27001-2013 (12.4.1)  - Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.");
                    break;
                case "THIRD-PARTY ACCESS SHOULD BE DISABLED WHEN NOT IN USE":
                case "Third-party access should be disabled when not in use":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S433", "THIRD-PARTY ACCESS SHOULD BE DISABLED WHEN NOT IN USE");
                    break;
                // The S434 label has two spaces before the dash, while the English text passed has
                // one. The key is chosen by the two-space label only.
                case "ISO 27001-2013 (9.4.1)  - Third-party user accounts with access rights to the Data Processing Environment and/or system components must be disabled when not in use.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S434", "ISO 27001-2013 (9.4.1) - Third-party user accounts with access rights to the Data Processing Environment and/or system components must be disabled when not in use.");
                    break;
                case "POTENTIAL FORMER THIRD PARTIES WITH ENABLED ACCOUNTS":
                case "Potential former third parties with enabled accounts":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S435", "POTENTIAL FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
                    break;
                case "ISO 27001-2013 (9.4.1)  - The following user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S436", "ISO 27001-2013 (9.4.1)  - The following user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                    break;
                // The last categoryResx-based pair is S437 and S438, for a missing business
                // justification for external ports.
                case "BUSINESS JUSTIFICATION FOR EXTERNAL PORT MISSING":
                case "Business justification for external port missing":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S437", "BUSINESS JUSTIFICATION FOR EXTERNAL PORT MISSING");
                    break;
                case "ISO 27001-2013 (14.1.2)  - A business justification is required for all external ports.":
                    new_reportText = IL8NHelper._getstring(categoryResx, "S438", "ISO 27001-2013 (14.1.2)  - A business justification is required for all external ports.");
                    break;
                
                // From here on the category is the literal "Issue", not categoryResx, so
                // GetSurveyName's choice has no effect on these texts. The capitalised label
                // uppercases the lookup result with ToUpper, which follows the current culture's
                // casing rules. That lets the resource hold a single sentence-case entry under
                // S705 for both labels.
                case "CONSENT NOT PROVIDED FOR THE COLLECTION OF SPECIAL CATEGORIES OF PERSONAL DATA":
                    new_reportText = IL8NHelper._getstring("Issue", "S705", "Consent not provided for the collection of special categories of personal data");
                    new_reportText = new_reportText.ToUpper();
                    break;
                // The sentence-case label returns the S705 result as is. The two labels therefore
                // differ only in casing, not in wording. If the lookup returns its English
                // argument, the results are the label texts themselves.
                case "Consent not provided for the collection of special categories of personal data":
                    new_reportText = IL8NHelper._getstring("Issue", "S705", "Consent not provided for the collection of special categories of personal data");
                    break;
                // The description is built from two lookups in the "Issue" category: the heading,
                // uppercased, then " - ", then the sentence. If both lookups return their English
                // arguments, the result is "GDPR REGULATION (EU) 2016/679 ARTICLE 9 - PROCESSING
                // OF SPECIAL CATEGORIES OF PERSONAL DATA - GDPR requires that all processing of
                // special categories of personal data has explicit consent." This differs from the
                // label, which has two spaces before its dash and no heading.
                case "GDPR REGULATION (EU) 2016/679 ARTICLE 9  - GDPR requires that all processing of special categories of personal data has explicit consent.":
                    // Variables declared in a switch section are in scope across the whole switch
                    // block. The names x1 and x2 therefore cannot be declared again in another
                    // case. If a lookup returned null, the ToUpper call below would throw.
                    string x1 = IL8NHelper._getstring("Issue", "708", "GDPR Regulation (EU) 2016/679 Article 9 - Processing of special categories of personal data");
                    string x2 = IL8NHelper._getstring("Issue", "S706", "GDPR requires that all processing of special categories of personal data has explicit consent.");
                    new_reportText = x1.ToUpper() + " - " + x2;
                    break;
            }

            // After a normal return the shared field holds this fixed category, not the survey's.
            // Code in the partial class that reads categoryResx later sees this value until the
            // next call sets it again. No try/finally surrounds the switch, so this reset runs
            // only when every lookup above returns normally.
            categoryResx = "Survey Results Docx New";
            // The value is the lookup result for a matched label, the input for unmatched text
            // when outputResults is true, or "" when it is false.
            return new_reportText;
        }
    }
}
