/*
 * Builds the CMMC audit and accountability worksheet from four categories, C007 to C010, and each
 * one decides from the level string whether to add itself. With the level "1" the survey has no
 * categories. With "2" it gets C007, C008 and C010, each holding its level-2 controls. With "3" it
 * gets all four categories plus the extra level-3 controls. A value other than "1", "2" or "3"
 * matches no branch, so nothing is added. Each control becomes a question with answer-dependent
 * follow-ups through AddAandATopic.
 */
using System.Linq;
using NetworkAssessment.Survey.Util;
using SurveyCategory = NetworkAssessment.Survey.Model.Category;

namespace NetworkAssessment.Survey.Builders.CMMC
{
  public class AuditAndAccountabilityWorksheetBuilder
  {
    public static Model.Survey Generate(string level)
    {
      Model.Survey survey = new Model.Survey();
      survey.Name = "CMMC Audit and Accountability Worksheet";
      survey.Instructions = "Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Audit and Accountability (AU) control domain.  This worksheet should be completed by an Internal Auditor. ";
      survey.FormType = Model.Survey.InFormType.Mixed;
      survey.Module = Model.Survey.InFormModule.CMMC;

      // The categories appear in the survey in the order these calls add them, C007 to C010. For
      // the level "2", C009 is skipped, so C010 follows C008 directly.
      AddC007Category(level, survey);
      AddC008Category(level, survey);
      AddC009Category(level, survey);
      AddC010Category(level, survey);

      SurveyHelper.SetAllTopicsMandatory(survey, true);
      survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
      return survey;
    }

    private static string[] GetCmmcChoices()
    {
      return new string[] { "Yes", "No", "Planned", "Not Applicable" };
    }

    /// <summary>
    /// A new choices array is built on each call, but choices are matched by label value, so the
    /// lookups still find the choices created by AddMultipleChoiceTopic. For "AU001" the follow-ups
    /// are "AU001.A" for Yes, "AU001.B" for Planned and "AU001.C" for Not Applicable. No follow-up
    /// is added for No.
    /// </summary>
    private static void AddAandATopic(SurveyCategory cat, string topicId, string topicName, string topicInstructions)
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

    private static void AddC007Category(string level, Model.Survey survey)
    {
      // The category is built before the level check and is added to the survey only in the level
      // 2/3 branch. Otherwise it is discarded.
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C007 - Define audit requirements",
        Id = "C007",
        Enabled = true
      };

      // Only the exact strings "1", "2" and "3" are recognised. Any other value falls past both
      // branches, and the method returns without adding anything.
      if (level == "1")
      {
        return;
      }
      else if (level == "2" || level == "3")
      {
        // The category is added to the survey before its topics, and AddAandATopic then fills it
        // in place.
        survey.Categories.Add(ac);

        AddAandATopic(ac, "AU001", "Event Logging - CMMC Ctrl: AU.2.041 - Ensure that the actions of individual system users can be uniquely traced to those users so they can be held accountable for their actions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.2)",
          "Does the company have a mechanism in place to ensure that the actions of individual system users can be uniquely traced for accountability purposes?");

        // With the level "2" this category holds AU001 only. With "3" it holds AU001, AU002 and
        // AU003.
        if (level == "3")
        {
          AddAandATopic(ac, "AU002", "Review and Update Logged Events - CMMC Ctrl: AU.3.045 - Review and update logged events. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.3)",
            "Does the company review and update audited events annually or in the event of substantial system changes or as needed?");
          AddAandATopic(ac, "AU003", "Response to Audit Logging Failures - CMMC Ctrl: AU.3.046 - Alert in the event of an audit logging process failure. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.4)",
            "Will the system alert employees with security responsibilities in the event of an audit processing failure?");
        }

        return;
      }
    }

    private static void AddC008Category(string level, Model.Survey survey)
    {
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C008 - Perform auditing",
        Id = "C008",
        Enabled = true
      };

      // This gate works like the one in C007: the level "1" is excluded and the levels "2" and "3"
      // are included.
      if (level == "1")
      {
        return;
      }
      else if (level == "2" || level == "3")
      {
        survey.Categories.Add(ac);

        AddAandATopic(ac, "AU004", "Audit Log Retention - CMMC Ctrl: AU.2.042 - Create and retain system audit logs and records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful or unauthorized system activity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.1)",
          "Does the company employ a mechanism to create, protect, and retain information system audit records in compliance with this control requirement?");

        // Both AU004 and AU005 belong to level 2, so the level "2" gives this category two topics
        // and the level "3" gives three.
        AddAandATopic(ac, "AU005", "Time Stamps - CMMC Ctrl: AU.2.043 - Provide a system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.7)",
          "Does the company employ a mechanism to synchronize system clocks to generate accurate time stamps for audit records?");

        if (level == "3")
        {
          AddAandATopic(ac, "AU006", "Centralize Audit Logs - CMMC Ctrl: AU.3.048 - Collect audit information (e.g., logs) into one or more central repositories.",
            "Does the company employ a mechanism to collect audit information (e.g., logs) into one or more central repositories?");
        }

        return;
      }
    }

    private static void AddC009Category(string level, Model.Survey survey)
    {
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C009 - Identify and protect audit information",
        Id = "C009",
        Enabled = true
      };

      // C009 is level-3 only. Both "1" and "2" return early, and any unrecognised value matches
      // neither branch.
      if (level == "1" || level == "2")
      {
        return;
      }
      else if (level == "3")
      {
        survey.Categories.Add(ac);

        // AU007 and AU008 are added together, so the level "3" always gives this category two
        // topics.
        AddAandATopic(ac, "AU007", "Protection of Audit Information - CMMC Ctrl: AU.3.049 - Protect audit information and audit logging tools from unauthorized access, modification, and deletion. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.8)",
          "Does the system protect audit information and audit tools from unauthorized access, modification, and deletion?");

        AddAandATopic(ac, "AU008", "Limit Log Access - CMMC Ctrl: AU.3.050 - Limit management of audit logging functionality to a subset of privileged users. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.9)",
          "Is access to management of audit functionality authorized only to a limited subset of privileged users?");

        return;
      }
    }

    private static void AddC010Category(string level, Model.Survey survey)
    {
      SurveyCategory ac = new SurveyCategory()
      {
        Name = "C010 - Review and manage audit logs",
        Id = "C010",
        Enabled = true
      };

      if (level == "1")
      {
        return;
      }
      else if (level == "2" || level == "3")
      {
        // With the level "2" this category holds AU009 alone. With "3" it also holds AU010 and
        // AU011.
        survey.Categories.Add(ac);

        AddAandATopic(ac, "AU009", "Audit Log Review - CMMC Ctrl: AU.2.044 - Review audit logs.",
          "Has the company implemented the practice of reviewing audit logs?");

        if (level == "3")
        {
          // Topic ids run from AU001 to AU011 across all four categories. Each id must stay
          // unique, because its follow-up ids are derived from it.
          AddAandATopic(ac, "AU010", "Correlate Audit Record Repositories - CMMC Ctrl: AU.3.051 - Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.5)",
            "Does the company use mechanisms across different repositories to integrate audit review, analysis, correlation, and reporting processes?");
          AddAandATopic(ac, "AU011", "Audit Record Reduction and Report Generation - CMMC Ctrl: AU.3.052 - Provide audit record reduction and report generation to support on-demand analysis and reporting. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.6)",
            "Does the system provide an audit reduction and report generation capability to support on-demand analysis and reporting?");
        }

        return;
      }
    }

  }
}
