/*
 * Builds the NIST compensating control worksheet. It gathers network, security and NIST issue
 * details for the assessment and hands the combined list to the inherited
 * GetCompensatingCategories, whose categories become the survey's content. The NIST issue details
 * are computed from the network and security issue lists, so those two are gathered first.
 */
using System.Collections.Generic;
using Ionic.Zip;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using System.Data.SQLite;
using NetworkAssessment.Survey.Util;
using System;
using NetworkAssessment.Util;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Builders.Shared;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class CompensatingControlWorksheetBuilder : Survey.Builders.Shared.CompensatingControlWorksheetBuilder
    {
        public Model.Survey Generate(AssessmentData assessmentData, SecurityAssessment securityAssessment, List<WifiScan> wifiScans, List<Model.Survey> surveys, NetworkAssessment.Openvas.OpenVasBuilder openVasScan, List<OpenVas7Scan> internalScans, string[] savedServices)
        {
            try
            {
                // One parameter collection, built from two empty lists, is shared by the network
                // and security issue gathering.
                Issue.ReportParameterCollection rpc = new Issue.ReportParameterCollection(new List<string>(), new List<string>());
                // The security assessment is given the assessment data before any issue collection
                // runs; this changes the caller's object.
                securityAssessment.ad = assessmentData;
                Model.Survey survey = new Model.Survey();
                // The detect-by-service list is built from the saved services before any issues
                // are gathered.
                assessmentData.BuildDetectByServiceList(savedServices);

                survey.Name = "Compensating Control Worksheet";
                // Place Holder For Survey Long Instructions shown at the top of each topic
                survey.Instructions = "";
                survey.FormType = Model.Survey.InFormType.Mixed;
                survey.Module = Model.Survey.InFormModule.NIST;

                List<IssueDetail> combinedIssueDetails = new List<IssueDetail>();
                List<IssueDetail> networkIssues = NetworkIssueUtil.GetIssueDetails(assessmentData, wifiScans, null, surveys, null, openVasScan, savedServices, rpc, true);
                List<IssueDetail> securityIssues = SecurityIssueUtil.GetIssueDetails(securityAssessment, rpc, wifiScans, null, surveys, null, openVasScan, internalScans, true);
                List<IssueDetail> nistIssueDetails = NistIssueUtil.GetIssueDetails(assessmentData, securityAssessment, surveys, null, openVasScan, networkIssues, securityIssues);

                // The combined order is NIST issues first, then network, then security.
                combinedIssueDetails.AddRange(nistIssueDetails);
                combinedIssueDetails.AddRange(networkIssues);
                combinedIssueDetails.AddRange(securityIssues);

                List<Category> compensatingCategories = GetCompensatingCategories(combinedIssueDetails, false, false, false, true, false);
                // Categories are added only when a non-null list is returned.
                if (compensatingCategories != null) { survey.Categories.AddRange(compensatingCategories); }

                return survey;
            }
            catch (Exception) { throw new Exception("Not all necessary surveys are available."); }
        }
    }
}
