/*
 * Builds the NIST CSF evidence report as a Word document and writes it to a stream, using survey
 * worksheets, assessment data and scan results. GenerateDocument sets up margins, styles, headers
 * and a cover page on a new WordDocument, then checks the inputs. If any input is reported
 * missing, it saves a document that holds only a red message. Otherwise it writes a table of
 * contents and goes through the five CSF functions in order, numbering headings with three
 * counters. Under each subcategory it adds a bordered statement, then evidence drawn from
 * worksheet answers, attachments, tables and compensating-control checks. Exceptions are logged
 * rather than thrown, and the thread culture captured at entry is set back at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using Autofac;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.NIST;
using NetworkAssessment.Reports.HIPAAComplianceReports;
using NetworkAssessment.Util;
using NetworkAssessment.Openvas;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;


namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport
    {
        /// <summary>
        /// Entry point for the report. theme feeds the Word utility, reportStyle supplies headers,
        /// cover and page size, and surveys are searched by exact title. ad supplies domains and
        /// user data, and sa, ovb and the surveys are forwarded to the shared evidence helpers.
        /// reportParameterCollection is used only by the network-issue mitigation check under
        /// PR.AC-4. The result is written to outStream by newDoc.Save, either at the very end or in
        /// the early exit for missing inputs. Nothing is returned.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb)
        {
            // synergy is a second reference to the caller's reportStyle object, not a copy.
            // HeaderPadding and ReportName, assigned below, therefore stay changed on that object
            // after this method returns.
            IReportStyle synergy = reportStyle;
            // The culture found on the thread at entry is kept here. It is written back after the
            // try/catch, so the thread leaves with the culture it came in with once the document
            // is saved or an exception has been logged.
            System.Globalization.CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil api = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                // Every block of content is appended to newDoc.Body in call order. The order of
                // statements in this method is therefore the page order of the finished report,
                // and moving a block moves its output.
                WordDocument newDoc = new WordDocument();

                // The margin object from OfficeWordAPIUtil is attached to a new Section, which
                // becomes the body's section. The portrait page size is assigned a few lines later
                // through newDoc.Body.Section, so it lands on this same section.
                PageMargins curPageMargins = OfficeWordAPIUtil.Margins;
                Section curSection = new Section();
                curSection.PageMargins = curPageMargins;
                newDoc.Body.Section = curSection;

                // The style definitions are replaced with the set from CreateStyles before any
                // content is added. CreateListStyle receives the document only after that
                // assignment, and the list paragraphs used later in the report come after both
                // calls.
                newDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(newDoc);

                // Both titles are looked up by category and key. The upper-case header form of the
                // subtitle is made with String.ToUpper, which follows the current thread culture,
                // so its capitalisation depends on the culture in effect at this point.
                string subtitle = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
                string NIST_CSF_ASSESSMENT = subtitle.ToUpper();
                string headerTitle = IL8NHelper._getstring(category, "S1", "Evidence of NIST CSF Compliance");

                // HeaderPadding is set on the shared style object before SetHeadersAndFooters
                // runs, so the value is already in place during that call.
                synergy.HeaderPadding = 81;
                synergy.SetHeadersAndFooters(newDoc, headerTitle, NIST_CSF_ASSESSMENT);

                // ReportName receives the localized subtitle first and the header title second. It
                // uses the strings as fetched, not the upper-cased copy passed to the header.
                synergy.ReportName = new List<string>() { subtitle, headerTitle };

                //Set Page Size
                newDoc.Body.Section.PageSize = synergy.GetPortraitPageSize();

                // The cover table goes in first and the page break after it. Every later block,
                // including the missing-input message, therefore starts on the page after the
                // cover.
                synergy.AddCoverTable(newDoc);

                OfficeWordAPIUtil.AddPageBreakNew(newDoc);

                // GetMissingSurveyAdSaOvbErrorMsg looks at the surveys, the assessment data, the
                // security assessment and the scan builder together. A message of length zero lets
                // the build continue. A non-empty message replaces the whole body of the report.
                String missingSurveyAdSaOvbErrorMsg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                if (missingSurveyAdSaOvbErrorMsg.Length > 0)
                {
                    // With missing inputs, the document holds the cover followed by this red
                    // message. It is saved straight to outStream, and the method returns without a
                    // table of contents or any CSF section.
                    OfficeWordAPIUtil.AddParagraphRed(newDoc, missingSurveyAdSaOvbErrorMsg, HorizontalAlignmentType.Left, false, false, false);
                    newDoc.Save(outStream);

                    return;
                }

                // The table of contents is added before any numbered heading, so it follows the
                // cover directly. It receives the full survey list and the header title.
                TableOfContents(newDoc, surveys, headerTitle);

                // Each worksheet is picked from the survey list by its exact English title.
                // Despite its name, survey_nist_remote_access holds the asset inventory worksheet,
                // and PopulateUnauthorizedDevices reads it under PR.AC-1.
                Survey.Model.Survey survey_nist_remote_access = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Asset Inventory Worksheet");

                Survey.Model.Survey survey_nist_app_inventory = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Application Inventory Worksheet");

                // The user access review worksheet is read only by
                // PopulateTerminatedUsersWithEnabledAccounts, which fills the first data row of
                // the PR.AC-1 audit table.
                Survey.Model.Survey survey_user_access_review = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST User Access Review Worksheet");

                // The external information system worksheet supplies the table shown under ID.AM-4
                // when its table topic has rows.
                Survey.Model.Survey survey_nist_extinfosys = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST External Information System Worksheet");

                // The Identify worksheet answers the overview's policy statement (ID000-1), the
                // Security Officer fields (ID000-2, ID000-3) and the Identify topics ID001 through
                // ID020.
                Survey.Model.Survey survey_nist_csf_identify = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Identify Worksheet");

                // The Protect, Detect, Respond and Recover worksheets feed their matching function
                // sections. Each is passed into the helper calls together with a topic id such as
                // PR001, DE006, RS001 or RC001.
                Survey.Model.Survey survey_nist_csf_protect = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Protect Worksheet");

                Survey.Model.Survey survey_nist_csf_detect = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Detect Worksheet");

                Survey.Model.Survey survey_nist_csf_respond = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Respond Worksheet");

                Survey.Model.Survey survey_nist_csf_recover = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Recover Worksheet");

                // The antivirus verification worksheet is read under DE.CM-4 to build the two
                // lists behind the malicious code summary.
                Survey.Model.Survey survey_nist_av_verification = SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Antivirus Verification Worksheet");

                // Unlike the lookups above, this one uses GetSurveysWithTitle with FirstOrDefault.
                // When no compensating control worksheet exists, the variable holds the default
                // value, which is null for a class. Every isNetworkIssueMitigated and
                // isNistIssueMitigated call below receives that value.
                Survey.Model.Survey survey_compensating_control_worksheet = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

                // index numbers the top-level sections, and two and three, declared at the start
                // of Identify, number the second and third levels. A new H1 adds one to index and
                // resets two and three to 1. A new H2 adds one to two and resets three, and three
                // is raised before each further H3. NumDots gets -1 for the levels a heading does
                // not use. Trace: Overview is 1, Overall Risk 2 and Identify 3, so the sixth Asset
                // Management item is NumDots(3, 1, 6).
                int index = 1;

                //intro
                SurveyResults.AddCategoryStringH1AndBookmark(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S3", "Overview"));

                // The overview's first statement comes from topic ID000-1 of the Identify
                // worksheet, with "Yes" as the expected answer. The wording for the other case
                // ends in an asterisk, which refers to the italic note written further down when
                // the same topic does not pass. All six flags are false and the last argument is
                // empty.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID000-1", "Yes",
                    IL8NHelper._getstring(category, "S4", "Our organization has adopted written Policies & Procedures that describe in detail the tasks that we have committed to undertake to adhere to the NIST Cyber Security Framework (CSF)."),
                    IL8NHelper._getstring(category, "S5", "While our organization currently does not have written Policies & Procedures that describe in detail the tasks that we have committed to undertake to adhere to the NIST Cyber Security Framework (CSF), we are committed to adopting one. *"),
                    false, false, false, false, false, false, "");

                // The methodology sentence is built from seven runs so that only the three
                // document names carry an underline. The runs are concatenated in the order added,
                // and run1 opens a parenthesis that run3 closes. These runs must therefore stay in
                // this order, or the sentence and its brackets fall apart.
                Run run1 = new Run(IL8NHelper._getstring(category, "S6", "We perform a periodic assessment of our environment with regards to the principals and functions set as part of the NIST CSF. The assessment consists of automated scans in conjunction with a review by an Internal Auditor. This document contains both direct evidence of compliance along with attestations by the Internal Auditor based on a review of materials and supporting documentation. The methodology for the review and supporting documentation can be found in the various worksheets and documents (referenced in the "));
                Run run2 = new Run(IL8NHelper._getstring(category, "S7", "NIST CSF Auditor Checklist"));
                // singleUnderline and italicOn are not declared in this method. The same two
                // values format every underlined or italic run below, including the footnote runs.
                run2.Underline = singleUnderline;
                Run run3 = new Run(IL8NHelper._getstring(category, "S8", "). Issues are noted in the "));
                Run run4 = new Run(IL8NHelper._getstring(category, "S9", "Risk Analysis"));
                run4.Underline = singleUnderline;
                Run run5 = new Run(IL8NHelper._getstring(category, "S10", " and "));
                Run run6 = new Run(IL8NHelper._getstring(category, "S11", "Risk Treatment Plan"));
                run6.Underline = singleUnderline;
                // The closing period is a separate unformatted run, so it is not underlined along
                // with the document name before it.
                Run run7 = new Run(".");
                Paragraph para1 = new Paragraph();
                para1.Add(run1);
                para1.Add(run2);
                para1.Add(run3);
                para1.Add(run4);
                para1.Add(run5);
                para1.Add(run6);
                para1.Add(run7);

                // para1 is built first but only added here, after a blank paragraph. Insertion
                // into the body, not construction, decides where a paragraph appears.
                AddEmptyPara(newDoc);
                newDoc.Body.Add(para1);

                AddEmptyPara(newDoc);

                // A fixed supplementary sentence follows in every case. It uses AddPara, which
                // takes plain text, unlike the run-built paragraphs that need underlined document
                // names.
                AddPara(newDoc, IL8NHelper._getstring(category, "S12", "This document supplements the Risk Analysis and Risk Treatment Plan and offers substantiation and verification of policy compliance."));

                // The asterisk footnote is written only when TopicPassed reports that ID000-1 does
                // not carry "Yes", which matches the asterisk in the failing wording above. With a
                // passing answer, neither the footnote nor its two leading blank paragraphs
                // appear.
                if (!TopicPassed(survey_nist_csf_identify, "ID000-1", "Yes"))
                {
                    Run run8 = new Run(IL8NHelper._getstring(category, "S13", "* The issue is noted in the "));
                    // All three runs of the footnote are italic, and the document name in the
                    // middle is also underlined. This matches the underlining used for the same
                    // name in the overview paragraph.
                    run8.Italic = italicOn;
                    Run run9 = new Run(IL8NHelper._getstring(category, "S11", "Risk Treatment Plan"));
                    run9.Underline = singleUnderline;
                    run9.Italic = italicOn;
                    Run run10 = new Run(".");
                    run10.Italic = italicOn;
                    Paragraph para9 = new Paragraph();
                    para9.Add(run8);
                    para9.Add(run9);
                    para9.Add(run10);
                    AddEmptyPara(newDoc);
                    AddEmptyPara(newDoc);
                    newDoc.Body.Add(para9);
                }

                // Three blank paragraphs separate the overview text from the Security Officer
                // block. They are added whether or not the footnote was written.
                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // The Security Officer block always writes both italic labels. The name and
                // contact lines are added only when ID000-2 and ID000-3 are neither null nor
                // empty, so an unanswered field leaves just its label.
                AddH2(newDoc, IL8NHelper._getstring(category, "S15", "Security Officer"));
                AddEmptyPara(newDoc);
                AddParaItalics(newDoc, IL8NHelper._getstring(category, "S16", "Name of Security Officer:"));
                // TopicResponse is evaluated twice, once for the test and once for the text. The
                // value is prefixed with a tab character so it sits indented under its label.
                if (!string.IsNullOrEmpty(TopicResponse(survey_nist_csf_identify, "ID000-2")))
                {
                    AddEmptyPara(newDoc);
                    OfficeWordAPIUtil.AddParagraph(newDoc, "\t" + TopicResponse(survey_nist_csf_identify, "ID000-2"), HorizontalAlignmentType.Left, false, false, false);
                }
                AddEmptyPara(newDoc);
                AddParaItalics(newDoc, IL8NHelper._getstring(category, "S17", "Contact Information for Security Officer:"));
                if (!string.IsNullOrEmpty(TopicResponse(survey_nist_csf_identify, "ID000-3")))
                {
                    AddEmptyPara(newDoc);
                    OfficeWordAPIUtil.AddParagraph(newDoc, "\t" + TopicResponse(survey_nist_csf_identify, "ID000-3"), HorizontalAlignmentType.Left, false, false, false);
                }

                // index becomes 2 for Overall Risk. AddPageBreakH1 starts the section on a new
                // page with the numbered heading. Its last argument is empty here, as it is for
                // every H1 in this method.
                index++;

                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S18", "Overall Risk"), "");

                // AddEmptyParagraph with a count of 3 follows each page-break heading in this
                // method, before the first text of the section.
                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                // The Overall Risk body is one paragraph of five runs, with the two attached
                // document names underlined. Key S10 supplies the joining word and is the same key
                // used in the overview paragraph.
                Run run11 = new Run(IL8NHelper._getstring(category, "S20", "We have performed a Risk Assessment as part of our routine NIST CSF compliance review. See the attached "));
                Run run12 = new Run(IL8NHelper._getstring(category, "S21", "NIST CSF Risk Analysis"));
                run12.Underline = singleUnderline;
                Run run13 = new Run(IL8NHelper._getstring(category, "S10", " and "));
                Run run14 = new Run(IL8NHelper._getstring(category, "S23", "NIST CSF Risk Treatment Plan"));
                run14.Underline = singleUnderline;
                Run run15 = new Run(".");
                Paragraph para2 = new Paragraph();
                para2.Add(run11);
                para2.Add(run12);
                para2.Add(run13);
                para2.Add(run14);
                para2.Add(run15);

                newDoc.Body.Add(para2);

                index++;

                // index becomes 3 and the Identify function begins on a new page. Everything up to
                // the Protect heading reads the Identify worksheet, except ID.AM-4, which reads
                // the external information system worksheet.
                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S24", "Identify (ID)"), "");
                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                // two and three are declared here with the value 1. From now on, each category
                // heading (H2) uses two, and each subcategory heading (H3) uses three. three goes
                // back to 1 whenever two changes or a new function starts.
                int two = 1;
                int three = 1;
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S25", "Asset Management (ID.AM)"));
                AddEmptyPara(newDoc);
                // At category level, the bordered box is labelled with the same localized category
                // title as the H2. Subcategory boxes further down are labelled with fixed codes
                // such as ID.AM-1, which are not localized.
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S25", "Asset Management (ID.AM)"), IL8NHelper._getstring(category, "S26", "The data, personnel, devices, systems, and facilities that enable the organization to achieve business purposes are identified and managed consistent with their relative importance to organizational objectives and the organization's risk."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S27", "Physical devices and system"));
                AddEmptyPara(newDoc);
                // Each subcategory follows the same layout: blank paragraph, numbered H3, blank
                // paragraph, bordered box with the CSF code and its description, then evidence.
                // The blank paragraph before the box is added by the caller each time, not by
                // AddBorderParagraphNist.
                AddBorderParagraphNist(newDoc, "ID.AM-1", IL8NHelper._getstring(category, "S28", "Physical devices and systems within the organization are inventoried"));
                AddEmptyPara(newDoc);

                // GetSpecialFormattingParagraphAddPeriod receives the sentence as segments and
                // repeats the document name in its second list. Every document reference in this
                // method has this shape. The third and fourth lists are empty, except in the Risk
                // Treatment Plan note under PR.AC-7. The last argument is null, except where "ccw"
                // is passed.
                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S29", "An automated inventory of assets in the network was performed as part of this assessment. The discovered assets can be seen in the "), IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet") }, new List<String>() { IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                // GetTopicWithId returns a list. The code checks Count and then calls it again to
                // take the first element, so only the first topic with id ID001 is used, and a
                // missing topic leaves topic01 null.
                Topic topic01 = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID001").Count > 0)
                {
                    topic01 = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID001")[0];
                }

                // The extra documentation sentence for ID.AM-1 is written only when ID001 exists
                // and has at least one attachment. Without attachments, nothing follows the
                // automated inventory sentence. The call passes "Yes" as the expected answer, an
                // empty failing text and only the second flag set.
                if (topic01 != null)
                {
                    if (topic01.Attachments != null)
                    {
                        if (topic01.Attachments.Count > 0)
                        {
                            TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID001", "Yes",
                                IL8NHelper._getstring(category, "S31", "Additional asset documentation can be found in the following documents:"),
                                "",
                                false, true, false, false, false, false, "");
                        }
                    }
                }

                // three becomes 2 for Software platforms (ID.AM-2). Its block mirrors ID.AM-1 but
                // points to the Application Inventory Worksheet and checks topic ID002 with the
                // same attachment rule.
                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S32", "Software platforms and applications"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.AM-2", IL8NHelper._getstring(category, "S33", "Software platforms and applications within the organization are inventoried"));
                AddEmptyPara(newDoc);

                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S34", "An automated inventory of installed software was performed as part of this assessment. The discovered assets can be seen in the "), IL8NHelper._getstring(category, "S35", "Application Inventory Worksheet") }, new List<String>() { IL8NHelper._getstring(category, "S35", "Application Inventory Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);
                Topic topic02 = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID002").Count > 0)
                {
                    topic02 = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID002")[0];
                }


                // The null test on Attachments comes before the Count test, so a topic whose
                // attachment list was never filled is treated the same as a topic with no files.
                if (topic02 != null)
                {
                    if (topic02.Attachments != null)
                    {
                        if (topic02.Attachments.Count > 0)
                        {
                            TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID002", "Yes",
                                IL8NHelper._getstring(category, "S31", "Additional asset documentation can be found in the following documents:"),
                                "",
                                false, true, false, false, false, false, "");
                        }
                    }
                }

                three++;

                AddEmptyPara(newDoc);
                // three becomes 3 for ID.AM-3. Its evidence depends on both the attachments of
                // ID003 and its answer, which gives three possible outputs.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S37", "Organization communication and data flows"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.AM-3", IL8NHelper._getstring(category, "S38", "Organizational communication and data flows are mapped"));

                // ID003attachs holds the attachment count of topic ID003. It stays 0 when the
                // topic or its attachment list is missing, and its value picks which of the three
                // wordings below is used.
                int ID003attachs = 0;

                Topic ID003topic = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID003").Count > 0)
                {
                    ID003topic = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID003")[0];
                }

                if (ID003topic != null)
                {
                    if (ID003topic.Attachments != null)
                    {
                        if (ID003topic.Attachments.Count > 0)
                        {
                            ID003attachs = ID003topic.Attachments.Count;
                        }
                    }
                }
                
                // ID.AM-3 has three outcomes. With attachments and a "Yes" answer, a plain
                // statement is followed by the helper, with a short files intro and the second
                // flag on. With attachments but no "Yes", one combined sentence is used with that
                // flag off. With no attachments, the plain statement is the passing text. The
                // failing text is S40 in all three.
                if (ID003attachs > 0)
                {
                    if (TopicPassed(survey_nist_csf_identify, "ID003", "Yes"))
                    {
                        AddEmptyPara(newDoc);
                        AddPara(newDoc, IL8NHelper._getstring(category, "S3900", "Organizational communication and data flows are mapped."));
                        AddEmptyPara(newDoc);
                        // In this branch the statement is written directly by AddPara and again
                        // passed to the helper only as an intro to the files. The body therefore
                        // shows "mapped." once, followed by the file list intro.
                        TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID003", "Yes",
                            IL8NHelper._getstring(category, "S3901", "Documentation can be found in the following files:"),
                            IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
                            true, true, false, false, true, false, "");
                    }
                    else
                    {
                        AddEmptyPara(newDoc);
                        TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID003", "Yes",
                            IL8NHelper._getstring(category, "S39", "Organizational communication and data flows are mapped. Documentation can be found in the following files:"),
                            IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
                            true, false, false, false, true, false, "");
                    }
                }
                else
                {
                    AddEmptyPara(newDoc);
                    // With no attachments, the helper compares ID003 with "Yes" and picks between
                    // the plain mapped and not-mapped sentences, with no files intro.
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID003", "Yes",
                        IL8NHelper._getstring(category, "S3900", "Organizational communication and data flows are mapped."),
                        IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                // three becomes 4 for ID.AM-4, which reads the external information system
                // worksheet instead of the Identify worksheet.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S44", "External information systems"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.AM-4", IL8NHelper._getstring(category, "S45", "External information systems are catalogued"));

                Topic topicx01 = null;

                // tableId names the table topic inside the external information system worksheet.
                // The table is printed only when that topic exists, has a Table, and that table
                // has at least one row. Otherwise a fixed sentence says nothing was catalogued.
                string tableId = "NIST_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE";

                if (SurveyHelper.GetTopicWithId(survey_nist_extinfosys, tableId).Count > 0)
                {
                    topicx01 = SurveyHelper.GetTopicWithId(survey_nist_extinfosys, tableId)[0];
                }

                // isTableLoaded stays false when the topic or its Table is missing, so those cases
                // print the "none catalogued" sentence rather than an empty table.
                bool isTableLoaded = false;

                if (topicx01 != null)
                {
                    if (topicx01.Table != null)
                    {
                        isTableLoaded = topicx01.Table.Rows.Count > 0;
                    }
                }

                if (isTableLoaded)
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S47", "The following information systems were catalogued as a part of this assessment:"));
                    AddEmptyPara(newDoc);
                    // CLTopicDetailsInformTableOnly renders the worksheet's table topic into the
                    // document. Both trailing arguments are null here, as they are for the ID.RA-2
                    // sources table.
                    SurveyResults.CLTopicDetailsInformTableOnly(newDoc, topicx01, null, null);

                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S46", "No external information systems were catalogued as a part of this assessment."));
                    AddEmptyPara(newDoc);
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S52", "Resource prioritization"));
                AddEmptyPara(newDoc);
                // ID.AM-5 writes a fixed statement and reads no worksheet topic, so its text is
                // the same for every assessment.
                AddBorderParagraphNist(newDoc, "ID.AM-5", IL8NHelper._getstring(category, "S53", "Resources (e.g., hardware, devices, data, time, personnel, and software) are prioritized based on their classification, criticality, and business value"));
                AddEmptyPara(newDoc);
                AddPara(newDoc, IL8NHelper._getstring(category, "S54", "As part of the assessment process, resources are assessed for their criticality. Prioritization is placed on critical assets over less critical assets."));
                AddEmptyPara(newDoc);

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S55", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.AM-6", IL8NHelper._getstring(category, "S56", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are established"));
                AddEmptyPara(newDoc);
                // ID.AM-6 reads ID004. From here through ID007, the helper gets the flags true,
                // false, false, false, true, false. ID008 to ID012 set the fourth flag as well.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID004", "Yes",
                    IL8NHelper._getstring(category, "S57", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders are established in the organization's Policies and Procedures."),
                    IL8NHelper._getstring(category, "S58", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders are not established in the organization's Policies and Procedures."),
                    true, false, false, false, true, false, "");

                // Business Environment is the second category of Identify. two becomes 2 and three
                // starts again at 1, so the first item below is numbered NumDots(3, 2, 1).
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S62", "Business Environment (ID.BE)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S62", "Business Environment (ID.BE)"), IL8NHelper._getstring(category, "S63", "The organization's mission, objectives, stakeholders, and activities are understood and prioritized; this information is used to inform cybersecurity roles, responsibilities, and risk management decisions."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S64", "Role in Supply Chain"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.BE-1", IL8NHelper._getstring(category, "S65", "The organization's role in the supply chain is identified and communicated"));
                AddEmptyPara(newDoc);
                // ID.BE-1 reads ID005 with "Yes" expected. Its passing and failing sentences both
                // speak of the supply chain role being identified and communicated.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID005", "Yes",
                    IL8NHelper._getstring(category, "S66", "The organization's role in the supply chain has been identified and communicated to key stakeholders."),
                    IL8NHelper._getstring(category, "S67", "The organization's role in the supply chain has not been identified and communicated to key stakeholders."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S71", "Role in Critical Infrastructure and Industry Sector"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.BE-2", IL8NHelper._getstring(category, "S72", "The organization's place in critical infrastructure and its industry sector is identified and communicated"));
                AddEmptyPara(newDoc);
                // ID.BE-2 reads ID006. The heading uses key S71, and the sentences describe the
                // critical infrastructure and sector role.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID006", "Yes",
                    IL8NHelper._getstring(category, "S73", "The organization's role in critical infrastructure and its industry sector has been identified and communicated to key stakeholders."),
                    IL8NHelper._getstring(category, "S74", "The organization's role in critical infrastructure and its industry sector has not been identified and communicated to key stakeholders."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S77", "Priorities for Organizational Mission, Objectives, and Activities"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.BE-3", IL8NHelper._getstring(category, "S78", "Priorities for organizational mission, objectives, and activities are established and communicated"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID007", "Yes",
                    IL8NHelper._getstring(category, "S79", "The priorities for organizational mission, objectives, and activities are established and communicated to key stakeholders."),
                    IL8NHelper._getstring(category, "S80", "The priorities for organizational mission, objectives, and activities have not been established and communicated to key stakeholders."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S83", "Delivery of Critical Services"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.BE-4", IL8NHelper._getstring(category, "S84", "Dependencies and critical functions for delivery of critical services are established"));
                AddEmptyPara(newDoc);
                // ID.BE-4 reads ID008 and is the first Identify call with the fourth flag set. The
                // passing and failing sentences come from keys S85 and S87.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID008", "Yes",
                    IL8NHelper._getstring(category, "S85", "The dependencies and critical functions for delivery of critical services have been established."),
                    IL8NHelper._getstring(category, "S87", "The dependencies and critical functions for delivery of critical services have not been established."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.BE-5", IL8NHelper._getstring(category, "S92", "Resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)"));
                AddEmptyPara(newDoc);
                // ID.BE-5 is the fifth item of Business Environment, numbered NumDots(3, 2, 5). It
                // reads ID009 with the same flags as ID.BE-4.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID009", "Yes",
                    IL8NHelper._getstring(category, "S93", "The resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)."),
                    IL8NHelper._getstring(category, "S95", "The resilience requirements to support delivery of critical services are not established for all operating states (e.g. under duress/attack, during recovery, normal operations)."),
                    true, false, false, true, true, false, "");

                // Governance becomes category 3 of Identify. ID010 to ID012 answer its first three
                // items, and ID.GV-4 below writes fixed text.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S99", "Governance (ID.GV)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S99", "Governance (ID.GV)"), IL8NHelper._getstring(category, "S100", "The policies, procedures, and processes to manage and monitor the organization's regulatory, legal, risk, environmental, and operational requirements are understood and inform the management of cybersecurity risk."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S101", "Organizational Cybersecurity Policy"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.GV-1", IL8NHelper._getstring(category, "S102", "Organizational cybersecurity policy is established and communicated"));
                AddEmptyPara(newDoc);
                // ID.GV-1 reads ID010 with flags true, false, false, true, true, false. ID011 and
                // ID012 below use the same set.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID010", "Yes",
                    IL8NHelper._getstring(category, "S103", "The organizational cybersecurity policy is established and communicated."),
                    IL8NHelper._getstring(category, "S105", "The organizational cybersecurity policy has not been established and communicated."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S109", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.GV-2", IL8NHelper._getstring(category, "S110", "Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID011", "Yes",
                    IL8NHelper._getstring(category, "S11000", "Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners."),
                    IL8NHelper._getstring(category, "S112", "Cybersecurity roles and responsibilities are not coordinated and aligned with internal roles and external partners."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S116", "Legal and Regulatory Requirements Regarding Cybersecurity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.GV-3", IL8NHelper._getstring(category, "S117", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID012", "Yes",
                    IL8NHelper._getstring(category, "S11700", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed."),
                    IL8NHelper._getstring(category, "S119", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are not understood and managed."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S123", "Addressing Cybersecurity Risks"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.GV-4", IL8NHelper._getstring(category, "S124", "Governance and risk management processes address cybersecurity risks"));
                AddEmptyPara(newDoc);
                // ID.GV-4 has no worksheet topic and writes a fixed sentence about governance and
                // risk management. No three++ follows it, because the next step resets three for a
                // new category.
                AddPara(newDoc, IL8NHelper._getstring(category, "S125", "Our governance and risk management processes are designed to address cybersecurity risks through continuous risk assessment and remediation."));
                AddEmptyPara(newDoc);

                // Risk Assessment is category 4 of Identify. Its first item lists where scan
                // results and risks are recorded before it shows the worksheet answer for ID013.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S126", "Risk Assessment (ID.RA)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S126", "Risk Assessment (ID.RA)"), IL8NHelper._getstring(category, "S127", "The organization understands the cybersecurity risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals."));
                AddEmptyPara(newDoc);


                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S128", "Asset Vulnerabilities"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.RA-1", IL8NHelper._getstring(category, "S129", "Asset vulnerabilities are identified and documented"));
                AddEmptyPara(newDoc);

                // The patch scan reference names the Windows Patch Summary Report. A second
                // reference, added right after, sends risks to the Risk Treatment Plan.
                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S130", "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. The results are found in the "), IL8NHelper._getstring(category, "S131", "Windows Patch Summary Report") }, new List<String>() { IL8NHelper._getstring(category, "S131", "Windows Patch Summary Report") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S132", "Risks are noted in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);
                // ID013 gets an empty failing text, and the fourth flag is its only flag set. This
                // makes it unlike the surrounding calls, which pass both a passing and a failing
                // sentence.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID013", "Yes",
                    IL8NHelper._getstring(category, "S134", "Additional asset vulnerabilities identified and documented."),
                    "",
                    false, false, false, true, false, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S136", "Cyber Threat Intelligence"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.RA-2", IL8NHelper._getstring(category, "S137", "Cyber threat intelligence is received from information sharing forums and sources"));

                // ra2topic is topic ID014 of the Identify worksheet. ra2tableActive is true only
                // when that topic has a table with at least one row listing threat intelligence
                // sources.
                Topic ra2topic = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID014").Count > 0)
                {
                    ra2topic = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID014")[0];
                }

                bool ra2tableActive = false;

                if (ra2topic != null)
                {
                    if (ra2topic.Table != null)
                    {
                        if (ra2topic.Table.Rows.Count > 0)
                        {
                            ra2tableActive = true;
                        }
                    }
                }

                // With rows, the sources table is printed after an introductory sentence. Without
                // rows, the helper is called with pelmevanTextTheyllNeverEnter in place of "Yes",
                // an empty passing text and the statement that no sources are subscribed to.
                if (ra2tableActive)
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S138", "As part of our efforts to stay informed on the latest cyber threats, our organization subscribes to the following sources:"));
                    AddEmptyPara(newDoc);
                    SurveyResults.CLTopicDetailsInformTableOnly(newDoc, ra2topic, null, null);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID014", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S141", "Our organization currently does not subscribe to information sharing forums and sources for cyber threat intelligence."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                // ID.RA-3 to ID.RA-6 share one H3 numbered NumDots(3, 4, 3). The four code and
                // description pairs go into a list, and AddBorderParagraphsNist writes them
                // together before one shared explanation.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S145", "Risk Assessment"));
                AddEmptyPara(newDoc);
                List<KeyValuePair<string, String>> threats = new List<KeyValuePair<string, string>>();
                threats.Add(new KeyValuePair<string, string>("ID.RA-3", IL8NHelper._getstring(category, "S146", "Threats, both internal and external, are identified and documented")));
                threats.Add(new KeyValuePair<string, string>("ID.RA-4", IL8NHelper._getstring(category, "S147", "Potential business impacts and likelihoods are identified")));
                threats.Add(new KeyValuePair<string, string>("ID.RA-5", IL8NHelper._getstring(category, "S148", "Threats, vulnerabilities, likelihoods, and impacts are used to determine risk")));
                threats.Add(new KeyValuePair<string, string>("ID.RA-6", IL8NHelper._getstring(category, "S149", "Risk responses are identified and prioritized")));
                AddBorderParagraphsNist(newDoc, threats);
                AddEmptyPara(newDoc);
                AddPara(newDoc, IL8NHelper._getstring(category, "S150", "As part of this assessment process, our organization performs a Risk Assessment that identifies risk both internal and external. Discovered issues are documented in the following documents:"));
                AddEmptyPara(newDoc);
                // The five supporting documents are added as list paragraphs, each with
                // CreateParagraph's last flag true, list level 0 and an empty last argument. Keys
                // S21 and S23 are the same strings used in the Overall Risk paragraph.
                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "NIST CSF Risk Analysis"), HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "NIST CSF Risk Treatment Plan"), HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"), HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "NIST CSF Full Detail Excel Export"), HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S155", "NIST CSF Windows Patch Summary"), HorizontalAlignmentType.Left, false, false, true), 0, "");
                AddEmptyPara(newDoc);

                // A final reference sends business impact, likelihood and prioritization to the
                // Risk Treatment Plan, and no worksheet topic is read for this H3.
                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S156", "Business, impact, likelihood, along with prioritization, can be found in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Risk Management Strategy is category 5 of Identify. It holds a single H3 that
                // covers ID.RM-1 to ID.RM-3 in one grouped box.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S158", "Risk Management Strategy (ID.RM)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S158", "Risk Management Strategy (ID.RM)"), IL8NHelper._getstring(category, "S159", "The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support operational risk decisions."));
                AddEmptyPara(newDoc);
                

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S160", "Risk Management Strategy"));
                AddEmptyPara(newDoc);
                List<KeyValuePair<string, String>> rms = new List<KeyValuePair<string, string>>();
                rms.Add(new KeyValuePair<string, string>("ID.RM-1", IL8NHelper._getstring(category, "S161", "Risk management processes are established, managed, and agreed to by organizational stakeholders")));
                rms.Add(new KeyValuePair<string, string>("ID.RM-2", IL8NHelper._getstring(category, "S162", "Organizational risk tolerance is determined and clearly expressed")));
                rms.Add(new KeyValuePair<string, string>("ID.RM-3", IL8NHelper._getstring(category, "S163", "The organization's determination of risk tolerance is informed by its role in critical infrastructure and sector specific risk analysis")));
                AddBorderParagraphsNist(newDoc, rms);

                AddEmptyPara(newDoc);

                //format organizational risk assessment status
                bool hasFiles = false;
                // isRiskMgmtSctgPassed comes from ID015 answering "Yes". hasFiles is true when the
                // same topic has at least one attachment.
                bool isRiskMgmtSctgPassed = TopicPassed(survey_nist_csf_identify, "ID015", "Yes");
                Topic tRiskManagement = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID015").Count > 0)
                {
                    tRiskManagement = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID015")[0];
                }

                if (tRiskManagement != null)
                {
                    // The && stops before Count when the list is null, so a topic with no
                    // attachment list simply leaves hasFiles false.
                    if (tRiskManagement.Attachments != null && tRiskManagement.Attachments.Count > 0)
                    {
                        hasFiles = true;
                    }
                }

                // res needs both conditions, and & on two booleans already computed gives the same
                // result as &&. For example, a "Yes" answer with no files gives res false, so the
                // else branch runs even though the answer is "Yes".
                bool res = hasFiles & isRiskMgmtSctgPassed;

                // Both branches pass the same wordings and flags, and only the expected answer
                // differs: "Yes" when res is true, and pelmevanTextTheyllNeverEnter otherwise. The
                // attachment requirement is applied by changing what the helper compares against.
                if (res)
                {
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID015", "Yes",
                        IL8NHelper._getstring(category, "S164", "The organization has a Risk Management Strategy that has been established, managed, and agreed to by organizational stakeholders. Organizational risk tolerance determined and clearly expressed and is informed by its role in critical infrastructure or sector specific risk analysis."),
                        IL8NHelper._getstring(category, "S166", "Our organization currently does not have a Risk Management Strategy that meets the criteria set forth in the NIST Cybersecurity Framework."),
                        true, false, false, true, true, false, "");
                }
                else
                {
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID015", pelmevanTextTheyllNeverEnter,
                        IL8NHelper._getstring(category, "S164", "The organization has a Risk Management Strategy that has been established, managed, and agreed to by organizational stakeholders. Organizational risk tolerance determined and clearly expressed and is informed by its role in critical infrastructure or sector specific risk analysis."),
                        IL8NHelper._getstring(category, "S166", "Our organization currently does not have a Risk Management Strategy that meets the criteria set forth in the NIST Cybersecurity Framework."),
                        true, false, false, true, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Supply Chain Risk Management is category 6, the last of Identify. ID016 to ID020
                // cover its five items, and ID017's free-text answer is one of them.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S170", "Supply Chain Risk Management (ID.SC)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S170", "Supply Chain Risk Management (ID.SC)"), IL8NHelper._getstring(category, "S171", "The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support risk decisions associated with managing supply chain risk. The organization has established and implemented the processes to identify, assess and manage supply chain risks."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S172", "Supply Chain Risk Management"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.SC-1", IL8NHelper._getstring(category, "S173", "Cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders"));
                AddEmptyPara(newDoc);
                // ID.SC-1 reads ID016 with flags true, false, false, true, true, false, the same
                // set as ID019 and ID020 further down.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID016", "Yes",
                    IL8NHelper._getstring(category, "S174", "The organization's cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders."),
                    IL8NHelper._getstring(category, "S176", "Our organization currently does not have an established, assessed, and managed Supply Chain Risk Management Strategy agreed to by organizational stakeholders."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S17200", "Supply Chain Risk Assessment"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.SC-2", IL8NHelper._getstring(category, "S181", "Suppliers and third-party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process"));

                // Despite the id022 in their names, these variables hold topic ID017 and its
                // response. A missing topic or an empty response leaves id022response empty.
                string id022response = "";
                Topic id022topic = null;
                if (SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID017").Count > 0)
                {
                    id022topic = SurveyHelper.GetTopicWithId(survey_nist_csf_identify, "ID017")[0];
                }

                if (id022topic != null)
                {
                    if (!string.IsNullOrEmpty(id022topic.Response))
                    {
                        id022response = id022topic.Response;
                    }
                }

                // A non-empty ID017 response is shown word for word in italics under a label.
                // Otherwise the helper writes the sentence that no description was provided. As
                // elsewhere, it uses pelmevanTextTheyllNeverEnter as the expected answer and an
                // empty passing text.
                if (!string.IsNullOrEmpty(id022response))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S182", "Cyber supply chain risk assessment process:"));
                    AddEmptyPara(newDoc);
                    AddParaItalics(newDoc, id022response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID017", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S183", "A description of the cyber supply chain risk assessment process was not provided."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S17201", "Supply Chain Contracts"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.SC-3", IL8NHelper._getstring(category, "S188", "Contracts with suppliers and third-party partners are used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan."));
                AddEmptyPara(newDoc);
                // ID.SC-3 reads ID018 with "Yes" expected and flags true, false, false, false,
                // true, false, without the fourth flag set on the neighbouring items.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID018", "Yes",
                    IL8NHelper._getstring(category, "S189", "Our contracts with suppliers and third-party partners have been reviewed to ensure they implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan."),
                    IL8NHelper._getstring(category, "S183", "A description of the cyber supply chain risk assessment process was not provided."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S194", "Assessment of Suppliers and Third-Party Partners"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.SC-4", IL8NHelper._getstring(category, "S195", "Suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations"));
                AddEmptyPara(newDoc);
                // ID.SC-4 reads ID019. Its sentences are about suppliers being routinely assessed
                // through audits, test results or other evaluations.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID019", "Yes",
                    IL8NHelper._getstring(category, "S196", "Our suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations."),
                    IL8NHelper._getstring(category, "S197", "Our suppliers and third-party partners are not routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S202", "Response and recovery with Suppliers and Third-Party Partners"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "ID.SC-5", IL8NHelper._getstring(category, "S203", "Response and recovery planning and testing are conducted with suppliers and third-party providers"));
                AddEmptyPara(newDoc);
                // ID.SC-5 reads ID020, the last Identify topic. Its sentences are about including
                // suppliers in response and recovery planning and testing.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_identify, "ID020", "Yes",
                    IL8NHelper._getstring(category, "S204", "Our organization includes our suppliers and third-party providers as part of our response and recovery planning and testing."),
                    IL8NHelper._getstring(category, "S206", "Our organization does not include our suppliers and third-party providers as part of our response and recovery planning and testing."),
                    true, false, false, true, true, false, "");

                // index becomes 4 for Protect and both sub-counters start again. Identity
                // Management is therefore numbered NumDots(4, 1, -1), and its first item
                // NumDots(4, 1, 1).
                index++;
                two = 1;
                three = 1;

                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S210", "Protect (PR)"), "");
                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S211", "Identity Management, Authentication and Access Control (PR.AC)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S211", "Identity Management, Authentication and Access Control (PR.AC)"), IL8NHelper._getstring(category, "S212", "Access to physical and logical assets and associated facilities is limited to authorized users, processes, and devices, and is managed consistent with the assessed risk of unauthorized access to authorized activities and transactions."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-1", IL8NHelper._getstring(category, "S214", "Identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes"));
                AddEmptyPara(newDoc);
                // PR.AC-1 first states the policy answer from PR001 of the Protect worksheet. It
                // then adds evidence from the user access review and the asset inventory in a
                // two-row audit table.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR001", "Yes",
                    IL8NHelper._getstring(category, "S215", "Our organization has a documented process in place to issue, manage, verify, revoke and audit for authorized devices, users and processes."),
                    IL8NHelper._getstring(category, "S217", "Our organization does not have a documented process in place to issue, manage, verify, revoke and audit for authorized devices, users and processes."),
                    true, false, false, true, true, false, "");

                AddEmptyPara(newDoc);
                AddPara(newDoc, IL8NHelper._getstring(category, "S221", "As part of the assessment process an audit of authorized devices and users was performed."));
                AddEmptyPara(newDoc);

                // This reference names two documents, so both appear in the second list in the
                // same order as in the sentence.
                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S222", "Details of the audit can be found in the "), IL8NHelper._getstring(category, "S223", "User Access Review Worksheet"), IL8NHelper._getstring(category, "S224", " and the "), IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet") }, new List<String>() { IL8NHelper._getstring(category, "S223", "User Access Review Worksheet"), IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                // The "Audit Results" caption is added through AddParagraph rather than AddH3, so
                // it carries no NumDots number.
                OfficeWordAPIUtil.AddParagraph(newDoc, IL8NHelper._getstring(category, "S226", "Audit Results"), HorizontalAlignmentType.Left, true, false, true);

                AddEmptyPara(newDoc);

                // These ref variables are filled by PopulateTerminatedUsersWithEnabledAccounts
                // from the assessment data and the user access review worksheet. The table below
                // reads the count and the display text.
                List<string> TerminatedUsersWithEnabledAccountsUserNames = new List<string>();
                List<string> TerminatedUsersWithEnabledAccountsOUPaths = new List<string>();
                List<string> TerminatedUsersWithEnabledAccountsUPNs = new List<string>();
                List<string> TerminatedUsersWithEnabledAccountsSIDs = new List<string>();
                List<string> TerminatedUsersWithEnabledAccountsGUIDs = new List<string>();
                List<string> TerminatedUsersWithEnabledAccountsDomainNames = new List<string>();
                int TerminatedUsersWithEnabledAccountsCount = 0;
                string TerminatedUsersWithEnabledAccountsDisplayTerminatedUsersWithEnabledAccountsText = "";

                PopulateTerminatedUsersWithEnabledAccounts(ad, survey_user_access_review, ref TerminatedUsersWithEnabledAccountsUserNames, ref TerminatedUsersWithEnabledAccountsOUPaths, ref TerminatedUsersWithEnabledAccountsUPNs, ref TerminatedUsersWithEnabledAccountsSIDs, ref TerminatedUsersWithEnabledAccountsGUIDs, ref TerminatedUsersWithEnabledAccountsDomainNames, ref TerminatedUsersWithEnabledAccountsCount, ref TerminatedUsersWithEnabledAccountsDisplayTerminatedUsersWithEnabledAccountsText);

                // PopulateUnauthorizedDevices fills the device names and the display text from the
                // asset inventory worksheet. The number of names, not a separate counter, becomes
                // the finding.
                List<string> UnauthorizedDevicesNames = new List<string>();
                string UnauthorizedDevicesDisplayUnauthorizedDevicesText = "";

                PopulateUnauthorizedDevices(survey_nist_remote_access, ref UnauthorizedDevicesNames, ref UnauthorizedDevicesDisplayUnauthorizedDevicesText);

                Table tbl = OfficeWordAPIUtil.BasicTable();

                // tableMargin holds the widths of the Criteria, Findings and Assessment columns.
                // The three values add up to 100 and are reused for the header and both data rows.
                int[] tableMargin = new[] { 34, 33, 33 };

                var tableCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S227", "Criteria"), HorizontalAlignmentType.Left, true, false, false, tableMargin[0], "center");
                var tableCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S228", "Findings"), HorizontalAlignmentType.Left, true, false, false, tableMargin[1], "center");
                var tableCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S229", "Assessment"), HorizontalAlignmentType.Left, true, false, false, tableMargin[2], "center");

                var tableRow1 = new Row();
                tableRow1.Add(tableCell1);
                tableRow1.Add(tableCell2);
                tableRow1.Add(tableCell3);

                // The header row is added with index 0 and each data row with index 1. The PR.AC-6
                // table uses the same convention.
                OfficeWordAPIUtil.AddHeaderRowToTable(tbl, tableRow1, 0);

                var tableCell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Terminated Users with Enabled Accounts"), HorizontalAlignmentType.Left, false, false, false), tableMargin[0]);
                // The Findings cell shows the number as plain text from ToString, and the
                // Assessment cell shows the display text in bold.
                var tableCell5 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(TerminatedUsersWithEnabledAccountsCount.ToString(), HorizontalAlignmentType.Left, false, false, false), tableMargin[1]);
                var tableCell6 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(TerminatedUsersWithEnabledAccountsDisplayTerminatedUsersWithEnabledAccountsText, HorizontalAlignmentType.Left, true, false, false), tableMargin[2]);
                // The assessment cell is green when the terminated-user count is below 1 and red
                // otherwise. A count of 0 is green, and 1 or more is red.
                if (TerminatedUsersWithEnabledAccountsCount < 1)
                {
                    OfficeWordAPIUtil.SetCellTextColor(tableCell6, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(tableCell6, "red");
                }

                var tableRow2 = new Row();
                tableRow2.Add(tableCell4);
                tableRow2.Add(tableCell5);
                tableRow2.Add(tableCell6);

                OfficeWordAPIUtil.AddRowToTable(tbl, tableRow2, 1);

                var tableCell7 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "Unauthorized Devices"), HorizontalAlignmentType.Left, false, false, false), tableMargin[0]);
                // The unauthorized device finding is the list's Count, so every entry adds to the
                // figure, repeated names included. The colour rule is the same: green for none,
                // red for any.
                var tableCell8 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(UnauthorizedDevicesNames.Count.ToString(), HorizontalAlignmentType.Left, false, false, false), tableMargin[1]);
                var tableCell9 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(UnauthorizedDevicesDisplayUnauthorizedDevicesText, HorizontalAlignmentType.Left, true, false, false), tableMargin[2]);
                if (UnauthorizedDevicesNames.Count < 1)
                {
                    OfficeWordAPIUtil.SetCellTextColor(tableCell9, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(tableCell9, "red");
                }

                var tableRow3 = new Row();
                tableRow3.Add(tableCell7);
                tableRow3.Add(tableCell8);
                tableRow3.Add(tableCell9);

                OfficeWordAPIUtil.AddRowToTable(tbl, tableRow3, 1);

                // TableTextSize is applied after all rows are added and before the table goes into
                // the body.
                OfficeWordAPIUtil.TableTextSize(tbl);

                newDoc.Body.Add(tbl);
                AddEmptyPara(newDoc);

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S234", "Physical Access"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-2", IL8NHelper._getstring(category, "S235", "Physical access to assets is managed and protected"));

                // ac2pass decides the wording for PR.AC-2. With "Yes" for PR002, a fixed sentence
                // that refers to the Protect worksheet is followed by a Comments label and the
                // topic's Note. Otherwise the helper writes the failing sentence.
                bool ac2pass = TopicPassed(survey_nist_csf_protect, "PR002", "Yes");

                if (ac2pass)
                {
                    AddEmptyPara(newDoc);
                    // The sentence has three segments, with only the worksheet name in the second
                    // list. The trailing segment, " for additional details", completes the
                    // sentence after the name.
                    newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S236", "Physical access to assets was verified to be managed and protected. See "), IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"), IL8NHelper._getstring(category, "S238", " for additional details") }, new List<String>() { IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, null));
                    AddEmptyPara(newDoc);
                    AddParaItalics(newDoc, IL8NHelper._getstring(category, "S239", "Comments:"));
                    string ac1Response = "";
                    Topic ac1Topic = null;
                    if (SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR002").Count > 0)
                    {
                        ac1Topic = SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR002")[0];
                    }

                    // The comments come from the topic's Note, not its Response. When the Note is
                    // missing or empty, an empty italic paragraph still follows the Comments
                    // label.
                    if (ac1Topic != null)
                    {
                        if (!string.IsNullOrEmpty(ac1Topic.Note))
                        {
                            ac1Response = ac1Topic.Note;
                        }
                    }

                    AddEmptyPara(newDoc);
                    AddParaItalics(newDoc, ac1Response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR002", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S240", "Physical access was not found to be managed and properly protected."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                // three becomes 3 for PR.AC-3 (remote access), which combines the main answer, a
                // follow-up answer and an exact-text check.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S244", "Remote Access"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-3", IL8NHelper._getstring(category, "S245", "Remote access is managed"));

                // PR.AC-3 reads two topics: ac3rat is PR003 itself and ac3rpt is its follow-up
                // PR003.A. The follow-up is found with GetTopicOrFollowupTopicWithId, the lookup
                // used for every .A id read directly in this method.
                Topic ac3rat = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR003").Count > 0)
                {
                    ac3rat = SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR003")[0];
                }

                Topic ac3rpt = null;

                if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR003.A").Count > 0)
                {
                    ac3rpt = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR003.A")[0];
                }

                // ac3rpassass is true only when the follow-up exists, PR003 passes with "Yes", and
                // the follow-up has a non-empty response. The follow-up text then becomes the
                // evidence.
                bool ac3rpassass = false;

                if (ac3rpt != null)
                {
                    if (TopicPassed(survey_nist_csf_protect, "PR003", "Yes"))
                    {
                        if (!string.IsNullOrEmpty(ac3rpt.Response))
                        {
                            ac3rpassass = true;
                        }
                    }
                }

                // Nothing at all is written under PR.AC-3 when PR003 is missing or has an empty
                // response. Otherwise an exact, case-sensitive match on the not-allowed option, en
                // dash included, gives the no-remote-access sentence. A qualifying follow-up is
                // shown in italics, and anything else goes to the failing wording.
                if (ac3rat != null)
                {
                    if (!string.IsNullOrEmpty(ac3rat.Response))
                    {
                        if (ac3rat.Response.Equals("N/A – Remote access is not allowed"))
                        {
                            AddEmptyPara(newDoc);
                            AddPara(newDoc, IL8NHelper._getstring(category, "S246", "Our organization does not allow remote access."));
                            AddEmptyPara(newDoc);
                        }
                        else if (ac3rpassass)
                        {
                            AddEmptyPara(newDoc);
                            AddParaItalics(newDoc, ac3rpt.Response);
                            AddEmptyPara(newDoc);
                        }
                        else
                        {
                            AddEmptyPara(newDoc);
                            TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR003", pelmevanTextTheyllNeverEnter, "",
                                IL8NHelper._getstring(category, "S247", "Remote access was not found to be managed."),
                                true, false, false, false, true, false, "");
                        }
                    }
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S251", "Access Permissions and Authorization"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-4", IL8NHelper._getstring(category, "S252", "Access permissions and authorizations are managed, incorporating the principles of least privilege and separation of duties"));
                AddEmptyPara(newDoc);
                // PR.AC-4 has two parts, an administrator review and a list of security groups for
                // each domain. Both are drawn from the assessment data.
                AddPara(newDoc, IL8NHelper._getstring(category, "S253", "As part of the assessment process, an Administrator review and review of Security Groups is performed."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddParaUnderline(newDoc, IL8NHelper._getstring(category, "S254", "Administrator Review"));
                AddEmptyPara(newDoc);

                // nid1 is passed by ref with its issue type already set, and the issue is also
                // named by the string form of the enum member. The two lists collect names and fix
                // descriptions found during the compensating control check.
                NetworkIssueDetail nid1 = new NetworkIssueDetail();
                nid1.IssueType = NetworkIssueType.TooManyDomainAdmins;
                List<string> AdministratorReviewkurlNames = new List<string>();
                List<string> AdministratorReviewFixDescriptions = new List<string>();

                // adminGroupTooLarge1 holds the return value of isNetworkIssueMitigated. That
                // boolean and the collected fix descriptions are what AdministratorReview
                // receives, with null in place of a third source.
                bool adminGroupTooLarge1 = isNetworkIssueMitigated("NetworkIssueType.TooManyDomainAdmins", survey_compensating_control_worksheet, ref nid1, ad, reportParameterCollection, sa, surveys, ovb, null, null, AdministratorReviewkurlNames, AdministratorReviewFixDescriptions, null);

                EvidenceOfCompliance.AdministratorReview(newDoc, ad, null, adminGroupTooLarge1, AdministratorReviewFixDescriptions);

                AddEmptyPara(newDoc);
                AddParaUnderline(newDoc, IL8NHelper._getstring(category, "S260", "Security Groups"));
                AddEmptyPara(newDoc);
                AddPara(newDoc, IL8NHelper._getstring(category, "S261", "Security Groups are used to segment permissions allowing for least privilege access to resources."));
                AddEmptyPara(newDoc);

                // Security groups are listed for each domain returned by GetDomains. Workgroups
                // get a Workgroup label and other domains a Domain label, then ComplianceHelper
                // adds that domain's table. With no domains, only the introductory sentence
                // appears.
                foreach (SqlDomain d in ad.GetDomains())
                {
                    if (!d.IsWorkgroup)
                    {
                        AddParaBold(newDoc, IL8NHelper._getstring(category, "S256", "Domain: ") + d.Name);
                    }
                    else
                    {
                        AddParaBold(newDoc, IL8NHelper._getstring(category, "S25600", "Workgroup: ") + d.Name);
                    }

                    AddEmptyPara(newDoc);

                    // newDoc is passed by ref to AddSecurityGroupsTable, with InFormModule.NA as
                    // the module and null as the last argument.
                    ComplianceHelper.AddSecurityGroupsTable(ref newDoc, ad, d, Survey.Model.Survey.InFormModule.NA, null);

                    AddEmptyPara(newDoc);
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S263", "Network Segregation and Segmentation"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-5", IL8NHelper._getstring(category, "S264", "Network integrity is protected (e.g., network segregation, network segmentation)"));

                // For PR.AC-5, a "Yes" on PR005 writes a fixed sentence followed by the PR005.A
                // response in italics, which is empty when the follow-up is missing. Any other
                // answer lets the helper write the failing sentence.
                if (TopicPassed(survey_nist_csf_protect, "PR005", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S265", "Our organization protects network integrity through various techniques."));
                    AddEmptyPara(newDoc);
                    string ac5Response = "";
                    Topic ac5Topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR005.A").Count > 0)
                    {
                        ac5Topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR005.A")[0];
                    }

                    if (ac5Topic != null)
                    {
                        if (!string.IsNullOrEmpty(ac5Topic.Response))
                        {
                            ac5Response = ac5Topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ac5Response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR005", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S266", "Our organization does not currently protect network integrity through network segregation, network segmentation, or other means."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S270", "Use of Identities in Interactions"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-6", IL8NHelper._getstring(category, "S271", "Identities are proofed and bound to credentials and asserted in interactions"));

                // The Active Directory sentence depends only on ad.IsActiveDirectory and is
                // separate from the PR006 table that follows. Either, both or neither may appear.
                if (ad.IsActiveDirectory())
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S272", "Our organization uses Active Directory for user management to assert identities and verify them against credentials. The users are used as the basis for determining access rights."));
                }

                Topic ac6topic = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR006").Count > 0)
                {
                    ac6topic = SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR006")[0];
                }

                // The authentication table needs topic PR006 with a table of at least one row.
                // Otherwise PR.AC-6 ends with at most the Active Directory sentence.
                if (ac6topic != null)
                {
                    if (ac6topic.Table != null)
                    {
                        if (ac6topic.Table.Rows.Count > 0)
                        {
                            AddEmptyPara(newDoc);
                            AddPara(newDoc, IL8NHelper._getstring(category, "S273", "The following applications and external systems were verified for use of authentication:"));
                            AddEmptyPara(newDoc);

                            Table ac6table = OfficeWordAPIUtil.BasicTable();

                            // Two equal columns: the application name and whether it requires
                            // authentication.
                            int[] ac6tableMargin = new[] { 50, 50 };

                            var ac6tableCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S274", "Application"), HorizontalAlignmentType.Left, true, false, false, ac6tableMargin[0], "center");
                            var ac6tableCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S275", "Is Authentication Required"), HorizontalAlignmentType.Left, true, false, false, ac6tableMargin[1], "center");

                            var ac6tableRow1 = new Row();
                            ac6tableRow1.Add(ac6tableCell1);
                            ac6tableRow1.Add(ac6tableCell2);

                            OfficeWordAPIUtil.AddHeaderRowToTable(ac6table, ac6tableRow1, 0);

                            // AuthenticationisMitigated is the overall result of the compensating
                            // control check for applications without authentication.
                            // AuthenticationmitigatedKRLs receives the fix descriptions that check
                            // collected, and a row counts as compensated if either applies.
                            List<string> AuthenticationmitigatedKRLs = new List<string>();
                            NistIssueDetail nid2 = new NistIssueDetail();
                            nid2.IssueType = NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6;
                            List<string> AuthenticationkurlNames = new List<string>();
                            List<string> AuthenticationFixDescriptions = new List<string>();
                            bool AuthenticationisMitigated = isNistIssueMitigated("NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6", survey_compensating_control_worksheet, ref nid2, ad, sa, surveys, ovb, null, null, AuthenticationkurlNames, AuthenticationFixDescriptions, null);
                            AuthenticationmitigatedKRLs.AddRange(AuthenticationFixDescriptions);

                            // AuthenticationAsmWasChanged records whether any row was rewritten to
                            // "No *". It controls the footnote after the table.
                            bool AuthenticationAsmWasChanged = false;

                            foreach (InformTableRow itr in ac6topic.Table.Rows)
                            {
                                // Each row is read by cell index 0 and 1. Null cell values become
                                // empty strings, so the comparisons below never see null.
                                string itrFirstCellValue = itr.Cells[0].Value?.ToString() ?? "";
                                string itrSecondCellValue = itr.Cells[1].Value?.ToString() ?? "";

                                // The non-short-circuit | means Contains runs on every row. A "No"
                                // becomes "No *" when the application name is among the fix
                                // descriptions or the whole issue is mitigated. Example: with the
                                // issue not mitigated and "Payroll" among the fix descriptions,
                                // the row Payroll/No becomes Payroll/No * and the footnote flag is
                                // set.
                                if (AuthenticationmitigatedKRLs.Contains(itrFirstCellValue) | AuthenticationisMitigated)
                                {
                                    if (itrSecondCellValue.Equals("No"))
                                    {
                                        itrSecondCellValue = "No *";
                                        AuthenticationAsmWasChanged = true;

                                    }
                                }                           

                                // displayValue is the localized Yes, No * or No. Any other
                                // worksheet value, an empty cell included, leaves it empty, so the
                                // row shows a blank answer without colour.
                                string displayValue = "";

                                if (itrSecondCellValue.Equals("Yes"))
                                {
                                    displayValue = IL8NHelper._getstring(category, "S276", "Yes");
                                }
                                else if (itrSecondCellValue.Equals("No *"))
                                {
                                    displayValue = IL8NHelper._getstring(category, "S278", "No *");
                                }
                                else if (itrSecondCellValue.Equals("No"))
                                {
                                    displayValue = IL8NHelper._getstring(category, "S277", "No");
                                }

                                // Answers are bold by default. A "No *" cell is rebuilt without
                                // bold and gets no colour, while "Yes" is green and a plain "No"
                                // red.
                                var ac6tableCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(itrFirstCellValue, HorizontalAlignmentType.Left, false, false, false), ac6tableMargin[0]);
                                var ac6tableCell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(displayValue, HorizontalAlignmentType.Left, true, false, false), ac6tableMargin[1]);

                                if (itrSecondCellValue.Equals("No *"))
                                {
                                    ac6tableCell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(displayValue, HorizontalAlignmentType.Left, false, false, false), ac6tableMargin[1]);
                                }

                                if (itrSecondCellValue.Equals("Yes"))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(ac6tableCell4, "green");
                                }
                                else if (itrSecondCellValue.Equals("No"))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(ac6tableCell4, "red");
                                }

                                var ac6tableRow2 = new Row();
                                ac6tableRow2.Add(ac6tableCell3);
                                ac6tableRow2.Add(ac6tableCell4);

                                OfficeWordAPIUtil.AddRowToTable(ac6table, ac6tableRow2, 1);
                            }

                            OfficeWordAPIUtil.TableTextSize(ac6table);

                            newDoc.Body.Add(ac6table);

                            // The footnote that points to the Compensating Control Worksheet is
                            // added only when at least one row was changed to "No *". It passes
                            // "ccw" as its last argument.
                            if (AuthenticationAsmWasChanged)
                            {
                                AddEmptyPara(newDoc);
                                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S279", "* See "), IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet") }, new List<String>() { IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, "ccw"));
                            }

                        }
                    }
                }

                AddEmptyPara(newDoc);

                three++;

                AddEmptyPara(newDoc);
                // three becomes 7 for PR.AC-7. Its evidence is the PR007 answer, with a deficiency
                // description and a compensating control check when that answer does not pass.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S281", "Asset Authentication"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AC-7", IL8NHelper._getstring(category, "S282", "Users, devices, and other assets are authenticated (e.g., single-factor, multi-factor) commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)"));
                AddEmptyPara(newDoc);
                AddPara(newDoc, IL8NHelper._getstring(category, "S283", "A review of the authentication methods used for users, devices, and other assets was performed looking for deficiencies where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)"));

                Topic tPR007Ar = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR007").Count > 0)
                {
                    tPR007Ar = SurveyHelper.GetTopicWithId(survey_nist_csf_protect, "PR007")[0];
                }

                // For PR.AC-7, "No" is the passing answer to PR007, and it leads only to the
                // italic line stating that no issues were found. Any other result goes to the
                // deficiency branch.
                if (TopicPassed(survey_nist_csf_protect, "PR007", "No"))
                {
                    AddEmptyPara(newDoc);
                    AddParaItalics(newDoc, IL8NHelper._getstring(category, "S284", "No issues were found."));
                    AddEmptyPara(newDoc);
                }
                else
                {
                    // PR007Detail takes the PR007.A follow-up response as it is and stays empty
                    // when the follow-up is missing.
                    string PR007Detail = "";

                    Topic tPR007Ar2 = null;

                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR007.A").Count > 0)
                    {
                        tPR007Ar2 = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR007.A")[0];
                    }

                    if (tPR007Ar2 != null)
                    {
                        PR007Detail = tPR007Ar2.Response;
                    }
                    
                    NistIssueDetail nid3 = new NistIssueDetail();
                    nid3.IssueType = NistIssueType.NotCommensurate_PR_AC_7;
                    List<string> PR007kURLs = new List<string>();
                    List<string> PR007FixDescriptions = new List<string>();
                    // The other mitigation checks pass the issue name as a literal string. This
                    // one derives it from the topic id through GetNistIssueCodeIdFromTopicId.
                    string issueCodeId = GetNistIssueCodeIdFromTopicId("PR007");

                    bool PR007isMitigated = isNistIssueMitigated(issueCodeId, survey_compensating_control_worksheet, ref nid3, ad, sa, surveys, ovb, null, null, PR007kURLs, PR007FixDescriptions, null);

                    // When a compensating control covers the deficiency, the asterisked heading,
                    // the detail and the footnote are written with "ccw" passed to the paragraph
                    // helpers. Otherwise the heading is red and bold and the detail is red.
                    if (PR007isMitigated)
                    {
                        AddEmptyPara(newDoc);
                        Paragraph x = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28500", "The following deficiencies* were found:"), HorizontalAlignmentType.Left, true, false, false, "ccw");
                        newDoc.Body.Add(x);
                        AddEmptyPara(newDoc); 
                        Paragraph y = OfficeWordAPIUtil.CreateParagraph(PR007Detail, HorizontalAlignmentType.Left, false, false, false, "ccw");
                        newDoc.Body.Add(y);
                        AddEmptyPara(newDoc);
                        newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S279", "* See "), IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet") }, new List<String>() { IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, "ccw"));
                    }
                    else
                    {

                        AddEmptyPara(newDoc);
                        AddParaRedBold(newDoc, IL8NHelper._getstring(category, "S285", "The following deficiencies were found:"));
                        AddEmptyPara(newDoc);
                        AddParaRed(newDoc, PR007Detail);
                    }

                    AddEmptyPara(newDoc);
                    // In both outcomes the deficiency is also sent to the Risk Treatment Plan.
                    // This is the only reference call whose third list is filled, repeating both
                    // segments of the first list.
                    newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S42", "The issue is noted in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { IL8NHelper._getstring(category, "S42", "The issue is noted in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { "" }, null));
                    AddEmptyPara(newDoc);
                }

                // Awareness and Training is the second Protect category, so its items are numbered
                // NumDots(4, 2, n) for n from 1 to 5.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S288", "Awareness and Training (PR.AT)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S288", "Awareness and Training (PR.AT)"), IL8NHelper._getstring(category, "S289", "The organization's personnel and partners are provided cybersecurity awareness education and are trained to perform their cybersecurity-related duties and responsibilities consistent with related policies, procedures, and agreements."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S290", "All Users"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AT-1", IL8NHelper._getstring(category, "S291", "All users are informed and trained"));
                AddEmptyPara(newDoc);
                // PR008 to PR012 are the only calls in this method that set the sixth flag. They
                // are also the only ones that pass a worksheet label, the localized NIST CSF
                // Protect Worksheet, as the final argument.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR008", "Yes",
                    IL8NHelper._getstring(category, "S292", "All users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis."),
                    IL8NHelper._getstring(category, "S296", "All users have not received cybersecurity awareness education and training as part of their on-boarding and on a routine basis."),
                    true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S300", "Privileged Users"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AT-2", IL8NHelper._getstring(category, "S301", "Privileged users understand their roles and responsibilities"));
                AddEmptyPara(newDoc);
                // PR.AT-2 reads PR009. Its sentences are about privileged users receiving enhanced
                // awareness training on their roles.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR009", "Yes",
                    IL8NHelper._getstring(category, "S302", "Privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    IL8NHelper._getstring(category, "S306", "Privileged users have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S310", "Third-party Stakeholders"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AT-3", IL8NHelper._getstring(category, "S311", "Third-party stakeholders (e.g., suppliers, customers, partners) understand their roles and responsibilities"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR010", "Yes",
                    IL8NHelper._getstring(category, "S312", "We communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity."),
                    IL8NHelper._getstring(category, "S316", "We have not communicated to third-party stakeholders their roles and responsibilities with regards to cybersecurity."),
                    true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S320", "Senior Executives"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AT-4", IL8NHelper._getstring(category, "S321", "Senior executives understand their roles and responsibilities"));
                AddEmptyPara(newDoc);
                // PR.AT-4 reads PR011 for senior executives. The PR.AT-5 block after it reads
                // PR012 and closes the category.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR011", "Yes",
                    IL8NHelper._getstring(category, "S322", "Senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    IL8NHelper._getstring(category, "S326", "Senior executives have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S330", "Physical and Cybersecurity Personnel"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.AT-5", IL8NHelper._getstring(category, "S331", "Physical and cybersecurity personnel understand their roles and responsibilities"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR012", "Yes",
                    IL8NHelper._getstring(category, "S332", "Physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    IL8NHelper._getstring(category, "S336", "Physical and cybersecurity personnel have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
                    true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Data Security is the third Protect category. Five of its eight items, PR.DS-1,
                // -2, -3, -6 and -8, follow one pattern on "Yes": a fixed sentence, a label and
                // the .A follow-up response in italics.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S340", "Data Security (PR.DS)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S340", "Data Security (PR.DS)"), IL8NHelper._getstring(category, "S341", "Information and records (data) are managed consistent with the organization's risk strategy to protect the confidentiality, integrity, and availability of information."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S342", "Data-at-rest"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-1", IL8NHelper._getstring(category, "S343", "Data-at-rest is protected"));

                // For PR013, a "Yes" shows the Methodology label followed by the PR013.A response,
                // which is an empty italic paragraph when the follow-up is missing or blank. Any
                // other answer uses the failing sentence through the helper.
                if (TopicPassed(survey_nist_csf_protect, "PR013", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S344", "Our organization protects data-at-rest."));
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S345", "Methodology:"));
                    AddEmptyPara(newDoc);
                    string ds1response = "";
                    Topic ds1topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR013.A").Count > 0)
                    {
                        ds1topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR013.A")[0];
                    }
                    if (ds1topic != null)
                    {
                        if (!string.IsNullOrEmpty(ds1topic.Response))
                        {
                            ds1response = ds1topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ds1response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR013", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S346", "Our organization does not currently protect data-at-rest."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S350", "Data-in-transit"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-2", IL8NHelper._getstring(category, "S343", "Data-at-rest is protected"));

                // PR014 and PR014.A follow the same shape as PR013, with the data-in-transit
                // sentences S352 and S354.
                if (TopicPassed(survey_nist_csf_protect, "PR014", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S352", "Our organization protects data-in-transit."));
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S345", "Methodology:"));
                    AddEmptyPara(newDoc);
                    string ds2response = "";
                    Topic ds2topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR014.A").Count > 0)
                    {
                        ds2topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR014.A")[0];
                    }
                    if (ds2topic != null)
                    {
                        if (!string.IsNullOrEmpty(ds2topic.Response))
                        {
                            ds2response = ds2topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ds2response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR014", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S354", "Our organization does not currently protect data-in-transit."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S358", "Asset Removal, Transfers, and Disposition"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-3", IL8NHelper._getstring(category, "S359", "Assets are formally managed throughout removal, transfers, and disposition"));

                // PR015 and PR015.A cover asset removal, transfer and disposition, with the same
                // Methodology label (S345) as the two items before.
                if (TopicPassed(survey_nist_csf_protect, "PR015", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S360", "Our organization formally manages assets throughout removal, transfers, and disposition."));
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S345", "Methodology:"));
                    AddEmptyPara(newDoc);
                    string ds3response = "";
                    Topic ds3topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR015.A").Count > 0)
                    {
                        ds3topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR015.A")[0];
                    }
                    if (ds3topic != null)
                    {
                        if (!string.IsNullOrEmpty(ds3topic.Response))
                        {
                            ds3response = ds3topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ds3response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR015", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S362", "Our organization does not formally manage assets throughout removal, transfers, and disposition."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S366", "Data Capacity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-4", IL8NHelper._getstring(category, "S367", "Adequate capacity to ensure availability is maintained"));
                AddEmptyPara(newDoc);
                // PR.DS-4 reads PR016 through the helper with flags true, false, false, false,
                // true, false, the same set used for the firewall item below.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR016", "Yes",
                    IL8NHelper._getstring(category, "S368", "Our organization employs a monitoring system to ensure adequate disk and storage is available to ensure data availability."),
                    IL8NHelper._getstring(category, "S369", "Our organization does not employ a monitoring system to ensure adequate disk and storage is available to ensure data availability."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S373", "Protections Against Data Leaks"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-5", IL8NHelper._getstring(category, "S374", "Protections against data leaks are implemented"));
                AddEmptyPara(newDoc);
                // The Firewalls label is bold and underlined and introduces PR017, the only
                // evidence recorded for PR.DS-5.
                AddParaUnderlineBold(newDoc, IL8NHelper._getstring(category, "S375", "Firewalls"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR017", "Yes",
                    IL8NHelper._getstring(category, "S376", "Our organization deploys firewalls between the internal network and all externally facing network connections."),
                    IL8NHelper._getstring(category, "S377", "Our organization does not deploy firewalls between the internal network and all externally facing network connections."),
                    true, false, false, false, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S400", "Software, Firmware, and Information Integrity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-6", IL8NHelper._getstring(category, "S401", "Integrity checking mechanisms are used to verify software, firmware, and information integrity"));

                // PR018 and PR020 use the Description label (S403) rather than Methodology, but
                // otherwise follow the PR013 pattern.
                if (TopicPassed(survey_nist_csf_protect, "PR018", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S402", "Our organization employs integrity checking mechanisms to verify software, firmware, and information integrity."));
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S403", "Description:"));
                    AddEmptyPara(newDoc);
                    string ds6response = "";
                    Topic ds6topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR018.A").Count > 0)
                    {
                        ds6topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR018.A")[0];
                    }
                    if (ds6topic != null)
                    {
                        if (!string.IsNullOrEmpty(ds6topic.Response))
                        {
                            ds6response = ds6topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ds6response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR018", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S404", "Our organization does not employ integrity checking mechanisms to verify software, firmware, and information integrity."),
                        true, false, false, false, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S408", "Separation of Development/Testing from Production Environments"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-7", IL8NHelper._getstring(category, "S409", "The development and testing environment(s) are separate from the production environment"));
                AddEmptyPara(newDoc);
                // PR.DS-7 reads PR019 through the helper with the fourth flag set, unlike PR016
                // and PR017 in the same category.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR019", "Yes",
                    IL8NHelper._getstring(category, "S410", "The Development and Testing Environments are separated from the production environment."),
                    IL8NHelper._getstring(category, "S412", "The Development and Testing Environments are not separated from the production environment."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S416", "Hardware Integrity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.DS-8", IL8NHelper._getstring(category, "S417", "Integrity checking mechanisms are used to verify hardware integrity"));

                if (TopicPassed(survey_nist_csf_protect, "PR020", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S418", "Our organization employs integrity checking mechanisms to verify hardware integrity."));
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S403", "Description:"));
                    AddEmptyPara(newDoc);
                    string ds8response = "";
                    Topic ds8topic = null;
                    if (SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR020.A").Count > 0)
                    {
                        ds8topic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey_nist_csf_protect, "PR020.A")[0];
                    }
                    if (ds8topic != null)
                    {
                        if (!string.IsNullOrEmpty(ds8topic.Response))
                        {
                            ds8response = ds8topic.Response;
                        }
                    }
                    AddParaItalics(newDoc, ds8response);
                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR020", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S420", "Our organization does not employ integrity checking mechanisms to verify hardware integrity."),
                        true, false, false, false, true, false, "");
                }

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Information Protection Processes and Procedures is the fourth Protect category.
                // Its twelve items, PR.IP-1 to PR.IP-12, map in order to topics PR021 through
                // PR032, and each goes through the helper with the same flags.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S424", "Information Protection Processes and Procedures (PR.IP)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S424", "Information Protection Processes and Procedures (PR.IP)"), IL8NHelper._getstring(category, "S425", "Security policies (that address purpose, scope, roles, responsibilities, management commitment, and coordination among organizational entities), processes, and procedures are maintained and used to manage protection of information systems and assets."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S426", "Information Technology/Industrial Control Systems "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-1", IL8NHelper._getstring(category, "S427", "A baseline configuration of information technology/industrial control systems is created and maintained incorporating security principles (e.g. concept of least functionality)"));
                AddEmptyPara(newDoc);
                // Numbering example: PR.IP-1 is NumDots(4, 4, 1) and, after eleven increments,
                // PR.IP-12 is NumDots(4, 4, 12).
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR021", "Yes",
                    IL8NHelper._getstring(category, "S428", "Our organization has created and maintains a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)."),
                    IL8NHelper._getstring(category, "S430", "Our organization has not created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S434", "System Development Life Cycle "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-2", IL8NHelper._getstring(category, "S435", "A System Development Life Cycle to manage systems is implemented"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR022", "Yes",
                    IL8NHelper._getstring(category, "S436", "Our organization has implemented a System Development Life Cycle to manage systems."),
                    IL8NHelper._getstring(category, "S438", "Our organization has not implemented a System Development Life Cycle to manage systems."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S442", "Configuration Change Control Processes "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-3", IL8NHelper._getstring(category, "S443", "Configuration change control processes are in place"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR023", "Yes",
                    IL8NHelper._getstring(category, "S444", "Configuration change control processes are in place in our organization."),
                    IL8NHelper._getstring(category, "S446", "Configuration change control processes are not in place in our organization."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S450", "Information Backups "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-4", IL8NHelper._getstring(category, "S451", "Backups of information are conducted, maintained, and tested"));
                AddEmptyPara(newDoc);
                // PR.IP-4 reads PR024 about backups being conducted, maintained and tested. The
                // passing text comes from key S45100.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR024", "Yes",
                    IL8NHelper._getstring(category, "S45100", "Backups of information are conducted, maintained, and tested."),
                    IL8NHelper._getstring(category, "S453", "Backups of information are not conducted, maintained, and tested."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S457", "Physical Operating Environment "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-5", IL8NHelper._getstring(category, "S458", "Policy and regulations regarding the physical operating environment for organizational assets are met"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR025", "Yes",
                    IL8NHelper._getstring(category, "S459", "Policy and regulations regarding the physical operating environment for organizational assets are met."),
                    IL8NHelper._getstring(category, "S461", "Policy and regulations regarding the physical operating environment for organizational assets are not met."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S465", "Data Destruction"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-6", IL8NHelper._getstring(category, "S466", "Data is destroyed according to policy"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR026", "Yes",
                    IL8NHelper._getstring(category, "S467", "Data is destroyed according to policy."),
                    IL8NHelper._getstring(category, "S469", "Data is not destroyed according to policy."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S473", "Protection Process Improvement "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-7", IL8NHelper._getstring(category, "S474", "Protection processes are improved"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR027", "Yes",
                    IL8NHelper._getstring(category, "S475", "Protection processes are regularly reviewed and improved."),
                    IL8NHelper._getstring(category, "S477", "Protection processes are not regularly reviewed and improved."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S481", "Protection Process Effectiveness"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-8", IL8NHelper._getstring(category, "S482", "Effectiveness of protection technologies is shared"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR028", "Yes",
                    IL8NHelper._getstring(category, "S483", "The effectiveness of protection technologies is shared within our organization."),
                    IL8NHelper._getstring(category, "S485", "The effectiveness of protection technologies is not shared within our organization."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S489", "Response and Recovery Plans "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-9", IL8NHelper._getstring(category, "S490", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed"));
                AddEmptyPara(newDoc);
                // PR.IP-9 reads PR029 about response and recovery plans. The next item, PR030,
                // covers whether those plans are tested.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR029", "Yes",
                    IL8NHelper._getstring(category, "S491", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed."),
                    IL8NHelper._getstring(category, "S493", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are not in place and managed."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S497", "Response and Recovery Plan Testing"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-10", IL8NHelper._getstring(category, "S498", "Response and recovery plans are tested"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR030", "Yes",
                    IL8NHelper._getstring(category, "S499", "Response and recovery plans are regularly tested."),
                    IL8NHelper._getstring(category, "S501", "Response and recovery plans have not been tested."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S505", "Human Resources Practices "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-11", IL8NHelper._getstring(category, "S506", "Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening)"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR031", "Yes",
                    IL8NHelper._getstring(category, "S507", "Cybersecurity is included in human resources practices."),
                    IL8NHelper._getstring(category, "S509", "Cybersecurity is not included in human resources practices."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S513", "Vulnerability Management Plan"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.IP-12", IL8NHelper._getstring(category, "S514", "A vulnerability management plan is developed and implemented"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR032", "Yes",
                    IL8NHelper._getstring(category, "S515", "Our organization has in place a vulnerability management plan."),
                    IL8NHelper._getstring(category, "S517", "Our organization does not have in place a vulnerability management plan."),
                    true, false, false, true, true, false, "");

                // Maintenance is the fifth Protect category, with PR.MA-1 and PR.MA-2 read from
                // PR033 and PR034.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S521", "Maintenance (PR.MA)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S521", "Maintenance (PR.MA)"), IL8NHelper._getstring(category, "S522", "Maintenance and repairs of industrial control and information system components are performed consistent with policies and procedures."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S523", "Maintenance and Repair of Organizational Assets "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.MA-1", IL8NHelper._getstring(category, "S524", "Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR033", "Yes",
                    IL8NHelper._getstring(category, "S525", "Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools."),
                    IL8NHelper._getstring(category, "S527", "Maintenance and repair of organizational assets are not performed and logged, with approved and controlled tools."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S531", "Remote Maintenance of Organizational Assets "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.MA-2", IL8NHelper._getstring(category, "S532", "Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR034", "Yes",
                    IL8NHelper._getstring(category, "S533", "Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access."),
                    IL8NHelper._getstring(category, "S535", "Remote maintenance of organizational assets is not approved, logged, and performed in a manner that prevents unauthorized access."),
                    true, false, false, true, true, false, "");

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Protective Technology is the sixth and last Protect category, and PR.PT-1 to
                // PR.PT-5 read PR036 to PR040.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S539", "Protective Technology (PR.PT)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S539", "Protective Technology (PR.PT)"), IL8NHelper._getstring(category, "S540", "Technical security solutions are managed to ensure the security and resilience of systems and assets, consistent with related policies, procedures, and agreements."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S541", "Audit/Log Records "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.PT-1", IL8NHelper._getstring(category, "S542", "Audit/log records are determined, documented, implemented, and reviewed in accordance with policy"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR036", "Yes",
                    IL8NHelper._getstring(category, "S543", "Audit/log records are determined, documented, implemented, and reviewed in accordance with policy."),
                    IL8NHelper._getstring(category, "S545", "Audit/log records are not determined, documented, implemented, and reviewed in accordance with policy."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S549", "Removable Media "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.PT-2", IL8NHelper._getstring(category, "S550", "Removable media is protected and its use restricted according to policy"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR037", "Yes",
                    IL8NHelper._getstring(category, "S551", "Removable media is protected and its use restricted according to policy."),
                    IL8NHelper._getstring(category, "S553", "Removable media is not protected and its use restricted according to policy"),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S557", "Principle of Least Functionality"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.PT-3", IL8NHelper._getstring(category, "S558", "The principle of least functionality is incorporated by configuring systems to provide only essential capabilities"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR038", "Yes",
                    IL8NHelper._getstring(category, "S559", "The principle of least functionality is incorporated by configuring systems to provide only essential capabilities."),
                    IL8NHelper._getstring(category, "S561", "The principle of least functionality is not incorporated by configuring systems to provide only essential capabilities."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S565", "Communication and Control Networks"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.PT-4", IL8NHelper._getstring(category, "S566", "Communications and control networks are protected"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR039", "Yes",
                    IL8NHelper._getstring(category, "S567", "Communications and control networks are protected."),
                    IL8NHelper._getstring(category, "S569", "Communications and control networks are not protected."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                // The PR.PT-5 heading reuses key S91, the same heading text used for ID.BE-5.
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "PR.PT-5", IL8NHelper._getstring(category, "S574", "Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_protect, "PR040", "Yes",
                    IL8NHelper._getstring(category, "S575", "Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations."),
                    IL8NHelper._getstring(category, "S577", "Mechanisms (e.g., failsafe, load balancing, hot swap) are not implemented to achieve resilience requirements in normal and adverse situations."),
                    true, false, false, true, true, false, "");



                // index becomes 5 for Detect, and two and three go back to 1.
                index++;
                two = 1;
                three = 1;

                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S581", "Detect (DE)"), "");

                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S582", "Anomalies and Events (DE.AE)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S582", "Anomalies and Events (DE.AE)"), IL8NHelper._getstring(category, "S583", "Anomalous activity is detected and the potential impact of events is understood."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.AE-1", IL8NHelper._getstring(category, "S585", "A baseline of network operations and expected data flows for users and systems is established and managed"));

                // DE.AE-1 is supported by the DE001 response itself. When it is non-empty, it is
                // read as a list of tools, one per line. Otherwise the helper writes the failing
                // sentence with pelmevanTextTheyllNeverEnter as the expected answer.
                Topic de1Topic = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_detect, "DE001").Count > 0)
                {
                    de1Topic = SurveyHelper.GetTopicWithId(survey_nist_csf_detect, "DE001")[0];
                }

                if (de1Topic != null && !string.IsNullOrEmpty(de1Topic.Response))
                {
                    AddEmptyPara(newDoc);

                    AddPara(newDoc, IL8NHelper._getstring(category, "S586", "A baseline of network operations and expected data flows for users and systems is established and managed using the following tools:"));

                    if (de1Topic != null)
                    {
                        if (!string.IsNullOrEmpty(de1Topic.Response))
                        {
                            // The response is split on "\n" with StringSplitOptions.None, so
                            // consecutive line breaks produce empty list items. A "\r" before a
                            // line break stays at the end of its item. Example: "SIEM\n\nNetFlow"
                            // gives three list paragraphs, the middle one empty.
                            string[] tools = de1Topic.Response.Split(new[] { "\n" }, StringSplitOptions.None);

                            AddEmptyPara(newDoc);

                            foreach (string tool in tools)
                            {
                                OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(tool, HorizontalAlignmentType.Left, false, false, false), 0, "");
                            }
                        }
                    }

                    AddEmptyPara(newDoc);

                    // The Additional Notes and See labels are written whenever the response is
                    // present. The notes paragraph is empty when the topic's Note is missing, and
                    // the See label appears even with no attachments.
                    AddParaBold(newDoc, IL8NHelper._getstring(category, "S587", "Additional Notes:"));

                    AddEmptyPara(newDoc);

                    String de1relevantNotes = "";

                    if (!string.IsNullOrEmpty(de1Topic.Note))
                    {
                        de1relevantNotes = de1Topic.Note;
                    }

                    AddPara(newDoc, de1relevantNotes);
                    AddEmptyPara(newDoc);
                    AddParaBold(newDoc, IL8NHelper._getstring(category, "S86", "See:"));

                    if (de1Topic.Attachments != null)
                    {
                        AddEmptyPara(newDoc);

                        // Each attachment is listed by its Name. The loop runs only when
                        // Attachments is non-null, and an empty list adds just the blank
                        // paragraph.
                        foreach (Attachment a in de1Topic.Attachments)
                        {
                            OfficeWordAPIUtil.AddListParagraph(newDoc, OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(), HorizontalAlignmentType.Left, false, false, false), 0, "");
                        }
                    }

                    AddEmptyPara(newDoc);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE001", pelmevanTextTheyllNeverEnter, "",
                        IL8NHelper._getstring(category, "S589", "Tools are not in place to establish and manage a baseline of network operations and expected data flows for users and systems."),
                        true, false, false, true, true, false, "");
                }

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S593", "Event Analysis"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.AE-2", IL8NHelper._getstring(category, "S594", "Detected events are analyzed to understand attack targets and methods"));
                AddEmptyPara(newDoc);
                // DE.AE-2 to DE.AE-5 read DE002 to DE005, each with flags true, false, false,
                // true, true, false.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE002", "Yes",
                    IL8NHelper._getstring(category, "S595", "Detected events are analyzed to understand attack targets and methods."),
                    IL8NHelper._getstring(category, "S597", "Detected events are not analyzed to understand attack targets and methods."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S601", "Event Correlation"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.AE-3", IL8NHelper._getstring(category, "S602", "Event data are collected and correlated from multiple sources and sensors"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE003", "Yes",
                    IL8NHelper._getstring(category, "S603", "Event data are collected and correlated from multiple sources and sensors."),
                    IL8NHelper._getstring(category, "S605", "Event data are not collected and correlated from multiple sources and sensors."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S609", "Event Impact"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.AE-4", IL8NHelper._getstring(category, "S610", "Impact of events is determined"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE004", "Yes",
                    IL8NHelper._getstring(category, "S611", "Impact of events is determined."),
                    IL8NHelper._getstring(category, "S613", "Impact of events is not determined."),
                    true, false, false, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S617", "Incident Alert Thresholds"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.AE-5", IL8NHelper._getstring(category, "S618", "Incident alert thresholds are established"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE005", "Yes",
                    IL8NHelper._getstring(category, "S619", "Incident alert thresholds are established."),
                    IL8NHelper._getstring(category, "S621", "Incident alert thresholds are not established."),
                    true, false, false, true, true, false, "");

                // Security Continuous Monitoring is the second Detect category. Most of its items
                // use ResponseFilledMeansPassed helpers, which receive a topic id, a passing text
                // and a failing text but no expected answer.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S625", "Security Continuous Monitoring (DE.CM)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S625", "Security Continuous Monitoring (DE.CM)"), IL8NHelper._getstring(category, "S626", "The information system and assets are monitored to identify cybersecurity events and verify the effectiveness of protective measures."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S627", "Network Monitoring"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-1", IL8NHelper._getstring(category, "S628", "The network is monitored to detect potential cybersecurity events"));
                // DE006 is the only call to the ListPara variant, and its passing text introduces
                // the list of monitoring tools. The other ResponseFilledMeansPassed calls use the
                // OnePara variant.
                ResponseFilledMeansPassedOutputResponseListParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE006",
                    IL8NHelper._getstring(category, "S629", "The network is monitored to detect potential cybersecurity events using the following tools:"),
                    IL8NHelper._getstring(category, "S632", "The network is not monitored to detect potential cybersecurity events."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S636", "Physical Environment"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-2", IL8NHelper._getstring(category, "S637", "The physical environment is monitored to detect potential cybersecurity events"));
                // DE007 passes an empty passing text to the OnePara variant, as do DE008 through
                // DE011. DE014 is the one OnePara call with a passing sentence.
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE007", "",
                    IL8NHelper._getstring(category, "S640", "The physical environment is not monitored to detect potential cybersecurity events."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S644", "Personnel Activity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-3", IL8NHelper._getstring(category, "S645", "Personnel activity is monitored to detect potential cybersecurity events"));
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE008", "",
                    IL8NHelper._getstring(category, "S648", "Personnel activity is not monitored to detect potential cybersecurity events."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S652", "Malicious Code Detection"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-4", IL8NHelper._getstring(category, "S653", "Malicious code is detected"));
                AddEmptyPara(newDoc);

                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S654", "As part of this assessment process, an automated scan of the various end points was performed to ensure anti-malware applications are in place. Below is a summary of the findings. See the "), IL8NHelper._getstring(category, "S65400", "Antivirus Verification Worksheet"), IL8NHelper._getstring(category, "S65401", " for detailed findings") }, new List<String>() { IL8NHelper._getstring(category, "S65400", "Antivirus Verification Worksheet") }, new List<String>() { "" }, new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                // PopulateNotDetectedMissingAv fills two lists from the antivirus verification
                // worksheet. ProtectionAgainstMaliciousSoftwareAvOutputNist then writes the
                // summary from them together with the assessment data.
                List<string> NotDetectedMissingAvAv = new List<string>();
                List<string> NotDetectedMissingAvNonav = new List<string>();

                PopulateNotDetectedMissingAv(survey_nist_av_verification, ref NotDetectedMissingAvAv, ref NotDetectedMissingAvNonav);

                ProtectionAgainstMaliciousSoftwareAvOutputNist(newDoc, ad, NotDetectedMissingAvAv, NotDetectedMissingAvNonav);

                AddEmptyPara(newDoc);

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S660", "Unauthorized Mobile Code"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-5", IL8NHelper._getstring(category, "S661", "Unauthorized mobile code is detected"));
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE009", "",
                    IL8NHelper._getstring(category, "S664", "Unauthorized mobile code is not monitored to detect potential cybersecurity events."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S668", "External Service Provider Activity"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-6", IL8NHelper._getstring(category, "S669", "External service provider activity is monitored to detect potential cybersecurity events"));
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE010", "",
                    IL8NHelper._getstring(category, "S672", "External service provider activity is not monitored to detect potential cybersecurity events."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S676", "Unauthorized Personnel, Connections, Devices, and Software "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-7", IL8NHelper._getstring(category, "S677", "Monitoring for unauthorized personnel, connections, devices, and software is performed"));
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE011", "",
                    IL8NHelper._getstring(category, "S680", "Our organization does not monitor for unauthorized personnel, connections, devices, and software."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S684", "Vulnerability Scans "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.CM-8", IL8NHelper._getstring(category, "S685", "Vulnerability scans are performed"));
                AddEmptyPara(newDoc);

                // Two references follow under DE.CM-8. The internal scan refers to the Risk
                // Treatment Plan, and the external scan refers to the external vulnerability
                // report whose title also appears in the ID.RA list.
                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S686", "As part of the assessment process, vulnerabilities are scanned for and detected within the network. Issues are noted in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<String>() { IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") },
                    new List<String>() { "" },
                    new List<String>() { "" }, null));

                AddEmptyPara(newDoc);

                newDoc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<String>() { IL8NHelper._getstring(category, "S688", "Additionally, an external vulnerability scan was performed. The results are summarized below and in the "), IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report") }, new List<String>() { IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report") },
                    new List<String>() { "" },
                    new List<String>() { "" }, null));

                // External scan results are shown only when ovb is non-null and HasScans returns
                // true. Otherwise a message from the Vulnerability Scan Detail By Issue category
                // says no data is available.
                bool VulnerabilityScanDetailByJIssueVulnerabilityScansActive = false;

                if (ovb != null)
                {
                    VulnerabilityScanDetailByJIssueVulnerabilityScansActive = ovb.HasScans();
                }

                if (VulnerabilityScanDetailByJIssueVulnerabilityScansActive)
                {
                    AddEmptyPara(newDoc);
                    AddPara(newDoc, IL8NHelper._getstring(category, "S690", "The following external IP addresses were scanned and accessed:"));

                    AddEmptyPara(newDoc);
                    AddParaBold(newDoc, IL8NHelper._getstring(category, "S383", "Host Summary"));
                    AddEmptyPara(newDoc);

                    // Get the list of scans
                    List<Openvas.OpenVas7.OpenVas7Scan> lst_os = new List<Openvas.OpenVas7.OpenVas7Scan>();
                    if (ovb != null)
                    {
                        // The builder is cast directly to OpenVas7Builder, so this branch needs
                        // that concrete type. Any other builder type throws InvalidCastException,
                        // which the outer catch logs, and Save is then never reached.
                        lst_os = ((OpenVas7Builder)ovb).GetScans();
                    }                    
                    
                    // The scan list is rendered by AddHipaaEvidenceVulnerabilityTable under the
                    // bold Host Summary label.
                    AddHipaaEvidenceVulnerabilityTable(newDoc, lst_os);
                }
                else
                {
                    AddEmptyPara(newDoc);
                    // This message is looked up in another category, Vulnerability Scan Detail By
                    // Issue, with key S38. It is written through AddParagraph with the second flag
                    // set.
                    OfficeWordAPIUtil.AddParagraph(newDoc, IL8NHelper._getstring("Vulnerability Scan Detail By Issue", "S38", "No vulnerability data available."), HorizontalAlignmentType.Left, false, true, false);
                }

                three++;

                // Detection Processes is the third Detect category. Its helper calls, and every
                // call in Respond and Recover, set the third flag, which no earlier call does.
                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S691", "Detection Processes (DE.DP)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S691", "Detection Processes (DE.DP)"), IL8NHelper._getstring(category, "S692", "Detection processes and procedures are maintained and tested to ensure awareness of anomalous events."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S693", "Roles and Responsibilities "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.DP-1", IL8NHelper._getstring(category, "S694", "Roles and responsibilities for detection are well defined to ensure accountability"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE012", "Yes",
                    IL8NHelper._getstring(category, "S695", "Roles and responsibilities for detection are well defined to ensure accountability."),
                    IL8NHelper._getstring(category, "S697", "Roles and responsibilities for detection are not well defined to ensure accountability."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S701", "Detection Activity Requirements "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.DP-2", IL8NHelper._getstring(category, "S702", "Detection activities comply with all applicable requirements"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE013", "Yes",
                    IL8NHelper._getstring(category, "S703", "Detection activities comply with all applicable requirements."),
                    IL8NHelper._getstring(category, "S705", "Detection activities do not comply with all applicable requirements"),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S709", "Detection Process Testing "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.DP-3", IL8NHelper._getstring(category, "S710", "Detection processes are tested"));
                // DE.DP-3 reads DE014 through the OnePara variant. Its passing sentence says
                // detection processes were tested during the assessment.
                ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE014",
                    IL8NHelper._getstring(category, "S711", "As part of the assessment process, detection processes were tested."),
                    IL8NHelper._getstring(category, "S714", "Detection processes have not recently been tested."));

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S718", "Communication of Event Detection Information "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.DP-4", IL8NHelper._getstring(category, "S719", "Event detection information is communicated"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE015", "Yes",
                    IL8NHelper._getstring(category, "S720", "Event detection information is communicated."),
                    IL8NHelper._getstring(category, "S722", "Event detection information is not communicated."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S726", "Continuous Improvement "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "DE.DP-5", IL8NHelper._getstring(category, "S727", "Detection processes are continuously improved"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_detect, "DE016", "Yes",
                    IL8NHelper._getstring(category, "S728", "Detection processes are continuously improved."),
                    IL8NHelper._getstring(category, "S730", "Detection processes are not continuously improved."),
                    true, false, true, true, true, false, "");

                three++;

                // index becomes 6 for Respond, and the Response Planning category is numbered
                // NumDots(6, 1, -1).
                index++;
                two = 1;
                three = 1;

                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S734", "Respond (RS)"), "");

                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"), IL8NHelper._getstring(category, "S736", "Response processes and procedures are executed and maintained, to ensure response to detected cybersecurity incidents."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S737", "Response Plan"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.RP-1", IL8NHelper._getstring(category, "S738", "Response plan is executed during or after an incident"));
                AddEmptyPara(newDoc);
                // RS001 states whether a written response plan exists. Its follow-up, RS001.A,
                // about running the plan, is reported only when RS001 passes with "Yes", so a
                // missing plan does not also produce an execution finding.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS001", "Yes",
                    IL8NHelper._getstring(category, "S739", "Our organization has a written response plan."),
                    IL8NHelper._getstring(category, "S741", "Our organization does not have a written response plan."),
                    true, false, true, true, true, false, "");

                if (TopicPassed(survey_nist_csf_respond, "RS001", "Yes"))
                {
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS001.A", "Yes",
                        IL8NHelper._getstring(category, "S745", "The response plan has been or will be executed during or after an incident."),
                        IL8NHelper._getstring(category, "S747", "The response plan has not been or may not be executed during or after an incident."),
                        true, false, true, true, true, false, "");
                }

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S751", "Communications (RS.CO)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S751", "Communications (RS.CO)"), IL8NHelper._getstring(category, "S752", "Response activities are coordinated with internal and external stakeholders (e.g. external support from law enforcement agencies)."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S753", "Personnel Training"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.CO-1", IL8NHelper._getstring(category, "S754", "Personnel know their roles and order of operations when a response is needed"));
                AddEmptyPara(newDoc);
                // RS.CO-1 to RS.CO-5 read RS002 to RS006, each through the helper with flags true,
                // false, true, true, true, false.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS002", "Yes",
                    IL8NHelper._getstring(category, "S755", "Our personnel have been trained to know their roles and order of operations when a response is needed."),
                    IL8NHelper._getstring(category, "S757", "Our personnel have not been trained to know their roles and order of operations when a response is needed."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S761", "Incident Reporting"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.CO-2", IL8NHelper._getstring(category, "S762", "Incidents are reported consistent with established criteria"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS003", "Yes",
                    IL8NHelper._getstring(category, "S763", "Incidents are reported consistent with established criteria."),
                    IL8NHelper._getstring(category, "S765", "Incidents are not reported consistent with established criteria."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S769", "Information Sharing"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.CO-3", IL8NHelper._getstring(category, "S770", "Information is shared consistent with response plans"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS004", "Yes",
                    IL8NHelper._getstring(category, "S771", "Information is shared consistent with response plans."),
                    IL8NHelper._getstring(category, "S773", "Information is not shared consistent with response plans."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S777", "Coordination with Stakeholders"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.CO-4", IL8NHelper._getstring(category, "S778", "Coordination with stakeholders occurs consistent with response plans"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS005", "Yes",
                    IL8NHelper._getstring(category, "S779", "Coordination with stakeholders occurs consistent with response plans."),
                    IL8NHelper._getstring(category, "S781", "Coordination with stakeholders does not occur consistent with response plans."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S785", "Information Sharing with External Stakeholders"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.CO-5", IL8NHelper._getstring(category, "S786", "Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS006", "Yes",
                    IL8NHelper._getstring(category, "S787", "Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness."),
                    IL8NHelper._getstring(category, "S789", "Voluntary information sharing does not occur with external stakeholders to achieve broader cybersecurity situational awareness."),
                    true, false, true, true, true, false, "");

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S793", "Analysis (RS.AN)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S793", "Analysis (RS.AN)"), IL8NHelper._getstring(category, "S794", "Analysis is conducted to ensure effective response and support recovery activities."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S795", "Incident Analysis"));
                AddEmptyPara(newDoc);
                // RS.AN-1 to RS.AN-5 share one H3 and one grouped box. Their evidence is a
                // checklist table from RS007, whose mitigated entries are supplied separately.
                List<KeyValuePair<string, String>> ia = new List<KeyValuePair<string, string>>();
                ia.Add(new KeyValuePair<string, string>("RS.AN-1", IL8NHelper._getstring(category, "S796", "Notifications from detection systems are investigated ")));
                ia.Add(new KeyValuePair<string, string>("RS.AN-2", IL8NHelper._getstring(category, "S797", "The impact of the incident is understood")));
                ia.Add(new KeyValuePair<string, string>("RS.AN-3", IL8NHelper._getstring(category, "S798", "Forensics are performed")));
                ia.Add(new KeyValuePair<string, string>("RS.AN-4", IL8NHelper._getstring(category, "S799", "Incidents are categorized consistent with response plans")));
                ia.Add(new KeyValuePair<string, string>("RS.AN-5", IL8NHelper._getstring(category, "S800", "Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)")));
                AddBorderParagraphsNist(newDoc, ia);
                AddEmptyPara(newDoc);

                AddPara(newDoc, IL8NHelper._getstring(category, "S801", "As part of the assessment process, we reviewed our organization's response plan and recent response plan executions to ensure proper analysis has been or will be performed."));
                AddEmptyPara(newDoc);
                // rs007topic is RS007 of the Respond worksheet, or null when that topic is not
                // present.
                Topic rs007topic = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_respond, "RS007").Count > 0)
                {
                    rs007topic = SurveyHelper.GetTopicWithId(survey_nist_csf_respond, "RS007")[0];
                }

                // Despite their names, RS009IdPassed to RS013IdPassed hold the results of the
                // compensating control checks for RS.AN-1 to RS.AN-5, in that order. They do not
                // read topics RS009 to RS013.
                bool RS009IdPassed = false;
                bool RS010IdPassed = false;
                bool RS011IdPassed = false;
                bool RS012IdPassed = false;
                bool RS013IdPassed = false;

                // Each check gets a new NistIssueDetail with its issue type, the issue named as a
                // string, and its own pair of name and fix-description lists.
                NistIssueDetail nid12 = new NistIssueDetail();
                nid12.IssueType = NistIssueType.NotInvestigated_RS_AN_1;
                List<string> NistIssueTypeNotInvestigated_RS_AN_1kurlNames = new List<string>();
                List<string> NistIssueTypeNotInvestigated_RS_AN_1FixDescriptions = new List<string>();
                RS009IdPassed = isNistIssueMitigated("NistIssueType.NotInvestigated_RS_AN_1", survey_compensating_control_worksheet, ref nid12, ad, sa, surveys, ovb, null, null, NistIssueTypeNotInvestigated_RS_AN_1kurlNames, NistIssueTypeNotInvestigated_RS_AN_1FixDescriptions, null);

                NistIssueDetail nid13 = new NistIssueDetail();
                nid13.IssueType = NistIssueType.NotUnderstood_RS_AN_2;
                List<string> NistIssueTypeNotUnderstood_RS_AN_2kurlNames = new List<string>();
                List<string> NistIssueTypeNotUnderstood_RS_AN_2FixDescriptions = new List<string>();
                RS010IdPassed = isNistIssueMitigated("NistIssueType.NotUnderstood_RS_AN_2", survey_compensating_control_worksheet, ref nid13, ad, sa, surveys, ovb, null, null, NistIssueTypeNotUnderstood_RS_AN_2kurlNames, NistIssueTypeNotUnderstood_RS_AN_2FixDescriptions, null);

                NistIssueDetail nid14 = new NistIssueDetail();
                nid14.IssueType = NistIssueType.NotPerformed_RS_AN_3;
                List<string> NistIssueTypeNotPerformed_RS_AN_3kurlNames = new List<string>();
                List<string> NistIssueTypeNotPerformed_RS_AN_3FixDescriptions = new List<string>();
                RS011IdPassed = isNistIssueMitigated("NistIssueType.NotPerformed_RS_AN_3", survey_compensating_control_worksheet, ref nid14, ad, sa, surveys, ovb, null, null, NistIssueTypeNotPerformed_RS_AN_3kurlNames, NistIssueTypeNotPerformed_RS_AN_3FixDescriptions, null);

                NistIssueDetail nid15 = new NistIssueDetail();
                nid15.IssueType = NistIssueType.NotCategorized_RS_AN_4;
                List<string> NistIssueTypeNotCategorized_RS_AN_4kurlNames = new List<string>();
                List<string> NistIssueTypeNotCategorized_RS_AN_4FixDescriptions = new List<string>();
                RS012IdPassed = isNistIssueMitigated("NistIssueType.NotCategorized_RS_AN_4", survey_compensating_control_worksheet, ref nid15, ad, sa, surveys, ovb, null, null, NistIssueTypeNotCategorized_RS_AN_4kurlNames, NistIssueTypeNotCategorized_RS_AN_4FixDescriptions, null);

                NistIssueDetail nid16 = new NistIssueDetail();
                nid16.IssueType = NistIssueType.NoResponse_RS_AN_5;
                List<string> NistIssueTypeNoResponse_RS_AN_5kurlNames = new List<string>();
                List<string> NistIssueTypeNoResponse_RS_AN_5FixDescriptions = new List<string>();
                RS013IdPassed = isNistIssueMitigated("NistIssueType.NoResponse_RS_AN_5", survey_compensating_control_worksheet, ref nid16, ad, sa, surveys, ovb, null, null, NistIssueTypeNoResponse_RS_AN_5kurlNames, NistIssueTypeNoResponse_RS_AN_5FixDescriptions, null);

                List<string> resultsRS007 = new List<string>();

                // The labels come from the NIST CSF Respond Worksheet category, keys S21 to S25,
                // rather than this report's category. Each starts with its CSF code.
                string rs001 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S21", "RS.AN-1: Notifications from detection systems are investigated");
                string rs002 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S22", "RS.AN-2: The impact of the incident is understood");
                string rs003 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S23", "RS.AN-3: Forensics are performed");
                string rs004 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S24", "RS.AN-4: Incidents are categorized consistent with response plans");
                string rs005 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S25", "RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)");

                // resultsRS007 lists the labels of the mitigated items in RS.AN order. Example: if
                // only NotPerformed_RS_AN_3 and NoResponse_RS_AN_5 are mitigated, the list is
                // rs003 followed by rs005.
                if (RS009IdPassed) { resultsRS007.Add(rs001); }
                if (RS010IdPassed) { resultsRS007.Add(rs002); }
                if (RS011IdPassed) { resultsRS007.Add(rs003); }
                if (RS012IdPassed) { resultsRS007.Add(rs004); }
                if (RS013IdPassed) { resultsRS007.Add(rs005); }

                AddEmptyPara(newDoc);

                // When RS007 is missing, RespondWorksheetBuilder.CreateRS007 builds a topic, so
                // the checklist table is still printed with the same mitigated labels.
                if (rs007topic != null)
                {
                    SurveyResults.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(newDoc, rs007topic, null, null, resultsRS007);
                }
                else
                {
                    SurveyResults.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(newDoc, RespondWorksheetBuilder.CreateRS007(), null, null, resultsRS007);
                }

                AddEmptyPara(newDoc);

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S802", "Mitigation (RS.MI)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S802", "Mitigation (RS.MI)"), IL8NHelper._getstring(category, "S803", "Activities are performed to prevent expansion of an event, mitigate its effects, and resolve the incident."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S804", "Incident Mitigation"));
                AddEmptyPara(newDoc);
                // RS.MI-1 to RS.MI-3 share one H3 and one grouped box, and topic RS008 supplies
                // the checklist shown below.
                List<KeyValuePair<string, String>> im = new List<KeyValuePair<string, string>>();
                im.Add(new KeyValuePair<string, string>("RS.MI-1", IL8NHelper._getstring(category, "S805", "Incidents are contained")));
                im.Add(new KeyValuePair<string, string>("RS.MI-2", IL8NHelper._getstring(category, "S806", "Incidents are mitigated")));
                im.Add(new KeyValuePair<string, string>("RS.MI-3", IL8NHelper._getstring(category, "S807", "Newly identified vulnerabilities are mitigated or documented as accepted risks")));
                AddBorderParagraphsNist(newDoc, im);

                AddEmptyPara(newDoc);

                AddPara(newDoc, IL8NHelper._getstring(category, "S808", "As part of the assessment process, we reviewed our organization's response plan and recent response plan executions to ensure proper mitigation has been or will be performed."));
                AddEmptyPara(newDoc);

                Topic ra008 = null;

                if (SurveyHelper.GetTopicWithId(survey_nist_csf_respond, "RS008").Count > 0)
                {
                    ra008 = SurveyHelper.GetTopicWithId(survey_nist_csf_respond, "RS008")[0];
                }

                // RS008IdPassed, RS009_IdPassed and RS010_IdPassed hold the compensating control
                // results for RS.MI-1 to RS.MI-3. The trailing underscores keep the last two apart
                // from the RS.AN variables declared earlier in the same method.
                bool RS008IdPassed = false;
                bool RS009_IdPassed = false;
                bool RS010_IdPassed = false;

                NistIssueDetail nid17 = new NistIssueDetail();
                nid17.IssueType = NistIssueType.NotContained_RS_MI_1;
                List<string> NistIssueTypeNotContained_RS_MI_1kurlNames = new List<string>();
                List<string> NistIssueTypeNotContained_RS_MI_1FixDescriptions = new List<string>();
                RS008IdPassed = isNistIssueMitigated("NistIssueType.NotContained_RS_MI_1", survey_compensating_control_worksheet, ref nid17, ad, sa, surveys, ovb, null, null, NistIssueTypeNotContained_RS_MI_1kurlNames, NistIssueTypeNotContained_RS_MI_1FixDescriptions, null);

                NistIssueDetail nid18 = new NistIssueDetail();
                nid18.IssueType = NistIssueType.NotMitigated_RS_MI_2;
                List<string> NistIssueTypeNotMitigated_RS_MI_2kurlNames = new List<string>();
                List<string> NistIssueTypeNotMitigated_RS_MI_2FixDescriptions = new List<string>();
                RS009_IdPassed = isNistIssueMitigated("NistIssueType.NotMitigated_RS_MI_2", survey_compensating_control_worksheet, ref nid18, ad, sa, surveys, ovb, null, null, NistIssueTypeNotMitigated_RS_MI_2kurlNames, NistIssueTypeNotMitigated_RS_MI_2FixDescriptions, null);

                NistIssueDetail nid19 = new NistIssueDetail();
                nid19.IssueType = NistIssueType.NotMitigated_RS_MI_3;
                List<string> NistIssueTypeNotMitigated_RS_MI_3kurlNames = new List<string>();
                List<string> NistIssueTypeNotMitigated_RS_MI_3FixDescriptions = new List<string>();
                RS010_IdPassed = isNistIssueMitigated("NistIssueType.NotMitigated_RS_MI_3", survey_compensating_control_worksheet, ref nid19, ad, sa, surveys, ovb, null, null, NistIssueTypeNotMitigated_RS_MI_3kurlNames, NistIssueTypeNotMitigated_RS_MI_3FixDescriptions, null);

                // The labels come from keys S28 to S30 of the Respond worksheet category.
                // resultsRS008 receives them in RS.MI order for each mitigated issue, and
                // CreateRS008 builds the topic when RS008 is missing.
                List<string> resultsRS008 = new List<string>();

                string rs0011 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S28", "RS.MI-1: Incidents are contained");
                string rs0012 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S29", "RS.MI-2: Incidents are mitigated");
                string rs0013 = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S30", "RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks");

                if (RS008IdPassed) { resultsRS008.Add(rs0011); }
                if (RS009_IdPassed) { resultsRS008.Add(rs0012); }
                if (RS010_IdPassed) { resultsRS008.Add(rs0013); }

                AddEmptyPara(newDoc);

                if (ra008 != null)
                {
                    SurveyResults.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(newDoc, ra008, null, null, resultsRS008);
                }
                else
                {
                    SurveyResults.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(newDoc, RespondWorksheetBuilder.CreateRS008(), null, null, resultsRS008);
                }

                AddEmptyPara(newDoc);

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Improvements is the fourth Respond category. RS.IM-1 and RS.IM-2 read topics
                // RS009 and RS010, which are separate from the RS009IdPassed and RS010IdPassed
                // variables above.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S809", "Improvements (RS.IM)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S809", "Improvements (RS.IM)"), IL8NHelper._getstring(category, "S810", "Organizational response activities are improved by incorporating lessons learned from current and previous detection/response activities."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S811", "Lessons Learned"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.IM-1", IL8NHelper._getstring(category, "S812", "Response plans incorporate lessons learned"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS009", "Yes",
                    IL8NHelper._getstring(category, "S813", "Response plans incorporate lessons learned."),
                    IL8NHelper._getstring(category, "S815", "Response plans do not incorporate lessons learned."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S819", "Response Strategy Updates"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RS.IM-2", IL8NHelper._getstring(category, "S820", "Response strategies are updated"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_respond, "RS010", "Yes",
                    IL8NHelper._getstring(category, "S821", "Our response strategies were reviewed and updated within the past 90 days."),
                    IL8NHelper._getstring(category, "S823", "Our response strategies have not been reviewed and updated within the past 90 days."),
                    true, false, true, true, true, false, "");

                three++;

                // index becomes 7 for Recover, the last function section of the report.
                index++;
                two = 1;
                three = 1;

                OfficeWordAPIUtil.AddPageBreakH1(newDoc, NumDots(index, -1, -1) + IL8NHelper._getstring(category, "S827", "Recover (RC)"), "");
                OfficeWordAPIUtil.AddEmptyParagraph(newDoc, 3);

                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"));
                AddEmptyPara(newDoc);
                // The bordered box for the first Recover category uses the Recovery Planning title
                // from key S828.
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S828", "Recovery Planning (RC.RP)"), IL8NHelper._getstring(category, "S829", "Recovery processes and procedures are executed and maintained to ensure restoration of systems or assets affected by cybersecurity incidents."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S830", "Recovery Plan"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.RP-1", IL8NHelper._getstring(category, "S831", "Recovery plan is executed during or after a cybersecurity incident"));
                AddEmptyPara(newDoc);
                // RC001 reports whether a written recovery plan exists. RC001.A is added only when
                // RC001 passes, this time with an extra blank paragraph before it.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC001", "Yes",
                    IL8NHelper._getstring(category, "S832", "Our organization has a written recovery plan."),
                    IL8NHelper._getstring(category, "S834", "Our organization does not have a written recovery plan."),
                    true, false, true, true, true, false, "");

                if (TopicPassed(survey_nist_csf_recover, "RC001", "Yes"))
                {
                    AddEmptyPara(newDoc);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC001.A", "Yes",
                        IL8NHelper._getstring(category, "S836", "The recovery plan has been or will be executed during or after an incident."),
                        IL8NHelper._getstring(category, "S838", "The recovery plan has not been or may not be executed during or after an incident."),
                        true, false, true, true, true, false, "");
                }

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // RC.IM-1 and RC.IM-2 read RC002 and RC003. The Lessons Learned heading reuses key
                // S811 from RS.IM-1.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S842", "Improvements (RC.IM)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S842", "Improvements (RC.IM)"), IL8NHelper._getstring(category, "S843", "Recovery planning and processes are improved by incorporating lessons learned into future activities."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S811", "Lessons Learned"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.IM-1", IL8NHelper._getstring(category, "S845", "Recovery plans incorporate lessons learned"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC002", "Yes",
                    IL8NHelper._getstring(category, "S846", "Recovery plans incorporate lessons learned."),
                    IL8NHelper._getstring(category, "S848", "Recovery plans do not incorporate lessons learned."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S852", "Recovery Strategy Updates"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.IM-2", IL8NHelper._getstring(category, "S853", "Recovery strategies are updated"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC003", "Yes",
                    IL8NHelper._getstring(category, "S854", "Our recovery strategies were reviewed and updated within the past 90 days."),
                    IL8NHelper._getstring(category, "S856", "Our recovery strategies have not been reviewed and updated within the past 90 days."),
                    true, false, true, true, true, false, "");

                three++;

                two++;
                three = 1;

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                // Communications is the third Recover category. RC004 to RC006 answer RC.CO-1 to
                // RC.CO-3 and are the last content added before the document is saved.
                AddH2(newDoc, NumDots(index, two, -1) + IL8NHelper._getstring(category, "S860", "Communications (RC.CO)"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, IL8NHelper._getstring(category, "S860", "Communications (RC.CO)"), IL8NHelper._getstring(category, "S861", "Restoration activities are coordinated with internal and external parties (e.g. coordinating centers, Internet Service Providers, owners of attacking systems, victims, other CSIRTs, and vendors)."));
                AddEmptyPara(newDoc);

                AddEmptyPara(newDoc);
                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S862", "Public Relations"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.CO-1", IL8NHelper._getstring(category, "S863", "Public relations are managed"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC004", "Yes",
                    IL8NHelper._getstring(category, "S864", "As part of the recovery strategy, public relations are considered and managed."),
                    IL8NHelper._getstring(category, "S866", "As part of the recovery strategy, public relations are not considered and managed."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S870", "Reputation Repair"));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.CO-2", IL8NHelper._getstring(category, "S871", "Reputation is repaired after an incident "));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC005", "Yes",
                    IL8NHelper._getstring(category, "S872", "As part of the recovery strategy, a program is in place to repair reputation both internally and externally."),
                    IL8NHelper._getstring(category, "S874", "As part of the recovery strategy, a program is not in place to repair reputation both internally and externally."),
                    true, false, true, true, true, false, "");

                three++;

                AddEmptyPara(newDoc);
                AddH3(newDoc, NumDots(index, two, three) + IL8NHelper._getstring(category, "S878", "Recovery Activity Communication "));
                AddEmptyPara(newDoc);
                AddBorderParagraphNist(newDoc, "RC.CO-3", IL8NHelper._getstring(category, "S879", "Recovery activities are communicated to internal and external stakeholders as well as executive and management teams"));
                AddEmptyPara(newDoc);
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(newDoc, ad, sa, surveys, ovb, survey_nist_csf_recover, "RC006", "Yes",
                    IL8NHelper._getstring(category, "S880", "Recovery activities are communicated to internal and external stakeholders as well as executive and management teams."),
                    IL8NHelper._getstring(category, "S882", "Recovery activities are not communicated to internal and external stakeholders as well as executive and management teams."),
                    true, false, true, true, true, false, "");

                // On the normal path, the document is written to outStream only here. An exception
                // anywhere above skips this call, so in that case the stream receives nothing from
                // this method.
                newDoc.Save(outStream);
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged with their full text and not rethrown, so the caller sees
                // no error. The culture restore below still runs.
                ReportLogger.Log(ex.ToString());

            }

            // Puts back the culture captured at entry.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }
    }
}
