/*
 * Builds the CMMC Incident Response survey from a level string across five categories, C016 to
 * C020. Generate sets the header and calls the five category builders in a fixed order. Each
 * builder attaches its category only when the level passes its check. All questions go through
 * AddIncidentResponseTopic, which gives four answers and free-text follow-ups on three of them.
 * Calls that act on the whole survey run after all categories are built.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// This program generates a generic CMMC Incident Response Worksheet which is a Mixed survey that contains CMMC-specific categories based upon the CMMC Appendix for the Incident Response (IR) control domain.
    /// </summary>
    public class IncidentResponseWorksheetBuilder
    {
        /// <summary>
        /// Main method that invokes the creation of the survey.
        /// </summary>
        /// <param name="level">CMMC level, give in double-quoted string</param>
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Incident Response Worksheet";

            survey.Instructions =
                "Complete the following worksheet regarding the compliance with the CMMC – Incident Response (IR) control domain.  This worksheet should be completed by an Internal Auditor";

            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // Call order is category order. Traced through the checks, level "2" gives C016–C019
            // with five topics, level "3" gives all five categories with seven topics, and any
            // other value gives none.
            AddC016Category(level, survey);
            AddC017Category(level, survey);
            AddC018Category(level, survey);
            AddC019Category(level, survey);
            AddC020Category(level, survey);

            //all topics required
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            // Runs only after all five category builders, so it acts on the final set of
            // categories and topics.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Returns a new array on each call. AddIncidentResponseTopic looks up three of these
        /// labels by exact text, so they must stay in step.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        /// <summary>
        /// Adds a four-answer question with follow-ups topicId + ".A", ".B" and ".C" under Yes,
        /// Planned and Not Applicable. For example, "IR004" gives "IR004.A", "IR004.B" and
        /// "IR004.C". It returns nothing, so callers can't extend a topic afterwards.
        /// </summary>
        private static void AddIncidentResponseTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            // Register topic with description and followup path:
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            // Single throws InvalidOperationException unless exactly one choice has this label.
            var topic_yes = topic.Choices.Where(c => c.Label == "Yes").Single();

            var topicFollowupYes = SurveyHelper.AddFreeFormFollowupTopic(topic_yes, "Describe the mechanism implemented to meet this control requirement.", topicId + ".A", "");

            var topic_planned = topic.Choices.Where(c => c.Label == "Planned").Single();

            var topicFollowupPlanned = SurveyHelper.AddFreeFormFollowupTopic(topic_planned, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B", "");

            var topic_na = topic.Choices.Where(c => c.Label == "Not Applicable").Single();

            var topicFollowupNa = SurveyHelper.AddFreeFormFollowupTopic(topic_na, "Document the rationale as to reason that this control is not applicable.", topicId + ".C", "");
        }

        /// <summary>
        /// Add categories
        /// </summary>
        /// <param name="survey"></param>
        private static void AddC016Category(string level, Model.Survey survey)
        {
            #region Category: C016
            // Built before the level check and discarded unused when the check fails.
            var categoryC016 = new Category()
            {
                Name = "C016 - Incident Plan Response",
                Id = "C016",
                Enabled = true,
            };

            // The check uses exact string equality, so only "2" and "3" add C016. "1", null or
            // "II" leave it out.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC016);
                AddIncidentResponseTopic(categoryC016, "IR001", "Incident Handling - CMMC Ctrl: IR.2.092 - Establish an operational incident-handling capability for organizational systems that includes preparation, detection, analysis, containment, recovery, and user response activities. (NIST 800-171 Rev. 2 Ctrl Ref: 3.6.1)", "Is there a company incident response policy which specifically outlines requirements for handling of incidents involving CUI?");
            }
            #endregion
        }
        private static void AddC017Category(string level, Model.Survey survey)
        {

            #region Category: C017
            var categoryC017 = new Category()
            {
                Name = "C017 - Detect and Report Events",
                Id = "C017",
                Enabled = true,
            };

            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC017);

                AddIncidentResponseTopic(categoryC017, "IR002", "Incident Detection and Reporting - CMMC Ctrl: IR.2.093 - Detect and report events.", "Does the company detect and report events?");
                AddIncidentResponseTopic(categoryC017, "IR003", "Incident Analysis - CMMC Ctrl: IR.2.094 - Analyze and triage events to support event resolution and incident declaration.", "Does the company analyze and triage events to support event resolution and incident declaration?");
            }
            #endregion
        }
        private static void AddC018Category(string level, Model.Survey survey)
        {

            #region Category: C018
            var categoryC018 = new Category()
            {
                Name = "C018 - Develop and Implement a Response to a Declared Incident",
                Id = "C018",
                Enabled = true,
            };

            // The category is attached only inside this check, so the nested level-3 topic below
            // can't appear without it.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC018);

                AddIncidentResponseTopic(categoryC018, "IR004", "Incident Response - CMMC Ctrl: IR.2.096 - Develop and implement responses to declared incidents according to pre-defined procedures.", "Has the company developed and implemented responses to declared incidents according to pre-defined procedures?");
                // This check is nested, so IR005 is added only when the outer check has already
                // attached C018. With level "2" the category holds IR004 alone.
                if (level == "3")
                {
                    AddIncidentResponseTopic(categoryC018, "IR005", "Incident Reporting - CMMC Ctrl: IR.3.098 - Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization. (NIST 800-171 Rev. 2 Ctrl Ref: 3.6.2)", "Does the company track, document, and report incidents to designated officials and/or authorities both internal and external to the organization?");
                }
            }
            #endregion
        }
        private static void AddC019Category(string level, Model.Survey survey)
        {

            #region Category: C019
            var categoryC019 = new Category()
            {
                Name = "C019 - Perform Post Incident Reviews",
                Id = "C019",
                Enabled = true,
            };

            if (level == "2" || level == "3")
            {
                survey.Categories.Add(categoryC019);

                AddIncidentResponseTopic(categoryC019, "IR006", "Incident Root Cause Analysis - CMMC Ctrl: IR.2.097 - Perform root cause analysis on incidents to determine underlying causes.", "Does the company perform root cause analysis on incidents to determine underlying causes?");
            }
            #endregion
        }
        private static void AddC020Category(string level, Model.Survey survey)
        {

            #region Category: C020
            var categoryC020 = new Category()
            {
                Name = "C020 - Test Incident Response",
                Id = "C020",
                Enabled = true,
            };

            // The only category here gated on "3" alone. With level "2" the survey has four
            // categories, not five.
            if (level == "3")
            {
                survey.Categories.Add(categoryC020);

                AddIncidentResponseTopic(categoryC020, "IR007", "Incident Response Testing - CMMC Ctrl: IR.3.099 - Test the organizational incident response capability. (NIST 800-171 Rev. 2 Ctrl Ref: 3.6.3)", "Does the company periodically test organizational incident response capability?");
            }
            #endregion
        }

    }
}
