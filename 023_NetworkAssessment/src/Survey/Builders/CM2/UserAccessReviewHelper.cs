/*
 * Aligns the user access review tables of a previous survey with the domain layout of the current
 * survey, and changes only the previous survey. If the current survey has only the "No Domain"
 * table but the previous one had domain tables, the previous domain rows are merged into the
 * previous "No Domain" table, which is created if missing. If the current survey has domain tables
 * but the previous one had only the "No Domain" table, the previous survey gets a copy of that
 * table under each current domain id. Rows are matched on user name plus a normalized source type,
 * and only blank answer cells are filled.
 */
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NetworkAssessment.Survey.Builders.CM2
{
    public class UserAccessReviewHelper : IUserAccessReviewHelper
    {
        public const string USER_ACCESS_TABLE_ID_PREFIX = "USER_ACCESS_TABLE_";
        public const string NO_DOMAIN_TOPIC_ID = USER_ACCESS_TABLE_ID_PREFIX + "No Domain";

        /// <summary>
        /// Does nothing unless both surveys are User Access Review worksheets. Only the two layout
        /// mismatches described below are handled, and in every other case the surveys are left as
        /// they are.
        /// </summary>
        public void AlignPreviousDomainSections(Model.Survey currentSurvey, Model.Survey previousSurvey)
        {
            if (!IsUserAccessReviewWorksheet(currentSurvey) || !IsUserAccessReviewWorksheet(previousSurvey))
            {
                return;
            }

            var currentTopics = GetUserAccessReviewTopics(currentSurvey);
            var currentDomainTopics = currentTopics.Where(t => t.Id != NO_DOMAIN_TOPIC_ID).ToList();
            var currentNoDomainTopic = currentTopics.FirstOrDefault(t => t.Id == NO_DOMAIN_TOPIC_ID);

            var previousTopics = GetUserAccessReviewTopics(previousSurvey);
            var previousDomainTopics = previousTopics.Where(t => t.Id != NO_DOMAIN_TOPIC_ID).ToList();
            var previousNoDomainTopic = previousTopics.FirstOrDefault(t => t.Id == NO_DOMAIN_TOPIC_ID);

            // The current survey has no domain tables but the previous one did. The previous
            // domain topics stay in place, and their rows are also folded into the single "No
            // Domain" topic.
            if (currentDomainTopics.Count == 0 && currentNoDomainTopic != null && previousDomainTopics.Count > 0)
            {
                if (previousNoDomainTopic == null)
                {
                    // Created in the same category as the first previous domain topic, using that
                    // topic's columns.
                    previousNoDomainTopic = AddEmptyTopicCopyWithId(previousSurvey, previousDomainTopics[0], NO_DOMAIN_TOPIC_ID);
                }

                foreach (var previousTopic in previousDomainTopics)
                {
                    MergeRows(previousTopic, previousNoDomainTopic);
                }
            }
            else if (currentDomainTopics.Count > 0 && previousDomainTopics.Count == 0 && previousNoDomainTopic != null)
            {
                foreach (var currentTopic in currentDomainTopics)
                {
                    AddTopicCopyWithId(previousSurvey, previousNoDomainTopic, currentTopic.Id);
                }
            }
        }

        /// <summary>
        /// Positions of the answer cells. FillBlankAnswers fills only these two cells when merging
        /// matched rows.
        /// </summary>
        private readonly int[] _answerCellIndexes = new int[] { 4, 5 };

        private bool IsUserAccessReviewWorksheet(Model.Survey survey)
        {
            return survey != null && survey.Name == "User Access Review Worksheet";
        }

        /// <summary>
        /// A topic qualifies only if it is named "User Access Review", has a Table and has an Id
        /// starting with the prefix. Null category or topic lists give an empty result instead of
        /// failing.
        /// </summary>
        private List<Topic> GetUserAccessReviewTopics(Model.Survey survey)
        {
            var topics = new List<Topic>();
            if (survey.Categories == null)
            {
                return topics;
            }

            foreach (var category in survey.Categories)
            {
                if (category.Topics == null)
                {
                    continue;
                }

                topics.AddRange(category.Topics.Where(t =>
                    t.Name == "User Access Review" &&
                    t.Table != null &&
                    t.Id != null &&
                    t.Id.StartsWith(USER_ACCESS_TABLE_ID_PREFIX)));
            }

            return topics;
        }

        /// <summary>
        /// Adds the copy to the category that holds source, and First throws if no category does.
        /// The copy takes the response, note, respondent, attachments and table from source.
        /// </summary>
        private void AddTopicCopyWithId(Model.Survey survey, Topic source, string newId)
        {
            var category = survey.Categories.First(c => c.Topics != null && c.Topics.Contains(source));
            var newTopic = new Topic()
            {
                Id = newId,
                Name = source.Name,
                Style = source.Style,
                Response = source.Response,
                Note = source.Note,
                Respondent = source.Respondent,
                Attachments = source.Attachments,
                Table = source.Table
            };

            category.Topics.Add(newTopic);
        }

        /// <summary>
        /// The new topic keeps the source's name, style, columns and permissions but starts with an
        /// empty row list and no response, note or attachments, so MergeRows can fill it.
        /// </summary>
        private Topic AddEmptyTopicCopyWithId(Model.Survey survey, Topic source, string newId)
        {
            var category = survey.Categories.First(c => c.Topics != null && c.Topics.Contains(source));
            var newTopic = new Topic()
            {
                Id = newId,
                Name = source.Name,
                Style = source.Style,
                Table = new InformTable()
                {
                    Columns = source.Table.Columns,
                    Permissions = source.Table.Permissions,
                    Rows = new List<InformTableRow>()
                }
            };

            category.Topics.Add(newTopic);
            return newTopic;
        }

        /// <summary>
        /// Indexes the target rows by key, keeping the first row when keys repeat. A source row
        /// with a new key is copied and appended, and it is indexed so later source rows with the
        /// same key fill into it. A source row with a known key only fills blank answers. Example:
        /// target "user1|Azure AD" with cell 4 blank and source "user1|Azure Ad" with cell 4 "Yes"
        /// leave one row whose cell 4 is "Yes".
        /// </summary>
        private void MergeRows(Topic source, Topic target)
        {
            if (target.Table.Rows == null)
            {
                target.Table.Rows = new List<InformTableRow>();
            }

            if (source.Table.Rows == null)
            {
                return;
            }

            var rowIndex = new Dictionary<string, int>();
            for (var i = 0; i < target.Table.Rows.Count; i++)
            {
                var key = GetRowKey(target.Table.Rows[i]);
                if (!rowIndex.ContainsKey(key))
                {
                    rowIndex.Add(key, i);
                }
            }

            foreach (var sourceRow in source.Table.Rows)
            {
                var key = GetRowKey(sourceRow);
                if (!rowIndex.TryGetValue(key, out var targetRowIndex))
                {
                    target.Table.Rows.Add(new InformTableRow(sourceRow));
                    rowIndex.Add(key, target.Table.Rows.Count - 1);
                    continue;
                }

                FillBlankAnswers(target.Table.Rows[targetRowIndex], sourceRow);
            }
        }

        /// <summary>
        /// Skips answer cells the target row lacks. Target values that already hold text are never
        /// overwritten, and blank source values are ignored. A source cell is read directly only
        /// after GetCellValue has shown that it exists.
        /// </summary>
        private void FillBlankAnswers(InformTableRow target, InformTableRow source)
        {
            foreach (var columnIndex in _answerCellIndexes)
            {
                if (target.Cells == null || columnIndex >= target.Cells.Count || target.Cells[columnIndex] == null)
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(GetCellValue(target, columnIndex)))
                {
                    continue;
                }

                var sourceValue = GetCellValue(source, columnIndex);
                if (!string.IsNullOrWhiteSpace(sourceValue))
                {
                    target.Cells[columnIndex].Value = source.Cells[columnIndex].Value;
                }
            }
        }

        /// <summary>
        /// Key is cell 0 + "|" + cell 6, with "Azure Ad" rewritten to "Azure AD" so both spellings
        /// match. Missing cells count as empty strings, so a row with no cells has the key "|".
        /// </summary>
        private string GetRowKey(InformTableRow row)
        {
            var sourceType = GetCellValue(row, 6);
            if (sourceType == "Azure Ad")
            {
                sourceType = "Azure AD";
            }

            return GetCellValue(row, 0) + "|" + sourceType;
        }

        private string GetCellValue(InformTableRow row, int index)
        {
            // Any null row, null cell list, out-of-range index, null cell or null value gives an
            // empty string instead of throwing.
            if (row?.Cells == null || index >= row.Cells.Count || row.Cells[index]?.Value == null)
            {
                return string.Empty;
            }

            return row.Cells[index].Value.ToString();
        }
    }
}
