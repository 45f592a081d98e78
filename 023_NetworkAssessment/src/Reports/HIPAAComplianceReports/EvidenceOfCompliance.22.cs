/*
 * Appends the Breach Notification Rule chapter of a HIPAA evidence-of-compliance Word report to an
 * existing WordDocument. BreachNotificationRules writes everything in a fixed order: a bookmarked
 * Heading 1 numbered by section, then four Heading 2 topics. Each topic has a bordered block of
 * regulation text and two Heading 3 subsections, one for policy and one for workforce training.
 * Every subsection ends with a call to AddIssueComplianceText, which receives the survey, the CCW
 * and issue lists, an issue type, two localized statements and a code running from BNW001 to
 * BNW004.A. Headings and bookmark names are built from two local counters, so the order of the
 * calls fixes both the numbering and the bookmark names.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /*** Breach Notification Rules ***/
        
        static void BreachNotificationRules(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey breachNotificationSurvey, 
    List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, int section = 12)
        {
            // Counts Heading 2 topics. Each topic's bookmark uses the value before the increment
            // (0-based), while its heading text and the Heading 3 bookmarks use the value after it
            // (1-based).
            var heading2 = 0;
            // Counts Heading 3 subsections within the current topic. It is reset to 0 before each
            // new Heading 2 so that every topic numbers its subsections from 1.
            var heading3 = 0;
            // The chapter bookmark has no counter suffix, so it never clashes with the per-topic
            // bookmarks "BreachNotification0" to "BreachNotification3" added below.
            OfficeWordAPIUtil.AddBookmark("BreachNotification", doc);
            // The Heading 1 number is the section argument, which defaults to 12. This gives "12 -
            // Breach Notification Rule" unless the caller places the chapter elsewhere.
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + " - " + 
    IL8NHelper._getstring(_category, "S744", "Breach Notification Rule"), "Heading 1");
            // The same spacing pattern repeats throughout: bookmark, styled heading, empty
            // paragraph, content, empty paragraph.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            /*** Breach Complaint and Determination ***/

            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2++, doc);
            // The bookmark on the line above was named "BreachNotification0" and left heading2 at
            // 1, so with the default section this heading reads "12.1 - Breach Complaint and
            // Determination".
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + " - " + 
    IL8NHelper._getstring(_category, "S745", "Breach Complaint and Determination"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // These two paragraphs are placed in one bordered block, separated by an empty
            // paragraph. para1HITECH is reused later in the Breach Risk Assessment block.
            var para1HIPAA = new Paragraph();
            var para1HITECH = new Paragraph();
            // Citation runs are created with the first flag true, while the runs that hold the
            // body text pass false for all three flags.
            var r1 =
    OfficeWordAPIUtil.CreateRun("§164.414(a), ", true, false, false);
            var r2 =
    OfficeWordAPIUtil.CreateRun("§164.530(i): ", true, false, false);
            var r3 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S746", "Administrative Requirements "), false, false, false);
            var r4 =
    OfficeWordAPIUtil.CreateRun("§164.530(i)(1) ", false, false, false);
            var r5 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S747",
    "A covered entity must implement policies and procedures with respect to protected health information that are designed to comply with the standards, implementation specifications, or other requirements of this subpart. "), false, false, false);
            var r6 =
    OfficeWordAPIUtil.CreateRun("§164.530(i)(2)(i) ", false, false, false);
            var r7 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S748",
    "A covered entity must change its policies and procedures as necessary and appropriate to comply with changes in the law, including the standards, requirements, and implementation specifications of this subpart."), false, false, false);
            // Run order within each paragraph is the reading order, so the citation must be added
            // before the text it introduces.
            para1HIPAA.Add(r1);
            para1HITECH.Add(r2);
            para1HITECH.Add(r3);
            para1HITECH.Add(r4);
            para1HITECH.Add(r5);
            para1HITECH.Add(r6);
            para1HITECH.Add(r7);
            // The middle new Paragraph() is the blank line between the two quoted passages inside
            // the same border.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { para1HIPAA, new Paragraph(), para1HITECH });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // heading3++ also returns the old value here. The bookmark becomes
            // "BreachNotification1s0" while heading3 becomes 1, so the heading below reads
            // "12.1.1".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S749", "Breach Complaint and Determination Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // p3 is used only in the policy subsection. The training subsection builds its own
            // citation paragraph.
            Paragraph p3 = new Paragraph();
            var r8 =
    OfficeWordAPIUtil.CreateRun("§164.414: ", true, false, false);
            var r9 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S750", "Administrative requirements and burden of proof."), false, false, false);

            p3.Add(r8);
            p3.Add(r9);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p3 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both wordings are handed over, the plain statement and the variant that mentions a
            // Security Exception, together with the issue type
            // MissingBreachComplaintandDeterminationPolicy and the code BNW001. Any choice between
            // the two wordings is made inside AddIssueComplianceText.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachComplaintandDeterminationPolicy,
                IL8NHelper._getstring(_category, "S751", "Our organization has implemented Breach Complaint and Determination policies and procedures."),
                IL8NHelper._getstring(_category, "S752", "Our organization has implemented Breach Complaint and Determination policies and procedures through the use of a Security Exception.*"), "BNW001");

            // Second subsection of this topic: the bookmark is "BreachNotification1s1" and the
            // heading is "12.1.2".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S753", "Breach Complaint and Determination - Workforce Training"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // p4 holds the §164.530(b) training citation. The same object is placed again in the
            // training subsections of the other three topics, so any change to it shows up in all
            // four training blocks.
            Paragraph p4 = new Paragraph();
            var r10 =
    OfficeWordAPIUtil.CreateRun("§164.530(b): ", true, false, false);
            var r11 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S754", "Administrative requirements - Standard: Training and Implementation specifications: Training."), false, false, false);

            p4.Add(r10);
            p4.Add(r11);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Training items take the base code with a ".A" suffix, here BNW001.A, paired with the
            // BreachComplaintandDeterminationTraining issue type.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachComplaintandDeterminationTraining,
                IL8NHelper._getstring(_category, "S755", "Our organization has implemented Breach Complaint and Determination - Workforce Training policies and procedures."),
                IL8NHelper._getstring(_category, "S756", "Our organization has implemented Breach Complaint and Determination – Training policies and procedures through the use of a Security Exception.*"), "BNW001.A");

            // Without this reset the next topic's subsections would continue from 12.2.3, and
            // their bookmark names would change with them.
            heading3 = 0;

            /*** Breach Risk Assessment ***/

            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2++, doc);
            // The bookmark above was "BreachNotification1" and heading2 is now 2, which gives
            // "12.2 - Breach Risk Assessment".
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + " - " +
    IL8NHelper._getstring(_category, "S757", "Breach Risk Assessment"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Only one new paragraph is built for this topic. The §164.402 definition is split
            // into four runs so that the §164.514(e)(2) citation sits inside the sentence.
            var para2HIPAA = new Paragraph();
            var r12 =
    OfficeWordAPIUtil.CreateRun("§164.402 - ", true, false, false);
            var r13 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S758",
    "Definitions Breach means the acquisition, access, use, or disclosure of protected health information in a manner not permitted under subpart E of this part which compromises the security or privacy of the protected health information. (1)(i) For purposes of this definition, compromises the security or privacy of the protected health information means poses a significant risk of financial, reputational, or other harm to the individual. (ii) A use or disclosure of protected health information that does not include the identifiers listed at "), false, false, false);
            var r14 =
    OfficeWordAPIUtil.CreateRun("§164.514(e)(2)", false, false, false);
            var r15 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S759", ", date of birth, and zip code does not compromise the security or privacy of the protected health information."), false, false, false);
            para2HIPAA.Add(r12);
            para2HIPAA.Add(r13);
            para2HIPAA.Add(r14);
            para2HIPAA.Add(r15);
            // The second passage in this border is para1HITECH from the first topic (§164.530(i)),
            // not a new paragraph.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { para2HIPAA, new Paragraph(), para1HITECH });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // heading3 was reset to 0, so this bookmark is "BreachNotification2s0" and the heading
            // is "12.2.1".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S760", "Breach Risk Assessment Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph p5 = new Paragraph();
            var r16 =
    OfficeWordAPIUtil.CreateRun("§164.402: ", true, false, false);
            var r17 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S761", "Definitions - Risk assessment of breach."), false, false, false);

            p5.Add(r16);
            p5.Add(r17);

            // Policy citation for this topic: §164.402, risk assessment of breach.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p5 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW002 with the issue type MissingBreachRiskAssessmentPolicy.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachRiskAssessmentPolicy,
                IL8NHelper._getstring(_category, "S762", "Our organization has implemented Breach Risk Assessment policies and procedures."),
                IL8NHelper._getstring(_category, "S763", "Our organization has implemented Breach Risk Assessment policies and procedures through the use of a Security Exception.*"), "BNW002");

            // The bookmark is "BreachNotification2s1" and the heading is "12.2.2".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S764", "Breach Risk Assessment - Workforce Training"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This block contains the shared p4 training citation rather than a paragraph specific
            // to this topic.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW002.A with the issue type BreachRiskAssessmentTraining.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachRiskAssessmentTraining,
                IL8NHelper._getstring(_category, "S765", "Our organization has implemented Breach Risk Assessment - Workforce Training policies and procedures."),
                IL8NHelper._getstring(_category, "S766", "Our organization has implemented Breach Risk Assessment - Workforce Training policies and procedures through the use of a Security Exception.*"), "BNW002.A");

            // Restarts subsection numbering for the third topic.
            heading3 = 0;

            /*** Individual Notification ***/

            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2++, doc);
            // The bookmark above was "BreachNotification2", so this heading is "12.3 - Individual
            // Notification".
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + " - " +
    IL8NHelper._getstring(_category, "S767", "Individual Notification"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Two passages from §164.404 are built: para3HIPAA holds paragraph (a), and
            // para3HITECH holds paragraph (b) with its reference to §164.412 and the 60-day limit.
            var para3HIPAA = new Paragraph();
            var para3HITECH = new Paragraph();
            var r18 =
    OfficeWordAPIUtil.CreateRun("§164.404: ", true, false, false);
            var r19 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S768", "Notice to Individuals - "), false, false, false);
            var r20 =
    OfficeWordAPIUtil.CreateRun("§164.404 (a) ", false, false, false);
            var r21 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S769",
    "A covered entity shall, following the discovery of a breach of unsecured protected health information, notify each individual whose unsecured protected health information has been, or is reasonably believed by the covered entity to have been, accessed, acquired, used or disclosed as a result of such breach."), false, false, false);
            var r22 =
    OfficeWordAPIUtil.CreateRun("164.404(b) ", false, false, false);
            var r23 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S770", "Except as provided in "), false, false, false);
            var r24 =
    OfficeWordAPIUtil.CreateRun("§164.412, ", false, false, false);
            var r25 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S771",
    "a covered entity shall provide the notification required by paragraph (a) of this section without unreasonable delay and in no case later than 60 days after discovery of a breach."), false, false, false);
            // Runs r18 to r21 go into the first paragraph and r22 to r25 into the second, matching
            // the blank-separated layout of the border below.
            para3HIPAA.Add(r18);
            para3HIPAA.Add(r19);
            para3HIPAA.Add(r20);
            para3HIPAA.Add(r21);
            para3HITECH.Add(r22);
            para3HITECH.Add(r23);
            para3HITECH.Add(r24);
            para3HITECH.Add(r25);

            // Same three-paragraph layout as the first topic: passage, blank paragraph, passage.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { para3HIPAA, new Paragraph(), para3HITECH });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The bookmark is "BreachNotification3s0" and the heading is "12.3.1".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S772", "Breach Individual Notification Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Policy citation for this topic: the §164.404 standard for breach notification to
            // individuals.
            Paragraph p6 = new Paragraph();
            var r26 =
    OfficeWordAPIUtil.CreateRun("§164.404: ", true, false, false);
            var r27 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S773", "Notification to individuals - Standard: General rule for unsecured protected health information breach notification."), false, false, false);
            p6.Add(r26);
            p6.Add(r27);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p6 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW003 with the issue type MissingBreachIndividualNotificationPolicy.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachIndividualNotificationPolicy,
                IL8NHelper._getstring(_category, "S774", "Our organization has implemented Breach Individual Notification policies and procedures."),
                IL8NHelper._getstring(_category, "S775", "Our organization has implemented Breach Individual Notification policies and procedures through the use of a Security Exception.*"), "BNW003");

            // The bookmark is "BreachNotification3s1" and the heading is "12.3.2".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S776", "Breach Individual Notification - Workforce Training"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This is the third placement of the shared p4 training citation.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW003.A with the issue type BreachIndividualNotificationTraining.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachIndividualNotificationTraining,
                IL8NHelper._getstring(_category, "S777", "Our organization has implemented Breach Individual Notification - Workforce Training policies and procedures."),
                IL8NHelper._getstring(_category, "S778", "Our organization has implemented Breach Individual Notification - Training policies and procedures through the use of a Security Exception.*"), "BNW003.A");

            // Restarts subsection numbering for the fourth and last topic.
            heading3 = 0;

            /*** Regulatory Reporting ***/

            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2++, doc);
            // The bookmark above was "BreachNotification3" and heading2 is now 4, which gives
            // "12.4 - Regulatory Reporting".
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + " - " +
    IL8NHelper._getstring(_category, "S779", "Regulatory Reporting"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // §164.408 is quoted as a single paragraph of ten runs. Its cross-references to
            // §164.404(a)(2), §164.412 and §164.404(a) are separate literal runs placed between
            // the translated text pieces.
            var para4HIPAA = new Paragraph();
            var r28 =
    OfficeWordAPIUtil.CreateRun("§164.408: ", true, false, false);
            var r29 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S780", "Notification to the Secretary - "), false, false, false);
            var r30 =
    OfficeWordAPIUtil.CreateRun("§164.408(a) ", false, false, false);
            var r31 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S781", "A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in "), false, false, false);
            var r32 =
    OfficeWordAPIUtil.CreateRun("§164.404(a)(2)", false, false, false);
            var r33 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S782",
    ", notify the Secretary (b) For breaches of unsecured protected health information involving 500 or more individuals, a covered entity shall, expect as provided in "), false, false, false);
            var r34 =
    OfficeWordAPIUtil.CreateRun("§164.412", false, false, false);
            var r35 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S783", ", provide the notification required by paragraph (a) contemporaneously with the notice required by "), false, false, false);
            var r36 =
    OfficeWordAPIUtil.CreateRun("§164.404(a)", false, false, false);
            var r37 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S784",
    " and in the manner specified on the HHS web site. (c) For breaches of unsecured protected health information involving less than 500 individuals, a covered entity shall maintain a log or other documentation of such breaches and, not later than 60 days after the end of each calendar year, provide the notification required by paragraph (a) of this section for breaches occurring during the preceding calendar year, in a manner specified on the HHS web site."), false, false, false);
            // The runs must be added in this exact order, because each text piece ends
            // mid-sentence and continues after the citation run that follows it.
            para4HIPAA.Add(r28);
            para4HIPAA.Add(r29);
            para4HIPAA.Add(r30);
            para4HIPAA.Add(r31);
            para4HIPAA.Add(r32);
            para4HIPAA.Add(r33);
            para4HIPAA.Add(r34);
            para4HIPAA.Add(r35);
            para4HIPAA.Add(r36);
            para4HIPAA.Add(r37);

            // Unlike the other topics, this border holds only one paragraph, with no blank
            // separator and no second passage.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { para4HIPAA });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The bookmark is "BreachNotification4s0" and the heading is "12.4.1".
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S785", "Breach Reporting Policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // p7 cites §164.408 together with §164.404(a)(2). The second citation run is created
            // with its first flag true, the same as the leading citation run.
            Paragraph p7 = new Paragraph();
            var r38 =
    OfficeWordAPIUtil.CreateRun("§164.408: ", true, false, false);
            var r39 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S786",
    "Notification to the Secretary - Standard: A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in, "), false, false, false);
            var r40 =
    OfficeWordAPIUtil.CreateRun("§164.404(a)(2) ", true, false, false);
            var r41 =
    OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S787", "notify the Secretary of HHS."), false, false, false);
            p7.Add(r38);
            p7.Add(r39);
            p7.Add(r40);
            p7.Add(r41);

            // Policy block for Regulatory Reporting, followed by the compliance text.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p7 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW004 with the issue type MissingBreachReportingPolicy.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachReportingPolicy,
                IL8NHelper._getstring(_category, "S788", "Our organization has implemented Breach Reporting policies and procedures."),
                IL8NHelper._getstring(_category, "S789", "Our organization has implemented Breach Reporting policies and procedures through the use of a Security Exception.*"), "BNW004");

            // Last subsection: the bookmark is "BreachNotification4s1" and the heading is
            // "12.4.2". No reset follows, because the method ends after this subsection.
            OfficeWordAPIUtil.AddBookmark("BreachNotification" + heading2 + "s" + heading3++, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + heading2 + "." + heading3 + " - " +
    IL8NHelper._getstring(_category, "S790", "Breach Reporting - Workforce Training"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Fourth placement of the shared p4 training citation.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Code BNW004.A with the issue type BreachReportingTraining. This is the final content
            // the method appends to doc.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachReportingTraining,
                IL8NHelper._getstring(_category, "S791", "Our organization has implemented Breach Reporting - Workforce Training policies and procedures."),
                IL8NHelper._getstring(_category, "S792", "Our organization has implemented Breach Reporting - Workforce Training policies and procedures through the use of a Security Exception.*"), "BNW004.A");
        }
    }
}
