/*
 * Builds a reduced copy of a survey that keeps the survey's name and every category, but lists
 * under each category only the topics whose response is null or empty. It also reports whether
 * that copy lists any topic at all. The copied topics carry only their names.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Site.Data
{
    public class WorksheetResultDetail
    {
        public global::NetworkAssessment.Survey.Model.Survey MissingAnswerSurvey { get; set; }

        public WorksheetResultDetail()
        {
            MissingAnswerSurvey = new global::NetworkAssessment.Survey.Model.Survey();
        }

        /// <summary>
        /// Returns true as soon as one category has at least one topic, and false for a null
        /// survey, a null category list or categories with no topics. Categories are copied even
        /// when empty, so the category count alone does not show missing answers.
        /// </summary>
        public bool HasDetail()
        {
            bool hasDetail = false;

            if(MissingAnswerSurvey != null &&
               MissingAnswerSurvey.Categories != null)
            {
                foreach(Category c in MissingAnswerSurvey.Categories)
                {
                    if(c.Topics != null &&
                       c.Topics.Count > 0)
                    {
                        hasDetail = true;
                        break;
                    }
                    if(hasDetail) break;
                }
            }

            return hasDetail;
        }

        /// <summary>
        /// A null survey returns early and, unlike the parameterless constructor, leaves
        /// MissingAnswerSurvey null, which HasDetail treats as having no detail.
        /// </summary>
        public WorksheetResultDetail(Survey.Model.Survey survey)
        {
            if(survey == null) return;

            // Copy the Category and Questions that are missing an answer.

            MissingAnswerSurvey = new Survey.Model.Survey
                {
                    Name = survey.Name
                };

            MissingAnswerSurvey.Categories = new List<Category>();

            if (survey.Categories != null)
            {
                foreach (Category tempCategory in survey.Categories)
                {
                    // make a copy of the category
                    Category newCategory = new Category()
                    {
                        Name = tempCategory.Name,
                        Topics = new List<Topic>()
                    };

                    MissingAnswerSurvey.Categories.Add(newCategory);

                    if (tempCategory.Topics != null)
                    {
                        foreach(Topic tempTopic in tempCategory.Topics)
                        {
                            // A null or empty response counts as unanswered, and only the topic
                            // name is copied.
                            if (String.IsNullOrEmpty(tempTopic.Response))
                            {
                                newCategory.Topics.Add(new Topic() { Name = tempTopic.Name });
                            }

                            List<Topic> tempFollowupTopics = SurveyHelper.GetFollowupTopics(tempTopic);

                            foreach(Topic followup in tempFollowupTopics)
                            {
                                if (String.IsNullOrEmpty(tempTopic.Response))
                                {
                                    newCategory.Topics.Add(new Topic() { Name = tempTopic.Name });
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
