/*
 * Maps English text from the GDPR compliance questionnaire report to localized strings. It matches
 * the whole text against a fixed list and looks up a resource key for each match. The method first
 * sets the shared categoryResx field from the survey name and uses it as the category for every
 * lookup. It then sets that field to "Survey Results Docx New" before returning, so callers see
 * that value afterwards. Text that matches no case is passed through unchanged, or replaced by an
 * empty string when output is turned off.
 */
using System.Linq;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Returns the localized form of reportText for the survey named by surveyName.
        /// outputResults only decides what happens to text with no matching case. Matched text is
        /// looked up whatever the flag's value, so passing false suppresses unknown text but never
        /// a known label.
        /// </summary>
        public static string TranslationsGDPRComplianceQuestionnaire(string surveyName, string reportText, bool outputResults)
        {
            // categoryResx is a class-level field, not a local, so this assignment changes state
            // that outlasts the call. Every lookup in the switch below passes this value as its
            // category argument.
            categoryResx = GetSurveyName(surveyName);
            // The default result is the input itself, so any text the switch doesn't recognise,
            // such as a typed answer, comes back unchanged when outputResults is true.
            string returnstring = reportText;
            // With outputResults false, unmatched text becomes an empty string. A matching case
            // below still overwrites this. For example, "Yes" with false yields the S7 lookup,
            // while any unlisted text with false yields "".
            if (!outputResults)
                returnstring = "";
            // C# string switches use exact, case-sensitive ordinal equality, so input must match a
            // label character for character, including punctuation and trailing spaces. A null
            // reportText matches no case, leaving returnstring as null when outputResults is true,
            // or "" when it is false.
            switch (reportText)
            {
                // Each case passes the category, a key of the form S plus a number, and the
                // English text it matched. The key identifies the entry, so a new case needs a key
                // not already used in this method.
                case "GDPR Compliance Questionnaire":
                    returnstring = IL8NHelper._getstring(categoryResx, "S1", "GDPR Compliance Questionnaire");
                    break;
                // The description follows the title and takes the next key, S2. Titles and their
                // descriptions take consecutive keys here and in several later sections.
                case "Complete this questionnaire to collect information required to demonstrate GDPR compliance.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S2", "Complete this questionnaire to collect information required to demonstrate GDPR compliance.");
                    break;
                // Upper-case heading of the processor section. It is matched exactly as written,
                // so the same words in mixed case would not match here.
                case "PROCESSOR OR SUB-PROCESSOR":
                    returnstring = IL8NHelper._getstring(categoryResx, "S3", "PROCESSOR OR SUB-PROCESSOR");
                    break;
                case "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S4", "For all processors or sub-processors involved in the processing of personal data for natural persons from the European Union, you should review the contracts with those organisations to ensure they agree to comply with the principles and standards for data protection of GDPR.");
                    break;
                // Field labels for a processor entry: the name and contact label S5 and the
                // agreement label S6, followed by the answer options S7 to S9.
                case "Name and Contact Information of Processor":
                    returnstring = IL8NHelper._getstring(categoryResx, "S5", "Name and Contact Information of Processor");
                    break;
                case "Contractually agrees to abide by GDPR":
                    returnstring = IL8NHelper._getstring(categoryResx, "S6", "Contractually agrees to abide by GDPR");
                    break;
                // "Yes" and "No" are short, generic texts. Any report line that is exactly one of
                // these words resolves to S7 or S8 for this survey, whichever section it came
                // from.
                case "Yes":
                    returnstring = IL8NHelper._getstring(categoryResx, "S7", "Yes");
                    break;
                case "No":
                    returnstring = IL8NHelper._getstring(categoryResx, "S8", "No");
                    break;
                // Third answer option alongside Yes and No; it resolves to S9.
                case "Pending verification":
                    returnstring = IL8NHelper._getstring(categoryResx, "S9", "Pending verification");
                    break;
                // Start of the section on organisations established outside the Union, which
                // covers keys S10 to S14.
                case "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION":
                    returnstring = IL8NHelper._getstring(categoryResx, "S10", "REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION");
                    break;
                case "Non-EU Organisation":
                    returnstring = IL8NHelper._getstring(categoryResx, "S11", "Non-EU Organisation");
                    break;
                case "Is your organisation established outside of the European Union?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S12", "Is your organisation established outside of the European Union?");
                    break;
                // Title S13, followed by its instruction S14 on the next key.
                case "Designated EU Representative":
                    returnstring = IL8NHelper._getstring(categoryResx, "S13", "Designated EU Representative");
                    break;
                case "Enter the name and contact information of the designated representative within the European Union.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S14", "Enter the name and contact information of the designated representative within the European Union.");
                    break;
                // Privacy policy review section: the heading S15, its introduction S16, the
                // checklist title S17 and the instructions S18, followed by checklist items S19 to
                // S31.
                case "PRIVACY POLICY REVIEW":
                    returnstring = IL8NHelper._getstring(categoryResx, "S15", "PRIVACY POLICY REVIEW");
                    break;
                case "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S16", "To comply with requirements of GDPR related to obtaining consent from the data subject, the following items should be clearly identified within the information presented to the data subject at the time of consent. Please verify the following items are present in the policy.");
                    break;
                case "Privacy Policy Review Checklist":
                    returnstring = IL8NHelper._getstring(categoryResx, "S17", "Privacy Policy Review Checklist");
                    break;
                case "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S18", "The list below details elements that must be present within your organisation's privacy policy. First review the list of items below. Then check whether each item below is communicated within the policy. Check the box next to the item if it is expressed within the privacy policy.");
                    break;
                // Checklist items from here to S31 are matched on their full text, including the
                // label before the dash. If any word of the report text differs, the item falls
                // through unchanged, or becomes "" when output is off.
                case "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S19", "Identity and Contact Details - the identity and the contact details of the controller and, where applicable, of the controller's representative.");
                    break;
                case "DPO Contact Details - the contact details of the data protection officer, where applicable.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S20", "DPO Contact Details - the contact details of the data protection officer, where applicable.");
                    break;
                case "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S21", "Purpose for Processing Personal Data - the purposes of the processing for which the personal data are intended as well as the legal basis for the processing.");
                    break;
                case "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S22", "Legitimate Interest - where the processing is based on point (f) of Article 6(1), the legitimate interests pursued by the controller or by a third party.");
                    break;
                case "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S23", "Recipients of Personal Data - the recipients or categories of recipients of the personal data, if any.");
                    break;
                // The longest checklist entry. As with every case, the lookup key S24 does not
                // depend on the text's length.
                case "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S24", "Intent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer personal data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in Article 46 or 47, or the second subparagraph of Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available.");
                    break;
                case "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S25", "Retention Period - the period for which the personal data will be stored, or if that is not possible, the criteria used to determine that period.");
                    break;
                case "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S26", "Access and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of personal data or restriction of processing concerning the data subject or to object to processing as well as the right to data portability.");
                    break;
                case "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S27", "Right to Withdraw Consent - where the processing is based on point (a) of Article 6(1) or point (a) of Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal.");
                    break;
                case "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S28", "Right to Lodge Complaint - the right to lodge a complaint with a supervisory authority.");
                    break;
                case "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S29", "Obligation and Consequences to Data Subject - whether the provision of personal data is a statutory or contractual requirement, or a requirement necessary to enter into a contract, as well as whether the data subject is obliged to provide the personal data and of the possible consequences of failure to provide such data.");
                    break;
                case "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S30", "Existence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the data subject.");
                    break;
                case "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S31", "Indirectly Obtained Personal Data Notice - notice that personal data obtained not directly from the obtained from the data subject also confirms to the above provisions.");
                    break;
                // Special categories section, covering S32 to S36.
                case "SPECIAL CATEGORIES OF PERSONAL DATA":
                    returnstring = IL8NHelper._getstring(categoryResx, "S32", "SPECIAL CATEGORIES OF PERSONAL DATA");
                    break;
                case "Special Personal Data":
                    returnstring = IL8NHelper._getstring(categoryResx, "S33", "Special Personal Data");
                    break;
                // This label ends with a space after the question mark, so only input with that
                // trailing space matches. The same text without the space falls through to the
                // default result.
                case "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation? ":
                    returnstring = IL8NHelper._getstring(categoryResx, "S34", "Does your organisation collect data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health, or data concerning a natural person's sex life or sexual orientation?");
                    break;
                case "Explicit Consent":
                    returnstring = IL8NHelper._getstring(categoryResx, "S35", "Explicit Consent");
                    break;
                case "Do you acquire explicit consent for such processing":
                    returnstring = IL8NHelper._getstring(categoryResx, "S36", "Do you acquire explicit consent for such processing");
                    break;
                // Child consent section, covering S37 to S41: a heading, two short titles and
                // their questions.
                case "CHILD CONSENT":
                    returnstring = IL8NHelper._getstring(categoryResx, "S37", "CHILD CONSENT");
                    break;
                case "Collection from minors":
                    returnstring = IL8NHelper._getstring(categoryResx, "S38", "Collection from minors");
                    break;
                case "Does your organisation collect data from children under the age of 16?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S39", "Does your organisation collect data from children under the age of 16?");
                    break;
                case "Parental Consent":
                    returnstring = IL8NHelper._getstring(categoryResx, "S40", "Parental Consent");
                    break;
                case "Do you acquire consent through the holder of parental responsibility?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S41", "Do you acquire consent through the holder of parental responsibility?");
                    break;
                // "PERSONAL DATA USE" here and "Personal Data Use" near the end are separate cases
                // because matching is case-sensitive. The upper-case text resolves to S42 and the
                // mixed-case text to S71.
                case "PERSONAL DATA USE":
                    returnstring = IL8NHelper._getstring(categoryResx, "S42", "PERSONAL DATA USE");
                    break;
                // The section introduction S43 is a single long case; the section's shorter labels
                // follow it.
                case "Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S43", "Please state the reason for use of Personal Data from European Union persons. In each case of use, please indicate the purpose of the collection of data and if the data is the minimum necessary to achieve the processing goals.");
                    break;
                // Column-style labels for the personal data use section, S44 to S48.
                case "Description of Personal Data":
                    returnstring = IL8NHelper._getstring(categoryResx, "S44", "Description of Personal Data");
                    break;
                case "Processing Purpose":
                    returnstring = IL8NHelper._getstring(categoryResx, "S45", "Processing Purpose");
                    break;
                // "Minimum Necessary?" and "Is consent provided?" include their question marks,
                // and the input must contain them to match.
                case "Minimum Necessary?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S46", "Minimum Necessary?");
                    break;
                case "Is consent provided?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S47", "Is consent provided?");
                    break;
                case "How?":
                    returnstring = IL8NHelper._getstring(categoryResx, "S48", "How?");
                    break;

                // Keys jump from S48 to S51 here, and no case in this method uses S49 or S50. Key
                // numbers therefore can't be read as positions or as a count of cases.
                case "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA":
                    returnstring = IL8NHelper._getstring(categoryResx, "S51", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
                    break;
                case "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S52", "GDPR lays out a particular set of principles to related to the processing of personal data. Use this questionnaire to indicate your understanding of these principles and that the personal data collected by your organisation adheres to these principals.");
                    break;
                case "Lawfulness, Fairness, and Transparency":
                    returnstring = IL8NHelper._getstring(categoryResx, "S53", "Lawfulness, Fairness, and Transparency");
                    break;
                // This label also ends with a trailing space, which is passed along in the third
                // argument. Input without the space does not match.
                case "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ":
                    returnstring = IL8NHelper._getstring(categoryResx, "S54", "Personal data is processed lawfully, fairly and in a transparent manner in relation to the data subject ");
                    break;
                case "Purpose Limitation":
                    returnstring = IL8NHelper._getstring(categoryResx, "S55", "Purpose Limitation");
                    break;
                // The principles section pairs each short title (S53, S55, S57, S59, S61, S63)
                // with its full statement on the following key.
                case "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)":
                    returnstring = IL8NHelper._getstring(categoryResx, "S56", "Personal data is collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes. (Further processing for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes shall, in accordance with Article 89(1), not be considered to be incompatible with the initial purposes.)");
                    break;
                case "Data Minimisation":
                    returnstring = IL8NHelper._getstring(categoryResx, "S57", "Data Minimisation");
                    break;
                case "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed":
                    returnstring = IL8NHelper._getstring(categoryResx, "S58", "Personal data is adequate, relevant, and limited to what is necessary in relation to the purposes for which they are processed");
                    break;
                case "Accuracy":
                    returnstring = IL8NHelper._getstring(categoryResx, "S59", "Accuracy");
                    break;
                case "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S60", "Personal data is accurate and, where necessary, kept up to date. Every reasonable step is taken to ensure that personal data that is inaccurate, having regard to the purposes for which it is processed, is erased or rectified without delay.");
                    break;
                case "Storage Limitation":
                    returnstring = IL8NHelper._getstring(categoryResx, "S61", "Storage Limitation");
                    break;
                case "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)":
                    returnstring = IL8NHelper._getstring(categoryResx, "S62", "Personal data is kept in a form which permits identification of data subjects for no longer than is necessary for the purposes for which the personal data are processed. (Personal data may be stored for longer periods insofar as the personal data will be processed solely for archiving purposes in the public interest, scientific or historical research purposes or statistical purposes in accordance with Article 89(1), subject to implementation of the appropriate technical and organisational measures required by this Regulation in order to safeguard the rights and freedoms of the data subject.)");
                    break;
                case "Integrity and Confidentiality":
                    returnstring = IL8NHelper._getstring(categoryResx, "S63", "Integrity and Confidentiality");
                    break;
                case "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures":
                    returnstring = IL8NHelper._getstring(categoryResx, "S64", "Personal data is processed in a manner that ensures appropriate security of the personal data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures");
                    break;
                // Data protection officer section, covering S65 to S70: a heading, an explanation,
                // and a title and instruction each for the name and for the contact details.
                case "DATA PROTECTION OFFICER":
                    returnstring = IL8NHelper._getstring(categoryResx, "S65", "DATA PROTECTION OFFICER");
                    break;
                case "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S66", "Except in certain cases, GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.");
                    break;
                case "DPO Name":
                    returnstring = IL8NHelper._getstring(categoryResx, "S67", "DPO Name");
                    break;
                // Instructions S68 and S70 follow their titles S67 and S69.
                case "Enter the name of the designated Data Protection Officer.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S68", "Enter the name of the designated Data Protection Officer.");
                    break;
                case "DPO Contact":
                    returnstring = IL8NHelper._getstring(categoryResx, "S69", "DPO Contact");
                    break;
                case "Enter the contact information for the designated Data Protection Officer.":
                    returnstring = IL8NHelper._getstring(categoryResx, "S70", "Enter the contact information for the designated Data Protection Officer.");
                    break;
                // Mixed-case titles S71 and S72. See the note on S42 for how "Personal Data Use"
                // differs from the upper-case heading.
                case "Personal Data Use":
                    returnstring = IL8NHelper._getstring(categoryResx, "S71", "Personal Data Use");
                    break;
                // Last case. Text matching none of the labels above keeps the default that was set
                // before the switch.
                case "Processors and Sub-Processors":
                    returnstring = IL8NHelper._getstring(categoryResx, "S72", "Processors and Sub-Processors");
                    break;
            }
            // Sets the shared field to a fixed category after the lookups, so whatever code reads
            // it next finds this value rather than the survey's category. This only runs if the
            // method gets here. An exception from a lookup leaves categoryResx holding the value
            // from GetSurveyName.
            categoryResx = "Survey Results Docx New";
            // Returns either a lookup result, the unchanged reportText, or "" when outputResults
            // is false and nothing matched.
            return returnstring;
        }
    }
}
