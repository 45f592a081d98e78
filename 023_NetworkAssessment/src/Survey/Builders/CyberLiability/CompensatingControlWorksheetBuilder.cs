/*
 * Builds the cyber liability compensating control survey by collecting issue details from the
 * network, security and cyber insurance issue utilities and handing them to the inherited
 * GetCompensatingCategories. The cyber insurance call takes the network and security results as
 * inputs, so it has to run after both. Any exception inside Generate is replaced by one with a
 * fixed message about missing surveys.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class CompensatingControlWorksheetBuilder : NetworkAssessment.Survey.Builders.Shared.CompensatingControlWorksheetBuilder
    {
        public Survey.Model.Survey Generate(
            AssessmentData assessmentData,
            SecurityAssessment securityAssessment,
            List<WifiScan> wifiScans,
            List<Survey.Model.Survey> surveys,
            OpenVasBuilder openVasScan,
            List<OpenVas7Scan> internalScans,
            string[] savedServices)
        {
            try
            {
                // One empty parameter collection is shared by the network and security issue
                // calls.
                Issue.ReportParameterCollection reportIssueParameters = new Issue.ReportParameterCollection(new List<string>(), new List<string>());
                // The security assessment is pointed at the same assessment data before it is
                // passed to SecurityIssueUtil.
                securityAssessment.ad = assessmentData;            
                NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();
                // Prepares the detection list from savedServices before any issue utility runs.
                assessmentData.BuildDetectByServiceList(savedServices);
                survey.Name = CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET;
                survey.Instructions = "";
                survey.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
                survey.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.CyberLiability;

                List<IssueDetail> issueDetails = new List<IssueDetail>();

                List<IssueDetail> networkIssueDetails = NetworkIssueUtil.GetIssueDetails(
                    assessmentData,
                    wifiScans,
                    null,
                    surveys,
                    null,
                    openVasScan,
                    savedServices,
                    reportIssueParameters,       
                    false
                    );

                List<IssueDetail> securityIssueDetails = SecurityIssueUtil.GetIssueDetails(
                    securityAssessment,
                    reportIssueParameters,
                    wifiScans,                    
                    null,
                    surveys,
                    null,
                    openVasScan,
                    internalScans,
                     false,
                     null,
                    null);

                List<IssueDetail> cyberIssueDetails = CyberInsuranceIssueUtil.GetIssueDetails(
                    assessmentData,
                    securityAssessment,
                    surveys,
                    null,
                    openVasScan,
                    networkIssueDetails,
                    securityIssueDetails,
                    null);
                // The combined order is cyber, then network, then security issues, and that is the
                // order GetCompensatingCategories receives.
                issueDetails.AddRange(cyberIssueDetails);
                issueDetails.AddRange(networkIssueDetails);
                issueDetails.AddRange(securityIssueDetails);  

                List<Category> compensatingCategories = GetCompensatingCategories(
                    issueDetails,
                    false,
                    false,
                    false,
                    false,
                    false
                    );
                // A null result leaves the survey with no categories instead of failing.
                if(compensatingCategories != null)
                {
                    survey.Categories.AddRange(compensatingCategories);
                }

                return survey;
            }
            catch (Exception ex)
            {
                // Whatever failed, the caller sees only this message, and the caught exception is
                // not attached as the inner exception.
                throw new Exception("Not all necessary surveys are available.");
            }
        }
    }
}
