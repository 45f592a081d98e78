/*
 * Builds the Privacy Rule chapter of a Word compliance report by working through eleven fixed
 * sections in order, each made of a numbered heading, a bordered block of regulation text and one
 * or more numbered subitems. For each section one survey topic answer is looked up, and an answer
 * of NO in any letter case replaces the compliance text with a fixed message; from the third
 * section on, a NO also drops every subitem after the first. Otherwise each subitem passes an
 * issue type, two localized sentences and a topic id to AddIssueComplianceText, along with the
 * survey and the issue lists given to the method. Two counters, sectionNumber and
 * sectionItemNumber, are shared by all sections and drive both the bookmark names and the visible
 * heading numbers, so the order of the steps fixes the numbering.
 */
using Independentsoft.Office.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole chapter to doc and returns nothing; all output goes through
        /// OfficeWordAPIUtil and AddIssueComplianceText. privacyRulesSurvey supplies the
        /// per-section answers and is also forwarded, with ccwIssue and issueList, to every
        /// AddIssueComplianceText call without being changed here. section is used only as the
        /// leading number in heading text, so with the default 11 the chapter heading reads "11 -
        /// Privacy Rule" and subsections read 11.1, 11.1.1 and so on; bookmark names never include
        /// it.
        /// </summary>
        private static void PrivacyRules(WordDocument doc, Survey.Model.Survey privacyRulesSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, int section = 11)
        {
            // Number of the current second-level section. It is post-incremented inside each
            // section bookmark call, so the bookmark gets the old value and the heading right
            // after it gets the new one: the first section gets bookmark PrivacyRule0 but heading
            // 11.1.
            int sectionNumber = 0;
            // Number of the current subitem within a section, reset to 0 at the start of every
            // section after the first. Like sectionNumber it is post-incremented in the bookmark
            // call, so bookmark suffix 0 goes with heading item .1, suffix 1 with .2, and so on.
            int sectionItemNumber = 0;
            // Set to true only when the current section's survey answer is NO. The checks below
            // never set it back to false, so every section resets it before reading its own
            // answer. When it is true, the section prints a fixed message instead of compliance
            // text.
            bool businessAssociate = false;

            // The chapter bookmark uses the bare prefix, which no other bookmark in this method
            // equals, because every later name appends at least one digit.
            OfficeWordAPIUtil.AddBookmark("PrivacyRule", doc);
            // The chapter title is the section number, a dash and the localized "Privacy Rule"
            // string. Every heading in this method is built the same way and uses HEADING1,
            // HEADING2 or HEADING3 by depth.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + " - " + IL8NHelper._getstring(_category, "S582","Privacy Rule"), OfficeWordAPIUtil.HEADING1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Common prefix for every section and subitem bookmark. Section bookmarks are the
            // prefix plus the section index (PrivacyRule0 to PrivacyRule10). Subitem bookmarks add
            // the section number, the letter s and the item index, for example PrivacyRule1s0. The
            // s keeps names apart: without it, section 1 item 0 would become PrivacyRule10, the
            // same name as the eleventh section's bookmark.
            string bookmark = "PrivacyRule";

            //===================================================
            // Notice of Privacy Practices for PHI §164.520 (a)(1)
            //===================================================

            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            // Trace: sectionNumber was 0 in the bookmark call above and is 1 now, so this heading
            // reads 11.1 under bookmark PrivacyRule0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S583", "Health Care Provider - Notice of Privacy Practices"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P1 is the quotation block for the provider notice: two citation labels, each
            // followed by its text. The same paragraph is placed in three bordered blocks, the
            // 11.1 intro and its first two subitems, so editing these runs changes all three.
            Paragraph P1 = new Paragraph();
            // The first flag is true on the runs that begin with a citation label and false on
            // descriptive text, although a few citation runs later pass false. run1 is reused in
            // P2, P3, P4 and P5, so its label appears at the start of each of those blocks.
            Run run1 = OfficeWordAPIUtil.CreateRun("§164.520: ", true, false, false);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S584","Notice of Privacy Practices for PHI, "), false, false, false);
            Run run3 = OfficeWordAPIUtil.CreateRun("§164.520(a)(1): ", true, false, false);
            // Regulation wording goes through IL8NHelper._getstring with a key and the English
            // text, while the citation labels are literal strings and are not localized. A
            // translation therefore changes only the wording, never the section numbers.
            Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S585","Except as provided by paragraph (a)(2) or (3) of this section, an individual has a right to adequate notice of the uses and disclosures of protected health information that may be made by the covered entity, and of the individual's rights and the covered entity's legal duties with respect to protected health information."), false, false, false);

            P1.Add(run1);
            P1.Add(run2);
            P1.Add(run3);
            P1.Add(run4);

            // Each AddBorderedTextBlock call receives the paragraphs of one block as a new list;
            // here the list holds only P1.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //
            // Is the Organization a Health Care Provider?
            //

            List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW001Q");

            // Decides the provider branch for all seven 11.1 subitems from the first topic
            // returned for PRW001Q. The answer is upper-cased before the comparison, so "no" and
            // "No" also match, while any other answer, including one with extra spaces, counts as
            // not NO. The list must hold at least one topic with a non-null Response. An empty
            // list makes the indexer throw, and a null Response throws on ToUpper; either
            // exception leaves this method before any later section is added.
            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                // In this section a NO means the organization is not a health care provider. In
                // later sections the same flag marks a NO to that section's own policy question.
                businessAssociate = true;
            }

            //===================================
            // Notice of Privacy Practices Policy
            //===================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Trace: the bookmark call above used sectionItemNumber 0 (PrivacyRule1s0) and left it
            // at 1, so this heading is 11.1.1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S586","Notice of Privacy Practices Policy"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // P1 is placed again, so this subitem repeats the quotation already shown under the
            // 11.1 heading.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // In 11.1 every subitem tests the flag separately, so all seven headings and quotation
            // blocks are always written and only the closing text depends on the answer.
            if (businessAssociate)
            {
                // The not-a-provider message is centered, with all three style flags false and no
                // color argument, unlike the red message used from 11.3 on. Key S587 is shared by
                // all seven 11.1 subitems, so one translation covers them all.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                // Two empty paragraphs separate the message from the next subitem's bookmark and
                // heading.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // AddIssueComplianceText gets the survey, both issue lists, the issue type for
                // this requirement, a plain "implemented" sentence, a Security Exception variant
                // marked with an asterisk, and the survey id PRW001. This method does not choose
                // between the two sentences. The id passed here differs from the PRW001Q topic
                // read above for the branch.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy,
                    IL8NHelper._getstring(_category, "S588", "Our organization has implemented Notice of Privacy Practices policies and procedures."),
                    IL8NHelper._getstring(_category, "S589", "Our organization has implemented Notice of Privacy Practices policies and procedures through the use of a Security Exception.*"),
                    "PRW001");
            }
            //===================================
            // Notice of Privacy Practices - Required Wording
            //===================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);

            // Second item of 11.1: the previous bookmark call left sectionItemNumber at 1, so this
            // one writes PrivacyRule1s1 and leaves 2, giving heading 11.1.2.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S590","Notice of Privacy Practices - Required Wording"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Uses the same flag set once for the section; the survey answer is not looked up
            // again for each subitem.
            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Topic id PRW001.A. The seven 11.1 subitems pass PRW001 and then PRW001.A through
                // PRW001.F in order.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesIncorrectWording,
                IL8NHelper._getstring(_category, "S591", "Our organization has implemented Notice of Privacy Practices - Required Wording policies and procedures."),
                IL8NHelper._getstring(_category, "S592", "Our organization has implemented Notice of Privacy Practices - Required Wording policies and procedures through the use of a Security Exception.*"),
                "PRW001.A");
            }
            //+++Notice-of-Privacy-Practices-Given-to-All-New-Patients

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.1.3 under bookmark PrivacyRule1s2.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S593","Notice of Privacy Practices - Given to All New Patients"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P2 pairs the shared run1 label with a different sentence (run5). It is placed under
            // 11.1.3, 11.1.4 and 11.1.5, and again under 11.2.3.
            Paragraph P2 = new Paragraph();
            Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S594","Notice of Privacy Practices for protected health information - Uses and disclosures consistent with notice."), false, false, false);
            // run1 is the same object already added to P1. The run is shared rather than
            // recreated, so its label and flags are identical in every paragraph that holds it.
            P2.Add(run1);
            P2.Add(run5);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // This issue type is passed again for the group plan item with topic PRW003, so
                // both items report under the same type.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients,
                IL8NHelper._getstring(_category, "S595", "Our organization has implemented Notice of Privacy Practices - Given to All New Patients policies and procedures."),
                IL8NHelper._getstring(_category, "S596", "Our organization has implemented Notice of Privacy Practices - Given to All New Patients policies and procedures through the use of a Security Exception.*"),
                "PRW001.B");
            }
            //++++Notice of Privacy Practices - Acknowledgement Received from All New Patients
            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);

            // Heading 11.1.4 under bookmark PrivacyRule1s3.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S597","Notice of Privacy Practices - Acknowledgement Received from All New Patients"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P2 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Acknowledgement item; its topic id PRW001.C follows the letter order of the
                // subitems.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients,
                IL8NHelper._getstring(_category, "S598", "Our organization has implemented Notice of Privacy Practices - Acknowledgement Received from All New Patients policies and procedures."),
                IL8NHelper._getstring(_category, "S599", "Our organization has implemented Notice of Privacy Practices - Acknowledgement Received from All New Patients policies and procedures through the use of a Security Exception.*"),
                "PRW001.C");

            }

            //++++Notice of Privacy Practices - Available Upon Request

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);

            // Heading 11.1.5 under bookmark PrivacyRule1s4.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S600","Notice of Privacy Practices - Available Upon Request"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P2 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotAvailableUponRequest,
                IL8NHelper._getstring(_category, "S601", "Our organization has implemented Notice of Privacy Practices - Available Upon Request policies and procedures."),
                IL8NHelper._getstring(_category, "S602", "Our organization has implemented Notice of Privacy Practices - Available Upon Request by Patients policies and procedures through the use of a Security Exception.*"),
                "PRW001.D");
            }
            //++++Notice of Privacy Practices - Posted in Patient Area

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.1.6 under bookmark PrivacyRule1s5.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S603","Notice of Privacy Practices - Posted in Patient Area"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P3 starts with the shared §164.520 runs (run1 and run2), so this block opens with
            // the same lead-in as P1, and then adds the (c)(2)(iii)(B) citation and its text.
            Paragraph P3 = new Paragraph();
            Run run6 = OfficeWordAPIUtil.CreateRun("§164.520(c)(2) (iii)(B): ", true, false, false);
            Run run7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S604","A covered health care provider that has a direct treatment relationship with an individual must: Post the notice in a clear and prominent location where it is reasonable to expect individuals seeking service from the covered health care provider to be able to read the notice."), false, false, false);

            P3.Add(run1);
            P3.Add(run2);
            P3.Add(run6);
            P3.Add(run7);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P3 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotPostedinPatientArea,
                IL8NHelper._getstring(_category, "S605", "Our organization has implemented Notice of Privacy Practices - Posted in Patient Area policies and procedures."),
                IL8NHelper._getstring(_category, "S606", "Our organization has implemented Notice of Privacy Practices - Posted in Patient Area policies and procedures through the use of a Security Exception.*"),
                "PRW001.E");
            }

            //++++Notice of Privacy Practices - Prominently Displayed on Website

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.1.7, the last item of 11.1, under bookmark PrivacyRule1s6.
            // sectionItemNumber is left at 7 and is reset before the next section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S607","Notice of Privacy Practices - Prominently Displayed on Website"), OfficeWordAPIUtil.HEADING3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P4 = new Paragraph();
            Run run8 = OfficeWordAPIUtil.CreateRun("§164.520(c)(3) ", true, false, false);
            Run run9 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S608","A covered entity that maintains a website that provides information about the covered entity's customer services or benefits must prominently post its notice on the website and make the notice available electronically through the website."), false, false, false);

            P4.Add(run1);
            P4.Add(run2);
            P4.Add(run6);
            P4.Add(run7);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S587", "The organization is not a Health Care Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Uses the website issue type that is also passed for topic PRW004 in the group
                // plan section.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
                IL8NHelper._getstring(_category, "S609", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures."),
                IL8NHelper._getstring(_category, "S610", "Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures through the use of a Security Exception.*"),
                "PRW001.F");
            }

            //
            // Group Health Plans - Notice of Privacy Practices 164.520(a)(2).
            //

            sectionItemNumber = 0;
            // Both resets are needed before the next section. sectionItemNumber is reset so the
            // items restart at .1. The flag is reset because a NO in 11.1 would otherwise carry
            // into 11.2 and replace its compliance text, whatever the PRW002Q answer.
            businessAssociate = false;

            // sectionNumber goes from 1 to 2 here: bookmark PrivacyRule1, heading 11.2. Every
            // later section repeats this step with the next index.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            // Group plan section heading; its four subitems follow the same always-written pattern
            // as 11.1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S611","Group Healthcare Plans - Notice of Privacy Practices"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P5 is the short §164.520 quotation (run1 plus run11). It is placed under the 11.2
            // heading and under its first, second and fourth subitems.
            Paragraph P5 = new Paragraph();
            Run run11 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S612","Notice of Privacy Practices for protected health information"), false, false, false);

            P5.Add(run1);
            P5.Add(run11);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P5 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //
            // Is the Organization a Company Healthcare Plan Provider?
            //

            topics.Clear();

            // The previous lookup's list is cleared just before, and the variable is then rebound
            // to this result; only topics[0] of the new list is read. The branch uses topic
            // PRW002Q, while the compliance calls in this section pass PRW002 to PRW005.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW002Q");

            // Same rule as in 11.1: only an upper-cased response of exactly NO sets the flag, and
            // an empty list or a null response throws.
            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //==========================================
            // Notice of Privacy Practices – Written Policy
            //==========================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.2.1 under bookmark PrivacyRule2s0; the reset above restarted the item
            // counter.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S613","Providing and Displaying Notice of Privacy Practices"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P5 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // As in 11.1, each 11.2 subitem tests the flag again, so all four headings and blocks
            // are always written.
            if (businessAssociate)
            {
                // Key S614 is the group plan counterpart of S587 and is shared by the four 11.2
                // subitems, with the same neutral centered styling.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614","The organization is not a Group Healthcare Plan Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Passes the same issue type as the 11.1.1 policy item, but a different topic id,
                // PRW002, and its own localized sentences.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy,
                    IL8NHelper._getstring(_category, "S615","Our organization has implemented Notice of Privacy Practices policies and procedures."),
                    IL8NHelper._getstring(_category, "S616","Our organization has implemented Notice of Privacy Practices policies and procedures through the use of a Security Exception.*"),
                    "PRW002");
            }

            //++Notice of Privacy Practices Provided to All New Members
            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.2.2 under bookmark PrivacyRule2s1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S617","Notice of Privacy Practices Provided to All New Members"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P5 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614","The organization is not a Group Healthcare Plan Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Topic PRW003, with the new-patients issue type also used by 11.1.3.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients,
                    IL8NHelper._getstring(_category, "S618","Our organization has implemented Notice of Privacy Practices - Given to All New Members policies and procedures."),
                    IL8NHelper._getstring(_category, "S619","Our organization has implemented Notice of Privacy Practices - Given to All New Members policies and procedures through the use of a Security Exception.*"),
                    "PRW003");
            }
            //+Notice of Privacy Practices Prominently Displayed on Website
            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.2.3 under bookmark PrivacyRule2s2.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S620","Notice of Privacy Practices Prominently Displayed on Website"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P2 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614","The organization is not a Group Healthcare Plan Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Topic PRW004, which shares its issue type with 11.1.7.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
                    IL8NHelper._getstring(_category, "S621","Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures."),
                    IL8NHelper._getstring(_category, "S622","Our organization has implemented Notice of Privacy Practices - Prominently Displayed on Website policies and procedures through the use of a Security Exception.*"),
                    "PRW004");
            }

            //++Notice of Privacy Practices - Workforce Training
            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.2.4 under bookmark PrivacyRule2s3, the last item of 11.2.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S623","Notice of Privacy Practices - Workforce Training"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P5 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S614","The organization is not a Group Healthcare Plan Provider."),
                                                HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Topic PRW005. The four 11.2 items pass PRW002 to PRW005 in order rather than
                // lettered ids.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesTraining,
                    IL8NHelper._getstring(_category, "S624","Our organization has implemented Notice of Privacy Practices - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S625","Our organization has implemented Notice of Privacy Practices - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW005");
            }

            //
            // Right to Access PHI - 164.524
            //

            sectionItemNumber = 0;
            // Reset for 11.3. From this section on, the flag decides more than the closing text:
            // the items after the first are written only in the else branch.
            businessAssociate = false;

            // Bookmark PrivacyRule2, heading 11.3; sectionNumber is now 3 for the item bookmarks
            // that follow.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S626","Patient's Right to Access Records"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P6 and P7 each hold a single run whose text is a literal citation joined to
            // localized wording, with the first flag false. The citation is not split into its own
            // run as it is in most blocks.
            Paragraph P6 = new Paragraph();

            Paragraph P7 = new Paragraph();
            Run run12 = OfficeWordAPIUtil.CreateRun("§164.524(b)(1) " +
                IL8NHelper._getstring(_category, "S627","The covered entity must permit an individual to request access to review or to obtain a copy of the protected health information about the individual that is maintained in a designated record set. The covered entity may require individuals to make requests for access in writing, provided that it informs individuals of such a requirement."), false, false, false);

            // The leading space before the citation is part of the run text and is not localized.
            Run run13 = OfficeWordAPIUtil.CreateRun(" §164.524(c)(3) " +
                IL8NHelper._getstring(_category, "S628","If the covered entity does not maintain the protected health information that is the subject of the individual's request for access, and the covered entity knows where the requested information is maintained, the covered entity must inform the individual where to direct the request for access."), false, false, false);

            P6.Add(run12);

            P7.Add(run13);

            // A new empty Paragraph between P6 and P7 puts a blank line between the two citations
            // inside one bordered block. The Marketing and Minimum Necessary quotations use the
            // same layout.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P6, new Paragraph(), P7 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW006 drives the branch and is also the id passed for 11.3.1, unlike the
            // Q-suffixed ids read in the first two sections.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW006");

            // A NO here drops 11.3.2 through 11.3.6 entirely. The document then has only 11.3.1
            // and its bookmark PrivacyRule3s0 for this section, and the item counter stops at 1.
            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //==========================================
            // Written Access Policy
            //==========================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.3.1, which is written whatever the answer.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S629","Written Patient's Right to Access Records Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P9 is the short §164.524 quotation. It is reused by 11.3.1 and by the deadline,
            // mental health, what-to-provide and deceased-individuals items.
            Paragraph P9 = new Paragraph();
            Run run19 = OfficeWordAPIUtil.CreateRun("§164.524: ", true, false, false);
            Run run20 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S630","Access of individuals to protected health information."), false, false, false);

            P9.Add(run19);
            P9.Add(run20);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P9 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // For sections 11.3 to 11.11, a NO prints one message under the policy item and then
            // skips the rest of the section.
            if (businessAssociate)
            {
                // Key S631 is shared by the NO message of every section from 11.3 on. Here the
                // message is centered with the first style flag set, the color argument "red" and
                // a final flag true, unlike the neutral messages in 11.1 and 11.2.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item for 11.3 with topic PRW006. The items below, PRW006.A to PRW006.E,
                // are reached only in this branch.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NowrittenPatientsRighttoAccessRecordsPolicy,
                    IL8NHelper._getstring(_category, "S632","Our organization has implemented Written Patient's Right to Access Records policies and procedures."),
                    IL8NHelper._getstring(_category, "S633","Our organization has implemented Written Patient's Right to Access Records policies and procedures through the use of a Security Exception.*"),
                    "PRW006");

                //------------------------------------
                // Fees for medical records 
                //------------------------------------

                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.3.2 under bookmark PrivacyRule3s1; it exists only when the PRW006
                // answer is not NO.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S634","Fees for Medical Records Consistent with HIPAA and Other Regulations"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // P10 is built inside the branch, so it exists only when the fees item is written.
                // It is the one 11.3 block that quotes §164.524(b)(4) in full.
                Paragraph P10 = new Paragraph();
                Run run21 = OfficeWordAPIUtil.CreateRun("§164.524: ", true, false, false);
                Run run22 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S635","Access of Individuals to PHI, "), false, false, false);
                Run run23 = OfficeWordAPIUtil.CreateRun("§164.524(b)(4) ", false, false, false);
                Run run24 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S636","If the individual requests a copy of the protected health information or agrees to a summary or explanation of such information, the covered entity may impose a reasonable, cost-based fee, provided that the fee includes only the cost of: (i) Copying, including the cost of supplies for and labor of copying, the protected health information requested by the individual; (ii) Postage, when the individual has requested the copy, or the summary or explanation, be mailed; and (iii) Preparing an explanation or summary of the protected health information, if agreed to by the individual as required by paragraph (c)(2)(ii) of this section."), false, false, false);

                P10.Add(run21);
                P10.Add(run22);
                P10.Add(run23);
                P10.Add(run24);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P10 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Fees item, topic PRW006.A. It is called directly, with no flag test, because the
                // enclosing else already guarantees the answer was not NO.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations,
                    IL8NHelper._getstring(_category, "S637","Our organization has implemented Patient's Right to Access Records - Fees policies and procedures consistent with HIPAA and other regulations."),
                    IL8NHelper._getstring(_category, "S638","Our organization has implemented Patient's Right to Access Records - Fees policies and procedures consistent with HIPAA and other regulations through the use of a Security Exception.*"),
                    "PRW006.A");

                //++Patient's Rights to Access Records - Deadline
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.3.3 under bookmark PrivacyRule3s2.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S639","Patient's Rights to Access Records - Deadline"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // P9 again, the same paragraph object already placed under 11.3.1.
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P9 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeadline,
                    IL8NHelper._getstring(_category, "S640","Our organization has implemented Patient's Right to Access Records - Deadline policies and procedures."),
                    IL8NHelper._getstring(_category, "S641","Our organization has implemented Patient's Right to Access Records - Deadline policies and procedures through the use of a Security Exception.*"),
                    "PRW006.B");

                //++Patient's Rights to Access Mental Health Records
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.3.4 under bookmark PrivacyRule3s3.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S642","Patient's Rights to Access Mental Health Records"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P9 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessMentalHealthRecords,
                    IL8NHelper._getstring(_category, "S643","Our organization has implemented Patient's Right to Access Mental Health Records policies and procedures."),
                    IL8NHelper._getstring(_category, "S644","Our organization has implemented Patient's Right to Access Mental Health Records policies and procedures through the use of a Security Exception.*"),
                    "PRW006.C");

                //++Patient's Rights to Access Records - What to Provide
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.3.5 under bookmark PrivacyRule3s4.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S645","Patient's Rights to Access Records - What to Provide"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P9 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsWhattoProvide,
                    IL8NHelper._getstring(_category, "S646","Our organization has implemented Patient's Right to Access Records - What to Provide policies and procedures."),
                    IL8NHelper._getstring(_category, "S647","Our organization has implemented Patient's Right to Access Records - What to Provide policies and procedures through the use of a Security Exception.*"),
                    "PRW006.D");

                //++Patient's Rights to Access Records - Deceased Individuals
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.3.6 under bookmark PrivacyRule3s5, the last item of 11.3 when the
                // branch runs.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S648","Patient's Rights to Access Records - Deceased Individuals"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P9 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Topic PRW006.E closes the section; sectionItemNumber is left at 6 and is reset
                // before 11.4.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeceasedIndividuals,
                    IL8NHelper._getstring(_category, "S649","Our organization has implemented Patient's Right to Access Records - Deceased Individuals policies and procedures."),
                    IL8NHelper._getstring(_category, "S650","Our organization has implemented Patient's Right to Access Records - Deceased Individuals policies and procedures through the use of a Security Exception.*"),
                    "PRW006.E");
            }

            //
            // Uses and Disclosure - Law Enforcement, Court Orders, and Subpoenas - 164.512(a)
            //

            sectionItemNumber = 0;
            // Reset for 11.4, so a NO to PRW006 cannot suppress the law enforcement items.
            businessAssociate = false;

            // Bookmark PrivacyRule3, heading 11.4.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S651","Law Enforcement, Court Orders, and Subpoenas"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P11 quotes §164.512 and is placed in the intro and in both 11.4 items.
            Paragraph P11 = new Paragraph();
            Run run25 = OfficeWordAPIUtil.CreateRun("§164.512: ", true, false, false);
            Run run26 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S652","Uses and Disclosure - Standard: Disclosures for judicial and administrative proceedings."), false, false, false);

            P11.Add(run25);
            P11.Add(run26);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P11 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW007 decides whether 11.4.2 is written. With a NO, only 11.4.1 and bookmark
            // PrivacyRule4s0 exist for this section.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW007");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //
            // Law Enforcement, Court Orders, and Subpoenas Policy
            //

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.4.1, which is always written.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S653","Law Enforcement, Court Orders, and Subpoenas Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P11 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW007; the training item follows in the same branch.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingLawEnforcementCourtOrdersandSubpoenasPolicy,
                    IL8NHelper._getstring(_category, "S654","Our organization has implemented Law Enforcement, Court Orders, and Subpoenas policies and procedures."),
                    IL8NHelper._getstring(_category, "S655","Our organization has implemented Law Enforcement, Court Orders, and Subpoenas policies and procedures through the use of a Security Exception.*"),
                    "PRW007");

                //++Law Enforcement, Court Orders, and Subpoenas - Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.4.2 under bookmark PrivacyRule4s1, written only when PRW007 is not
                // NO.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S656","Law Enforcement, Court Orders, and Subpoenas Policy - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P11 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Training item, topic PRW007.A, with no separate flag test.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.LawEnforcementCourtOrdersandSubpoenasTraining,
                    IL8NHelper._getstring(_category, "S657","Our organization has implemented Law Enforcement, Court Orders, and Subpoenas - Workforce Training policies and procedures. "),
                    IL8NHelper._getstring(_category, "S658","Our organization has implemented Law Enforcement, Court Orders, and Subpoenas - Training policies and procedures through the use of a Security Exception.* "),
                    "PRW007.A");

            }

            //
            // Uses and disclosures for marketing. - §164.501, - Marketing
            //

            sectionItemNumber = 0;
            // Reset for 11.5.
            businessAssociate = false;

            // Bookmark PrivacyRule4, heading 11.5. The S659 key used for this heading is used
            // again inside run27.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S659","Marketing"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P12 quotes the §164.501 marketing definition and P13 the §164.508(a)(3)
            // authorization rule. They are shown together in one block with a blank paragraph
            // between them.
            Paragraph P12 = new Paragraph();
            Paragraph P13 = new Paragraph();

            // run27 joins the literal citation, the localized word from S659 and a colon into one
            // run with the label flag set, so the localized title sits inside the label.
            Run run27 = OfficeWordAPIUtil.CreateRun("§164.501: " + IL8NHelper._getstring(_category, "S659","Marketing") + ": ", true, false, false);
            Run run28 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S660","Except as provided in paragraph (2) of this definition, marketing means to make a communication about a product or service that encourages recipients of the communication to purchase or use the product or service."), false, false, false);

            Run run29 = OfficeWordAPIUtil.CreateRun("§164.508: ", true, false, false);
            Run run30 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S661","Uses and disclosures for which an authorization is required, "), false, false, false);
            Run run31 = OfficeWordAPIUtil.CreateRun("§164.508(a)(3): ", true, false, false);
            // The sentence is split into two localized keys around the literal "§164.532", so a
            // translation must read correctly with the citation between S662 and S663. The pieces
            // are concatenated before CreateRun.
            Run run32 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S662","Notwithstanding any provision of this subpart, other than the transition provisions in ") + "§164.532" + IL8NHelper._getstring(_category, "S663",", a covered entity must obtain an authorization for any use or disclosure of protected health information for marketing."), false, false, false);

            P12.Add(run27);
            P12.Add(run28);

            // P13 holds four runs: the label and title for §164.508, then the label and text for
            // (a)(3).
            P13.Add(run29);
            P13.Add(run30);
            P13.Add(run31);
            P13.Add(run32);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P12, new Paragraph(), P13 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW008 decides whether the marketing training item is written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW008");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //
            // Marketing Policy (PRW008)
            //

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.5.1 under bookmark PrivacyRule5s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S664","HIPAA-related Marketing Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P14 is built before the branch and is shared by 11.5.1 and, when it is written,
            // 11.5.2.
            Paragraph P14 = new Paragraph();
            Run run33 = OfficeWordAPIUtil.CreateRun("§164.501: ", true, false, false);
            Run run34 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S665","Definitions: Marketing, "), false, false, false);
            Run run35 = OfficeWordAPIUtil.CreateRun("§164.508(a)(3): ", true, false, false);
            Run run36 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S666","Authorizations for uses and disclosures - Authorization: Marketing."), false, false, false);

            P14.Add(run29);
            P14.Add(run30);
            P14.Add(run31);
            P14.Add(run32);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P14 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW008.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicy,
                    IL8NHelper._getstring(_category, "S667","Our organization has implemented HIPAA-related Marketing policies and procedures."),
                    IL8NHelper._getstring(_category, "S668","Our organization has implemented HIPAA-related Marketing policies and procedures through the use of a Security Exception.*"),
                    "PRW008");

                //++HIPAA-Related Marketing – Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.5.2 under bookmark PrivacyRule5s1, present only when PRW008 is not
                // NO.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S669","HIPAA-related Marketing Policy - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P14 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Training item, topic PRW008.A, the last entry of 11.5.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicyTraining,
                    IL8NHelper._getstring(_category, "S670","Our organization has implemented HIPAA-related Marketing - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S671","Our organization has implemented HIPAA-related Marketing - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW008.A");
            }
            //
            // Minimum Necessary Access - 164.502(b), 164.514(d) 
            //

            sectionItemNumber = 0;
            // Reset for 11.6.
            businessAssociate = false;

            // Bookmark PrivacyRule5, heading 11.6.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S672","Minimum Necessary Access"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P15 and P16 carry the two minimum-necessary citations, §164.502(b) and §164.514(d),
            // each as a label plus text.
            Paragraph P15 = new Paragraph();
            Paragraph P16 = new Paragraph();
            Run run37 = OfficeWordAPIUtil.CreateRun("§164.502(b) - ", true, false, false);
            Run run38 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S673","Uses and disclosures of protected health information - Minimum necessary,"), false, false, false);
            Run run39 = OfficeWordAPIUtil.CreateRun("§164.514(d) - ", true, false, false);
            Run run40 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S674","Other requirements relating to uses and disclosures of protected health information - Minimum necessary use of electronic personal health information."), false, false, false);

            P15.Add(run37);
            P15.Add(run38);

            P16.Add(run39);
            P16.Add(run40);

            // The same three-item list, P15, blank, P16, is built again for 11.6.1 below. Each
            // call gets its own new blank Paragraph, while P15 and P16 are the same objects.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P15, new Paragraph(), P16 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW009 decides whether the training and internal auditing items are written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW009");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //
            // Minimum Necessary Access Policy (PRW009)
            //

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.6.1 under bookmark PrivacyRule6s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S675","Minimum Necessary Access Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P15, new Paragraph(), P16 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW009.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessPolicy,
                    IL8NHelper._getstring(_category, "S676","Our organization has implemented Minimum Necessary Access policies and procedures."),
                    IL8NHelper._getstring(_category, "S677","Our organization has implemented Minimum Necessary Access policies and procedures through the use of a Security Exception.*"),
                    "PRW009");

                //++Minimum Necessary Access – Workforce Training 
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.6.2 under bookmark PrivacyRule6s1, written only in the not-NO branch.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S678","Minimum Necessary Access - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // P17 to P19 hold the §164.502(e), §164.504(e) and §164.532(d) citations. They are
                // created inside the branch, so they exist only when the 11.6 items after the
                // first are written.
                Paragraph P17 = new Paragraph();
                Paragraph P18 = new Paragraph();
                Paragraph P19 = new Paragraph();

                Run run41 = OfficeWordAPIUtil.CreateRun("§164.502(e): ", true, false, false);
                Run run42 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S679","Uses and disclosures of protected health information,"), false, false, false);
                Run run43 = OfficeWordAPIUtil.CreateRun("§164.504(e): ", true, false, false);
                Run run44 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S680","Uses and disclosures - organizational requirements,"), false, false, false);
                Run run45 = OfficeWordAPIUtil.CreateRun("§164.532(d): ", true, false, false);
                Run run46 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S681","Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance."), false, false, false);

                P17.Add(run41);
                P17.Add(run42);

                P18.Add(run43);
                P18.Add(run44);

                P19.Add(run45);
                P19.Add(run46);

                // Five paragraphs, with a blank one between each pair of citations. The list is
                // rebuilt in the same form for the auditing item.
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P17, new Paragraph(), P18, new Paragraph(), P19 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Training item, topic PRW009.A.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessTraining,
                    IL8NHelper._getstring(_category, "S682","Our organization has implemented Minimum Necessary Access - Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S683","Our organization has implemented Minimum Necessary Access - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW009.A");

                //++Minimum Necessary Access – Internal Auditing
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.6.3 under bookmark PrivacyRule6s2, the last item of 11.6.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S684","Minimum Necessary Access - Internal Auditing"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P17, new Paragraph(), P18, new Paragraph(), P19 });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Auditing item, topic PRW009.B; sectionItemNumber ends at 3.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessInternalAuditing,
                    IL8NHelper._getstring(_category, "S685","Our organization has implemented Minimum Necessary Access - Internal Auditing policies and procedures."),
                    IL8NHelper._getstring(_category, "S686","Our organization has implemented Minimum Necessary Access - Internal Auditing policies and procedures through the use of a Security Exception.*"),
                    "PRW009.B");
            }

            //
            // Confidential Communications - 164.522(b)
            //

            sectionItemNumber = 0;
            // Reset for 11.7.
            businessAssociate = false;

            // Bookmark PrivacyRule6, heading 11.7.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S687","Confidential Communications"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P20, the §164.522(b) quotation, is the only block used in 11.7. It is placed in the
            // intro and in all four items.
            Paragraph P20 = new Paragraph();
            Run run47 = OfficeWordAPIUtil.CreateRun("§164.522(b): ", true, false, false);
            Run run48 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S688","Rights to request privacy protection for protected health information - Confidential communications requirements."), false, false, false);

            P20.Add(run47);
            P20.Add(run48);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P20 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW010 decides whether the training, documentation and systems items are
            // written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW010");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //
            // Confidential Communications Policy (PRW010)
            //

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.7.1 under bookmark PrivacyRule7s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S689","Confidential Communications - Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P20 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW010; PRW010.A to PRW010.C follow in the same branch.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsPolicy,
                    IL8NHelper._getstring(_category, "S690","Our organization has implemented Confidential Communications policies and procedures."),
                    IL8NHelper._getstring(_category, "S691","Our organization has implemented Confidential Communications policies and procedures through the use of a Security Exception.*"),
                    "PRW010");

                //++Confidential Communications – Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.7.2 under bookmark PrivacyRule7s1.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S692","Confidential Communications - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P20 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsTraining,
                    IL8NHelper._getstring(_category, "S693","Our organization has implemented Confidential Communications - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S694","Our organization has implemented Confidential Communications - Training policies and procedures through the use of a Security Exception.*"),
                    "PRW010.A");

                //++Confidential Communications – Documentation
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.7.3 under bookmark PrivacyRule7s2.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S695","Confidential Communications - Documentation"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P20 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsDocumentation,
                    IL8NHelper._getstring(_category, "S696","Our organization has implemented Confidential Communications - Documentation policies and procedures."),
                    IL8NHelper._getstring(_category, "S697","Our organization has implemented Confidential Communications - Documentation policies and procedures through the use of a Security Exception.*"),
                    "PRW010.B");

                //++Confidential Communications – Systems/Processes
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.7.4 under bookmark PrivacyRule7s3. With a NO to PRW010, this item and
                // the two before it are absent.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S698","Confidential Communications - Systems/Processes"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P20 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Systems/Processes item, topic PRW010.C.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoConfidentialCommunicationsSystemsProcesses,
                    IL8NHelper._getstring(_category, "S699","Our organization has implemented Confidential Communications - Systems/Processes policies and procedures."),
                    IL8NHelper._getstring(_category, "S700","Our organization has implemented Confidential Communications - Systems/Processes policies and procedures through the use of a Security Exception.*"),
                    "PRW010.C");

            }

            //
            // Business Associates (Steps 3 and 4 - Sample Business Associate Contract
            // Business Associates - 164.502(e), 164.504(e), 164.532(d) and (e)
            //

            sectionItemNumber = 0;
            // Reset for 11.8.
            businessAssociate = false;

            // Bookmark PrivacyRule7, heading 11.8.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S701","Business Associates"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P21 packs all three business associate citations into one paragraph of six runs,
            // whereas P17 to P19 put the same citations in separate paragraphs.
            Paragraph P21 = new Paragraph();

            Run run49 = OfficeWordAPIUtil.CreateRun("§164.502(e): ", true, false, false);
            Run run50 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S702","Uses and disclosures of protected health information, "), false, false, false);
            Run run51 = OfficeWordAPIUtil.CreateRun("§164.504(e): ", true, false, false);
            Run run52 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S703","Uses and disclosures - organizational requirements, "), false, false, false);
            Run run53 = OfficeWordAPIUtil.CreateRun("§164.532(d): ", true, false, false);
            Run run54 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S704","Transition provisions - Standard: Effect of prior contracts or other arrangements with business associates, and (e) - Implementation specification: Deemed compliance."), false, false, false);

            P21.Add(run49);
            P21.Add(run50);
            P21.Add(run51);
            P21.Add(run52);
            P21.Add(run53);
            P21.Add(run54);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW011 decides whether the training and agreements items are written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW011");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //
            // Business Associate Policy (PRW011)
            //

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.8.1 under bookmark PrivacyRule8s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S705","Policy and Procedures for Business Associates"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW011.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBusinessAssociatesPolicy,
                    IL8NHelper._getstring(_category, "S706","Our organization has implemented policies and procedures for Business Associates."),
                    IL8NHelper._getstring(_category, "S707","Our organization has implemented policies and procedures for Business Associates through the use of a Security Exception.*"),
                    "PRW011");

                //++Training on the Management of Business Associates
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.8.2 under bookmark PrivacyRule8s1.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S708","Workforce Training on the Management of Business Associates"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoTrainingonBusinessAssociates,
                    IL8NHelper._getstring(_category, "S709","Our organization has implemented Workforce Training on the Management of Business Associates policies and procedures."),
                    IL8NHelper._getstring(_category, "S710","Our organization has implemented Workforce Training on the Management of Business Associates policies and procedures through the use of a Security Exception.*"),
                    "PRW011.A");

                //+Business Associate Agreements with Vendors and Contractors
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.8.3 under bookmark PrivacyRule8s2.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S711","Business Associate Agreements with Vendors and Contractors"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Agreements item, topic PRW011.B.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBusinessAssociatesAgreements,
                    IL8NHelper._getstring(_category, "S712","Our organization has implemented Business Associate Agreements with Vendors and Contractors policies and procedures."),
                    IL8NHelper._getstring(_category, "S713","Our organization has implemented Business Associate Agreements with Vendors and Contractors policies and procedures through the use of a Security Exception.*"),
                    "PRW011.B");
            }

            //
            // Authorizations for Uses and Disclosures - 164.508(a)
            //

            sectionItemNumber = 0;
            // Reset for 11.9.
            businessAssociate = false;

            // Bookmark PrivacyRule8, heading 11.9.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S714","Authorizations for Uses and Disclosures"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P22 is the §164.508 quotation for the 11.9 intro and for 11.9.1.
            Paragraph P22 = new Paragraph();

            Run run55 = OfficeWordAPIUtil.CreateRun("§164.508: ", true, false, false);
            Run run56 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S715","Uses and disclosures requiring an opportunity for the individual to agree or to object - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."), false, false, false);

            P22.Add(run55);
            P22.Add(run56);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P22 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW012 decides whether the training and documents items are written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW012");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //===========================================
            // Authorizations for Uses and Disclosures - Written Policy (PRW012)
            //===========================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.9.1 under bookmark PrivacyRule9s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S716","Authorizations for Uses and Disclosures Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P22 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW012.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.AuthorizationsforUsesDisclosures,
                IL8NHelper._getstring(_category, "S717","Our organization has implemented Authorizations for Uses and Disclosures policies and procedures."),
                IL8NHelper._getstring(_category, "S718","Our organization has implemented Authorizations for Uses and Disclosures policies and procedures through the use of a Security Exception.*"),
                "PRW012");

                //++Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.9.2 under bookmark PrivacyRule9s1. The block below reuses P21 from
                // 11.8, so that section's paragraph must be built first.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S719","Authorizations for Uses and Disclosures - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NoAuthorizationsforUsesDisclosuresTraining,
                IL8NHelper._getstring(_category, "S720","Our organization has implemented Authorizations for Uses and Disclosures - Workforce Training policies and procedures."),
                IL8NHelper._getstring(_category, "S721","Our organization has implemented Authorizations for Uses and Disclosures - Training policies and procedures through the use of a Security Exception.*"),
                "PRW012.A");

                //++Documents/Forms
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.9.3 under bookmark PrivacyRule9s2, again followed by P21.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S722","Authorizations for Uses and Disclosures - Documents/Forms"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P21 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Documents/forms item, topic PRW012.B.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingAuthorizationsforUsesDisclosuresForms,
                IL8NHelper._getstring(_category, "S723","Our organization has implemented Authorizations for Uses and Disclosures - Documents/Forms policies and procedures."),
                IL8NHelper._getstring(_category, "S724","Our organization has implemented Authorizations for Uses and Disclosures - Documents/Forms policies and procedures through the use of a Security Exception.*"),
                "PRW012.B");
            }

            //
            // Uses and Disclosures - Emergencies and Disasters - 164.510(b)(4)
            //

            sectionItemNumber = 0;
            // Reset for 11.10.
            businessAssociate = false;

            // Bookmark PrivacyRule9, heading 11.10. sectionNumber is now 10, so the item bookmarks
            // read PrivacyRule10s0 and PrivacyRule10s1, and the s keeps them apart from
            // PrivacyRule10, the next section's bookmark.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S725","Uses and Disclosures - Emergencies and Disasters"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P23 holds the §164.510(b) label and standard text (run57 and run58). The same two
            // runs are reused at the start of P24 in 11.11.
            Paragraph P23 = new Paragraph();
            Run run57 = OfficeWordAPIUtil.CreateRun("§164.510(b): ", true, false, false);
            Run run58 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S726","Standard: Uses and disclosures for involvement in the individual's care and notification purposes - "), false, false, false);
            Run run59 = OfficeWordAPIUtil.CreateRun("§164.510(b)(4): ", true, false, false);
            Run run60 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S727","A covered entity may use or disclose protected health information to a public or private entity authorized by law or by its charter to assist in disaster relief efforts, for the purpose of coordinating with such entities the uses or disclosures permitted by paragraph (b)(1)(ii) of this section. The requirements in paragraph (b)(2) and (3) of this section apply to such uses and disclosure to the extent that the covered entity, in the exercise of professional judgment, determines that the requirements do not interfere with the ability to respond to the emergency circumstances."), false, false, false);

            P23.Add(run57);
            P23.Add(run58);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P23 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW013 decides whether the training item is written.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW013");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //===========================================
            // Uses and Disclosures - Emergencies and Disasters - Written Policy (PRW013)
            //===========================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.10.1 under bookmark PrivacyRule10s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S728","Uses and Disclosures - Emergencies and Disasters Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P26 quotes only §164.510(b)(4) and is used under 11.10.1.
            Paragraph P26 = new Paragraph();
            Run run69 = OfficeWordAPIUtil.CreateRun("§164.510(b)(4): ", true, false, false);
            Run run70 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S729","Limited uses and disclosures when the individual is not present - Uses and disclosures for disaster relief purposes."), false, false, false);

            P26.Add(run69);
            P26.Add(run70);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P26 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW013.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.UsesDisclosuresEmergenciesDisasters,
                    IL8NHelper._getstring(_category, "S730","Our organization has implemented Uses and Disclosures - Emergencies and Disasters policies and procedures."),
                    IL8NHelper._getstring(_category, "S731","Our organization has implemented Uses and Disclosures - Emergencies and Disasters policies and procedures through the use of a Security Exception.*"),
                    "PRW013");

                //++Uses and Disclosures - Emergencies and Disasters - Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.10.2 under bookmark PrivacyRule10s1.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S732","Uses and Disclosures - Emergencies and Disasters - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // P30 is built inside the branch for the training item. Its text key S733 is the
                // same one used by run64 in 11.11.
                Paragraph P30 = new Paragraph();
                Run run77 = OfficeWordAPIUtil.CreateRun("§164.510(b): ", true, false, false);
                Run run78 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S733","Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."), false, false, false);

                P30.Add(run77);
                P30.Add(run78);

                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P30 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Training item, topic PRW013.A.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NotrainingonUsesDisclosuresEmergenciesDisasters,
                    IL8NHelper._getstring(_category, "S734","Our organization has implemented Uses and Disclosures - Emergencies and Disasters - Workforce Training policies and procedures."),
                    IL8NHelper._getstring(_category, "S735","Our organization has implemented Uses and Disclosures - Emergencies and Disasters - Workforce Training policies and procedures through the use of a Security Exception.*"),
                    "PRW013.A");
            }

            //
            // Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - 164.510(b)(3)  
            //

            sectionItemNumber = 0;
            // Reset for the last section, 11.11.
            businessAssociate = false;

            // Bookmark PrivacyRule10, heading 11.11.
            OfficeWordAPIUtil.AddBookmark(bookmark + (sectionNumber++).ToString(), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S736","Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose"), OfficeWordAPIUtil.HEADING2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P24 = new Paragraph();
            Run run61 = OfficeWordAPIUtil.CreateRun("§164.510(b)(3) ", true, false, false);
            Run run62 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S737","- Limited uses and disclosures when the individual is not present. If the individual is not present, or the opportunity to agree or object to the use or disclosure cannot practicably be provided because of the individual's incapacity or an emergency circumstance, the covered entity may, in the exercise of professional judgment, determine whether the disclosure is in the best interests of the individual and, if so, disclose only the protected health information that is directly relevant to the person's involvement with the individual's care or payment related to the individual's health care or needed for notification purposes. A covered entity may use professional judgment and its experience with common practice to make reasonable inferences of the individual's best interest in allowing a person to act on behalf of the individual to pick up filled prescriptions, medical supplies, X-rays, or other similar forms of protected health information."), false, false, false);

            // P24 starts with run57 and run58 taken from P23 in 11.10, so those runs must already
            // exist at this point. It then adds the (b)(3) citation and its text.
            P24.Add(run57);
            P24.Add(run58);
            P24.Add(run61);
            P24.Add(run62);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P24 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            topics.Clear();

            // Topic PRW014 decides whether the training item is written; it is the last survey
            // lookup in the method.
            topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW014");

            if (topics[0].Response.ToUpper().Equals("NO"))
            {
                businessAssociate = true;
            }

            //===========================================
            // Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Written Policy
            //===========================================

            OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
            // Heading 11.11.1 under bookmark PrivacyRule11s0.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S738","Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose Policy"), OfficeWordAPIUtil.HEADING3);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P25 is shared by 11.11.1 and 11.11.2. run64 uses key S733, so its localized text
            // matches run78 in P30.
            Paragraph P25 = new Paragraph();
            Run run63 = OfficeWordAPIUtil.CreateRun("§164.510(b): ", true, false, false);
            Run run64 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S733","Uses and disclosures for which authorization is required - Standard: Uses and disclosures for involvement in the individual's care and notification purposes."), false, false, false);

            P25.Add(run63);
            P25.Add(run64);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P25 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Nothing follows this if/else in the method, so with a NO the chapter ends after the
            // red message.
            if (businessAssociate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S631","The organization has not implemented this policy requirement."),
                                                HorizontalAlignmentType.Center, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Policy item, topic PRW014.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
                                        IL8NHelper._getstring(_category, "S739","Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose policies and procedures."),
                                        IL8NHelper._getstring(_category, "S740","Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose policies and procedures through the use of a Security Exception.*"),
                                        "PRW014");

                //++Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Workforce Training
                OfficeWordAPIUtil.AddBookmark(bookmark + sectionNumber.ToString() + "s" + (sectionItemNumber++).ToString(), doc);
                // Heading 11.11.2 under bookmark PrivacyRule11s1, the last heading of the chapter.
                OfficeWordAPIUtil.AddParagraphStyle(doc, section.ToString() + "." + sectionNumber.ToString() + "." + sectionItemNumber.ToString() + " - " + IL8NHelper._getstring(_category, "S741","Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Workforce Training"), OfficeWordAPIUtil.HEADING3);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { P25 });

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Training item and the last AddIssueComplianceText call in the chapter; after it,
                // sectionNumber is 11 and sectionItemNumber is 2.
                AddIssueComplianceText(doc, privacyRulesSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
                                        IL8NHelper._getstring(_category, "S742","Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Workforce Training policies and procedures."),
                                        IL8NHelper._getstring(_category, "S743","Our organization has implemented Uses and Disclosures - Mental and Behavioral Health, including Opioid Overdose - Training policies and procedures through the use of a Security Exception.*"),
                                        "PRW01A.A");


            }
        }
    }
}
