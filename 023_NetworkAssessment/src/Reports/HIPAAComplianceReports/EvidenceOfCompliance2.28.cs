/*
 * Builds the Breach Notification Rule chapter of a HIPAA evidence-of-compliance Word report by
 * appending headings, bookmarks, bordered citation blocks and compliance statements to a
 * WordDocument in a fixed order. The single method walks four subsections: breach complaint and
 * determination, breach risk assessment, individual notification, and regulatory reporting. Each
 * subsection has a Heading 2 and two Heading 3 entries, one for its policy and one for its
 * workforce training. Two local counters build both the dotted heading numbers and the bookmark
 * names, so each bookmark is added just before the heading it marks. Per-item compliance text is
 * handed to AddIssueComplianceText, and user-visible text is looked up through
 * IL8NHelper._getstring by key using the class's _category.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using System.Collections.Generic;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2 { 

        /// <summary>
        /// Appends everything to doc in document order, so it has to be called at the point in the
        /// report where this chapter belongs; it returns nothing. section is only the leading
        /// number of every heading: with the default 12, the headings run 12, 12.1, 12.1.1, 12.1.2,
        /// 12.2 and so on up to 12.4.2. breachNotificationSurvey, ccwIssue and issueList are not
        /// read here; they are only passed through to AddIssueComplianceText for each policy and
        /// training item.
        /// </summary>
        static void BreachNotificationRules(WordDocument doc, Survey.Model.Survey breachNotificationSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, int section = 12)
        {
            // Numbers the Heading 2 subsections. It is post-incremented inside each subsection's
            // AddBookmark call, so the bookmark gets the old value and the heading the new one.
            // For example, the first subsection is bookmarked "BreachNotification0" but titled
            // 12.1 when section is 12.
            int breachSectionCount = 0;
            // Numbers the Heading 3 entries within the current subsection. It is post-incremented
            // in the bookmark call the same way as breachSectionCount, and it is reset to zero
            // before each new subsection.
            int breachPolicyCount = 0;

            //breach notification
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification", doc);
            // The chapter heading shows only the bare section number. The bookmark
            // "BreachNotification" just above has no counter suffix, so it stays distinct from the
            // numbered subsection bookmarks.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + " - " + IL8NHelper._getstring(_category, "S744", "Breach Notification Rule"), "Heading 1");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //breach complaint
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount++, doc);
            // breachSectionCount is already 1 here because of the increment in the bookmark call
            // above, which gives "12.1 - ..." when section is 12.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + " - " + IL8NHelper._getstring(_category, "S745", "Breach Complaint and Determination"), "Heading 2");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P1 holds only the first citation. P2 holds the second citation followed by its label
            // and the two numbered requirement texts, and runs are added in the order they should
            // read.
            Paragraph P1 = new Paragraph();
            Paragraph P2 = new Paragraph();
            Run r36 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.414(a), ", true, false);
            Run r37 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.530(i): ", true, false);
            Run r38 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S746", "Administrative Requirements "), false, false);
            Run r39 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.530(i)(1) ", false, false);
            Run r40 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S747", "A covered entity must implement policies and procedures with respect to protected health information that are designed to comply with the standards, implementation specifications, or other requirements of this subpart. "), false, false);
            Run r41 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.530(i)(2)(i) ", false, false);
            Run r42 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S748", "A covered entity must change its policies and procedures as necessary and appropriate to comply with changes in the law, including the standards, requirements, and implementation specifications of this subpart."), false, false);
            P1.Add(r36);
            P2.Add(r37);
            P2.Add(r38);
            P2.Add(r39);
            P2.Add(r40);
            P2.Add(r41);
            P2.Add(r42);
            // The empty Paragraph between P1 and P2 puts a blank line inside the bordered block,
            // separating the two citations.
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P1, new Paragraph(), P2 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //breach complaint policy
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            // In subsection 1 the bookmark is "BreachNotification1s0" and the heading reads
            // 12.1.1. The "s" separator keeps these names from matching subsection bookmarks such
            // as "BreachNotification1".
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S749", "Breach Complaint and Determination Policy"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P3 = new Paragraph();
            Run r43 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.414: ", true, false);
            Run r44 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S750", "Administrative requirements and burden of proof."), false, false);
            P3.Add(r43);
            P3.Add(r44);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P3 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both statements are passed along with the issue type and item code BNW001: the plain
            // one and the one ending in a Security Exception note. Which statement reaches the
            // document is settled inside AddIssueComplianceText, using the survey and issue lists
            // passed through.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachComplaintandDeterminationPolicy, IL8NHelper._getstring(_category, "S751", "Our organization has implemented Breach Complaint and Determination policies and procedures."), IL8NHelper._getstring(_category, "S752", "Our organization has implemented Breach Complaint and Determination policies and procedures through the use of a Security Exception.*"), "BNW001");

            //breach complaint workforce training
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            // Second Heading 3 of the subsection. breachPolicyCount goes from 1 to 2 in the
            // bookmark call, so the bookmark is "BreachNotification1s1" and the heading is 12.1.2.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S753", "Breach Complaint and Determination - Workforce Training"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P4 is built once here and added again as the citation block under every later
            // workforce-training heading in this method.
            Paragraph P4 = new Paragraph();
            Run r45 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.530(b): ", true, false);
            Run r46 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S754", "Administrative requirements - Standard: Training and Implementation specifications: Training."), false, false);
            P4.Add(r45);
            P4.Add(r46);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P4 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each training item uses its policy item's code with an ".A" suffix, here BNW001.A,
            // paired with the matching training issue type.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachComplaintandDeterminationTraining, IL8NHelper._getstring(_category, "S755", "Our organization has implemented Breach Complaint and Determination - Workforce Training policies and procedures."), IL8NHelper._getstring(_category, "S756", "Our organization has implemented Breach Complaint and Determination – Training policies and procedures through the use of a Security Exception.*"), "BNW001.A");

            // Restarts Heading 3 numbering so the next subsection's entries begin at .1 again.
            // Without this reset, the risk assessment policy would be titled 12.2.3 and bookmarked
            // with "s2".
            breachPolicyCount = 0;

            //breach risk assessment
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount++, doc);
            // breachSectionCount moves from 1 to 2 in the bookmark call, so the bookmark is
            // "BreachNotification1" and the heading is 12.2.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + " - " + IL8NHelper._getstring(_category, "S757", "Breach Risk Assessment"), "Heading 2");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Section citations are literal runs, while only the prose between them goes through
            // IL8NHelper._getstring. Long passages are therefore split into translated fragments
            // around each citation, as with r48, r49 and r50 here.
            Paragraph P5 = new Paragraph();
            Run r47 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.402 - ", true, false);
            Run r48 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S758", "Definitions Breach means the acquisition, access, use, or disclosure of protected health information in a manner not permitted under subpart E of this part which compromises the security or privacy of the protected health information. (1)(i) For purposes of this definition, compromises the security or privacy of the protected health information means poses a significant risk of financial, reputational, or other harm to the individual. (ii) A use or disclosure of protected health information that does not include the identifiers listed at "), false, false);
            Run r49 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.514(e)(2)", false, false);
            Run r50 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S759", ", date of birth, and zip code does not compromise the security or privacy of the protected health information."), false, false);
            P5.Add(r47);
            P5.Add(r48);
            P5.Add(r49);
            P5.Add(r50);
            // The block ends with the same P2 paragraph object used in the first subsection's
            // block, so the administrative requirements citation appears under this definition
            // too. An empty paragraph again separates P5 from P2.
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P5, new Paragraph(), P2 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //risk assessment policy
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            // Counters here give bookmark "BreachNotification2s0" and heading 12.2.1.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S760", "Breach Risk Assessment Policy"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P6 = new Paragraph();
            Run r53 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.402: ", true, false);
            Run r54 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S761", "Definitions - Risk assessment of breach."), false, false);
            P6.Add(r53);
            P6.Add(r54);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P6 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Policy item for this subsection, passed with code BNW002 and the risk-assessment
            // policy issue type.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachRiskAssessmentPolicy, IL8NHelper._getstring(_category, "S762", "Our organization has implemented Breach Risk Assessment policies and procedures."), IL8NHelper._getstring(_category, "S763", "Our organization has implemented Breach Risk Assessment policies and procedures through the use of a Security Exception.*"), "BNW002");

            //risk assessment workforce training
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S764", "Breach Risk Assessment - Workforce Training"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // No new citation is built for this training entry; the training paragraph P4 is added
            // again. Editing the runs that build P4 therefore changes the text of every training
            // block in the chapter.
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P4 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Training counterpart of BNW002, with code BNW002.A.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachRiskAssessmentTraining, IL8NHelper._getstring(_category, "S765", "Our organization has implemented Breach Risk Assessment - Workforce Training policies and procedures."), IL8NHelper._getstring(_category, "S766", "Our organization has implemented Breach Risk Assessment - Workforce Training policies and procedures through the use of a Security Exception.*"), "BNW002.A");

            // Same reset as after the first subsection, so Individual Notification's entries are
            // numbered from 12.3.1.
            breachPolicyCount = 0;

            //individual notification
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount++, doc);
            // breachSectionCount goes from 2 to 3, giving bookmark "BreachNotification2" and
            // heading 12.3.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + " - " + IL8NHelper._getstring(_category, "S767", "Individual Notification"), "Heading 2");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P7 carries the first citation with its title and subsection (a). P8 carries
            // subsection (b) and its cross-reference as separate runs, and an empty paragraph
            // separates the two in the block.
            Paragraph P7 = new Paragraph();
            Paragraph P8 = new Paragraph();
            Run r55 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404: ", true, false);
            Run r56 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S768", "Notice to Individuals - "), false, false);
            Run r57 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404 (a) ", false, false);
            Run r58 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S769", "A covered entity shall, following the discovery of a breach of unsecured protected health information, notify each individual whose unsecured protected health information has been, or is reasonably believed by the covered entity to have been, accessed, acquired, used or disclosed as a result of such breach."), false, false);
            Run r59 = Reports.Util.OfficeWordAPIUtil.CreateRun("164.404(b) ", false, false);
            Run r60 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S770", "Except as provided in "), false, false);
            Run r61 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.412, ", false, false);
            Run r62 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S771", "a covered entity shall provide the notification required by paragraph (a) of this section without unreasonable delay and in no case later than 60 days after discovery of a breach."), false, false);
            P7.Add(r55);
            P7.Add(r56);
            P7.Add(r57);
            P7.Add(r58);
            P8.Add(r59);
            P8.Add(r60);
            P8.Add(r61);
            P8.Add(r62);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P7, new Paragraph(), P8 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //individual notification policy
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            // Counters here give bookmark "BreachNotification3s0" and heading 12.3.1.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S772", "Breach Individual Notification Policy"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P9 = new Paragraph();
            Run r63 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404: ", true, false);
            Run r64 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S773", "Notification to individuals - Standard: General rule for unsecured protected health information breach notification."), false, false);
            P9.Add(r63);
            P9.Add(r64);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P9 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Policy item with code BNW003. Its training item below uses BNW003.A.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachIndividualNotificationPolicy, IL8NHelper._getstring(_category, "S774", "Our organization has implemented Breach Individual Notification policies and procedures."), IL8NHelper._getstring(_category, "S775", "Our organization has implemented Breach Individual Notification policies and procedures through the use of a Security Exception.*"), "BNW003");

            //individual notification workforce training
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S776", "Breach Individual Notification - Workforce Training"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The shared training citation P4 is added again, as under the other training
            // headings.
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P4 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachIndividualNotificationTraining, IL8NHelper._getstring(_category, "S777", "Our organization has implemented Breach Individual Notification - Workforce Training policies and procedures."), IL8NHelper._getstring(_category, "S778", "Our organization has implemented Breach Individual Notification - Training policies and procedures through the use of a Security Exception.*"), "BNW003.A");

            // Resets again, so Regulatory Reporting's entries become 12.4.1 and 12.4.2.
            breachPolicyCount = 0;

            //regulatory reporting
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount++, doc);
            // breachSectionCount goes from 3 to 4, giving bookmark "BreachNotification3" and
            // heading 12.4.
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + " - " + IL8NHelper._getstring(_category, "S779", "Regulatory Reporting"), "Heading 2");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // P10 interleaves five translated fragments with literal citation runs in a single
            // paragraph. Add calls set the reading order, so a new run has to be added at the
            // right position among them.
            Paragraph P10 = new Paragraph();
            Run r65 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.408: ", true, false);
            Run r66 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S780", "Notification to the Secretary - "), false, false);
            Run r67 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.408(a) ", false, false);
            Run r68 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S781", "A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in "), false, false);
            Run r69 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404(a)(2)", false, false);
            Run r70 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S782", ", notify the Secretary (b) For breaches of unsecured protected health information involving 500 or more individuals, a covered entity shall, expect as provided in "), false, false);
            Run r71 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.412", false, false);
            Run r72 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S783", ", provide the notification required by paragraph (a) contemporaneously with the notice required by "), false, false);
            Run r73 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404(a)", false, false);
            Run r74 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S784", " and in the manner specified on the HHS web site. (c) For breaches of unsecured protected health information involving less than 500 individuals, a covered entity shall maintain a log or other documentation of such breaches and, not later than 60 days after the end of each calendar year, provide the notification required by paragraph (a) of this section for breaches occurring during the preceding calendar year, in a manner specified on the HHS web site."), false, false);
            P10.Add(r65);
            P10.Add(r66);
            P10.Add(r67);
            P10.Add(r68);
            P10.Add(r69);
            P10.Add(r70);
            P10.Add(r71);
            P10.Add(r72);
            P10.Add(r73);
            P10.Add(r74);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P10 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //regulatory reporting policy
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S785", "Breach Reporting Policy"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph P11 = new Paragraph();
            Run r75 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.408: ", true, false);
            Run r76 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S786", "Notification to the Secretary - Standard: A covered entity shall, following the discovery of a breach of unsecured protected health information as provided in, "), false, false);
            // This mid-sentence citation run is created with the first flag set to true. The other
            // inline citations, such as r57 or r69, pass false.
            Run r77 = Reports.Util.OfficeWordAPIUtil.CreateRun("§164.404(a)(2) ", true, false);
            Run r78 = Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S787", "notify the Secretary of HHS."), false, false);
            P11.Add(r75);
            P11.Add(r76);
            P11.Add(r77);
            P11.Add(r78);
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P11 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Policy item with code BNW004, paired with the reporting-policy issue type.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBreachReportingPolicy, IL8NHelper._getstring(_category, "S788", "Our organization has implemented Breach Reporting policies and procedures."), IL8NHelper._getstring(_category, "S789", "Our organization has implemented Breach Reporting policies and procedures through the use of a Security Exception.*"), "BNW004");

            //regulatory reporting workforce training
            Reports.Util.OfficeWordAPIUtil.AddBookmark("BreachNotification" + breachSectionCount + "s" + breachPolicyCount++, doc);
            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, section + "." + breachSectionCount + "." + breachPolicyCount + " - " + IL8NHelper._getstring(_category, "S790", "Breach Reporting - Workforce Training"), "Heading 3");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The shared training citation P4 is used for the last training entry as well.
            Reports.Util.OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { P4 });
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Last item of the chapter. breachSectionCount and breachPolicyCount are locals, so
            // they need no reset; each call starts again from zero.
            AddIssueComplianceText(doc, breachNotificationSurvey, ccwIssue, issueList, Issue.AG_HipaaIssueType.BreachReportingTraining, IL8NHelper._getstring(_category, "S791", "Our organization has implemented Breach Reporting - Workforce Training policies and procedures."), IL8NHelper._getstring(_category, "S792", "Our organization has implemented Breach Reporting - Workforce Training policies and procedures through the use of a Security Exception.*"), "BNW004.A");
        }
    }
}
