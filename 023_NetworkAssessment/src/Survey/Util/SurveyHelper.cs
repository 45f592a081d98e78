/*
 * Static helpers for the survey model: DataContract save and load, lookups and counts over the
 * category, topic and follow-up tree, answer import from a previous survey or a tagged Word
 * document, copying answers between surveys, issue and SWOT extraction, and builders for topics
 * and checklist tables. Most walks visit the root topics, then recurse through the blank/not-blank
 * and checked/unchecked follow-up lists and each choice's follow-ups. Many lookups write
 * ParentTopic, CategoryId or an empty Response onto the topics they pass, and name-based matching
 * depends on those fields being set first. The statistics and issue methods follow only the branch
 * the current answer activates.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.CustomMarkup;
using MindFusion.Diagramming;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Xml;

namespace NetworkAssessment.Survey.Util
{
    public static class SurveyHelper
    {
        public enum TopicType
        {
            Note,
            Image
        }

        public enum TopicCircle
        {
            Yes,
            No,
            NA
        }

        public enum TopicDataType
        {
            Text,
            Number,
            Date
        }

        /// <summary>
        /// Decides which answer fields and follow-up lists a topic uses throughout this class:
        /// FreeForm reads Response and the blank/not-blank lists, CheckList reads Checked and the
        /// checked/unchecked lists, MultipleChoice reads Choices and each choice's follow-ups, and
        /// Table reads Table. No branch here handles None, so such a topic is only checked for a
        /// non-empty Response when mandatory and never yields follow-ups or issues.
        /// </summary>
        public enum TopicStyle
        {
            None,
            MultipleChoice,
            FreeForm,
            CheckList,
            Table
        }

        /// <summary>
        /// Copied from the current table onto a merged table in PopulateMergedTable; the two-column
        /// checklist builder sets None.
        /// </summary>
        public enum TablePermissions
        {
            None,
            CanAddRows,
            CanDeleteRows,
            FullEdit,
        }

        /// <summary>Localisation category of the worksheet template strings.</summary>
        public const string SurveyTemplateResx = "Survey Template";

        /// <summary>
        /// ReadOnly columns are never copied from a previous table and never counted as unanswered;
        /// every other style counts as editable. A CheckBox column in a table of exactly two
        /// columns makes PopulateMergedTable take the previous rows wholesale.
        /// </summary>
        public enum ColumnStyle
        {
            ReadOnly,
            MultipleChoice,
            CheckBox,
            Text
        }

        /// <summary>
        /// Key of the per-category grouping built by GetCategorySwots; Threat together with
        /// KeyPoint also selects topics in GetTopicsWithThreatKeypoints.
        /// </summary>
        public enum SwotType
        {
            Strength,
            Weakness,
            Opportunity,
            Threat
        }

        /// <summary>
        /// Each value except None maps to exactly one dashboard category string in
        /// GetCategoryString; None, and any value not listed there, gives an empty category list.
        /// </summary>
        public enum IssueCategory
        {
            None,
            Network,
            Hardware,
            Software,
            Security,
            Password,
            SQL,
            [EnumMember(Value = "Microsoft Cloud")]
            MicrosoftCloud,
            [EnumMember(Value = "Microsoft Teams")]
            MicrosoftTeams,
            [EnumMember(Value = "Microsoft Exchange")]
            MicrosoftExchange
        }

        public enum MatchValueType
        {
            Blank,
            NotBlank,
            Checked,
            NotChecked,
            Choice
        }
        public enum MatchType
        {
            MatchAny,
            MatchAll
        }
        #region File
        /// <summary>
        /// Builds a plain-text dump of the survey, one labelled, tab-separated line per field. For
        /// each topic it writes id, name and instructions, then one row line per table row when the
        /// topic is table-style, then each choice label followed by that choice's follow-up topics.
        /// Follow-ups are written one level deep only, and those in the blank/not-blank or
        /// checked/unchecked lists are not written at all. A blank line separates topics.
        /// </summary>
        public static string GetTextOutput(Model.Survey rValue)
        {
            string s = "";
            foreach (var c in rValue.Categories)
            {
                s += "Category Name:\t" + c.Name + Environment.NewLine;
                s += "Category Id:\t" + c.Id + Environment.NewLine;

                foreach (var t in c.Topics)
                {
                    s += "Topic Id:\t" + t.Id + Environment.NewLine;
                    s += "Topic Name:\t" + t.Name + Environment.NewLine;
                    s += "Topic Instructions:\t" + t.Instructions + Environment.NewLine;

                    if(t.Style == TopicStyle.Table)
                    {
                        foreach(var r in t.Table.Rows)
                        {
                            s += "Topic Row:\t";

                            foreach(var cl in r.Cells)
                            {
                                // A null cell value concatenates as an empty string, so each row
                                // still gets exactly one tab per cell and columns stay aligned.
                                s += (cl.Value?.ToString() + "\t");
                            }
                            s += Environment.NewLine;
                        }
                    }

                    foreach(var choice in t.Choices)
                    {
                        s += "CHOICE:\t" + choice.Label + Environment.NewLine;
                        if(choice.FollowUpTopics.Count > 0)
                        {
                            foreach (var t2 in choice.FollowUpTopics)
                            {
                                s += "FollowUpTopic Id:\t" + t2.Id + Environment.NewLine;
                                s += "FollowUpTopic Name:\t" + t2.Name + Environment.NewLine;
                                s += "FollowUpTopic Instructions:\t" + t2.Instructions + Environment.NewLine;

                                if (t2.Style == TopicStyle.Table)
                                {
                                    foreach (var r in t2.Table.Rows)
                                    {
                                        s += "FollowUpTopic Row:\t";

                                        foreach (var cl in r.Cells)
                                        {
                                            s += (cl.Value?.ToString() + "\t");
                                        }
                                        s += Environment.NewLine;
                                    }
                                }
                            }
                        }
                    }
                    s += Environment.NewLine;
                }
            }
            return s;
        }

        /// <summary>
        /// Writes the whole survey graph as DataContract XML; FileMode.Create creates the file or
        /// truncates an existing one, so an earlier save at the same path is fully replaced rather
        /// than partly overwritten.
        /// </summary>
        public static void SaveSurvey(string fileName, Model.Survey survey)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(Model.Survey));
                serializer.WriteObject(fileStream, survey);
            }
        }

        /// <summary>
        /// Reads a file written by SaveSurvey. ReadObject with verifyObjectName set to true throws
        /// if the root element is not the serialized Survey contract, so a file of another type
        /// fails instead of yielding an empty object.
        /// </summary>
        public static Model.Survey LoadSurvey(string fileName)
        {
            Model.Survey surveyNew = null;
            using (FileStream fileStreamNew = new FileStream(fileName, FileMode.Open))
            {
                // The default XmlDictionaryReaderQuotas limits on string content and array length
                // are far smaller than these, so raising them lets surveys with very long strings
                // or large arrays load; the other quota settings keep their defaults.
                var quotas = new XmlDictionaryReaderQuotas();
                quotas.MaxArrayLength = 999999999;
                quotas.MaxStringContentLength = int.MaxValue;

                using (var readerNew = XmlDictionaryReader.CreateTextReader(fileStreamNew, quotas))
                {
                    DataContractSerializer serializerNew = new DataContractSerializer(typeof(Model.Survey));
                    surveyNew = (Model.Survey)serializerNew.ReadObject(readerNew, true);
                }
            }
            return surveyNew;
        }

        /// <summary>
        /// Same deserialization as the file overload but from a byte array, such as one returned by
        /// GetSurveyBytes; the MemoryStream over the array is disposed when reading ends.
        /// </summary>
        public static Model.Survey LoadSurvey(byte[] bytes)
        {
            Model.Survey surveyNew = null;
            using (MemoryStream fileStreamNew = new MemoryStream(bytes))
            {
                var quotas = new XmlDictionaryReaderQuotas();
                quotas.MaxArrayLength = 999999999;
                quotas.MaxStringContentLength = int.MaxValue;

                using (var readerNew = XmlDictionaryReader.CreateTextReader(fileStreamNew, quotas))
                {
                    DataContractSerializer serializerNew = new DataContractSerializer(typeof(Model.Survey));
                    surveyNew = (Model.Survey)serializerNew.ReadObject(readerNew, true);
                }
            }
            return surveyNew;
        }

        /// <summary>
        /// Takes ownership of the caller's stream: the using block disposes fs once the survey is
        /// read, so the caller must not use the stream afterwards. Otherwise it reads with the same
        /// raised quotas as LoadSurvey.
        /// </summary>
        public static Model.Survey LoadSiteSurvey(Stream fs)
        {
            Model.Survey surveyNew = null;
            using (fs)
            {
                var quotas = new XmlDictionaryReaderQuotas();
                quotas.MaxArrayLength = 999999999;
                quotas.MaxStringContentLength = int.MaxValue;

                using (var readerNew = XmlDictionaryReader.CreateTextReader(fs, quotas))
                {
                    DataContractSerializer serializerNew = new DataContractSerializer(typeof(Model.Survey));
                    surveyNew = (Model.Survey)serializerNew.ReadObject(readerNew, true);
                }
            }
            return surveyNew;
        }

        /// <summary>
        /// In-memory counterpart of SaveSurvey whose output round-trips through LoadSurvey(byte[]).
        /// </summary>
        public static byte[] GetSurveyBytes(Model.Survey survey)
        {
            byte[] bytes = null;
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractSerializer serializerSurvey = new DataContractSerializer(typeof(Model.Survey));
                serializerSurvey.WriteObject(ms, survey);
                // ToArray returns only the bytes written, not the stream's whole internal buffer.
                bytes = ms.ToArray();
            }
            return bytes;
        }



        #endregion

        #region Survey Import

        /// <summary>
        /// When a user authors a new version of the survey, we need to be able to
        /// take their prior answers to questions and populate the new survey with them.
        /// </summary>
        /// <param name="currentSurvey"></param>
        /// <param name="previousSurvey"></param>
        public static void PopulatePreviousSurveyAnswers(Model.Survey currentSurvey, Model.Survey previousSurvey, bool includeCurrentResponse = false)
        {
            // Either survey missing means there is nothing to merge. Each root topic of the
            // current survey goes through the private overload, which then recurses into that
            // topic's follow-ups; categories or topic lists that are null are skipped. With
            // includeCurrentResponse the previous values also replace the live answer fields
            // instead of only filling the Previous* fields.
            if (currentSurvey == null || previousSurvey == null)
            {
                return;
            }
            if (currentSurvey.Categories != null)
                foreach (var category in currentSurvey.Categories)
                {
                    if (category.Topics != null)
                        foreach (var topic in category.Topics)
                        {
                            PopulatePreviousSurveyAnswers(topic, previousSurvey, includeCurrentResponse);
                        }
                }
        }

        /// <summary>
        /// Finds the prior topic by Id anywhere in the previous survey, root or follow-up, and uses
        /// only the first match. The lookup sets a null root Response in previousSurvey to "" as a
        /// side effect. Checklist and table topics go through the table merge, so their Response is
        /// not carried over; every other style copies Response into PreviousAnswer. Note,
        /// respondent and attachments are carried for every style. It then recurses into all four
        /// follow-up lists whatever the style, and into choice follow-ups for multiple-choice
        /// topics.
        /// </summary>
        private static void PopulatePreviousSurveyAnswers(Topic currentTopic, Model.Survey previousSurvey, bool includeCurrentResponse = false)
        {
            var previousTopics = GetTopicOrFollowupTopicWithId(previousSurvey, currentTopic.Id);
            if ((previousTopics != null) && (previousTopics.Count > 0))
            {
                if (currentTopic.Style == TopicStyle.CheckList || currentTopic.Style == TopicStyle.Table)
                {
                    //Are we dealing with a previous inform IT document
                    InformTable.KeyMatcher keyMatcher = null;

                    // For these two worksheet names previous rows are paired using a comparer that
                    // treats 'On-Prem AD' and 'On-Prem' as the same key segment, and for the
                    // access review also 'Azure Ad' as 'Azure AD'; for any other survey keyMatcher
                    // stays null and no override is passed to GetRowWithKey.
                    if(previousSurvey.Name == "Asset Inventory Worksheet" || previousSurvey.Name == "User Access Review Worksheet")
                    {
                        bool isUserAccessReview = previousSurvey.Name == "User Access Review Worksheet";

                        keyMatcher = new InformTable.KeyMatcher((note, noteToCompare) =>
                        {
                            // Wrapping both keys in '|' lets the replacement hit the first and
                            // last segment as well as middle ones, while the surrounding pipes
                            // keep it from matching inside a longer segment. Example:
                            // 'Srv01|On-Prem AD' becomes '|Srv01|On-Prem AD|', then
                            // '|Srv01|On-Prem|', and after Trim('|') 'Srv01|On-Prem', which equals
                            // a key stored as 'Srv01|On-Prem'.
                            string sourceNote = ("|" + note + "|").Replace("|On-Prem AD|", "|On-Prem|");
                            string destinationNote = ("|" + noteToCompare + "|").Replace("|On-Prem AD|", "|On-Prem|");

                            if (isUserAccessReview)
                            {
                                sourceNote = sourceNote.Replace("|Azure Ad|", "|Azure AD|");
                                destinationNote = destinationNote.Replace("|Azure Ad|", "|Azure AD|");
                            }
                            return (object.Equals(sourceNote.Trim('|'), destinationNote.Trim('|')) == true);
                        });
                    }

                    // PreviousTable keeps the prior table as it is; PopulateMergedTable reads it
                    // and builds MergedTable from the current table's rows, returning early
                    // without merging when a table is missing or the shapes are incompatible.
                    currentTopic.PreviousTable = previousTopics[0].Table;
                    PopulateMergedTable(currentTopic, includeCurrentResponse, keyMatcher);
                }
                else
                {
                    currentTopic.PreviousAnswer = previousTopics[0].Response;

                    // The prior answer replaces the current one outright, even when the prior
                    // answer is empty.
                    if (includeCurrentResponse)
                    {
                        currentTopic.Response = currentTopic.PreviousAnswer;
                    }
                }

                currentTopic.PreviousNote = previousTopics[0].Note;
                currentTopic.PreviousRespondent = previousTopics[0].Respondent;
                
                if (includeCurrentResponse)
                {
                    currentTopic.Note = currentTopic.PreviousNote;
                    currentTopic.Respondent = currentTopic.PreviousRespondent;
                }

                // Attachments are only touched when the prior topic has a list.
                // PreviousAttachments is cleared before refilling, so a repeated import does not
                // stack old entries, while the live Attachments list is appended to rather than
                // replaced.
                if (previousTopics[0].Attachments != null)
                {
                    currentTopic.PreviousAttachments.Clear();
                    currentTopic.PreviousAttachments.AddRange(previousTopics[0].Attachments);

                    if (includeCurrentResponse)
                    {
                        currentTopic.Attachments.AddRange(currentTopic.PreviousAttachments);
                    }
                }
            }

            // Follow-up lists are visited regardless of the topic's style or current answer, so
            // branches that are hidden now also receive their prior values and show them if they
            // become visible.
            if (currentTopic.NotBlankResponseFollowUpTopics != null)
                foreach (var subTopic in currentTopic.NotBlankResponseFollowUpTopics)
                {
                    PopulatePreviousSurveyAnswers(subTopic, previousSurvey, includeCurrentResponse);
                }

            if (currentTopic.BlankResponseFollowUpTopics != null)
                foreach (var subTopic in currentTopic.BlankResponseFollowUpTopics)
                {
                    PopulatePreviousSurveyAnswers(subTopic, previousSurvey, includeCurrentResponse);
                }

            if (currentTopic.CheckedFollowUpTopics != null)
                foreach (var subTopic in currentTopic.CheckedFollowUpTopics)
                {
                    PopulatePreviousSurveyAnswers(subTopic, previousSurvey, includeCurrentResponse);
                }

            if (currentTopic.UncheckedFollowUpTopics != null)
                foreach (var subTopic in currentTopic.UncheckedFollowUpTopics)
                {
                    PopulatePreviousSurveyAnswers(subTopic, previousSurvey, includeCurrentResponse);
                }

            // Choice follow-ups are only reached for multiple-choice topics, unlike the four lists
            // above.
            if (currentTopic.Style == TopicStyle.MultipleChoice)
            {
                if (currentTopic.Choices != null)
                    foreach (var choice in currentTopic.Choices)
                    {
                        if (choice.FollowUpTopics != null)
                            foreach (var subTopic in choice.FollowUpTopics)
                            {
                                PopulatePreviousSurveyAnswers(subTopic, previousSurvey, includeCurrentResponse);
                            }
                    }
            }
        }

        /// <summary>
        /// Builds topic.MergedTable from the current table's columns and permissions and fills its
        /// rows from topic.PreviousTable. It returns without merging when either table or column
        /// list is missing, when the column counts differ (except for the two NIST application
        /// table ids), or when a key column's header differs in the previous table or its position
        /// does not exist there. A header mismatch returns after MergedTable has already been reset
        /// to an empty table. Only when it runs to the end with includeCurrentResponse set does the
        /// merged table replace topic.Table.
        /// </summary>
        private static void PopulateMergedTable(Topic topic, bool includeCurrentResponse = false, InformTable.KeyMatcher keyMatchOverride = null)
        {
            if (topic == null)
            {
                return;
            }
            var currentTable = topic.Table;
            var previousTable = topic.PreviousTable;

            if (currentTable == null || previousTable == null)
            {
                return;
            }
            if (currentTable.Columns == null || previousTable.Columns == null)
            {
                return;
            }
            if (currentTable.Columns.Count != previousTable.Columns.Count)
            {
                // Only these two table ids tolerate a differing column count; the key-header check
                // below still applies to them, and a key position beyond the previous table's
                // columns ends the merge.
                if (topic.Id != "NIST_APPLICATION_TABLE" && topic.Id != "NIST_ADDITIONAL_APPLICATION_TABLE")
                {
                    return;
                }
            }

            topic.MergedTable = new InformTable();
            topic.MergedTable.Columns.AddRange(currentTable.Columns);
            topic.MergedTable.Permissions = currentTable.Permissions;
            topic.MergedTable.Rows = new List<Model.InformTableRow>();

            // keyColumns holds the positions of IsKey columns, used to pair rows; copyColumns
            // holds every non-read-only position, the cells whose previous values are carried
            // over. A column can be in both. Example: in the layout from
            // CreateChecklistTopic2ColLocalized, column 0 (checkbox) is a copy column and column 1
            // (read-only, IsKey) is a key column.
            Dictionary<int, string> keyColumns = new Dictionary<int, string>();
            Dictionary<int, string> copyColumns = new Dictionary<int, string>();
            bool hasCheckbox = false;

            for (int i=0; i < currentTable.Columns.Count; i++)
            {
                var currentColumn = currentTable.Columns[i];
                
                if (currentColumn.IsKey)
                {
                    if (!keyColumns.ContainsKey(i))
                    {
                        keyColumns.Add(i, currentColumn.Header);
                    }
                }
                
                if (currentColumn.ColumnStyle != ColumnStyle.ReadOnly)
                {
                    if (!copyColumns.ContainsKey(i))
                    {
                        copyColumns.Add(i, currentColumn.Header);
                    }
                }

                if (currentColumn.ColumnStyle == ColumnStyle.CheckBox)
                {
                    hasCheckbox = true;
                }
            }

            //
            // Make sure all key columns match exactly (headers and ordering)
            // If that is true, then just do a 1:1 match with only editable columns, otherwise replicate the ordering of the
            // the previous survey's key columns.
            try
            {
                // A key position past the end of the previous column list throws, and the catch
                // below treats that exactly like a header mismatch.
                foreach (int pos in keyColumns.Keys)
                {
                    if (previousTable.Columns[pos].Header != keyColumns[pos])
                    {
                        return;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            List<int> listOfKeyColumns = keyColumns.Keys.ToList();
            List<int> listOfCopyColumns = copyColumns.Keys.ToList();
            // Three ways to fill the rows, tried in order. An empty current table with no key
            // columns takes every previous row. Any two-column table with a checkbox column takes
            // every previous row too, even when it has a key column, so checklist tables keep the
            // prior rows, order and checkbox states. Otherwise, with key columns, each current row
            // is paired with its previous row by key. When none applies (current rows present, no
            // keys, not a two-column checkbox table) the merged table ends with no rows.
            if (currentTable.Rows.Count == 0 && listOfKeyColumns.Count == 0)
            {
                topic.MergedTable.Rows.AddRange(previousTable.Rows);
            }
            else if (currentTable.Columns.Count == 2 & hasCheckbox)
            {
                    topic.MergedTable.Rows.AddRange(previousTable.Rows);
            }
            else if (listOfKeyColumns.Count > 0)
            {
                foreach (var row in currentTable.Rows)
                {
                    // Every current row is kept, in current order, through the InformTableRow(row)
                    // constructor; a previous row only contributes values when GetRowWithKey finds
                    // one for this row's key, using keyMatchOverride when one is given. Previous
                    // rows that pair with no current row are left out of the merged table.
                    var note = row.GetKey(listOfKeyColumns);
                    var prevRow = previousTable.GetRowWithKey(listOfKeyColumns, note, keyMatchOverride);

                    var mergedRow = new InformTableRow(row);
                    topic.MergedTable.Rows.Add(mergedRow);
                    var tbri = topic.MergedTable.Rows.Count - 1;
                    if (prevRow != null)
                    {
                        foreach (var pos in listOfCopyColumns)
                        {
                            try
                            {
                                // For each editable column, a previous string replaces the current
                                // cell only when it has non-whitespace text, so a blank previous
                                // entry never wipes a current value; any non-string value,
                                // including null or a checkbox false, always overwrites. Example:
                                // previous 'Yes' over current '' gives 'Yes'; previous ' ' over
                                // current 'N/A' keeps 'N/A'. A cell missing in either row throws,
                                // and only that column of this row is skipped.
                                object obj = prevRow.Cells[pos].Value;
                                if (obj is string)
                                {
                                    if (!string.IsNullOrWhiteSpace(obj.ToString()))
                                        topic.MergedTable.Rows[tbri].Cells[pos].Value = obj;
                                }
                                else
                                {
                                    topic.MergedTable.Rows[tbri].Cells[pos].Value = obj;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            // Only at this point does the merged result become the live table; without
            // includeCurrentResponse it stays in MergedTable alone and topic.Table is left as it
            // was.
            if (includeCurrentResponse)
            {
                topic.Table = topic.MergedTable;
            }
        }

        /// <summary>
        /// Reads the answers entered into the tagged content controls of a Word document
        /// and fills them into the matching topics of the given survey.
        /// </summary>
        /// <param name="surveyWithoutAnswers"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static Model.Survey PopulateSurveyAnswersFromDocx(Model.Survey surveyWithoutAnswers, Stream fs)
        {
            // Works in two passes: the first groups the text of every tagged content control by
            // its tag, the second resolves each tag to topics and writes the answers. The survey
            // passed in is changed in place and the same object is returned. The stream is read by
            // WordDocument and not disposed here.
            WordDocument document = new WordDocument(fs);
            var contentElements = document.GetContentElements();
            var tagResponses = new Dictionary<string, List<string>>();

            // Only Text elements inside Run elements directly under a structured document tag are
            // read. Each text piece is stored separately, so one control can yield several
            // entries, and controls that share a tag accumulate in document order.
            foreach (IContentElement element in contentElements)
            {
                if (element is StructuredDocumentTag)
                {
                    foreach (IContentElement runElement in element.GetContentElements())
                    {
                        if (runElement is Run)
                        {
                            foreach (IContentElement textElement in runElement.GetContentElements())
                            {
                                if (textElement is Text)
                                {
                                    Text text = (Text)textElement;
                                    StructuredDocumentTag documentTag = (StructuredDocumentTag)element;
                                    string value = text.Value;
                                    string tag = documentTag.Properties.Tag;
                                    if (!string.IsNullOrEmpty(tag))
                                    {
                                        // Placeholder texts are skipped, so a tag whose controls
                                        // only ever hold placeholders gets no dictionary entry and
                                        // its topics are left exactly as they were.
                                        if (string.IsNullOrEmpty(value) || value == "Choose an answer." || value == "Enter response here")
                                        {
                                            continue;
                                        }
                                        if (!tagResponses.ContainsKey(tag))
                                        {
                                            tagResponses.Add(tag, new List<string>());
                                        }
                                        tagResponses[tag].Add(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            List<string> tagKeys = tagResponses.Keys.ToList();
            foreach (string key in tagKeys)
            {
                List<string> responses = tagResponses[key];
                // The control tag packs the topic id and the topic's tags as 'id|tag1|tag2'.
                // Example: 'TOPIC_A|Server1|C:' gives topicId 'TOPIC_A' and tags ['Server1',
                // 'C:']; 'TOPIC_A' alone gives no tags. Since an empty tag was never stored, Split
                // returns at least one part.
                string[] keyParts = key.Split('|');
                string topicId = string.Empty;
                List<string> tags = new List<string>();
                if (keyParts.Length != 0)
                {
                    topicId = keyParts[0];
                }
                if (keyParts.Length > 1)
                {
                    for (int i = 1; i < keyParts.Length; i++)
                    {
                        tags.Add(keyParts[i]);
                    }
                }
                // A temporary Topic carries the id and tags into GetTopicOrFollowupTopic in
                // id-and-tag mode, which searches root topics and follow-ups on every branch.
                var searchTopic = new Topic { Id = topicId, Tags = tags };

                foreach (var topic in GetTopicOrFollowupTopic(surveyWithoutAnswers, searchTopic, true))
                {
                    if (topic.Tags == null)
                    {
                        topic.Tags = new List<string>();
                    }
                    if (searchTopic.Tags == null)
                    {
                        searchTopic.Tags = new List<string>();
                    }

                    // The found topic's own tags are normalized in place, null entries becoming
                    // empty strings and line breaks becoming spaces, so a stored tag with a line
                    // break matches the same text written with a space; this permanently changes
                    // the survey's stored tags.
                    int nullIndex = 0;
                    while ((nullIndex = topic.Tags.IndexOf(null)) >= 0)
                    {
                        topic.Tags[nullIndex] = string.Empty;
                    }

                    for (int i = 0; i < topic.Tags.Count; i++)
                    {
                        if (topic.Tags[i].IndexOf(Environment.NewLine) >= 0)
                        {
                            topic.Tags[i] = topic.Tags[i].Replace(Environment.NewLine, " ");
                        }
                    }

                    // Tags must match in order as well as in content, since SequenceEqual compares
                    // position by position.
                    bool tagsMatch = true;
                    try
                    {
                        if (topic.Tags != null && tags != null)
                        {
                            tagsMatch = topic.Tags.ToArray().SequenceEqual(tags);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (tagsMatch)
                    {
                        // Free-form topics get all collected pieces joined without separators,
                        // because one answer can arrive as several text runs; 'Main ' and 'office'
                        // become 'Main office', and every matching free-form topic receives the
                        // full joined text. Other styles take one entry and remove it, so several
                        // topics matching the same tag consume the pieces in document order, and
                        // once they run out later topics get ''.
                        string response = string.Empty;
                        if (responses.Count > 0)
                        {
                            if (topic.Style == TopicStyle.FreeForm)
                            {
                                response = string.Join("", responses);
                            }
                            else
                            {
                                response = responses[0];
                                responses.RemoveAt(0);
                            }
                        }

                        // Checklist: only 'yes' in any letter case checks the box; anything else,
                        // including '' when no entry is left, unchecks it, and Response is set to
                        // 'Checked' or 'Unchecked' to match. Table-style topics are not filled
                        // from the document.
                        if (topic.Style == TopicStyle.CheckList)
                        {
                            topic.Checked = response.ToUpper() == "YES";
                            topic.Response = topic.Checked ? "Checked" : "Unchecked";
                        }
                        else if (topic.Style == TopicStyle.MultipleChoice)
                        {
                            // Multiple choice: the choice whose label equals the text exactly is
                            // selected and mirrored into SelectedChoice and Response; when no
                            // label matches nothing changes. Selected flags already set on other
                            // choices are not cleared here.
                            foreach (var choice in topic.Choices)
                            {
                                if (choice.Label == response)
                                {
                                    choice.Selected = true;
                                    topic.SelectedChoice = choice;
                                    topic.Response = choice.Label;
                                }
                            }
                        }
                        else if (topic.Style == TopicStyle.FreeForm)
                        {
                            topic.Response = response;
                        }
                    }
                }
            }

            return surveyWithoutAnswers;
        }

        /// <summary>
        /// Looks up surveys by exact name; when one exists, the first is written to the ref
        /// variable and appended to surveysToAddFoundSurveysTo. With no match the ref variable
        /// keeps its old value and the list is unchanged.
        /// </summary>
        public static void SetAndAddSurveyIfItExists(ref Model.Survey surveyToSet, List<Model.Survey> allSurveysPassedIn, string surveyTitle, List<Model.Survey> surveysToAddFoundSurveysTo)
        {
            List<Model.Survey> foundSurveys = GetSurveysWithTitle(allSurveysPassedIn, surveyTitle);
            if (foundSurveys != null)
            {
                if (foundSurveys.Count > 0)
                {
                    surveyToSet = foundSurveys[0];
                    if (surveyToSet != null) surveysToAddFoundSurveysTo.Add(surveyToSet);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison on Name. A null list yields an empty list, never null,
        /// so callers can test Count directly.
        /// </summary>
        public static List<Model.Survey> GetSurveysWithTitle(this List<Model.Survey> surveys, string surveyTitle)
        {
            var foundSurveys = new List<Model.Survey>();
            if (surveys == null)
            {
                return foundSurveys;
            }
            foreach (var rSurvey in surveys)
            {
                if (rSurvey.Name == surveyTitle)
                {
                    foundSurveys.Add(rSurvey);
                }
            }
            return foundSurveys;
        }

        /// <summary>
        /// Returns the first survey with that exact Name, or null when no survey has it.
        /// </summary>
        public static Model.Survey GetFirstSurveyWithTitle(this List<Model.Survey> surveys, string surveyTitle)
        {
            Model.Survey survey = null;
            foreach (var rSurvey in surveys)
            {
                if (rSurvey.Name == surveyTitle)
                {
                    survey = rSurvey;
                    break;
                }
            }
            return survey;
        }
        #endregion

        #region Survey Get Items

        /// <summary>
        /// Returns every category with the id, in order; ids are not required to be unique, hence a
        /// list, and it is empty when none match.
        /// </summary>
        public static List<Category> GetCategoryWithId(this Model.Survey survey, string categoryId)
        {
            var foundCategories = new List<Category>();
            foreach (var category in survey.Categories)
            {
                if (category.Id == categoryId)
                {
                    foundCategories.Add(category);
                }
            }
            return foundCategories;
        }

        /// <summary>
        /// Root topics only; follow-ups are never returned. A null survey, category list or topic
        /// list yields an empty or partial result instead of an exception.
        /// </summary>
        public static List<Topic> GetTopicsWithStyle(this Model.Survey survey, TopicStyle topicStyle)
        {
            var foundTopics = new List<Topic>();

            if (survey == null)
            {
                return foundTopics;
            }
            if (survey.Categories == null)
            {
                return foundTopics;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    if (topic.Style == topicStyle)
                    {
                        foundTopics.Add(topic);
                    }
                }
            }

            return foundTopics;
        }

        /// <summary>
        /// Root topics only. Each match is stamped with its category's Id in CategoryId, which the
        /// category-and-name matching reads later.
        /// </summary>
        public static List<Topic> GetTopicWithId(this Model.Survey survey, string topicId)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Id == topicId)
                        {
                            topic.CategoryId = category.Id;
                            foundTopics.Add(topic);
                        }
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// Same search within one category, without setting CategoryId; a null category yields an
        /// empty list.
        /// </summary>
        public static List<Topic> GetTopicWithId(this Category c, string topicId)
        {
            var foundTopics = new List<Topic>();

            if (c != null)
                foreach (var topic in c.Topics)
                {
                    if (topic.Id == topicId)
                    {
                        foundTopics.Add(topic);
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// All root topics of every category whose Id equals categoryId, each stamped with
        /// CategoryId. Null categories, null ids and null topics are skipped. Equals is called on
        /// the category's Id, so a null categoryId argument matches nothing.
        /// </summary>
        public static List<Topic> GetTopicsFromSurveyCategoryId(Model.Survey survey, string categoryId)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    if(category != null)
                    {
                        if(category.Id != null)
                        {
                            if (category.Id.Equals(categoryId))
                            {
                                foreach (var topic in category.Topics)
                                {
                                    if (topic != null)
                                    {
                                        topic.CategoryId = category.Id;
                                        foundTopics.Add(topic);
                                    }
                                }
                            }
                        }
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// Like GetTopicsFromSurveyCategoryId, but keeps only root topics whose Name equals
        /// topicName exactly, case included.
        /// </summary>
        public static List<Topic> GetTopicWithNameFromSurveyCategoryId(Model.Survey survey, string categoryId, string topicName)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    if (category != null)
                    {
                        if (category.Id != null)
                        {
                            if (category.Id.Equals(categoryId))
                            {
                                foreach (var topic in category.Topics)
                                {
                                    if (topic.Name == topicName)
                                    {
                                        topic.CategoryId = category.Id;
                                        foundTopics.Add(topic);
                                    }
                                }
                            }
                        }
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// Collects every follow-up below the topic whatever the current answer, depth-first, each
        /// follow-up directly followed by its own descendants: blank then not-blank lists for
        /// free-form, checked then unchecked for checklists, and each choice's list for multiple
        /// choice. Example: blank list [A with child A1] and not-blank list [B] give A, A1, B.
        /// Lists that do not belong to the topic's style are not read. Each returned topic gets
        /// ParentTopic set, which HasMatchingCategoryAndName relies on.
        /// </summary>
        public static List<Topic> GetVisibleAndInvisibleFollowupTopics(Topic topic)
        {
            var foundTopics = new List<Topic>();
            if (topic.Style == TopicStyle.FreeForm)
            {
                if (topic.BlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetVisibleAndInvisibleFollowupTopics(followUpTopic));
                    }
                if (topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetVisibleAndInvisibleFollowupTopics(followUpTopic));
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.CheckedFollowUpTopics != null)
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetVisibleAndInvisibleFollowupTopics(followUpTopic));
                    }
                if (topic.UncheckedFollowUpTopics != null)
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetVisibleAndInvisibleFollowupTopics(followUpTopic));
                    }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.FollowUpTopics != null)
                            foreach (var followUpTopic in choice.FollowUpTopics)
                            {
                                followUpTopic.ParentTopic = topic;
                                foundTopics.Add(followUpTopic);
                                foundTopics.AddRange(GetVisibleAndInvisibleFollowupTopics(followUpTopic));
                            }
                    }
            }
            return foundTopics;
        }

        /// <summary>
        /// Collects only the follow-ups the current answer makes visible, in the same depth-first
        /// order and also setting ParentTopic: the blank list when Response is null or empty and
        /// the not-blank list otherwise, the checked or unchecked list by Checked, and for multiple
        /// choice the follow-ups of the first choice whose Label equals Response. A multiple-choice
        /// topic whose Response matches no label contributes nothing.
        /// </summary>
        public static List<Topic> GetFollowupTopics(Topic topic)
        {
            var foundTopics = new List<Topic>();
            if (topic.Style == TopicStyle.FreeForm)
            {
                if (string.IsNullOrEmpty(topic.Response) && topic.BlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetFollowupTopics(followUpTopic));
                    }
                if (!string.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetFollowupTopics(followUpTopic));
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked && topic.CheckedFollowUpTopics != null)
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetFollowupTopics(followUpTopic));
                    }
                if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        followUpTopic.ParentTopic = topic;
                        foundTopics.Add(followUpTopic);
                        foundTopics.AddRange(GetFollowupTopics(followUpTopic));
                    }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (topic.Response == choice.Label)
                        {
                            foreach (var followUpTopic in choice.FollowUpTopics)
                            {
                                followUpTopic.ParentTopic = topic;
                                foundTopics.Add(followUpTopic);
                                foundTopics.AddRange(GetFollowupTopics(followUpTopic));
                            }
                            break;
                        }
                    }
            }
            return foundTopics;
        }

        #endregion
        #region Get Topic Response Value

        /// <summary>
        /// Searches every follow-up list at every depth, whatever the style or answer, for topics
        /// with the id. A matching follow-up is returned only if its Response is not null, so a
        /// follow-up whose Response is still null is invisible to lookups built on this one.
        /// ParentTopic is set only on matches in the blank/not-blank lists but on every visited
        /// topic in the checked, unchecked and choice lists.
        /// </summary>
        public static List<Topic> GetFollowupsWithId(Topic topic, string topicId)
        {
            var foundTopics = new List<Topic>();

            if (topic.BlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        if (followUpTopic.Response != null)
                        {
                            followUpTopic.ParentTopic = topic;
                            foundTopics.Add(followUpTopic);
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithId(followUpTopic, topicId));
                }
            if (topic.NotBlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        if (followUpTopic.Response != null)
                        {
                            followUpTopic.ParentTopic = topic;
                            foundTopics.Add(followUpTopic);
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithId(followUpTopic, topicId));
                }

            if (topic.CheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (followUpTopic.Id == topicId)
                    {
                        if (followUpTopic.Response != null)
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithId(followUpTopic, topicId));
                }

            if (topic.UncheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (followUpTopic.Id == topicId)
                    {
                        if (followUpTopic.Response != null)
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithId(followUpTopic, topicId));
                }

            if (topic.Choices != null)
                foreach (var choice in topic.Choices)
                {
                    if (choice.FollowUpTopics != null)
                        foreach (var followUpTopic in choice.FollowUpTopics)
                        {
                            followUpTopic.ParentTopic = topic;
                            if (followUpTopic.Id == topicId)
                            {
                                if (followUpTopic.Response != null)
                                {
                                    foundTopics.Add(followUpTopic);
                                }
                            }
                            foundTopics.AddRange(GetFollowupsWithId(followUpTopic, topicId));
                        }
                }

            return foundTopics;
        }

        /// <summary>
        /// Same full-depth walk as GetFollowupsWithId, but a follow-up matches when its Id equals
        /// topicId and any of its tags equals wantedTag after ToLower on both; Response is not
        /// checked and ParentTopic is not set. The inner break stops at the first matching tag, so
        /// each topic is added at most once per visit.
        /// </summary>
        public static List<Topic> GetFollowupsWithIdAndTag(Topic topic, string topicId, string wantedTag)
        {
            var foundTopics = new List<Topic>();

            if (topic.BlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        foreach (string curTag in followUpTopic.Tags)
                        {
                            if (curTag.ToLower() == wantedTag.ToLower())
                            {
                                foundTopics.Add(followUpTopic);
                                break;
                            }
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithIdAndTag(followUpTopic, topicId, wantedTag));
                }
            if (topic.NotBlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        foreach (string curTag in followUpTopic.Tags)
                        {
                            if (curTag.ToLower() == wantedTag.ToLower())
                            {
                                foundTopics.Add(followUpTopic);
                                break;
                            }
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithIdAndTag(followUpTopic, topicId, wantedTag));
                }

            if (topic.CheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        foreach (string curTag in followUpTopic.Tags)
                        {
                            if (curTag.ToLower() == wantedTag.ToLower())
                            {
                                foundTopics.Add(followUpTopic);
                                break;
                            }
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithIdAndTag(followUpTopic, topicId, wantedTag));
                }

            if (topic.UncheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                {
                    if (followUpTopic.Id == topicId)
                    {
                        foreach (string curTag in followUpTopic.Tags)
                        {
                            if (curTag.ToLower() == wantedTag.ToLower())
                            {
                                foundTopics.Add(followUpTopic);
                                break;
                            }
                        }
                    }
                    foundTopics.AddRange(GetFollowupsWithIdAndTag(followUpTopic, topicId, wantedTag));
                }

            if (topic.Choices != null)
                foreach (var choice in topic.Choices)
                {
                    if (choice.FollowUpTopics != null)
                        foreach (var followUpTopic in choice.FollowUpTopics)
                        {
                            if (followUpTopic.Id == topicId)
                            {
                                foreach (string curTag in followUpTopic.Tags)
                                {
                                    if (curTag.ToLower() == wantedTag.ToLower())
                                    {
                                        foundTopics.Add(followUpTopic);
                                        break;
                                    }
                                }
                            }
                            foundTopics.AddRange(GetFollowupsWithIdAndTag(followUpTopic, topicId, wantedTag));
                        }
                }

            return foundTopics;
        }

        /// <summary>
        /// Walks every follow-up list at every depth, setting ParentTopic on each visited topic
        /// before matching so the parent chain exists. With useIdAndTags, HasMatchingIdAndTags
        /// decides and the first match in a list ends that list's loop, so neither the matched
        /// topic's follow-ups nor its later siblings are searched; the other lists are still
        /// visited. Otherwise HasMatchingCategoryAndName decides and every match is collected.
        /// </summary>
        public static List<Topic> GetFollowups(Topic topic, Topic searchTopic, bool useIdAndTags)
        {
            var foundTopics = new List<Topic>();

            if (topic.BlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (useIdAndTags)
                    {
                        if (HasMatchingIdAndTags(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                            break;
                        }
                    }
                    else
                    {
                        if (HasMatchingCategoryAndName(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }

                    foundTopics.AddRange(GetFollowups(followUpTopic, searchTopic, useIdAndTags));
                }
            if (topic.NotBlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (useIdAndTags)
                    {
                        if (HasMatchingIdAndTags(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                            break;
                        }
                    }
                    else
                    {
                        if (HasMatchingCategoryAndName(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }

                    foundTopics.AddRange(GetFollowups(followUpTopic, searchTopic, useIdAndTags));
                }

            if (topic.CheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (useIdAndTags)
                    {
                        if (HasMatchingIdAndTags(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                            break;
                        }
                    }
                    else
                    {
                        if (HasMatchingCategoryAndName(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }

                    foundTopics.AddRange(GetFollowups(followUpTopic, searchTopic, useIdAndTags));
                }

            if (topic.UncheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                {
                    followUpTopic.ParentTopic = topic;
                    if (useIdAndTags)
                    {
                        if (HasMatchingIdAndTags(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                            break;
                        }
                    }
                    else
                    {
                        if (HasMatchingCategoryAndName(followUpTopic, searchTopic))
                        {
                            foundTopics.Add(followUpTopic);
                        }
                    }
                    foundTopics.AddRange(GetFollowups(followUpTopic, searchTopic, useIdAndTags));
                }

            if (topic.Choices != null)
                foreach (var choice in topic.Choices)
                {
                    if (choice.FollowUpTopics != null)
                        foreach (var followUpTopic in choice.FollowUpTopics)
                        {
                            followUpTopic.ParentTopic = topic;
                            // Only choice follow-ups inherit the parent's CategoryId during this
                            // walk; category-and-name matching compares that field.
                            followUpTopic.CategoryId = topic.CategoryId;
                            if (useIdAndTags)
                            {
                                if (HasMatchingIdAndTags(followUpTopic, searchTopic))
                                {
                                    foundTopics.Add(followUpTopic);
                                    break;
                                }
                            }
                            else
                            {
                                if (HasMatchingCategoryAndName(followUpTopic, searchTopic))
                                {
                                    foundTopics.Add(followUpTopic);
                                }
                            }
                            foundTopics.AddRange(GetFollowups(followUpTopic, searchTopic, useIdAndTags));
                        }
                }
            return foundTopics;
        }

        /// <summary>
        /// Adds the first topic found with topicId, root or follow-up with a non-null Response, to
        /// the given category; nothing is added when none exists. The same object is added, so it
        /// is then reachable from both the source survey and that category.
        /// </summary>
        public static void FromSourceSurveyAddToFakeCategoryThisTopicId(Model.Survey sourceSurvey, Category fakeCategory, string topicId)
        {
            var searchTopics = GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
            if (searchTopics.Count > 0)
            {
                fakeCategory.Topics.Add(searchTopics[0]);
            }
        }

        /// <summary>
        /// Root topics match on Id alone and are always included; follow-ups come from
        /// GetFollowupsWithId, which skips those whose Response is null. Each matching root
        /// precedes the matches found beneath it, keeping document order.
        /// </summary>
        public static List<Topic> GetTopicOrFollowupTopicWithId(this Model.Survey survey, string topicId)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Id == topicId)
                        {
                            // Side effect on the survey being searched: a null root Response
                            // becomes "", which the string.IsNullOrEmpty checks elsewhere treat
                            // the same as no answer.
                            if (topic.Response == null)
                            {
                                topic.Response = "";
                            }
                            foundTopics.Add(topic);
                        }

                        // Follow-ups beneath every root are searched, whether or not the root
                        // itself matched.
                        foundTopics.AddRange(GetFollowupsWithId(topic, topicId));
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// The first match's Response, or "" when no topic has the id. Roots get "" in place of
        /// null and follow-ups with a null Response are filtered out, so the result is never null.
        /// </summary>
        public static string GetTopicOrFollowupTopicResponse(Model.Survey survey, string topicId)
        {
            var response = "";
            var foundTopics = GetTopicOrFollowupTopicWithId(survey, topicId);
            if (foundTopics.Count > 0)
            {
                response = foundTopics[0].Response;
            }
            return response;
        }

        /// <summary>
        /// The first match's Note, which may itself be null; "" is returned only when no topic has
        /// the id.
        /// </summary>
        public static string GetTopicOrFollowupTopicNote(Model.Survey survey, string topicId)
        {
            var note = "";
            var foundTopics = GetTopicOrFollowupTopicWithId(survey, topicId);
            if (foundTopics.Count > 0)
            {
                note = foundTopics[0].Note;
            }
            return note;
        }

        /// <summary>
        /// Different ids always give false. With equal ids the result starts as true; the tag
        /// comparison runs only when both Tags lists are present, and an exception from it is
        /// logged and leaves the result true.
        /// </summary>
        public static bool HasMatchingIdAndTags(Topic t1, Topic t2)
        {
            bool bRet = false;
            if (t1.Id == t2.Id)
            {
                bRet = true;
                try
                {
                    if ((t1.Tags != null) && (t2.Tags != null))
                        bRet = t1.Tags.ToArray().OrderBy(a => a).SequenceEqual(t1.Tags.OrderBy(a => a));
                }
                catch (Exception ex)
                {
                    ReportLogger.Log("Error comparing tags: " + ex);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Matches on CategoryId and Name, then walks up both ParentTopic chains in step: two roots
        /// match on their own fields, two follow-ups also need matching parents, and a follow-up
        /// never matches a root. Example: follow-up 'Details' under 'Firewall' in category C
        /// matches 'Details' under 'Firewall' in C but not 'Details' under 'Router'. Callers
        /// therefore set CategoryId and ParentTopic on both sides first, as CopySurveyAnswers and
        /// GetFollowups do.
        /// </summary>
        public static bool HasMatchingCategoryAndName(Topic t1, Topic t2)
        {
            bool bRet = false;
            if ((t1.CategoryId == t2.CategoryId) && (t1.Name == t2.Name))
            {
                bool parentMatches = true;

                if ((t1.ParentTopic != null) || (t2.ParentTopic != null))
                {
                    if (t1.ParentTopic != null && t2.ParentTopic != null)
                    {
                        try
                        {
                            parentMatches = HasMatchingCategoryAndName(t1.ParentTopic, t2.ParentTopic);
                        }
                        catch (Exception)
                        {
                        };
                    }
                    else
                    {
                        parentMatches = false;
                    }
                }

                bRet = parentMatches;
            }
            return bRet;
        }

        /// <summary>
        /// Stamps CategoryId on every root topic it passes, matches each root either by id and tags
        /// or by category id and name, and adds the follow-up matches found beneath it by
        /// GetFollowups. In name mode a root is compared without looking at parents.
        /// </summary>
        public static List<Topic> GetTopicOrFollowupTopic(Model.Survey survey, Topic searchTopic, bool useIdAndTags)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        topic.CategoryId = category.Id;

                        if (useIdAndTags)
                        {
                            if (HasMatchingIdAndTags(topic, searchTopic))
                            {
                                foundTopics.Add(topic);
                            }
                        }
                        else
                        {
                            if (category.Id == searchTopic.CategoryId)
                            {
                                if (topic.Name == searchTopic.Name)
                                {
                                    foundTopics.Add(topic);
                                }
                            }
                        }

                        try
                        {
                            // An exception while searching one root's follow-ups is logged, that
                            // root's follow-up results are dropped, and the walk continues with
                            // the next topic.
                            foundTopics.AddRange(GetFollowups(topic, searchTopic, useIdAndTags));
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex.ToString());
                        }
                    }
                }
            return foundTopics;
        }

        /// <summary>
        /// search for the tag firstly, and if found, then search the topicId and tag
        /// the tag indicates that special meaning of the topic, for example:
        /// the topic "PROP_PASSWORD_REQUIREMENTS" may be existing in multiple categories
        /// but we want to find the one belonging "EXT_TECH_PASSWORD_POLICY"
        /// </summary>
        /// <param name="survey"></param>
        /// <param name="topicId"></param>
        /// <param name="wantedTag"></param>
        /// <returns></returns>
        public static List<Topic> GetTopicOrFollowupTopicWithIdAndTag(Model.Survey survey, string topicId, string wantedTag)
        {
            // Each root is tested before the follow-ups beneath it, so results stay in document
            // order; root topics are read through their Tags list directly.
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Id == topicId)
                        {
                            foreach (string curTag in topic.Tags)
                            {
                                if (curTag.ToLower() == wantedTag.ToLower())
                                {
                                    foundTopics.Add(topic);
                                    break;
                                }
                            }
                        }

                        foundTopics.AddRange(GetFollowupsWithIdAndTag(topic, topicId, wantedTag));
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// Root-only version of GetTopicOrFollowupTopicWithIdAndTag: follow-ups are never returned,
        /// and the tag test is the same case-insensitive one.
        /// </summary>
        public static List<Topic> GetTopicWithIdAndTag(Model.Survey survey, string topicId, string wantedTag)
        {
            var foundTopics = new List<Topic>();

            if (survey != null)
                foreach (var category in survey.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Id == topicId)
                        {
                            foreach (string curTag in topic.Tags)
                            {
                                if (curTag.ToLower() == wantedTag.ToLower())
                                {
                                    foundTopics.Add(topic);
                                    break;
                                }
                            }
                        }
                    }
                }

            return foundTopics;
        }

        /// <summary>
        /// Root topics with the id across all surveys, in list order; a null list gives an empty
        /// result. Unlike the single-survey overload it does not set CategoryId.
        /// </summary>
        public static List<Topic> GetTopicWithId(this List<Model.Survey> surveys, string topicId)
        {
            var foundTopics = new List<Topic>();

            if (surveys != null)
                foreach (var survey in surveys)
                    foreach (var category in survey.Categories)
                    {
                        foreach (var topic in category.Topics)
                        {
                            if (topic.Id == topicId)
                            {
                                foundTopics.Add(topic);
                            }
                        }
                    }

            return foundTopics;
        }
        #endregion

        #region Survey Statistics

        /// <summary>
        /// A table counts every row once as soon as any column is required, otherwise nothing.
        /// Example: 5 rows and one required column give 5; the same rows with no required column
        /// give 0. Cell contents do not matter here.
        /// </summary>
        public static int GetRequiredTableRowsCount(InformTable table)
        {
            int count = 0;
            bool tableIsRequired = false;
            foreach (var col in table.Columns)
            {
                if (col.IsRequired)
                {
                    tableIsRequired = true;
                    break;
                }
            }

            if (tableIsRequired)
            {
                count = table.Rows.Count();
            }

            return count;
        }

        /// <summary>
        /// Watches only required editable columns (includeUnrequired false); the result is a number
        /// of rows, not cells.
        /// </summary>
        public static int GetUnansweredEditableAndRequiredTableCellsCount(InformTable table)
        {
            return GetUnansweredEditableTableCellsCountByRequirement(table, false);
        }

        /// <summary>
        /// Watches every editable column as if it were required; the result is again a number of
        /// rows.
        /// </summary>
        public static int GetUnansweredEditableTableCellsCount(InformTable table)
        {
            return GetUnansweredEditableTableCellsCountByRequirement(table, true);
        }

        /// <summary>
        /// Counts rows, not cells: a row counts once if a watched cell (editable and required, or
        /// any editable when includeUnrequired) is blank while some cell of the row, read-only ones
        /// included, has text. Wholly blank rows are ignored. Example: columns [ReadOnly 'Server',
        /// required Text 'Owner']; row ['srv1', ''] counts, row ['', ''] does not, row ['srv1',
        /// 'Ann'] does not.
        /// </summary>
        public static int GetUnansweredEditableTableCellsCountByRequirement(InformTable table, bool includeUnrequired)
        {
            int count = 0;
            List<int> readOnlyPositions = new List<int>();
            List<int> interestedInCheckPos = new List<int>();
            if (table.Columns != null)
            {
                int i = 0;
                foreach (var col in table.Columns)
                {
                    if (col.ColumnStyle == ColumnStyle.ReadOnly)
                    {
                        readOnlyPositions.Add(i);
                    }
                    else if (col.IsRequired || includeUnrequired)
                    {
                        interestedInCheckPos.Add(i);
                    }
                    i++;
                }
            }

            if (table != null && table.Rows != null)
            {
                foreach (var row in table.Rows)
                {
                    bool hasInterestedViolation = false;
                    // hasEmptyInterested stays true only while every cell of the row is blank, so
                    // it marks an entirely empty row, which is never counted.
                    bool hasEmptyInterested = true;

                    if (row.Cells != null)
                    {
                        int j = 0;
                        foreach (var cell in row.Cells)
                        {
                            if (!readOnlyPositions.Contains(j))
                            {
                                if (interestedInCheckPos.Contains(j))
                                {
                                    if (!hasInterestedViolation)
                                    {
                                        if (cell.Value == null || string.IsNullOrWhiteSpace(cell.Value.ToString()))
                                        {
                                            hasInterestedViolation = true;
                                        }
                                    }
                                }
                            }

                            // The empty-row test looks at every cell, read-only ones included, so
                            // a row holding only a read-only label still counts as started.
                            if (cell.Value != null && !string.IsNullOrWhiteSpace(cell.Value.ToString()))
                            {
                                hasEmptyInterested = false;
                            }

                            j++;
                        }
                    }

                    if (hasInterestedViolation && !hasEmptyInterested)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// One parsed column rule of the form 'type:count:value': 'requireCount:2:Yes' gives
        /// RuleType 'requireCount', RuleCount 2 and RuleValue 'Yes'. ValidationCount is the running
        /// tally of matching cells during one check.
        /// </summary>
        public class ColumnValidation
        {
            public string RuleType { get; set; }

            public int RuleCount { get; set; }

            public string RuleValue { get; set; }

            public int ValidationCount { get; set; }
        }

        /// <summary>
        /// Returns false at the first row that has a blank required editable cell while not being
        /// wholly blank, the same row test as the unanswered count. If every row passes, each
        /// 'requireCount' rule must also hold: at least RuleCount cells of that column must equal
        /// RuleValue ignoring case. Fresh ColumnValidation objects are built per call, so tallies
        /// never carry over between calls.
        /// </summary>
        public static bool AreEditableAndRequiredTableCellsAnswered(InformTable table)
        {
            bool isAnswered = true;
            List<int> readOnlyPositions = new List<int>();
            List<int> interestedInCheckPos = new List<int>();
            Dictionary<int, ColumnValidation> validationRules = new Dictionary<int, ColumnValidation>();

            if (table.Columns != null)
            {
                int i = 0;
                foreach (var col in table.Columns)
                {
                    if (col.ColumnStyle == ColumnStyle.ReadOnly)
                    {
                        readOnlyPositions.Add(i);
                    }
                    else if (col.IsRequired)
                    {
                        interestedInCheckPos.Add(i);
                    }
                    if (!string.IsNullOrEmpty(col.ValidationRule))
                    {
                        // A rule with other than three parts or a non-numeric count is ignored.
                        // Rules are recorded for any column but tallied below only for required
                        // editable columns.
                        string[] rule = col.ValidationRule.Split(':');
                        if (rule.Length == 3)
                        {
                            int count = 0;
                            if (int.TryParse(rule[1], out count))
                            {
                                validationRules.Add(i, new ColumnValidation()
                                {
                                    RuleType = rule[0],
                                    RuleCount = count,
                                    RuleValue = rule[2],
                                    ValidationCount = 0
                                });
                            }
                        }
                    }
                    i++;
                }
            }

            // A null Rows list skips both checks and reports answered; an empty list still applies
            // the requireCount rules, so with 'requireCount:1:Yes' an empty table is not answered.
            if (table != null && table.Rows != null)
            {
                foreach (var row in table.Rows)
                {
                    bool hasInterestedViolation = false;
                    bool hasEmptyInterested = true;

                    if (row.Cells != null)
                    {
                        int j = 0;
                        foreach (var cell in row.Cells)
                        {
                            if (!readOnlyPositions.Contains(j))
                            {
                                if (interestedInCheckPos.Contains(j))
                                {
                                    if (!hasInterestedViolation)
                                    {
                                        if (cell.Value == null || string.IsNullOrWhiteSpace(cell.Value.ToString()))
                                        {
                                            hasInterestedViolation = true;
                                        }
                                    }
                                    if(validationRules.ContainsKey(j))
                                    {
                                        ColumnValidation validationRule = validationRules[j];
                                        if(validationRule.RuleType == "requireCount")
                                        {
                                            // Example: with 'requireCount:1:yes' on a required
                                            // column, one row whose cell reads 'Yes' or 'YES'
                                            // satisfies the rule; cells compare through their
                                            // ToString text, and a null cell never matches.
                                            if (validationRule.RuleValue.Equals(cell.Value?.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                validationRule.ValidationCount++;
                                            }
                                        }
                                    }
                                }
                            }

                            if (cell.Value != null && !string.IsNullOrWhiteSpace(cell.Value.ToString()))
                            {
                                hasEmptyInterested = false;
                            }

                            j++;
                        }
                    }

                    if (hasInterestedViolation && !hasEmptyInterested)
                    {
                        isAnswered = false;
                    }

                    // A failing row ends the scan, so the tallies may be partial, but the rule
                    // check below only runs when every row passed.
                    if (!isAnswered)
                    {
                        break;
                    }
                }

                if(isAnswered)
                {
                    foreach(var rule in validationRules.Values)
                    {
                        if(rule.RuleType == "requireCount")
                        {
                            if(rule.ValidationCount < rule.RuleCount)
                            {
                                isAnswered = false;
                                break;
                            }
                        }
                    }
                }
            }

            return isAnswered;
        }

        /// <summary>
        /// A mandatory topic needs a non-empty Response, or for tables a passing
        /// AreEditableAndRequiredTableCellsAnswered; a non-mandatory topic passes on its own. Every
        /// follow-up on the active branch must then pass too: free-form topics check their
        /// not-blank list, never the blank one; checklists the list chosen by Checked; multiple
        /// choice the follow-ups of each choice whose label equals Response. The first failure
        /// stops that list.
        /// </summary>
        private static bool IsTopicAnswered(Topic topic, bool onlyMandatory)
        {
            bool isAnswered = true;

            if (topic.IsMandatory)
            {
                if (topic.Style == TopicStyle.Table)
                {
                    isAnswered = AreEditableAndRequiredTableCellsAnswered(topic.Table);
                }
                else
                {
                    isAnswered = !string.IsNullOrEmpty(topic.Response);
                }
                
            }
            if (isAnswered)
            {
                if (topic.Style == TopicStyle.FreeForm)
                {
                    if (topic.NotBlankResponseFollowUpTopics != null)
                        foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                        {
                            if (!IsTopicAnswered(followUpTopic, onlyMandatory))
                            {
                                isAnswered = false;
                                break;
                            }
                        }
                }
                else if (topic.Style == TopicStyle.CheckList)
                {
                    if (topic.Checked && topic.CheckedFollowUpTopics != null)
                    {
                        foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                        {
                            if (!IsTopicAnswered(followUpTopic, onlyMandatory))
                            {
                                isAnswered = false;
                                break;
                            }
                        }
                    }
                    else if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                    {
                        foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                        {
                            if (!IsTopicAnswered(followUpTopic, onlyMandatory))
                            {
                                isAnswered = false;
                                break;
                            }
                        }
                    }
                }
                else if (topic.Style == TopicStyle.MultipleChoice)
                {
                    if (topic.Choices != null)
                        foreach (var choice in topic.Choices)
                        {
                            if (choice.Label == topic.Response)
                            {
                                if (choice.FollowUpTopics != null)
                                    foreach (var followUpTopic in choice.FollowUpTopics)
                                    {
                                        if (!IsTopicAnswered(followUpTopic, onlyMandatory))
                                        {
                                            isAnswered = false;
                                            break;
                                        }
                                    }
                            }
                        }
                }
            }
            return isAnswered;
        }

        /// <summary>
        /// For a mandatory topic, or any topic when includeUnrequired, adds the incomplete-row
        /// count of its table or 1 for an empty Response, then recurses down the active branch as
        /// IsTopicAnswered does. Example: a mandatory checklist with Response 'Checked' and two
        /// mandatory free-form checked follow-ups, one of them empty, gives 0 + 0 + 1 = 1.
        /// </summary>
        private static int GetUnansweredQuestionsAndRowsRemaining(Topic topic, bool includeUnrequired = false)
        {
            int count = 0;
            if (topic.IsMandatory || includeUnrequired)
            {
                if (topic.Style == TopicStyle.Table)
                {
                    count += GetUnansweredEditableTableCellsCountByRequirement(topic.Table, includeUnrequired);
                }
                else
                {
                    if(string.IsNullOrEmpty(topic.Response))
                    {
                        count++;
                    }
                }
            }

            if (topic.Style == TopicStyle.FreeForm)
            {
                if (topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        count += GetUnansweredQuestionsAndRowsRemaining(followUpTopic, includeUnrequired);
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked && topic.CheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        count += GetUnansweredQuestionsAndRowsRemaining(followUpTopic, includeUnrequired);
                    }
                }
                else if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        count += GetUnansweredQuestionsAndRowsRemaining(followUpTopic, includeUnrequired);
                    }
                }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.Label == topic.Response)
                        {
                            if (choice.FollowUpTopics != null)
                                foreach (var followUpTopic in choice.FollowUpTopics)
                                {
                                    count += GetUnansweredQuestionsAndRowsRemaining(followUpTopic, includeUnrequired);
                                }
                        }
                    }
            }

            return count;
        }

        /// <summary>
        /// Like the rows variant but counts topics: a mandatory table topic counts as one item when
        /// its table fails AreEditableAndRequiredTableCellsAnswered, and non-mandatory topics are
        /// never counted.
        /// </summary>
        private static int GeUnansweredTopicsRemaining(Topic topic)
        {
            int count = 0;
            if (topic.IsMandatory)
            {
                if (topic.Style == TopicStyle.Table)
                {
                    bool isAnswered = SurveyHelper.AreEditableAndRequiredTableCellsAnswered(topic.Table);
                    if(!isAnswered)
                    {
                        count++;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(topic.Response))
                    {
                        count++;
                    }
                }
            }

            if (topic.Style == TopicStyle.FreeForm)
            {
                if (topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        count += GeUnansweredTopicsRemaining(followUpTopic);
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked && topic.CheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        count += GeUnansweredTopicsRemaining(followUpTopic);
                    }
                }
                else if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        count += GeUnansweredTopicsRemaining(followUpTopic);
                    }
                }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.Label == topic.Response)
                        {
                            if (choice.FollowUpTopics != null)
                                foreach (var followUpTopic in choice.FollowUpTopics)
                                {
                                    count += GeUnansweredTopicsRemaining(followUpTopic);
                                }
                        }
                    }
            }

            return count;
        }

        /// <summary>
        /// For the topic itself a mandatory table contributes its required row count and any other
        /// mandatory topic 1; follow-ups on the active branch are counted through
        /// GeMandatoryTopicsCount, one per mandatory topic whatever its style. Example: a mandatory
        /// table with 4 rows and a required column gives 4; a mandatory checked checklist with two
        /// mandatory checked follow-ups gives 1 + 2 = 3.
        /// </summary>
        private static int GetMandatoryTopicsAndRowsCount(Topic topic)
        {
            int count = 0;
            if (topic.IsMandatory)
            {
                if (topic.Style == TopicStyle.Table)
                {
                    count += SurveyHelper.GetRequiredTableRowsCount(topic.Table);
                }
                else
                {
                    count++;
                }
            }

            if (topic.Style == TopicStyle.FreeForm)
            {
                if (topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked && topic.CheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
                }
                else if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
                }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.Label == topic.Response)
                        {
                            if (choice.FollowUpTopics != null)
                            {
                                foreach (var followUpTopic in choice.FollowUpTopics)
                                {
                                    count += GeMandatoryTopicsCount(followUpTopic);
                                }
                            }
                        }
                    }
            }

            return count;
        }

        /// <summary>
        /// Counts the topic and each mandatory follow-up on its active branch as 1 each; tables are
        /// not expanded into rows.
        /// </summary>
        private static int GeMandatoryTopicsCount(Topic topic)
        {
            int count = 0;
            if (topic.IsMandatory)
            {
                count++;
            }

            if (topic.Style == TopicStyle.FreeForm)
            {
                if (topic.NotBlankResponseFollowUpTopics != null)
                    foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked  && topic.CheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
                }
                else if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                    {
                        count += GeMandatoryTopicsCount(followUpTopic);
                    }
                }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.Label == topic.Response)
                        {
                            if (choice.FollowUpTopics != null)
                                foreach (var followUpTopic in choice.FollowUpTopics)
                                {
                                    count += GeMandatoryTopicsCount(followUpTopic);
                                }
                        }
                    }
            }
            return count;
        }

        /// <summary>
        /// Checks every topic as IsTopicAnswered does and also requires FormVisited to hold.
        /// </summary>
        public static bool AreAllQuestionsAnswered(Model.Survey survey)
        {
            return AreAllQuestionsAnswered(survey, false, true);
        }

        /// <summary>
        /// Fails at once when checkFormVisited is set and the survey was not modified after
        /// creation. Otherwise a null survey or category list counts as answered, categories
        /// without topics are skipped, and both loops stop at the first unanswered topic.
        /// </summary>
        public static bool AreAllQuestionsAnswered(Model.Survey survey, bool onlyMandatory, bool checkFormVisited)
        {
            bool survyAnswered = true;

            if(checkFormVisited)
            {
                if(!FormVisited(survey))
                {
                    return false;
                }
            }

            if (survey == null)
            {
                return survyAnswered;
            }
            if (survey.Categories == null)
            {
                return survyAnswered;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    if (!IsTopicAnswered(topic, onlyMandatory))
                    {
                        survyAnswered = false;
                        break;
                    }
                }
                if (!survyAnswered)
                {
                    break;
                }
            }

            return survyAnswered;
        }

        /// <summary>
        /// Sum of the per-topic counts over all root topics; a null survey or category list gives
        /// 0.
        /// </summary>
        public static int GetUnansweredQuestionsAndRowsRemaining(Model.Survey survey, bool includeUnrequired = false)
        {
            int count = 0;

            if (survey == null)
            {
                return count;
            }
            if (survey.Categories == null)
            {
                return count;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    count += GetUnansweredQuestionsAndRowsRemaining(topic, includeUnrequired);
                }
            }
            return count;
        }

        /// <summary>
        /// Sum of the per-topic unanswered-item counts over all root topics; a null survey or
        /// category list gives 0.
        /// </summary>
        public static int GetUnansweredQuestionsRemaining(Model.Survey survey)
        {
            int count = 0;

            if (survey == null)
            {
                return count;
            }
            if (survey.Categories == null)
            {
                return count;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    count += GeUnansweredTopicsRemaining(topic);
                }
            }
            return count;
        }

        /// <summary>
        /// Sum of mandatory topics and required table rows over all root topics and their active
        /// follow-ups; a null survey or category list gives 0.
        /// </summary>
        public static int GetMandatoryQuestionsAndRowsCount(Model.Survey survey)
        {
            int count = 0;

            if (survey == null)
            {
                return count;
            }
            if (survey.Categories == null)
            {
                return count;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    count += GetMandatoryTopicsAndRowsCount(topic);
                }
            }
            return count;
        }

        /// <summary>
        /// Sum of mandatory topics, each counted once, over all root topics and their active
        /// follow-ups; a null survey or category list gives 0.
        /// </summary>
        public static int GetMandatoryQuestionsCount(Model.Survey survey)
        {
            int count = 0;

            if (survey == null)
            {
                return count;
            }
            if (survey.Categories == null)
            {
                return count;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    count += GeMandatoryTopicsCount(topic);
                }
            }
            return count;
        }

        /// <summary>
        /// Example: a modified time five seconds after the created time gives 5 and true; identical
        /// timestamps give 0 and false, as does a modified time earlier than the created one.
        /// </summary>
        public static bool FormVisited(Model.Survey survey)
        {
            double secondsElapsed = (survey.SurveyModifiedDate - survey.SurveyCreatedDate).TotalSeconds;
            bool bRet = secondsElapsed > 0; // time has passed between creating and saving, they must have looked at the form.
            return bRet;
        }

        /// <summary>
        /// When several topics share the id, the last one with a non-empty Response wins; "" when
        /// none has one. The lookup itself sets null root Responses to "".
        /// </summary>
        public static string GetSelectedChoiceForTopicWithId(Model.Survey survey, string topicId)
        {
            string selectedChoice = string.Empty;
            var topics = GetTopicOrFollowupTopicWithId(survey, topicId);
            foreach (var topic in topics)
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    selectedChoice = topic.Response;
                }
            }
            return selectedChoice;
        }

        /// <summary>
        /// Writes the same text to every topic found with the id, root or follow-up; follow-ups
        /// whose Response is still null are not found and so stay unset, and choice Selected flags
        /// are not updated here.
        /// </summary>
        public static void SetSelectedChoiceForTopicWithId(Model.Survey survey, string topicId, string newValue)
        {
            var topics = GetTopicOrFollowupTopicWithId(survey, topicId);
            foreach (var topic in topics)
            {
                topic.Response = newValue;
            }
        }
        #endregion
        #region Survey Issues

        /// <summary>
        /// Gathers key-point SWOT entries from enabled root topics and the follow-ups their current
        /// answers make visible; the follow-ups of a disabled root are skipped with it. Any
        /// exception is written to the console and the points collected so far are returned.
        /// </summary>
        public static List<Swot> GetKeyPoints(Model.Survey survey)
        {
            var keyPoints = new List<Swot>();

            try
            {
                if (survey != null)
                    if (survey.Categories != null)
                    {
                        foreach (var category in survey.Categories)
                            if (category.Topics != null)
                            {
                                var topics = new List<Topic>();

                                foreach (var topic in category.Topics)
                                {
                                    if (topic.Enabled == false)
                                        continue;

                                    topics.Add(topic);
                                    // Only the follow-ups made visible by the current answers are
                                    // included, so changing an answer changes which key points
                                    // appear.
                                    topics.AddRange(GetFollowupTopics(topic));
                                }

                                foreach (var topic in topics)
                                {
                                    if (topic.Swots != null)
                                    {
                                        foreach (var swot in topic.Swots)
                                        {
                                            if (swot.KeyPoint)
                                            {
                                                keyPoints.Add(swot);
                                            }
                                        }
                                    }
                                }
                            }
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return keyPoints;
        }

        /// <summary>
        /// Turns the topic's current answer into issue records: free-form by blank or non-blank
        /// Response, checklists by Checked, multiple choice per selected choice. Each record uses
        /// one score for Score, Severity and Probability, the topic's Name as title and its Id as
        /// IssueCodeId. Free-form and checklist topics then recurse only into the active branch,
        /// while a multiple-choice topic recurses into the follow-ups of every choice, selected or
        /// not. Table and other styles yield no issues.
        /// </summary>
        public static List<SurveyIssueDetail> GetTopicIssues(Topic topic)
        {
            var issueDetails = new List<SurveyIssueDetail>();

            if (topic.Style == TopicStyle.FreeForm)
            {
                if (string.IsNullOrEmpty(topic.Response))
                {
                    if (topic.IsIssueWhenBlank)
                    {
                        SurveyIssueDetail newTopicIssueDetail = new SurveyIssueDetail
                        {
                            Score = topic.BlankResponseIssueScore,
                            Severity = topic.BlankResponseIssueScore,
                            Probability = topic.BlankResponseIssueScore,
                            Recommendation = topic.BlankResponseIssueRecommendation,
                            Issue = topic.BlankResponseIssueDescription,
                            Title = topic.Name,
                            Categories = SurveyHelper.GetCategoryString(topic.BlankResponseIssueCategory)
                        };
                        newTopicIssueDetail.IssueCodeId = topic.Id;

                        issueDetails.Add(newTopicIssueDetail);
                    }

                    if (topic.BlankResponseFollowUpTopics != null)
                    {
                        foreach (var t in topic.BlankResponseFollowUpTopics)
                        {
                            issueDetails.AddRange(GetTopicIssues(t));
                        }
                    }
                }
                else
                {
                    if (topic.IsIssueWhenNotBlank)
                    {
                        var newTopicIssueDetail = new SurveyIssueDetail
                        {
                            Score = topic.NotBlankResponseIssueScore,
                            Severity = topic.NotBlankResponseIssueScore,
                            Probability = topic.NotBlankResponseIssueScore,
                            Recommendation = topic.NotBlankResponseIssueRecommendation,
                            Issue = topic.NotBlankResponseIssueDescription,
                            Title = topic.Name,
                            Categories = GetCategoryString(topic.NotBlankResponseIssueCategory)
                        };
                        newTopicIssueDetail.IssueCodeId = topic.Id;

                        issueDetails.Add(newTopicIssueDetail);
                    }

                    if (topic.NotBlankResponseFollowUpTopics != null)
                    {
                        foreach (var t in topic.NotBlankResponseFollowUpTopics)
                        {
                            issueDetails.AddRange(GetTopicIssues(t));
                        }
                    }
                }
            }
            else if (topic.Style == TopicStyle.CheckList)
            {
                if (topic.Checked)
                {
                    if (topic.IsIssueWhenChecked)
                    {
                        var newTopicIssueDetail = new SurveyIssueDetail
                        {
                            Score = topic.CheckedIssueScore,
                            Severity = topic.CheckedIssueScore,
                            Probability = topic.CheckedIssueScore,
                            Recommendation = topic.CheckedIssueRecommendation,
                            Issue = topic.CheckedIssueDescription,
                            Title = topic.Name,
                            Categories = GetCategoryString(topic.CheckedIssueCategory)
                        };
                        newTopicIssueDetail.IssueCodeId = topic.Id;

                        issueDetails.Add(newTopicIssueDetail);
                    }

                    if (topic.CheckedFollowUpTopics != null)
                    {
                        foreach (var t in topic.CheckedFollowUpTopics)
                        {
                            issueDetails.AddRange(GetTopicIssues(t));
                        }
                    }
                }
                else
                {
                    if (topic.IsIssueWhenNotChecked)
                    {
                        var newTopicIssueDetail = new SurveyIssueDetail
                        {
                            Score = topic.UncheckedIssueScore,
                            Severity = topic.UncheckedIssueScore,
                            Probability = topic.UncheckedIssueScore,
                            Recommendation = topic.UncheckedIssueRecommendation,
                            Issue = topic.UncheckedIssueDescription,
                            Title = topic.Name,
                            Categories = GetCategoryString(topic.UncheckedIssueCategory)
                        };
                        newTopicIssueDetail.IssueCodeId = topic.Id;

                        issueDetails.Add(newTopicIssueDetail);
                    }

                    if (topic.UncheckedFollowUpTopics != null)
                    {
                        foreach (var t in topic.UncheckedFollowUpTopics)
                        {
                            issueDetails.AddRange(GetTopicIssues(t));
                        }
                    }
                }
            }
            else if (topic.Style == TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                    foreach (var choice in topic.Choices)
                    {
                        if (choice.Selected)
                        {
                            if (choice.IsIssue)
                            {
                                var newTopicIssueDetail = new SurveyIssueDetail
                                {
                                    Score = choice.IssueScore,
                                    Severity = choice.IssueScore,
                                    Probability = choice.IssueScore,
                                    Recommendation = choice.IssueRecommendation,
                                    Issue = choice.IssueDescription,
                                    Title = topic.Name,
                                    Categories = GetCategoryString(choice.IssueCategory)
                                };
                                newTopicIssueDetail.IssueCodeId = topic.Id;

                                issueDetails.Add(newTopicIssueDetail);
                            }
                        }

                        if (choice.FollowUpTopics != null)
                        {
                            foreach (var t in choice.FollowUpTopics)
                            {
                                issueDetails.AddRange(GetTopicIssues(t));
                            }
                        }
                    }
            }
            return issueDetails;
        }

        /// <summary>
        /// Maps an issue category to the single dashboard category string placed on issue records;
        /// None and any unlisted value give an empty list, never null.
        /// </summary>
        public static List<string> GetCategoryString(IssueCategory issueCategory)
        {
            var categories = new List<string>();

            switch (issueCategory)
            {
                case IssueCategory.Network:
                    categories.Add("NDPro-Dashboard-Network");
                    break;
                case IssueCategory.Hardware:
                    categories.Add("NDPro-Dashboard-Hardware");
                    break;
                case IssueCategory.Software:
                    categories.Add("NDPro-Dashboard-Software");
                    break;
                case IssueCategory.Security:
                    categories.Add("NDPro-Dashboard-Security");
                    break;
                case IssueCategory.Password:
                    categories.Add("NDPro-Dashboard-Passwords");
                    break;
                case IssueCategory.SQL:
                    categories.Add("NDPro-Dashboard-SQL");
                    break;
                case IssueCategory.MicrosoftCloud:
                    categories.Add("NDPro-Dashboard-MS Cloud");
                    break;
                case IssueCategory.MicrosoftTeams:
                    categories.Add("NDPro-Dashboard-MS Teams");
                    break;
                case IssueCategory.MicrosoftExchange:
                    categories.Add("NDPro-Dashboard-MS Exchange");
                    break;
                default:
                    break;
            }

            return categories;
        }

        /// <summary>
        /// Issues of all root topics in category order, including disabled topics, since Enabled is
        /// not checked here.
        /// </summary>
        public static List<SurveyIssueDetail> GetSurveyIssues(Model.Survey survey)
        {
            var issues = new List<SurveyIssueDetail>();

            foreach (var category in survey.Categories)
            {
                foreach (var topic in category.Topics)
                {
                    issues.AddRange(GetTopicIssues(topic));
                }
            }

            return issues;
        }

        /// <summary>
        /// Groups the SWOT entries of the category's enabled root topics and their visible
        /// follow-ups by SwotType, keeping encounter order within each list. Only types that occur
        /// get a key, so callers must test ContainsKey before indexing.
        /// </summary>
        public static Dictionary<SwotType, List<Swot>> GetCategorySwots(Category category)
        {
            var swotsInCategory = new Dictionary<SwotType, List<Swot>>();

            var bottomLevelTopicsOfCategory = new List<Topic>();

            if (category.Topics != null)
            {
                foreach (var topic in category.Topics)
                {
                    if (topic.Enabled == false)
                        continue;

                    bottomLevelTopicsOfCategory.Add(topic);
                    bottomLevelTopicsOfCategory.AddRange(GetFollowupTopics(topic));
                }
            }

            foreach (var topic in bottomLevelTopicsOfCategory)
            {
                if (topic.Swots != null)
                {
                    foreach (var swot in topic.Swots)
                    {
                        if (!swotsInCategory.ContainsKey(swot.Type))
                        {
                            swotsInCategory[swot.Type] = new List<Swot>();
                        }

                        swotsInCategory[swot.Type].Add(swot);
                    }
                }
            }

            return swotsInCategory;
        }
        #endregion

        #region Survey Create Items

        public static Topic AddChecklistTopic(Category c, string name, string id, string instructions, List<string> tags)
        {
            return AddChecklistTopic(c, name, id, instructions, tags, true);
        }

        /// <summary>
        /// Creates an unchecked checklist topic, attaches it to the end of the category's topic
        /// list and returns it so the caller can add follow-ups.
        /// </summary>
        public static Topic AddChecklistTopic(Category c, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.CheckList };
            t.IsMandatory = isMandatory;
            t.Tags = tags;
            c.Topics.Add(t);
            return t;
        }

        public static Topic AddYesNoUnknownTopic(Category c, string name, string id, string instructions, List<string> tags)
        {
            return AddYesNoUnknownTopic(c, name, id, instructions, tags, true);
        }

        /// <summary>
        /// Builds the topic through GetYesNoUnknownTopic, so it is multiple choice with the choices
        /// 'Yes', 'No' and 'Unknown' in that order.
        /// </summary>
        public static Topic AddYesNoUnknownTopic(Category c, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = GetYesNoUnknownTopic(name, id, instructions, tags);
            t.IsMandatory = isMandatory;
            c.Topics.Add(t);
            return t;
        }

        /// <summary>
        /// A null tags argument becomes an empty list, so topics from this overload never have null
        /// Tags; the result is mandatory.
        /// </summary>
        public static Topic AddYesNoTopic(Category c, string name, string id, string instructions, List<string> tags = null)
        {
            return AddYesNoTopic(c, name, id, instructions, tags ?? new List<string>(), true);
        }

        public static Topic AddYesNoTopic(Category c, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = GetYesNoTopic(name, id, instructions, tags);
            t.IsMandatory = isMandatory;
            c.Topics.Add(t);
            return t;
        }

        public static Topic AddYesNoFollowupTopic(Choice choice, string name, string id, string instructions, List<string> tags)
        {
            return AddYesNoFollowupTopic(choice, name, id, instructions, tags, true);
        }

        /// <summary>
        /// Adds a Yes/No multiple-choice topic to the choice's follow-ups, where GetFollowupTopics
        /// shows it only while that choice is the response.
        /// </summary>
        public static Topic AddYesNoFollowupTopic(Choice choice, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = GetYesNoTopic(name, id, instructions, tags);
            t.IsMandatory = isMandatory;
            choice.FollowUpTopics.Add(t);
            return t;
        }

        /// <summary>
        /// A null tags argument becomes an empty list before the full overload runs.
        /// </summary>
        public static Topic AddFreeFormFollowupTopic(Choice choice, string name, string id, string instructions = "", List<string> tags = null)
        {
            return AddFreeFormFollowupTopic(choice, name, id, instructions, tags ?? new List<string>(), true);
        }

        /// <summary>
        /// Creates a free-form follow-up under the choice and appends it to that choice's follow-up
        /// list.
        /// </summary>
        public static Topic AddFreeFormFollowupTopic(Choice choice, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.FreeForm };
            t.Tags = tags;
            choice.FollowUpTopics.Add(t);
            return t;
        }

        public static Topic AddFreeFormTopic(Category c, string name, string id, string instructions, List<string> tags = null)
        {
            return AddFreeFormTopic(c, name, id, instructions, tags ?? new List<string>(), true);
        }

        public static Topic AddFreeFormTopic(Category c, string name, string id, string instructions, List<string> tags, bool isMandatory)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.FreeForm };
            t.IsMandatory = isMandatory;
            t.Tags = tags;
            c.Topics.Add(t);
            return t;
        }

        public static Topic AddMultipleChoiceFollowupTopic(Choice choice, string name, string id, string instructions, List<string> tags, params string[] choices)
        {
            return AddMultipleChoiceFollowupTopic(choice, name, id, instructions, tags, choices, true);
        }

        /// <summary>
        /// Appends one Choice per label, in the order given, after attaching the topic to the
        /// choice's follow-ups.
        /// </summary>
        public static Topic AddMultipleChoiceFollowupTopic(Choice choice, string name, string id, string instructions, List<string> tags, string[] choices, bool isMandatory)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.MultipleChoice };
            t.Tags = tags;
            t.IsMandatory = true;
            choice.FollowUpTopics.Add(t);
            foreach (var mc in choices)
            {
                t.Choices.Add(new Choice { Label = mc });
            }

            return t;
        }

        /// <summary>
        /// Choices follow tags in the parameter list, so listing choices needs a tags argument
        /// first, for which null is accepted and becomes an empty list.
        /// </summary>
        public static Topic AddMultipleChoiceTopic(Category c, string name, string id, string instructions, List<string> tags = null, params string[] choices)
        {
            return AddMultipleChoiceTopic(c, name, id, instructions, tags ?? new List<string>(), choices, true);
        }

        public static Topic AddMultipleChoiceTopic(Category c, string name, string id, string instructions, List<string> tags, string[] choices, bool isMandatory)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.MultipleChoice };
            t.IsMandatory = isMandatory;
            t.Tags = tags;
            c.Topics.Add(t);
            foreach (var mc in choices)
            {
                t.Choices.Add(new Choice { Label = mc });
            }
            return t;
        }

        /// <summary>
        /// Builds but does not attach a Yes/No multiple-choice topic; IsMandatory keeps the Topic
        /// default, and the Add* wrappers set it afterwards.
        /// </summary>
        public static Topic GetYesNoTopic(string name, string id, string instructions, List<string> tags)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.MultipleChoice };
            t.Tags = tags;
            t.Choices.Add(new Choice { Label = "Yes" });
            t.Choices.Add(new Choice { Label = "No" });
            return t;
        }

        public static Topic GetYesNoUnknownTopic(string name, string id, string instructions, List<string> tags)
        {
            var t = new Topic { Name = name, Id = id, Instructions = instructions, Checked = false, Style = TopicStyle.MultipleChoice };
            t.Tags = tags;
            t.Choices.Add(new Choice { Label = "Yes" });
            t.Choices.Add(new Choice { Label = "No" });
            t.Choices.Add(new Choice { Label = "Unknown" });
            return t;
        }

        /// <summary>
        /// Enabled root topics owning at least one key-point SWOT of type Threat; hasThreatKeypoint
        /// skips the rest of a topic's SWOTs once found, so each topic is added once. Follow-ups
        /// are not searched.
        /// </summary>
        public static List<Topic> GetTopicsWithThreatKeypoints(Model.Survey survey)
        {
            var topicsWithThreats = new List<Topic>();

            foreach (var category in survey.Categories)
            {
                foreach (var topic in category.Topics)
                {
                    if (topic.Enabled == false)
                        continue;

                    bool hasThreatKeypoint = false;
                    foreach (var swot in topic.Swots)
                    {
                        if (hasThreatKeypoint)
                        {
                            continue;
                        }
                        else if (swot.KeyPoint && swot.Type == SwotType.Threat)
                        {
                            topicsWithThreats.Add(topic);
                            hasThreatKeypoint = true;
                        }
                    }
                }
            }

            return topicsWithThreats;
        }

        /// <summary>
        /// Sets the flag on every root topic and on all its follow-ups on every branch, visible or
        /// not, so a hidden question carries the same rule once its branch becomes active.
        /// </summary>
        public static void SetAllTopicsMandatory(Model.Survey survey, bool isMandatory = true)
        {
            if (survey == null)
            {
                return;
            }
            if (survey.Categories == null)
            {
                return;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    topic.IsMandatory = isMandatory;

                    List<Topic> topicFollowups = GetVisibleAndInvisibleFollowupTopics(topic);
                    foreach (var followup in topicFollowups)
                    {
                        followup.IsMandatory = isMandatory;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the flag to every topic with the id, root or follow-up at any depth on any
        /// branch; duplicates of the id are all changed.
        /// </summary>
        public static void SetTopicOrFollowUpTopicIdMandatory(Model.Survey survey, string topicOrFollowupTopicId, bool isMandatory)
        {
            if (survey == null)
            {
                return;
            }
            if (survey.Categories == null)
            {
                return;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    if (topic.Id.Equals(topicOrFollowupTopicId))
                    {
                        topic.IsMandatory = isMandatory;
                    }

                    List<Topic> topicFollowups = GetVisibleAndInvisibleFollowupTopics(topic);
                    foreach (var followup in topicFollowups)
                    {
                        if (followup.Id.Equals(topicOrFollowupTopicId))
                        {
                            followup.IsMandatory = isMandatory;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A survey with no topic in any category, or no categories, has its categories replaced by
        /// one 'No Entries Required' category holding a mandatory checklist topic with id
        /// NOENTRIES, so the worksheet has one mandatory item to acknowledge. Empty categories that
        /// existed are discarded. Surveys with at least one topic are left untouched.
        /// </summary>
        public static void EnsureSurveyNotEmpty(Model.Survey survey)
        {
            bool hasTopics = false;
            if (survey.Categories != null)
                foreach (var category in survey.Categories)
                {
                    if (category.Topics != null)
                        foreach (var topic in category.Topics)
                        {
                            hasTopics = true;
                            break;
                        }
                    if (hasTopics)
                    {
                        break;
                    }
                }
            if (!hasTopics)
            {
                survey.Categories = new List<Category>();
                var readWriteNamedForm = new Category();
                readWriteNamedForm.Name = "No Entries Required";
                var theTopic = AddChecklistTopic(readWriteNamedForm, "No Entries Required", "NOENTRIES",
                    "Acknowledge that no entries were required for this worksheet to mark as complete.", new List<string>());
                theTopic.IsMandatory = true;
                survey.Categories.Add(readWriteNamedForm);
            }
        }

        #endregion

        #region Auto Generate Default Templates
        /// <summary>
        /// Writes the site interview template from embedded resources into the directory only when
        /// no file of that name exists there, so an existing template is never overwritten.
        /// Failures such as a missing directory or denied write access are written to the console
        /// and not rethrown.
        /// </summary>
        public static void EnsureDefaultTemplates(string surveyTemplateDir)
        {
            string sfnSiteInterview = string.Empty;
            try
            {
                sfnSiteInterview = Path.Combine(surveyTemplateDir, "Network_Assessment_Site_Interview.idf4");
                if (!File.Exists(sfnSiteInterview))
                {
                    File.WriteAllBytes(sfnSiteInterview, SurveyResources.Network_Assessment_Site_Interview1);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion
        #region Survey Copying

        /// <summary>
        /// Overwrites fromTopic's answer fields with oldTopic's unconditionally; fromTopic is
        /// written to and oldTopic only read. Choice follow-ups are paired by choice Label and then
        /// by follow-up Id and copied recursively, so nested answers follow even if choice order
        /// differs. Finally the first selected choice of oldTopic is reselected on fromTopic by
        /// label, which also rewrites Response.
        /// </summary>
        public static void CopyTopicAlways(Topic fromTopic, Topic oldTopic)
        {
            fromTopic.PersonResponsible = oldTopic.PersonResponsible;
            fromTopic.Attachments = oldTopic.Attachments;
            fromTopic.Checked = oldTopic.Checked;
            fromTopic.Circled = oldTopic.Circled;
            fromTopic.Enabled = oldTopic.Enabled;
            fromTopic.LastModifiedTime = oldTopic.LastModifiedTime;
            fromTopic.Note = oldTopic.Note;
            fromTopic.Respondent = oldTopic.Respondent;
            fromTopic.Response = oldTopic.Response;
            fromTopic.ResponseTime = oldTopic.ResponseTime;

            if (oldTopic.Choices == null)
            {
                //leave choices alone
                //don't loop anything
            }
            else
            {
                if (fromTopic.Choices == null)
                {
                    //leave choices alone
                    //nothing to copy from
                }
                else
                {
                    foreach (var f in fromTopic.Choices)
                    {
                        foreach (var ff in f.FollowUpTopics)
                        {
                            foreach (var o in oldTopic.Choices)
                            {
                                if (f.Label == o.Label)
                                {
                                    //found the corresponding choice
                                    //loop through the followup topics
                                    foreach (var oo in o.FollowUpTopics)
                                    {
                                        if (ff.Id == oo.Id)
                                        {
                                            //recursive call. safe because we are travesing tree and not loop indexing.
                                            CopyTopicAlways(ff, oo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //this is an extra step required for the sabayon gui because it tracks the selected item alone, not the choice selected flag, makes page navigation easier
            if ((oldTopic.Choices != null) && (fromTopic.Choices != null))
            {
                // Only the first selected choice of oldTopic is carried over; when none is
                // selected, or fromTopic has no choice with that label, Response keeps the value
                // copied above.
                string selectedChoice = string.Empty;

                foreach (var f in oldTopic.Choices)
                {
                    if (f.Selected)
                    {
                        selectedChoice = f.Label;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(selectedChoice))
                {
                    foreach (var f in fromTopic.Choices)
                    {
                        if (f.Label == selectedChoice)
                        {
                            f.Selected = true;
                            fromTopic.Response = selectedChoice;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same field copy as CopyTopicAlways but only when fromTopic has no Response yet, so an
        /// answer already present in the receiving topic is kept. Nested choice follow-ups are then
        /// copied through CopyTopicAlways, which overwrites them regardless of their own answers.
        /// Unlike CopyTopicAlways it does not reselect the choice on the topic itself.
        /// </summary>
        public static void CopyTopic(Topic fromTopic, Topic oldTopic)
        {
            if (string.IsNullOrEmpty(fromTopic.Response))
            {
                fromTopic.PersonResponsible = oldTopic.PersonResponsible;
                fromTopic.Attachments = oldTopic.Attachments;
                fromTopic.Checked = oldTopic.Checked;
                fromTopic.Circled = oldTopic.Circled;
                fromTopic.Enabled = oldTopic.Enabled;
                fromTopic.LastModifiedTime = oldTopic.LastModifiedTime;
                fromTopic.Note = oldTopic.Note;
                fromTopic.Respondent = oldTopic.Respondent;
                fromTopic.Response = oldTopic.Response;
                fromTopic.ResponseTime = oldTopic.ResponseTime;

                if (oldTopic.Choices == null)
                {
                    //leave choices alone
                    //don't loop anything
                }
                else
                {
                    if (fromTopic.Choices == null)
                    {
                        //leave choices alone
                        //nothing to copy from
                    }
                    else
                    {
                        foreach (var f in fromTopic.Choices)
                        {
                            foreach (var ff in f.FollowUpTopics)
                            {
                                foreach (var o in oldTopic.Choices)
                                {
                                    if (f.Label == o.Label)
                                    {
                                        //found the corresponding choice
                                        //loop through the followup topics
                                        foreach (var oo in o.FollowUpTopics)
                                        {
                                            if (ff.Id == oo.Id)
                                            {
                                                //recursive call. safe because we are travesing tree and not loop indexing.
                                                CopyTopicAlways(ff, oo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Given two surveys, from and to, copy the answers from the "from" document to the "to" document, now only copies
        /// empty answers in the "to" document. "BASED ON A MATCHING ID AND CATEGORY ONLY"
        /// </summary>
        /// <param name="fromSurvey"></param>
        /// <param name="toSurvey"></param>
        public static void CopySurveyAnswers(Model.Survey fromSurvey, Model.Survey toSurvey)
        {
            // Matches by category id and topic name (useIdAndTag false) and copies the survey
            // dates as well.
            CopySurveyAnswers(fromSurvey, toSurvey, false, true);
        }

        /// <summary>
        /// Given two surveys, from and to, copy the answers from the "from" document to the "to" document, now only copies
        /// empty answers in the "to" document. This method is aware of if the survey to move answers FROM uses category id only
        /// or category id AND category name together for the replication.
        /// </summary>
        /// <param name="fromSurvey"></param>
        /// <param name="toSurvey"></param>
        public static void CopySurveyAnswers(Model.Survey fromSurvey, Model.Survey toSurvey, bool useIdAndTag, bool copySurveyDates = true)
        {
            // Dates are copied first so the target reflects the source's created, survey and
            // modified times, which FormVisited compares.
            if (copySurveyDates)
            {
                toSurvey.SurveyCreatedDate = fromSurvey.SurveyCreatedDate;
                toSurvey.SurveyDate = fromSurvey.SurveyDate;
                toSurvey.SurveyModifiedDate = fromSurvey.SurveyModifiedDate;
            }

            //clear all "toDocument" answers
            foreach (var c in toSurvey.Categories)
            {
                // Clearing root responses first makes CopyTopic's empty-only rule apply to every
                // root: with several matching source topics, the first one with a non-empty
                // Response wins, and earlier empty matches are simply copied over by later ones.
                // Follow-ups are not cleared here.
                foreach (var t in c.Topics)
                {
                    t.Response = "";
                    foreach (var ch in t.Choices)
                    {
                        ch.Selected = false;
                    }
                }
            }

            //start the actual copy
            foreach (var c in toSurvey.Categories)
            {
                foreach (var t in c.Topics)
                {
                    t.CategoryId = c.Id;
                    // CategoryId is set before matching because name-based matching compares it on
                    // both topics.
                    foreach (var os in GetTopicOrFollowupTopic(fromSurvey, t, useIdAndTag))
                    {
                        CopyTopic(t, os);
                    }

                    //Same as above above, but simpler.
                    List<Topic> osTopics = GetVisibleAndInvisibleFollowupTopics(t);
                    // Follow-ups on every branch are matched one by one as well;
                    // GetVisibleAndInvisibleFollowupTopics has filled ParentTopic and CategoryId
                    // is set just below, giving HasMatchingCategoryAndName the parent chain and
                    // category it compares.
                    foreach (var os in osTopics)
                    {
                        os.CategoryId = c.Id;
                        foreach (var oo in GetTopicOrFollowupTopic(fromSurvey, os, useIdAndTag))
                        {
                            CopyTopic(os, oo);
                        }
                    }
                }
            }
        }

        #endregion
        #region Updating/Upgrading Surveys

        /// <summary>
        /// Normalizes one root topic read from an older file: null follow-up lists become empty
        /// lists so later code can add to them without checks. The style is forced from the
        /// survey-wide FormType: Survey gives multiple choice, Interview or LegacyInForm free form,
        /// CheckList checklist, and any other type, Mixed included, leaves the style as it is.
        /// </summary>
        public static void ConvertFromLegacy(Model.Survey _survey, ref Topic _topic)
        {
            //New responses create a new list for each of these followup lists
            //Restoration from deserialize, "should exist", but might not
            if (_topic.CheckedFollowUpTopics == null)
            {
                _topic.CheckedFollowUpTopics = new List<Topic>();
            }

            if (_topic.UncheckedFollowUpTopics == null)
            {
                _topic.UncheckedFollowUpTopics = new List<Topic>();
            }

            if (_topic.BlankResponseFollowUpTopics == null)
            {
                _topic.BlankResponseFollowUpTopics = new List<Topic>();
            }

            if (_topic.NotBlankResponseFollowUpTopics == null)
            {
                _topic.NotBlankResponseFollowUpTopics = new List<Topic>();
            }

            if (_topic.Choices != null)
                foreach (var c in _topic.Choices)
                {
                    //Restoration from deserialize, "should exist", but might not
                    if (c.FollowUpTopics == null)
                    {
                        c.FollowUpTopics = new List<Topic>();
                    }
                }

            //Convert these values from their numeric value to string value
            if (_survey.FormType == Model.Survey.InFormType.Survey)
            {
                _topic.Style = TopicStyle.MultipleChoice;
            }
            else if (_survey.FormType == Model.Survey.InFormType.Interview || _survey.FormType == Model.Survey.InFormType.LegacyInForm)
            {
                _topic.Style = TopicStyle.FreeForm;
            }
            else if (_survey.FormType == Model.Survey.InFormType.CheckList)
            {
                _topic.Style = TopicStyle.CheckList;
            }

            //One final step, we must see if this is a deprecated document that contains, for the
            //Inform IT Survey - Monitoring Agent, and assign an ID so we can connect the responses
            //with monitors, and assign an ID if for some reason the ID wasn't already assigned
            //to the question.
            if (string.IsNullOrEmpty(_topic.Id))
            {
                // Example: a topic named 'Agent' without an Id gets its hash code as text followed
                // by 'Agent'.
                _topic.Id = _topic.GetHashCode().ToString() + _topic.Name;
            }
        }

        /// <summary>
        /// Converts every root topic first and switches FormType to Mixed only afterwards; in the
        /// reverse order ConvertFromLegacy would see Mixed and leave every style unchanged.
        /// Follow-up topics are not passed to ConvertFromLegacy.
        /// </summary>
        public static void ConvertToMixedStyle(ref Model.Survey oldSurvey)
        {
            foreach (var category in oldSurvey.Categories)
            {
                for (int i = 0; i < category.Topics.Count; i++)
                {
                    Topic topic = category.Topics[i];
                    ConvertFromLegacy(oldSurvey, ref topic);
                }
            }
            oldSurvey.FormType = Model.Survey.InFormType.Mixed;
        }

        /// <summary>
        /// Sort a list of topics based on ipv4 and then ipv6, non-ip topics will be sorted at the bottom.
        /// </summary>
        /// <param name="theTops"></param>
        public static List<Topic> SortTopicsByIp(this List<Topic> theTops)
        {
            // Splits by what each Name parses as, sorts each group and concatenates IPv4 names,
            // then IPv6 names, then the rest in default string order.
            List<Topic> ops = new List<Topic>();
            List<Topic> v4a = new List<Topic>();
            List<Topic> v6a = new List<Topic>();
            List<Topic> va = new List<Topic>();
            foreach (var v in theTops)
            {
                if (SurveyHelper.IsIpV4(v.Name)) //v4
                {
                    v4a.Add(v);
                }
                else if (SurveyHelper.IsIpV6(v.Name)) //v6
                {
                    v6a.Add(v);
                }
                else //other
                {
                    va.Add(v);
                }
            }
            v4a = v4a.OrderBy(o => System.Version.Parse(o.Name)).ToList();
            v6a = v6a.OrderBy(o => System.Net.IPAddress.Parse(o.Name), new IPAddressComparer()).ToList();
            va = va.OrderBy(o => o.Name).ToList();
            ops.AddRange(v4a);
            ops.AddRange(v6a);
            ops.AddRange(va);
            return ops;
        }

        /// <summary>
        /// Same three-group ordering as SortTopicsByIp, applied to category names.
        /// </summary>
        public static List<Category> SortCategoriesByIp(this List<Category> theCats)
        {
            List<Category> ops = new List<Category>();
            List<Category> v4a = new List<Category>();
            List<Category> v6a = new List<Category>();
            List<Category> va = new List<Category>();
            foreach (var v in theCats)
            {
                if (SurveyHelper.IsIpV4(v.Name)) //v4
                {
                    v4a.Add(v);
                }
                else if (SurveyHelper.IsIpV6(v.Name)) //v6
                {
                    v6a.Add(v);
                }
                else //other
                {
                    va.Add(v);
                }
            }
            v4a = v4a.OrderBy(o => System.Version.Parse(o.Name)).ToList();
            v6a = v6a.OrderBy(o => System.Net.IPAddress.Parse(o.Name), new IPAddressComparer()).ToList();
            va = va.OrderBy(o => o.Name).ToList();
            ops.AddRange(v4a);
            ops.AddRange(v6a);
            ops.AddRange(va);
            return ops;
        }

        /// <summary>
        /// Orders addresses byte by byte in network order: the first differing byte decides, and
        /// equal bytes throughout give 0. Example: ::1 against ::2 differ only in the last byte and
        /// give -1. Zip stops at the shorter array, so an IPv4 and an IPv6 address are compared
        /// over their first four bytes only.
        /// </summary>
        public class IPAddressComparer : IComparer<System.Net.IPAddress>
        {
            public int Compare(System.Net.IPAddress x, System.Net.IPAddress y)
            {
                byte[] bx = x.GetAddressBytes();
                byte[] by = y.GetAddressBytes();
                return bx.Zip(by, (a, b) => a.CompareTo(b)).FirstOrDefault(c => c != 0);
            }
        }

        #endregion

        #region Table Helper Methods

        /// <summary>
        /// Appends a row shaped for the two-column checklist layout, an unchecked checkbox cell
        /// followed by the text cell; the table must already have a Rows list.
        /// </summary>
        public static void AddInformTableChecklistRow(InformTable table, string checklistText)
        {
            var newRow = new InformTableRow();
            newRow.Cells = new List<InformTableCell>();
            newRow.Cells.Add(new InformTableCell { Value = false });
            newRow.Cells.Add(new InformTableCell { Value = checklistText });

            table.Rows.Add(newRow);
        }

        /// <summary>
        /// Value keeps the default text while ValueLocalized holds the text looked up by category
        /// and sNumber, so the stored value stays the same whatever the display language.
        /// </summary>
        public static void AddInformTableChecklistRowWithLocalization(InformTable table, string category, string sNumber, string defaultString)
        {
            var newRow = new InformTableRow();
            newRow.Cells = new List<InformTableCell>();
            newRow.Cells.Add(new InformTableCell { Value = false });

            var inCell = new InformTableCell { Value = defaultString };
            inCell.ValueLocalized = InformInternationalization.NationalizationString(category, sNumber, defaultString);
            newRow.Cells.Add(inCell);

            table.Rows.Add(newRow);
        }

        /// <summary>
        /// Builds, without attaching it to a category, a table topic in the two-column checklist
        /// layout: an editable checkbox column and a read-only key column holding each item's text.
        /// Name and Instructions keep the default texts with localized copies beside them; each
        /// entry's Key is the localization id and its Value the default text of one row. When
        /// answers are merged from a previous survey, this shape takes the previous rows wholesale
        /// in PopulateMergedTable.
        /// </summary>
        public static Topic CreateChecklistTopic2ColLocalized(string category, string Id, string NameId, string NameDef
            , string InstrId, string InstDef, List<KeyValuePair<string, string>> checklistEntries, bool isMandatory = true
            )
        {
            var topic = new Topic
            {
                Id = Id,
                Name = NameDef,
                NameLocalized = InformInternationalization.NationalizationString(category, NameId, NameDef),
                Instructions = InstDef,
                InstructionsLocalized = InformInternationalization.NationalizationString(category, InstrId, InstDef),
                Style = TopicStyle.Table
            };
            topic.IsMandatory = isMandatory;
            topic.Table = new InformTable();
            topic.Table.Permissions = TablePermissions.None;
            topic.Table.Columns = new List<InformTableColumn>();
            topic.Table.Columns.Add(new InformTableColumn { ColumnStyle = ColumnStyle.CheckBox, Header = " " });
            topic.Table.Columns.Add(new InformTableColumn { ColumnStyle = ColumnStyle.ReadOnly, Header = " ", IsKey = true });
            topic.Table.Rows = new List<InformTableRow>();

            foreach (var item in checklistEntries)
            {
                AddInformTableChecklistRowWithLocalization(topic.Table, category, item.Key, item.Value);
            }

            return topic;
        }

        /// <summary>
        /// Some items we always want the checkbox to be checked true, but don't want the user to uncheck it.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="checklistText"></param>
        public static void AddInformTableChecklistRowAlwaysCheckedTrue(InformTable table, string checklistText)
        {
            // Same two-cell shape as AddInformTableChecklistRow, with the checkbox cell starting
            // as true.
            var newRow = new InformTableRow();
            newRow.Cells = new List<InformTableCell>();
            newRow.Cells.Add(new InformTableCell { Value = true });
            newRow.Cells.Add(new InformTableCell { Value = checklistText });

            table.Rows.Add(newRow);
        }

        #endregion
        #region Attachments

        /// <summary>
        /// Collects attachments with the id from the topic and from every follow-up below it on
        /// every branch, regardless of answers; a topic's own matches come before those of its
        /// descendants.
        /// </summary>
        public static List<Attachment> GetAttachmentsWithId(Topic topic, string id)
        {
            var foundAttachments = new List<Attachment>();

            if (topic.Attachments != null)
                foreach (var attachment in topic.Attachments)
                {
                    if (attachment.Id == id)
                    {
                        foundAttachments.Add(attachment);
                    }
                }

            if (topic.NotBlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.NotBlankResponseFollowUpTopics)
                {
                    foundAttachments.AddRange(GetAttachmentsWithId(followUpTopic, id));
                }

            if (topic.BlankResponseFollowUpTopics != null)
                foreach (var followUpTopic in topic.BlankResponseFollowUpTopics)
                {
                    foundAttachments.AddRange(GetAttachmentsWithId(followUpTopic, id));
                }

            if (topic.CheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.CheckedFollowUpTopics)
                {
                    foundAttachments.AddRange(GetAttachmentsWithId(followUpTopic, id));
                }

            if (topic.UncheckedFollowUpTopics != null)
                foreach (var followUpTopic in topic.UncheckedFollowUpTopics)
                {
                    foundAttachments.AddRange(GetAttachmentsWithId(followUpTopic, id));
                }

            if (topic.Choices != null)
                foreach (var choice in topic.Choices)
                {
                    if (choice.FollowUpTopics != null)
                        foreach (var followUpTopic in choice.FollowUpTopics)
                        {
                            foundAttachments.AddRange(GetAttachmentsWithId(followUpTopic, id));
                        }
                }

            return foundAttachments;
        }

        /// <summary>
        /// A null survey or an empty id returns an empty list without searching; otherwise every
        /// root topic and its whole follow-up tree is searched.
        /// </summary>
        public static List<Attachment> GetAttachmentsWithId(Model.Survey survey, string id)
        {
            var foundAttachments = new List<Attachment>();

            if (survey == null ||
                string.IsNullOrEmpty(id))
            {
                return foundAttachments;
            }

            if (survey.Categories != null)
                foreach (var category in survey.Categories)
                {
                    if (category.Topics != null)
                        foreach (var topic in category.Topics)
                        {
                            foundAttachments.AddRange(GetAttachmentsWithId(topic, id));
                        }
                }

            return foundAttachments;
        }

        #endregion

        #region IP Helper Methods

        /// <summary>
        /// True only when IPAddress.TryParse accepts the text and yields an IPv4 address; IPv6 text
        /// and names that do not parse give false.
        /// </summary>
        public static bool IsIpV4(string ip)
        {
            System.Net.IPAddress ipAddress = null;
            if (System.Net.IPAddress.TryParse(ip, out ipAddress))
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when IPAddress.TryParse accepts the text and yields an IPv6 address; IPv4 text
        /// and names that do not parse give false.
        /// </summary>
        public static bool IsIpV6(string ip)
        {
            System.Net.IPAddress ipAddress = null;
            if (System.Net.IPAddress.TryParse(ip, out ipAddress))
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Tabular Survey Helpers
        /// <summary>
        /// Database headers or network inventory survey.
        /// </summary>
        /// <param name="survey"></param>
        /// <returns></returns>
        public static bool IsSurveyTabular(Model.Survey survey)
        {
            // True as soon as any root topic is table-style; follow-ups are not examined, and a
            // null survey or category list gives false.
            bool bRet = false;
            if (survey == null)
            {
                return bRet;
            }
            if (survey.Categories == null)
            {
                return bRet;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                    continue;

                foreach (var topic in category.Topics)
                {
                    if (topic.Style == TopicStyle.Table)
                    {
                        bRet = true;
                        break;
                    }
                }
                if (bRet)
                {
                    break;
                }
            }

            return bRet;
        }

        /// <summary>Response column of the table in each tabular worksheet.</summary>
        public static class ControlIDs
        {
            public enum UserIdentificationSurvey { Table = 4 }
        }

        /// <summary>
        /// Pairs each row with the text of its cell at responseColumn, for a table-style topic
        /// only. Rows too short to have that cell are skipped: with responseColumn 4 a row needs at
        /// least 5 cells.
        /// </summary>
        public static List<RowResponse> GetRowsWithResponse(Topic topic, int responseColumn)
        {
            var retval = new List<RowResponse>();

            if ((topic != null)
                && (topic.Table != null)
                && (topic.Table.Rows != null)
                && (topic.Style == TopicStyle.Table))
            {
                foreach (var row in topic.Table.Rows)
                {
                    if (row.Cells != null)
                    {
                        if (row.Cells.Count > responseColumn)
                        {
                            var r = new RowResponse() { Row = row, Response = row.Cells[responseColumn].Value.ToString() };
                            retval.Add(r);
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Checks to see if this copy of surveyhelper.cs is the latest version. If it is not, the host
        /// project will have its build fail.
        /// </summary>
        /// <returns></returns>
        public static bool IsLatest_04dadsfa53()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Case-insensitive substring test of the MemberOf text against administrative group names,
        /// each prefixed with '=' so it lines up with a name written after an equals sign, as in
        /// 'CN=Domain Admins,OU=Groups'. The first hit returns true; a null MemberOf means not
        /// privileged.
        /// </summary>
        public static bool IsUserPrivilegedAccount(User user)
        {
            if(user.MemberOf != null)
            {
                var privilegedGroups = new List<string>
                {
                    "=administrators",
                    "=dhcp administrators",
                    "=dnsadmins",
                    "=domain admins",
                    "=enterprise admins",
                    "=enterprise key admins",
                    "=hyper-v administrators",
                    "=key admins",
                    "=schema admins",
                    "=storage replica administrators",
                };

                foreach(var pg in privilegedGroups)
                {
                    if (user.MemberOf.ToLower().Contains(pg))
                        return true;
                }
            }
            return false;
        }
    }
}
