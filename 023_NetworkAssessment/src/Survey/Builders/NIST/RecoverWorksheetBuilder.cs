/*
 * Builds the NIST CSF "Recover" questionnaire as an in-memory Survey object, the same way the
 * Protect builder does. Generate sets up the survey shell and adds the RC.RP, RC.IM and RC.CO
 * categories in that order. Each is filled with Yes/No topics from CreateYesNoTopic, and every
 * string is localized under this builder's own category key. Only the recovery-plan question has a
 * follow-up, attached to its "Yes" choice. Section numbering is requested after all categories are
 * added.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class RecoverWorksheetBuilder
    {
        /// <summary>
        /// Used as the survey name and as the localization key for every string in this builder.
        /// Its string ids ("S1" and up) are always paired with this key.
        /// </summary>
        const String category = "NIST CSF Recover Worksheet";

        public static Survey.Model.Survey Generate(AssessmentData ad)
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = category;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);
            survey.Instructions = "";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Survey.Model.Survey.InFormModule.NIST;

            // The call order fixes the category order: RC.RP, RC.IM, RC.CO.
            AddRCRPCategory(survey, ad);
            AddRCIMCategory(survey, ad);
            AddRCCOCategory(survey, ad);

            // Called only after all three categories are populated.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static void AddRCRPCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category()
            {
                Name = "Recovery Planning (RC.RP)", Id = "RC.RP", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, "S2", "Recovery Planning (RC.RP)")
            };
            survey.Categories.Add(category);
            // The only topic in this survey with a follow-up. It asks for a copy of the recovery
            // plan as an attachment.
            var rcrp001 = CreateYesNoTopic("RC001", "S3", "Recovery Plan", "S4", "Does your organization have a written recovery plan? Please attach a copy of the recovery plan if available.");
            category.Topics.Add(rcrp001);
            // Unlike the Protect builder's free-text follow-ups, this follow-up is itself a Yes/No
            // topic, so it has its own "Yes" and "No" choices.
            var rcrp001FollowUp = CreateYesNoTopic("RC001.A", "S5", "Recovery Plan Execution", "S6", "Has or will the recovery plan be executed during or after an incident?");
            // Single() needs exactly one "Yes" choice on the parent, which CreateYesNoTopic
            // guarantees. The follow-up lives only in that choice's FollowUpTopics, not in
            // category.Topics.
            rcrp001.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic>() { rcrp001FollowUp };
        }

        /// <summary>
        /// Two plain Yes/No topics. RC003 asks about reviews within a 90-day window stated only in
        /// the question text. Nothing here checks it.
        /// </summary>
        private static void AddRCIMCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category()
            {
                Name = "Improvements (RC.IM)", Id = "RC.IM", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, "S7", "Improvements (RC.IM)")
            };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("RC002", "S8", "Lessons Learned", "S9",
                "Do the recovery plans incorporate lessons learned?"));
            category.Topics.Add(CreateYesNoTopic("RC003", "S10", "Recovery Strategy Updates", "S11",
                "Were recovery strategies reviewed and updated within the past 90 days?"));
        }

        /// <summary>
        /// Three plain Yes/No topics about communication during recovery. RC004 and RC005 ask for
        /// supporting documentation.
        /// </summary>
        private static void AddRCCOCategory(Survey.Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category()
            {
                Name = "Communications (RC.CO)", Id = "RC.CO", Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, "S12", "Communications (RC.CO)")
            };
            survey.Categories.Add(category);
            category.Topics.Add(CreateYesNoTopic("RC004", "S13", "Public Relations", "S14",
                "As part of the recovery strategy, are public relations considered and managed? Attach supporting documentation."));
            category.Topics.Add(CreateYesNoTopic("RC005", "S15", "Reputation Repair", "S16",
                "As part of the recovery strategy, is a program in place to repair reputation both internally and externally? Attach supporting documentation."));
            category.Topics.Add(CreateYesNoTopic("RC006", "S17", "Recovery Activity Communication", "S18",
                "Are recovery activities communicated to internal and external stakeholders as well as executive and management teams?"));
        }

        /// <summary>
        /// Adds "Yes" then "No" to a multiple-choice topic. The localized labels use "S19"/"S20"
        /// under this builder's category key.
        /// </summary>
        private static Topic CreateYesNoTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, bool isMandatory = true)
        {
            Topic prac001 = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, isMandatory: isMandatory);
            prac001.Choices.Add(new Choice() { Label = "Yes", LabelLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, "S19", "Yes") });
            prac001.Choices.Add(new Choice() { Label = "No", LabelLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, "S20", "No") });
            return prac001;
        }

        /// <summary>
        /// Same shape as the Protect builder's CreateTopic. No caller here overrides the
        /// MultipleChoice style or isMandatory, so every topic in this survey is mandatory and
        /// multiple-choice.
        /// </summary>
        private static Topic CreateTopic(String Id, String NameId, String NameDef, String InstrId, String InstDef, SurveyHelper.TopicStyle Style = SurveyHelper.TopicStyle.MultipleChoice, bool isMandatory = true)
        {
            Topic topic = new Topic()
            {
                Id = Id,
                Name = NameDef,
                NameLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, NameId, NameDef),
                Instructions = InstDef,
                InstructionsLocalized = InformInternationalization.NationalizationString(RecoverWorksheetBuilder.category, InstrId, InstDef),
                Style = Style
            };
            topic.IsMandatory = isMandatory;
            return topic;
        }
    }
}
