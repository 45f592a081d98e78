/*
 * Writes the "Evidence of HIPAA Policy Compliance" sections of a Word report, and keeps static
 * formatting values and flags shared across the partial class. For one HIPAA issue type,
 * AddIssueComplianceText may first write a bordered citation block. That block is either
 * caller-supplied text or the fixed contingency-plan citation built by
 * AddContingencyPlanBorderedText. It then writes one of three renderings: a mitigated statement, a
 * red "not implemented" statement or the compliant text. Each rendering lists exhibits and
 * comments drawn from the survey topic that matches the given topic id. The citation block is
 * always written before the status text, so it sits at the head of each section.
 */
using Independentsoft.Office.Word;
using MindFusion.Diagramming.Export.Visio;
using static NetworkAssessment.Issue;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using Newtonsoft.Json;
using MindFusion.Diagramming;

namespace NetworkAssessment.Reports.HIPAAComplianceReports {
    public partial class EvidenceOfCompliance {
        /// <summary>
        /// Static, so a single dictionary is shared by every report built in the process; it starts
        /// empty and keeps whatever entries other code adds.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();

        /// <summary>
        /// Public and static, so any change to this counter lasts for the life of the process
        /// unless other code resets it.
        /// </summary>
        public static int id = 1;
        /// <summary>
        /// Passed as the category to every IL8NHelper lookup in this file, together with a string
        /// id such as "S505" and an English text.
        /// </summary>
        private static string _category = "Evidence of HIPAA Policy Compliance";
        /// <summary>
        /// Formatting values shared by the partial class. The Word colors are built once, when the
        /// class is first used.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
        /// <summary>
        /// Both bitmaps are read from the project resources once, by the static initializer, and
        /// the same instances are handed to every caller.
        /// </summary>
        public static Bitmap imageSc = Resources.seccenter;
        public static Bitmap imageSv = Resources.wservices2;

        /// <summary>
        /// Count of spacing units placed between report sections, shared by the partial class.
        /// </summary>
        public static int _spacesBetweenSections = 3;

        /// <summary>
        /// These counters and flags are static, so a value set while building one report is still
        /// there for the next report in the same process unless it is reset.
        /// </summary>
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;
        /// <summary>
        /// Plain System.Drawing colors, as opposed to the Word colors above, for code that needs
        /// GDI colors.
        /// </summary>
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Each flag starts false and each string starts empty; all are public static and can be
        /// set from other parts of the partial class.
        /// </summary>
        public static bool hasDataCenter = false;

        public static bool hasDataCenterBA = false;
        public static bool sendeFax = false;

        public static bool sendeFaxBA = false;
        public static bool receiveeFax = false;

        public static bool receiveeFaxBA = false;
        public static string dataCenterInfo = string.Empty;

        public static string dataCenterCCWBA = string.Empty;
        public static string sendCCWBA = string.Empty;

        public static string receiveCCWBA = string.Empty;

        #region Utilities

        /// <summary>
        /// Writes one compliance section. First comes an optional bordered block, then a status
        /// paragraph, then "Exhibits:" with the attachment names of the matching topics, then
        /// "Comments:" with their notes. The status is chosen by checking mitigation first and
        /// unmitigated issues second; otherwise the section counts as compliant. mitigatedText and
        /// compliantText are printed as given, while the not-implemented text is a fixed localized
        /// string.
        /// </summary>
        private static void AddIssueComplianceText(WordDocument doc, Survey.Model.Survey currentSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, Issue.AG_HipaaIssueType type,
            string compliantText, string mitigatedText, string topicID, string borderedText = "", bool contingencyPlan = false,
            bool hipaaSection = true) {
            // The contingency-plan block takes precedence: when contingencyPlan is true,
            // borderedText and hipaaSection are ignored.
            if(contingencyPlan) {
                AddContingencyPlanBorderedText(doc);
            }
            else if(!string.IsNullOrEmpty(borderedText) & hipaaSection) {
                Paragraph hipaaSectionBorderParagraph = new Paragraph();
                Run hipaaLabelRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S505", "HIPAA Section(s): "), true, false, false);
                Run hipaaSectionBorderRun = OfficeWordAPIUtil.CreateRun(borderedText, false, false, false);
                hipaaSectionBorderParagraph.Add(hipaaLabelRun);
                hipaaSectionBorderParagraph.Add(hipaaSectionBorderRun);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>{ hipaaSectionBorderParagraph });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else if(!string.IsNullOrEmpty(borderedText)) {
                Paragraph hipaaSectionBorderParagraph = new Paragraph();
                Run hipaaSectionBorderRun = OfficeWordAPIUtil.CreateRun(borderedText, false, false, false);
                hipaaSectionBorderParagraph.Add(hipaaSectionBorderRun);
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>{ hipaaSectionBorderParagraph });
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The enum name of the issue type is the key GetMitigatedStrings is searched with
            // below. For a value with no defined name, Enum.GetName returns null.
            string hipaaIssueTypeStr = Enum.GetName(typeof(Issue.AG_HipaaIssueType), type);
            // A fresh detail holding only the issue type goes by ref to Issue.HasIssue, together
            // with a new empty Survey rather than currentSurvey. Its Title afterwards is the
            // second key passed to the issue check.
            AGHIPAAIssueDetail hipaaTitleDetail = new AGHIPAAIssueDetail();
            hipaaTitleDetail.IssueType = type;
            Issue.HasIssue(ref hipaaTitleDetail, new Survey.Model.Survey());

            // All the exhibit and comment loops below walk this list. If no topic matches topicID,
            // the headings are still written but nothing appears under them, not even the "No
            // exhibits"/"No comments" text.
            List<Survey.Model.Topic> topic = SurveyHelper.GetTopicOrFollowupTopicWithId(currentSurvey, topicID);

            string noExhibitsText = IL8NHelper._getstring(_category, "S513", "No exhibits available.");
            string noCommentsText = IL8NHelper._getstring(_category, "S514", "No comments available.");

            // Mitigation is tested first, so a type that is both mitigated and has an unmitigated
            // issue entry is still shown as mitigated.
            bool hasIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueList, ccwIssue, type, hipaaTitleDetail.Title);
            // True as soon as ccwIssue yields at least one mitigated string for this type name.
            bool isMitigated = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, hipaaIssueTypeStr).Count > 0;
            if(isMitigated) {
                OfficeWordAPIUtil.AddParagraph(doc, mitigatedText, HorizontalAlignmentType.Left, false, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S511", "* See Security Exception worksheet."), HorizontalAlignmentType.Left, false, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, true, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Exhibits are listed per topic. A topic whose attachments all have empty names
                // adds nothing, and each topic with no attachments adds its own "No exhibits
                // available." line, so two such topics give two lines.
                foreach(Survey.Model.Topic t in topic) {
                    if(t.Attachments.Count > 0) {
                        foreach(var a in t.Attachments) {
                            if(!string.IsNullOrEmpty(a.Name)) {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(), HorizontalAlignmentType.Left, true, false, false), 0, "");
                            }
                        }
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, false, true, false, "", true);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, true, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // One entry per topic: its note if it has one, otherwise an italic "No comments
                // available.".
                foreach(Survey.Model.Topic t in topic) {
                    if(!string.IsNullOrEmpty(t.Note)) {
                        OfficeWordAPIUtil.AddParagraph(doc, t.Note, HorizontalAlignmentType.Left, true, false, false, "", true);
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false, "", true);
                    }
                }
                // Two blank paragraphs close every branch, separating this section from the next.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else if(hasIssue) {
                // Every paragraph and list item in this branch is written with the "red" color
                // argument, marking the requirement as not implemented.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S512", "Our organization has not implemented this policy requirement."), HorizontalAlignmentType.Left, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach(Survey.Model.Topic t in topic) {
                    if(t.Attachments.Count > 0) {
                        foreach(var a in t.Attachments) {
                            if(!string.IsNullOrEmpty(a.Name)) {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(), HorizontalAlignmentType.Left, true, false, false), 0, "red");
                            }
                        }
                    }
                    else {
                        // Unlike the other two branches, this fallback line passes true for the
                        // bold argument as well as for italic.
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, true, true, false, "red", true);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, true, false, false, "red", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach(Survey.Model.Topic t in topic) {
                    if(!string.IsNullOrEmpty(t.Note)) {
                        OfficeWordAPIUtil.AddParagraph(doc, t.Note, HorizontalAlignmentType.Left, true, false, false, "red", true);
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false, "red", true);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else {
                // In the compliant branch the "Exhibits:" and "Comments:" headings are not bold,
                // whereas the other two branches make them bold.
                OfficeWordAPIUtil.AddParagraph(doc, compliantText, HorizontalAlignmentType.Left, false, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S508", "Exhibits:"), HorizontalAlignmentType.Left, false, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Same per-topic listing as the mitigated branch, without color.
                foreach(Survey.Model.Topic t in topic) {
                    if(t.Attachments.Count > 0) {
                        foreach(var a in t.Attachments) {
                            if(!string.IsNullOrEmpty(a.Name)) {
                                OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(a.Name.ToString(), HorizontalAlignmentType.Left, false, false, false), 0, "");
                            }
                        }
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraph(doc, noExhibitsText, HorizontalAlignmentType.Left, false, true, false, "", true);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S509", "Comments:"), HorizontalAlignmentType.Left, false, false, false, "", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach(Survey.Model.Topic t in topic) {
                    if(!string.IsNullOrEmpty(t.Note)) {
                        OfficeWordAPIUtil.AddParagraph(doc, t.Note, HorizontalAlignmentType.Left, false, false, false, "", true);
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraph(doc, noCommentsText, HorizontalAlignmentType.Left, false, true, false, "", true);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Writes the fixed §164.308(a)(7) citation as one bordered block: the labeled standard,
        /// the "(ii)" heading and items (A) to (E). A blank paragraph follows it, the same spacing
        /// the other bordered branches use.
        /// </summary>
        private static void AddContingencyPlanBorderedText(WordDocument doc) {
            #region 7i

            Paragraph par1_i = new Paragraph();
            Run r1_i = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S505", "HIPAA Section(s): "), true, false, false);
            // The section number is a literal in front of the localized description, so
            // translations change only the wording and never the citation.
            Run r2_i = OfficeWordAPIUtil.CreateRun($"§164.308(a)(7)(i): {IL8NHelper._getstring(_category, "S521", "Contingency plan - Establish (and implement as needed) policies and procedures for responding to an emergency or other occurrence (for example, fire, vandalism, system failure, and natural disaster) that damages systems that contain electronic protected health information.")}", false, false, false);
            par1_i.Add(r1_i);
            par1_i.Add(r2_i);

            Paragraph par3_ii = new Paragraph();
            Run r3_ii = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S575", "(ii) Implementation specifications:"), false, false, false);
            par3_ii.Add(r3_ii);

            Paragraph par4_A = new Paragraph();
            Run r4_A = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S576", "(A) Data backup plan (Required). Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information."), false, false, false);
            par4_A.Add(r4_A);

            Paragraph par5_B = new Paragraph();
            Run r5_B = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S577", "(B) Disaster recovery plan (Required). Establish (and implement as needed) procedures to restore any loss of data."), false, false, false);
            par5_B.Add(r5_B);

            Paragraph par6_C = new Paragraph();
            Run r6_C = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S578", "(C) Emergency mode operation plan (Required). Establish (and implement as needed) procedures to enable continuation of critical business processes for protection of the security of electronic protected health information while operating in emergency mode."), false, false, false);
            par6_C.Add(r6_C);

            Paragraph par7_D = new Paragraph();
            Run r7_D = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S579", "(D) Testing and revision procedures (Addressable). Implement procedures for periodic testing and revision of contingency plans."), false, false, false);
            par7_D.Add(r7_D);

            Paragraph par8_E = new Paragraph();
            Run r8_E = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S580", "(E) Applications and data criticality analysis (Addressable). Assess the relative criticality of specific applications and data in support of other contingency plan components."), false, false, false);
            par8_E.Add(r8_E);
            // The empty Paragraph objects between entries make blank lines inside the border. None
            // follows par8_E, so the border closes right after the last item.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc,
                new List<Paragraph>{
                    par1_i,
                    new Paragraph(),
                    par3_ii,
                    new Paragraph(),
                    par4_A,
                    new Paragraph(),
                    par5_B,
                    new Paragraph(),
                    par6_C,
                    new Paragraph(),
                    par7_D,
                    new Paragraph(),
                    par8_E,
                }
           );
            // Blank line after the border so that the status paragraph written by the caller does
            // not touch the block.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            #endregion
        }
        #endregion
    }
}
