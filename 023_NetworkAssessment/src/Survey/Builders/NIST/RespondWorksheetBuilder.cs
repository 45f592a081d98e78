/*
 * Builds the NIST CSF Respond worksheet as a fixed questionnaire. Generate creates the survey,
 * adds four categories in a set order (response planning, communications, analysis, improvements),
 * and then fills in section numbers. Yes/no questions come from CreateYesNoTopic, which adds a Yes
 * and a No choice to a topic made by CreateTopic. The two analysis topics are two-column
 * checklists built by SurveyHelper. Each piece of visible text is stored twice, as English and as
 * a localized string looked up by an S-key under the shared category constant, so each key must
 * stay unique within that scope.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class RespondWorksheetBuilder
    {
        /// <summary>
        /// This value is both the survey name and the lookup scope for every localized string in
        /// this class. Renaming it moves all of keys S1 to S37 into a different scope.
        /// </summary>
        public const string category = "NIST CSF Respond Worksheet";
        /// <summary>
        /// Categories appear in the order they are added here. Section numbering runs last so that
        /// it sees all four categories and their topics.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = category;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;
            AddRSRPCategory(survey, ad);
            AddRSCOCategory(survey, ad);
            AddRSANCategory(survey, ad);
            AddRSIMCategory(survey, ad);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            
            return survey;
        }

        /// <summary>
        /// Holds the response plan question RS001, with RS001A as its follow-up rather than as a
        /// separate topic of the category.
        /// </summary>
        private static void AddRSRPCategory(Model.Survey survey, AssessmentData ad)
        {
            Category Category = new Category
            {
                Name = "Response Planning (RS.RP)",
                Id = "RS.RP",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Response Planning (RS.RP)")
            };
            survey.Categories.Add(Category);
            
            Topic q1 = CreateYesNoTopic(
                "RS001",
                "S3", "Response Plan",
                "S4", "Does your organization have a written response plan? Please attach a copy of the response plan if available.");
            Category.Topics.Add(q1);
            
            // RS001A is never added to Category.Topics. It is attached below as a follow-up of
            // RS001's Yes choice.
            Topic q2 = CreateYesNoTopic(
                "RS001A",
                "S5", "Response Plan Execution",
                "S6", "Has or will the response plan be executed during or after an incident?");
            // Single() throws unless exactly one choice is labelled "Yes". CreateYesNoTopic adds
            // exactly one, and its Label is the plain English text, so this lookup holds while
            // that label stays "Yes".
            q1.Choices.Where(c => c.Label == "Yes").Single().FollowUpTopics = new List<Topic> { q2 };                     
        }

        /// <summary>
        /// Adds five top-level yes/no questions, RS002 to RS006. Their keys run in name/instruction
        /// pairs from S8 to S17.
        /// </summary>
        private static void AddRSCOCategory(Model.Survey survey, AssessmentData ad)
        {
            Category Category = new Category
            {
                Name = "Communications (RS.CO)",
                Id = "RS.CO",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S7", "Communications (RS.CO)")
            };
            survey.Categories.Add(Category);
            
            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS002",
                    "S8", "Personnel Training",
                    "S9", "Have your personnel been trained to know their roles and order of operations when a response is needed?"));

            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS003",
                    "S10", "Incident Reporting",
                    "S11", "Are incidents reported consistent with established criteria?"));

            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS004",
                    "S12", "Information Sharing",
                    "S13", "Is information shared consistent with response plans?"));

            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS005",
                    "S14", "Coordination with Stakeholders",
                    "S15", "Does coordination with stakeholders occur consistent with response plans?"));

            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS006",
                    "S16", "Information Sharing with External Stakeholders",
                    "S17", "Does voluntary information sharing occur with external stakeholders to achieve broader cybersecurity situational awareness?"));
        }
        /// <summary>
        /// The category name uses S18, and the two checklist topics use S19 to S30. The next
        /// category therefore starts at S31.
        /// </summary>
        private static void AddRSANCategory(Model.Survey survey, AssessmentData ad)
        {
            Category Category = new Category
            {
                Name = "Analysis (RS.AN)",
                Id = "RS.AN",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S18", "Analysis (RS.AN)")
            };
            survey.Categories.Add(Category);
            
            Topic RS007 = CreateRS007();
            Category.Topics.Add(RS007);

            Topic RS008 = CreateRS008();
            Category.Topics.Add(RS008);
        }
        /// <summary>
        /// RS010 mentions a 90-day window only in its question text. Nothing here checks dates.
        /// </summary>
        private static void AddRSIMCategory(Model.Survey survey, AssessmentData ad)
        {
            Category Category = new Category
            {
                Name = "Improvements (RS.IM)",
                Id = "RS.IM",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S31", "Improvements (RS.IM)")
            };
            survey.Categories.Add(Category);
            
            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS009",
                    "S32", "Lessons Learned",
                    "S33", "Do the response plans incorporate lessons learned?"));

            Category.Topics.Add(
                CreateYesNoTopic(
                    "RS010",
                    "S34", "Response Strategy Updates",
                    "S35", "Were response strategies reviewed and updated within the past 90 days?"));
        }

        /// <summary>
        /// Name and instructions each take a key plus English text. The result is a multiple-choice
        /// topic whose choices are Yes then No, keyed S36 and S37. Every yes/no question in this
        /// worksheet shares those two keys.
        /// </summary>
        private static Topic CreateYesNoTopic(
            string Id,
            string NameId, string NameDef,
            string InstrId, string InstDef,
            bool isMandatory = true) {
            Topic topic =
                CreateTopic(
                    Id,
                    NameId, NameDef,
                    InstrId, InstDef,                    
                    SurveyHelper.TopicStyle.MultipleChoice,
                    isMandatory);
            topic.Choices.Add(CreateChoice("S36", "Yes"));
            topic.Choices.Add(CreateChoice("S37", "No"));
            return topic;
        }

        /// <summary>
        /// Label keeps the English text, which AddRSRPCategory matches on when attaching a
        /// follow-up. LabelLocalized holds the looked-up string, with the English text passed
        /// alongside the key.
        /// </summary>
        private static Choice CreateChoice(string labelid, string label)
        {
            return new Choice { 
                Label = label,
                LabelLocalized = InformInternationalization.NationalizationString(category, labelid, label)
            };
        }


        /// <summary>
        /// Returns a topic with no choices; callers add any choices they need. Style defaults to
        /// multiple choice and isMandatory defaults to true, so the yes/no helper's own defaults
        /// pass straight through.
        /// </summary>
        private static Topic CreateTopic(
            string Id,
            string NameId, string NameDef,
            string InstrId, string InstDef,
            SurveyHelper.TopicStyle Style = SurveyHelper.TopicStyle.MultipleChoice,
            bool isMandatory = true)
        {
            Topic topic =
                new Topic
                {
                    Id = Id,
                    Name = NameDef,
                    NameLocalized = InformInternationalization.NationalizationString(category, NameId, NameDef),
                    Instructions = InstDef,
                    InstructionsLocalized =
                        InformInternationalization.NationalizationString(category, InstrId, InstDef),
                    Style = Style
                };
            topic.IsMandatory = isMandatory;
            return topic;
        }

        /// <summary>
        /// The five items RS.AN-1 to RS.AN-5 are given as key/text pairs keyed S21 to S25. The
        /// checklist receives them in the listed order, and the topic's name and instructions use
        /// S19 and S20.
        /// </summary>
        public static Topic CreateRS007()
        {
            Topic topic = SurveyHelper.CreateChecklistTopic2ColLocalized(
                category,
                "RS007",
                "S19", "Incident Analysis",
                "S20", "Review the organization's response plan or recent response plan execution to ensure the following analysis steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.",
                new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>(
                        "S21", "RS.AN-1: Notifications from detection systems are investigated"),
                    new KeyValuePair<string, string>(
                        "S22", "RS.AN-2: The impact of the incident is understood"),
                    new KeyValuePair<string, string>(
                        "S23", "RS.AN-3: Forensics are performed"),
                    new KeyValuePair<string, string>(
                        "S24", "RS.AN-4: Incidents are categorized consistent with response plans"),
                    new KeyValuePair<string, string>(
                        "S25", "RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)")
                },
                false);
            
            return topic;
        }

        /// <summary>
        /// Has the same shape as CreateRS007, with three mitigation items RS.MI-1 to RS.MI-3 keyed
        /// S28 to S30. It is placed in the Analysis category even though its items carry RS.MI
        /// identifiers.
        /// </summary>
        public static Topic CreateRS008()
        {
            Topic topic = SurveyHelper.CreateChecklistTopic2ColLocalized(
                category,
                "RS008",
                "S26", "Incident Mitigation",
                "S27", "Review the organization's response plan or recent response plan execution to ensure the following mitigation steps are incorporated and performed. Attach a copy of the response processes and procedures along with any documentation of recent response plan execution.",
                new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>(
                        "S28", "RS.MI-1: Incidents are contained"),
                    new KeyValuePair<string, string>(
                        "S29", "RS.MI-2: Incidents are mitigated"),
                    new KeyValuePair<string, string>(
                        "S30", "RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks")
                },
                false);
            
            return topic;
        }
    }
}
