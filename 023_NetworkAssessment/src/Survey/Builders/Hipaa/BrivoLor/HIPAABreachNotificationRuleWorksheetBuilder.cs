/*
 * Builds the fixed HIPAA Breach Notification Rule worksheet, which takes no input data. Generate
 * sets the survey's title, instructions and module, then has PoliciesAndProceduresCategory add a
 * single category of four mandatory Yes/No policy questions. Each question's "Yes" choice carries
 * one mandatory Yes/No training follow-up, and that follow-up is not added to the category itself.
 * Sort order and section numbering are applied only after the category is complete.
 */
namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Model.Hipaa;
    using NetworkAssessment.Survey.Util;

    public class HIPAABreachNotificationRuleWorksheetBuilder
    {
        /// <summary>
        /// Every call returns a new survey with identical content, because all text, ids and
        /// choices are literals.
        /// </summary>
        public static Survey Generate()
        {
            Survey s = new Survey();

            s.Name = HipaaConstants.TITLE_BREACHNOTIFICATIONRULE;
            s.Instructions = "Complete the following worksheet regarding the HIPAA Breach Notification Rule. This worksheet should be completed by an Internal Auditor.";
            s.FormType = Survey.InFormType.Mixed;
            s.Module = Survey.InFormModule.HIPAA;

            // Adds the category and all of its topics to s. This must run before the numbering
            // call below so those topics receive numbers.
            PoliciesAndProceduresCategory(s);

            // Fixed position value used to order this worksheet among the other HIPAA surveys; the
            // computer identification worksheet uses 4003.
            s.SortOrder = 4000;
            s.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return s;
        }
        /// <summary>
        /// Topic ids follow a pattern: BNW001 through BNW004 for the policy questions, and the same
        /// id with ".A" appended for each question's training follow-up.
        /// </summary>
        private static void PoliciesAndProceduresCategory(Survey survey)
        {
            Category category = new Category { Name = "Policies and Procedures", Id = "BreachNotificationPAP", Enabled = true, Instructions = "" };
            // The category is attached before its topics exist. Topics added to it later still
            // appear in the survey because the same object is modified.
            survey.Categories.Add(category);

            Topic t1 = new Topic { Id = "BNW001", Name = "Breach Complaint & Determination Policy", 
                Instructions = "Do your Policies and Procedures include the requirements for providing a process for individuals to complain and determining that a breach has occurred? Attach a copy of the Breach Complaint and Determination Policy & Procedures.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t1.IsMandatory = true;
            // The topic is added to the category before its choices are set. The choices added
            // below still reach it through the same reference.
            category.Topics.Add(t1);
            // This training topic is never added to category.Topics. It is reachable only through
            // the "Yes" choice of BNW001 below.
            Topic t1a = new Topic { Id = "BNW001.A", Name = "Breach Complaint and Determination - Training", 
                Instructions = "Do all workforce members receive training pertaining to the Breach Notification Rule so they understand how to prevent breaches, recognize breaches, and report breaches? Attach a copy of Breach Complaint and Determination Policy & Procedures Training Materials & Records.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t1a.IsMandatory = true;
            t1a.Choices.Add(new Choice { Label = "Yes" });
            t1a.Choices.Add(new Choice { Label = "No" });
            // Only "Yes" carries a follow-up. Answering "No" leaves the training question out of
            // the parent's follow-ups.
            t1.Choices.Add(new Choice { Label = "Yes", FollowUpTopics = new System.Collections.Generic.List<Topic> { t1a } });
            t1.Choices.Add(new Choice { Label = "No" });

            // Follows the same pattern as BNW001: a mandatory policy question, then a training
            // follow-up attached to its "Yes" choice.
            Topic t2 = new Topic { Id = "BNW002", Name = "Breach Risk Assessment Policy", 
                Instructions = "Do your Policies and Procedures include the requirements for conducting a risk assessment to determine if a low probability exists that PHI has been compromised? Attach a copy of the Breach Risk Assessment Policy & Procedures.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t2.IsMandatory = true;
            category.Topics.Add(t2);
            Topic t2a = new Topic { Id = "BNW002.A", Name = "Breach Risk Assessment Policy & Procedures - Training", 
                Instructions = "Do all applicable workforce members receive training pertaining to the Breach Notification Rule so they understand how to conduct a risk assessment? Attach a copy of Breach Risk Assessment Policy & Procedures Training Materials & Records.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t2a.IsMandatory = true;
            t2a.Choices.Add(new Choice { Label = "Yes" });
            t2a.Choices.Add(new Choice { Label = "No" });
            t2.Choices.Add(new Choice { Label = "Yes", FollowUpTopics = new System.Collections.Generic.List<Topic> { t2a } });
            t2.Choices.Add(new Choice { Label = "No" });

            Topic t3 = new Topic { Id = "BNW003", Name = "Breach Individual Notification Policy", 
                Instructions = "Do your Policies and Procedures include the requirements notifying individuals after a breach, in accordance with the Breach Notification Rule and all other applicable" +
                               " laws and requirements? Include the requirements for timely notification, required content, using approved methods, and notification through the media or a website if required. " +
                               "Attach a copy of the Breach Individual Notification Policy & Procedures.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t3.IsMandatory = true;
            category.Topics.Add(t3);
            Topic t3a = new Topic { Id = "BNW003.A", Name = "Breach Individual Notification Policy & Procedures - Training", 
                Instructions = "Do all applicable workforce members receive training pertaining to the Breach Notification Rule and all other applicable laws and requirements? " +
                               "Attach a copy of the Breach Individual Notification Policy & Procedures Training Materials & Records", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t3a.IsMandatory = true;
            t3a.Choices.Add(new Choice { Label = "Yes" });
            t3a.Choices.Add(new Choice { Label = "No" });
            t3.Choices.Add(new Choice { Label = "Yes", FollowUpTopics = new System.Collections.Generic.List<Topic> { t3a } });
            t3.Choices.Add(new Choice { Label = "No" });
            
            // The last of the four policy questions. Its follow-up's instructions repeat
            // BNW001.A's training wording and differ only in the attachment requested.
            Topic t4 = new Topic { Id = "BNW004", Name = "Breach Reporting Policy", 
                Instructions = "Do your Policies and Procedures include the requirements to report breaches to the HHS Secretary and to all other entities as required by laws and other requirements? " +
                               "Attach a copy of the Breach Reporting Policy & Procedures.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t4.IsMandatory = true;
            category.Topics.Add(t4);
            Topic t4a = new Topic { Id = "BNW004.A", Name = "Breach Reporting - Training", 
                Instructions = "Do all workforce members receive training pertaining to the Breach Notification Rule so they understand how to prevent breaches, recognize breaches, and report breaches? " +
                               "Attach a copy of the Breach Reporting Policy & Procedures Training Materials & Records", Style = SurveyHelper.TopicStyle.MultipleChoice };
            t4a.IsMandatory = true;
            t4a.Choices.Add(new Choice { Label = "Yes" });
            t4a.Choices.Add(new Choice { Label = "No" });
            t4.Choices.Add(new Choice { Label = "Yes", FollowUpTopics = new System.Collections.Generic.List<Topic> { t4a } });
            t4.Choices.Add(new Choice { Label = "No" });
        }
    }
}
