/*
 * Helpers for a NIST evidence report that turn survey answers into Word content. Each writer finds
 * a topic in a survey by id with SurveyHelper.GetTopicWithId and uses only the first match. It
 * either compares the topic's response with an expected value or treats any non-empty response as
 * a pass. It then appends output text, notes, attachment names and auditor comments to the
 * document in the order of the Add calls, so that order is the printed layout. For a failed topic,
 * the topic id is mapped to a NIST issue code and type through two static dictionaries, and the
 * issue is checked against the Compensating Control Worksheet survey to decide between the plain
 * failure text and the worksheet reference. Bookmark helpers build every id from visible text
 * through SurveyResults.GetBookmarkId, so headings, table-of-contents entries and hyperlinks
 * connect only when built from the same text.
 */
using Independentsoft.Office.Word;
using Ionic.Zip;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Diagramming.WinForms;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Point = Independentsoft.Office.Drawing.Point;
using _Size = System.Drawing.Size;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport2
    {


        /// <summary>
        /// Builds the numbering prefix for a heading or table-of-contents entry, with a negative
        /// argument meaning the level is absent. NumDots(3, 2) gives "3.2 - " and NumDots(3) gives
        /// "3 - ". Each extra level is checked on its own, so NumDots(3, -1, 4) gives "3.4 - ".
        /// AddBookmarkHyperlinkNistReportModernization clears the deeper levels before calling this
        /// method to avoid that result.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string ret = $"{count}";
            if (count2 > -1)
            {
                ret += $".{count2}";
            }
            if (count3 > -1)
            {
                ret += $".{count3}";
            }

            ret += " - ";
            return ret;
        }

        /// <summary>
        /// Returns the first matching topic's response, or "" when no topic has the id or its
        /// response is null or empty. Callers never receive null.
        /// </summary>
        public string TopicResponse(
            Survey.Model.Survey survey,
            string topicId)
        {
            string topicResponse = "";

            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                if (
                    !string.IsNullOrEmpty(
                        SurveyHelper.GetTopicWithId(survey, topicId)[0].Response))
                {
                    topicResponse = SurveyHelper.GetTopicWithId(survey, topicId)[0].Response;
                }
            }

            return topicResponse;
        }

        /// <summary>
        /// A topic passes only when it exists, has a non-empty response, and that response equals
        /// passedTopicResponse under string.Equals. That comparison is ordinal and case-sensitive,
        /// so "Yes" does not match "yes". A missing topic or an empty answer always counts as
        /// failed.
        /// </summary>
        public bool TopicPassed(
            Survey.Model.Survey survey,
            string topicId,
            string passedTopicResponse)
        {
            Topic theTopic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }
            var passed = false;

            if (theTopic != null)
            {
                if (!string.IsNullOrEmpty(theTopic.Response))
                {
                    if (theTopic.Response.Equals(passedTopicResponse))
                    {
                        passed = true;
                    }
                }
            }

            return passed;
        }

        /// <summary>
        /// Returns the topic's note, or "" when the topic is missing or the note is null or empty,
        /// so callers can test the result with string.IsNullOrEmpty.
        /// </summary>
        public string TopicGetNote(
            Survey.Model.Survey survey,
            string topicId)
        {
            Topic theTopic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (theTopic != null)
            {
                if (!string.IsNullOrEmpty(theTopic.Note))
                {
                    return theTopic.Note;
                }
            }

            return "";
        }

        /// <summary>
        /// The main writer for one topic, with a bool for each optional block. On a pass it writes
        /// passedOutput, then attachment names, then the note, then a "See:" list of attachments,
        /// each only when its flag is set. On a fail it writes failedOutput, either with a
        /// Compensating Control Worksheet reference or as a plain or red-bold paragraph. It can
        /// then add the internal auditor note and a Risk Treatment Plan sentence. The blocks are
        /// written in this fixed order, and a blank paragraph separates them.
        /// </summary>
        public void TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(
            WordDocument doc,
            SQLite.Data.AssessmentData ad,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
            Openvas.OpenVasBuilder ovb,
            Survey.Model.Survey survey,
            string topicId,
            string passedTopicResponse,
            string passedOutput,
            string failedOutput,
            bool redBoldOnFail,
            bool attachmentFilenamesIncludeOnPassed,
            bool additionalNotesIncludeBelowPassedOutputOnPassed,
            bool seeIncludeOnPassed,
            bool internalAuditorCommentsIncludeOnFail,
            bool italicsSeeWorksheetOnPassed,
            string italicsSeeWorksheetOnPassedWs = null)
        {
            if (TopicPassed(survey, topicId, passedTopicResponse))
            {
                if (!string.IsNullOrEmpty(passedOutput))
                {
                    // AddParagraphPreserveNewlines is used here instead of AddPara, so line breaks
                    // inside passedOutput stay in the document.
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, passedOutput);
                    AddEmptyPara(doc);
                    // The italic worksheet reference is nested inside the passedOutput check. It
                    // needs both the flag and a worksheet name, and it never appears when
                    // passedOutput is empty.
                    if (italicsSeeWorksheetOnPassed && !string.IsNullOrEmpty(italicsSeeWorksheetOnPassedWs))
                    {
                        doc.Body.Add(
                            GetSpecialFormattingParagraphAddPeriod(
                                new List<string>()
                                {
                                    IL8N.IL8NHelper._getstring(category, "S293", "See the "),
                                    italicsSeeWorksheetOnPassedWs,
                                    IL8N.IL8NHelper._getstring(category, "S295", " for additional notes and reference material")
                                },
                                new List<string>()
                                {
                                    italicsSeeWorksheetOnPassedWs
                                },
                                new List<string>()
                                {
                                    IL8N.IL8NHelper._getstring(category, "S293", "See the "),
                                    italicsSeeWorksheetOnPassedWs,
                                    IL8N.IL8NHelper._getstring(category, "S295", " for additional notes and reference material")
                                },
                                new List<string>()
                                {
                                    ""
                                }));
                        AddEmptyPara(doc);
                    }
                }

                // Writes each attachment's name as a list paragraph with no heading. The trailing
                // blank paragraph is added only when at least one attachment exists, so a topic
                // with no attachments leaves no extra gap.
                if (attachmentFilenamesIncludeOnPassed)
                {
                    Topic theTopic = null;
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }

                    if (theTopic != null)
                    {
                        if (theTopic.Attachments != null)
                        {
                            if (theTopic.Attachments.Count > 0)
                            {
                                foreach (var a in theTopic.Attachments)
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc,
                                        OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(),
                                            HorizontalAlignmentType.Left));
                                }

                                AddEmptyPara(doc);
                            }
                        }
                    }
                }

                // The note goes below the passed output as a plain paragraph and is skipped when
                // TopicGetNote returns "".
                if (additionalNotesIncludeBelowPassedOutputOnPassed)
                {
                    string note = TopicGetNote(survey, topicId);
                    if (!string.IsNullOrEmpty(note))
                    {
                        AddPara(doc, note);
                        AddEmptyPara(doc);
                    }
                }

                // Writes the same attachment names as the block above, but under a "See:" line. It
                // has its own flag, so either list can be chosen on its own.
                if (seeIncludeOnPassed)
                {
                    Topic theTopic = null;
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }

                    if (theTopic != null)
                    {
                        if (theTopic.Attachments != null)
                        {
                            if (theTopic.Attachments.Count > 0)
                            {
                                AddPara(doc,
                                    IL8N.IL8NHelper._getstring(category, "S86", "See:"));
                                AddEmptyPara(doc);
                                foreach (var a in theTopic.Attachments)
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc,
                                        OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(),
                                            HorizontalAlignmentType.Left));
                                }

                                AddEmptyPara(doc);
                            }
                        }
                    }
                }
            }
            else
            {
                // The failure text and the compensating-control check run only when failedOutput
                // is non-empty. The auditor block below depends only on its own flag.
                if (!string.IsNullOrEmpty(failedOutput))
                {
                    // Takes the first survey titled "Compensating Control Worksheet".
                    // FirstOrDefault gives null when no such survey exists, and that null is
                    // passed on as the worksheet.
                    var ccws = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet")
                        .FirstOrDefault();

                    // The issue detail goes to the check by ref, so Issue.HasIssue can work on and
                    // update it. Only IssueType is set here, taken from the topic id.
                    var nid = new NetworkAssessment.Util.NistIssueDetail();
                    nid.IssueType = GetNistIssueTypeFromTopicId(topicId);

                    // These lists are filled by the issue check with detail text for detected and
                    // mitigated items. They are not read afterwards in this method.
                    List<String> badnessList = new List<String>();
                    List<String> goodnessList = new List<String>();

                    var failedTopicIssueId = GetNistIssueCodeIdFromTopicId(topicId);
                    var wasMitigatedByCcw = isNistIssueMitigated(failedTopicIssueId, ccws, ref nid, ad, sa, surveys, ovb,
                        null, null, badnessList, goodnessList);

                    // When isNistIssueMitigated returns true, the failure text gets a trailing "
                    // *". It is followed by a footnote-style sentence pointing to the Compensating
                    // Control Worksheet, and both are created with the "ccw" argument. Otherwise
                    // the text is written red-bold or plain, depending on redBoldOnFail.
                    if (wasMitigatedByCcw)
                    {
                        var para = OfficeWordAPIUtil.CreateParagraph(failedOutput + " *", HorizontalAlignmentType.Left,
                            true, false, false,"ccw");
                        doc.Body.Add(para);
                        AddEmptyPara(doc);

                        doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
                            {
                                IL8N.IL8NHelper._getstring(category, "S279", "* See "),
                                IL8N.IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet"),
                            },
                            new List<string>()
                            {
                                IL8N.IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet"),
                            },
                            new List<string>()
                            {
                                "",
                            },
                            new List<string>()
                            {
                                "",
                            },"ccw"));
                    }
                    else
                    {
                        if (redBoldOnFail)
                        {
                            AddParaRedBold(doc, failedOutput);
                        }
                        else
                        {
                            AddPara(doc, failedOutput);
                        }
                    }

                    // The blank paragraph is skipped when the auditor block follows, because that
                    // block starts with its own blank paragraph. This keeps a single gap either
                    // way.
                    if (!internalAuditorCommentsIncludeOnFail)
                    {
                        AddEmptyPara(doc);
                    }
                }

                // When the topic has a note, writes it in italics under an "Internal Auditor
                // Comments:" line. The Risk Treatment Plan sentence is then written whether or not
                // a note exists, and whether or not failedOutput was written.
                if (internalAuditorCommentsIncludeOnFail)
                {
                    Topic theTopic = null;
                    if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
                    {
                        theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
                    }

                    if (theTopic != null)
                    {
                        if (!string.IsNullOrEmpty(theTopic.Note))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc,
                                IL8N.IL8NHelper._getstring(category, "S41", "Internal Auditor Comments:"));
                            AddEmptyPara(doc);
                            AddParaItalics(doc, theTopic.Note);
                        }
                    }

                    AddEmptyPara(doc);

                    doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S42",
                            "The issue is noted in the "),
                        IL8N.IL8NHelper._getstring(category, "S11",
                            "Risk Treatment Plan")
                    },
                        new List<string>()
                        {
                            IL8N.IL8NHelper._getstring(category, "S11",
                                "Risk Treatment Plan")
                        },
                        new List<string>()
                        {
                            IL8N.IL8NHelper._getstring(category, "S42",
                                "The issue is noted in the "),
                            IL8N.IL8NHelper._getstring(category, "S11",
                                "Risk Treatment Plan")
                        },
                        new List<string>()
                        {
                            ""
                        }));

                    AddEmptyPara(doc);
                }
            }
        }

        /// <summary>
        /// Maps a survey topic id to its NIST issue type. It returns NistIssueTypeNotFound when the
        /// id is not a key of nistTopicIdsAndIssueTypeStringsDict.
        /// </summary>
        public static Issue.NistIssueType GetNistIssueTypeFromTopicId(string topicId)
        {
            if (nistTopicIdsAndIssueTypeStringsDict.ContainsKey(topicId))
            {
                return nistTopicIdsAndIssueTypesDict[topicId];
            }

            return Issue.NistIssueType.NistIssueTypeNotFound;
        }

        /// <summary>
        /// Maps a survey topic id to its issue code string, or "" when the id is unknown. An empty
        /// code makes isNistIssueMitigated return false at once.
        /// </summary>
        public static string GetNistIssueCodeIdFromTopicId(string topicId)
        {
            if (nistTopicIdsAndIssueTypeStringsDict.ContainsKey(topicId))
            {
                return nistTopicIdsAndIssueTypeStringsDict[topicId];
            }

            return "";
        }

        /// <summary>
        /// Returns true only when _sIssueId is non-empty, Issue.HasIssue reports the issue, and
        /// Issue.SetIssueDetectedAndMitigatedEntries leaves isMitigated false for this issue id in
        /// the compensating worksheet. It returns false in every other case, including an empty id
        /// and an issue that is not detected. The detail lists passed in are filled as a side
        /// effect of the two Issue calls.
        /// </summary>
        public static bool isNistIssueMitigated(string _sIssueId, Survey.Model.Survey compensatingWorksheet,
            ref NetworkAssessment.Util.NistIssueDetail nid, SQLite.Data.AssessmentData ad,
            SecurityAssessment sa, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb,
            List<NetworkAssessment.Util.IssueDetail> networkIssues, List<NetworkAssessment.Util.IssueDetail> securityIssues,
            List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails,
            NetworkAssessment.Util.NistIssueDetail oldIssueDetail = null)
        {
            var ret = false;

            if (!string.IsNullOrEmpty(_sIssueId))
            {
                // HasIssue receives nid by ref, along with the assessment data, surveys and the
                // OpenVAS builder. It writes item details into the two caller-supplied string
                // lists.
                var hasIssue = Issue.HasIssue(
                    ref nid, ad, sa, surveys,
                    ovb, null,
                    null,
                    badItemsDetailsWithoutMitigated,
                    mitigatedItemsDetails,
                    null,
                    true);

                // isMitigated starts equal to hasIssue and goes by ref to
                // SetIssueDetectedAndMitigatedEntries, which may change it. Reading it after the
                // call gives that method's result for this issue id.
                var isMitigated = hasIssue;

                Issue.SetIssueDetectedAndMitigatedEntries(
                    compensatingWorksheet,
                    _sIssueId,
                    ref isMitigated,
                    mitigatedItemsDetails, false);

                // Both conditions must hold. For example, hasIssue = true with isMitigated left
                // true gives false, and hasIssue = true with isMitigated set false gives true.
                if (hasIssue)
                {
                    if (!isMitigated)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Network version of the same check. It calls the three-argument HasIssue overload with a
        /// NetworkIssueDetail and a report parameter collection, instead of the survey and OpenVAS
        /// inputs. The true/false rule is the same as in isNistIssueMitigated.
        /// </summary>
        public static bool isNetworkIssueMitigated(string _sIssueId, Survey.Model.Survey compensatingWorksheet,
            ref NetworkAssessment.Util.NetworkIssueDetail nid, SQLite.Data.AssessmentData ad,
            Issue.ReportParameterCollection reportParameterCollection,
            SecurityAssessment sa, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb,
            List<NetworkAssessment.Util.IssueDetail> networkIssues, List<NetworkAssessment.Util.IssueDetail> securityIssues,
            List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails,
            NetworkAssessment.Util.NistIssueDetail oldIssueDetail = null)
        {
            var ret = false;

            if (!string.IsNullOrEmpty(_sIssueId))
            {
                // Only nid, ad and reportParameterCollection reach this overload. The
                // mitigated-details list is used only by the compensating worksheet call below.
                var hasIssue = Issue.HasIssue(
                    ref nid, ad, reportParameterCollection
                );

                var isMitigated = hasIssue;

                Issue.SetIssueDetectedAndMitigatedEntries(
                    compensatingWorksheet,
                    _sIssueId,
                    ref isMitigated,
                    mitigatedItemsDetails, false);

                if (hasIssue)
                {
                    if (!isMitigated)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Used for topics where any non-empty response counts as a pass. In that case it writes
        /// passedOutput, then each line of the response as a list item, then a bold "Additional
        /// Notes:" section and a bold "See:" attachment list when those exist. With a missing topic
        /// or empty response it hands off to the main writer's failed path.
        /// </summary>
        public void ResponseFilledMeansPassedOutputResponseListParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(
            WordDocument doc,
            SQLite.Data.AssessmentData ad,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
            Openvas.OpenVasBuilder ovb,
            Survey.Model.Survey survey,
            string topicId,
            string passedOutput,
            string failedOutput)
        {
            Topic theTopic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (theTopic != null && !string.IsNullOrEmpty(theTopic.Response))
            {
                if (!string.IsNullOrEmpty(passedOutput))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, passedOutput);
                }

                if (theTopic != null)
                {
                    if (!string.IsNullOrEmpty(theTopic.Response))
                    {
                        // Splits on "\n" only, with StringSplitOptions.None. "a\n\nb" therefore
                        // gives three list items with an empty middle one, and a "\r" from CRLF
                        // text stays at the end of each piece.
                        string[] theLines = theTopic.Response.Split(new[] { "\n" }, StringSplitOptions.None);
                        AddEmptyPara(doc);

                        foreach (var line in theLines)
                        {
                            OfficeWordAPIUtil.AddListParagraph(doc,
                                OfficeWordAPIUtil.CreateParagraph(line,
                                    HorizontalAlignmentType.Left));
                        }
                    }

                    if (!string.IsNullOrEmpty(theTopic.Note))
                    {
                        AddEmptyPara(doc);
                        AddParaBold(doc,
                            IL8N.IL8NHelper._getstring(category, "S587", "Additional Notes:"));
                        AddEmptyPara(doc);
                        string output = "";
                        output = theTopic.Note;
                        AddPara(doc, output);
                    }

                    if (theTopic.Attachments != null)
                    {
                        if (theTopic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddParaBold(doc,
                                IL8N.IL8NHelper._getstring(category, "S86", "See:"));
                            AddEmptyPara(doc);
                            foreach (var a in theTopic.Attachments)
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc,
                                    OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(),
                                        HorizontalAlignmentType.Left));
                            }
                        }
                    }
                }

                // One closing blank paragraph ends the passed output, whichever optional sections
                // were written.
                AddEmptyPara(doc);
            }
            else
            {
                AddEmptyPara(doc);
                // Here the topic is missing or its response is empty, so TopicPassed for the same
                // topic returns false whatever pelmevanTextTheyllNeverEnter holds, and only the
                // failed branch runs. The flags select red-bold failure text plus the auditor
                // comments block, and turn off all passed-only output.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(
                    doc,
                    ad,
                    sa,
                    surveys,
                    ovb,
                    survey,
                    topicId,
                    pelmevanTextTheyllNeverEnter,
                    "",
                    failedOutput,
                    true,
                    false,
                    false,
                    false,
                    true,
                    false,
                    "");
            }
        }

        /// <summary>
        /// Same as the list variant, except that the response is written as one plain paragraph
        /// instead of one list item per line. Line breaks then depend on how AddPara handles them.
        /// </summary>
        public void ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(
            WordDocument doc,
            SQLite.Data.AssessmentData ad,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
            Openvas.OpenVasBuilder ovb,
            Survey.Model.Survey survey,
            string topicId,
            string passedOutput,
            string failedOutput)
        {
            Topic theTopic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                theTopic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (theTopic != null && !string.IsNullOrEmpty(theTopic.Response))
            {
                if (!string.IsNullOrEmpty(passedOutput))
                {
                    AddEmptyPara(doc);
                    AddPara(doc, passedOutput);
                }

                if (theTopic != null)
                {
                    if (!string.IsNullOrEmpty(theTopic.Response))
                    {
                        AddEmptyPara(doc);
                        AddPara(doc, theTopic.Response);
                    }

                    if (!string.IsNullOrEmpty(theTopic.Note))
                    {
                        AddEmptyPara(doc);
                        AddParaBold(doc,
                            IL8N.IL8NHelper._getstring(category, "S587", "Additional Notes:"));
                        AddEmptyPara(doc);
                        string output = "";
                        output = theTopic.Note;
                        AddPara(doc, output);
                    }

                    if (theTopic.Attachments != null)
                    {
                        if (theTopic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddParaBold(doc,
                                IL8N.IL8NHelper._getstring(category, "S86", "See:"));
                            AddEmptyPara(doc);
                            foreach (var a in theTopic.Attachments)
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc,
                                    OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(),
                                        HorizontalAlignmentType.Left));
                            }
                        }
                    }
                }

                AddEmptyPara(doc);
            }
            else
            {
                AddEmptyPara(doc);
                // Same failed-path handoff and flags as in the list variant, so both variants
                // produce the same output for an unanswered topic.
                TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(
                    doc,
                    ad,
                    sa,
                    surveys,
                    ovb,
                    survey,
                    topicId,
                    pelmevanTextTheyllNeverEnter,
                    "",
                    failedOutput,
                    true,
                    false,
                    false,
                    false,
                    true,
                    false,
                    "");
            }
        }

        /// <summary>
        /// The bookmark goes just before the heading paragraph and takes its id from the same text.
        /// A hyperlink made by AddBookmarkHyperlink with that exact text can then reach the
        /// heading.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddH3(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// ": " is added before both the bookmark and the bold run, so the bookmark id comes from
        /// "Label: " and not from "Label". A link to this block must use the text with the colon
        /// and space.
        /// </summary>
        public static void AddBorderParagraphNist(WordDocument doc, string boldtext, string text)
        {
            boldtext += ": ";
            AddBM(doc, boldtext);

            ReportModernUtil.AddBorderedTextBlockNistReportModernization(doc,

                new List<Paragraph>()
                {
                    CreateBorderParagraphNist(boldtext, text),
                });
        }

        /// <summary>
        /// Writes several label/value lines in one bordered block, each label getting ": " added.
        /// Unlike the single-line version it creates no bookmarks, so these labels cannot be link
        /// targets.
        /// </summary>
        public static void AddBorderParagraphsNist(WordDocument doc,
            List<KeyValuePair<string, string>> boldtextAndTexts)
        {
            List<Paragraph> paras = new List<Paragraph>();
            foreach (var bTandT in boldtextAndTexts)
            {
                string boldtext = bTandT.Key + ": ";
                string text = bTandT.Value;
                paras.Add(CreateBorderParagraphNist(boldtext, text));
            }

            ReportModernUtil.AddBorderedTextBlockNistReportModernization(doc, paras);
        }

        /// <summary>
        /// The Add* wrappers differ only in which OfficeWordAPIUtil method they call, AddParagraph
        /// or AddParagraphRed, and in the three booleans passed after left alignment. All of them
        /// append to the end of the document body.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left,
                false, false, false);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left,
                false, true, false);
        }

        public static void AddParaRed(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left,
                false, false, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left,
                true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left,
                true, false, false);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left,
                false, false, true);
        }

        public static void AddParaUnderlineBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left,
                true, false, true);
        }

        /// <summary>
        /// Writes a blank paragraph, which the topic writers use as the spacer between blocks.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Builds the paragraph without adding it to the document: a bold run with the label,
        /// followed by a plain run with the value. The paragraph text colour is set, shading uses
        /// the Clear pattern, and spacing before and after is 2, which keeps lines close inside a
        /// bordered block.
        /// </summary>
        public static Paragraph CreateBorderParagraphNist(string boldtext, string text)
        {
            var ph = new Paragraph();

            var br = new Run(boldtext);
            br.Bold = Independentsoft.Office.ExtendedBoolean.True;
            var r = new Run(text);

            ph.Add(br);
            ph.Add(r);
            OfficeWordAPIUtil.ChangeParagraphTextColor(ph,
                new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            var paragraphShadingPattern = ShadingPattern.Clear;
            var paragraphBackgroundShading = new Shading(paragraphShadingPattern);
            ph.Shading = paragraphBackgroundShading;
            ph.Spacing = new Spacing();
            ph.Spacing.Before = 2;
            ph.Spacing.After = 2;

            return ph;
        }

        /// <summary>
        /// Records a table-of-contents entry instead of writing a link directly. The bookmark id is
        /// built from the numbering prefix plus the text, and section changes are detected against
        /// _ToCHelper.CurrentSection. For example, sectionNum 4, subSectionNum 2, thirdSectionNum 1
        /// at indent 1 has the third level cleared, giving the id text "4.2 - Title", which is
        /// stored as a sub entry.
        /// </summary>
        public static void AddBookmarkHyperlinkNistReportModernization(
            ref NistEoCToCHelper _ToCHelper,
            WordDocument doc
            , string nonBMText
            , string hyperlinkText
            , int indent
            , int sectionNum
            , int subSectionNum = -1
            , int thirdSectionNum = -1
        )
        {
            // The deeper numbers are cleared according to indent, so stray values cannot reach the
            // prefix. Indent 0 keeps only the section number, and indent 1 keeps section and
            // sub-section.
            if (indent < 2)
            {
                thirdSectionNum = -1;
            }

            if (indent < 1)
            {
                subSectionNum = -1;
            }

            var bmId = SurveyResults.GetBookmarkId(NumDots(sectionNum, subSectionNum, thirdSectionNum) + hyperlinkText);

            // When the section number differs from the helper's current section, the previous
            // section is finished before the new entry is recorded. Entries must therefore arrive
            // grouped by section, because returning to an earlier section number finishes the
            // current one again.
            if (!(sectionNum == _ToCHelper.CurrentSection))
            {
                _ToCHelper.FinishSection(doc);
            }

            // Indent 0 sets the section's main bookmark. Any other indent adds a sub entry with
            // the sub and third numbers already adjusted above.
            if (indent == 0)
            {
                _ToCHelper.SetMainBookMark(hyperlinkText, bmId, sectionNum);
            }
            else
            {
                _ToCHelper.AddSubBookMark(hyperlinkText, bmId, subSectionNum, thirdSectionNum);
            }
        }


        /// <summary>
        /// Unlike the modernized version, no numbering prefix is used here. The id comes from the
        /// plain hyperlinkText, so it matches bookmarks made by AddBM, AddH2 or AddH3 with the same
        /// text.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc
            , string nonBMText
            , string hyperlinkText
            , int indent
        )
        {
            var bmId = SurveyResults.GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmId, hyperlinkText
                , nonBMText, doc, indent);
        }

        //NA-121
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            // The bookmark id comes from the given text through SurveyResults.GetBookmarkId, the
            // same conversion the hyperlink helpers use, so link and target must be built from
            // identical strings.
            OfficeWordAPIUtil.AddBookmark(
                SurveyResults.GetBookmarkId(textToConvertForBMid)
                , doc
            );
        }
    }
}
