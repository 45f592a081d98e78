/*
 * Declares a settings holder with the same three fields as HIPAARiskAnalysisVariables: a report
 * style, a snapshot flag and a custom report template. By default they are null, false and null,
 * until a caller assigns them.
 */
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Survey;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using static NetworkAssessment.style.IReportStyle;
using NetworkAssessment.SQLite.Data;
using MindFusion.Diagramming.Export;
using MindFusion.Common;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAARiskAnalysis2Variables
    {
        public IReportStyle _reportStyle = null;
        public bool isForSnapshotBrivolorReport = false;
        public CustomReportTemplate customReportTemplate = null;
    }
}
