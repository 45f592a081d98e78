/*
 * Writes the information security policies section of the report into a Word document. It adds a
 * bookmark, a numbered heading, a bordered ISO 27001 reference box and an explanatory paragraph,
 * then a finding based on the survey's policy-review answer. A recent review produces a plain
 * sentence with the timing underlined. Any other answer produces a red sentence and is checked
 * against the compensating-control helpers. If those controls count as resolved, the finding is
 * recolored and given an asterisk, the controls and a footnote; either way the section ends with a
 * page break.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;


using static NetworkAssessment.IL8N.IL8NHelper;

using NetworkAssessment.Survey.Builders.GDPR;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        // Security Policies
        public static void SecurityPolicies(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, style.IReportStyle reportStyle, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScanList, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScanList, string[] savedServices)
        {
            // The bookmark is added before the heading so it sits at the start of the section.
            OfficeWordAPIUtil.AddBookmark("InformationSecurityPolicies", doc, null);

            // 11 - Information Security Policies
            OfficeWordAPIUtil.AddParagraphStyle(doc, "11 - " + IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), "Heading 1");

            List<String> lines1 = new List<String>()
            {
                IL8NHelper._getstring(category, "S68", "ISO 27001 (5.1.2):  Review of the policies for information security")
            };
            doc.Body.Add(CreateBorderParagraph(lines1));

            AddPara(doc, IL8NHelper._getstring(category, "S69", "ISO 27001 states that the policies for information security should be reviewed at regular intervals or if significant changes occur."));
            AddEmptyPara(doc);

            // Looks up question A5.1.2 of the ISO 27001 questionnaire. If the survey has no such
            // topic, the result is null and only the introduction and the page break are written.
            NetworkAssessment.Survey.Model.Topic topic = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A5", "ISO27001_A5.1.2", surveys);
            if (topic != null)
            {
                // The response is compared with the localized option text, so only an exact match
                // counts as a recent review. Every other answer, including differently worded
                // ones, goes to the red branch.
                if (topic.Response.Equals(IL8NHelper._getstring(category, "S209", "Less than a year ago")))
                {
                    Paragraph paragraph1 = new Paragraph();
                    Run run1 = new Run(IL8NHelper._getstring(category, "S70", "Our policies were reviewed "));
                    Run run2 = new Run(IL8NHelper._getstring(category, "S7000", "less than one year ago"));
                    run2.Underline = singleUnderline;

                    paragraph1.Add(run1);
                    paragraph1.Add(run2);
                    // Closes the sentence with the shared period run.
                    paragraph1.Add(periodRun);

                    doc.Body.Add(paragraph1);
                }
                else
                {
                    Paragraph paragraph2 = new Paragraph();
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S70", "Our policies were reviewed "), true, false, false, "red");
                    Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S71", "over one year ago"), true, false, true, "red");
                    Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S7100", " and should be reviewed as soon as possible."), true, false, false, "red");

                    paragraph2.Add(run1);
                    paragraph2.Add(run2);
                    paragraph2.Add(run3);
                    OfficeWordAPIUtil.SetParagraphTextColor(paragraph2, "red");

                    // The issue detail is passed by ref, and both empty lists are handed to the
                    // mitigation check so that call can fill them before they feed the resolution
                    // list.
                    ISO27001IssueDetail iSO27001IssueDetail = new ISO27001IssueDetail();
                    iSO27001IssueDetail.IssueType = Issue.ISO27001IssueDetailType.ISO27001PolicyLastReview;

                    List<String> impactedObjects = new List<String>();
                    List<String> savedServicesLst = new List<String>();

                    var mitigated = isISO27001IssueMitigated("ISO27001PolicyLastReview", ref iSO27001IssueDetail, ad, sa, surveys, reportStyle,
                                                              externalScanList, internalScanList, savedServices, impactedObjects,
                                                              savedServicesLst);


                    // Turns the impacted objects and saved services gathered above into
                    // per-control entries for this issue type.
                    List<CCWResolved> resolvedList = MakeCCWResolvedList(impactedObjects, savedServicesLst, surveys, "ISO27001PolicyLastReview", false);

                    // A single verdict over the whole list decides between the
                    // compensating-control layout and the plain red finding.
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(resolvedList);

                    Run asterisk = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                    asterisk.VerticalAlignment = VerticalAlignment.Superscript;

                    if (resolved == true)
                    {
                        paragraph2.Add(asterisk);
                        OfficeWordAPIUtil.SetParagraphTextColor(paragraph2, "ccw");
                        doc.Body.Add(paragraph2);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (CCWResolved ccw in resolvedList)
                        {
                            // Only entries marked resolved are printed, each as its own centered
                            // black paragraph.
                            if (ccw.resolved == true)
                            {
                                Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");

                                Run run = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                                run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                para.Add(run);

                                doc.Body.Add(para);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // The footnote is numbered 1 and names the policy-review issue that the
                        // controls cover.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S421", "Policy Last Reviewed Longer than One Year Ago")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    }
                    else
                    {
                        // Without a resolved control, the red paragraph is added with no asterisk,
                        // control list or footnote.
                        doc.Body.Add(paragraph2);
                    }
                }
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
