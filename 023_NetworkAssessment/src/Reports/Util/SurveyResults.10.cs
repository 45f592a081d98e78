/*
 * Turns the fixed English strings of survey report documents into localized text by choosing a
 * resource category for each survey and looking each known string up under a short key.
 * Translations is the entry point: it drops empty input, picks a per-survey method by exact survey
 * name, and passes the text of any unrecognised survey through unchanged. Each per-survey method
 * calls GetSurveyName, which stores the chosen category in the shared static categoryResx and
 * returns it. The method then matches the text against its known labels and asks
 * IL8NHelper._getstring for the string under that category and key. Before returning, each
 * per-survey method sets categoryResx back to "Survey Results Docx New", the same value
 * GetSurveyName uses for unknown surveys.
 */
using System;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Maps a survey's display name to the resource category its strings are stored under,
        /// using an exact, case-sensitive match. Besides returning the category, it writes it to
        /// the static categoryResx field, which the per-survey methods then pass to
        /// IL8NHelper._getstring. Unmatched names get the default category; for example "nist asset
        /// inventory worksheet" in lower case falls to the default, because the case labels are
        /// capitalised.
        /// </summary>
        public static string GetSurveyName(string surveyName)
        {
            switch (surveyName)
            {
                // Eight of the nine unprefixed survey names get a "GDPR " prefix on their
                // category; for example "Asset Inventory Worksheet" becomes "GDPR Asset Inventory
                // Worksheet".
                case "User Access Review Worksheet":
                    categoryResx = "GDPR User Access Review Worksheet";
                    break;
                case "Site Walkthrough Checklist":
                    categoryResx = "GDPR Site Walkthrough Checklist";
                    break;
                case "Personal Data Validation Worksheet":
                    categoryResx = "GDPR Personal Data Validation Worksheet";
                    break;
                case "Personal Data Scan System Selection Worksheet":
                    categoryResx = "GDPR Personal Data Scan System Selection Worksheet";
                    break;
                case "ISO 27001 Compliance Questionnaire":
                    categoryResx = "GDPR ISO 27001 Compliance Questionnaire";
                    break;
                // This name already starts with "GDPR", so its category is the name itself rather
                // than a doubled prefix.
                case "GDPR Compliance Questionnaire":
                    categoryResx = "GDPR Compliance Questionnaire";
                    break;
                case "External Port Use Worksheet":
                    categoryResx = "GDPR External Port Use Worksheet";
                    break;
                case "Asset Inventory Worksheet":
                    categoryResx = "GDPR Asset Inventory Worksheet";
                    break;
                case "Compensating Control Worksheet":
                    categoryResx = "GDPR Compensating Control Worksheet";
                    break;
                // The NIST surveys already carry their prefix, and all but the last map to a
                // category with exactly the same name.
                case "NIST Asset Inventory Worksheet":
                    categoryResx = "NIST Asset Inventory Worksheet";
                    break;
                case "NIST User Access Review Worksheet":
                    categoryResx = "NIST User Access Review Worksheet";
                    break;
                case "NIST External Information System Worksheet":
                    categoryResx = "NIST External Information System Worksheet";
                    break;
                case "NIST CSF Identify Worksheet":
                    categoryResx = "NIST CSF Identify Worksheet";
                    break;
                case "NIST CSF Protect Worksheet":
                    categoryResx = "NIST CSF Protect Worksheet";
                    break;
                case "NIST CSF Detect Worksheet":
                    categoryResx = "NIST CSF Detect Worksheet";
                    break;
                case "NIST CSF Respond Worksheet":
                    categoryResx = "NIST CSF Respond Worksheet";
                    break;
                case "NIST CSF Recover Worksheet":
                    categoryResx = "NIST CSF Recover Worksheet";
                    break;
                // This is the only NIST case whose category differs from its name: the survey name
                // lacks "CSF", but its strings are looked up under "NIST CSF Antivirus
                // Verification Worksheet".
                case "NIST Antivirus Verification Worksheet":
                    categoryResx = "NIST CSF Antivirus Verification Worksheet";
                    break;
                // A null name also ends up here, because a null string matches none of the
                // constant case labels.
                default:
                    categoryResx = "Survey Results Docx New";
                    break;
            }

            // At this point the returned value and the static field hold the same string, so code
            // reading either one sees the category just chosen.
            return categoryResx;
        }

        /// <summary>
        /// Translates one piece of report text for a given survey. Null or empty text yields ""
        /// whatever outputResults says. For a recognised survey name, the result is whatever that
        /// survey's method returns. For any other name, the text comes back unchanged, so
        /// outputResults has no effect there. The names in this chain match the cases in
        /// GetSurveyName one for one, which is how each per-survey method below finds its category.
        /// </summary>
        public static string Translations(string surveyName, string reportText, bool outputResults = true)
        {
            // Every branch of the chain below assigns stResult, so this initial empty value is
            // never the one returned.
            var stResult = "";

            // Because of this early return, the per-survey methods never receive null or empty
            // text through this path.
            if (string.IsNullOrEmpty(reportText)) return "";

            var ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            var ti = ci.TextInfo;

            var s = ti.ToTitleCase(reportText.ToLower());

            // Survey names are compared with ordinal, case-sensitive equality, so "external port
            // use worksheet" falls through to the final else and is returned untranslated.
            if (surveyName == "External Port Use Worksheet")
            {
                // Each branch passes surveyName on unchanged; the called method hands it to
                // GetSurveyName to choose its resource category.
                stResult = TranslationsExternalPortUseWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "User Access Review Worksheet")
            {
                stResult = TranslationsUserAccessReviewWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "Asset Inventory Worksheet")
            {
                stResult = TranslationsAssetInventoryWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "Site Walkthrough Checklist")
            {
                stResult = TranslationsSiteWalkthroughChecklist(surveyName, reportText, outputResults);
            }
            else if (surveyName == "Personal Data Scan System Selection Worksheet")
            {
                stResult = TranslationsPersonalDataScanSystemSelectionWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "Personal Data Validation Worksheet")
            {
                stResult = TranslationsPersonalDataValidationWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "ISO 27001 Compliance Questionnaire")
            {
                stResult = TranslationsISO27001ComplianceQuestionnaire(surveyName, reportText, outputResults);
            }
            else if (surveyName == "GDPR Compliance Questionnaire")
            {
                stResult = TranslationsGDPRComplianceQuestionnaire(surveyName, reportText, outputResults);
            }
            else if (surveyName == "Compensating Control Worksheet")
            {
                stResult = TranslationsCompensatingControlWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST User Access Review Worksheet")
            {
                stResult = TranslationsNistUserAccessReviewWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST Asset Inventory Worksheet")
            {
                stResult = TranslationsNistAssetInventoryWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST External Information System Worksheet")
            {
                stResult = TranslationsNistExternalInformationSystemWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST CSF Identify Worksheet")
            {
                stResult = TranslationsNistIdentifyWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST CSF Protect Worksheet")
            {
                stResult = TranslationsNistProtectWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST CSF Detect Worksheet")
            {
                stResult = TranslationsNistDetectWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST CSF Respond Worksheet")
            {
                stResult = TranslationsNistRespondWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST CSF Recover Worksheet")
            {
                stResult = TranslationsNistRecoverWorksheet(surveyName, reportText, outputResults);
            }
            else if (surveyName == "NIST Antivirus Verification Worksheet")
            {
                // Through GetSurveyName, this survey's strings come from the "NIST CSF Antivirus
                // Verification Worksheet" category even though the survey name lacks "CSF".
                stResult = TranslationsNistAntivirusVerificationWorksheet(surveyName, reportText, outputResults);
            }
            else
            {
                // Unknown surveys bypass both the category lookup and outputResults: the text is
                // returned exactly as given, and categoryResx is not touched.
                stResult = reportText;
            }

            return stResult;
        }
        /// <summary>
        /// Translates the known labels of the external port worksheet. Every per-survey method
        /// below follows the same flow: set the category, seed the result, match the text, then
        /// reset the category. Keys S1 to S8 are meaningful only within this survey's category; the
        /// same key in another category names a different string. For example, "Yes" is S7 here but
        /// S16 in the user access worksheet.
        /// </summary>
        public static string TranslationsExternalPortUseWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // This must run before the switch, because every lookup below reads categoryResx; for
            // this survey the value becomes "GDPR External Port Use Worksheet".
            categoryResx = GetSurveyName(surveyName);
            var result = reportText;
            // With outputResults false, text that matches no label below comes back as "", while a
            // matched label is still translated. For example, "443" yields "", but "Yes" still
            // yields the looked-up string.
            if (!outputResults) result = "";
            // Labels match only on the exact English wording, including case and punctuation. When
            // this method is called directly with a null reportText, no case matches, so it
            // returns null if outputResults is true and "" if it is false.
            switch (reportText)
            {
                case "Port Use and Security Review":
                    // The third argument repeats the English label that selected this case, so
                    // each case pairs one key with the exact text it translates.
                    result = IL8NHelper._getstring(categoryResx, "S1", "Port Use and Security Review");
                    break;
                // The whole introductory paragraph is a single case label. Text that differs from
                // it by even one character gets no lookup and is handled like any other unmatched
                // text.
                case "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.":
                    result = IL8NHelper._getstring(categoryResx, "S2", "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.");
                    break;
                case "Port":
                    result = IL8NHelper._getstring(categoryResx, "S3", "Port");
                    break;
                case "Business Justification":
                    result = IL8NHelper._getstring(categoryResx, "S4", "Business Justification");
                    break;
                case "Protocol Secure":
                    result = IL8NHelper._getstring(categoryResx, "S5", "Protocol Secure");
                    break;
                case "Security Feature Documented":
                    result = IL8NHelper._getstring(categoryResx, "S6", "Security Feature Documented");
                    break;
                case "Yes":
                    result = IL8NHelper._getstring(categoryResx, "S7", "Yes");
                    break;
                case "No":
                    result = IL8NHelper._getstring(categoryResx, "S8", "No");
                    break;
            }
            // Restores the default category so that code reading categoryResx after this call does
            // not see this survey's category. This runs only on a normal return; nothing here
            // catches an exception from _getstring, so a throw would leave this survey's category
            // in the field.
            categoryResx = "Survey Results Docx New";
            return result;
        }

        /// <summary>
        /// Same flow for the GDPR user access review, which uses keys S1 to S20. Its labels use
        /// British spelling ("Authorised", "organisation"), while the NIST variant below uses "z",
        /// so each method matches only its own survey's wording.
        /// </summary>
        public static string TranslationsUserAccessReviewWorksheet(string surveyName, string reportText, bool outputResults)
        {
            categoryResx = GetSurveyName(surveyName);
            var result = reportText;
            if (!outputResults) result = "";
            switch (reportText)
            {
                case "User Access Review":
                    result = IL8NHelper._getstring(categoryResx, "S1", "User Access Review");
                    break;
                // The introductory paragraph is looked up under S2 here; the NIST method uses a
                // different key for its longer paragraph.
                case "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.":
                    result = IL8NHelper._getstring(categoryResx, "S2", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.");
                    break;
                case "No Domain":
                    result = IL8NHelper._getstring(categoryResx, "S3", "No Domain");
                    break;
                case "User Name":
                    result = IL8NHelper._getstring(categoryResx, "S4", "User Name");
                    break;
                case "Display Name":
                    result = IL8NHelper._getstring(categoryResx, "S5", "Display Name");
                    break;
                case "Privileged (Administrator) Account":
                    result = IL8NHelper._getstring(categoryResx, "S6", "Privileged (Administrator) Account");
                    break;
                case "Last Login":
                    result = IL8NHelper._getstring(categoryResx, "S7", "Last Login");
                    break;
                case "Account Type":
                    result = IL8NHelper._getstring(categoryResx, "S8", "Account Type");
                    break;
                // The six account-type options, from Current User to System Account, take
                // consecutive keys S9 to S14.
                case "Current User":
                    result = IL8NHelper._getstring(categoryResx, "S9", "Current User");
                    break;
                case "Current Third Party":
                    result = IL8NHelper._getstring(categoryResx, "S10", "Current Third Party");
                    break;
                case "Former User":
                    result = IL8NHelper._getstring(categoryResx, "S11", "Former User");
                    break;
                case "Former Third Party":
                    result = IL8NHelper._getstring(categoryResx, "S12", "Former Third Party");
                    break;
                case "Service Account":
                    result = IL8NHelper._getstring(categoryResx, "S13", "Service Account");
                    break;
                case "System Account":
                    result = IL8NHelper._getstring(categoryResx, "S14", "System Account");
                    break;
                // Only the British spelling matches here; "Is this Account Authorized?" sent to
                // this method is not translated.
                case "Is this Account Authorised?":
                    result = IL8NHelper._getstring(categoryResx, "S15", "Is this Account Authorised?");
                    break;
                // In this category, Yes and No are S16 and S17, following the account-type
                // options.
                case "Yes":
                    result = IL8NHelper._getstring(categoryResx, "S16", "Yes");
                    break;
                case "No":
                    result = IL8NHelper._getstring(categoryResx, "S17", "No");
                    break;
                case "Not Specified":
                    result = IL8NHelper._getstring(categoryResx, "S18", "Not Specified");
                    break;
                // The topic-specification heading and its question close the list at S19 and S20.
                case "Topic Specification":
                    result = IL8NHelper._getstring(categoryResx, "S19", "Topic Specification");
                    break;
                case "Has your organisation specified what topics this worksheet has?":
                    result = IL8NHelper._getstring(categoryResx, "S20", "Has your organisation specified what topics this worksheet has?");
                    break;
            }
            categoryResx = "Survey Results Docx New";
            return result;
        }

        /// <summary>
        /// NIST counterpart of the user access review. It uses the same keys as the GDPR method for
        /// most shared labels but reads them from the "NIST User Access Review Worksheet" category.
        /// It adds a criticality column whose labels take S21 to S25.
        /// </summary>
        public static string TranslationsNistUserAccessReviewWorksheet(string surveyName, string reportText, bool outputResults)
        {
            categoryResx = GetSurveyName(surveyName);
            var result = reportText;
            if (!outputResults) result = "";
            switch (reportText)
            {
                case "User Access Review":
                    result = IL8NHelper._getstring(categoryResx, "S1", "User Access Review");
                    break;
                // This paragraph also mentions criticality classification and is looked up under
                // S29, not S2 as in the GDPR method. As a result, the NIST category's S2 entry is
                // never requested from here.
                case "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized and component criticality classification.":
                    result = IL8NHelper._getstring(categoryResx, "S29", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized and component criticality classification.");
                    break;
                case "No Domain":
                    result = IL8NHelper._getstring(categoryResx, "S3", "No Domain");
                    break;
                case "User Name":
                    result = IL8NHelper._getstring(categoryResx, "S4", "User Name");
                    break;
                case "Display Name":
                    result = IL8NHelper._getstring(categoryResx, "S5", "Display Name");
                    break;
                case "Privileged (Administrator) Account":
                    result = IL8NHelper._getstring(categoryResx, "S6", "Privileged (Administrator) Account");
                    break;
                case "Last Login":
                    result = IL8NHelper._getstring(categoryResx, "S7", "Last Login");
                    break;
                case "Account Type":
                    result = IL8NHelper._getstring(categoryResx, "S8", "Account Type");
                    break;
                case "Current User":
                    result = IL8NHelper._getstring(categoryResx, "S9", "Current User");
                    break;
                case "Current Third Party":
                    result = IL8NHelper._getstring(categoryResx, "S10", "Current Third Party");
                    break;
                case "Former User":
                    result = IL8NHelper._getstring(categoryResx, "S11", "Former User");
                    break;
                case "Former Third Party":
                    result = IL8NHelper._getstring(categoryResx, "S12", "Former Third Party");
                    break;
                case "Service Account":
                    result = IL8NHelper._getstring(categoryResx, "S13", "Service Account");
                    break;
                case "System Account":
                    result = IL8NHelper._getstring(categoryResx, "S14", "System Account");
                    break;
                // Matches only the American spelling, so the GDPR wording "Authorised" passes
                // through this method untranslated.
                case "Is this Account Authorized?":
                    result = IL8NHelper._getstring(categoryResx, "S15", "Is this Account Authorized?");
                    break;
                case "Yes":
                    result = IL8NHelper._getstring(categoryResx, "S16", "Yes");
                    break;
                case "No":
                    result = IL8NHelper._getstring(categoryResx, "S17", "No");
                    break;
                case "Not Specified":
                    result = IL8NHelper._getstring(categoryResx, "S18", "Not Specified");
                    break;
                case "Topic Specification":
                    result = IL8NHelper._getstring(categoryResx, "S19", "Topic Specification");
                    break;
                // The "organization" spelling must match exactly; the British form from the GDPR
                // worksheet would not hit this case.
                case "Has your organization specified what topics this worksheet has?":
                    result = IL8NHelper._getstring(categoryResx, "S20", "Has your organization specified what topics this worksheet has?");
                    break;
                // The Criticality header and its four levels, Critical, High, Medium and Low, take
                // S21 to S25, after the keys shared with the GDPR layout.
                case "Criticality":
                    result = IL8NHelper._getstring(categoryResx, "S21", "Criticality");
                    break;
                case "Critical":
                    result = IL8NHelper._getstring(categoryResx, "S22", "Critical");
                    break;
                case "High":
                    result = IL8NHelper._getstring(categoryResx, "S23", "High");
                    break;
                case "Medium":
                    result = IL8NHelper._getstring(categoryResx, "S24", "Medium");
                    break;
                case "Low":
                    result = IL8NHelper._getstring(categoryResx, "S25", "Low");
                    break;
            }
            categoryResx = "Survey Results Docx New";
            return result;
        }
        /// <summary>
        /// GDPR asset inventory worksheet, using keys S1 to S29. The keys run through the headings,
        /// then the column headers, then the option values for device type, environment, backup
        /// agent, device classification, and the four disclosure levels for sensitive information.
        /// </summary>
        public static string TranslationsAssetInventoryWorksheet(string surveyName, string reportText, bool outputResults)
        {
            categoryResx = GetSurveyName(surveyName);
            var result = reportText;
            if (!outputResults) result = "";
            switch (reportText)
            {
                case "Asset Inventory":
                    result = IL8NHelper._getstring(categoryResx, "S1", "Asset Inventory");
                    break;
                case "Computer Asset Inventory":
                    result = IL8NHelper._getstring(categoryResx, "S2", "Computer Asset Inventory");
                    break;
                // The escaped quotation marks are part of the match: the caller's text must
                // contain the quotes around user workstation for this case to hit.
                case "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").":
                    result = IL8NHelper._getstring(categoryResx, "S3", "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");
                    break;
                case "Device Name":
                    result = IL8NHelper._getstring(categoryResx, "S4", "Device Name");
                    break;
                case "Device Type":
                    result = IL8NHelper._getstring(categoryResx, "S5", "Device Type");
                    break;
                case "IP Address(es)":
                    result = IL8NHelper._getstring(categoryResx, "S6", "IP Address(es)");
                    break;
                case "Operating System":
                    result = IL8NHelper._getstring(categoryResx, "S7", "Operating System");
                    break;
                case "System Description":
                    result = IL8NHelper._getstring(categoryResx, "S8", "System Description");
                    break;
                case "Asset Owner":
                    result = IL8NHelper._getstring(categoryResx, "S9", "Asset Owner");
                    break;
                case "Acceptable Use":
                    result = IL8NHelper._getstring(categoryResx, "S10", "Acceptable Use");
                    break;
                case "Environment":
                    result = IL8NHelper._getstring(categoryResx, "S11", "Environment");
                    break;
                case "Has Backup Agent":
                    result = IL8NHelper._getstring(categoryResx, "S12", "Has Backup Agent");
                    break;
                case "Device Classification":
                    result = IL8NHelper._getstring(categoryResx, "S13", "Device Classification");
                    break;
                case "Sensitive Information Classification":
                    result = IL8NHelper._getstring(categoryResx, "S14", "Sensitive Information Classification");
                    break;
                // The option values start here: device types at S15 and S16, followed by the
                // environments Development, Test and Operation at S17 to S19.
                case "Server":
                    result = IL8NHelper._getstring(categoryResx, "S15", "Server");
                    break;
                case "Workstation":
                    result = IL8NHelper._getstring(categoryResx, "S16", "Workstation");
                    break;
                case "Development":
                    result = IL8NHelper._getstring(categoryResx, "S17", "Development");
                    break;
                case "Test":
                    result = IL8NHelper._getstring(categoryResx, "S18", "Test");
                    break;
                case "Operation":
                    result = IL8NHelper._getstring(categoryResx, "S19", "Operation");
                    break;
                // Yes and No are S20 and S21 in this category, different from the keys the same
                // words use in the other worksheets.
                case "Yes":
                    result = IL8NHelper._getstring(categoryResx, "S20", "Yes");
                    break;
                case "No":
                    result = IL8NHelper._getstring(categoryResx, "S21", "No");
                    break;
                // The device classification options use British spelling, matching the GDPR
                // wording of this survey.
                case "Authorised Desktop":
                    result = IL8NHelper._getstring(categoryResx, "S22", "Authorised Desktop");
                    break;
                case "Authorised Server":
                    result = IL8NHelper._getstring(categoryResx, "S23", "Authorised Server");
                    break;
                case "Not Authorised":
                    result = IL8NHelper._getstring(categoryResx, "S24", "Not Authorised");
                    break;
                // "None" at S25 comes before the four disclosure levels, so the level keys run
                // from S26 to S29.
                case "None":
                    result = IL8NHelper._getstring(categoryResx, "S25", "None");
                    break;
                // Each disclosure level is matched in full, number and description together; a
                // cell holding only "Level 1" is not translated.
                case "Level 1 - Disclosure causes no harm":
                    result = IL8NHelper._getstring(categoryResx, "S26", "Level 1 - Disclosure causes no harm");
                    break;
                case "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience":
                    result = IL8NHelper._getstring(categoryResx, "S27", "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience");
                    break;
                case "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives":
                    result = IL8NHelper._getstring(categoryResx, "S28", "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives");
                    break;
                case "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk":
                    result = IL8NHelper._getstring(categoryResx, "S29", "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk");
                    break;
            }
            categoryResx = "Survey Results Docx New";
            return result;
        }
        /// <summary>
        /// NIST asset inventory, which follows the GDPR layout key for key up to S13. It differs in
        /// three places: Criticality replaces Sensitive Information Classification at S14, the
        /// "Authorized" options at S22 to S24 use American spelling, and the four criticality
        /// levels sit at S25 to S28 where the GDPR method has None and the disclosure levels. There
        /// is no S29 here.
        /// </summary>
        public static string TranslationsNistAssetInventoryWorksheet(string surveyName, string reportText, bool outputResults)
        {
            categoryResx = GetSurveyName(surveyName);
            var result = reportText;
            if (!outputResults) result = "";
            switch (reportText)
            {
                case "Asset Inventory":
                    result = IL8NHelper._getstring(categoryResx, "S1", "Asset Inventory");
                    break;
                case "Computer Asset Inventory":
                    result = IL8NHelper._getstring(categoryResx, "S2", "Computer Asset Inventory");
                    break;
                // Differs from the GDPR paragraph only in naming component criticality instead of
                // sensitive information classification. The key is still S3, but it is read from
                // the NIST category.
                case "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").":
                    result = IL8NHelper._getstring(categoryResx, "S3", "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");
                    break;
                case "Device Name":
                    result = IL8NHelper._getstring(categoryResx, "S4", "Device Name");
                    break;
                case "Device Type":
                    result = IL8NHelper._getstring(categoryResx, "S5", "Device Type");
                    break;
                case "IP Address(es)":
                    result = IL8NHelper._getstring(categoryResx, "S6", "IP Address(es)");
                    break;
                case "Operating System":
                    result = IL8NHelper._getstring(categoryResx, "S7", "Operating System");
                    break;
                case "System Description":
                    result = IL8NHelper._getstring(categoryResx, "S8", "System Description");
                    break;
                case "Asset Owner":
                    result = IL8NHelper._getstring(categoryResx, "S9", "Asset Owner");
                    break;
                case "Acceptable Use":
                    result = IL8NHelper._getstring(categoryResx, "S10", "Acceptable Use");
                    break;
                case "Environment":
                    result = IL8NHelper._getstring(categoryResx, "S11", "Environment");
                    break;
                case "Has Backup Agent":
                    result = IL8NHelper._getstring(categoryResx, "S12", "Has Backup Agent");
                    break;
                case "Device Classification":
                    result = IL8NHelper._getstring(categoryResx, "S13", "Device Classification");
                    break;
                // Criticality takes S14, the key that holds Sensitive Information Classification
                // in the GDPR category.
                case "Criticality":
                    result = IL8NHelper._getstring(categoryResx, "S14", "Criticality");
                    break;
                case "Server":
                    result = IL8NHelper._getstring(categoryResx, "S15", "Server");
                    break;
                case "Workstation":
                    result = IL8NHelper._getstring(categoryResx, "S16", "Workstation");
                    break;
                case "Development":
                    result = IL8NHelper._getstring(categoryResx, "S17", "Development");
                    break;
                case "Test":
                    result = IL8NHelper._getstring(categoryResx, "S18", "Test");
                    break;
                case "Operation":
                    result = IL8NHelper._getstring(categoryResx, "S19", "Operation");
                    break;
                case "Yes":
                    result = IL8NHelper._getstring(categoryResx, "S20", "Yes");
                    break;
                case "No":
                    result = IL8NHelper._getstring(categoryResx, "S21", "No");
                    break;
                // The American spellings here would not match the "Authorised" labels from the
                // GDPR worksheet, and the reverse is also true.
                case "Authorized Desktop":
                    result = IL8NHelper._getstring(categoryResx, "S22", "Authorized Desktop");
                    break;
                case "Authorized Server":
                    result = IL8NHelper._getstring(categoryResx, "S23", "Authorized Server");
                    break;
                case "Not Authorized":
                    result = IL8NHelper._getstring(categoryResx, "S24", "Not Authorized");
                    break;
                // Critical is S25 here but S22 in the NIST user access review category, which
                // shows that keys are only meaningful within one category.
                case "Critical":
                    result = IL8NHelper._getstring(categoryResx, "S25", "Critical");
                    break;
                case "High":
                    result = IL8NHelper._getstring(categoryResx, "S26", "High");
                    break;
                case "Medium":
                    result = IL8NHelper._getstring(categoryResx, "S27", "Medium");
                    break;
                case "Low":
                    result = IL8NHelper._getstring(categoryResx, "S28", "Low");
                    break;
            }
            // Resets the shared field to the default category, as each per-survey method does
            // after its lookup, before handing back the result.
            categoryResx = "Survey Results Docx New";
            return result;
        }
    }
}
