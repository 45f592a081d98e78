/*
 * Turns a survey model into a single-sheet spreadsheet. The bytes and file entry points both hand
 * a stream to GenerateSurveyTemplateDocument. It stores the report style in a static field, names
 * one worksheet from a localized prefix plus the survey name, writes rows for each category that
 * has at least one enabled topic, applies page setup and saves. Rows are written through
 * OfficeApiXlsUtil.AddToSheet with explicit row numbers, which each method advances only in its
 * own local copy. Three further helpers build Word content controls whose tag is a pipe-joined
 * name and tag list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Reports;
using System.Globalization;
using System.Threading;
using System.IO;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NetworkAssessment;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Word.CustomMarkup;

namespace NetworkAssessment.Survey.Reports
{
    using Survey = NetworkAssessment.Survey.Model.Survey;
    using Category = NetworkAssessment.Survey.Model.Category;
    using Topic = NetworkAssessment.Survey.Model.Topic;
    using Choice = NetworkAssessment.Survey.Model.Choice;
    using Workbook = Independentsoft.Office.Spreadsheet.Workbook;
    using Color = Independentsoft.Office.Word.Color;

    public class SurveyResponseXlsx
    {

        /// <summary>
        /// Resource group passed as the first argument to each IL8NHelper._getstring call here,
        /// together with a key and an English text.
        /// </summary>
        private static string categoryResx = "Survey Template Docx";
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
        public static string _defaultFontName = "Calibri";
        public static int tableFontSize = 18;
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89)); //"595959"
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");
        public static int _spacesBetweenSections = 5;
        /// <summary>
        /// Static and overwritten by each GenerateSurveyTemplateDocument call, so all callers in
        /// the process share whichever style was set last.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);


        /// <summary>
        /// Generation catches and prints its own failures, so a failed run returns whatever bytes
        /// reached the MemoryStream, which can be an empty array.
        /// </summary>
        public static byte[] GenerateSurveyTemplateDocumentBytes(IReportStyle reportStyle, Survey data)
        {
            //Create our MemoryStream to save our file into
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyTemplateDocument(reportStyle, outStream, data);

            //Get our document as a byte[] array to return
            return outStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. No exception reaches the using block from
        /// generation, so a failed run can leave a partial or empty file.
        /// </summary>
        public static void GenerateSurveyTemplateDocumentFile(string fileName, IReportStyle reportStyle, Survey data)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateSurveyTemplateDocument(reportStyle, outStream, data);
            }
        }

        public static void GenerateSurveyTemplateDocument(IReportStyle reportStyle, Stream outStream, Survey data)
        {
            _reportStyle = reportStyle;

            //Save our original culture info
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // Any exception from building or saving the workbook is written to the console and not
            // rethrown, so callers get no signal of failure.
            try
            {
                Independentsoft.Office.Spreadsheet.Workbook doc = new Independentsoft.Office.Spreadsheet.Workbook();

                // With the English text, the title is "Survey-" plus the survey name, cut to 31
                // characters by CreateWorksheet; a 30-character name keeps only its first 24
                // characters.
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(categoryResx, "S9", "Survey") + "-" + data.Name);
                int row = 1;
                AddTemplateTable(sheet, data, row);
                doc.Sheets.Add(sheet);

                // Page setup is applied to the whole workbook, passed by reference, after the
                // filled sheet has been added to it.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref doc, true);

                doc.Save(outStream);
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.ToString());
            }

            //Set the culture back to what it originally was
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Each category whose Topics hold an enabled topic goes to AddCategoryTable, and the start
        /// row passed grows by one per such category. Starting at 1 with categories A (enabled
        /// topics), B (none) and C (enabled), A gets row 1, C gets row 2, and B is skipped.
        /// </summary>
        public static void AddTemplateTable(Worksheet sheet, Survey data, int row)
        {
            
            foreach (Category c in data.Categories)
            {
                List<Topic> topicEnabledCount = c.Topics.FindAll(item => item.Enabled);

                if (topicEnabledCount != null && topicEnabledCount.Count > 0)
                    AddCategoryTable(sheet, c, row++);
            }
        }

        /// <summary>
        /// The Tag is the name followed by each tag, joined by pipes, with the trailing pipe
        /// removed. Name "Q1" with tags "a" and "b" gives "Q1|a|b", and an empty tag list gives
        /// "Q1".
        /// </summary>
        public static StructuredDocumentTag GetFormTextBox(string textBoxName, List<string> tags, string alias)
        {
            StructuredDocumentTag formTextBox = new StructuredDocumentTag();
            System.Text.StringBuilder tagTxt = new System.Text.StringBuilder();
            tagTxt.Append(textBoxName).Append(@"|");
            foreach (string s in tags)
            {
                tagTxt.Append(s).Append(@"|");
            }
            if (tagTxt.Length > 0)
            {
                tagTxt.Length -= 1;
            }
            formTextBox.Properties.Tag = tagTxt.ToString();
            formTextBox.Properties.Alias = alias;
            Run run = new Run();

            return formTextBox;
        }

        /// <summary>
        /// Uses the same tag building as GetFormTextBox, then adds a drop-down with two fixed items
        /// in this order: display "Yes" with value "YES", and display "No" with value "NO".
        /// </summary>
        public static StructuredDocumentTag GetFormYesNoChoice(string checkBoxName, List<string> tags, string alias)
        {
            StructuredDocumentTag formChoice = new StructuredDocumentTag();
            System.Text.StringBuilder tagTxt = new System.Text.StringBuilder();
            tagTxt.Append(checkBoxName).Append(@"|");
            foreach (string s in tags)
            {
                tagTxt.Append(s).Append(@"|");
            }
            if (tagTxt.Length > 0)
            {
                tagTxt.Length -= 1;
            }
            formChoice.Properties.Tag = tagTxt.ToString();
            formChoice.Properties.Alias = alias;
            formChoice.Properties.DropDownList = new DropDownList();
            var item = new DropDownListItem() { DisplayText = "Yes", Value = "YES" };
            var item2 = new DropDownListItem() { DisplayText = "No", Value = "NO" };
            formChoice.Properties.DropDownList.Items.Add(item);
            formChoice.Properties.DropDownList.Items.Add(item2);

            return formChoice;
        }

        /// <summary>
        /// Uses the same tag building, then adds one drop-down item per entry of choices in list
        /// order, with display text and value both equal to the entry. Duplicates become duplicate
        /// items, and an empty list gives an empty drop-down.
        /// </summary>
        public static StructuredDocumentTag GetFormChoice(string choiceName, List<string> tags, string alias, List<string> choices)
        {
            StructuredDocumentTag formChoice = new StructuredDocumentTag();
            System.Text.StringBuilder tagTxt = new System.Text.StringBuilder();
            tagTxt.Append(choiceName).Append(@"|");
            foreach (string s in tags)
            {
                tagTxt.Append(s).Append(@"|");
            }
            if (tagTxt.Length > 0)
            {
                tagTxt.Length -= 1;
            }
            formChoice.Properties.Tag = tagTxt.ToString();
            formChoice.Properties.Alias = alias;
            formChoice.Properties.DropDownList = new DropDownList();
            foreach (string s in choices)
            {
                var item = new DropDownListItem() { DisplayText = s, Value = s };
                formChoice.Properties.DropDownList.Items.Add(item);
            }
            return formChoice;
        }

        /// <summary>
        /// The heading is the index, a period and the name, so index 3 and "Backups" give "3.
        /// Backups". For a plain topic starting at row 10, the heading goes to row 10 and the
        /// instructions to row 11. For a follow-up, the "Follow-up: " line takes row 10, the
        /// heading row 11 and the instructions row 12.
        /// </summary>
        public static void AddTopicTable(Worksheet sheet, Topic topic, int index,
            Boolean isFollowUp, string followupHeader, int row)
        {
            string topicHeading = index.ToString() + ". " + topic.Name;

            if (isFollowUp)
            {

                OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { "Follow-up: " + followupHeader });
                OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { topicHeading });
            }
            else
                OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { topicHeading });

            OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { topic.Instructions });



            // build our actual table

            
            Row dataRow = new Row();
            Cell cell = new Cell();

            // build choices
            List<Topic> followupTopics = new List<Topic>();
            foreach (Choice choice in topic.Choices)
            {
                if (choice.FollowUpTopics != null)
                {
                }
            }

            if (topic.FollowUpTopic != null)
            {
                followupTopics.Add(topic.FollowUpTopic);
            }

            if (followupTopics.Count > 0)
            {
            }
        }









        /// <summary>
        /// Writes the name at the start row, skips a row, writes the instructions at start+2 and
        /// skips another row. Topic numbers count only enabled topics, so enabled, disabled,
        /// enabled topics get 1 and 2. Each enabled topic is passed start+4 as its row.
        /// </summary>
        public static void AddCategoryTable(Worksheet sheet, Category category, int row)
        {
            OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { category.Name });
            row++;
            OfficeApiXlsUtil.AddToSheet(ref sheet, row++, new string[] { category.Instructions });
            row++;

            int topicCount = 0;
            foreach (Topic topic in category.Topics)
            {
                if (!topic.Enabled)
                    continue;

                AddTopicTable(sheet, topic, ++topicCount, false, string.Empty, row);
            }
        }

        public static Worksheet CreateWorksheet(string title)
        {
            // Sheet title cannot exceed 31 chars.
            string truncatedTitle = title;
            truncatedTitle = OfficeApiXlsUtil.TruncateTo31Chars(truncatedTitle);
            //Create the worksheet
            Worksheet worksheet = new Worksheet(truncatedTitle);

            return worksheet;
        }
    }
}
