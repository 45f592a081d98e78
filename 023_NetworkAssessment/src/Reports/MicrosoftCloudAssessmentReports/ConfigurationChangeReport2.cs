/*
 * Builds a landscape configuration change report that lists the recorded property changes for each
 * cloud target resource. GenerateAssessmentDocument sets the thread culture from the data and lays
 * out the headers, cover and table of contents. It then gathers audit rows and modified-property
 * rows into two dictionaries and prints a section only for keys found in both. Headings and
 * table-of-contents links are joined by bookmark ids computed from numbered text built with
 * NumDots, so both loops must walk the same dictionary in the same order with the same starting
 * counter. Per-call state such as the bookmark map lives in a ConfigurationChangeReportVariables
 * instance, and the finished document is saved through the PageChunkManager.
 */
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Util;
using System;
using System.IO;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

using System.Linq;
using System.Globalization;
using System.Threading;
using NetworkAssessment.IL8N;

using NetworkAssessment.Reports;

using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using DateTime = System.DateTime;
using Independentsoft.Office.Drawing;


using System.Data.Common;
using static System.Net.Mime.MediaTypeNames;
using System.Runtime;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class ConfigurationChangeReport2
    {
        // This variables class is not static so that it works with parallel processing, reports run at the same time and don't improperly use the same variables
        public class ConfigurationChangeReportVariables
        {
            /// <summary>
            /// Assigned from the reportStyle argument at the start of GenerateAssessmentDocument,
            /// which then changes orientation and padding on it.
            /// </summary>
            public IReportStyle _reportStyle;

            public CustomReportTemplate customReportTemplate = null;

            /// <summary>
            /// Collects bookmark ids and targets as headings are added, then goes to the
            /// PageChunkManager once the document is saved.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        }

        /// <summary>
        /// These four static instances are shared by every report run, unlike the per-call
        /// variables object.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh variables object per call keeps bookmarks and the template separate between
            // reports that run at the same time.
            ConfigurationChangeReportVariables configurationChangeReportVariables = new ConfigurationChangeReportVariables();
            configurationChangeReportVariables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream ms = new MemoryStream();

            GenerateAssessmentDocument(pcm, theme, reportStyle, ms, data, currentSurveys, configurationChangeReportVariables);

            // Remember to have a try catch surrounding this function
            return ms.ToArray();
        }


        /// <summary>
        /// This is the translation category passed to every IL8NHelper lookup in this class.
        /// </summary>
        public const string category = "Microsoft Cloud";


        public static void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, Stream outStream,
            CloudData data, List<Survey.Model.Survey> currentSurveys, ConfigurationChangeReportVariables configurationChangeReportVariables)
        {

            // The thread culture is captured here and restored after the try/catch, so it is put
            // back even when generation fails and the exception is swallowed.
            var LastCultureUsed = Thread.CurrentThread.CurrentCulture;
            try
            {

                configurationChangeReportVariables._reportStyle = reportStyle;


                // Set culture based on CloudData object, allows translated reports
                if (String.IsNullOrEmpty(data.culture))
                {
                    // An empty or missing culture falls back to en-US.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                }

                // These settings change the passed style object itself, not a copy.
                configurationChangeReportVariables._reportStyle.IsLandscape = true;
                configurationChangeReportVariables._reportStyle.HeaderPadding = 80; // need more padding for SEC logo

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);


                // document settings:
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section docSection = new Independentsoft.Office.Word.Sections.Section();
                docSection.PageMargins = margins;

                // The landscape page size matches the IsLandscape flag set above.
                docSection.PageSize = configurationChangeReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = docSection;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();



                // Need to have fallback label values with each string.
                string labelText = IL8NHelper._getstring(category, "S66", "Configuration Change Report");
                // labelText and labelText3 feed the running headers, while ReportName below lists
                // the assessment title first and the report name second.
                string labelText3 = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string label2Text = IL8NHelper._getstring(category, "S66", "Configuration Change Report");
                string label4Text = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                configurationChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, labelText, labelText3, reportStyle, theme, "");
                configurationChangeReportVariables._reportStyle.ReportName = new List<string>() { label4Text, label2Text };
                configurationChangeReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc); // Without this, nuget adds one before each new table but the table of contents shows up on last page




                // Dict 1a holds audit target-resource rows and 1b holds modified-property rows,
                // both keyed the same way and filled by the helpers below.
                Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> targetResourcesIdAndAssociatedRowsDict1a = new Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>>();
                Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> targetResourcesIdAndAssociatedRowsDict1b = new Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>>();

                MicrosoftCloudReportHelperNA.PopulateAuditTargetResourcesDicts(data, ref targetResourcesIdAndAssociatedRowsDict1a);
                MicrosoftCloudReportHelperNA.PopulateTargetResourcesModifiedPropertyValues(data, ref targetResourcesIdAndAssociatedRowsDict1b);

                // Create a dict to convert userPrincipalNames from DirectoryAudit, to replace HTTP URLs.
                Dictionary<string, string> replaceIdWithUpnDict1 = new Dictionary<string, string>();
                // This id-to-UPN map is passed to GetTargetResourceTable for each resource
                // section.
                MicrosoftCloudReportHelperNA.PopulateDirectoryAuditIdAndUserPrincipalNamesDict(data, ref replaceIdWithUpnDict1);



                List<string> targetResourceTitles = new List<string>();

                // This loop uses the same filter and title format as the body loop below, so each
                // table-of-contents entry produces the same numbered text as its heading. Since
                // the dictionary is not modified in between, both loops see the keys in the same
                // order.
                foreach (KeyValuePair<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> keyval in targetResourcesIdAndAssociatedRowsDict1a)
                {
                    // Only add to table of contents titles if the resource key has auditRow changes AND if it has ModifiedProperty changes
                    if (!targetResourcesIdAndAssociatedRowsDict1b.ContainsKey(keyval.Key))
                    {
                        continue;
                    }

                    // The first row is read without a check, so each list is assumed to hold at
                    // least one row. Here, outside the inner try, a failure would end the whole
                    // report through the outer catch.
                    string targetResourcesId2 = keyval.Value[0].TargetResourcesId; // Every object in this list is the same target resource. But different audit rows point to different parts of the path.

                    // Combine the different parts of the path, which are stored in different targetResource rows that were initially imported from the TargetResources xml string
                    string targetResourcesDisplayName2 = MicrosoftCloudReportHelperNA.GetTargetResourceDisplayNameFromList(keyval.Value);

                    // For example, display name "Policy A" and id "abc" give "Policy A (abc)". An
                    // empty display name gives just "(abc)".
                    string combinedTargetResourceTitle = targetResourcesDisplayName2 + " (" + targetResourcesId2 + ")";
                    if (String.IsNullOrEmpty(targetResourcesDisplayName2))
                    {
                        combinedTargetResourceTitle = "(" + targetResourcesId2 + ")";
                    }

                    targetResourceTitles.Add(combinedTargetResourceTitle);
                }

                // Create Table of Contents																	   
                TableOfContents(doc, targetResourceTitles);


                // Section counter for the body. It starts at 1 for Overview, as the table of
                // contents does, so heading numbers and link targets line up.
                int i2 = 1;


                // With i2 = 1 this heading reads "1 - Overview", and its bookmark id is derived
                // from that full text.
                AddH1(doc, NumDots(i2) + IL8NHelper._getstring(category, "S3", "Overview"), configurationChangeReportVariables.bookmarkidAndTargetDict, pcm);
                i2++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S69", "This report shows property changes per Target Resource for audit, change management and verification purposes. For each resource, recent changes are listed along with the old value and the new value. If a Target Resource has over 5000 changes, only 5000 are displayed."));



                foreach (KeyValuePair<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> keyval in targetResourcesIdAndAssociatedRowsDict1a)
                {
                    // Only print out Target Resources if they have Standard audit rows AND provisioned data rows
                    if (!targetResourcesIdAndAssociatedRowsDict1b.ContainsKey(keyval.Key))
                    {
                        continue;
                    }

                    string targetResourcesId2 = keyval.Value[0].TargetResourcesId; // Every object in this list is the same target resource. But different audit rows point to different parts of the path.

                    // Combine the different parts of the path, which are stored in different targetResource rows that were initially imported from the TargetResources xml string
                    string targetResourcesDisplayName2 = MicrosoftCloudReportHelperNA.GetTargetResourceDisplayNameFromList(keyval.Value);

                    string targetResourceType = keyval.Value[0].Type;
                    string combinedTargetResourceTitle = targetResourcesDisplayName2 + " (" + targetResourcesId2 + ")";
                    if (String.IsNullOrEmpty(targetResourcesDisplayName2))
                    {
                        combinedTargetResourceTitle = "(" + targetResourcesId2 + ")";
                    }


                    // A failure for one resource is swallowed so the remaining resources still
                    // print. Its table-of-contents entry has already been written, though.
                    try
                    {
                        // Add header text.
                        string headerText = NumDots(i2) + combinedTargetResourceTitle;

                        string resourceTypeString = IL8NHelper._getstring(category, "S70", "Resource Type: ") + targetResourceType;



                        List<string> omitReasons = new List<string>();
                        // omitReasons is filled by reference with the change types the helper left
                        // out.
                        Independentsoft.Office.Word.Tables.Table targetResourceTable = MicrosoftCloudReportHelperNA.GetTargetResourceTable(doc, targetResourcesIdAndAssociatedRowsDict1a, targetResourcesIdAndAssociatedRowsDict1b, ref omitReasons, targetResourcesId2, reportStyle, replaceIdWithUpnDict1);

                        // i2 is passed by reference, so the number of the next heading comes from
                        // whatever value this helper leaves behind.
                        MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, headerText, configurationChangeReportVariables.bookmarkidAndTargetDict, ref i2, resourceTypeString,
                            targetResourceTable, IL8NHelper._getstring(category, "S71", "Target Resource Data for ") + combinedTargetResourceTitle + IL8NHelper._getstring(category, "S72", " is not available."), pcm, addPageBreak: false, colorRow2FirstColoredCell: false);

                        if (omitReasons.Count > 0)
                        {
                            string prehaveString = IL8NHelper._getstring(category, "S506", "Due to the large amount of data the following types of changes were omitted");
                            // For example, reasons A and B produce "...were omitted: 'A', 'B'".
                            string omittedReasonsString = prehaveString + ": '" + String.Join("', '", omitReasons.ToArray()) + "'";

                            AddEmptyPara(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, omittedReasonsString, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, isItalics: true);
                        }
                    }
                    catch (Exception)
                    {
                    }


                }


                // This checks only the modified-property dictionary. If it has entries but none of
                // their keys appear in the audit dictionary, no sections print and this message is
                // not shown either.
                if (targetResourcesIdAndAssociatedRowsDict1b.Count == 0)
                {
                    AddEmptyPara(doc);
                    AddParaItalics(doc, IL8NHelper._getstring(category, "S73", "No Configuration Changes Detected."));
                }







                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc); // Last step prior to Return.

                // The document is cleaned and saved as a chunk before the bookmark map collected
                // during this run is given to OverWriteFirstDocxWithCorrectOtherFileBookmarks.
                OfficeApiUtil.CleanDoc(doc);
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(configurationChangeReportVariables.bookmarkidAndTargetDict);
            }

            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller gets no exception.
                ReportLogger.Log("Error generating document: " + ex);
            }

            Thread.CurrentThread.CurrentCulture = LastCultureUsed;
        }



        /// <summary>
        /// Writes the heading and one linked entry per title, numbering Overview 1 and the
        /// resources 2, 3 and so on. For example, titles "X (1)" and "Y (2)" link to bookmarks
        /// built from "1 - Overview", "2 - X (1)" and "3 - Y (2)".
        /// </summary>
        public static void TableOfContents(WordDocument doc, List<string> targetResourceTitles)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // In modern mode the entry text carries no number. The counter is passed as the
                // indent, and the link target adds the number back.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int indentLevel1 = 1;
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S3", "Overview"), indentLevel1); // Overview
                indentLevel1++;

                foreach (string targetResourceTitle in targetResourceTitles)
                {
                    AddBookmarkHyperlinkReportModern(doc, "", targetResourceTitle, indentLevel1);
                    indentLevel1++;
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int indentLevel1 = 1;
                // In the legacy branch the number is part of the visible text and the indent is
                // always 0, so the bookmark id comes straight from what is displayed.
                AddBookmarkHyperlink(doc, "", NumDots(indentLevel1) + IL8NHelper._getstring(category, "S3", "Overview"), 0); // Overview
                indentLevel1++;

                foreach (string targetResourceTitle in targetResourceTitles)
                {
                    AddBookmarkHyperlink(doc, "", NumDots(indentLevel1) + targetResourceTitle, 0);
                    indentLevel1++;
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }


        /// <summary>
        /// Builds a section prefix from up to three levels, where -1 means absent. For example, 3
        /// gives "3 - ", (2, 1) gives "2.1 - ", and (2, -1, 4) gives "2.4 - " because count3 is
        /// checked independently of count2.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string text = count.ToString() ?? "";
            if (count2 > -1)
            {
                text += "." + count2.ToString();
            }

            if (count3 > -1)
            {
                text += "." + count3.ToString();
            }

            text += " - ";
            return text;
        }

        // Config change doesn't have an off switch toggle for its headers, so defaults to only using one size of header, which is H1.



        public static void AddH1(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            // The bookmark comes before the heading, and its id is derived from the full heading
            // text including the number. Changing that text also changes the link target.
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddPara(WordDocument doc, string text)
        {
            // Body paragraphs are centered.
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
        }
        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, isItalics: true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }


        /// <summary>
        /// The link target is derived from the visible text, so that text must equal the heading
        /// text exactly for the link to resolve.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string hyperlinkTarget = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(hyperlinkTarget, hyperlinkText, nonBMText, doc, indent);
        }
        /// <summary>
        /// The target is built from NumDots(indent) plus the title, while only the title is
        /// displayed. The indent must therefore equal the heading's section number.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModern(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string hyperlinkTarget = SurveyResults.GetBookmarkId(NumDots(indent) + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(hyperlinkTarget, hyperlinkText, indent, doc);
        }

        /// <summary>
        /// The dictionary and page manager are optional, and null is forwarded unchanged to
        /// AddBookmark.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, bookmarkidAndTargetDict, pcm);
        }
    }
}
