/*
 * Builds the CMMC asset management worksheet for a level passed as a string. Only the level "3"
 * adds content: a C005 category with one question answered Yes, No, Planned or Not Applicable.
 * Every level other than "3" returns a survey with no categories. After that, all topics are
 * marked mandatory and section numbers are filled in.
 */
using System.Linq;
using NetworkAssessment.Survey.Util;
using SurveyCategory = NetworkAssessment.Survey.Model.Category;

namespace NetworkAssessment.Survey.Builders.CMMC
{
  public class AssetManagementWorksheetBuilder
  {

    public static Model.Survey Generate(string level)
    {
      Model.Survey survey = new Model.Survey();
      survey.Name = "CMMC Asset Management Worksheet";
      survey.Instructions = "Complete the following worksheet regarding the compliance with the CMMC – Asset Managment (AM) control domain.  This worksheet should be completed by an Internal Auditor";
      survey.FormType = Model.Survey.InFormType.Mixed;
      survey.Module = Model.Survey.InFormModule.CMMC;

      AddC005Category(level, survey);

      SurveyHelper.SetAllTopicsMandatory(survey, true);

      survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

      return survey;
    }

    private static string[] GetCmmcChoices()
    {
      return new string[] { "Yes", "No", "Planned", "Not Applicable" };
    }

    /// <summary>
    /// Adds the question, then adds one free-form follow-up for Yes ("AM001.A"), one for Planned
    /// (".B") and one for Not Applicable (".C"). The "No" answer at index 1 gets no follow-up.
    /// Single() throws unless exactly one choice carries each label, so the labels must come from
    /// the same array that built the choices.
    /// </summary>
    private static void AddAssetManagementTopic(SurveyCategory cat, string topicId, string topicName, string topicInstructions)
    {
      Model.Topic top = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[0]).Single(),
          "Describe the procedures defined and implemented to meet this control requirement.", topicId + ".A");
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[2]).Single(),
          "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
      SurveyHelper.AddFreeFormFollowupTopic(
          top.Choices.Where(c => c.Label == GetCmmcChoices()[3]).Single(),
          "Document the rationale as to reason that this control is not applicable.", topicId + ".C");
    }

    private static void AddC005Category(string level, Model.Survey survey)
    {
      // The test is an exact string match, so values such as " 3" or "Level 3" add nothing.
      if (level == "3")
      {
        var deviceDefenseCat = new SurveyCategory()
        {
          Name = "C005 - Identify and document assets",
          Id = "C005",
          Enabled = true
        };
        survey.Categories.Add(deviceDefenseCat);
        // The topic id "AM001" is also the stem of the three follow-up ids.
        AddAssetManagementTopic(deviceDefenseCat, "AM001", "CUI Handling - CMMC Ctrl: AM.3.036 - Define procedures for the handling of CUI data.",
          "Does the company have procedures for the handling of CUI data consistent with DoD instructions? (Reference publication: DoDI 5200.48 Controlled Unclassified Information)");
      }

    }
  }
}
