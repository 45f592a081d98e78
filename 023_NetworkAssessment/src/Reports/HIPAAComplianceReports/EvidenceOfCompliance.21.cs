/*
 * Builds the Privacy Rule chapter of a HIPAA compliance Word report from survey answers, appending
 * everything to the passed WordDocument in a fixed order. PrivacyRules writes one Heading 1, then
 * a series of Heading 2 groups. The groups cover provider and group-plan privacy notices, record
 * access, law enforcement, marketing, minimum necessary access, confidential communications,
 * business associates, authorizations, emergencies and mental health. Each group shows bordered
 * regulation excerpts followed by Heading 3 requirement entries. For each group one survey topic
 * is read, and an answer of NO replaces the compliance text with a fixed statement; from the
 * record-access group on, it also drops the follow-up entries. Two local counters number the
 * headings and name the bookmarks, so the blocks depend on running in the order written.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes the whole chapter into doc in place and returns nothing. The section argument is
        /// the number printed before every heading: with the default 11 the headings read 11, 11.1,
        /// 11.1.1 and so on. privacyRulesSurvey must contain a topic for each id looked up below.
        /// ccwIssue and issueList are not read here; they are only handed on, together with doc and
        /// the survey, to every AddIssueComplianceText call.
        /// </summary>
        private static void PrivacyRules(WordDocument doc, Survey.Model.Survey privacyRulesSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, int section = 11)
        {
            #region Privacy Rules
            // Header
            int sectionSubLvl_2 = 0, sectionSubLvl_3 = 0;
            // Goes true when the current group's survey topic answers NO. Every entry of that
            // group reads it. It is only ever assigned true after a lookup, so it is set back to
            // false before each new group; otherwise one group's NO would carry into the next
            // group regardless of that group's answer.
            bool boolFlag_1 = false;
            // The chapter bookmark carries no counter and is placed before the Heading 1 text, so
            // it marks the start of the chapter. Every later bookmark name embeds one or both
            // counters.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + " - " + IL8NHelper._getstring(_category, "S582", "Privacy Rule"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The post-increment names the bookmark with the old counter value, and the heading on
            // the next line uses the new one. Starting from 0, this produces bookmark
            // PrivacyRule0, moves the counter to 1, and prints the heading "11.1 - " followed by
            // the looked-up title. Every Heading 2 group repeats this pattern, so Heading 2
            // bookmark suffixes are zero-based while the printed numbers are one-based.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S583", "Health Care Provider - Notice of Privacy Practices"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Intro Paragraph
            Paragraph pintroParagraph = new Paragraph();
            // Citation runs pass true as their first flag and description runs pass false. This
            // one §164.520 citation run object is added to pintroParagraph here, and later to
            // pGiven, pposted, pWebsiteProfile and pGroupPlands, so every excerpt that opens with
            // §164.520 shares it.
            Run runSCName = OfficeWordAPIUtil.CreateRun("§164.520: ",
                true, false, false);
            // The looked-up text ends in a comma and a space. That lets it run straight into the
            // (a)(1) citation, which is added after it in the same paragraph.
            Run runSCDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S584", "Notice of Privacy Practices for PHI, "), false, false, false);
            //SC2
            Run runS2CName = OfficeWordAPIUtil.CreateRun("§164.520(a)(1): ",
                true, false, false);
            // Only the description goes through IL8NHelper._getstring with key S585; the
            // "§164.520(a)(1): " citation on the run above is a literal and is not looked up.
            Run runS2CDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S585", "Except as provided by paragraph (a)(2) or (3) of this section, an individual has a right to adequate notice of the uses and disclosures of protected health information that may be made by the covered entity, and of the individual's rights and the covered entity's legal duties with respect to protected health information."),
                false, false, false);
            // The order of the Add calls fixes the reading order inside the paragraph: main
            // citation, main description, sub-citation, sub-description. Reordering these calls
            // reorders the printed text.
            pintroParagraph.Add(runSCName);
            pintroParagraph.Add(runSCDesc);
            pintroParagraph.Add(runS2CName);
            pintroParagraph.Add(runS2CDesc);
            //This code creates border for intro paragraph
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pintroParagraph });
            // This first bordered block sits directly under the Heading 2. The same
            // pintroParagraph object is passed to AddBorderedTextBlock again under each of the
            // next two Heading 3 entries, so all three show identical §164.520 text.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // pTopic is reassigned once per group, each time through
            // SurveyHelper.GetTopicOrFollowupTopicWithId with that group's topic id. Only its
            // first element is ever read.
            List<Topic> pTopic;
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW001Q");
            // Only element 0 is inspected, so the lookup must return at least one topic and that
            // topic's Response must be non-null for ToUpper to work. The comparison ignores case
            // through ToUpper, so "no", "No" and "NO" all set the flag. Any other answer leaves it
            // false and sends every entry of the group down the compliance path.
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }

            // This is the first Heading 3 of the group. It produces bookmark PrivacyRule1s0, moves
            // sectionSubLvl_3 to 1, and prints "11.1.1". Because sectionSubLvl_2 was already
            // incremented for the Heading 2, whose bookmark was PrivacyRule0, a group's Heading 3
            // bookmark prefix is always one higher than its own Heading 2 bookmark suffix.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S586", "Notice of Privacy Practices Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The intro paragraph is shown again here, so the policy entry repeats the group's
            // §164.520 / (a)(1) excerpt instead of building its own.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pintroParagraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // In this group, NO means the organization is not a Health Care Provider. The S587
            // notice is written as a plain paragraph, without the bold and red used by later
            // groups. All seven entries of the group are still written, each showing the same
            // notice, so the numbering runs to 11.1.7 whatever the answer.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                // Two empty paragraphs separate the notice from the next bookmark and heading. The
                // else branch, tagged with topic id PRW001, passes the issue type, a plain
                // compliance sentence and a Security Exception variant to AddIssueComplianceText.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                //After the paragraph S view the issues
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy,
                IL8NHelper._getstring(_category, "S588", "Our organization has implemented Notice of Privacy Practices policies and procedures."),
                IL8NHelper._getstring(_category, "S589", "Our organization has implemented Notice of Privacy Practices policies and procedures through the use of a Security Exception.*"),
                "PRW001"
                );
            }


            // The interpolated string builds the same name as the concatenation used for the first
            // entry. Here it yields bookmark PrivacyRule1s1, moves sectionSubLvl_3 to 2, and
            // prints the heading "11.1.2".
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S590", "Notice of Privacy Practices - Required Wording"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The third and last use of pintroParagraph. The entries after this one build or reuse
            // other paragraphs for their excerpts.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pintroParagraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // This repeats the same flag test as the entry above. Each entry carries its own copy
            // of the branch, which is why the notice appears once under every provider heading
            // when the answer was NO.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // PRW001.A ties this entry to a follow-up of PRW001. The issue type, the plain
                // statement and the Security Exception statement are passed together with the
                // shared ccwIssue and issueList, in the same argument order as every other call in
                // the method.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesIncorrectWording,
                    IL8NHelper._getstring(_category, "S591", "Our organization has implemented Notice of Privacy Practices - Required Wording policies and procedures."),
                    IL8NHelper._getstring(_category, "S592", "Our organization has implemented Notice of Privacy Practices - Required Wording policies and procedures through the use of a Security Exception.*"),
                    "PRW001.A"
                );
            }


            // Third entry: bookmark PrivacyRule1s2 and heading 11.1.3.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S593", "Notice of Privacy Practices - Given to All New Patients"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pGiven pairs the shared §164.520 citation run with its own description. It is reused
            // under the next two provider entries and again under the website entry of the
            // group-plans section.
            Paragraph pGiven = new Paragraph();
            Run runPGCName = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S594", "Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice."),
                false, false, false);
            // Only the citation run is shared here; runSCDesc is not added. This excerpt therefore
            // reads "§164.520: " followed directly by the S594 text.
            pGiven.Add(runSCName);
            pGiven.Add(runPGCName);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGiven });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // When NO, the same S587 provider notice is used as in the other entries of this
            // group.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The topic id here is PRW001.B. Apart from the issue type, the two statement keys
                // and this id, the call matches the other entries.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients,
                    IL8NHelper._getstring(_category, "S595", "Our organization has implemented Notice of Privacy Practices - Given to All New Patients policies and procedures."),
                    IL8NHelper._getstring(_category, "S596", "Our organization has implemented Notice of Privacy Practices - Given to All New Patients policies and procedures through the use of a Security Exception.*"),
                    "PRW001.B"
                );
            }

            // Fourth entry: bookmark PrivacyRule1s3 and heading 11.1.4.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S597", "Notice of Privacy Practices - Acknowledgement Received from All New Patients"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pGiven is reused instead of building a new paragraph, so this acknowledgement entry
            // shows the same excerpt as the entry before it.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGiven });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The topic id here is PRW001.C, paired with the acknowledgement issue type and
                // the S598 and S599 statements.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients,
                    IL8NHelper._getstring(_category, "S598", "Our organization has implemented Notice of Privacy Practices - Acknowledgement Received from All New Patients policies and procedures."),
                    IL8NHelper._getstring(_category, "S599", "Our organization has implemented Notice of Privacy Practices - Acknowledgement Received from All New Patients policies and procedures through the use of a Security Exception.*"),
                    "PRW001.C"
                );
            }

            // Fifth entry: bookmark PrivacyRule1s4 and heading 11.1.5.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S600", "Notice of Privacy Practices - Available Upon Request"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // This is the third consecutive use of pGiven in this group.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGiven });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The topic id here is PRW001.D. The Security Exception statement (S602) words the
                // requirement slightly differently from the plain statement (S601); each is looked
                // up by its own key.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotAvailableUponRequest,
                    IL8NHelper._getstring(_category, "S601", "Our organization has implemented Notice of Privacy Practices - Available Upon Request policies and procedures."),
                    IL8NHelper._getstring(_category, "S602", "Our organization has implemented Notice of Privacy Practices - Available Upon Request by Patients policies and procedures through the use of a Security Exception.*"),
                    "PRW001.D"
                );
            }

            // Sixth entry: bookmark PrivacyRule1s5 and heading 11.1.6.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S603", "Notice of Privacy Practices - Posted in Patient Area"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pposted copies the layout of the intro paragraph. It holds the shared §164.520
            // citation and description runs, then the (c)(2)(iii)(B) citation and its text, so the
            // main section appears before the specific clause.
            Paragraph pposted = new Paragraph();
            Run runpostedName = OfficeWordAPIUtil.CreateRun("§164.520(c)(2) (iii)(B): ",
                true, false, false);
            Run runpostedDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S604", "A covered health care provider that has a direct treatment relationship with an individual must: Post the notice in a clear and prominent location where it is reasonable to expect individuals seeking service from the covered health care provider to be able to read the notice."),
                false, false, false);
            pposted.Add(runSCName);
            pposted.Add(runSCDesc);
            pposted.Add(runpostedName);
            pposted.Add(runpostedDesc);
            // This is the only use of pposted; the next entry builds its own paragraph.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pposted });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The topic id here is PRW001.E, for the posting requirement.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotPostedinPatientArea,
                    IL8NHelper._getstring(_category, "S605", "Our organization has implemented Notice of Privacy Practices - Posted in Patient Area policies and procedures."),
                    IL8NHelper._getstring(_category, "S606", "Our organization has implemented Notice of Privacy Practices - Posted in Patient Area policies and procedures through the use of a Security Exception.*"),
                    "PRW001.E"
                );
            }
            // Seventh and last provider entry: bookmark PrivacyRule1s6 and heading 11.1.7.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S607", "Notice of Privacy Practices - Prominently Displayed on Website"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pWebsiteProfile follows the same four-run pattern as pposted: the shared §164.520
            // runs first, then the (c)(3) citation and the S608 text.
            Paragraph pWebsiteProfile = new Paragraph();
            Run runWebsiteCName = OfficeWordAPIUtil.CreateRun("§164.520(c)(3) ",
                true, false, false);
            Run runWebsiteCDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S608", "A covered entity that maintains a website that provides information about the covered entity's customer services or benefits must prominently post its notice on the website and make the notice available electronically through the website."),
                false, false, false);
            pWebsiteProfile.Add(runSCName);
            pWebsiteProfile.Add(runSCDesc);
            pWebsiteProfile.Add(runWebsiteCName);
            pWebsiteProfile.Add(runWebsiteCDesc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pWebsiteProfile });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The topic id here is PRW001.F. After this call sectionSubLvl_3 stands at 7, and
                // it is reset on the next line.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
                    IL8NHelper._getstring(_category, "S609", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures."),
                    IL8NHelper._getstring(_category, "S610", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures through the use of a Security Exception.*"),
                    "PRW001.F"
                );
            }

            // Resetting sectionSubLvl_3 restarts the Heading 3 numbering for the new group;
            // without it the first group-plans heading would read 11.2.8 instead of 11.2.1.
            // Clearing boolFlag_1 stops a provider NO from carrying into a group-plans answer that
            // is not NO.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Produces bookmark PrivacyRule1, moves the counter to 2, and prints heading 11.2.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S611", "Group Healthcare Plans - Notice of Privacy Practices"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Intro
            Paragraph pGroupPlands = new Paragraph();
            // The group-plans excerpt pairs the shared §164.520 citation run with this S612
            // description. pGroupPlands is then reused by three of the four entries in this group.
            Run runGPName = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S612", "Notice of Privacy Practices for protected health information"),
                false, false, false);
            pGroupPlands.Add(runSCName);
            pGroupPlands.Add(runGPName);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGroupPlands });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            pTopic.Clear();
            // The second group reads topic PRW002Q. It has the same requirements as PRW001Q: at
            // least one match, and a non-null Response.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW002Q");
            // A NO here sets the flag for all four group-plans entries. Each of them then prints
            // S614, which says the organization is not a Group Healthcare Plan Provider, in place
            // of compliance text.
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First group-plans entry: bookmark PrivacyRule2s0 and heading 11.2.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S613", "Providing and Displaying Notice of Privacy Practices"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGroupPlands });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                // The S614 notice is plain, as in the provider group, and every entry of this
                // group is written whatever the answer.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614", "The organization is not a Group Healthcare Plan Provider."));
                // The compliance branch below reuses the provider issue type
                // MissingNoticeofPrivacyPracticesPolicy. What sets it apart from the provider call
                // is the topic id PRW002 and the S615 and S616 statements.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                //After the intro paragraph show the issues
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy,
                IL8NHelper._getstring(_category, "S615", "Our organization has implemented Notice of Privacy Practices policies and procedures."),
                IL8NHelper._getstring(_category, "S616", "Our organization has implemented Notice of Privacy Practices policies and procedures through the use of a Security Exception.*"),
                "PRW002"
                );
            }
            // Second entry: bookmark PrivacyRule2s1 and heading 11.2.2. Its topic id is PRW003, a
            // top-level id rather than a follow-up such as PRW002.A.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S617", "Notice of Privacy Practices Provided to All New Members"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGroupPlands });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614", "The organization is not a Group Healthcare Plan Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // The issue type is shared with the provider entry for giving the notice to all
                // new patients. Different statement keys (S618, S619) and topic id PRW003 are
                // passed with it.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients,
                    IL8NHelper._getstring(_category, "S618", "Our organization has implemented Notice of Privacy Practices - Given to All New Members policies and procedures."),
                    IL8NHelper._getstring(_category, "S619", "Our organization has implemented Notice of Privacy Practices - Given to All New Members policies and procedures through the use of a Security Exception.*"),
                    "PRW003"
                );
            }
            // Third entry: bookmark PrivacyRule2s2 and heading 11.2.3.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S620", "Notice of Privacy Practices Prominently Displayed on Website"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGiven });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614", "The organization is not a Group Healthcare Plan Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // This reuses the website issue type from the provider group, with topic id
                // PRW004.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
                    IL8NHelper._getstring(_category, "S621", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures."),
                    IL8NHelper._getstring(_category, "S622", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures through the use of a Security Exception.*"),
                    "PRW004"
                );
            }

            // Fourth and last group-plans entry: bookmark PrivacyRule2s3 and heading 11.2.4.
            OfficeWordAPIUtil.AddBookmark($"PrivacyRule{sectionSubLvl_2}s{sectionSubLvl_3++}", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S623", "Notice of Privacy Practices - Workforce Training"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pGroupPlands });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614", "The organization is not a Group Healthcare Plan Provider."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // NoticeofPrivacyPracticesTraining is tagged with topic id PRW005. It appears only
                // in this group.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesTraining,
                    IL8NHelper._getstring(_category, "S624", "Our organization has implemented Notice of Privacy Practices - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S625", "Our organization has implemented Notice of Privacy Practices - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW005"
                );
            }
            // From this reset on, every group follows a different pattern. A NO prints a bold red
            // notice under the policy entry and skips the rest of the group, so that group's
            // numbering ends at .1.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Produces bookmark PrivacyRule2, moves the counter to 3, and prints heading 11.3.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S626", "Patient's Right to Access Records"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The two excerpts go in separate paragraphs. They are passed with an empty Paragraph
            // between them, which leaves a blank line inside the border between §164.524(b)(1) and
            // §164.524(c)(3).
            Paragraph pAccessRecord = new Paragraph();
            Paragraph pAccessRecord2 = new Paragraph();
            // The citation and the looked-up text are joined into one run rather than split into a
            // citation run and a description run. Both parts therefore carry the same false flags.
            Run runARCName = OfficeWordAPIUtil.CreateRun(
                "§164.524(b)(1) " + IL8NHelper._getstring(_category, "S627", "The covered entity must permit an individual to request access to review or to obtain a copy of the protected health information about the individual that is maintained in a designated record set. The covered entity may require individuals to make requests for access in writing, provided that it informs individuals of such a requirement."),
                false, false, false);
            // The leading space in the literal comes before the citation. It is part of the run
            // text and is printed.
            Run runARC2Name = OfficeWordAPIUtil.CreateRun(
                " §164.524(c)(3) " + IL8NHelper._getstring(_category, "S628", "If the covered entity does not maintain the protected health information that is the subject of the individual's request for access, and the covered entity knows where the requested information is maintained, the covered entity must inform the individual where to direct the request for access."),
                false, false, false);
            pAccessRecord.Add(runARCName);
            pAccessRecord2.Add(runARC2Name);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pAccessRecord, new Paragraph(), pAccessRecord2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            // This topic id has no Q suffix. The same string, PRW006, is also passed as the topic
            // id of the policy entry's compliance call below.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW006");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First record-access entry: bookmark PrivacyRule3s0 and heading 11.3.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S629", "Written Patient's Right to Access Records Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pARP is created outside the branch because the policy entry uses it whatever the
            // answer. The deadline, mental-health, what-to-provide and deceased entries inside the
            // else branch reuse it too.
            Paragraph pARP = new Paragraph();
            Run runARPName = OfficeWordAPIUtil.CreateRun(
                "§164.524: ",
                true, false, false);
            Run runARPDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S630", "Access of individuals to protected health information."),
                false, false, false);
            pARP.Add(runARPName);
            pARP.Add(runARPDesc);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pARP });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Here a NO prints S631 in bold red and skips the entire else block. The fees,
            // deadline, mental-health, what-to-provide and deceased entries are then left out,
            // sectionSubLvl_3 stops at 1, and bookmarks PrivacyRule3s1 to PrivacyRule3s5 are never
            // created.
            if (boolFlag_1)
            {
                // Named arguments turn on bold and set the color string "red" for this notice
                // only. The provider and group-plan notices above omit them.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."),bold: true,color:"red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Any answer other than NO reaches this branch. It writes the policy compliance
                // text and then five more Heading 3 entries, tagged PRW006.A through PRW006.E,
                // continuing the numbering from 11.3.2.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NowrittenPatientsRighttoAccessRecordsPolicy,
                    IL8NHelper._getstring(_category, "S632", "Our organization has implemented Written Patient's Right to Access Records policies and procedures."),
                    IL8NHelper._getstring(_category, "S633", "Our organization has implemented Written Patient's Right to Access Records policies and procedures through the use of a Security Exception.*"),
                    "PRW006"
                );
                // Bookmark PrivacyRule3s1 and heading 11.3.2. The counter keeps increasing inside
                // the branch, so these entries follow the policy entry's number directly.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S634", "Fees for Medical Records Consistent with HIPAA and Other Regulations"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // pFeesIssue is built only on this path, because the fees entry exists only when
                // the answer is not NO.
                Paragraph pFeesIssue = new Paragraph();
                Run runFeesIssueCName = OfficeWordAPIUtil.CreateRun("§164.524: ",
                true, false, false);
                Run runFeesIssueCDesc = OfficeWordAPIUtil.CreateRun(
                    IL8NHelper._getstring(_category, "S635", "Access of Individuals to PHI, "), false, false, false);
                Run runFeesIssueC2Name = OfficeWordAPIUtil.CreateRun(
                    "§164.524(b)(4) ", false, false, false);
                Run runFeesIssueC2Desc = OfficeWordAPIUtil.CreateRun(
                    IL8NHelper._getstring(_category, "S636", "If the individual requests a copy of the protected health information or agrees to a summary or explanation of such information, the covered entity may impose a reasonable, cost-based fee, provided that the fee includes only the cost of: (i) Copying, including the cost of supplies for and labor of copying, the protected health information requested by the individual; (ii) Postage, when the individual has requested the copy, or the summary or explanation, be mailed; and (iii) Preparing an explanation or summary of the protected health information, if agreed to by the individual as required by paragraph (c)(2)(ii) of this section."),
                    false, false, false);
                // Run order gives citation, "Access of Individuals to PHI, ", the (b)(4) citation,
                // and then the fee text. The comma at the end of S635 joins the first description
                // to the (b)(4) citation.
                pFeesIssue.Add(runFeesIssueCName);
                pFeesIssue.Add(runFeesIssueCDesc);
                pFeesIssue.Add(runFeesIssueC2Name);
                pFeesIssue.Add(runFeesIssueC2Desc);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pFeesIssue });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The topic id here is PRW006.A, with the fees issue type and the S637 and S638
                // statements.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations,
                    IL8NHelper._getstring(_category, "S637", "Our organization has implemented Patient's Right to Access Records - Fees policies and procedures consistent with HIPAA and other regulations."),
                    IL8NHelper._getstring(_category, "S638", "Our organization has implemented Patient's Right to Access Records - Fees policies and procedures consistent with HIPAA and other regulations through the use of a Security Exception.*"),
                    "PRW006.A"
                );
                // Bookmark PrivacyRule3s2 and heading 11.3.3.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S639", "Patient's Rights to Access Records - Deadline"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // pARP is reused, so the deadline entry shows the same §164.524 excerpt as the
                // policy entry.
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pARP });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeadline,
                    IL8NHelper._getstring(_category, "S640", "Our organization has implemented Patient's Right to Access Records - Deadline policies and procedures."),
                    IL8NHelper._getstring(_category, "S641", "Our organization has implemented Patient's Right to Access Records - Deadline policies and procedures through the use of a Security Exception.*"),
                    "PRW006.B"
                );
                // Bookmark PrivacyRule3s3 and heading 11.3.4. The entry reuses pARP, and its topic
                // id is PRW006.C.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S642", "Patient's Rights to Access Mental Health Records"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pARP });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessMentalHealthRecords,
                    IL8NHelper._getstring(_category, "S643", "Our organization has implemented Patient's Right to Access Mental Health Records policies and procedures."),
                    IL8NHelper._getstring(_category, "S644", "Our organization has implemented Patient's Right to Access Mental Health Records policies and procedures through the use of a Security Exception.*"),
                    "PRW006.C"
                );
                // Bookmark PrivacyRule3s4 and heading 11.3.5. pARP is reused once more, and the
                // topic id is PRW006.D.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S645", "Patient's Rights to Access Records - What to Provide"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pARP });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsWhattoProvide,
                    IL8NHelper._getstring(_category, "S646", "Our organization has implemented Patient's Right to Access Records - What to Provide policies and procedures."),
                    IL8NHelper._getstring(_category, "S647", "Our organization has implemented Patient's Right to Access Records - What to Provide policies and procedures through the use of a Security Exception.*"),
                    "PRW006.D"
                );
                // Bookmark PrivacyRule3s5 and heading 11.3.6. This is the last record-access
                // entry, with topic id PRW006.E.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S648", "Patient's Rights to Access Records - Deceased Individuals"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pARP });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeceasedIndividuals,
                    IL8NHelper._getstring(_category, "S649", "Our organization has implemented Patient's Right to Access Records - Deceased Individuals policies and procedures."),
                    IL8NHelper._getstring(_category, "S650", "Our organization has implemented Patient's Right to Access Records - Deceased Individuals policies and procedures through the use of a Security Exception.*"),
                    "PRW006.E"
                );
            }
            // The reset is needed on both paths, because sectionSubLvl_3 ends this group at 1
            // after a NO and at 6 otherwise.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : LAW ENFORCEMENT, COURT ORDERS AND SUBPOENAS
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // The bookmark on the line above is PrivacyRule3; the counter then moves to 4 and this
            // line prints heading 11.4.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S651", "Law Enforcement, Court Orders, and Subpoenas"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pCrules is built before the branch because the policy entry and the training entry
            // both use it.
            Paragraph pCrules = new Paragraph();
            Run runCRulesName = OfficeWordAPIUtil.CreateRun("§164.512: ",
                true, false, false);
            Run runCRulesDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S652", "Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings."),
                false, false, false);
            pCrules.Add(runCRulesName);
            pCrules.Add(runCRulesDesc);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pCrules });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW007");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule4s0 and heading 11.4.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S653", "Law Enforcement, Court Orders, and Subpoenas Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pCrules });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO prints the bold red S631 notice and leaves out the workforce-training entry, so
            // no PrivacyRule4s1 bookmark is created.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingLawEnforcementCourtOrdersandSubpoenasPolicy,
                    IL8NHelper._getstring(_category, "S654", "Our organization has implemented Law Enforcement, Court Orders, and Subpoenas policies and procedures."),
                    IL8NHelper._getstring(_category, "S655", "Our organization has implemented Law Enforcement, Court Orders, and Subpoenas policies and procedures through the use of a Security Exception.*"),
                    "PRW007"
                );
                // Reached only on the non-NO path: bookmark PrivacyRule4s1 and heading 11.4.2,
                // tagged PRW007.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S656", "Law Enforcement, Court Orders, and Subpoenas Policy - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pCrules });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.LawEnforcementCourtOrdersandSubpoenasTraining,
                    IL8NHelper._getstring(_category, "S657", "Our organization has implemented Law Enforcement, Court Orders, and Subpoenas - Workforce Training policies and procedures. "),
                    IL8NHelper._getstring(_category, "S658", "Our organization has implemented Law Enforcement, Court Orders, and Subpoenas - Training policies and procedures through the use of a Security Exception.* "),
                    "PRW007.A"
                );
            }
            // Reset before the marketing group, for the same reasons as the earlier resets.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : MARKETING
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule4 and heading 11.5.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S659", "Marketing"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pMarkdef = new Paragraph();
            Paragraph pMarkauth = new Paragraph();
            // Key S659 is looked up twice, once for the heading and once for the label inside this
            // run, so both show the same text. The label is wrapped between the §164.501 literal
            // and a trailing colon.
            Run runMarkDefName = OfficeWordAPIUtil.CreateRun("§164.501: " + IL8NHelper._getstring(_category, "S659", "Marketing") + ": ",
                true, false, false);
            Run runMarkDefDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S660", "Except as provided in paragraph (2) of this definition, marketing means to make a communication about a product or service that encourages recipients of the communication to purchase or use the product or service."),
                false, false, false);
            Run runMarkAuthName = OfficeWordAPIUtil.CreateRun("§164.508: ",
                true, false, false);
            Run runMarkAuthDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S661", "Uses and disclosures for which an authorization is required, "),
                false, false, false);
            // The (a)(3) citation run is shared: pMarkauth uses it here, and pMarketAuthP1 adds it
            // again below.
            Run runMarkAuth2Name = OfficeWordAPIUtil.CreateRun("§164.508(a)(3): ",
                true, false, false);
            // The description is built from two looked-up fragments with the literal "§164.532"
            // placed between them. The citation is therefore never part of a translated string,
            // and the S662 and S663 texts must read correctly around it.
            Run runMarkAuth2Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S662", "Notwithstanding any provision of this subpart, other than the transition provisions in ")
                +
                "§164.532"
                +
                IL8NHelper._getstring(_category, "S663", ", a covered entity must obtain an authorization for any use or disclosure of protected health information for marketing."),
                false, false, false);
            // The definition and the authorization requirement go in separate paragraphs, so the
            // empty Paragraph passed between them shows as a gap inside the border.
            pMarkdef.Add(runMarkDefName);
            pMarkdef.Add(runMarkDefDesc);
            pMarkauth.Add(runMarkAuthName);
            pMarkauth.Add(runMarkAuthDesc);
            pMarkauth.Add(runMarkAuth2Name);
            pMarkauth.Add(runMarkAuth2Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMarkdef, new Paragraph(), pMarkauth });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW008");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule5s0 and heading 11.5.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S664", "HIPAA-related Marketing Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph pMarketAuthP1 = new Paragraph();
            Run runMarketAuthP1_1Name = OfficeWordAPIUtil.CreateRun("§164.501: ",
                true, false, false);
            Run runMarketAuthP1_1Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S665", "Definitions: Marketing, "),
                false, false, false);
            Run runMarketAuthP1_2Name = OfficeWordAPIUtil.CreateRun("§164.508(a)(3): ",
                true, false, false);
            Run runMarketAuthP1_2Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S666", "Authorizations for uses and disclosures - Authorization: Marketing."), false, false, false);
            // pMarketAuthP1 receives the same four run objects already placed in pMarkauth. The
            // bordered block under the policy heading therefore shows the same §164.508 and
            // §164.508(a)(3) text as the second paragraph of the group header.
            pMarketAuthP1.Add(runMarkAuthName);
            pMarketAuthP1.Add(runMarkAuthDesc);
            pMarketAuthP1.Add(runMarkAuth2Name);
            pMarketAuthP1.Add(runMarkAuth2Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMarketAuthP1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO prints the bold red notice and leaves out the marketing workforce-training
            // entry.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                //After paragraphs show issues
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicy,
                IL8NHelper._getstring(_category, "S667", "Our organization has implemented HIPAA-related Marketing policies and procedures."),
                IL8NHelper._getstring(_category, "S668", "Our organization has implemented HIPAA-related Marketing policies and procedures through the use of a Security Exception.*"),
                "PRW008"
                );

                // Bookmark PrivacyRule5s1 and heading 11.5.2. pMarketAuthP1 is reused, and the
                // topic id is PRW008.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S669", "HIPAA-related Marketing Policy - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMarketAuthP1 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicyTraining,
                    IL8NHelper._getstring(_category, "S670", "Our organization has implemented HIPAA-related Marketing - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S671", "Our organization has implemented HIPAA-related Marketing - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW008.A"
                    );
            }
            // Reset before the minimum necessary access group.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : MINIMUM NECESSARY ACCESS
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule5 and heading 11.6.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S672", "Minimum Necessary Access"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pMNAccess = new Paragraph();
            Paragraph pMNAccess2 = new Paragraph();

            // The citations in this group end in " - " rather than a colon. The description runs
            // follow them directly inside each paragraph.
            Run runMN_3Name = OfficeWordAPIUtil.CreateRun("§164.502(b) - ",
                true, false, false);
            Run runMN_3Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S673", "Uses and disclosures of protected health information - Minimum necessary,"),
                false, false, false);
            Run runMN_4Name = OfficeWordAPIUtil.CreateRun("§164.514(d) - ",
                true, false, false);
            Run runMN_4Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S674", "Other requirements relating to uses and disclosures of protected health information - Minimum necessary use of electronic personal health information."),
                false, false, false);

            pMNAccess.Add(runMN_3Name);
            pMNAccess.Add(runMN_3Desc);
            pMNAccess2.Add(runMN_4Name);
            pMNAccess2.Add(runMN_4Desc);
            // The two excerpts sit in separate paragraphs with an empty one between them. The same
            // three-item list is passed again under the policy entry.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMNAccess, new Paragraph(), pMNAccess2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            // This group reads topic PRW009.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW009");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule6s0 and heading 11.6.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S675", "Minimum Necessary Access Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMNAccess, new Paragraph(), pMNAccess2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO omits both the training entry and the internal-auditing entry. This group then
            // ends at 11.6.1.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessPolicy,
                IL8NHelper._getstring(_category, "S676", "Our organization has implemented Minimum Necessary Access policies and procedures."),
                IL8NHelper._getstring(_category, "S677", "Our organization has implemented Minimum Necessary Access policies and procedures through the use of a Security Exception.*"),
                "PRW009"
                );
                // Bookmark PrivacyRule6s1 and heading 11.6.2.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S678", "Minimum Necessary Access - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // These three paragraphs are created only on the non-NO path. They are shared by
                // the training entry and the internal-auditing entry, each passed with empty
                // paragraphs between them.
                Paragraph p13 = new Paragraph();
                Paragraph p14 = new Paragraph();
                Paragraph p15 = new Paragraph();
                Run runMNT_13Name = OfficeWordAPIUtil.CreateRun("§164.502(e): ",
                    true, false, false);
                Run runMNT_13Desc = OfficeWordAPIUtil.CreateRun(
                    IL8NHelper._getstring(_category, "S679", "Uses and disclosures of protected health information,"),
                    false, false, false);
                Run runMNT_14Name = OfficeWordAPIUtil.CreateRun("§164.504(e): ",
                    true, false, false);
                Run runMNT_14Desc = OfficeWordAPIUtil.CreateRun(
                       IL8NHelper._getstring(_category, "S680", "Uses and disclosures - organizational requirements,"),
                    false, false, false);
                Run runMNT_15Name = OfficeWordAPIUtil.CreateRun("§164.532(d): ",
                    true, false, false);
                Run runMNT_15Desc = OfficeWordAPIUtil.CreateRun(
                     IL8NHelper._getstring(_category, "S681", "Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance."),
                    false, false, false);
                p13.Add(runMNT_13Name);
                p13.Add(runMNT_13Desc);
                p14.Add(runMNT_14Name);
                p14.Add(runMNT_14Desc);
                p15.Add(runMNT_15Name);
                p15.Add(runMNT_15Desc);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { p13, new Paragraph(), p14, new Paragraph(), p15 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Topic id PRW009.A. Here the plain statement (S682) says Training and the
                // exception statement (S683) says Workforce Training; each comes from its own key.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessTraining,
                    IL8NHelper._getstring(_category, "S682", "Our organization has implemented Minimum Necessary Access - Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S683", "Our organization has implemented Minimum Necessary Access - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW009.A"
                );

                // Bookmark PrivacyRule6s2 and heading 11.6.3. The p13, p14 and p15 block is
                // reused.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S684", "Minimum Necessary Access - Internal Auditing"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { p13, new Paragraph(), p14, new Paragraph(), p15 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessInternalAuditing,
                    IL8NHelper._getstring(_category, "S685", "Our organization has implemented Minimum Necessary Access - Internal Auditing policies and procedures."),
                    IL8NHelper._getstring(_category, "S686", "Our organization has implemented Minimum Necessary Access - Internal Auditing policies and procedures through the use of a Security Exception.*"),
                    "PRW009.B"
                );
            }
            // Reset before the confidential communications group.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : CONFIDENTIAL COMMUNICATIONS
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule6 and heading 11.7.
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S687", "Confidential Communications"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pConfComm is the only excerpt in this group. It is shown under the Heading 2 and
            // under all four possible entries.
            Paragraph pConfComm = new Paragraph();
            Run runConfCommName = OfficeWordAPIUtil.CreateRun("§164.522(b): ",
                true, false, false);
            Run runConfCommDesc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S688", "Rights to request privacy protection for protected health information - Confidential communications requirements."),
                false, false, false);
            pConfComm.Add(runConfCommName);
            pConfComm.Add(runConfCommDesc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pConfComm });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            pTopic.Clear();
            // This group reads topic PRW010.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW010");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule7s0 and heading 11.7.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S689", "Confidential Communications - Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pConfComm });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO leaves out the training, documentation and systems/processes entries, three in
            // all.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsPolicy,
                IL8NHelper._getstring(_category, "S690", "Our organization has implemented Confidential Communications policies and procedures."),
                IL8NHelper._getstring(_category, "S691", "Our organization has implemented Confidential Communications policies and procedures through the use of a Security Exception.*"),
                "PRW010"
                );
                // Bookmark PrivacyRule7s1 and heading 11.7.2, tagged PRW010.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S692", "Confidential Communications - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pConfComm });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsTraining,
                    IL8NHelper._getstring(_category, "S693", "Our organization has implemented Confidential Communications - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S694", "Our organization has implemented Confidential Communications - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW010.A"
                );

                // Bookmark PrivacyRule7s2 and heading 11.7.3, tagged PRW010.B.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S695", "Confidential Communications - Documentation"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pConfComm });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsDocumentation,
                    IL8NHelper._getstring(_category, "S696", "Our organization has implemented Confidential Communications - Documentation policies and procedures."),
                    IL8NHelper._getstring(_category, "S697", "Our organization has implemented Confidential Communications - Documentation policies and procedures through the use of a Security Exception.*"),
                    "PRW010.B"
                );

                // Bookmark PrivacyRule7s3 and heading 11.7.4, tagged PRW010.C.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S698", "Confidential Communications - Systems/Processes"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pConfComm });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsSystemsProcesses,
                    IL8NHelper._getstring(_category, "S699", "Our organization has implemented Confidential Communications - Systems/Processes policies and procedures."),
                    IL8NHelper._getstring(_category, "S700", "Our organization has implemented Confidential Communications - Systems/Processes policies and procedures through the use of a Security Exception.*"),
                    "PRW010.C"
                );
            }
            // Reset before the business associates group.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : BUSINESS ASSOCIATES
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule7 and heading 11.8.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S701", "Business Associates"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // All three citations go into one paragraph, so they print as one run-on block. The
            // descriptions in S702 and S703 end in ", " to join them to the next citation.
            Paragraph pBA = new Paragraph();

            Run runBA_13Name = OfficeWordAPIUtil.CreateRun("§164.502(e): ", true, false, false);
            Run runBA_13Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S702", "Uses and disclosures of protected health information, "),
                false, false, false);
            Run runBA_14Name = OfficeWordAPIUtil.CreateRun("§164.504(e): ",
                true, false, false);
            Run runBA_14Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S703", "Uses and disclosures - organizational requirements, "),
                false, false, false);
            Run runBA_15Name = OfficeWordAPIUtil.CreateRun("§164.532(d): ",
                true, false, false);
            Run runBA_15Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S704", "Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance."),
                false, false, false);
            pBA.Add(runBA_13Name);
            pBA.Add(runBA_13Desc);
            pBA.Add(runBA_14Name);
            pBA.Add(runBA_14Desc);
            pBA.Add(runBA_15Name);
            pBA.Add(runBA_15Desc);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            // This group reads topic PRW011.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW011");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule8s0 and heading 11.8.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S705", "Policy and Procedures for Business Associates"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO leaves out the training entry and the agreements entry.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBusinessAssociatesPolicy,
                IL8NHelper._getstring(_category, "S706", "Our organization has implemented policies and procedures for Business Associates."),
                IL8NHelper._getstring(_category, "S707", "Our organization has implemented policies and procedures for Business Associates through the use of a Security Exception.*"),
                "PRW011"
                );


                // Bookmark PrivacyRule8s1 and heading 11.8.2, tagged PRW011.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S708", "Workforce Training on the Management of Business Associates"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoTrainingonBusinessAssociates,
                    IL8NHelper._getstring(_category, "S709", "Our organization has implemented Workforce Training on the Management of Business Associates policies and procedures."),
                    IL8NHelper._getstring(_category, "S710", "Our organization has implemented Workforce Training on the Management of Business Associates policies and procedures through the use of a Security Exception.*"),
                    "PRW011.A"
                );


                // Bookmark PrivacyRule8s2 and heading 11.8.3, tagged PRW011.B.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S711", "Business Associate Agreements with Vendors and Contractors"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBusinessAssociatesAgreements,
                    IL8NHelper._getstring(_category, "S712", "Our organization has implemented Business Associate Agreements with Vendors and Contractors policies and procedures."),
                    IL8NHelper._getstring(_category, "S713", "Our organization has implemented Business Associate Agreements with Vendors and Contractors policies and procedures through the use of a Security Exception.*"),
                    "PRW011.B"
                );
            }

            // Reset before the authorizations group.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            // Header  : AUTHORIZATIONS FOR USES AND DISCLOSURES
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule8 and heading 11.9.
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S714", "Authorizations for Uses and Disclosures"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // pAU holds the §164.508 citation and the S715 text, and is shown under the Heading 2
            // and the policy entry.
            Paragraph pAU = new Paragraph();
            //Intro
            Run runAU15Name = OfficeWordAPIUtil.CreateRun("§164.508: ",
                true, false, false);
            Run runAU15Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S715", "Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."),
                false, false, false);
            pAU.Add(runAU15Name);
            pAU.Add(runAU15Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pAU });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            // This group reads topic PRW012.
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW012");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule9s0 and heading 11.9.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S716", "Authorizations for Uses and Disclosures Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pAU });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO leaves out the training entry and the documents/forms entry.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.AuthorizationsforUsesDisclosures,
                IL8NHelper._getstring(_category, "S717", "Our organization has implemented Authorizations for Uses and Disclosures policies and procedures."),
                IL8NHelper._getstring(_category, "S718", "Our organization has implemented Authorizations for Uses and Disclosures policies and procedures through the use of a Security Exception.*"),
                "PRW012"
                );
                // Bookmark PrivacyRule9s1 and heading 11.9.2, tagged PRW012.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S719", "Authorizations for Uses and Disclosures - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NoAuthorizationsforUsesDisclosuresTraining,
                    IL8NHelper._getstring(_category, "S720", "Our organization has implemented Authorizations for Uses and Disclosures - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S721", "Our organization has implemented Authorizations for Uses and Disclosures - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW012.A"
                );
                // Bookmark PrivacyRule9s2 and heading 11.9.3, tagged PRW012.B.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S722", "Authorizations for Uses and Disclosures - Documents/Forms"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pBA });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingAuthorizationsforUsesDisclosuresForms,
                    IL8NHelper._getstring(_category, "S723", "Our organization has implemented Authorizations for Uses and Disclosures - Documents/Forms policies and procedures."),
                    IL8NHelper._getstring(_category, "S724", "Our organization has implemented Authorizations for Uses and Disclosures - Documents/Forms policies and procedures through the use of a Security Exception.*"),
                    "PRW012.B"
                );
            }

            // Reset before the emergencies group. This is the tenth Heading 2 group, and the
            // sub-level numbers reach two digits from here on.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            //Uses and Disclosures - Emergencies and Disasters
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // The bookmark on the line above is PrivacyRule9; the counter then moves to 10 and
            // this line prints heading 11.10. Its Heading 3 bookmarks start at PrivacyRule10s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S725", "Uses and Disclosures - Emergencies and Disasters"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pUDED2 = new Paragraph();
            Run runUDED2_2Name = OfficeWordAPIUtil.CreateRun("§164.510(b): ",
                true, false, false);
            Run runUDED2_2Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S726", "Standard: Uses and disclosures for involvement in the individual's care and notification purposes - "),
                false, false, false);
            Run runUDED2_3Name = OfficeWordAPIUtil.CreateRun("§164.510(b)(4): ",
                true, false, false);
            Run runUDED2_3Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S727", "A covered entity may use or disclose protected health information to a public or private entity authorized by law or by its charter to assist in disaster relief efforts, for the purpose of coordinating with such entities the uses or disclosures permitted by paragraph (b)(1)(ii) of this section. The requirements in paragraph (b)(2) and (3) of this section apply to such uses and disclosure to the extent that the covered entity, in the exercise of professional judgment, determines that the requirements do not interfere with the ability to respond to the emergency circumstances."),
                false, false, false);
            // Only the §164.510(b) citation and its standard text go into pUDED2. These same two
            // run objects are added again to pMBH in the next group, so they must be created
            // before that group.
            pUDED2.Add(runUDED2_2Name);
            pUDED2.Add(runUDED2_2Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pUDED2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW013");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule10s0 and heading 11.10.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S728", "Uses and Disclosures - Emergencies and Disasters Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The policy entry gets its own (b)(4) excerpt in pUDED, which is separate from the
            // group header's pUDED2.
            Paragraph pUDED = new Paragraph();
            Run runUDED_3Name = OfficeWordAPIUtil.CreateRun("§164.510(b)(4): ",
                true, false, false);
            Run runUDED_3Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S729", "Limited uses and disclosures when the individual is not present - Uses and disclosures for disaster relief purposes."),
                false, false, false);
            pUDED.Add(runUDED_3Name);
            pUDED.Add(runUDED_3Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pUDED });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO leaves out the emergencies workforce-training entry.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.UsesDisclosuresEmergenciesDisasters,
                IL8NHelper._getstring(_category, "S730", "Our organization has implemented Uses and Disclosures - Emergencies and Disasters policies and procedures."),
                IL8NHelper._getstring(_category, "S731", "Our organization has implemented Uses and Disclosures - Emergencies and Disasters policies and procedures through the use of a Security Exception.*"),
                "PRW013"
                );
                // Bookmark PrivacyRule10s1 and heading 11.10.2, tagged PRW013.A.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S732", "Uses and Disclosures - Emergencies and Disasters - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The training excerpt is built inside the branch and uses key S733. The mental
                // health group looks up the same key again, so both show identical text.
                Paragraph pUDED2_2 = new Paragraph();
                Run runUDED2_2_2Name = OfficeWordAPIUtil.CreateRun("§164.510(b): ",
                    true, false, false);
                Run runUDED2_2_2Desc = OfficeWordAPIUtil.CreateRun(
                    IL8NHelper._getstring(_category, "S733", "Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."),
                    false, false, false);
                pUDED2_2.Add(runUDED2_2_2Name);
                pUDED2_2.Add(runUDED2_2_2Desc);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
                { pUDED2_2 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NotrainingonUsesDisclosuresEmergenciesDisasters,
                    IL8NHelper._getstring(_category, "S734", "Our organization has implemented Uses and Disclosures - Emergencies and Disasters - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S735", "Our organization has implemented Uses and Disclosures - Emergencies and Disasters - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW013.A"
                );

            }
            // Reset before the mental and behavioral health group, the last group in the chapter.
            sectionSubLvl_3 = 0;
            boolFlag_1 = false;
            //Mental and Behavioral Health, including Opioid Overdose
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2++, doc, null, null);
            // Uses bookmark PrivacyRule10 and heading 11.11.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + " - " + IL8NHelper._getstring(_category, "S736", "Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pMBH = new Paragraph();
            Run runMBH3Name = OfficeWordAPIUtil.CreateRun("§164.510(b)(3) ",
                true, false, false);
            Run runMBH3Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S737", "- Limited uses and disclosures when the individual is not present. If the individual is not present, or the opportunity to agree or object to the use or disclosure cannot practicably be provided because of the individual's incapacity or an emergency circumstance, the covered entity may, in the exercise of professional judgment, determine whether the disclosure is in the best interests of the individual and, if so, disclose only the protected health information that is directly relevant to the person's involvement with the individual's care or payment related to the individual's health care or needed for notification purposes. A covered entity may use professional judgment and its experience with common practice to make reasonable inferences of the individual's best interest in allowing a person to act on behalf of the individual to pick up filled prescriptions, medical supplies, X-rays, or other similar forms of protected health information."),
                false, false, false);
            // pMBH starts with the §164.510(b) run objects created for pUDED2 in the emergencies
            // group, then adds the (b)(3) runs. Moving or removing the emergencies block would
            // leave these variables undefined here.
            pMBH.Add(runUDED2_2Name);
            pMBH.Add(runUDED2_2Desc);
            pMBH.Add(runMBH3Name);
            pMBH.Add(runMBH3Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMBH });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            pTopic.Clear();
            pTopic =
                SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW014");
            if (pTopic[0].Response.ToUpper().Equals("NO"))
            {
                boolFlag_1 = true;
            }
            // First entry: bookmark PrivacyRule11s0 and heading 11.11.1.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S738", "Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pMBHP = new Paragraph();
            Run runMBHP_2Name = OfficeWordAPIUtil.CreateRun("§164.510(b): ",
                true, false, false);
            // Key S733 is shared with the emergencies training excerpt. pMBHP is built outside the
            // branch and reused by the training entry.
            Run runMBHP_2Desc = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S733", "Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."),
                false, false, false);
            pMBHP.Add(runMBHP_2Name);
            pMBHP.Add(runMBHP_2Desc);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMBHP });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A NO leaves out the final training entry, so the chapter then ends at heading
            // 11.11.1.
            if (boolFlag_1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631", "The organization has not implemented this policy requirement."), bold: true, color: "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey,
                ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
                IL8NHelper._getstring(_category, "S739", "Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose policies and procedures."),
                IL8NHelper._getstring(_category, "S740", "Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose policies and procedures through the use of a Security Exception.*"),
                "PRW014"
                );
                // Bookmark PrivacyRule11s1 and heading 11.11.2. This is the last heading the
                // method writes. The counters are locals, so nothing carries over to the next call
                // of PrivacyRules.
                OfficeWordAPIUtil.AddBookmark("PrivacyRule" + sectionSubLvl_2 + "s" + sectionSubLvl_3++, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + sectionSubLvl_2 + "." + sectionSubLvl_3 + " - " + IL8NHelper._getstring(_category, "S741", "Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Workforce Training"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>()
            { pMBHP });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // This call passes topic id PRW01A.A together with the mental health training
                // issue type and the S742 and S743 statements.
                AddIssueComplianceText(doc, privacyRulesSurvey,
                    ccwIssue, issueList, Issue.AG_HipaaIssueType.NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
                    IL8NHelper._getstring(_category, "S742", "Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S743", "Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW01A.A"
                );
            }
            #endregion
        }
    }
}
