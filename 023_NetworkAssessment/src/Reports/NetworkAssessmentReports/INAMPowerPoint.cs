using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Presentation.Drawing;
using Independentsoft.Office.Presentation;
using NetworkAssessment.Reports.Util;
using MindFusion.Charting.WinForms;
using System.Drawing;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;
using static NetworkAssessment.Reports.Customization.ReportTheme;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public interface INAMPowerPoint
    {
        byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection);
        void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData,             List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection);
        void SetEnvironmentOverviewTableOffsetY(NewSummaryInformation si, ref GroupShape shapeTree, ref Independentsoft.Office.Unit tableOffsetY);
        void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, IReportStyle _reportStyle);
    }
}
