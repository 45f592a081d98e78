/*
 * Builds parts of the GDPR Evidence Of Compliance Word report with the Independentsoft Word
 * library. Small helpers add styled paragraphs or set run formatting, one method builds a shaded
 * block of evidence codes, one writes the numbered, hyperlinked table of contents, and one builds
 * a compensating-control footnote. Visible text is looked up through IL8NHelper under the shared
 * category, with a key and an English default. The static color, underline and run fields at the
 * bottom are shared by every caller, so RedBoldOn and UnderlineOn attach the same objects to each
 * run they change.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Independentsoft.Office;
using System.Drawing;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// Category name passed to every IL8NHelper._getstring call here. It must be initialized
        /// before redRun, which uses it. Static initializers run in textual order within this file,
        /// and this field comes first.
        /// </summary>
        private static string category = "GDPR Evidence Of Compliance";

        /// <summary>
        /// Adds a left-aligned paragraph through OfficeWordAPIUtil.AddParagraphRed. The true flag
        /// is the first of its three style flags.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Despite the name, this only applies the document's "Heading 2" style, so the look
        /// depends on how that style is defined.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Sets the run's color to the shared redRunContentColor instance and turns bold on. It
        /// returns the same run so the call can wrap a constructor or be chained with UnderlineOn.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }

        /// <summary>
        /// Assigns the shared single-underline object and returns the same run for chaining.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Builds one paragraph holding every evidence code as a separate bold run with a line
        /// break between them. The whole paragraph is recolored, given a solid background fill, and
        /// spaced apart from its neighbours. An empty list still yields a shaded, spaced paragraph
        /// with no text.
        /// </summary>
        public static Paragraph CreateBorderParagraph(List<string> evidenceCode)
        {
            Paragraph paragraph = new Paragraph();
            // count is decremented before the check, so only the last code gets no carriage
            // return. For example, with three codes count becomes 2, 1, 0, so breaks follow the
            // first two codes only.
            var count = evidenceCode.Count;
            foreach (string code in evidenceCode)
            {
                count--;
                Run run = new Run(code);
                run.Bold = ExtendedBoolean.True;
                if (count > 0) run.AddCarriageReturn();
                paragraph.Add(run);
            }
            // Recolors every run already added, after the loop, so the bold runs all end up in the
            // color OfficeWordAPIUtil.SetColor returns.
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            // A Clear shading pattern lets BackgroundColor show as a solid fill behind the text.
            ShadingPattern pattern = ShadingPattern.Clear;
            Shading shade = new Shading(pattern);
            shade.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shade;
            // A new Spacing object is required before Before and After can be set. The space after
            // (240) is twice the space before (120), in the library's spacing units.
            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;
            return paragraph;
        }

        /// <summary>
        /// Writes the table of contents as hyperlinks to named bookmarks, then adds a page break. A
        /// link only resolves if the document contains a bookmark with the name given as the first
        /// argument. sectionCount numbers the top-level entries. Each sectionCountN restarts at 1
        /// for the sub-entries under one parent. Sub-entries pass 1 as the trailing argument, and
        /// their label becomes "parent.child - ".
        /// </summary>
        public static void TableOfContents(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            var sectionCount = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicableLaw", IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("DataProtectionOfficer", IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RepresentativeOfController", IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PrinciplesRelating", IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), sectionCount.ToString() + " - ", doc); sectionCount++;

            // A parent entry does not advance sectionCount. The last sub-entry under it does, so
            // both "5 - " and "5.1 - " share the number 5.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PersonalData", IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), sectionCount.ToString() + " - ", doc);
            var sectionCount1 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("AutomatedScanForPersonalData", IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"), sectionCount.ToString() + "." + sectionCount1.ToString() + " - ", doc, 1); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ChildConsent", IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialCategoriesOfPersonalData", IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyPolicyReview", IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), sectionCount.ToString() + " - ", doc); sectionCount++;

            OfficeWordAPIUtil.AddHyperlinkToBookmark("ProcessorOrSubprocessor", IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"), sectionCount.ToString() + " - ", doc); sectionCount++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ImplementationOfControls", IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"), sectionCount.ToString() + " - ", doc); sectionCount++;

            OfficeWordAPIUtil.AddHyperlinkToBookmark("InformationSecurityPolicies", IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), sectionCount.ToString() + " - ", doc); sectionCount++;
            // Parent 12. Its five sub-entries run from 12.1 to 12.5. The last one (Teleworking)
            // advances sectionCount instead of sectionCount2.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("OrganisationOfInformation", IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), sectionCount.ToString() + " - ", doc);
            var sectionCount2 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RelevantAuthorities", IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES"), sectionCount.ToString() + "." + sectionCount2.ToString() + " - ", doc, 1); sectionCount2++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialInterestGroups", IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS"), sectionCount.ToString() + "." + sectionCount2.ToString() + " - ", doc, 1); sectionCount2++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ProjectManagement", IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT"), sectionCount.ToString() + "." + sectionCount2.ToString() + " - ", doc, 1); sectionCount2++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceManagement", IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"), sectionCount.ToString() + "." + sectionCount2.ToString() + " - ", doc, 1); sectionCount2++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Teleworking", IL8NHelper._getstring(category, "S408", "TELEWORKING"), sectionCount.ToString() + "." + sectionCount2.ToString() + " - ", doc, 1); sectionCount++;

            // Parent 13 with sub-entries 13.1 to 13.6. The counter pattern is the same as for
            // section 12.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("UserAccessManagement", IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), sectionCount.ToString() + " - ", doc);
            var sectionCount3 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("TerminatedUsers", IL8NHelper._getstring(category, "S103", "TERMINATED USERS"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount3++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("InactiveUsers", IL8NHelper._getstring(category, "S105", "INACTIVE USERS"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount3++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityGroups", IL8NHelper._getstring(category, "S107", "SECURITY GROUPS"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount3++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("GenericAccounts", IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount3++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PasswordManagement", IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount3++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("UtilityPrograms", IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"), sectionCount.ToString() + "." + sectionCount3.ToString() + " - ", doc, 1); sectionCount++;

            // Parent 14. Its two sub-entries use the literal suffixes ".1" and ".2" instead of a
            // counter.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("PhysicalAndEnvironment", IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), sectionCount.ToString() + " - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("FacilityWalkthrough", IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"), sectionCount.ToString() + ".1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ScreenLockSettings", IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"), sectionCount.ToString() + ".2 - ", doc, 1); sectionCount++;

            // Parent 15 with sub-entries 15.1 to 15.8. The final entry advances to section 16.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("OperationsSecurity", IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), sectionCount.ToString() + " - ", doc);
            var sectionCount4 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicationList", IL8NHelper._getstring(category, "S134", "APPLICATION LIST"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("OutboundWebFiltering", IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointSecurity", IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("CorporateBackup", IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointBackup", IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("LoggingAndMonitoring", IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ClockSynchronisation", IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount4++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("TechnicalVulnerabilityManagement", IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT"), sectionCount.ToString() + "." + sectionCount4.ToString() + " - ", doc, 1); sectionCount++;

            OfficeWordAPIUtil.AddHyperlinkToBookmark("CommunicationSecurity", IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), sectionCount.ToString() + " - ", doc);
            var sectionCount5 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkControls", IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"), sectionCount.ToString() + "." + sectionCount5.ToString() + " - ", doc, 1); sectionCount5++;
            // For a workgroup survey, the segregation entry is omitted and section 16 lists only
            // 16.1. sectionCount is advanced outside the if, so section 17 keeps its number either
            // way.
            if (!surveyHelper.isWorkGroup)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SegregationInNetworks", IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"), sectionCount.ToString() + "." + sectionCount5.ToString() + " - ", doc, 1);
            }
            sectionCount++;

            // Final section, 17. Its single sub-entry uses sectionCount6 without incrementing it,
            // and nothing follows it before the page break.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemAcquisition", IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), sectionCount.ToString() + " - ", doc);
            var sectionCount6 = 1;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalApplicationSecurity", IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"), sectionCount.ToString() + "." + sectionCount6.ToString() + " - ", doc, 1);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds a footnote paragraph that points the reader to a section of the Compensating
        /// Control Worksheet. For example, starCount 2 and section "12.3" yield superscript "**"
        /// followed by " See the Compensating Control Worksheet section 12.3.".
        /// </summary>
        public static Paragraph CCWFootNote(int starCount, string section)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            Run starReturn = new Run();
            // Adds one asterisk per count. A starCount of zero or less leaves the superscript run
            // empty.
            for (int count = 0; count < starCount; count++)
            {
                starReturn.AddText("*");
            }
            starReturn.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
            Run seeRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S341", " See the "), false, false, false);
            // Only this run passes true as the third CreateRun flag, so the worksheet name is
            // styled differently from the surrounding text.
            Run ccwRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
            // The word " section " is concatenated literally rather than looked up through
            // IL8NHelper. The section argument is inserted unchanged.
            Run sectionRun = OfficeWordAPIUtil.CreateRun(" section " + section, false, false, false);
            Run endRun = OfficeWordAPIUtil.CreateRun(".", false, false, false);
            // The runs are added in reading order: stars, lead-in text, worksheet name, section
            // number, closing period.
            paragraph.Add(starReturn);
            paragraph.Add(seeRun);
            paragraph.Add(ccwRun);
            paragraph.Add(sectionRun);
            paragraph.Add(endRun);
            return paragraph;
        }

        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// One color object shared by every run that RedBoldOn touches. It is constructed with no
        /// arguments here, and the color it shows depends on whatever value it holds when the
        /// document is saved.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Single shared underline object that UnderlineOn assigns to each run.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        /// <summary>
        /// Static single-period runs, created once and shared by every caller of this class.
        /// </summary>
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Pre-built run holding the localized word for "RED" in red. It is created once, so later
        /// language changes do not affect its text.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");

    }
}
