/*
 * Builds the CMMC compensating control worksheet from the assessment, scan and survey results. It
 * links the assessment data to the security assessment and prepares the detect-by-service list. It
 * then gathers issue details for levels 1, 2 and 3 into one list and turns them into categories
 * through the inherited GetCompensatingCategories. Any exception along the way is replaced by a
 * single generic message.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Survey.Builders.Shared;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.CMMC
{
  public class CompensatingControlWorksheetBuilder : NetworkAssessment.Survey.Builders.Shared.CompensatingControlWorksheetBuilder
  {

    public Model.Survey Generate(AssessmentData assessmentData, SecurityAssessment securityAssessment, List<WifiScan> wifiScans, List<Model.Survey> surveys, OpenVasBuilder openVasScan, string[] savedServices)
    {
      try
      {
        // This is set before any issue is gathered, so the security assessment passed to the issue
        // utilities below already refers to this assessment data.
        securityAssessment.ad = assessmentData;
        Model.Survey survey = new Model.Survey();

        // The saved services are used here and are passed directly to the level-1 query only.
        assessmentData.BuildDetectByServiceList(savedServices);

        survey.Name = "Compensating Control Worksheet";
        survey.Instructions = "";
        survey.FormType = Model.Survey.InFormType.Mixed;
        survey.Module = Model.Survey.InFormModule.CMMC;

        var issues = new List<IssueDetail>();

        var issuesLevel1 = CmmcIssueUtil.GetIssueDetailsLevel1(assessmentData, securityAssessment, wifiScans, surveys, null, openVasScan, null, null, savedServices, null, false, false);
        var issuesLevel2 = CmmcIssueUtil.GetIssueDetailsLevel2(assessmentData, securityAssessment, wifiScans, surveys, null, openVasScan, null, null, null, false, false);
        var issuesLevel3 = CmmcIssueUtil.GetIssueDetailsLevel3(assessmentData, securityAssessment, wifiScans, surveys, null, openVasScan, null, null, null, false, false);

        // Issues are appended in level order 1, 2, 3, and no duplicates are removed between
        // levels.
        issues.AddRange(issuesLevel1);
        issues.AddRange(issuesLevel2);
        issues.AddRange(issuesLevel3);

        List<Model.Category> cats = GetCompensatingCategories(issues, false, false, true, false, false);
        // A null result leaves the survey with no categories instead of failing.
        if (cats != null)
          survey.Categories.AddRange(cats);

        return survey;
      }
      catch (Exception)
      {
        // Every failure in the try block, whatever its cause, reaches callers as this one message,
        // and the caught exception is not attached.
        throw new Exception("Not all necessary surveys are available.");
      }
    }
  }
}
