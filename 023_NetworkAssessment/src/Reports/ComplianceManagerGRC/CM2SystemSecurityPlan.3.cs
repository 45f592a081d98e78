/*
 * Writes parts of a System Security Plan Word report: a contents page, plus the overview and
 * system-environment introduction text. Every visible string comes from the class's localization
 * lookup, given a key and its English text. TableOfContents picks one of two layouts from a global
 * report-modernization flag and ends with a page break, which separates the contents from whatever
 * is written next. OutputOverviewSectionText and OutputSystemEnvironmentSectionText read the
 * standard from SSPAssessmentVariables and hand off to fixed paragraph sets, several of which
 * differ only in a few string keys. All methods append to the passed WordDocument in call order
 * and return nothing.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        /// <summary>
        /// Builds the contents page: a heading, a blank paragraph, link entries for sections 1 to 3
        /// and a page break. systemInformationWorksheetPresent only decides whether the seven
        /// system-information entries under the Overview appear; the section 2 and 3 entries are
        /// written in every case. The entries are hard-coded in both branches, so a section added
        /// or renamed in the report body has to be edited in both branches here to show up in the
        /// contents.
        /// </summary>
        public static void TableOfContents(WordDocument doc, bool systemInformationWorksheetPresent)
        {
            // The modern branch gathers the child entries of each top-level section into one list
            // and passes it with a group number. The legacy branch makes one call per entry with a
            // depth number. The two branches use different AddBookmarkHyperlink overloads.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {

                // Both branches start with the same localized title (key S4) and a blank
                // paragraph, so a change to the page heading has to be made twice.
                AddH1(doc, IL8N.IL8NHelper._getstring(category, "S4", "System Security Plan"));

                AddEmptyPara(doc);

                // levelNum numbers the three top-level groups passed to AddBookmarkHyperlink: 1
                // for the Overview, 2 for System Environment and 3 for System Security
                // Requirements. It is incremented after each group's call.
                int levelNum = 1;
                // Each pair holds a bookmark key as Key and the link text as Value. The key is
                // computed by SurveyResults.GetBookmarkId from the same localized string that is
                // shown, so both halves of an entry come from one lookup key.
                List<KeyValuePair<string, string>> kvps = new List<KeyValuePair<string, string>>();
                // Without the worksheet the list stays empty and the Overview group is still
                // written, with no children. In the legacy branch the Overview line likewise stays
                // but loses its seven sub-entries.
                if (systemInformationWorksheetPresent)
                {
                    // Each line looks the string up twice with the same key, once for the bookmark
                    // key and once for the visible text. Changing the key or the English text on
                    // only one side would make the pair disagree.
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S8", "System Name")), IL8N.IL8NHelper._getstring(category, "S8", "System Name")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S9", "System Categorization")), IL8N.IL8NHelper._getstring(category, "S9", "System Categorization")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S10", "System Identifier")), IL8N.IL8NHelper._getstring(category, "S10", "System Identifier")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System")), IL8N.IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S12", "Information Owner")), IL8N.IL8NHelper._getstring(category, "S12", "Information Owner")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S13", "System Owner")), IL8N.IL8NHelper._getstring(category, "S13", "System Owner")));
                    kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S14", "Function and Purpose")), IL8N.IL8NHelper._getstring(category, "S14", "Function and Purpose")));

                }

                // The Overview title here is the S475 text, without the "1 - " prefix that the
                // legacy branch shows with S7. The group's position is passed as levelNum instead.
                AddBookmarkHyperlink(doc, levelNum, IL8N.IL8NHelper._getstring(category, "S475", "Overview"), kvps);
                levelNum++;
                // The same list object is reused for the next group, so it is emptied here.
                // Without Clear, the System Environment group would also list the seven Overview
                // entries.
                kvps.Clear();

                // All eleven section 2 entries go into one flat list, including third-level ones
                // such as 2.2.1 and 2.3.4. Unlike the legacy branch, no depth is passed per entry,
                // so their nesting shows only through the numbers in their text.
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S16", "2.1 - System Environment")), IL8N.IL8NHelper._getstring(category, "S16", "2.1 - System Environment")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory")), IL8N.IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory")), IL8N.IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram")), IL8N.IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory")), IL8N.IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries")), IL8N.IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems")), IL8N.IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary")), IL8N.IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers")), IL8N.IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers")), IL8N.IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership")), IL8N.IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership")));

                // Group 2 takes the S476 title. levelNum is 2 here because it was incremented once
                // after the Overview group.
                AddBookmarkHyperlink(doc, levelNum, IL8N.IL8NHelper._getstring(category, "S476", "System Environment"), kvps);
                levelNum++;
                // Emptied again so the fourteen control-family entries, 3.1 through 3.14, start
                // from an empty list.
                kvps.Clear();

                // NIST SP 800-171 Rev2 controls
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S28", "3.1 - Access Control")), IL8N.IL8NHelper._getstring(category, "S28", "3.1 - Access Control")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training")), IL8N.IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability")), IL8N.IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management")), IL8N.IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication")), IL8N.IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S33", "3.6 - Incident Response")), IL8N.IL8NHelper._getstring(category, "S33", "3.6 - Incident Response")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S34", "3.7 - Maintenance")), IL8N.IL8NHelper._getstring(category, "S34", "3.7 - Maintenance")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S35", "3.8 - Media Protection")), IL8N.IL8NHelper._getstring(category, "S35", "3.8 - Media Protection")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security")), IL8N.IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection")), IL8N.IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment")), IL8N.IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment")), IL8N.IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection")), IL8N.IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection")));
                kvps.Add(new KeyValuePair<string, string>(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(IL8N.IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity")), IL8N.IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity")));
                // Group 3 is the last, so levelNum is not incremented and the list is not cleared
                // afterwards. The list goes out of scope when the method returns.
                AddBookmarkHyperlink(doc, levelNum, IL8N.IL8NHelper._getstring(category, "S477", "System Security Requirements"), kvps);


                // The page break ends the contents page, so the text written after it begins on a
                // new page; the legacy branch ends the same way.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                // Legacy layout: each AddBookmarkHyperlink call passes an empty string first and a
                // depth last. The depth is 0 for whole sections such as "2 - System Environment",
                // 1 for x.y entries and 2 for x.y.z entries, matching the number at the start of
                // each text.
                AddH1(doc, IL8N.IL8NHelper._getstring(category, "S4", "System Security Plan"));

                AddEmptyPara(doc);


                // Table of Contents
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S7", "1 - Overview"), 0);
                // Same condition as in the modern branch. The seven entries use the same keys, S8
                // to S14, at depth 1, so both layouts list the same system-information items.
                if (systemInformationWorksheetPresent)
                {
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S8", "System Name"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S9", "System Categorization"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S10", "System Identifier"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S12", "Information Owner"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S13", "System Owner"), 1);
                    AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S14", "Function and Purpose"), 1);
                }
                // Unlike the modern branch, the top-level lines use their own numbered strings
                // (S7, S15, S27) rather than S475 to S477. The two layouts can therefore show
                // different top-level wording for the same section.
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S15", "2 - System Environment"), 0);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S16", "2.1 - System Environment"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory"), 1);
                // The order of calls is the order of the entries, and only the depth number
                // relates a line to the one written before it. Here depth 2 follows the 2.2 line
                // at depth 1, so moving a call changes which line it sits under.
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers"), 2);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership"), 1);
                // Section 3 lists, at depth 1, the same fourteen control families, 3.1 to 3.14,
                // that the modern branch puts in group 3.
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S27", "3 - System Security Requirements"), 0);
                // NIST SP 800-171 Rev2 controls
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S28", "3.1 - Access Control"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S33", "3.6 - Incident Response"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S34", "3.7 - Maintenance"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S35", "3.8 - Media Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity"), 1);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }
        /// <summary>
        /// Writes the overview text used when the standard passes none of the specific checks in
        /// OutputOverviewSectionText. It has an assessment statement, a description of the plan, a
        /// mixed-format methodology sentence and a closing statement, with a blank paragraph before
        /// each of the first three and between the last two. Its wording names both CMMC 2.0 levels
        /// and NIST 800-171 together, while the CMMC variants below name only their own level.
        /// </summary>
        public static void OverviewSectionTextDefault(WordDocument doc)
        {
            AddEmptyPara(doc);

            // S43 is the combined-standard version of the assessment sentence. The CMMC variants
            // below use S51000 and S51002 instead, while the S44 sentence that follows is shared
            // by all three variants shown here.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S43", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the CMMC 2.0 - Level 1, CMMC 2.0 - Level 2 and/or NIST 800-171 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));

            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

            AddEmptyPara(doc);

            // GetSpecialFormattingParagraphAddPeriod returns a paragraph that is added straight to
            // the body, rather than written through an Add helper. The first list holds the
            // sentence as nine fragments in reading order. The second list repeats four of them,
            // looked up with the same keys S46, S4601, S50 and S5002, so their text matches
            // fragments of the first list exactly. The two single-blank lists, the null and the
            // true are passed the same way in every overview variant.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                IL8N.IL8NHelper._getstring(category, "S49", " and/or "),
                IL8N.IL8NHelper._getstring(category, "S4601", "NIST 800-171"),
                IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                IL8N.IL8NHelper._getstring(category, "S5001", " and "),
                IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report"),
                IL8N.IL8NHelper._getstring(category, "S47", "). Issues are noted in the "),
                IL8N.IL8NHelper._getstring(category, "S48", "Plan of Action and Milestones report")
                },
                new List<string>()
                {
                    IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                    IL8N.IL8NHelper._getstring(category, "S4601", "NIST 800-171"),
                    IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                    IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report")
                },
                new List<string>()
                {
                    ""
                },
                new List<string>()
                {
                    ""
                },
                null,
                true
                ));
            // This blank paragraph is followed by S51, which names the NIST SP 800-171 DoD
            // Assessment Scoring report alongside the risk documents. The Level 1 variant drops
            // that report, and the Level 2 variant names its CMMC 2.0 - Level 2 form.
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51", "This document supplements the Risk Analysis, Risk Treatment Plan, and NIST SP 800-171 DoD Assessment Scoring report and offers substantiation and verification of compliance with control requirements."));
        }
        /// <summary>
        /// Picks one overview writer from the standard held in reportVariables. It tests the checks
        /// in the order written and stops at the first that is true. reportVariables is
        /// dereferenced without a null check.
        /// </summary>
        public static void OutputOverviewSectionText(WordDocument doc, SSPAssessmentVariables reportVariables)
        {
            if (reportVariables.standard.IsCmmc20Level1())
            {
                OverviewSectionTextCmmc20Level1(doc);
            }
            else if (reportVariables.standard.IsCmmc20Level2())
            {
                OverviewSectionTextCmmc20Level2(doc);
            }
            else if (reportVariables.standard.IsCmmc213Level2())
            {
                OverviewSectionTextCmmc213Level2(doc);
            }
            else if (reportVariables.standard.IsNist800171())
            {
                OverviewSectionTextNist800171(doc);
            }
            else if (reportVariables.standard.IsNist800171A())
            {
                OverviewSectionTextNist800171A(doc);
            }
            else
            {
                // Reached by every standard not matched above, so a standard without its own case
                // gets the combined CMMC and NIST wording.
                OverviewSectionTextDefault(doc);
            }
        }

        /// <summary>
        /// Writes the single introductory sentence of the system-environment section, chosen from
        /// the standard. Unlike the overview dispatch there is no final else, so a standard
        /// matching none of the three tests adds no paragraph at all.
        /// </summary>
        public static void OutputSystemEnvironmentSectionText(WordDocument doc, SSPAssessmentVariables reportVariables)
        {
            // IsCmmc213Level2 is tested first and uses S493, whose text names CMMC - Level 2
            // without the 2.0 label.
            if (reportVariables.standard.IsCmmc213Level2())
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S493", "We have performed a System Inventory and Risk Assessment as part of our routine CMMC - Level 2 and/or a NIST 800-171 Rev. 2 compliance review."));
            }
            else if (reportVariables.standard.IsCmmc20Level1() || reportVariables.standard.IsCmmc20Level2())
            {
                // The IsCmmc20Level1 and IsCmmc20Level2 cases share S61. Its English text ends
                // with a space, unlike the other two sentences.
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S61", "We have performed a System Inventory and Risk Assessment as part of our routine CMMC 2.0 - Level 1, CMMC 2.0 - Level 2 and/or a NIST 800-171 Rev. 2 compliance review. "));
            }
            else if (reportVariables.standard.IsNist800171() || reportVariables.standard.IsNist800171A())
            {
                // Both NIST checks share S51008, which names only NIST 800-171 Rev. 2.
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51008", "We have performed a System Inventory and Risk Assessment as part of our routine NIST 800-171 Rev. 2 compliance review."));
            }
        }

        /// <summary>
        /// Level 1 overview: the same five-paragraph sequence as the default. Its assessment
        /// sentence, S51000, names only CMMC 2.0 - Level 1. Its closing sentence, S51001, leaves
        /// out the DoD Assessment Scoring report.
        /// </summary>
        public static void OverviewSectionTextCmmc20Level1(WordDocument doc)
        {
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51000", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the CMMC 2.0 - Level 1 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor. "));

            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

            AddEmptyPara(doc);

            // The third and fourth fragments are blank strings where the default variant has "
            // and/or " and "NIST 800-171". The list still has nine entries in the same positions,
            // and the sentence reads "CMMC 2.0 Assessor Checklist". The second list drops the NIST
            // entry and holds three items.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                "",
                "",
                IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                IL8N.IL8NHelper._getstring(category, "S5001", " and "),
                IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report"),
                IL8N.IL8NHelper._getstring(category, "S47", "). Issues are noted in the "),
                IL8N.IL8NHelper._getstring(category, "S48", "Plan of Action and Milestones report")
                },
                new List<string>()
                {
                    IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                    IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                    IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report")
                },
                new List<string>()
                {
                    ""
                },
                new List<string>()
                {
                    ""
                },
                null,
                true
                ));
            // Separates the methodology sentence from the closing statement, as in the default
            // writer.
            AddEmptyPara(doc);

            // S51001 takes the place of S51 from the default text and mentions only the Risk
            // Analysis and Risk Treatment Plan.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51001", "This document supplements the Risk Analysis and Risk Treatment Plan and offers substantiation and verification of compliance with control requirements."));
        }

        /// <summary>
        /// Level 2 overview: it matches the Level 1 version except for the assessment sentence,
        /// S51002, and the closing sentence, S51003. The extra braces only open a nested block and
        /// change nothing.
        /// </summary>
        public static void OverviewSectionTextCmmc20Level2(WordDocument doc)
        {
            {
                AddEmptyPara(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51002", "We perform a periodic assessment of our information system environment with regards to the principals and functions set as part of the CMMC 2.0 - Level 1, CMMC 2.0 - Level 2 security control requirements. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));

                AddEmptyPara(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S44", "The System Security Plan document contains an overview of the NIST 800-171 Rev. 2 control requirements and the current state of compliance with the control requirements."));

                AddEmptyPara(doc);

                // Same nine-fragment sentence as in the Level 1 writer, with the two blanks and
                // three specially formatted fragments. Each variant builds its own lists, so a
                // wording change to this sentence has to be repeated in every variant.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
                {
                    IL8N.IL8NHelper._getstring(category, "S45", "The methodology for the review and supporting documentation can be found in the various assessment reports and documents (referenced in the "),
                    IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                "",
                "",
                IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                IL8N.IL8NHelper._getstring(category, "S5001", " and "),
                IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report"),
                    IL8N.IL8NHelper._getstring(category, "S47", "). Issues are noted in the "),
                    IL8N.IL8NHelper._getstring(category, "S48", "Plan of Action and Milestones report")
                    },
                    new List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S46", "CMMC 2.0"),
                IL8N.IL8NHelper._getstring(category, "S50", " Assessor Checklist"),
                IL8N.IL8NHelper._getstring(category, "S5002", "Assessment Report")
                    },
                    new List<string>()
                    {
                        ""
                    },
                    new List<string>()
                    {
                        ""
                    },
                    null,
                    true
                    ));
                AddEmptyPara(doc);

                // S51003 names the CMMC 2.0 - Level 2 NIST SP 800-171 DoD Assessment Scoring
                // report, where the Level 1 text names no scoring report.
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S51003", "This document supplements the Risk Analysis, Risk Treatment Plan, and CMMC 2.0 - Level 2 NIST SP 800-171 DoD Assessment Scoring report and offers substantiation and verification of compliance with control requirements."));
            }

        }
    }
}
