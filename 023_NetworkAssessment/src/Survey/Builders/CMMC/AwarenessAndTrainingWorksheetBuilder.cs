/*
 * Builds the CMMC awareness and training worksheet from two categories, C011 and C012, each gated
 * by the level string. With the level "1" the survey has no categories. With "2" it gets AT001
 * under C011 and AT003 under C012. With "3" it also gets AT002 under C011. An unrecognised level
 * adds nothing. Each control is a Yes/No/Planned/Not Applicable question with free-form
 * follow-ups, and the finished survey is set to mandatory and numbered.
 */
using System.Linq;
using NetworkAssessment.Survey.Util;
using SurveyCategory = NetworkAssessment.Survey.Model.Category;

namespace NetworkAssessment.Survey.Builders.CMMC
{
  public class AwarenessAndTrainingWorksheetBuilder
  {
    public static Model.Survey Generate(string level)
    {
      Model.Survey survey = new Model.Survey();
      survey.Name = "CMMC Awareness and Training Worksheet";
      survey.Instructions = "Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Awareness and Training (AT) control domain.  This worksheet should be completed by an Internal Auditor. ";
      survey.FormType = Model.Survey.InFormType.Mixed;
      survey.Module = Model.Survey.InFormModule.CMMC;

      // C011 is added before C012, so C011 holds AT001 and AT002 and C012 then holds AT003, even
      // though AT002 is a level-3 control.
      AddC011Category(level, survey);
      AddC012Category(level, survey);

      SurveyHelper.SetAllTopicsMandatory(survey, true);

      survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

      return survey;
    }

    private static string[] GetCmmcChoices()
    {
      return new string[] { "Yes", "No", "Planned", "Not Applicable" };
    }

    /// <summary>
    /// The follow-ups are keyed by answer label: Yes gives "&lt;id&gt;.A", Planned gives
    /// "&lt;id&gt;.B" and Not Applicable gives "&lt;id&gt;.C". Single() throws if a label is
    /// missing or appears twice among the topic's choices.
    /// </summary>
    private static void AddAndTTopic(SurveyCategory cat, string topicId, string topicName, string topicInstructions)
    {
      Model.Topic top = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[0]).Single(),
          "Describe the mechanism implemented to meet this control requirement.", topicId + ".A");
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[2]).Single(),
          "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[3]).Single(),
          "Document the rationale as to reason that this control is not applicable.", topicId + ".C");
    }

    private static void AddC011Category(string level, Model.Survey survey)
    {
      // The category is created for every level, but it reaches the survey only for "2" or "3".
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C011 - Conduct security awareness activities",
        Id = "C011",
        Enabled = true
      };

      // Only the exact string "1" takes this early return. Values other than "1", "2" or "3" skip
      // both branches and also add nothing.
      if (level == "1")
      {
        return;
      }
      else if (level == "2" || level == "3")
      {
        survey.Categories.Add(ac);

        AddAndTTopic(ac, "AT001", "Security Awareness Training - CMMC Ctrl: AT.2.056 - Ensure that managers, system administrators, and users of organizational systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of those systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.2.1)",
          "Does the company ensure that managers, system administrators, and users of organizational systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of those systems?");

        // The insider threat control is level-3 only. It is added to the same category after
        // AT001.
        if (level == "3")
        {
          AddAndTTopic(ac, "AT002", "Insider Threat Awareness Training - CMMC Ctrl: AT.3.058 - Provide security awareness training on recognizing and reporting potential indicators of insider threat. (NIST 800-171 Rev. 2 Ctrl Ref: 3.2.3)",
            "Does the company ensure that users, managers, and system administrators receive annual training on potential indicators and possible precursors of insider threats and other serious violations of company policies consistent with this control requirement?");
        }

        return;
      }
    }

    private static void AddC012Category(string level, Model.Survey survey)
    {
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C012 - Conduct Training",
        Id = "C012",
        Enabled = true
      };

      // The gate here is the same as in C011, so the two categories are present or absent
      // together.
      if (level == "1")
      {
        return;
      }
      else if (level == "2" || level == "3")
      {
        survey.Categories.Add(ac);

        // C012 holds a single topic at both level 2 and level 3.
        AddAndTTopic(ac, "AT003", "Role-Based Security Training - CMMC Ctrl: AT.2.057 - Ensure that personnel are trained to carry out their assigned information security-related duties and responsibilities. (NIST 800-171 Rev. 2 Ctrl Ref: 3.2.2)",
          "Do employees with security-related duties and responsibilities receive initial and annual training on their operational, managerial, and technical roles and responsibilities?");

        return;
      }
    }

  }
}
