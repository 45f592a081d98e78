/*
 * Builds the Microsoft cloud compensating control worksheet as one mixed-form survey. It gathers
 * issue details from the cloud data and the surveys passed in, then turns them into
 * compensating-control categories through GetCompensatingCategories. A small constant class
 * supplies the worksheet title.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using static NetworkAssessment.Survey.Util.SurveyHelper;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.Shared;

namespace NetworkAssessment.Survey.Builders.MicrosoftCloud
{
    public class CompensatingControlWorksheetBuilder : Shared.CompensatingControlWorksheetBuilder
    {
        /// <summary>
        /// Any exception from gathering issues or building categories is replaced by a new
        /// Exception with a fixed message. The original exception is not attached as an inner
        /// exception, so callers cannot tell which step failed.
        /// </summary>
        public Model.Survey Generate(CloudData data, List<Model.Survey> surveys)
        {
            try
            {
                Model.Survey survey = new Model.Survey();
                survey.Name = MicrosoftCloudConstants.TITLE_COMPENSATINGWORKSHEET;
                survey.Instructions = "";
                survey.FormType = Model.Survey.InFormType.Mixed;
                survey.Module = Model.Survey.InFormModule.MicrosoftCloudAssessment;

                List<IssueDetail> issueDetails = new List<IssueDetail>();

                Issue.ReportParameterCollection reportParams =
                    new Issue.ReportParameterCollection(new List<string> { }, new List<string> { });

                var newIssueDetails = MicrosoftCloudIssueUtil.GetIssueDetails(data, surveys, null, reportParams);
                issueDetails.AddRange(newIssueDetails);


                // Categories are requested with isTenantWorksheet set to true. A null result
                // leaves the survey with no categories instead of failing.
                var cata = GetCompensatingCategories(issueDetails, isTenantWorksheet: true);
                if (cata != null)
                {
                    survey.Categories.AddRange(cata);
                }



                return survey;


            }
            catch (Exception)
            {
                throw new Exception("Not all necessary surveys are available.");
            }
        }
    }

    public class MicrosoftCloudConstants
    {
        public const string TITLE_COMPENSATINGWORKSHEET = "MS Cloud Compensating Control Worksheet";
    }
}
