using System;
using NetworkAssessment.IL8N;


namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /*		
		 * Translation Object Key Index
		 * ---------------------------------
		 * SiteWalkthroughChecklist
		 * ---------------------------------
		 * -- S1  					// Site Walkthrough Checklist
		 * -- S2  					// Issue Checklist
		 * -- S3  					// As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any 
		 *                         	        // issues that you find.  Note: The end of each checklist item includes the associated section in ISO 27001, which details the information 
		 *                         	        // security controls necessary to achieve the ISO 27001 standard.
		 * -- S4  					// Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)
		 * -- S5  					// Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas.  (8.3.2)
		 * -- S6  					// Servers or devices containing sensitive information reside in an insecure area (11.1.1a)
		 * -- S7  					// Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)
		 * -- S8  					// Lack of physical access control either manned or unmanned (11.1.1c)
		 * -- S9  					// Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)
		 * -- S10  					// Lack of physical intrusion detection system (11.1.1f)
		 * -- S11  					// Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)
		 * -- S12  					// Visitors allowed entry to secured areas without recording date and time (11.1.2a)
		 * -- S13  					// Visitors allowed to move unsupervised through secured areas (11.1.2a)
		 * -- S14  					// Lack of authentication mechanism to secure areas (11.1.2b)
		 * -- S15  					// Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)
		 * -- S16  					// Employees, contractors, or external parties in secure area without visible identification (11.1.2d)
		 * -- S17  					// Un-monitored third-parties in secure areas (11.1.2e)
		 * -- S18  					// Direct access by public to key facilities (11.1.3a)
		 * -- S19  					// Obvious signage indicating the presence of information processing activities (11.1.3b)
		 * -- S20  					// Computer monitors positioned such that they are visible from outside the facility (11.1.3c)
		 * -- S21  					// Directories or internal telephone books identify locations of confidential information processing 
		 *                         	        // facilities readily accessible to unauthorised personnel (11.1.3d)
		 * -- S22  					// Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)
		 * -- S23  					// Storage facilities are not secured to prevent unauthorised access (11.2.1c)
		 * -- S24  					// Lack of cabling security could allow unauthorised access (11.2.3)
		 * -- S25  					// Sensitive information on paper found in unlocked areas (11.2.9a)
		 */		
        public static string TranslationsSiteWalkthroughChecklist(string surveyName, string reportText, bool outputResults)
        {
            // categoryResx is a shared static field. Every _getstring call below reads it, so it
            // must be set here before the switch. It is put back to "Survey Results Docx New" just
            // before the return.
            categoryResx = GetSurveyName(surveyName);

            // Text with no case below comes back unchanged. Matching is exact and ordinal, so a
            // difference in case, an added space or different punctuation counts as unknown text.
            string surveyResult = reportText;
            // Only unknown text is blanked when results are not output. A matched case below still
            // overwrites surveyResult with the translation, so known labels always appear whatever
            // outputResults is.
            if (outputResults == false) surveyResult = "";

            // If reportText is null, no case matches. The method then returns null when
            // outputResults is true, and "" otherwise.
            switch (reportText)
            {
                case "Site Walkthrough Checklist":
                    // The third argument is the English text used when S1 has no entry for the
                    // current category. It should stay in step with the S1 line in the key index
                    // above.
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S1", "Site Walkthrough Checklist");
                    break;

                case "Issue Checklist":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S2", "Issue Checklist");
                    break;

                // This label arrives in two spellings that differ only in the space after "find.":
                // two spaces here, one in the next case. Both map to key S3. The fallback passed
                // to _getstring is the single-spaced form, so double-spaced input with no
                // translation comes back single-spaced.
                case "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find.  Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.");
                    break;
                // This is the single-spaced spelling of the S3 text. Keep both cases if either
                // spelling is changed, or callers that send the other one will fall through to the
                // untranslated default.
                case "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.");
                    break;
                case "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S4", "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)");
                    break;

                // This case matches the two-space spelling before "(8.3.2)", and the next case
                // matches one space. Both resolve to S5, and the fallback is the one-space text.
                case "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas.  (8.3.2)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S5", "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)");
                    break;
                case "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S5", "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)");
                    break;

                case "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S6", "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)");
                    break;

                case "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S7", "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)");
                    break;

                case "Lack of physical access control either manned or unmanned (11.1.1c)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S8", "Lack of physical access control either manned or unmanned (11.1.1c)");
                    break;

                case "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S9", "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)");
                    break;

                case "Lack of physical intrusion detection system (11.1.1f)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S10", "Lack of physical intrusion detection system (11.1.1f)");
                    break;

                case "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S11", "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)");
                    break;

                case "Visitors allowed entry to secured areas without recording date and time (11.1.2a)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S12", "Visitors allowed entry to secured areas without recording date and time (11.1.2a)");
                    break;

                case "Visitors allowed to move unsupervised through secured areas (11.1.2a)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S13", "Visitors allowed to move unsupervised through secured areas (11.1.2a)");
                    break;

                case "Lack of authentication mechanism to secure areas (11.1.2b)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S14", "Lack of authentication mechanism to secure areas (11.1.2b)");
                    break;

                case "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S15", "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)");
                    break;

                case "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S16", "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)");
                    break;

                case "Un-monitored third-parties in secure areas (11.1.2e)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S17", "Un-monitored third-parties in secure areas (11.1.2e)");
                    break;

                case "Direct access by public to key facilities (11.1.3a)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S18", "Direct access by public to key facilities (11.1.3a)");
                    break;

                case "Obvious signage indicating the presence of information processing activities (11.1.3b)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S19", "Obvious signage indicating the presence of information processing activities (11.1.3b)");
                    break;

                case "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S20", "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)");
                    break;

                case "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S21", "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)");
                    break;

                case "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S22", "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)");
                    break;

                case "Storage facilities are not secured to prevent unauthorised access (11.2.1c)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S23", "Storage facilities are not secured to prevent unauthorised access (11.2.1c)");
                    break;

                case "Lack of cabling security could allow unauthorised access (11.2.3)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S24", "Lack of cabling security could allow unauthorised access (11.2.3)");
                    break;

                case "Sensitive information on paper found in unlocked areas (11.2.9a)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S25", "Sensitive information on paper found in unlocked areas (11.2.9a)");
                    break;

            }
            // Restores the default category after the lookup so later callers start from a known
            // value. Every translation method in this file ends with the same reset, and any new
            // one should too.
            categoryResx = "Survey Results Docx New";
            // Returns the translation, the unchanged input, or "" as described at the top of the
            // method.
            return surveyResult;
        }

		/*		
		 * Translation Object Key Index
		 * ---------------------------------
		 * PersonalDataScanSystemSelectionWorksheet
		 * ---------------------------------
		 * -- S1  					// Personal Data Scan System Selection Worksheet
		 * -- S2  					// Scan Selection
		 * -- S3  					// In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may 
		 *                         	        // require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period.  If you 
		 *                         	        // cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment.  NOTE: 
		 *                         	        // You must select at least one computer to proceed.
		 * -- S4  					// No Domain
		 * -- S5  					// Device Name
		 * -- S6  					// Device Type
		 * -- S7  					// IP Address(es)
		 * -- S8  					// Operating System
		 * -- S9  					// System Description
		 * -- S10  					// Asset Owner
		 * -- S11  					// Acceptable Use
		 * -- S12  					// Environment
		 * -- S13  					// Has Backup Agent
		 * -- S14  					// Device Classification
		 * -- S15  					// Sensitive Information Classification
		 * -- S16  					// Include in Scan?
		 * -- S17  					// Yes
		 * -- S18  					// No
		 * -- S19  					// Server
		 * -- S20  					// Workstation
		 * -- S21  					// None
		 * -- S22  					// Level 1 - Disclosure causes no harm
		 * -- S23  					// Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience
		 * -- S24  					// Level 3 - Disclosure has a significant short term impact on operations or tactical objectives
		 * -- S25  					// Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk
		 */		
        public static string TranslationsPersonalDataScanSystemSelectionWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // Same pattern as the site walkthrough lookup: the category is set from the survey
            // name before any key is read, and reset below. Keys S1 to S25 here are a separate
            // numbering from the checklist keys with the same names. A key is only meaningful
            // together with this method's text.
            categoryResx = GetSurveyName(surveyName);

            // Unmatched text such as a device name or IP value passes through unchanged, or
            // becomes "" when outputResults is false. Matched labels are still translated in both
            // cases.
            string surveyResult = reportText;
            if (outputResults == false) surveyResult = "";

            switch (reportText)
            {
                case "Personal Data Scan System Selection Worksheet":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S1", "Personal Data Scan System Selection Worksheet");
                    break;

                case "Scan Selection":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S2", "Scan Selection");
                    break;

                // The two S3 cases differ only in the spacing before "NOTE:". This one has two
                // spaces and the next has one. Both use key S3 with the single-spaced fallback.
                case "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment.  NOTE: You must select at least one computer to proceed.":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.");
                    break;

                // This is the single-spaced spelling of the S3 instructions. Removing either case
                // sends that spelling to the default branch unchanged.
                case "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.");
                    break;

                // "No Domain" is S4 in this worksheet but S3 in the validation worksheet. Moving
                // text between methods means taking the key from the target method's index, not
                // copying it.
                case "No Domain":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S4", "No Domain");
                    break;

                case "Device Name":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S5", "Device Name");
                    break;

                case "Device Type":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S6", "Device Type");
                    break;

                case "IP Address(es)":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S7", "IP Address(es)");
                    break;

                case "Operating System":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S8", "Operating System");
                    break;

                case "System Description":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S9", "System Description");
                    break;

                case "Asset Owner":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S10", "Asset Owner");
                    break;

                case "Acceptable Use":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S11", "Acceptable Use");
                    break;

                case "Environment":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S12", "Environment");
                    break;

                case "Has Backup Agent":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S13", "Has Backup Agent");
                    break;

                case "Device Classification":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S14", "Device Classification");
                    break;

                case "Sensitive Information Classification":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S15", "Sensitive Information Classification");
                    break;

                case "Include in Scan?":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S16", "Include in Scan?");
                    break;

                // "Yes" and "No" are S17 and S18 here, and S10 and S11 in the validation
                // worksheet. The same English word therefore reads a different key depending on
                // which method is called.
                case "Yes":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S17", "Yes");
                    break;

                case "No":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S18", "No");
                    break;

                case "Server":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S19", "Server");
                    break;

                case "Workstation":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S20", "Workstation");
                    break;

                // "None" is matched only as an exact whole value. A cell holding more than that
                // word is returned as it is.
                case "None":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S21", "None");
                    break;

                // The four Level texts are matched in full, including the hyphen spacing after the
                // number. A shortened "Level 1" alone does not match and passes through
                // untranslated.
                case "Level 1 - Disclosure causes no harm":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S22", "Level 1 - Disclosure causes no harm");
                    break;

                case "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S23", "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience");
                    break;

                case "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S24", "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives");
                    break;

                case "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S25", "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk");
                    break;

            }
            // Restores the default category so the static field does not keep this survey's
            // category for the next caller.
            categoryResx = "Survey Results Docx New";
            return surveyResult;
        }

		/*		
		 * Translation Object Key Index
		 * ---------------------------------
		 * PersonalDataValidationWorksheet
		 * ---------------------------------
		 * -- S1  					// Personal Data Validation Worksheet
		 * -- S2  					// Verify that all the results of the personal data scan are valid.  Mark any false positives by changing the verified selection to "No".
		 * -- S3  					// No Domain
		 * -- S4  					// File Path
		 * -- S5  					// File Position
		 * -- S6  					// Type
		 * -- S7  					// Trigger Term
		 * -- S8  					// Personal Data
		 * -- S9  					// Verified
		 * -- S10  					// Yes
		 * -- S11  					// No
		 */		
        public static string TranslationsPersonalDataValidationWorksheet(string surveyName, string reportText, bool outputResults)
        {
            // Sets the category for this call. The keys S1 to S11 below are numbered only for this
            // worksheet and are read against whatever GetSurveyName returns.
            categoryResx = GetSurveyName(surveyName);

            // Scan result values such as file paths, positions and trigger terms do not match any
            // case. They are returned as they are, or as "" when outputResults is false.
            string surveyResult = reportText;
            if (outputResults == false) surveyResult = "";

            switch (reportText)
            {
                case "Personal Data Validation Worksheet":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S1", "Personal Data Validation Worksheet");
                    break;

                // Two spaces after "valid." here, one in the next case. Both resolve to S2, and
                // the fallback is the one-space text. The embedded quotes around No are part of
                // the match, so text that uses other quote characters will not match.
                case "Verify that all the results of the personal data scan are valid.  Mark any false positives by changing the verified selection to \"No\".":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S2", "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".");
                    break;
                // This is the single-spaced spelling of the S2 instruction. Keep both cases in
                // step if the wording changes.
                case "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S2", "Verify that all the results of the personal data scan are valid. Mark any false positives by changing the verified selection to \"No\".");
                    break;

                case "No Domain":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "No Domain");
                    break;

                case "File Path":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S4", "File Path");
                    break;

                case "File Position":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S5", "File Position");
                    break;

                // "Type" is matched exactly. Longer headers such as "Device Type" belong to the
                // system selection worksheet and are not handled here.
                case "Type":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S6", "Type");
                    break;

                case "Trigger Term":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S7", "Trigger Term");
                    break;

                case "Personal Data":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S8", "Personal Data");
                    break;

                case "Verified":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S9", "Verified");
                    break;

                // "Yes" and "No" in this worksheet use keys S10 and S11. The verified column uses
                // them, and the S2 instruction tells users to mark false positives with "No".
                case "Yes":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S10", "Yes");
                    break;

                case "No":
                    surveyResult = IL8NHelper._getstring(SurveyResults.categoryResx, "S11", "No");
                    break;

            }
            // This reset mirrors the other two methods. Without it, a later lookup that does not
            // set the category itself would read this worksheet's category.
            categoryResx = "Survey Results Docx New";
            // Returns the translated label, the untouched input, or "" for unmatched text when
            // results are not output.
            return surveyResult;
        }
    }
}
