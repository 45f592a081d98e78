/*
 * Writes section 12 of a Word compliance report, Organisation of Information Security, into the
 * given document from the answers in the ISO 27001 compliance questionnaire. Each of the five
 * subsections, 12.1 to 12.5, appends a bookmark, a light blue numbered title and a bordered ISO
 * 27001 clause reference, then picks its body text from one or more topic responses. When a
 * control is judged not met, the red finding paragraph goes through one fixed sequence:
 * isISO27001IssueMitigated fills empty recommendation and compensation lists, MakeCCWResolvedList
 * builds entries from them, and GDPRCCWHelper.GDPR_Resovled decides. If that reports a resolution,
 * the finding is recoloured, marked with a superscript asterisk and followed by the resolved
 * compensating controls and a footnote; otherwise the finding is added unchanged. Everything is
 * appended to doc.Body in order, and the section ends with a page break.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Document = Independentsoft.Office.Word.Document;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole section in one pass, returning nothing and only adding to doc. The
        /// assessment data, security assessment, report style, both scan lists and savedServices
        /// are not read here; they are only forwarded to isISO27001IssueMitigated for each issue
        /// check. surveys is read for the questionnaire and is also passed to MakeCCWResolvedList.
        /// </summary>
        public static void OrganisationOfInformation(WordDocument doc,
            AssessmentData ad,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
            IReportStyle reportStyle,
            List<OpenVas7Scan> externalScanList,
            List<OpenVas7Scan> internalScanList,
            String[] savedServices)
        {
            //Document Organisation of Information heading
            OfficeWordAPIUtil.AddBookmark("OrganisationOfInformation", doc, null, null);
            // The bookmark added just above sits immediately before this Heading 1 paragraph. Each
            // label is looked up by key within category through IL8NHelper, with the literal
            // English text given alongside the key.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "12 - " + IL8N.IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //12.1 Relevant authorities
            OfficeWordAPIUtil.AddBookmark("RelevantAuthorities", doc, null, null);
            // Subsection titles carry a fixed numeric prefix outside the looked-up text, so the
            // numbers 12.1 to 12.5 stay the same whatever text the lookup returns.
            AddLightBlueTitle(doc, "12.1 - " + IL8N.IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES"));

            // The ISO 27001 clause this subsection answers is held as a one-item list. The same
            // variable is reassigned for the clause of each later subsection.
            var list = new List<string>() { IL8N.IL8NHelper._getstring(category, "S73", "ISO 27001 (6.1.3):  Contact with authorities") };
            // CreateBorderParagraph turns the clause list into a single bordered paragraph placed
            // under the title.
            doc.Body.Add(CreateBorderParagraph(list));

            // The questionnaire is chosen by title and the first match is taken. Every subsection
            // below reads its answers from this one survey.
            var survey2 = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE).FirstOrDefault();
            bool contactWithAuthoritiesDone = false;
            // Indexing [0] takes the first category with id ISO27001_A6 and assumes that at least
            // one such category exists.
            var contactWithAuthoritiesCategory = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A6")[0];
            foreach (var topic in contactWithAuthoritiesCategory.Topics)
            {
                // Contact with authorities counts as done only when topic ISO27001_A6.1.3 answers
                // yes in any letter case, and the loop stops at the first such topic. Example:
                // "yes" or "YES" sets the flag, while "No" leaves it false.
                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper().Equals("YES")) { contactWithAuthoritiesDone = true; break; }
            }
            if (contactWithAuthoritiesDone)
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S75", "Our organisation has documentation that specifies when and which authorities should be contact and how identified "
                    + "information security incidents should be reported in a timely manner."));
                // The flag is reset and reused for a second question: whether that yes-answered
                // topic also carries attachments.
                contactWithAuthoritiesDone = false;

                // The same category is looked up again so the attachments of topic A6.1.3 can be
                // read.
                var contactCat2 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A6")[0];
                foreach (var topic in contactCat2.Topics)
                {
                    if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper().Equals("YES"))
                    {
                        // Example: topic A6.1.3 answered Yes with two attachments sets the flag.
                        // With zero attachments the loop still breaks, the flag stays false, and
                        // the request for documentation is written instead.
                        if (topic.Attachments.Count > 0) { contactWithAuthoritiesDone = true; }
                        break;
                    }
                }
                if (contactWithAuthoritiesDone)
                {
                    // Attachments are present, so the report points the reader to the
                    // questionnaire, whose name is underlined and followed by the shared period
                    // run.
                    AddEmptyPara(doc);
                    var para10 = new Paragraph();
                    var run10 = new Run(IL8N.IL8NHelper._getstring(category, "S76", "Separate documentation is available. See the "));
                    var run11 = new Run(IL8N.IL8NHelper._getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
                    run11.Underline = singleUnderline;
                    para10.Add(run10);
                    para10.Add(run11);
                    para10.Add(periodRun);
                    doc.Body.Add(para10);
                }
                else
                {
                    // The control is answered yes but no attachment backs it. The paragraph asks
                    // for documentation and then goes through the compensating-control check
                    // before it is added.
                    AddEmptyPara(doc);
                    var para10 = new Paragraph();
                    var run10 = new Run(IL8N.IL8NHelper._getstring(category, "S370", "Please add documentation to "));
                    var run11 = new Run(IL8N.IL8NHelper._getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
                    run11.Underline = singleUnderline;
                    para10.Add(run10);
                    para10.Add(run11);
                    para10.Add(periodRun);

                    // The issue detail is passed by ref, so isISO27001IssueMitigated can update or
                    // replace it. Its type selects the contact-with-authorities issue.
                    ISO27001IssueDetail detail = new ISO27001IssueDetail();
                    detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001ContacrAuthorities;

                    List<string> recommendations = new List<string>();
                    List<string> compensates = new List<string>();
                    // The recommendation and compensation lists start empty here and are then
                    // handed to MakeCCWResolvedList. Both calls receive the same issue key string,
                    // ISO27001ContacrAuthorities.
                    bool isMitigated = isISO27001IssueMitigated("ISO27001ContacrAuthorities", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                    List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001ContacrAuthorities");
                    // GDPR_Resovled decides from the built list whether compensating controls
                    // resolve this issue. That single flag chooses between the two output layouts
                    // below.
                    bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                    // A bold " *" run in superscript is added to the finding only when the issue
                    // is resolved. It ties the paragraph to footnote number 1, which is written
                    // after the compensating-control list.
                    Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                    runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;

                    if (CCWRESOLVED)
                    {
                        para10.Add(runNewCCW);
                        // The "ccw" colour is applied after the marker run is appended, so the
                        // marker is part of the paragraph being recoloured.
                        OfficeWordAPIUtil.SetParagraphTextColor(para10, "ccw");
                        doc.Body.Add(para10);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // This is the heading for the list of compensating controls that follows.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (CCWResolved res in ccwlist)
                        {
                            // Only entries flagged resolved are printed, each as its own paragraph
                            // holding its mitigation text in black. Example: a list of three
                            // entries with one resolved prints one paragraph.
                            if (res.resolved)
                            {
                                Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                                Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                                runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                paraCCW.Add(runCCW);
                                doc.Body.Add(paraCCW);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Footnote 1 names the finding that the compensating controls answer.
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S422", "Documentation of Contact with Authorities Not Provided")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                        doc.Body.Add(para10);
                }
            }
            else
            {
                // Contact with authorities was not answered yes. A red bold statement with an
                // underlined pointer to the Risk Treatment Plan is built and run through the same
                // compensating-control check.
                var para0 = new Paragraph();
                var run0 = new Run(IL8N.IL8NHelper._getstring(category, "S74", "Our organisation has not properly maintained contact with authorities. Steps to remediate the issue are available in the "));
                RedBoldOn(run0);
                var run12 = new Run(IL8N.IL8NHelper._getstring(category, "S7400", "Risk Treatment Plan"));
                RedBoldOn(run12);
                UnderlineOn(run12);
                para0.Add(run0);
                para0.Add(run12);
                para0.Add(periodRedBoldRun);

                var survey7 = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();

                ISO27001IssueDetail detail = new ISO27001IssueDetail();
                detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001ContacrAuthorities;

                List<string> recommendations = new List<string>();
                List<string> compensates = new List<string>();
                // The issue type and key are the same as in the documentation-missing branch
                // above, so both failure paths go through the same compensating-control lookup.
                bool isMitigated = isISO27001IssueMitigated("ISO27001ContacrAuthorities", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001ContacrAuthorities");
                bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;

                if (CCWRESOLVED)
                {
                    para0.Add(runNewCCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(para0, "ccw");
                    doc.Body.Add(para0);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved res in ccwlist)
                    {
                        if (res.resolved)
                        {
                            Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                            runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            paraCCW.Add(runCCW);
                            doc.Body.Add(paraCCW);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Footnote 1 matches the superscript marker appended to para0.
                    doc.Body.Add(CCWFootNote(1,"Documentation of Contact with Authorities Not Provided"));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(para0);
            }
            // Two empty paragraphs separate each subsection from the next.
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //12.2 Special interest groups
            OfficeWordAPIUtil.AddBookmark("SpecialInterestGroups", doc, null, null);
            AddLightBlueTitle(doc, "12.2 - " + IL8N.IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS"));

            list = new List<string>() { IL8N.IL8NHelper._getstring(category, "S78", "ISO 27001 (6.1.4):  Contact with special interest groups") };
            doc.Body.Add(CreateBorderParagraph(list));

            // The flag starts true, so the control counts as met unless topic ISO27001_A6.1.4 is
            // found with a response other than exactly "Yes". If the topic is missing, the flag
            // stays true.
            bool specialInterestGroups = true;

            var contactCat = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A6")[0];
            foreach (var topic in contactWithAuthoritiesCategory.Topics)
            {
                // Unlike 12.1, this comparison is case-sensitive: "Yes" passes, while "YES" or
                // "yes" clears the flag. The loop reads the category fetched for 12.1.
                if (topic.Id.Equals("ISO27001_A6.1.4"))
                {
                    if (topic.Response == "Yes")
                    {

                    }
                    else specialInterestGroups = false;
                }
            }
            if (specialInterestGroups)
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S81", "Our organisation maintains appropriate contacts with special interest groups, security forums, and professional organisation."));
                AddEmptyPara(doc);
                // When the control is met, the supporting topic A.6.1.4_Table, if the
                // questionnaire has one, is rendered below the statement by
                // SurveyResults.GDPRTopicDetails.
                Topic InformationSecurityGroupsTopic = GetSurveyCategoryTopic(GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE, "ISO27001_A6", "A.6.1.4_Table", surveys);
                if (InformationSecurityGroupsTopic != null)
                {
                    SurveyResults.GDPRTopicDetails(doc, InformationSecurityGroupsTopic, false, true, "ISO 27001 Compliance Questionnaire", false);
                }
            }
            else
            {
                // This is the failure path for special interest groups. It uses the same
                // finding-then-compensating-control sequence as 12.1, with its own issue type.
                var para13 = new Paragraph();
                var run13 = new Run(IL8N.IL8NHelper._getstring(category, "S79", "Our organisation has not properly maintained contact with special interest groups. Steps to remediate the issue are available in the "));
                RedBoldOn(run13);
                var run14 = new Run(IL8N.IL8NHelper._getstring(category, "S7400", "Risk Treatment Plan"));
                RedBoldOn(run14);
                UnderlineOn(run14);
                para13.Add(run13);
                para13.Add(run14);
                para13.Add(periodRedBoldRun);

                ISO27001IssueDetail detail = new ISO27001IssueDetail();
                detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001SpecialInterestGroups;

                List<string> recommendations = new List<string>();
                List<string> compensates = new List<string>();
                bool isMitigated = isISO27001IssueMitigated("ISO27001SpecialInterestGroups", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                // The key here matches the one given to isISO27001IssueMitigated just above; both
                // calls use ISO27001SpecialInterestGroups.
                List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001SpecialInterestGroups");
                bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;

                if (CCWRESOLVED)
                {
                    para13.Add(runNewCCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(para13, "ccw");
                    doc.Body.Add(para13);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved res in ccwlist)
                    {
                        if (res.resolved)
                        {
                            Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                            runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            paraCCW.Add(runCCW);
                            doc.Body.Add(paraCCW);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Each subsection uses footnote number 1 for its own marker, with the text
                    // naming its own finding.
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S423", "Contact with Special Interest Groups Not Provided")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(para13);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //12.3 Information security in project management
            OfficeWordAPIUtil.AddBookmark("ProjectManagement", doc, null, null);
            AddLightBlueTitle(doc, "12.3 - " + IL8N.IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT"));

            list = new List<string>() { IL8N.IL8NHelper._getstring(category, "S82", "ISO 27001 (6.1.5):  Information security in project management") };
            doc.Body.Add(CreateBorderParagraph(list));

            // The flag starts true. Every topic whose name contains "Project management process"
            // must answer yes in any case, otherwise the flag is cleared. If no topic matches, the
            // control counts as met.
            bool infoSecInProjectManagement = true;

            var contactCat1 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A6")[0];
            foreach (var topic in contactCat1.Topics)
            {
                // Topics are matched by name text rather than by id. Contains is case-sensitive,
                // so a name with different capitals would not match.
                if (topic.Name.Contains("Project management process"))
                {
                    if (topic.Response.ToUpper() == "YES")
                    {

                    }
                    else infoSecInProjectManagement = false;
                }
            }
            // When the control is met, a single statement is written, with no supporting table or
            // attachment check.
            if (infoSecInProjectManagement)
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S85", "We have verified that our organisation has integrated information security into the project management process, regardless "
                    + "of type of project."));
            }
            else
            {

                // When the control is not met, a red bold finding is built with its own Risk
                // Treatment Plan key, S84. The project-management issue then goes through the
                // compensating-control check.
                var para15 = new Paragraph();
                var run15 = new Run(IL8N.IL8NHelper._getstring(category, "S83", "Our organisation does not currently integrate information security into the project management process, regardless of "
                    + "type of project. Steps to remediate the issue are available in the "));
                RedBoldOn(run15);
                var run16 = new Run(IL8N.IL8NHelper._getstring(category, "S84", "Risk Treatment Plan"));
                RedBoldOn(run16);
                UnderlineOn(run16);
                para15.Add(run15);
                para15.Add(run16);
                para15.Add(periodRedBoldRun);

                ISO27001IssueDetail detail = new ISO27001IssueDetail();
                detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001ProjectManagement;

                List<string> recommendations = new List<string>();
                List<string> compensates = new List<string>();
                bool isMitigated = isISO27001IssueMitigated("ISO27001ProjectManagement", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                // The key matches the ISO27001ProjectManagement key passed to
                // isISO27001IssueMitigated.
                List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001ProjectManagement");
                bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;

                if (CCWRESOLVED)
                {
                    para15.Add(runNewCCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(para15, "ccw");
                    doc.Body.Add(para15);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved res in ccwlist)
                    {
                        if (res.resolved)
                        {
                            Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                            runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            paraCCW.Add(runCCW);
                            doc.Body.Add(paraCCW);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S424", "Information Security Not Integrated into the Project Management Process")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(para15);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //12.4 Mobile device management
            OfficeWordAPIUtil.AddBookmark("MobileDeviceManagement", doc, null, null);
            AddLightBlueTitle(doc, "12.4 - " + IL8N.IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"));

            list = new List<string>() { IL8N.IL8NHelper._getstring(category, "S86", "ISO 27001 (6.2.1):  Mobile device policy") };
            doc.Body.Add(CreateBorderParagraph(list));

            // The mobile device questions live in category ISO27001_A62. Its first topic is read
            // as whether mobile devices may connect, and only the exact response "Yes" counts.
            bool mobileDeviceAccess = false;
            var contactCat3 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
            var topic21 = contactCat3.Topics[0];
            if (topic21.Response == "Yes")
            {
                mobileDeviceAccess = true;
            }
            if (mobileDeviceAccess)
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S88", "Mobile devices are allowed to connect to our network."));
                AddEmptyPara(doc);
                bool mobileDeviceManage = false;
                // The same first topic is read again. This branch is only reached when its
                // response is "Yes", so the null/empty/"No" test below fails and the first
                // follow-up topic decides whether MDM is in use.
                var contactCat4 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
                var topic22 = contactCat4.Topics[0];
                string answer = topic22.Response;
                if (string.IsNullOrEmpty(answer) || answer == "No")
                {
                    mobileDeviceManage = false;
                }
                else
                {
                    // Indexing [0] assumes the topic has at least one follow-up. Only an exact
                    // "Yes" there marks MDM as employed.
                    var topic23 = SurveyHelper.GetFollowupTopics(topic22)[0];
                    if (topic23.Response == "Yes")
                    {
                        mobileDeviceManage = true;
                    }
                }

                if (mobileDeviceManage)
                {
                    AddPara(doc, IL8N.IL8NHelper._getstring(category, "S89", "To mitigate the risks from mobile devices, we employ a Mobile Device Management (MDM) system."));
                    AddEmptyPara(doc);
                    string answer2 = "";
                    var contactCat5 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
                    var topic24 = contactCat5.Topics[0];
                    // The MDM name is the response of the follow-up of the follow-up. Each level
                    // is checked for a count above zero first, so a missing level leaves answer2
                    // empty and the name-missing text is written.
                    if (SurveyHelper.GetFollowupTopics(topic24).Count > 0)
                    {
                        var topic25 = SurveyHelper.GetFollowupTopics(topic24)[0];
                        if (SurveyHelper.GetFollowupTopics(topic25).Count > 0)
                        {
                            var topic26 = SurveyHelper.GetFollowupTopics(topic25)[0];
                            answer2 = topic26.Response;
                        }
                    }
                    if (!string.IsNullOrEmpty(answer2))
                    {
                        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S90", "Mobile Device Management (MDM) system name: "));
                        AddEmptyPara(doc);
                        // The name is written on its own tab-indented line below the label.
                        AddPara(doc, "\t" + answer2);
                    }
                    else
                    {
                        // When the name is missing, a red bold note is written, followed by a red,
                        // tab-indented request to fill in the name.
                        AddParaRedBold(doc, IL8N.IL8NHelper._getstring(category, "S407", "However, the manner of mobile device management system was not specified."));
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8N.IL8NHelper._getstring(category, "S371", "Please fill out the name of your Mobile Device Management system"), HorizontalAlignmentType.Left, false, false, false, "red", false);
                        Paragraph para217 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        Run run217 = OfficeWordAPIUtil.CreateRun(" *", false);
                        run217.VerticalAlignment = VerticalAlignment.Superscript;
                        Run run218 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S341", " See "), false);
                        Run run219 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
                        Run run220 = OfficeWordAPIUtil.CreateRun(".");
                        para217.Add(run217);
                        para217.Add(run218);
                        para217.Add(run219);
                        para217.Add(run220);
                        OfficeWordAPIUtil.SetFooterColor(para217, "red");
                    }
                }
                else
                {
                    // MDM is not in use. The statement has "do not" underlined and is turned red
                    // before it goes through the compensating-control check under the MDM issue
                    // type.
                    Paragraph para34 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                    Run run157 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S391", "We "), true);
                    Run run158 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S392", "do not"), true);
                    run158.Underline = singleUnderline;
                    Run run163 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S393", " employ a Mobile Device Management (MDM) system."), true);
                    para34.Add(run157);
                    para34.Add(run158);
                    para34.Add(run163);
                    OfficeWordAPIUtil.SetParagraphTextColor(para34, "red");

                    ISO27001IssueDetail detail = new ISO27001IssueDetail();
                    detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001MDM;

                    List<string> recommendations = new List<string>();
                    List<string> compensates = new List<string>();
                    bool isMitigated = isISO27001IssueMitigated("ISO27001MDM", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                    List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001MDM");

                    bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                    Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                    runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;
                    // When the issue is resolved, the layout is the same as in the earlier
                    // subsections, with the MDM footnote text.
                    if (CCWRESOLVED)
                    {
                        para34.Add(runNewCCW);
                        OfficeWordAPIUtil.SetParagraphTextColor(para34, "ccw");
                        doc.Body.Add(para34);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (CCWResolved res in ccwlist)
                        {
                            if (res.resolved)
                            {
                                Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                                Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                                runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                paraCCW.Add(runCCW);
                                doc.Body.Add(paraCCW);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S425", "Mobile Device Management (MDM) Not Employed")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        doc.Body.Add(para34);
                    }
                }
            }
            else 
            {
                // Mobile devices are not allowed to connect, so a plain statement is written and
                // no issue is raised or checked for compensation.
                Paragraph para35 = new Paragraph();
                Run run164 = new Run(IL8N.IL8NHelper._getstring(category, "S91", "We currently do not employ a Mobile Device Management(MDM) system."));
                para35.Add(run164);
                doc.Body.Add(para35);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //12.5 Teleworking
            OfficeWordAPIUtil.AddBookmark("Teleworking", doc, null, null);
            AddLightBlueTitle(doc, "12.5 - " + IL8N.IL8NHelper._getstring(category, "S408", "TELEWORKING"));

            list = new List<string>() { IL8N.IL8NHelper._getstring(category, "S93", "ISO 27001 (6.2.2):  Teleworking") };
            doc.Body.Add(CreateBorderParagraph(list));

            // Teleworking reads the second topic, Topics[1], of the same ISO27001_A62 category,
            // again requiring the exact response "Yes". The category must therefore hold at least
            // two topics.
            bool teleworkingAccess = false;
            var contactCat6 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
            var topic27 = contactCat6.Topics[1];
            if (topic27.Response == "Yes")
            {
                teleworkingAccess = true;
            }
            if (teleworkingAccess)
            {
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S95", "Teleworking and remote access is allowed in our networking environment."));
                AddEmptyPara(doc);
                // The flag reuses the MDM name but here means secure remote connectivity. As in
                // 12.4, this branch already knows the response is "Yes", so the first follow-up's
                // exact "Yes" decides.
                bool mobileDeviceManage = false;
                var contactCat7 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
                var topic28 = contactCat7.Topics[1];
                string answer = topic28.Response;
                if (string.IsNullOrEmpty(answer) || answer == "No")
                {
                    mobileDeviceManage = false;
                }
                else
                {
                    var topic29 = SurveyHelper.GetFollowupTopics(topic28)[0];
                    if (topic29.Response == "Yes")
                    {
                        mobileDeviceManage = true;
                    }
                }

                if (mobileDeviceManage)
                {
                    AddPara(doc, IL8N.IL8NHelper._getstring(category, "S96", "To mitigate the risks from teleworking and remote access, we employ secure methods for remote connectivity."));
                    AddEmptyPara(doc);
                    string answer2 = "";
                    var contactCat8 = SurveyHelper.GetCategoryWithId(survey2, "ISO27001_A62")[0];
                    var topic30 = contactCat8.Topics[1];
                    // Unlike 12.4, the two follow-up levels are indexed without count checks, so
                    // both must exist once secure connectivity was answered yes. The deeper
                    // response gives the remote access method.
                    var topic31 = SurveyHelper.GetFollowupTopics(topic30)[0];
                    var topic32 = SurveyHelper.GetFollowupTopics(topic31)[0];
                    answer2 = topic32.Response;
                    if (!string.IsNullOrEmpty(answer2))
                    {
                        AddPara(doc, IL8N.IL8NHelper._getstring(category, "S97", "Method of remote access: "));
                        AddEmptyPara(doc);
                        AddPara(doc, "\t" + answer2);
                    }
                    else
                    {
                        // When the method is missing, a red bold note is written, followed by a
                        // red request that lists example access methods.
                        AddParaRedBold(doc, IL8N.IL8NHelper._getstring(category, "S98", "However, the manner of remote access was not specified."));
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8N.IL8NHelper._getstring(category, "S409", "Please describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)"), HorizontalAlignmentType.Left, false, false, false, "red", false);
                        Paragraph para218 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        Run run221 = OfficeWordAPIUtil.CreateRun("*", false);
                        run221.VerticalAlignment = VerticalAlignment.Superscript;
                        Run run222 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S341", " See "), false);
                        Run run223 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
                        Run run224 = OfficeWordAPIUtil.CreateRun(".");
                        para218.Add(run221);
                        para218.Add(run222);
                        para218.Add(run223);
                        para218.Add(run224);
                        OfficeWordAPIUtil.SetFooterColor(para218, "red");
                    }
                }
                else
                {
                    // Secure connectivity is not confirmed. The red finding reuses the S98 "not
                    // specified" text and is checked for compensation under the teleworking issue
                    // type.
                    Paragraph para36 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                    Run run159 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S98", "However, the manner of remote access was not specified."), true);
                    para36.Add(run159);
                    OfficeWordAPIUtil.SetParagraphTextColor(para36, "red");

                    ISO27001IssueDetail detail = new ISO27001IssueDetail();
                    detail.IssueType = NetworkAssessment.Issue.ISO27001IssueDetailType.ISO27001Teleworking;

                    List<string> recommendations = new List<string>();
                    List<string> compensates = new List<string>();
                    bool isMitigated = isISO27001IssueMitigated("ISO27001Teleworking", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, recommendations, compensates);

                    // The key matches the ISO27001Teleworking key given to
                    // isISO27001IssueMitigated.
                    List<CCWResolved> ccwlist = MakeCCWResolvedList(recommendations, compensates, surveys, "ISO27001Teleworking");
                    bool CCWRESOLVED = GDPRCCWHelper.GDPR_Resovled(ccwlist);
                    Run runNewCCW = OfficeWordAPIUtil.CreateRun(" *", true);
                    runNewCCW.VerticalAlignment = VerticalAlignment.Superscript;
                    if (CCWRESOLVED)
                    {
                        para36.Add(runNewCCW);
                        OfficeWordAPIUtil.SetParagraphTextColor(para36, "ccw");
                        doc.Body.Add(para36);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (CCWResolved res in ccwlist)
                        {
                            if (res.resolved)
                            {
                                Paragraph paraCCW = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                                Run runCCW = OfficeWordAPIUtil.CreateRun(res.mitigation, false);
                                runCCW.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                paraCCW.Add(runCCW);
                                doc.Body.Add(paraCCW);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S426", "Secure Remote Access Method for Teleworking Not Employed")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        doc.Body.Add(para36);
                    }
                }
            }
            else
            {
                // Teleworking is not allowed, so a neutral statement is written with "is not
                // allowed" underlined. As in 12.4, no issue is raised on this path.
                Paragraph para37 = new Paragraph();
                Run run165 = new Run(IL8N.IL8NHelper._getstring(category, "S94", "Teleworking and remote access "));
                Run run166 = new Run(IL8N.IL8NHelper._getstring(category, "S9400", "is not allowed"));
                run166.Underline = singleUnderline;
                Run run167 = new Run(IL8N.IL8NHelper._getstring(category, "S94000", " to our networking environment."));
                para37.Add(run165);
                para37.Add(run166);
                para37.Add(run167);
                doc.Body.Add(para37);
            }

            //Organisation of Information Page Break
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
