/*
 * Builds the outbound security Word report from a SecurityAssessment and a list of Wi-Fi scans,
 * and writes it to a stream or returns it as a byte array. GenerateAssessmentDocumentBytes wraps
 * the caller's template in a per-call variables object and hands off to
 * GenerateAssessmentDocument. That method sets the thread culture and page layout, adds headers,
 * the cover page and a table of contents, then appends up to five numbered sections, each enabled
 * through the custom report template. The System Leakage and System Controls sections look up open
 * ports per computer and name them through the static protocolCommonNames map, which is loaded
 * once while empty. The table of contents and the body apply the same inclusion checks in the same
 * order, so link numbers match heading numbers and bookmark names.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using System;
using System.IO;
using Independentsoft.Office.Word.Collections;
using Independentsoft.Office.Word.Sdt;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using static NetworkAssessment.Reports.Util.ChartsAndGraphs;
using System.Collections.Generic;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;
using Independentsoft.Office.Word.TextProperties;
using Independentsoft.Office.Word.ComplexFieldCharacters;
using Independentsoft.Office.Word.Fields;
using System.Linq;
using MindFusion.Drawing;
using System.Xml.Linq;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using System.Collections.ObjectModel;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
// For IL8N
using NetworkAssessment.IL8N;
using Color = System.Drawing.Color;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Document = Independentsoft.Office.Word.Document;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Static report builder: every method is static, and per-report settings travel in an
    /// OutBoundSecurityReport2Variables instance rather than in fields of this class.
    /// </summary>
    public class OutBoundSecurityReport2
    {
        /// <summary>
        /// Category key for every IL8NHelper lookup in this class; each lookup pairs it with an "S"
        /// key and an English fallback string.
        /// </summary>
        public const string _category = "InternalVulnerabilitiesDetail";
        /// <summary>
        /// Maps "port / transport" strings such as "445 / TCP" to display names. It is shared by
        /// all report runs and is filled by LoadProtocolCommonNames only while it has no entries.
        /// Keys must match the wantedPorts strings exactly, including the spaces around the slash.
        /// </summary>
        public static Dictionary<string, string> protocolCommonNames = new Dictionary<string, string>();
        /// <summary>
        /// WordprocessingML main namespace URI, held as an XNamespace for building Word XML element
        /// names.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Settings for one report run. GenerateAssessmentDocumentBytes creates one instance per
        /// call, and it is passed down to each section helper that needs the style or the template.
        /// </summary>
        public class OutBoundSecurityReport2Variables
        {
            /// <summary>
            /// Assigned at the start of GenerateAssessmentDocument, before anything reads it, and
            /// then adjusted there (portrait, header padding, prepared-by fields, report name).
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Template handed to every CustomReportHelperNA call to decide which sections are
            /// included and to override titles and body text; it stays null when the caller passes
            /// no template.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Hex colour default, replaced by the style's alternate row colour as soon as
            /// GenerateAssessmentDocument starts.
            /// </summary>
            public string alternateRowColor = "FFFFDC";
        }
        /// <summary>
        /// Entry point that returns the finished .docx as bytes. Exceptions raised inside
        /// GenerateAssessmentDocument's try block are caught there, so this method returns whatever
        /// reached the stream: an empty array if the failure came before Save. Failures before that
        /// try, such as a null reportStyle, still propagate to the caller.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment securityAssessment, List<WifiScan> wifiScans, CustomReportTemplate passedCustomReportTemplate = null)
        {
            OutBoundSecurityReport2Variables outBoundSecurityReport2Variables = new OutBoundSecurityReport2Variables();
            outBoundSecurityReport2Variables.customReportTemplate = passedCustomReportTemplate;
            // In-memory target for Save; ToArray below copies the whole buffer regardless of the
            // stream position.
            MemoryStream outStream = new System.IO.MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, securityAssessment, wifiScans, outBoundSecurityReport2Variables);
            return outStream.ToArray();
        }


        /// <summary>
        /// Assembles the whole document in a fixed order: style and culture, page setup, headers,
        /// cover page, table of contents, then the Summary, System Leakage, System Controls, User
        /// Controls and Wireless Access sections, each only when the template includes it. The
        /// document is saved to outStream only if every step succeeds. The thread culture is
        /// swapped for the report's culture during generation and put back afterwards.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, List<WifiScan> wifiScans, OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            // The style must be stored first because every later step, including the alternate row
            // colour on the next line, reads it from the variables object.
            OutBoundSecurityReport2Variables._reportStyle = reportStyle;
            OutBoundSecurityReport2Variables.alternateRowColor = OutBoundSecurityReport2Variables._reportStyle.GetAlternateRowColor();

            // Saved so the caller's culture can be restored after generation, whether it succeeded
            // or an exception was caught.
            var saveCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // The culture drives the formatting of numbers turned into text by ToString and
                // the sort order of SSIDs in the wireless table. An empty culture falls back to
                // en-US; an unknown culture name throws inside the try, so nothing is saved.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // Make sure to use Letter
                OutBoundSecurityReport2Variables._reportStyle.IsLandscape = false;
                OutBoundSecurityReport2Variables._reportStyle.HeaderPadding = 81;

                // Helper instances built from the theme; the document content below is produced
                // through static calls.
                OfficeWordAPIUtil docUtil = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // New empty Word document that all later steps append to in order, so call order
                // equals page order.
                WordDocument assessmentDoc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                // Single section using the shared margins and the style's portrait page size,
                // which agrees with IsLandscape being forced to false above.
                Section sectn = new Section();
                sectn.PageMargins = margins;
                sectn.PageSize = OutBoundSecurityReport2Variables._reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = sectn;
                // Heading and body styles come from the report-modernization style set; the
                // "Heading 1" and "Heading 3" names used later must exist in it.
                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // First header and footer pass uses the localized default titles; it is repeated
                // further down once the template overrides have been resolved.
                OutBoundSecurityReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, IL8NHelper._getstring(_category, "S1", "Outbound Security Report"), IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT"), reportStyle, theme, "");
                // Null or empty prepared-by and prepared-for values are normalized to an empty
                // string so later code never reads null from them.
                if (string.IsNullOrEmpty(OutBoundSecurityReport2Variables._reportStyle.PreparedBy)) OutBoundSecurityReport2Variables._reportStyle.PreparedBy = "";
                if (string.IsNullOrEmpty(OutBoundSecurityReport2Variables._reportStyle.PreparedFor)) OutBoundSecurityReport2Variables._reportStyle.PreparedFor = "";

                // Localized defaults, each replaced just below by the template's text for the
                // matching fixed section name when the template supplies one.
                string headerText = IL8NHelper._getstring(_category, "S1", "Outbound Security Report");
                string subHeaderText = IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT");
                string reportNameText = IL8NHelper._getstring(_category, "S1", "Outbound Security Report");
                string coverPageText = IL8NHelper._getstring(_category, "S3", "Security Assessment");
                // Section names such as "Header Title" and "Cover Page Title" are fixed keys that
                // must match entries in the custom report template.
                headerText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, sectionName: "Header Title", originalText: IL8NHelper._getstring(_category, "S1", "Outbound Security Report"));
                subHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, sectionName: "Header Assessment Text", originalText: IL8NHelper._getstring(_category, "S2", "SECURITY ASSESSMENT"));
                reportNameText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, sectionName: "Cover Page Title", originalText: IL8NHelper._getstring(_category, "S1", "Outbound Security Report"));
                coverPageText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, sectionName: "Cover Page Assessment Text", originalText: IL8NHelper._getstring(_category, "S3", "Security Assessment"));
                // Second header and footer pass with the resolved, possibly customized, texts.
                OutBoundSecurityReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, headerText, subHeaderText, reportStyle, theme, "");

                // Cover text comes first and the report title second in this list, which is
                // assigned just before the cover table is added.
                OutBoundSecurityReport2Variables._reportStyle.ReportName = new List<string> { coverPageText, reportNameText };
                OutBoundSecurityReport2Variables._reportStyle.AddCoverTable(assessmentDoc);

                // The table of contents starts on the page after the cover.
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                // Helpers from Compliance report
                if (protocolCommonNames.Count < 1)
                    LoadProtocolCommonNames();

                // Like the protocol map above, the URL common-name and URL category tables are
                // static and loaded only while empty, so later report runs reuse what the first
                // run loaded.
                if (ComplianceHelper.urlCommonNames.Count < 1)
                    ComplianceHelper.LoadUrlCommonNames();

                // Categories are loaded for the SA survey module, the same module passed to the
                // User Controls table below.
                if (ComplianceHelper.urlCategories.Count < 1)
                    ComplianceHelper.LoadUrlCategories(Survey.Model.Survey.InFormModule.SA);

                // Written before any section exists; it only adds hyperlinks to bookmark names
                // that the section code below creates under the same conditions.
                TableOfContents(assessmentDoc, wifiScans, OutBoundSecurityReport2Variables);

                // True when at least one scan was supplied. A null wifiScans list throws here, and
                // the catch below then skips saving.
                bool hasWirelessAccess = false;
                if (wifiScans.Count > 0)
                    hasWirelessAccess = true;

                // Heading number for the next emitted section, incremented only when a section is
                // written. If System Leakage is excluded, for example, System Controls is headed
                // "2 - System Controls", matching the TOC counter, which skips the same way.
                int _currentSection = 1;
                
                // Each section follows the same pattern: bookmark, numbered Heading 1 with the
                // custom or localized title, spacer paragraph, content, then a page break.
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Summary"))
                {
                    string tempHeadingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S6", "Summary"));
                    // The bookmark is placed before the heading so the TOC link lands on the
                    // heading; the name "Summary" must equal the TOC link target.
                    OfficeWordAPIUtil.AddBookmark("Summary", assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, _currentSection + " - " + tempHeadingTitle, "Heading 1");
                    _currentSection++;
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // Uses the overload without caller text, so the body text comes from the
                    // template or the localized default.
                    AddSummaryTable(assessmentDoc, data, OutBoundSecurityReport2Variables);

                    // Page break after the section so the next one starts on a fresh page; any
                    // trailing break left at the end is trimmed before saving.
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }

                // Bookmark "SystemLeakage" pairs with the same name in TableOfContents.
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage"))
                {

                    string tempHeadingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S7", "System Leakage"));
                    OfficeWordAPIUtil.AddBookmark("SystemLeakage", assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, _currentSection + " - " + tempHeadingTitle, "Heading 1");
                    _currentSection++;
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // Adds the intro and up to three port tables, each gated by its own
                    // sub-section name in the template.
                    AddSystemLeakageSection(assessmentDoc, data, OutBoundSecurityReport2Variables);

                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }

                // Bookmark "SystemControls" pairs with the same name in TableOfContents.
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls"))
                {

                    string tempHeadingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S8", "System Controls"));
                    OfficeWordAPIUtil.AddBookmark("SystemControls", assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, _currentSection + " - " + tempHeadingTitle, "Heading 1");
                    _currentSection++;
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // Adds the six-port analysis table that marks protocols as unrestricted or
                    // partially restricted.
                    AddSystemControlsSection(assessmentDoc, data, OutBoundSecurityReport2Variables);

                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }

                // Unlike the sections above, no page break follows; the Wireless Access section
                // adds its own break before its heading, so nothing is inserted when that section
                // is skipped.
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls"))
                {
                    string tempHeadingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls", IL8NHelper._getstring(_category, "S9", "User Controls"));
                    OfficeWordAPIUtil.AddBookmark("UserControls", assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, _currentSection + " - " + tempHeadingTitle, "Heading 1");
                    _currentSection++;
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // The table is built by the shared compliance helper from the same data and
                    // style, then appended here.
                    Table UserControlsTable = ComplianceHelper.AddUserControlsSectionReportModernization(assessmentDoc, data, OutBoundSecurityReport2Variables._reportStyle, Survey.Model.Survey.InFormModule.SA,
                        OutBoundSecurityReport2Variables);
                    assessmentDoc.Body.Add(UserControlsTable);
                }

                // The title is resolved whenever the section is included, but the heading and
                // table appear only when scans exist; the TOC applies the same two checks.
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access"))
                {
                    string tempHeadingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S10", "Wireless Access"));
                    if (hasWirelessAccess)
                    {
                        // Break placed before the heading because User Controls left none after
                        // its table.
                        OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                        OfficeWordAPIUtil.AddBookmark("WirelessAccess", assessmentDoc);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, _currentSection + " - " + tempHeadingTitle, "Heading 1");
                        _currentSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                        AddWirelessSection(assessmentDoc, wifiScans, OutBoundSecurityReport2Variables);

                    }
                }

                // Removes trailing page breaks or empty paragraphs left by the last emitted
                // section, for example the break after Summary when it is the only section.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);

                // Only reached when every step above succeeded; otherwise outStream receives
                // nothing.
                assessmentDoc.Save(outStream);
            }
            catch (Exception ce)
            {
                // Failures are written to the console and not rethrown, so callers see an empty or
                // unwritten stream rather than an exception.
                System.Console.WriteLine(ce.ToString());
            }
            // Restores the caller's culture; placed after the try/catch so it runs on both the
            // normal and the caught-exception paths.
            System.Threading.Thread.CurrentThread.CurrentCulture = saveCulture;

        }
        // REport Modernization Table of Content
        public static void TableOfContents(WordDocument doc, List<WifiScan> wifiScans,
            OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            // Writes the table of contents as numbered hyperlinks to the section bookmarks, using
            // the same inclusion checks and order as GenerateAssessmentDocument so that entry n
            // links to the section headed n. The counter starts at 1 and advances only for entries
            // actually written.
            int _currentHypLinkNum = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S5", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Both branches list the same entries; the modernized helper takes the number as an
            // int, while the other helper takes a "n - " prefix string matching the "n - Title"
            // heading format.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Summary"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S6", "Summary"));
                    // The first argument is the bookmark name; it must equal the name passed to
                    // AddBookmark for that section.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", tempSectionTitle, _currentHypLinkNum, doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S7", "System Leakage"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SystemLeakage", tempSectionTitle, _currentHypLinkNum, doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S8", "System Controls"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SystemControls", tempSectionTitle, _currentHypLinkNum, doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls", IL8NHelper._getstring(_category, "S9", "User Controls"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UserControls", tempSectionTitle, _currentHypLinkNum, doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S10", "Wireless Access"));
                    // Repeats the body's check that at least one scan exists, so no link points to
                    // a Wireless Access bookmark that was never created.
                    bool hasWirelessAccess = false;
                    if (wifiScans.Count > 0)
                    {
                        hasWirelessAccess = true;
                    }
                    if (hasWirelessAccess)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WirelessAccess", tempSectionTitle, _currentHypLinkNum, doc);
                        _currentHypLinkNum++;
                    }
                }

                // The first section starts on the page after the table of contents.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Summary"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S6", "Summary"));
                    // Produces entries such as "1 - Summary", the same text layout as the section
                    // heading.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", tempSectionTitle, _currentHypLinkNum.ToString() + " - ", doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S7", "System Leakage"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemLeakage", tempSectionTitle, _currentHypLinkNum.ToString() + " - ", doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S8", "System Controls"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemControls", tempSectionTitle, _currentHypLinkNum.ToString() + " - ", doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "User Controls", IL8NHelper._getstring(_category, "S9", "User Controls"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UserControls", tempSectionTitle, _currentHypLinkNum.ToString() + " - ", doc);
                    _currentHypLinkNum++;
                }
                if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access"))
                {
                    string tempSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S10", "Wireless Access"));
                    bool hasWirelessAccess = false;
                    if (wifiScans.Count > 0)
                    {
                        hasWirelessAccess = true;
                    }
                    if (hasWirelessAccess)
                    {
                        // Wireless entry written only when scans exist, mirroring the body.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("WirelessAccess", tempSectionTitle, _currentHypLinkNum.ToString() + " - ", doc);
                        _currentHypLinkNum++;
                    }
                }
                // Same trailing page break as the modernized branch.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Convenience overload that passes null text, so the summary paragraph comes from the
        /// template or the localized default.
        /// </summary>
        public static void AddSummaryTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            AddSummaryTable(assessmentDoc, securityAssessment, null, OutBoundSecurityReport2Variables);
        }
        /// <summary>
        /// Writes an intro paragraph, then a two-column table in four groups (assessment, system
        /// leakage, system controls, user controls). Each group has a bold header row with a blank
        /// value cell, followed by indented "# ..." count rows filled from the assessment's summary
        /// fields.
        /// </summary>
        public static void AddSummaryTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, string summaryText,
            OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            // Only accepts string summary text until we get complete test results
            if (summaryText != null)
            {
                // Caller-supplied text is added as a single paragraph, while the default path
                // below uses the newline-preserving helper.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, summaryText, HorizontalAlignmentType.Start, false, false, false);
            }
            else
            {
                // The template's "Summary" text wins over the localized default when present.
                string tempSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, "Summary", IL8NHelper._getstring(_category, "S15", "This report is designed to point out issues that were detected while performing the security assessment.  This includes issues found in the areas of system leakage, system control, and user control."));

                OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tempSectionText, HorizontalAlignmentType.Start, false, false, false);
            }

            // Inserting Empty lines
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Column widths handed to CreateCell; both columns get the same value.
            int[] ibuffer;         

            Table _tSummary;
            // The table layout follows the globally configured report-modernization table type, as
            // do all tables in this class.
            _tSummary = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            ibuffer = new int[2] { 50, 50 };

            Independentsoft.Office.Word.Tables.Row _rnew;
            Independentsoft.Office.Word.Tables.Row _rnew2;
            Independentsoft.Office.Word.Tables.Row _rnew3;
            Independentsoft.Office.Word.Tables.Row _rnew4;

            Independentsoft.Office.Word.Tables.Cell _cHeader;
            Independentsoft.Office.Word.Tables.Cell _cHeaderValue;

            _rnew = new Row();

            _cHeader = new Cell();
            // Group header cells are bold and centred; the second cell holds a single space so the
            // header row still fills both columns.
            _cHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S16", "Assessment Summary"), HorizontalAlignmentType.Start, true, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellAlignment(_cHeader, "center");
            _cHeaderValue = new Cell();
            _cHeaderValue = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Start, true, false, false, ibuffer[1]);

            _rnew.Add(_cHeader);
            _rnew.Add(_cHeaderValue);

           

            //adding Row

            ReportModernUtil.AddHeaderRowToTableReportModernization(_tSummary, _rnew, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            //Row=  # End - points in Data Collection

            _rnew = new Row();

            Cell _cData;
            Cell _cDataValue;

            _cData = new Cell();
            // The "# " prefix marks count rows, and indentation 1 sets them under their group
            // header.
            _cData = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S17", "End-points in Data Collection"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cData, 1);

            _cDataValue = new Cell();
            // Numbers are rendered with ToString under the culture set in
            // GenerateAssessmentDocument and centred in the value column.
            _cDataValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryTotalEndPoints.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew.Add(_cData);
            _rnew.Add(_cDataValue);

            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Row = System Leakage

            _rnew2 = new Row();

            Cell _cSysLeakage;
            Cell _cSysLeakageValue;

            _cSysLeakage = new Cell();
            // Reuses the S7 key, the same text as the System Leakage section title.
            _cSysLeakage = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S7", "System Leakage"), HorizontalAlignmentType.Start, true, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellAlignment(_cSysLeakage, "center");
            _cSysLeakageValue = new Cell();
            _cSysLeakageValue = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Start, true, false, false, ibuffer[1]);
            _rnew2.Add(_cSysLeakage);
            _rnew2.Add(_cSysLeakageValue);

            //adding Row
            ReportModernUtil.AddHeaderRowToTableReportModernization(_tSummary, _rnew2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            //Row = # End-points with protocol leaks

            _rnew2 = new Row();

            Cell _cEndP;
            Cell _cEndPValue;

            _cEndP = new Cell();
            _cEndP = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S18", "End-points with protocol leaks"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cEndP, 1);

            _cEndPValue = new Cell();
            // Count of end points found with protocol leaks.
            _cEndPValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryEndPointsWithProtocolLeaks.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew2.Add(_cEndP);
            _rnew2.Add(_cEndPValue);

            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Row = Protocols leaked by all tested end-points

            _rnew2 = new Row();

            Cell _cProt;
            Cell _cProtValue;

            _cProt = new Cell();
            _cProt = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S19", "Protocols leaked by all tested end-points"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cProt, 1);
            _cProtValue = new Cell();
            // Count of protocols leaked across the tested end points.
            _cProtValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryProtocolsLeakedByEndPoints.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew2.Add(_cProt);
            _rnew2.Add(_cProtValue);

            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Row = System Controls

            _rnew3 = new Row();

            Cell _cSysControl;
            Cell _cSysControlValue;

            _cSysControl = new Cell();
            // Reuses the S8 key used for the System Controls section title.
            _cSysControl = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S8", "System Controls"), HorizontalAlignmentType.Start, true, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellAlignment(_cSysControl, "center");
            _cSysControlValue = new Cell();
            _cSysControlValue = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Start, true, false, false, ibuffer[1]);
            _rnew3.Add(_cSysControl);
            _rnew3.Add(_cSysControlValue);

            //adding Row
            ReportModernUtil.AddHeaderRowToTableReportModernization(_tSummary, _rnew3, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            //Row = Partially restricted protocols

            _rnew3 = new Row();

            Cell _cPRProts;
            Cell _cPRProtsValue;

            _cPRProts = new Cell();
            _cPRProts = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S20", "Partially restricted protocols"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cPRProts, 1);

            _cPRProtsValue = new Cell();
            // Count of protocols classed as partially restricted.
            _cPRProtsValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryPartiallyRestrictedProtocols.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew3.Add(_cPRProts);
            _rnew3.Add(_cPRProtsValue);


            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew3, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Row = Unrestricted protocols

            _rnew3 = new Row();

            Cell _cUProts;
            Cell _cUProtsValue;

            _cUProts = new Cell();
            _cUProts = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S21", "Unrestricted protocols"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cUProts, 1);

            _cUProtsValue = new Cell();
            // Count of protocols classed as unrestricted.
            _cUProtsValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryUnrestrictedProtocols.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);
            //adding Row
            _rnew3.Add(_cUProts);
            _rnew3.Add(_cUProtsValue);

            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew3, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Row = User Controls

            _rnew4 = new Row();

            Cell _cUserControl;
            Cell _cUserControlValue;

            _cUserControl = new Cell();
            // Reuses the S9 key used for the User Controls section title.
            _cUserControl = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S9", "User Controls"), HorizontalAlignmentType.Start, true, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellAlignment(_cUserControl, "center");
            _cUserControlValue = new Cell();
            _cUserControlValue = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Start, true, false, false, ibuffer[1]);
            _rnew4.Add(_cUserControl);
            _rnew4.Add(_cUserControlValue);

            //adding Row
            ReportModernUtil.AddHeaderRowToTableReportModernization(_tSummary, _rnew4, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            // Row = Partially restricted sites

            _rnew4 = new Row();

            Cell _cPrSites;
            Cell _cPrSitesValue;

            _cPrSites = new Cell();
            _cPrSites = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S22", "Partially restricted sites"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cPrSites, 1);
            _cPrSitesValue = new Cell();
            // Count of sites classed as partially restricted.
            _cPrSitesValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryPartiallyRestrictedSites.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew4.Add(_cPrSites);
            _rnew4.Add(_cPrSitesValue);

            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew4, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Row = Unrestricted sites

            _rnew4 = new Row();

            Cell _cUrSites;
            Cell _cUrSitesValue;

            _cUrSites = new Cell();
            _cUrSites = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(_category, "S23", "Unrestricted sites"), HorizontalAlignmentType.Start, false, false, false, ibuffer[0]);
            OfficeWordAPIUtil.CellIndentation(_cUrSites, 1);
            _cUrSitesValue = new Cell();
            // Count of sites classed as unrestricted.
            _cUrSitesValue = OfficeWordAPIUtil.CreateCell(securityAssessment.summaryUnrestrictedSites.ToString(), HorizontalAlignmentType.Center, false, false, false, ibuffer[1]);

            _rnew4.Add(_cUrSites);
            _rnew4.Add(_cUrSitesValue);
            //adding Row
            ReportModernUtil.AddRowToTableReportModernization(_tSummary, _rnew4, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Text size is applied once, after all rows are in the table.
            OfficeWordAPIUtil.TableTextSize(_tSummary);

            // The table is built separately and appended to the body only when complete.
            assessmentDoc.Body.Add(_tSummary);

        }

        /// <summary>
        /// Writes the System Leakage intro, then up to three sub-sections (Windows, system
        /// management, exploitable protocols). Each has a Heading 3 title, body text and a protocol
        /// table for a fixed port list, and each is gated by its own template section name. One
        /// wantedPorts list is reused across them.
        /// </summary>
        public static void AddSystemLeakageSection(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            List<string> wantedPorts = new List<string>();

            // The colon is appended to the localized default only; custom template text is used as
            // the template provides it.
            string tempSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, "System Leakage", IL8NHelper._getstring(_category, "S24", "Users inside your network are able to access and transmit to the following ports and protocols") + ":");
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tempSectionText, HorizontalAlignmentType.Start, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            //
            // NetBIOS/SMB protocols
            //

            // Windows combined into one table
            if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Windows Protocols"))
            {
                // Filled through ref with the custom or default heading (igp) and body text (tsp)
                // for this sub-section.
                string igp = "";
                string tsp = "";
                CustomReportHelperNA.GetSectionTitleAndText(OutBoundSecurityReport2Variables.customReportTemplate,ref igp,ref tsp, "Windows Protocols", IL8NHelper._getstring(_category, "S25", "Windows Protocols"), IL8NHelper._getstring(_category, "S26", "Internal Windows protocols in most cases should not be allowed to leave the local network."));
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, igp, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc,tsp, HorizontalAlignmentType.Start, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                // Keys use the "number / transport" form, which must match both
                // GetComputersWithListeningPort's keys and protocolCommonNames exactly.
                wantedPorts.Add("135 / TCP");
                wantedPorts.Add("135 / UDP");
                wantedPorts.Add("137 / TCP");
                wantedPorts.Add("137 / UDP");
                wantedPorts.Add("138 / TCP");
                wantedPorts.Add("138 / UDP");
                wantedPorts.Add("139 / TCP");
                wantedPorts.Add("139 / UDP");
                wantedPorts.Add("445 / TCP");
                // Adds a table listing only those ports on which at least one computer was found
                // listening.
                AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
            }


            //
            // Management protocols
            //
            if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "System Management Protocols"))
            {
                string igp = "";
                string tsp = "";
                CustomReportHelperNA.GetSectionTitleAndText(OutBoundSecurityReport2Variables.customReportTemplate, ref igp, ref tsp, "System Management Protocols", IL8NHelper._getstring(_category, "S27", "System Management Protocols"), IL8NHelper._getstring(_category, "S28", "The following protocols can be leaked externally to an unknown source on the Internet.  These protocols can convey security related information regarding network devices and be used to export configuration information."));
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, igp, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tsp, HorizontalAlignmentType.Start, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                // Cleared so ports from the previous sub-section are not listed again; the first
                // sub-section needs no clear because the list starts empty.
                wantedPorts.Clear();
                // TFTP, SNMP and SNMP trap, and syslog ports, all UDP.
                wantedPorts.Add("69 / UDP");
                wantedPorts.Add("161 / UDP");
                wantedPorts.Add("162 / UDP");
                wantedPorts.Add("514 / UDP");
                AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
            }


            //
            // Exploitable protocols
            //
            if (CustomReportHelperNA.IncludeSection(OutBoundSecurityReport2Variables.customReportTemplate, "Exploitable Protocols"))
            {
                string igp = "";
                string tsp = "";
                CustomReportHelperNA.GetSectionTitleAndText(OutBoundSecurityReport2Variables.customReportTemplate, ref igp, ref tsp, "Exploitable Protocols", IL8NHelper._getstring(_category, "S29", "Exploitable Protocols"), IL8NHelper._getstring(_category, "S30", "The following protocols have been known to leak information or can be used to create \"phone home\" scenarios that may permit access to your internal network."));
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, igp, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tsp, HorizontalAlignmentType.Start, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                // Cleared before the IRC range is added, for the same reason as above.
                wantedPorts.Clear();
                // The ten TCP ports 6660 through 6669.
                wantedPorts.Add("6660 / TCP");
                wantedPorts.Add("6661 / TCP");
                wantedPorts.Add("6662 / TCP");
                wantedPorts.Add("6663 / TCP");
                wantedPorts.Add("6664 / TCP");
                wantedPorts.Add("6665 / TCP");
                wantedPorts.Add("6666 / TCP");
                wantedPorts.Add("6667 / TCP");
                wantedPorts.Add("6668 / TCP");
                wantedPorts.Add("6669 / TCP");
                AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
            }
        }

        /// <summary>
        /// Builds a three-column table (port, common name, end points) with one row for each wanted
        /// port that at least one computer listens on, in list order. Ports with no listeners add
        /// no row. If no port has any, a single spanning "No issues detected" row is added instead.
        /// The table is appended to the document body.
        /// </summary>
        public static void AddProtocolTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<string> wantedPorts)
        {
            Table _t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] widths;
            // Both width sets add up to 100; only the split between the first two columns differs
            // by mode.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
               widths = new int[3] { 17, 48, 35 }; // Create Table Normal
            }
            else {
                widths = new int[3] { 15, 50, 35 }; // Create Table Normal (Original)
            }
            

            // Header texts reuse the S31–S33 keys shared with the analysis table.
            Paragraph[] headerLine = new Paragraph[3];
            headerLine[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S31", "Protocol"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S32", "Common Name"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S33", "End Point(s)"), HorizontalAlignmentType.Start, true, false, false);

            // An empty alignment string is passed here, whereas the analysis table passes
            // "Center".
            ReportModernUtil.CreateHeaderRowReportModernization(headerLine, widths, "", _t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            bool _probsFound = false;
            foreach (string wantedPort in wantedPorts)
            {
                // Looks up listening computers by the exact port string.
                List<ComputerSecurityAssessment> computersWithIssues = securityAssessment.GetComputersWithListeningPort(wantedPort);

                // Empty branch: ports with no listeners are skipped without a row.
                if (computersWithIssues.Count < 1)
                {
                }
                else
                {
                    Row _r = new Row();

                    Cell _cPort = new Cell();
                    _cPort.Add(OfficeWordAPIUtil.CreateParagraph(wantedPort,
                        HorizontalAlignmentType.Start, false, false, false));
                    // Any listed port is shown in red, since a row exists only when at least one
                    // computer listens.
                    OfficeWordAPIUtil.ColorCellText(_cPort, "red");

                    Cell _cProt = new Cell();
                    string protCommonName = "";
                    // A port missing from protocolCommonNames throws on the indexer; the empty
                    // catch leaves the common name blank and the row is still written.
                    try
                    {
                        protCommonName = protocolCommonNames[wantedPort];
                    }
                    catch { }
                    _cProt.Add(OfficeWordAPIUtil.CreateParagraph(protCommonName,
                        HorizontalAlignmentType.Start, false, false, false));

                    Cell _cTestedHosts = new Cell();
                    // One paragraph per computer name in a single cell, in the order the
                    // assessment returns them.
                    foreach (ComputerSecurityAssessment cs in computersWithIssues)
                        _cTestedHosts.Add(OfficeWordAPIUtil.CreateParagraph(cs.computerName,
                            HorizontalAlignmentType.Start, false, false, false));

                    _r.Add(_cPort);
                    _r.Add(_cProt);
                    _r.Add(_cTestedHosts);
                    ReportModernUtil.AddRowToTableReportModernization(_t, _r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // Flag checked after the loop to decide whether the placeholder row is needed.
                    _probsFound = true;
                }

            }

            if (!_probsFound)
            {
                Row _r = new Row();
                Cell _cNoIssues = new Cell();
                // Placeholder text uses the "tabletext" style, which the analysis table's
                // placeholder does not pass.
                _cNoIssues.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"),
                    HorizontalAlignmentType.Start, false, true, false, "tabletext"));
                // Spans all three columns so the message fills the row.
                _cNoIssues.GridSpan = 3;
                _r.Add(_cNoIssues);
                ReportModernUtil.AddRowToTableReportModernization(_t, _r, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            OfficeWordAPIUtil.TableTextSize(_t);
            assessmentDoc.Body.Add(_t);
        }

        /// <summary>
        /// Fills the shared protocolCommonNames map with display names for every port used by the
        /// leakage and controls tables. Dictionary.Add throws on an existing key, so this must run
        /// only on an empty map, which is how GenerateAssessmentDocument calls it.
        /// </summary>
        public static void LoadProtocolCommonNames()
        {
            protocolCommonNames.Add("21 / TCP", "FTP");
            protocolCommonNames.Add("25 / TCP", "SMTP");
            protocolCommonNames.Add("53 / TCP", "DNS");
            protocolCommonNames.Add("69 / UDP", "Trivial File Transfer Protocol (TFTP)");
            protocolCommonNames.Add("80 / TCP", "HTTP");
            protocolCommonNames.Add("123 / TCP", "NTP");
            protocolCommonNames.Add("135 / TCP", "MS RPC");
            protocolCommonNames.Add("135 / UDP", "MS RPC");
            protocolCommonNames.Add("137 / TCP", "NetBIOS/IP");
            protocolCommonNames.Add("137 / UDP", "NetBIOS/IP");
            protocolCommonNames.Add("138 / TCP", "NetBIOS/IP");
            protocolCommonNames.Add("138 / UDP", "NetBIOS/IP");
            protocolCommonNames.Add("139 / TCP", "NetBIOS/IP");
            protocolCommonNames.Add("139 / UDP", "NetBIOS/IP");
            protocolCommonNames.Add("161 / UDP", "Simple Network Management Protocol (SNMP)");
            protocolCommonNames.Add("162 / UDP", "Simple Network Management Protocol (SNMP)");
            protocolCommonNames.Add("443 / TCP", "HTTPS");
            protocolCommonNames.Add("445 / TCP", "SMB/IP");
            protocolCommonNames.Add("514 / UDP", "Syslog");
            protocolCommonNames.Add("6660 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6661 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6662 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6663 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6664 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6665 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6666 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6667 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6668 / TCP", "Internet Relay Chat (IRC)");
            protocolCommonNames.Add("6669 / TCP", "Internet Relay Chat (IRC)");
        }

        /// <summary>
        /// Writes the System Controls intro text from the template or the localized default, then
        /// one analysis table for six common Internet-facing TCP ports.
        /// </summary>
        public static void AddSystemControlsSection(WordDocument assessmentDoc, SecurityAssessment securityAssessment, OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            string tempTextSection = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, "System Controls", IL8NHelper._getstring(_category, "S35", "Some protocols should be highly restricted to systems which rely on them for their operation.  Granting access to more than one system (unless specifically designated to require the protocol) is not recommended.  The following table shows Internet-based protocols and highlights if these \"allow, but limit\" protocols are pervasive."));

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tempTextSection, HorizontalAlignmentType.Start, false, false, false);
            
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            // FTP, SMTP, DNS, HTTP, NTP and HTTPS port keys, all in the "number / TCP" form used
            // by the lookups.
            List<string> wantedPorts = new List<string>();
            wantedPorts.Add("21 / TCP");
            wantedPorts.Add("25 / TCP");
            wantedPorts.Add("53 / TCP");
            wantedPorts.Add("80 / TCP");
            wantedPorts.Add("123 / TCP");
            wantedPorts.Add("443 / TCP");
            AddProtocolWithAnalysisTable(assessmentDoc, securityAssessment, wantedPorts);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

        }

        /// <summary>
        /// Like AddProtocolTable but with a fourth Analysis column. A port heard on every computer
        /// in the assessment is marked "Unrestricted" in bold; one heard on only some computers is
        /// marked "Partially Restricted". Both are shown in red, and ports with no listeners get no
        /// row.
        /// </summary>
        public static void AddProtocolWithAnalysisTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<string> wantedPorts)
        {
            Table _t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] widths;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Both width sets add up to 100; the modes swap the widths of the first two
                // columns.
                widths = new int[4] { 17, 15, 43, 25 }; // Report Modernization            
            }
            else
            {
                widths = new int[4] { 15, 17, 43, 25 }; // Original Table Created       
            }
            
            Paragraph[] headerLine = new Paragraph[4];
            headerLine[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S31", "Protocol"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S32", "Common Name"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S33", "End Point(s)"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S36", "Analysis"), HorizontalAlignmentType.Start, true, false, false);
            // Header cells are centred here, unlike the three-column table.
            Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(headerLine, widths, "Center", _t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Number of rows written; only its zero check matters below.
            int NumProbsFound = 0;
            foreach (string wantedPort in wantedPorts)
            {


                List<ComputerSecurityAssessment> computersWithIssues = securityAssessment.GetComputersWithListeningPort(wantedPort);

                if (computersWithIssues.Count < 1)
                {
                }
                else
                {
                    bool everyone = false;
                    Row _r = new Row();

                    Cell _cPort = new Cell();
                    // Exact equality with the assessment's full computer list; with 10 computers,
                    // 10 listeners make the row unrestricted and bold, while 3 make it partially
                    // restricted.
                    if (computersWithIssues.Count == securityAssessment.ComputerList.Count)
                    {
                        _cPort.Add(OfficeWordAPIUtil.CreateParagraph(wantedPort, HorizontalAlignmentType.Start, true, false, false));
                        OfficeWordAPIUtil.ColorCellText(_cPort, "red");
                        everyone = true;
                    }
                    else
                    {
                        _cPort.Add(OfficeWordAPIUtil.CreateParagraph(wantedPort,
                            HorizontalAlignmentType.Start, false, false, false));
                        OfficeWordAPIUtil.ColorCellText(_cPort, "red");
                    }

                    Cell _cProt = new Cell();
                    string protCommonName = "";
                    // Guarded lookup: an unknown port leaves the common-name cell empty instead of
                    // throwing.
                    if (protocolCommonNames.ContainsKey(wantedPort))
                        protCommonName = protocolCommonNames[wantedPort];
                    _cProt.Add(OfficeWordAPIUtil.CreateParagraph(protCommonName,
                        HorizontalAlignmentType.Start, false, false, false));

                    Cell _cTestedHosts = new Cell();
                    foreach (ComputerSecurityAssessment cs in computersWithIssues)
                        _cTestedHosts.Add(OfficeWordAPIUtil.CreateParagraph(cs.computerName,
                            HorizontalAlignmentType.Start, false, false, false));

                    Cell _cAnalysis = new Cell();
                    // Uses the flag set while building the port cell, so the port and analysis
                    // cells always agree on bold and on the wording.
                    if (everyone)
                    {
                        _cAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S37", "Unrestricted"), HorizontalAlignmentType.Start, true, false, false));
                        OfficeWordAPIUtil.ColorCellText(_cAnalysis, "red");
                    }
                    else
                    {
                        _cAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S38", "Partially Restricted"), HorizontalAlignmentType.Start, false, false, false));
                        OfficeWordAPIUtil.ColorCellText(_cAnalysis, "red");
                    }

                    _r.Add(_cPort);
                    _r.Add(_cProt);
                    _r.Add(_cTestedHosts);
                    _r.Add(_cAnalysis);
                    ReportModernUtil.AddRowToTableReportModernization(_t, _r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    ++NumProbsFound;
                }

            }

            // No wanted port had any listener, so one spanning placeholder row is added.
            if (NumProbsFound == 0)
            {
                Row _r = new Row();
                Cell _cNoIssues = new Cell();
                _cNoIssues.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), HorizontalAlignmentType.Start, false, true, false));
                // Spans all four columns.
                _cNoIssues.GridSpan = 4;
                _r.Add(_cNoIssues);
                ReportModernUtil.AddRowToTableReportModernization(_t, _r, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            OfficeWordAPIUtil.TableTextSize(_t);
            assessmentDoc.Body.Add(_t);
        }

        /// <summary>
        /// Writes the Wireless Access intro and a four-column table (SSID, secured, security type,
        /// risk) with one row per distinct SSID across all scans and interfaces, sorted by SSID.
        /// Risk is derived from the encryption type text, and rows are coloured by risk.
        /// </summary>
        public static void AddWirelessSection(WordDocument assessmentDoc, List<WifiScan> wifiScans, OutBoundSecurityReport2Variables OutBoundSecurityReport2Variables)
        {
            // A null list is treated as empty, which produces the "No wireless networks detected"
            // row.
            if (wifiScans == null)
            {
                wifiScans = new List<WifiScan>();
            }
            //Find all the network from the list of WifiScan
            //Use a dictionary to remove duplicate SSIDs
            string tempSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(OutBoundSecurityReport2Variables.customReportTemplate, "Wireless Access", IL8NHelper._getstring(_category, "S54", "Providing wireless access enables greater freedom within the workplace but can also pose potential security risks.  The following table shows detected wireless networks and has any possible security issues highlighted.  Some access points which are detected may not be a part of your network and their use should be discouraged as there is an inherent risk in connecting to foreign networks."));
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, tempSectionText, HorizontalAlignmentType.Start, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Keyed by SSID, so duplicates seen on several scans or interfaces collapse to the
            // first network found; later entries with the same SSID, even with another encryption
            // type, are ignored.
            Dictionary<string, WifiNetwork> networks = new Dictionary<string, WifiNetwork>();
            foreach (WifiScan wifiScan in wifiScans)
            {
                foreach (WifiInterface wifiInterface in wifiScan.interfaceList)
                {
                    foreach (WifiNetwork network in wifiInterface.networkList)
                    {
                        if (!networks.ContainsKey(network.ssid))
                        {
                            networks.Add(network.ssid, network);
                        }
                    }
                }
            }
            Table _t;
            int[] widths;
            _t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Column widths adding up to 100, with nearly half given to the SSID.
            widths = new int[4] { 48, 15, 15, 22 };
            Paragraph[] headerLine = new Paragraph[4];
            headerLine[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S55", "SSID"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S56", "Secured"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S57", "Security"), HorizontalAlignmentType.Start, true, false, false);
            headerLine[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S58", "Risk Level"), HorizontalAlignmentType.Start, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headerLine, widths, "", _t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Declared outside the loop and reassigned for each row; the colour calls after each
            // row is added use the current row's risk cell.
            Cell riskCell = new Cell();
            string risk = "";

            // Keys are copied into a list so they can be sorted; List.Sort uses the default string
            // comparer, which follows the thread culture set for the report.
            List<string> networkKeys = new List<string>();
            foreach (string key in networks.Keys)
            {
                networkKeys.Add(key);
            }
            networkKeys.Sort();

            // No SSIDs were collected, so one spanning placeholder row is added instead.
            if (networkKeys.Count == 0)
            {
                Row r = new Row();
                Cell noWifiNetworks = new Cell();
                noWifiNetworks.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S59", "No wireless networks detected"),
                    HorizontalAlignmentType.Start, false, true, false));
                noWifiNetworks.GridSpan = 4;
                r.Add(noWifiNetworks);
                ReportModernUtil.AddRowToTableReportModernization(_t, r, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                foreach (string network in networkKeys)
                {
                    string ssid = network;
                    // An empty SSID is shown as "<blank>".
                    if (String.IsNullOrEmpty(ssid))
                    {
                        ssid = "<blank>";
                    }
                    // Risk defaults to Low unless the encryption text matches one of the checks
                    // below.
                    risk = IL8NHelper._getstring(_category, "S60", "Low");
                    string color = "low";
                    // Case-insensitive substring tests, with "open" checked first: "Open" gives
                    // High, "WEP" gives Medium, and "WPA2-Personal" stays Low. A type containing
                    // both words is rated High.
                    if (networks[network].encryptionType.ToLower().IndexOf("open") >= 0)
                    {
                        risk = IL8NHelper._getstring(_category, "S61", "High");
                        color = "high";
                    }
                    else if (networks[network].encryptionType.ToLower().IndexOf("wep") >= 0)
                    {
                        risk = IL8NHelper._getstring(_category, "S62", "Medium");
                        color = "medium";
                    }

                    Row r = new Row();
                    // High-risk rows are written with the bold flag set on every cell; Medium and
                    // Low rows are not. All cells get the colour key from the risk.
                    if (color == "high")
                    {
                        Cell ssidCell = new Cell();
                        // The "<blank>" placeholder gets the same extra formatting flag that the
                        // "No ... detected" placeholder rows use.
                        if (ssid == "<blank>")
                        {
                            ssidCell.Add(OfficeWordAPIUtil.CreateParagraph(ssid, HorizontalAlignmentType.Start, true, true, false));
                            OfficeWordAPIUtil.ColorCellText(ssidCell, color);
                        }
                        else
                        {
                            ssidCell.Add(OfficeWordAPIUtil.CreateParagraph(ssid, HorizontalAlignmentType.Start, true, false, false));
                            OfficeWordAPIUtil.ColorCellText(ssidCell, color);
                        }

                        Cell securedCell = new Cell();
                        // securityEnabled is shown as "Yes" or "No" independently of the risk
                        // level derived from encryptionType.
                        securedCell.Add(OfficeWordAPIUtil.CreateParagraph((networks[network].securityEnabled ? "Yes" : "No"),
                            HorizontalAlignmentType.Start, true, false, false));
                        OfficeWordAPIUtil.ColorCellText(securedCell, color);

                        Cell encryptionCell = new Cell();
                        // The raw encryption type text is shown as reported by the scan.
                        encryptionCell.Add(OfficeWordAPIUtil.CreateParagraph(networks[network].encryptionType,
                            HorizontalAlignmentType.Start, true, false, false));
                        OfficeWordAPIUtil.ColorCellText(encryptionCell, color);

                        riskCell = new Cell();
                        riskCell.Add(OfficeWordAPIUtil.CreateParagraph(risk,
                            HorizontalAlignmentType.Start, true, false, false));
                        OfficeWordAPIUtil.ColorCellText(riskCell, color);

                        r.Add(ssidCell);
                        r.Add(securedCell);
                        r.Add(encryptionCell);
                        r.Add(riskCell);
                    }
                    else
                    {
                        // Medium and Low rows: same cells as above but without the bold flag.
                        Cell ssidCell = new Cell();
                        if (ssid == "<blank>")
                        {
                            ssidCell.Add(OfficeWordAPIUtil.CreateParagraph(ssid, HorizontalAlignmentType.Start, false, true, false));
                            OfficeWordAPIUtil.ColorCellText(ssidCell, color);
                        }
                        else
                        {
                            ssidCell.Add(OfficeWordAPIUtil.CreateParagraph(ssid, HorizontalAlignmentType.Start, false, false, false));
                            OfficeWordAPIUtil.ColorCellText(ssidCell, color);
                        }

                        Cell securedCell = new Cell();
                        securedCell.Add(OfficeWordAPIUtil.CreateParagraph((networks[network].securityEnabled ? "Yes" : "No"),
                            HorizontalAlignmentType.Start, false, false, false));
                        OfficeWordAPIUtil.ColorCellText(securedCell, color);

                        Cell encryptionCell = new Cell();
                        encryptionCell.Add(OfficeWordAPIUtil.CreateParagraph(networks[network].encryptionType,
                            HorizontalAlignmentType.Start, false, false, false));
                        OfficeWordAPIUtil.ColorCellText(encryptionCell, color);

                        riskCell = new Cell();
                        riskCell.Add(OfficeWordAPIUtil.CreateParagraph(risk,
                            HorizontalAlignmentType.Start, false, false, false));
                        OfficeWordAPIUtil.ColorCellText(riskCell, color);

                        r.Add(ssidCell);
                        r.Add(securedCell);
                        r.Add(encryptionCell);
                        r.Add(riskCell);
                    }
                    // The row is added before the risk cell gets its extra colour setting below.
                    ReportModernUtil.AddRowToTableReportModernization(_t, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // Every row has one of the three keys, so exactly one branch runs, always
                    // passing the same key as the row colour.
                    if (color == "low")
                    {
                        OfficeWordAPIUtil.SetCellTextColor(riskCell, "low");
                    }
                    else if (color == "medium")
                    {
                        OfficeWordAPIUtil.SetCellTextColor(riskCell, "medium");
                    }
                    else if (color == "high")
                    {
                        OfficeWordAPIUtil.SetCellTextColor(riskCell, "high");
                    }
                }
            }
            // Text size is applied once, after all rows, including the placeholder row, are in the
            // table.
            OfficeWordAPIUtil.TableTextSize(_t);
            assessmentDoc.Body.Add(_t);
        }
    }

}
