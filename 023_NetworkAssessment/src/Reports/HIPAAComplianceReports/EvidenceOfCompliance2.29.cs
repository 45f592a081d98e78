/*
 * Appends the compliance-evidence part for one HIPAA requirement to a Word document and holds
 * shared static styling values and flag enums used by the report. AddIssueComplianceText first
 * writes an optional bordered header block, a fixed contingency-plan block or plain bordered text.
 * It then classifies the requirement as mitigated, unmitigated issue or compliant, using the CCW
 * issue list and the detected issue list. The chosen branch writes a status paragraph, then an
 * "Exhibits" list built from the attachment names of the matching survey topics, then a "Comments"
 * list built from their notes. Localized strings come from IL8NHelper._getstring with the
 * _category value, a key and fallback text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word;

using IndependentsoftWord = Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Starts empty. As a public static Dictionary it is shared by every caller in the process,
        /// and nothing here synchronizes access to it.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();




        /// <summary>
        /// Word colors wrap System.Drawing colors or a named color. They are built once at type
        /// initialization and shared by every paragraph that uses them.
        /// </summary>
        public static IndependentsoftWord.Color _gray65 = new IndependentsoftWord.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static IndependentsoftWord.Color _black = new IndependentsoftWord.Color(System.Drawing.Color.Black);
        public static IndependentsoftWord.Color hyperLinkColor = new IndependentsoftWord.Color("Blue");
        public static IndependentsoftWord.Color _disabled = new IndependentsoftWord.Color(System.Drawing.Color.FromArgb(153, 153, 153));



        /// <summary>
        /// Bitmaps are loaded from embedded resources once, when the type initializes, and the same
        /// instances are shared by all reports built in the process.
        /// </summary>
        public static Bitmap imageSc = NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = NetworkAssessment.Properties.Resources.wservices2;

        public static string _defaultFontName = "Calibri";

        public static int _spacesBetweenSections = 3;

        /// <summary>
        /// Mutable static report state. The percentage starts at -1 rather than 0, and nothing in
        /// this part resets these fields between reports.
        /// </summary>
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;

        /// <summary>
        /// Static flags and a counter for endpoint security results. They are public and static, so
        /// values written during one report remain visible to any later code in the same process.
        /// </summary>
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;



        /// <summary>
        /// These are System.Drawing colors, unlike the IndependentsoftWord.Color fields above, so
        /// they must be wrapped before they are passed where a Word color is expected.
        /// </summary>
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        /// <summary>
        /// A value type, so assigning it or reading it from a List indexer yields a copy. Setting a
        /// property on that copy does not change the stored element. Every member is a string that
        /// defaults to null.
        /// </summary>
        public struct SectionUserStruct
        {
            public string userId { get; set; }
            public string accoutType { get; set; }
            public string accessLevel { get; set; }
            public string accountAccess { get; set; }
            public string accountName { get; set; }
            public string accountUsername { get; set; }
            public string categoryId { get; set; }
            public string loginTime { get; set; }
            public string nameString { get; set; }
        }




        /// <summary>
        /// Static toggles and matching text for data center and fax business-associate details. The
        /// strings start as string.Empty, not null.
        /// </summary>
        public static bool hasDataCenter = false;
        public static bool hasDataCenterBA = false;
        public static bool sendeFaxBA = false;
        public static bool receiveeFaxBA = false;


        /// <summary>
        /// Initialized to string.Empty so that string operations on them do not meet null before
        /// they are assigned.
        /// </summary>
        public static string dataCenterInfo = string.Empty;
        public static string dataCenterCCWBA = string.Empty;
        public static string sendCCWBA = string.Empty;
        public static string receiveCCWBA = string.Empty;

        /// <summary>
        /// The underlying type is uint because GenericRead (0x80000000) is outside the range of
        /// int. Every member is a single bit, so rights combine with bitwise OR and are tested with
        /// AND.
        /// </summary>
        [Flags]
        public enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,
            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000,
        }

        /// <summary>
        /// Single-bit inheritance flags that combine with bitwise OR. The type is private, so only
        /// code in this class can use it.
        /// </summary>
        [Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 0x01,
            ContainerInheritAce = 0x02,
            NoPropagateInheritAce = 0x04,
            InheritOnlyAce = 0x08,
            InheritedAce = 0x10,
        }
        /// <summary>
        /// Marked [Flags], but AccessAllowed is 0. HasFlag(AccessAllowed) is therefore true for
        /// every value, and an allowed entry has to be found by comparing for equality instead.
        /// </summary>
        [Flags]
        private enum AceType : int
        {
            AccessAllowed = 0x00,
            AccessDenied = 0x01,
            Audit = 0x02
        }

        /// <summary>
        /// Adds the issue compliance text
        /// </summary>
        /// <param name="doc">document doc</param>
        /// <param name="currentSurvey">the current survey</param>
        /// <param name="ccwIssue">issue list</param>
        /// <param name="issueList">the current issue list</param>
        /// <param name="type">hipaa issue type</param>
        /// <param name="compliantText">value for no issues found</param>
        /// <param name="mitigatedText">value to show when issues found - Mitigated show * compensating controls</param>
        /// <param name="topicID">the relative topic id</param>
        /// <param name="borderedText">whether we open with bordered text of not (blank for no, string to show)</param>
        private static void AddIssueComplianceText(Independentsoft.Office.Word.WordDocument doc,
                                                        Survey.Model.Survey currentSurvey,
                                                        List<HIPAAIssueUtil.HIPAACCW> ccwIssue,
                                                        List<IssueDetail> issueList,
                                                        Issue.AG_HipaaIssueType type,
                                                        string compliantText,
                                                        string mitigatedText,
                                                        string topicID,
                                                        string borderedText = "",
                                                        bool contingencyPlan = false,
                                                        bool hipaaSection = true)
        {
            // The contingency-plan block takes precedence. When contingencyPlan is true,
            // borderedText and hipaaSection are ignored, and the fixed §164.308(a)(7) text is
            // written instead.
            if (contingencyPlan)
            {
                AddContingencyPlanBorderedText(doc);
            }
            else
            {
                // The non-short-circuit & evaluates both operands, and both are bools, so the
                // result is the same as with &&. With text present and hipaaSection true, the text
                // follows a "HIPAA Section(s): " label run in the same paragraph.
                if (!string.IsNullOrEmpty(borderedText) & hipaaSection == true)
                {
                    Paragraph paragraphHIPAASection = new Paragraph();
                    Run runHIPAAText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S505", "HIPAA Section(s): "), true, false, false);
                    Run runBorderedText = OfficeWordAPIUtil.CreateRun(borderedText, false, false, false);

                    paragraphHIPAASection.Add(runHIPAAText);
                    paragraphHIPAASection.Add(runBorderedText);

                    OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { paragraphHIPAASection });

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else if (!string.IsNullOrEmpty(borderedText))
                {
                    // Text is given but hipaaSection is false, so the bordered block holds only
                    // the text with no label. An empty or null borderedText writes no block and no
                    // trailing empty paragraph.
                    Paragraph paragraphBorderedText = new Paragraph();
                    Run runBorderedText = OfficeWordAPIUtil.CreateRun(borderedText, false, false, false);

                    paragraphBorderedText.Add(runBorderedText);

                    OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { paragraphBorderedText });

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

                


            // Enum.GetName converts the issue type to its member name. The CCW mitigation lookup
            // below matches on that name, not on the enum value.
            String strHipaaType = Enum.GetName(typeof(Issue.AG_HipaaIssueType), type);
            // Before the call, this issue record carries only the type. It is passed by ref to
            // HasIssue with a newly constructed, blank Survey rather than currentSurvey, and its
            // Title is then used for title-based matching on the next call.
            AGHIPAAIssueDetail currentIssue = new AGHIPAAIssueDetail();
            currentIssue.IssueType = type;
            Issue.HasIssue(ref currentIssue, new global::NetworkAssessment.Survey.Model.Survey());

            // Every status branch below iterates this list twice, once for exhibits and once for
            // comments. If it is empty, the "Exhibits:" and "Comments:" headings are written with
            // nothing under them.
            List<NetworkAssessment.Survey.Model.Topic> topics = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(currentSurvey, topicID);
            String noExhibitsText = IL8NHelper._getstring(_category, "S513", "No exhibits available.");
            String noCommentsText = IL8NHelper._getstring(_category, "S514", "No comments available.");

            // True when the requirement has an unmitigated issue, matched by type or by the title
            // taken from currentIssue.
            bool isIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueList, ccwIssue, type, currentIssue.Title);
            // Any mitigated string recorded against this type name in the CCW list counts as
            // mitigated.
            bool isMitigate = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, strHipaaType).Count > 0;

            // Mitigation is checked before issues. If isMitigate and isIssue are both true, the
            // mitigated text is written and none of the red "not implemented" output appears.
            if (isMitigate)
            {
                OfficeWordAPIUtil.AddParagraph(doc, mitigatedText, HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S511", "* See Security Exception worksheet."), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // For each topic, every named attachment becomes one list item. A topic with no
                // attachments adds one "No exhibits available." line. A topic whose attachments
                // all have empty names adds nothing at all.
                foreach (Survey.Model.Topic topic in topics)
                {
                    if (topic.Attachments.Count > 0)
                    {
                        foreach (Survey.Model.Attachment attachment in topic.Attachments)
                        {
                            // Attachments whose names are null or empty are skipped silently and
                            // do not trigger the no-exhibits text.
                            if (!string.IsNullOrEmpty(attachment.Name))
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(), HorizontalAlignmentType.Left, true, false, false), 0, "");
                            }
                        }
                    }
                    else
                    {
                        // This placeholder is written once for each topic without attachments, so
                        // three such topics produce three identical lines.
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, false, true, false);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Comments get one paragraph per topic: its note when present, otherwise the "No
                // comments available." text.
                foreach (Survey.Model.Topic topic in topics)
                {
                    if (!string.IsNullOrEmpty(topic.Note))
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, topic.Note, HorizontalAlignmentType.Left, true, false, false);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false);
                    }
                }


                // Two empty paragraphs separate this requirement from whatever the caller writes
                // next. The same spacing closes the other two branches.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else if (isIssue)
            {
                // Unmitigated branch. It follows the same structure as the mitigated branch, but
                // every paragraph is passed the "red" color. It replaces the caller's mitigated or
                // compliant text with a fixed localized "not implemented" statement.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S512", "Our organization has not implemented this policy requirement."), HorizontalAlignmentType.Left, true, false, false, "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, true, false, false, "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The attachment and note loops repeat the mitigated branch's rules, including
                // silently skipping unnamed attachments. Only the style flags and the color
                // argument differ.
                foreach (Survey.Model.Topic topic in topics)
                {
                    if (topic.Attachments.Count > 0)
                    {
                        foreach (Survey.Model.Attachment attachment in topic.Attachments)
                        {
                            if (!string.IsNullOrEmpty(attachment.Name))
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(), HorizontalAlignmentType.Left, true, false, false), 0, "red");
                            }
                        }
                    }
                    else
                    {
                        // Here the placeholder is passed true for the first two style flags, while
                        // the other branches pass false, true. It is also colored red.
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, true, true, false, "red");
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, true, false, false, "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (Survey.Model.Topic topic in topics)
                {
                    if (!string.IsNullOrEmpty(topic.Note))
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, topic.Note, HorizontalAlignmentType.Left, true, false, false, "red");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false, "red");
                    }
                }


                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                // Compliant branch. It writes the caller's compliantText and then the same
                // exhibits and comments sections, with headings and items passed false for every
                // style flag and no color argument.
                OfficeWordAPIUtil.AddParagraph(doc, compliantText, HorizontalAlignmentType.Left, false, false, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);



                // The Exhibits and Comments headings in this branch are passed false for every
                // style flag, unlike the other branches, which pass true for the first flag.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (Survey.Model.Topic topic in topics)
                {
                    if (topic.Attachments.Count > 0)
                    {
                        foreach (Survey.Model.Attachment attachment in topic.Attachments)
                        {
                            if (!string.IsNullOrEmpty(attachment.Name))
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(attachment.Name.ToString(), HorizontalAlignmentType.Left, false, false, false), 0, "");
                            }
                        }
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, false, true, false);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (Survey.Model.Topic topic in topics)
                {
                    if (!string.IsNullOrEmpty(topic.Note))
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, topic.Note, HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false);
                    }
                }

                // Keeps the same two-paragraph gap as the other branches, so the spacing between
                // requirements does not depend on their status.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }



        }

        /// <summary>
        /// Writes the fixed §164.308(a)(7) contingency-plan text as one bordered block, followed by
        /// one empty paragraph.
        /// </summary>
        private static void AddContingencyPlanBorderedText(Independentsoft.Office.Word.WordDocument doc)
        {
            Paragraph paragraphHIPAASection = new Paragraph();
            Run runHIPAAText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S505", "HIPAA Section(s): "), true, false, false);
            // The section reference "§164.308(a)(7)(i): " is concatenated outside the localized
            // string, so it stays the same in every language. Only the description after it is
            // looked up by key.
            Run runBorderedText = OfficeWordAPIUtil.CreateRun("§164.308(a)(7)(i): " + IL8NHelper._getstring(_category, "S521", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information."), false, false, false);

            
            // Each implementation-specification line, (ii) and (A) to (E), gets its own single-run
            // paragraph so that each appears on its own line inside the block.
            Run innerBorderedText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S575", "(ii) Implementation specifications:"), false, false, false);
            Paragraph paragraphBorderedText2 = new Paragraph();
            paragraphBorderedText2.Add(innerBorderedText);

            Run innerBorderedText2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S576", "(A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information."), false, false, false);
            Paragraph paragraphBorderedText3 = new Paragraph();
            paragraphBorderedText3.Add(innerBorderedText2);

            Run innerBorderedText3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S577", "(B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data."), false, false, false);
            Paragraph paragraphBorderedText4 = new Paragraph();
            paragraphBorderedText4.Add(innerBorderedText3);

            Run innerBorderedText4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S578", "(C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode."), false, false, false);
            Paragraph paragraphBorderedText5 = new Paragraph();
            paragraphBorderedText5.Add(innerBorderedText4);

            Run innerBorderedText5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S579", "(D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans."), false, false, false);
            Paragraph paragraphBorderedText6 = new Paragraph();
            paragraphBorderedText6.Add(innerBorderedText5);

            Run innerBorderedText6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S580", "(E) Applications and data criticality analysis (Addressable). Assess the relative criticality of specific applications and data in support of other contingency plan components."), false, false, false);
            Paragraph paragraphBorderedText7 = new Paragraph();
            paragraphBorderedText7.Add(innerBorderedText6);

            paragraphHIPAASection.Add(runHIPAAText);
            paragraphHIPAASection.Add(runBorderedText);

            // The list holds 13 paragraphs: the labeled section paragraph and six specification
            // paragraphs, separated by six empty paragraphs that create blank lines inside the
            // border. The block is drawn by ReportModernUtil, not by the
            // OfficeWordAPIUtil.AddBorderedTextBlock used for ordinary bordered text.
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { paragraphHIPAASection,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText2,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText3,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText4,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText5,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText6,
                                                                                                    new Paragraph(),
                                                                                                    paragraphBorderedText7});

            // This empty paragraph after the block matches the one written after the other
            // bordered blocks, so the status text starts at the same distance whichever header was
            // used.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }
}
