/*
 * Builds the per-topic paragraphs of a Word evidence-of-compliance report from survey answers,
 * plus the small paragraph, heading, bookmark and bordered-block helpers those sections use. The
 * main topic method checks whether a topic passed and then writes a chosen set of blocks: the
 * passed text, a worksheet reference, attachment names, notes and a "See:" list. On failure it
 * first asks isNistIssueMitigated whether the Compensating Control Worksheet covers the issue, and
 * only unmitigated failures get the red bold text. The three mitigation checks share one pattern:
 * detect the issue, then let the worksheet clear a copy of the detected flag. The two
 * response-driven methods treat a non-empty topic response as passing and otherwise hand off to
 * the main method's failure path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite;
using NetworkAssessment.Util;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.Openvas;
using System.Windows.Forms;
using MindFusion.Common;
using NLog;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport
    {

        /// <summary>
        /// Writes one topic's section into doc, driven by the flag parameters. The passed branch
        /// emits up to four blocks in a fixed order: passed output, bare attachment list, note, and
        /// a "See:" attachment list. The failed branch emits the failed output, then optionally the
        /// auditor comments and the Risk Treatment Plan sentence. The text the pass/fail decision
        /// compares against comes from passedTopicResponse through TopicPassed.
        /// </summary>
        public void TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, Survey.Model.Survey survey,
            String topicId, String passedTopicResponse,
            String passedOutput, String failedOutput, bool redBoldOnFail, bool attachmentFilenamesIncludeOnPassed,
            bool additionalNotesIncludeBelowPassedOutputOnPassed,
            bool seeIncludeOnPassed, bool internalAuditorCommentsIncludeOnFail,
            bool italicsSeeWorksheetOnPassed, string italicsSeeWorksheetOnPassedWs)
            {
            // Every block below is appended to doc.Body in call order, so reordering these
            // if-blocks reorders the report.
            if (TopicPassed(survey, topicId, passedTopicResponse))
            {
                if (!String.IsNullOrEmpty(passedOutput))
                {
                    // The newline-preserving add keeps multi-line passedOutput as separate lines
                    // rather than one run.
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, passedOutput, HorizontalAlignmentType.Left, false, false, false);
                    AddEmptyPara(doc);
                    // The worksheet reference is nested inside the passedOutput check. It is
                    // written only when passedOutput is non-empty, the flag is set and a worksheet
                    // name is supplied.
                    if (italicsSeeWorksheetOnPassed && !String.IsNullOrEmpty(italicsSeeWorksheetOnPassedWs))
                    {
                        // Builds the sentence "See the <worksheet> for additional notes and
                        // reference material" from three localized parts. The second list names
                        // only the worksheet as the part to format specially.
                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                            new List<string>
                            {
                                $"{IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S293", "See the ") }", $"{italicsSeeWorksheetOnPassedWs}", $"{IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S295", " for additional notes and reference material") }",
                            },
                            new List<string>
                            {
                                $"{italicsSeeWorksheetOnPassedWs}"
                            },
                            new List<string>
                            {
                                $"{IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S293", "See the ") }", $"{italicsSeeWorksheetOnPassedWs}", $"{IL8NHelper._getstring(EvidenceOfNistComplianceReport.category, "S295", " for additional notes and reference material") }",
                            },
                            new List<string>
                            {
                                ""
                            }
                            ));
                        AddEmptyPara(doc);
                    }
                }
                // This list has no heading of its own. The trailing empty paragraph is added only
                // when at least one attachment was listed.
                if (attachmentFilenamesIncludeOnPassed)
                {
                    Survey.Model.Topic topic = null;
                    // The topic lookup may return several matches; only the first is used, and a
                    // missing topic skips the block.
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }
                    if (topic != null)
                    {
                        if (topic.Attachments != null)
                        {
                            if(topic.Attachments.Count > 0)
                            {
                                foreach (Survey.Model.Attachment attachment in topic.Attachments)
                                {
                                    // Each attachment becomes a level-0 list paragraph holding
                                    // only its name, left-aligned with all three formatting flags
                                    // off.
                                    OfficeWordAPIUtil.AddListParagraph(doc, 
                                        OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(),
                                            HorizontalAlignmentType.Left, false, false, false), 0, "");
                                }
                                AddEmptyPara(doc);
                            }
                        }
                    }
                }
                // TopicGetNote supplies the note. Nothing is written for an empty or null note, so
                // no stray blank paragraph appears.
                if (additionalNotesIncludeBelowPassedOutputOnPassed)
                {
                    String note = TopicGetNote(survey, topicId);
                    if (!String.IsNullOrEmpty(note))
                    {

                        AddPara(doc, note);
                        AddEmptyPara(doc);
                    }
                }
                // Uses the same attachments as the earlier block but under a localized "See:"
                // heading. If both attachment flags are set, the names are listed twice.
                if (seeIncludeOnPassed)
                {
                    Survey.Model.Topic topic = null;
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }
                    if (topic != null)
                    {
                        if (topic.Attachments != null)
                        {
                            if (topic.Attachments.Count > 0)
                            {
                                AddPara(doc, IL8NHelper._getstring(category, "S86", "See:")); 
                                AddEmptyPara(doc);
                                foreach (Survey.Model.Attachment attachment in topic.Attachments)
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc, 
                                        OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(),
                                            HorizontalAlignmentType.Left, false, false, false), 0, "");
                                }
                                AddEmptyPara(doc);
                            }
                        }
                    }
                }
            }
            else
            {
                // The mitigation lookup and the failed text run only when failedOutput is
                // non-empty. The auditor block further down does not depend on it.
                if (!String.IsNullOrEmpty(failedOutput))
                {
                    // FirstOrDefault yields null when no survey has this title, and that null is
                    // passed straight into the mitigation check.
                    Survey.Model.Survey compensatingWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
                    // The issue detail starts with the type mapped from the topic id. It is passed
                    // by ref so HasIssue can fill or replace it.
                    NistIssueDetail nid = new NistIssueDetail();
                    nid.IssueType = GetNistIssueTypeFromTopicId(topicId);
                    List<String> badItemsDetailsWithoutMitigated = new List<String>();
                    List<String> mitigatedItemsDetails = new List<String>();
                    // An unmapped topic id gives an empty code, and isNistIssueMitigated then
                    // returns false without running detection.
                    String nistCode = GetNistIssueCodeIdFromTopicId(topicId);
                    // The two lists collect the item details HasIssue reports, split into
                    // unmitigated and mitigated items. The method only reads the boolean result
                    // here.
                    bool issueIsMitigated = isNistIssueMitigated(nistCode, compensatingWorksheet,
                        ref nid, ad, sa, surveys, ovb, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails);

                    if(issueIsMitigated)
                    {
                        // A mitigated failure is still printed, but with " *" appended and the
                        // "ccw" tag, pointing the reader to the footnote sentence that follows.
                        Paragraph para0 = OfficeWordAPIUtil.CreateParagraph(failedOutput + " *", HorizontalAlignmentType.Left, true, false, false, "ccw");
                        doc.Body.Add(para0);
                        AddEmptyPara(doc);
                        // Produces the footnote "* See Compensating Control Worksheet" with a
                        // period added. The worksheet title is the part singled out for special
                        // formatting.
                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                            new List<string>
                            {
                                $"{IL8NHelper._getstring(category, "S279", "* See ")}",
                                $"{IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")}",
                            },
                            new List<string>
                            {
                                $"{IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")}",
                            },
                            new List<string>
                            {
                                "",
                            },
                            new List<string>
                            {
                                "",
                            },
                            "ccw"
                            ));
                    }
                    else
                    {
                        // Only unmitigated failures reach here. redBoldOnFail picks between red
                        // bold and plain text.
                        if(redBoldOnFail)
                        {
                            AddParaRedBold(doc, failedOutput);
                        }
                        else
                        {
                            AddPara(doc, failedOutput);
                        }
                    }
                    // Skipped when the auditor block follows, because that block always starts
                    // with its own empty paragraph and a second one would double the gap.
                    if (!internalAuditorCommentsIncludeOnFail)
                    {
                        AddEmptyPara(doc);
                    }
                }
                // This block runs whenever the flag is set, even when failedOutput was empty and
                // nothing above was written.
                if(internalAuditorCommentsIncludeOnFail)
                {
                    Survey.Model.Topic topic = null;
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }
                    if (topic != null)
                    {
                        // The "Internal Auditor Comments:" heading and the italic note appear only
                        // for a non-empty topic note. The Risk Treatment Plan sentence below is
                        // written either way.
                        if (!String.IsNullOrEmpty(topic.Note))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S41", "Internal Auditor Comments:"));
                            AddEmptyPara(doc);
                            AddParaItalics(doc, topic.Note);
                        }
                    }
                    AddEmptyPara(doc);
                    // Writes "The issue is noted in the Risk Treatment Plan" with a period added.
                    // The plan name is the specially formatted part.
                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                        new List<string>
                        {
                            $"{IL8NHelper._getstring(category, "S42", "The issue is noted in the ")}",
                            $"{IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")}",
                        },
                        new List<string>
                        {
                            $"{IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")}",
                        },
                        new List<string>
                        {
                            $"{IL8NHelper._getstring(category, "S42", "The issue is noted in the ")}",
                            $"{IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")}",
                        },
                        new List<string>
                        {
                            "",
                        }
                        ));
                    AddEmptyPara(doc);
                }
            }
        }

        /// <summary>
        /// Maps a topic id to its NIST issue type. Ids absent from
        /// nistTopicIdsAndIssueTypeStringsDict fall back to NistIssueTypeNotFound instead of
        /// throwing.
        /// </summary>
        public static Issue.NistIssueType GetNistIssueTypeFromTopicId(String topicId)
        {
            if(nistTopicIdsAndIssueTypeStringsDict.ContainsKey(topicId))
            {
                return nistTopicIdsAndIssueTypesDict[topicId];
            }
            else
            {
                return Issue.NistIssueType.NistIssueTypeNotFound;
            }
        }

        /// <summary>
        /// Returns the NIST issue code for a topic id, or an empty string when the id is not in the
        /// map. Callers treat the empty code as "cannot be mitigated".
        /// </summary>
        public static String GetNistIssueCodeIdFromTopicId(String topicId)
        {
            if (nistTopicIdsAndIssueTypeStringsDict.ContainsKey(topicId))
            {
                return nistTopicIdsAndIssueTypeStringsDict[topicId];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reports true only when the issue is detected and the compensating worksheet then marks
        /// it mitigated. Example: HasIssue returns true and the worksheet clears the copied flag to
        /// false, so the result is true. If HasIssue returns false, the result is false whatever
        /// the worksheet says. An empty issue id also returns false.
        /// </summary>
        public static bool isNistIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet,
            ref NistIssueDetail nid,
            AssessmentData ad, SecurityAssessment sa,
            List<Survey.Model.Survey> surveys, OpenVasBuilder ovb,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues,
            List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails,
            NistIssueDetail oldIssueDetail = null
            )
        {
            bool issueIsMitigated = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {
                // Detection fills nid through ref and appends to the two detail lists supplied by
                // the caller, so those lists hold results after this call.
                bool hasIssue = Issue.HasIssue(ref nid, ad, sa, surveys, ovb,
                    null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, null, true);

                // The detected result is copied so the original stays available for the comparison
                // after the worksheet has had a chance to change the copy.
                bool hasIssueDetectedZN = hasIssue;
                // The worksheet can only flip the copied flag through ref. It also adds to
                // mitigatedItemsDetails, for this issue id.
                Issue.SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId,
                    ref hasIssueDetectedZN, mitigatedItemsDetails, false);

                // Both conditions are required: a detected issue whose flag was cleared by the
                // worksheet. A missing issue is never reported as mitigated.
                if (hasIssue) //first, if issue exists check if mitigated entry exists
                {
                    if (!hasIssueDetectedZN) //issue exists but mitigated is checked, so count as Passed
                    {
                        issueIsMitigated = true;
                    }
                }
            }
            return issueIsMitigated;
        }

        /// <summary>
        /// Same detect-then-clear rule as isNistIssueMitigated, but for network issues, using the
        /// HasIssue overload driven by assessment data and reportParameterCollection.
        /// </summary>
        public static bool isNetworkIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet,
            ref NetworkIssueDetail nid,
            AssessmentData ad, Issue.ReportParameterCollection reportParameterCollection,  SecurityAssessment sa,
            List<Survey.Model.Survey> surveys, OpenVasBuilder ovb,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues,
            List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails,
            NistIssueDetail oldIssueDetail = null
            )
        {
            bool issueIsMitigated = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {
                // This overload does not receive the detail lists; only the worksheet step below
                // adds to mitigatedItemsDetails.
                bool hasIssue = Issue.HasIssue(ref nid,
                    ad, reportParameterCollection, null, false, null);

                bool hasIssueDetectedZN = hasIssue;
                Issue.SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId,
                    ref hasIssueDetectedZN, mitigatedItemsDetails, false);

                if (hasIssue) //first, if issue exists check if mitigated entry exists
                {
                    if (!hasIssueDetectedZN) //issue exists but mitigated is checked, so count as Passed
                    {
                        issueIsMitigated = true;
                    }
                }
            }
            return issueIsMitigated;
        }

        /// <summary>
        /// Same detect-then-clear rule for security issues. Here detection also receives the
        /// internal OpenVAS scans and the Wi-Fi scans.
        /// </summary>
        public static bool isSecurityIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet,
            ref SecurityIssueDetail nid,
            AssessmentData ad, SecurityAssessment sa,
            Issue.ReportParameterCollection reportParameterCollection,
            List<WifiScan> wifiScans,
            List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<Openvas.OpenVas7.OpenVas7Scan> internalScans,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues,
            List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails,
            NistIssueDetail oldIssueDetail = null
            )
        {
            bool issueIsMitigated = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {
                // Detection for security issues draws on the scan data and the security assessment
                // rather than on the survey list.
                bool hasIssue = Issue.HasIssue(ref nid,
                    sa, reportParameterCollection,
                    ovb, internalScans, wifiScans, null, false, null, null);

                bool hasIssueDetectedZN = hasIssue;
                Issue.SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId,
                    ref hasIssueDetectedZN, mitigatedItemsDetails, false);

                if (hasIssue) //first, if issue exists check if mitigated entry exists
                {
                    if (!hasIssueDetectedZN) //issue exists but mitigated is checked, so count as Passed
                    {
                        issueIsMitigated = true;
                    }
                }
            }
            return issueIsMitigated;
        }

        /// <summary>
        /// Will hyperlink a bookmark from same document to a text.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, String nonBMText, String hyperlinkText, int indent)
        {
            // The bookmark id is derived from the visible hyperlink text. The link resolves only
            // if a bookmark was added elsewhere from the same text, for example by AddH2, AddH3 or
            // AddBM.
            String bmId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmId, hyperlinkText, nonBMText, doc, indent);
        }

        public static void AddBM(WordDocument doc, String textToConvertForBMid)
        {
            // Converts arbitrary text to a bookmark id with SurveyResults.GetBookmarkId, so equal
            // texts give the same target.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

        public static void AddH2(WordDocument doc, String text)
        {
            // The bookmark is placed just before the heading paragraph, so links built from the
            // heading text land on this heading.
            EvidenceOfNistComplianceReport.AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        public static void AddH3(WordDocument doc, String text)
        {
            // Same as AddH2 but with the "Heading 3" style.
            EvidenceOfNistComplianceReport.AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddBorderParagraphNist(WordDocument doc, String boldtext, String text)
        {
            // ": " is appended before the bookmark is made, so a link to this block must use the
            // label text with the colon and space included.
            boldtext += ": ";
            AddBM(doc, boldtext);
            List<Paragraph> paras = new List<Paragraph>();
            paras.Add(CreateBorderParagraphNist(boldtext, text));
            // Wraps the single labeled paragraph in a bordered text block.
            OfficeApiUtil.AddBorderedTextBlockNist(doc, paras);
        }

        public static void AddBorderParagraphsNist(WordDocument doc, List<KeyValuePair<string, string>> boldtextAndTexts)
        {
            // Unlike AddBorderParagraphNist, this adds no bookmarks. Each pair becomes one "key:
            // value" paragraph, and all of them share one bordered block in list order.
            List<Paragraph> paras = new List<Paragraph>();
            foreach(var boldtextAndText in boldtextAndTexts)
            {
                String textToAddForBold = boldtextAndText.Key + ": ";
                String textToAddForNonbold = boldtextAndText.Value;
                paras.Add(CreateBorderParagraphNist(textToAddForBold, textToAddForNonbold));
            }
            OfficeApiUtil.AddBorderedTextBlockNist(doc, paras);
        }

        public static void AddPara(WordDocument doc, String text)
        {
            // These helpers all left-align text. They differ only in the three formatting flags
            // and, for the red variants, in calling AddParagraphRed.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaItalics(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        public static void AddParaRed(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }
        public static void AddParaRedBold(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaUnderline(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineBold(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        public static Paragraph CreateBorderParagraphNist(string boldtext, string text)
        {
            // Builds a two-run paragraph, the label then the plain text, used inside the bordered
            // NIST blocks.
            Paragraph table_paragraph = new Paragraph();
            Run boldrun = new Run(boldtext);
            boldrun.Bold = default(global::Independentsoft.Office.ExtendedBoolean);
            Run normalrun = new Run(text);
            table_paragraph.Add(boldrun);
            table_paragraph.Add(normalrun);
            
            // The color, shading and spacing are set on the whole paragraph after both runs are
            // added, so they apply to the label and the text alike.
            OfficeWordAPIUtil.ChangeParagraphTextColor(table_paragraph, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));
            global::Independentsoft.Office.Word.ShadingPattern pattern = default(global::Independentsoft.Office.Word.ShadingPattern); 
            Shading shading = new Shading(pattern);
            table_paragraph.Shading = shading;
            table_paragraph.Spacing = new Spacing();
            // Spacing of 2 before and after keeps the paragraphs stacked closely inside one
            // bordered block.
            table_paragraph.Spacing.Before = 2;
            table_paragraph.Spacing.After = 2;
            return table_paragraph;
        }

        /// <summary>
        /// Treats any non-empty topic response as a pass and lists the response lines as bullets,
        /// then the notes and attachments. A missing topic or empty response goes to the main topic
        /// method with all pass-side flags off and red bold plus auditor comments on.
        /// </summary>
        public void ResponseFilledMeansPassedOutputResponseListParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, Survey.Model.Survey survey,
            String topicId, String passedOutput, String failedOutput)
        {
            Survey.Model.Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }
            // The response test decides the branch. The nested null and response checks below
            // repeat it and always hold inside this branch.
            if (topic != null && !String.IsNullOrEmpty(topic.Response))
            {
                // The passed text is optional; when present it comes before the response list,
                // preceded by an empty paragraph.
                if (!String.IsNullOrEmpty(passedOutput))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, passedOutput);
                }
                if (topic != null)
                {
                    if (!String.IsNullOrEmpty(topic.Response))
                    {
                        // Splits only on "\n" and keeps empty entries. For example, "a\n\nb"
                        // yields three list items "a", "" and "b", and any "\r" stays at the end
                        // of its token.
                        String[] tokens = topic.Response.Split(new[] { "\n" }, StringSplitOptions.None);
                        AddEmptyPara(doc);
                        foreach (String token in tokens)
                        {
                            OfficeWordAPIUtil.AddListParagraph(doc, 
                                OfficeWordAPIUtil.CreateParagraph(token,
                                    HorizontalAlignmentType.Left, false, false, false), 0, "");
                        }
                    }
                    // Notes get a bold localized "Additional Notes:" heading, unlike the plain
                    // note paragraph the main method writes.
                    if (!String.IsNullOrEmpty(topic.Note))
                    {
                        AddEmptyPara(doc);
                        AddParaBold(doc, IL8NHelper._getstring(category, "S587", "Additional Notes:"));
                        AddEmptyPara(doc);
                        String notes = "";
                        notes = topic.Note;
                        AddPara(doc, notes);
                    }
                    // Attachments are listed under a bold "See:" heading as level-0 list items,
                    // only when there is at least one.
                    if (topic.Attachments != null)
                    {
                        if (topic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddParaBold(doc, IL8NHelper._getstring(category, "S86", "See:")); 
                            AddEmptyPara(doc);
                            foreach (Survey.Model.Attachment attachment in topic.Attachments)
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, 
                                    OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(),
                                        HorizontalAlignmentType.Left, false, false, false), 0, "");
                            }
                        }
                    }
                }
                // One closing empty paragraph separates this section from whatever the caller adds
                // next.
                AddEmptyPara(doc);
            }
            else
            {
                AddEmptyPara(doc);
                // passedOutput is "" here, so the pass branch would write nothing. The failed text
                // is shown red bold, followed by the auditor comments and the Risk Treatment Plan
                // sentence.
                this.TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(doc, ad, sa, surveys, ovb, survey, topicId, EvidenceOfNistComplianceReport.pelmevanTextTheyllNeverEnter,
                "", failedOutput, true, false, false, false, true, false, "");
            }
        }
        /// <summary>
        /// Same flow as the list variant, except that the response goes into one paragraph instead
        /// of being split into list items.
        /// </summary>
        public void ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, Survey.Model.Survey survey,
            String topicId, String passedOutput, String failedOutput)
        {
            Survey.Model.Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }
            if (topic != null && !String.IsNullOrEmpty(topic.Response))
            {
                if (!String.IsNullOrEmpty(passedOutput))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, passedOutput);
                }
                if (topic != null)
                {
                    if (!String.IsNullOrEmpty(topic.Response))
                    {
                        AddEmptyPara(doc);
                        // The whole response is passed to AddPara as one string, not split at
                        // "\n".
                        AddPara(doc, topic.Response);
                    }
                    if (!String.IsNullOrEmpty(topic.Note))
                    {
                        AddEmptyPara(doc);
                        AddParaBold(doc, IL8NHelper._getstring(category, "S587", "Additional Notes:"));
                        AddEmptyPara(doc);
                        String notes = "";
                        notes = topic.Note;
                        AddPara(doc, notes);
                    }
                    if (topic.Attachments != null)
                    {
                        if (topic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddParaBold(doc, IL8NHelper._getstring(category, "S86", "See:"));
                            AddEmptyPara(doc);
                            foreach (Survey.Model.Attachment attachment in topic.Attachments)
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, 
                                    OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(),
                                        HorizontalAlignmentType.Left, false, false, false), 0, "");
                            }
                        }
                    }
                }
                AddEmptyPara(doc);
            }
            else
            {
                AddEmptyPara(doc);
                // The same failure hand-off as the list variant: red bold failed text, auditor
                // comments, and no pass-side blocks.
                this.TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(doc, ad, sa, surveys, ovb, survey, topicId, EvidenceOfNistComplianceReport.pelmevanTextTheyllNeverEnter,
                "", failedOutput, true, false, false, false, true, false, "");
            }
        }
    }
}
