/*
 * Rebuilds the UK GDPR compensating control worksheet inside a survey package. Generate drops the
 * first existing worksheet with the shared title and adds a fresh empty one to the list. It then
 * gathers issue details for both UK GDPR and ISO 27001 from the assessment, security data, scans
 * and saved services. The inherited GetCompensatingCategories turns those combined issues into
 * categories, which are attached to the new worksheet before it is returned. The caller's surveys
 * list is changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Builders.Shared;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.UKGDPR.Util;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public class UKCompensatingWorksheetBuilder : CompensatingControlWorksheetBuilder
    {
        public UKCompensatingWorksheetBuilder() : base()
        {

        }

        public NetworkAssessment.Survey.Model.Survey Generate(List<NetworkAssessment.Survey.Model.Survey> surveys, SQLite.Data.AssessmentData assessmentData,
            SecurityAssessment securityData, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            try
            {
                // Set first so the security data handed to the issue helpers refers to the same
                // assessment passed alongside it.
                securityData.ad = assessmentData;

                // Remove any existing Compensating Worksheet from the package
                List<Model.Survey> compensatingForms = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET);
                // Only the first match is removed; any further worksheets with this title stay in
                // the list.
                if (compensatingForms.Count > 0)
                    surveys.Remove(compensatingForms[0]);

                if (reportStyle == null)
                    reportStyle = new DefaultIndependentSoftStyle();

                NetworkAssessment.Survey.Model.Survey compensatingWorksheet = new NetworkAssessment.Survey.Model.Survey();
                compensatingWorksheet.Name = GdprConstants.TITLE_COMPENSATINGWORKSHEET; // this name has to be consistent across Worksheets to make the flow of analysis work
                compensatingWorksheet.Instructions = "";
                compensatingWorksheet.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
                compensatingWorksheet.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.UKGDPR;
                // Added before the issues are gathered, so the helpers receive a list that already
                // contains this empty worksheet.
                surveys.Add(compensatingWorksheet);

                List<IssueDetail> issues = new List<IssueDetail>();

                //Get the issues from UKGDPR and ISO27001
                List<IssueDetail> gdprIssues = UKGDPRUtils.GetIssueDetailsUKGDPR(assessmentData, securityData, surveys, savedServices, null, reportStyle, externalScanList, internalScanList, false);
                List<IssueDetail> isoIssues = UKGDPRUtils.GetIssueDetailsISO27001(assessmentData, securityData, surveys, savedServices, null, reportStyle, externalScanList, internalScanList, false);
                issues.AddRange(gdprIssues);
                // The combined list holds the GDPR issues first, followed by the ISO 27001 issues.
                issues.AddRange(isoIssues);

                // Add Categories to Compensating Worksheet
                List<Model.Category> compensatingCategories = GetCompensatingCategories(issues, false, true, false, false, false);

                // A null result leaves the worksheet with no categories rather than failing.
                if (compensatingCategories != null)
                {
                    compensatingWorksheet.Categories.AddRange(compensatingCategories);
                }

                return compensatingWorksheet;

            }
            catch (Exception)
            {
                // Any exception from the steps above, whatever its cause, is replaced by this one
                // fixed message.
                throw new Exception("Not all necessary surveys are available.");
            }
        }
    }
}
