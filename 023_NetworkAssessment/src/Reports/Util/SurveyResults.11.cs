/*
 * Maps the English text of NIST Identify worksheet items to localized strings for the survey
 * results report. These items are section headings with their subcategory codes, subheadings,
 * question prompts, short labels and Yes/No answers. The one method first points the shared static
 * categoryResx field at the resource set for the given survey. It then matches the incoming text
 * exactly against known wordings and asks _getstring for the entry under an S-numbered key.
 * Several spacings, apostrophes or phrasings of the same prompt route to one key, so they all
 * render the same. After the lookup categoryResx is set to a fixed value, and that is the value
 * any later reader of the field sees.
 */
using System;
using System.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.Util
{
	public partial class SurveyResults
	{
      

		/// <summary>
		///   Translations of all unique values for all nist survey questions
		/// </summary>
		public static string TranslationsNistIdentifyWorksheet(string surveyName, string reportText, bool outputResults)
		{
            // categoryResx is a static field of the partial class, not a local, so its value is
            // shared with every other member that reads it. It must be set here, before the
            // switch, because every case below reads it as the resource set passed to _getstring.
            // Whatever GetSurveyName returns for surveyName decides which translations come back.
            categoryResx = GetSurveyName(surveyName);
            // The default result is the input text itself. A string that matches no case passes
            // through unchanged when outputResults is true; for example "Maybe" with outputResults
            // true returns "Maybe".
            var ReportTextNew = reportText;
            // With outputResults false only the unmatched default is blanked. A text that hits a
            // case is still translated, because the switch overwrites ReportTextNew whatever this
            // flag says. So "Yes" with false still yields the S52 string, while an unknown text
            // yields an empty string.
            if (false == outputResults)
				ReportTextNew = "";

            // The switch tests reportText, not ReportTextNew, so the blanking above does not
            // change which case is chosen. A C# string switch compares exactly and
            // case-sensitively, so "yes", or a prompt with one extra space, misses every case. A
            // null reportText matches no label; the result is then null, or an empty string when
            // outputResults is false.
            switch (reportText)
			{
                //Job 21596 NIST (ID.AM) Asset Management:
                case "Identify":
                    // Each case passes a resource key and the English wording of the item. The key
                    // decides which translation comes back, not the case label, so all labels
                    // sharing a key produce the same output.
                    ReportTextNew = _getstring(categoryResx, "S1", "Identify");
                    break;
                // Section headings carry their subcategory code in parentheses, and the code is
                // part of the exact match. "Asset Management" without "(ID.AM)" would fall through
                // to the default.
                case "Asset Management (ID.AM)":
                    ReportTextNew = _getstring(categoryResx, "S2", "Asset Management (ID.AM)");
                    break;
                case "Physical devices and systems":
                    ReportTextNew = _getstring(categoryResx, "S3", "Physical devices and systems");
                    break;
                // This label and the next differ only by the double spaces between sentences. Both
                // map to S4, so the prompt is translated whether the incoming text uses one or two
                // spaces there.
                case "An automated inventory of assets was performed as part of this assessment. The discovered assets can be seen in the Asset Inventory Worksheet.  Are there additional assets that you wish to attach to this assessment?  If yes, please attach files listing the additional assets.":
                    ReportTextNew = _getstring(categoryResx, "S4", "An automated inventory of assets was performed as part of this assessment. The discovered assets can be seen in the Asset Inventory Worksheet. Are there additional assets that you wish to attach to this assessment? If yes, please attach files listing the additional assets.");
                    break;
                // The single-spaced label equals the English wording handed to _getstring for S4,
                // so text produced from that wording maps back to S4 as well.
                case "An automated inventory of assets was performed as part of this assessment. The discovered assets can be seen in the Asset Inventory Worksheet. Are there additional assets that you wish to attach to this assessment? If yes, please attach files listing the additional assets.":
                    ReportTextNew = _getstring(categoryResx, "S4", "An automated inventory of assets was performed as part of this assessment. The discovered assets can be seen in the Asset Inventory Worksheet. Are there additional assets that you wish to attach to this assessment? If yes, please attach files listing the additional assets.");
                    break;

                // Subheading for the software inventory part of the asset section; the question
                // prompts that follow it all use key S6.
                case "Software platforms and applications":
                    ReportTextNew = _getstring(categoryResx, "S5", "Software platforms and applications");
                    break;
                // Three labels map to S6. This one says "discovered assets" and uses double
                // spaces; the next says "discovered software inventory" with double spaces; the
                // third is single-spaced. Any of the three yields the same translated prompt.
                case "An automated inventory of installed software was performed as part of this assessment. The discovered assets can be seen in the Application Inventory Worksheet.  Are there additional software platform or application descriptions that you wish to attach to this assessment?  If yes, please attach files listing the additional assets.":
                    ReportTextNew = _getstring(categoryResx, "S6", "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet. Are there additional software platform or application descriptions that you wish to attach to this assessment? If yes, please attach files listing the additional assets.");
                    break;
                case "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet.  Are there additional software platform or application descriptions that you wish to attach to this assessment?  If yes, please attach files listing the additional assets.":
                    ReportTextNew = _getstring(categoryResx, "S6", "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet. Are there additional software platform or application descriptions that you wish to attach to this assessment? If yes, please attach files listing the additional assets.");
                    break;
                // The single-spaced variant is exactly the English wording passed for S6, so all
                // three S6 paths call _getstring with identical arguments.
                case "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet. Are there additional software platform or application descriptions that you wish to attach to this assessment? If yes, please attach files listing the additional assets.":
                    ReportTextNew = _getstring(categoryResx, "S6", "An automated inventory of installed software was performed as part of this assessment. The discovered software inventory can be seen in the Application Inventory Worksheet. Are there additional software platform or application descriptions that you wish to attach to this assessment? If yes, please attach files listing the additional assets.");
                    break;

                // The data flow subheading (S7) and its prompt (S8) each have a single label, so
                // any other wording of these strings gets the default result instead of a
                // translation.
                case "Organizational communication and data flows":
                    ReportTextNew = _getstring(categoryResx, "S7", "Organizational communication and data flows");
                    break;
                case "Are organizational communication and data flows mapped? Please attach supporting documentation.":
                    ReportTextNew = _getstring(categoryResx, "S8", "Are organizational communication and data flows mapped? Please attach supporting documentation.");
                    break;

                // This short heading, with lowercase "roles and responsibilities", is answered
                // with key S9, whose English wording is the longer heading on the next case. The
                // capitalized short form further down is a separate label that maps to S25
                // instead, so the casing of these words decides the key.
                case "Cybersecurity roles and responsibilities":
                    ReportTextNew = _getstring(categoryResx, "S9", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders");
                    break;
                // The full heading matches its own S9 wording, so the short lowercase form and the
                // full form give one translation.
                case "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders":
                    ReportTextNew = _getstring(categoryResx, "S9", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders");
                    break;
                // The label with the doubled verb ("are ... are established") and the wording
                // without it both go to S10, so either phrasing of the question renders the same.
                case "Are Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are established in the organization's Policies and Procedures?":
                    ReportTextNew = _getstring(categoryResx, "S10", "Are Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) established in the organization's Policies and Procedures?");
                    break;
                case "Are Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) established in the organization's Policies and Procedures?":
                    ReportTextNew = _getstring(categoryResx, "S10", "Are Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) established in the organization's Policies and Procedures?");
                    break;

                //Job 21596 NIST (ID.BE) Business Environment Worksheet:
                case "Business Environment (ID.BE)":
                    // Business Environment section; the keys here run from S11 to S21. Most
                    // questions in this section appear twice, and the second label of each pair
                    // equals the English wording passed to _getstring.
                    ReportTextNew = _getstring(categoryResx, "S11", "Business Environment (ID.BE)");
                    break;
                case "Role in Supply Chain":
                    ReportTextNew = _getstring(categoryResx, "S12", "Role in Supply Chain");
                    break;
                // This label uses a typographic apostrophe (’) in organization’s, while the next
                // uses a straight one, and it says "is identified" instead of "been identified".
                // Because matching is character-exact, each spelling needs its own case; both end
                // at S13.
                case "Has the organization’s role in the supply chain is identified and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S13", "Has the organization's role in the supply chain been identified and communicated? If yes, please note when and who was notified.");
                    break;
                case "Has the organization's role in the supply chain been identified and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S13", "Has the organization's role in the supply chain been identified and communicated? If yes, please note when and who was notified.");
                    break;
                // Heading S14 is followed by its question S15, which again accepts both apostrophe
                // spellings and both verb forms.
                case "Role in Critical Infrastructure and Industry Sector":
                    ReportTextNew = _getstring(categoryResx, "S14", "Role in Critical Infrastructure and Industry Sector");
                    break;
                case "Has the organization’s place in critical infrastructure and its industry sector is identified and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S15", "Has the organization's place in critical infrastructure and its industry sector been identified and communicated? If yes, please note when and who was notified.");
                    break;
                // The straight-apostrophe "been identified" form equals the S15 English wording,
                // so it maps to itself under that key.
                case "Has the organization's place in critical infrastructure and its industry sector been identified and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S15", "Has the organization's place in critical infrastructure and its industry sector been identified and communicated? If yes, please note when and who was notified.");
                    break;
                case "Priorities for Organizational Mission, Objectives, and Activities":
                    ReportTextNew = _getstring(categoryResx, "S16", "Priorities for Organizational Mission, Objectives, and Activities");
                    break;
                // Both S17 labels are kept. One reads "Have ... are established" and the other
                // "Have ... been established".
                case "Have the priorities for organizational mission, objectives, and activities are established and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S17", "Have the priorities for organizational mission, objectives, and activities been established and communicated? If yes, please note when and who was notified.");
                    break;
                case "Have the priorities for organizational mission, objectives, and activities been established and communicated? If yes, please note when and who was notified.":
                    ReportTextNew = _getstring(categoryResx, "S17", "Have the priorities for organizational mission, objectives, and activities been established and communicated? If yes, please note when and who was notified.");
                    break;
                // The Delivery of Critical Services subheading (S18) and its documentation
                // question (S19) each have a single exact label.
                case "Delivery of Critical Services":
                    ReportTextNew = _getstring(categoryResx, "S18", "Delivery of Critical Services");
                    break;
                case "Have the dependencies and critical functions for delivery of critical services been established? Please attach relevant documentation.":
                    ReportTextNew = _getstring(categoryResx, "S19", "Have the dependencies and critical functions for delivery of critical services been established? Please attach relevant documentation.");
                    break;
                case "Resilience Requirements":
                    ReportTextNew = _getstring(categoryResx, "S20", "Resilience Requirements");
                    break;
                // The longer S21 label contains both "are established" and "been established". It
                // is still matched verbatim and yields the same translation as the shorter wording
                // on the next case.
                case "Have the resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations) been established? Please attach relevant documentation.":
                    ReportTextNew = _getstring(categoryResx, "S21", "Have the resilience requirements to support delivery of critical services been established for all operating states (e.g. under duress/attack, during recovery, normal operations)? Please attach relevant documentation.");
                    break;
                case "Have the resilience requirements to support delivery of critical services been established for all operating states (e.g. under duress/attack, during recovery, normal operations)? Please attach relevant documentation.":
                    ReportTextNew = _getstring(categoryResx, "S21", "Have the resilience requirements to support delivery of critical services been established for all operating states (e.g. under duress/attack, during recovery, normal operations)? Please attach relevant documentation.");
                    break;
                //Job 21596 NIST (ID.GV) Governance:
                case "Governance (ID.GV)":
                    // Governance section, keys S22 to S28. The heading and the policy subheading
                    // each have one label.
                    ReportTextNew = _getstring(categoryResx, "S22", "Governance (ID.GV)");
                    break;
                case "Organizational Cybersecurity Policy":
                    ReportTextNew = _getstring(categoryResx, "S23", "Organizational Cybersecurity Policy");
                    break;
                // The policy question (S24) asks for an attached copy of the policy; only this
                // exact wording is recognised.
                case "Has the organizational cybersecurity policy been established and communicated? Attach copy of the cybersecurity policy.":
                    ReportTextNew = _getstring(categoryResx, "S24", "Has the organizational cybersecurity policy been established and communicated? Attach copy of the cybersecurity policy.");
                    break;

                // This capitalized short heading maps to S25, the internal roles and external
                // partners heading. That key differs from the S9 used by the lowercase short
                // heading above. If the casing of either label changed, the text would move to the
                // other key.
                case "Cybersecurity Roles and Responsibilities":
                    ReportTextNew = _getstring(categoryResx, "S25", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners");
                    break;
                // The full S25 heading maps to itself, so the short and the full form of this
                // heading produce the same output.
                case "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners":
                    ReportTextNew = _getstring(categoryResx, "S25", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners");
                    break;
                // The two S26 labels differ only by the repeated "are" before "coordinated".
                case "Are cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners? Attach copy of the cybersecurity policy and procedures.":
                    ReportTextNew = _getstring(categoryResx, "S26", "Are cybersecurity roles and responsibilities coordinated and aligned with internal roles and external partners? Attach copy of the cybersecurity policy and procedures.");
                    break;
                case "Are cybersecurity roles and responsibilities coordinated and aligned with internal roles and external partners? Attach copy of the cybersecurity policy and procedures.":
                    ReportTextNew = _getstring(categoryResx, "S26", "Are cybersecurity roles and responsibilities coordinated and aligned with internal roles and external partners? Attach copy of the cybersecurity policy and procedures.");
                    break;

                // Legal and regulatory subheading S27. Its question S28 has two labels, which
                // differ by the second "are" before "understood".
                case "Legal and Regulatory Requirements Regarding Cybersecurity":
                    ReportTextNew = _getstring(categoryResx, "S27", "Legal and Regulatory Requirements Regarding Cybersecurity");
                    break;
                case "Are legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed?":
                    ReportTextNew = _getstring(categoryResx, "S28", "Are legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, understood and managed?");
                    break;
                case "Are legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, understood and managed?":
                    ReportTextNew = _getstring(categoryResx, "S28", "Are legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, understood and managed?");
                    break;
                //Job 21596 NIST (ID.RA) Risk Assessment:
                case "Risk Assessment (ID.RA)":
                    // Risk Assessment section. The keys used in this method go from S28 straight
                    // to S31, so no case here asks for S29 or S30.
                    ReportTextNew = _getstring(categoryResx, "S31", "Risk Assessment (ID.RA)");
                    break;
                case "Asset Vulnerabilities":
                    ReportTextNew = _getstring(categoryResx, "S32", "Asset Vulnerabilities");
                    break;
                // The two S33 labels differ by "On review" versus "Upon review"; the second is the
                // wording passed to _getstring.
                case "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. On review of other systems, were any additional asset vulnerabilities identified and documented? If so, please attach documentation.":
                    ReportTextNew = _getstring(categoryResx, "S33", "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. Upon review of other systems, were any additional asset vulnerabilities identified and documented? If so, please attach documentation.");
                    break;
                case "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. Upon review of other systems, were any additional asset vulnerabilities identified and documented? If so, please attach documentation.":
                    ReportTextNew = _getstring(categoryResx, "S33", "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. Upon review of other systems, were any additional asset vulnerabilities identified and documented? If so, please attach documentation.");
                    break;

                case "Cyber Threat Intelligence":
                    ReportTextNew = _getstring(categoryResx, "S34", "Cyber Threat Intelligence");
                    break;
                // S35 accepts both "source" and "source(s)" in the prompt; the "(s)" form is the
                // English wording passed on.
                case "Please list any cyber threat intelligence source your organization receives information from (including NIST).":
                    ReportTextNew = _getstring(categoryResx, "S35", "Please list any cyber threat intelligence source(s) your organization receives information from (including NIST).");
                    break;
                case "Please list any cyber threat intelligence source(s) your organization receives information from (including NIST).":
                    ReportTextNew = _getstring(categoryResx, "S35", "Please list any cyber threat intelligence source(s) your organization receives information from (including NIST).");
                    break;
                // Source (S36) and URL (S37) are short labels matched exactly. A lowercase "url"
                // or "source" falls through to the default set before the switch.
                case "Source":
                    ReportTextNew = _getstring(categoryResx, "S36", "Source");
                    break;
                case "URL":
                    ReportTextNew = _getstring(categoryResx, "S37", "URL");
                    break;
                //Job 21596 NIST (ID.RM) Risk Management Strategy:
                case "Risk Management Strategy (ID.RM)":
                    // Risk Management Strategy has a section heading with its code (S38) and a
                    // bare subheading (S39). Only the parenthesised code tells the two apart.
                    ReportTextNew = _getstring(categoryResx, "S38", "Risk Management Strategy (ID.RM)");
                    break;
                case "Risk Management Strategy":
                    ReportTextNew = _getstring(categoryResx, "S39", "Risk Management Strategy");
                    break;

                // This label contains the escape sequence \n, so it matches only text with a
                // line-feed character there, with a space on each side. It also contains
                // "documented and access", "organizations" without an apostrophe, a space before
                // the question mark and "support documentation". The S40 wording on the next case
                // has none of these, so text built from that wording matches the next case
                // instead.
                case "A crucial part of the NIST Cyber Security framework is a clearly documented and access Risk Management Strategy. The strategy needs to be established, managed, and agreed to by organizational stakeholders. It also needs to have organizational risk tolerance determined and clearly expressed. Additionally, the organization's determination of risk tolerance should be informed by its role in critical infrastructure or sector specific risk analysis. \n Do the organizations Cybersecurity Policies and Procedures define a Risk Management Strategy that meets the above criteria ? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.":
                    ReportTextNew = _getstring(categoryResx, "S40", "A crucial part of the NIST Cyber Security framework is a clearly documented Risk Management Strategy. The strategy needs to be established, managed, and agreed to by organizational stakeholders. It also needs to have organizational risk tolerance determined and clearly expressed. Additionally, the organization's determination of risk tolerance should be informed by its role in critical infrastructure or sector specific risk analysis. Do the organization's Cybersecurity Policies and Procedures define a Risk Management Strategy that meets the above criteria? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other supporting documentation.");
                    break;
                case "A crucial part of the NIST Cyber Security framework is a clearly documented Risk Management Strategy. The strategy needs to be established, managed, and agreed to by organizational stakeholders. It also needs to have organizational risk tolerance determined and clearly expressed. Additionally, the organization's determination of risk tolerance should be informed by its role in critical infrastructure or sector specific risk analysis. Do the organization's Cybersecurity Policies and Procedures define a Risk Management Strategy that meets the above criteria? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other supporting documentation.":
                    ReportTextNew = _getstring(categoryResx, "S40", "A crucial part of the NIST Cyber Security framework is a clearly documented Risk Management Strategy. The strategy needs to be established, managed, and agreed to by organizational stakeholders. It also needs to have organizational risk tolerance determined and clearly expressed. Additionally, the organization's determination of risk tolerance should be informed by its role in critical infrastructure or sector specific risk analysis. Do the organization's Cybersecurity Policies and Procedures define a Risk Management Strategy that meets the above criteria? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other supporting documentation.");
                    break;
                //Job 21596 NIST (ID.SC) Supply Chain Risk Management:
                case "Supply Chain Risk Management (ID.RC)":
                    // Two heading labels go to S41, one ending in "(ID.RC)" and one in "(ID.SC)".
                    // Both pass "(ID.SC)" as the English wording.
                    ReportTextNew = _getstring(categoryResx, "S41", "Supply Chain Risk Management (ID.SC)");
                    break;
                case "Supply Chain Risk Management (ID.SC)":
                    ReportTextNew = _getstring(categoryResx, "S41", "Supply Chain Risk Management (ID.SC)");
                    break;
                // The bare subheading S42 stays separate from the S41 heading because it has no
                // code suffix.
                case "Supply Chain Risk Management":
                    ReportTextNew = _getstring(categoryResx, "S42", "Supply Chain Risk Management");
                    break;
                // The two S43 labels differ in "have a ... processes are identified" versus "have
                // all necessary ... processes identified"; both end with the same attachment
                // request.
                case "Does your organization have a cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.":
                    ReportTextNew = _getstring(categoryResx, "S43", "Does your organization have all necessary cyber supply chain risk management processes identified, established, assessed, managed, and agreed to by organizational stakeholders? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.");
                    break;
                case "Does your organization have all necessary cyber supply chain risk management processes identified, established, assessed, managed, and agreed to by organizational stakeholders? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.":
                    ReportTextNew = _getstring(categoryResx, "S43", "Does your organization have all necessary cyber supply chain risk management processes identified, established, assessed, managed, and agreed to by organizational stakeholders? Please attach a copy of the relevant Cybersecurity Policies and Procedures and other support documentation.");
                    break;

                // The S44 subheading and the S45 description request each have exactly one label,
                // so any rewording of them gets the default result.
                case "Suppliers and third party partners of information systems, components, and Services":
                    ReportTextNew = _getstring(categoryResx, "S44", "Suppliers and third party partners of information systems, components, and Services");
                    break;
                case "Describe the cyber supply chain risk assessment process used to identify, prioritize, and assess suppliers and third party partners of information systems, components, and services.":
                    ReportTextNew = _getstring(categoryResx, "S45", "Describe the cyber supply chain risk assessment process used to identify, prioritize, and assess suppliers and third party partners of information systems, components, and services.");
                    break;

                // S46 and S48 are short subheadings. The questions after them (S47 and S49) each
                // come in two phrasings.
                case "Suppliers and Third Party Partners":
                    ReportTextNew = _getstring(categoryResx, "S46", "Suppliers and Third Party Partners");
                    break;
                // The first S47 label has a typographic apostrophe in organization’s and the
                // second a straight one. Both are needed because a single character difference
                // breaks the match.
                case "Are contracts with suppliers and third-party partners used to implement appropriate measures designed to meet the objectives of an organization’s cybersecurity program and Cyber Supply Chain Risk Management Plan?":
                    ReportTextNew = _getstring(categoryResx, "S47", "Are contracts with suppliers and third-party partners used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan?");
                    break;
                case "Are contracts with suppliers and third-party partners used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan?":
                    ReportTextNew = _getstring(categoryResx, "S47", "Are contracts with suppliers and third-party partners used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan?");
                    break;

                case "Assessment of Suppliers and Third Party Partners":
                    ReportTextNew = _getstring(categoryResx, "S48", "Assessment of Suppliers and Third Party Partners");
                    break;
                // The S49 labels differ only by "are routinely assessed" versus "routinely
                // assessed".
                case "Are suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations? Please attach or retain records of the assessments.":
                    ReportTextNew = _getstring(categoryResx, "S49", "Are suppliers and third-party partners routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations? Please attach or retain records of the assessments.");
                    break;
                case "Are suppliers and third-party partners routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations? Please attach or retain records of the assessments.":
                    ReportTextNew = _getstring(categoryResx, "S49", "Are suppliers and third-party partners routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations? Please attach or retain records of the assessments.");
                    break;

                // Response and recovery subheading S50, followed by question S51 in two forms that
                // differ by "are" before "conducted".
                case "Response and recovery with Suppliers and Third Party Partners":
                    ReportTextNew = _getstring(categoryResx, "S50", "Response and recovery with Suppliers and Third Party Partners");
                    break;
                case "Are response and recovery planning and testing are conducted with suppliers and third-party providers? Attach any supporting documentation regarding the latest test.":
                    ReportTextNew = _getstring(categoryResx, "S51", "Are response and recovery planning and testing conducted with suppliers and third-party providers? Attach any supporting documentation regarding the latest test.");
                    break;
                case "Are response and recovery planning and testing conducted with suppliers and third-party providers? Attach any supporting documentation regarding the latest test.":
                    ReportTextNew = _getstring(categoryResx, "S51", "Are response and recovery planning and testing conducted with suppliers and third-party providers? Attach any supporting documentation regarding the latest test.");
                    break;

                // Answer values share this switch with headings and prompts. Any reportText
                // exactly equal to "Yes" or "No" is translated as S52 or S53, while "YES" or "yes
                // " is left to the default.
                case "Yes":
                    ReportTextNew = _getstring(categoryResx, "S52", "Yes");
                    break;
                case "No":
                    ReportTextNew = _getstring(categoryResx, "S53", "No");
                    break;

                // The remaining cases, S54 to S60, cover the Policies and Procedures and Security
                // Officer items. As above, the key alone decides the output.
                case "Policies and Procedures":
                    ReportTextNew = _getstring(categoryResx, "S54", "Policies and Procedures");
                    break;
                case "Written Documentation":
                    ReportTextNew = _getstring(categoryResx, "S55", "Written Documentation");
                    break;
                // S56 accepts both "have a written" and "have written"; the latter is the English
                // wording passed on.
                case "Does your organization have a written Policies and Procedures regarding cybersecurity? If yes, please attach.":
                    ReportTextNew = _getstring(categoryResx, "S56", "Does your organization have written Policies and Procedures regarding cybersecurity? If yes, please attach.");
                    break;
                case "Does your organization have written Policies and Procedures regarding cybersecurity? If yes, please attach.":
                    ReportTextNew = _getstring(categoryResx, "S56", "Does your organization have written Policies and Procedures regarding cybersecurity? If yes, please attach.");
                    break;

                case "Security Officer":
                    ReportTextNew = _getstring(categoryResx, "S57", "Security Officer");
                    break;
                // S58 maps the shorter "This will be" phrasing onto the longer "This workforce
                // member will be" wording.
                case "Who at your company is currently acting as the Security Officer? This will be the primary point of contact for information and events related to cybersecurity.":
                    ReportTextNew = _getstring(categoryResx, "S58", "Who at your company is currently acting as the Security Officer? This workforce member will be the primary point of contact for information and events related to cybersecurity.");
                    break;
                case "Who at your company is currently acting as the Security Officer? This workforce member will be the primary point of contact for information and events related to cybersecurity.":
                    ReportTextNew = _getstring(categoryResx, "S58", "Who at your company is currently acting as the Security Officer? This workforce member will be the primary point of contact for information and events related to cybersecurity.");
                    break;

                case "Security Officer Contact":
                    ReportTextNew = _getstring(categoryResx, "S59", "Security Officer Contact");
                    break;
                // S60 has one label, including its trailing question mark; a version ending in a
                // period would not match.
                case "Enter the contact information for your Security Officer?":
                    ReportTextNew = _getstring(categoryResx, "S60", "Enter the contact information for your Security Officer?");
                    break;
            }
            // The switch has no early return, so this line runs after every matched or unmatched
            // path. It replaces the survey-specific resource set chosen at the start with this
            // fixed value, which any later reader of categoryResx then sees.
            categoryResx = "Survey Results Docx New";
            // Returns the translated string if a case matched. Otherwise it returns the input
            // text, or an empty string when outputResults was false, as set before the switch.
            return ReportTextNew;
		}
  
	}
}
