/*
 * Builds Word report documents from a survey model and writes them to a stream. There are three
 * variants: a general results report, a CL variant that can blank topic names, and a GDPR variant
 * that always renders its content section. Each generator follows the same path: store the report
 * style in the shared static field, set margins, styles, headers and footers, choose portrait or
 * landscape from the table topics, and add the cover table. It then writes either a centred
 * explanation page when there is nothing to show, or a table of contents followed by the category
 * content. The static highestColumns field is reset and refilled during the orientation scan, so
 * it reflects only the survey of the latest call. The helper methods decide whether a topic or
 * category counts as answered and find a follow-up topic's parent id.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.ParagraphProperties;
using Independentsoft.Office.Word.Sections;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Writes the full results report for a survey to outStream. Any exception is written to
        /// the console and not rethrown. If it happens before Save, nothing reaches outStream and
        /// the caller is not told.
        /// </summary>
        public static void GenerateSurveyResultsDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, Survey.Model.Survey data)
        {
            // Stored in the class's static field; each generation call overwrites it.
            _reportStyle = reportStyle;
            // This method turns numbering on for every survey it renders, whatever the caller had
            // set, and does so before the numbering step below runs.
            data.ShowSectionNumbers = true;
            data.PopulateCategoryTopicSectionNumbersIfNotFilled();

            // The culture in effect on entry is captured here and assigned back after the
            // try/catch.
            CultureInfo originalCI = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil wordApiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                // The section takes the shared margin set; its page size is chosen later, once
                // every table topic has been inspected.
                Section section = new Section
                {
                    PageMargins = pageMargins
                };
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Both module name forms come from the string form of data.Module, and the report
                // name from the survey's Name.
                string moduleName = GetModuleName(data.Module.ToString());
                string moduleNameUpper = GetModuleNameUpper(data.Module.ToString());
                string reportName = GetReportName(data.Name);
                // Padding is assigned before SetHeadersAndFooters runs. ReportName is a two-item
                // list holding the module name and then the report name.
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(doc, reportName, moduleNameUpper);
                _reportStyle.ReportName = new List<string> { moduleName, reportName };

                // Reset before the scan so a value left by an earlier call cannot carry into this
                // report.
                highestColumns = 0;

                // Only table-style topics with more than five columns force landscape, and
                // highestColumns records the largest such count. Tables of 4, 7 and 6 columns give
                // landscape with highestColumns 7; tables of 4 and 5 columns leave portrait and
                // highestColumns 0. Disabled categories and topics are scanned too, and each
                // category's Topics must be non-null because it is enumerated directly.
                bool needsLandscapePageOrientation = false;
                if (data.Categories != null)
                {
                    foreach (Category category in data.Categories)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            if (topic.Style == SurveyHelper.TopicStyle.Table)
                            {
                                // Determine orientation
                                if (topic.Table.Columns.Count > 5)
                                {
                                    needsLandscapePageOrientation = true;
                                    // for some reason need to set landscape orientation here directly on document object
                                    doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();

                                    // Determine the column count with most columns
                                    if (topic.Table.Columns.Count > highestColumns)
                                        highestColumns = topic.Table.Columns.Count;
                                }
                            }
                        }
                    }
                }
                // IsLandscape and the section page size are set together so the style object and
                // the document agree on orientation.
                if (needsLandscapePageOrientation)
                {
                    _reportStyle.IsLandscape = true;
                    doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();
                }
                else
                {
                    _reportStyle.IsLandscape = false;
                    doc.Body.Section.PageSize = _reportStyle.GetPortraitPageSize();
                }

                // The cover table is added before any branching, so every output, including the
                // blank-report pages, has it.
                _reportStyle.AddCoverTable(doc);

                if (data.Categories != null)
                {
                    // activeTopics counts only enabled topics inside enabled categories. A
                    // disabled category named exactly "No Entries Required" is searched for a
                    // topic of the same name whose Response is the string "Checked", which selects
                    // the "no responses were required" page below.
                    int activeTopics = 0;
                    bool showWhyReportIsBlankNoneRequired = false;

                    foreach (Category category in data.Categories)
                    {
                        if (category.Enabled)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                if (topic.Enabled)
                                {
                                    activeTopics += 1;
                                }
                            }
                        }
                        else if (category.Name == "No Entries Required")
                        {
                            // FirstOrDefault yields null when no topic matches, and the ?. on
                            // Response then makes a missing topic read as not checked.
                            Topic noEntriesRequired = category.Topics?.Where(t => t.Name == "No Entries Required").FirstOrDefault();
                            if (noEntriesRequired?.Response == "Checked")
                            {
                                showWhyReportIsBlankNoneRequired = true;
                            }
                        }
                    }
                    // The blank-page checks run in a fixed order: no categories, no topics at all,
                    // the "none required" flag, then no active topics. The first match writes its
                    // page, saves and returns without calling FixEndOfDocTableNewline.
                    if (data.Categories.Count == 0)
                    {
                        // A page break and five empty paragraphs move the centred message down the
                        // page that follows the cover.
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Each message is looked up in categoryResx by key, with an English text
                        // passed alongside it.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    // Unlike activeTopics, this count includes disabled categories and topics. One
                    // disabled category with 3 topics plus one enabled category with 2 disabled
                    // topics gives topicCount 5 and activeTopics 0. That selects the "generated
                    // before any responses" page, not "No entries."
                    int topicCount = 0;
                    if (data.Categories != null)
                    {
                        foreach (Category category in data.Categories)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                topicCount += 1;
                            }
                        }
                    }
                    if (topicCount == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    // The "none required" flag is checked before activeTopics. A survey whose only
                    // marked content is the checked topic in the disabled "No Entries Required"
                    // category therefore gets that reason rather than the "generated too early"
                    // one.
                    if (showWhyReportIsBlankNoneRequired)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The heading line passes true as the extra AddParagraph argument, while
                        // the reason line beneath it does not.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S69", "No responses were required."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }
                    else if (activeTopics < 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }
                    else
                    {
                        // Content is written only when GetFilledTopicsCount(data) returns more
                        // than zero. Otherwise the explanation page is written, but this branch
                        // does not return, so it falls through to the final fix-up and save.
                        if (GetFilledTopicsCount(data) > 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            // The heading goes in before TableOfContents so it sits above the
                            // entries; DisplayCategories then writes the body after the contents.
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categoryResx, "S1", "Table of Contents"), "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            TableOfContents(doc, data);
                            DisplayCategories(doc, data);
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered."), HorizontalAlignmentType.Center);
                        }
                    }
                }
                // Reached after content is written, after the unanswered explanation page, or when
                // Categories is null, in which case the document holds only the cover, headers and
                // footers.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception text goes only to the console and the method returns normally.
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = originalCI;
        }

        /// <summary>
        /// Follows the flow of GenerateSurveyResultsDocument, with these differences: a list style
        /// is created, ShowSectionNumbers is left as the caller set it, there is no "No Entries
        /// Required" check, and DisplayCLCategories writes the body. When forCLCCW is true, every
        /// topic's Name in the passed survey becomes an empty string. This changes the caller's
        /// object and is what TableOfContents and the display step then see.
        /// </summary>
        public static void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, Survey.Model.Survey data, bool forCLCCW)
        {
            _reportStyle = reportStyle;
            data.PopulateCategoryTopicSectionNumbersIfNotFilled();

            CultureInfo originalCI = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil wordApiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section
                {
                    PageMargins = pageMargins
                };
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Created right after the style definitions, before headers, cover or content are
                // added.
                OfficeWordAPIUtil.CreateListStyle(doc);
                string moduleName = GetModuleName(data.Module.ToString());
                string moduleNameUpper = GetModuleNameUpper(data.Module.ToString());
                string reportName = GetReportName(data.Name);
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(doc, reportName, moduleNameUpper);
                _reportStyle.ReportName = new List<string> { moduleName, reportName };

                highestColumns = 0;

                bool needsLandscapePageOrientation = false;
                if (data.Categories != null)
                {
                    foreach (Category category in data.Categories)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            // Names are blanked during the orientation scan, before the cover,
                            // contents and body are built. This covers disabled topics too and is
                            // not undone afterwards.
                            if (forCLCCW)
                            {
                                topic.Name = "";
                            }
                            if (topic.Style == SurveyHelper.TopicStyle.Table)
                            {
                                // Determine orientation
                                if (topic.Table.Columns.Count > 5)
                                {
                                    needsLandscapePageOrientation = true;
                                    // for some reason need to set landscape orientation here directly on document object
                                    doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();

                                    // Determine the column count with most columns
                                    if (topic.Table.Columns.Count > highestColumns)
                                        highestColumns = topic.Table.Columns.Count;
                                }
                            }
                        }
                    }
                }
                if (needsLandscapePageOrientation)
                {
                    _reportStyle.IsLandscape = true;
                    doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();
                }
                else
                {
                    _reportStyle.IsLandscape = false;
                    doc.Body.Section.PageSize = _reportStyle.GetPortraitPageSize();
                }

                _reportStyle.AddCoverTable(doc);

                if (data.Categories != null)
                {
                    // Counts only enabled topics in enabled categories; a disabled "No Entries
                    // Required" category gets no special page in this variant.
                    int activeTopics = 0;

                    foreach (Category category in data.Categories)
                    {
                        if (category.Enabled)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                if (topic.Enabled)
                                {
                                    activeTopics += 1;
                                }
                            }
                        }
                    }
                    // Same ordered checks as the full report, minus the "none required" case.
                    if (data.Categories.Count == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    int topicCount = 0;
                    if (data.Categories != null)
                    {
                        foreach (Category category in data.Categories)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                topicCount += 1;
                            }
                        }
                    }
                    if (topicCount == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    if (activeTopics < 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }
                    else
                    {
                        // When no topic is answered, the explanation page is written without
                        // returning, so FixEndOfDocTableNewline and Save still run below.
                        if (GetFilledTopicsCount(data) > 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categoryResx, "S1", "Table of Contents"), "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            TableOfContents(doc, data);
                            DisplayCLCategories(doc, data);
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered."), HorizontalAlignmentType.Center);
                        }
                    }
                }
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = originalCI;
        }

        /// <summary>
        /// GDPR variant: the header and ReportName use Translations(data.Name, reportName, true) in
        /// place of reportName, and useUpperModuleName picks which module name form goes first in
        /// ReportName. Content is written whenever at least one enabled topic exists, with no
        /// answered-topic check, and populateResponses is passed on to DisplayGDPRCategories.
        /// </summary>
        public static void GenerateSurveyResultsGDPRDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, Survey.Model.Survey data, bool populateResponses = true, bool useUpperModuleName = false)
        {
            _reportStyle = reportStyle;
            data.ShowSectionNumbers = true;
            data.PopulateCategoryTopicSectionNumbersIfNotFilled();

            CultureInfo originalCI = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil wordApiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section
                {
                    PageMargins = pageMargins
                };
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                string moduleName = GetModuleName(data.Module.ToString());
                string moduleNameUpper = GetModuleNameUpper(data.Module.ToString());
                string reportName = GetReportName(data.Name);
                _reportStyle.HeaderPadding = 81;
                _reportStyle.SetHeadersAndFooters(doc, Translations(data.Name, reportName, true), moduleNameUpper);
                // The header always gets moduleNameUpper; only the ReportName list follows
                // useUpperModuleName.
                _reportStyle.ReportName = new List<string> { useUpperModuleName ? moduleNameUpper : moduleName, Translations(data.Name, reportName, true) };

                highestColumns = 0;

                // In this variant the page size is set once, after the scan, not also inside the
                // loop.
                bool needsLandscapePageOrientation = false;
                if (data.Categories != null)
                {
                    foreach (Category category in data.Categories)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            if (topic.Style == SurveyHelper.TopicStyle.Table)
                            {
                                // Determine orientation
                                if (topic.Table.Columns.Count > 5)
                                {
                                    needsLandscapePageOrientation = true;

                                    // Determine the column count with most columns
                                    if (topic.Table.Columns.Count > highestColumns)
                                        highestColumns = topic.Table.Columns.Count;
                                }
                            }
                        }
                    }
                }
                if (needsLandscapePageOrientation)
                {
                    _reportStyle.IsLandscape = true;
                    doc.Body.Section.PageSize = _reportStyle.GetLandscapePageSize();
                }
                else
                {
                    _reportStyle.IsLandscape = false;
                    doc.Body.Section.PageSize = _reportStyle.GetPortraitPageSize();
                }

                _reportStyle.AddCoverTable(doc);

                if (data.Categories != null)
                {
                    int activeTopics = 0;

                    foreach (Category category in data.Categories)
                    {
                        if (category.Enabled)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                if (topic.Enabled)
                                {
                                    activeTopics += 1;
                                }
                            }
                        }
                    }
                    // The no-categories and no-topics checks come first, then the active-topic
                    // check, each saving and returning on a match.
                    if (data.Categories.Count == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    int topicCount = 0;
                    if (data.Categories != null)
                    {
                        foreach (Category category in data.Categories)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                topicCount += 1;
                            }
                        }
                    }
                    if (topicCount == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S54", "No entries."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }

                    if (activeTopics < 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S50", "Why is this report blank?"), HorizontalAlignmentType.Center, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered."), HorizontalAlignmentType.Center);
                        doc.Save(outStream);
                        return;
                    }
                    else
                    {
                        // There is no GetFilledTopicsCount gate here, so a survey with enabled but
                        // unanswered topics still gets the contents and the category body.
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categoryResx, "S1", "Table of Contents"), "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        TableOfContents(doc, data);
                        DisplayGDPRCategories(doc, data, populateResponses);
                    }
                }
                // Reached after the content is written or when Categories is null.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = originalCI;
        }

        /// <summary>
        /// Returns 0 or 1, not a total, because the loop stops at the first filled topic: topics
        /// that are filled, empty and filled give 1. It gives the same answer as
        /// CategoryHasFilledTopic, as an int. Topics must be non-null.
        /// </summary>
        public static int GetFilledTopicsCount(Category category)
        {
            int ret = 0;
            foreach (Topic topic in category.Topics)
            {
                if (HasFilledTopic(topic))
                {
                    ret++;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// True at the first topic HasFilledTopic accepts; false when no topic qualifies, including
        /// a category with an empty Topics list.
        /// </summary>
        public static bool CategoryHasFilledTopic(Category category)
        {
            foreach (Topic topic in category.Topics)
            {
                if (HasFilledTopic(topic))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A non-table topic counts as filled when any of Response, Respondent or Note is a
        /// non-empty string. For a table topic, the result is whatever
        /// AreEditableAndRequiredTableCellsAnswered returns for its table. A table topic with a
        /// Note but unanswered required cells therefore gives false.
        /// </summary>
        public static bool HasFilledTopic(Topic topic)
        {
            bool hasResponse = false;

            if (topic.Response != null)
            {
                if (topic.Response.Length > 0)
                {
                    hasResponse = true;
                }
            }

            if (topic.Respondent != null)
            {
                if (topic.Respondent.Length > 0)
                {
                    hasResponse = true;
                }
            }

            if (topic.Note != null)
            {
                if (topic.Note.Length > 0)
                {
                    hasResponse = true;
                }
            }
            // This assignment overwrites hasResponse rather than combining with it, so the text
            // checks above have no effect on table topics.
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {
                hasResponse = SurveyHelper.AreEditableAndRequiredTableCellsAnswered(topic.Table);
            }
            return hasResponse;
        }

        /// <summary>
        /// Returns the parent topic's Id, or an empty string when there is no parent or the
        /// parent's Id is null, so the result is never null.
        /// </summary>
        public static string GetTopicParentTopicId(Topic followupTopic)
        {
            string parentTopicId = "";
            if (followupTopic.ParentTopic != null)
            {
                if (followupTopic.ParentTopic.Id != null)
                {
                    parentTopicId = followupTopic.ParentTopic.Id;
                }
            }
            return parentTopicId;
        }
    }
}
