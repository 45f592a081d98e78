/*
 * Declares a holder pairing a report style with an optional custom report template, shaped like
 * PCIRiskAnalysisVariables.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class PCIRiskAnalysis2Variables
    {
        public NetworkAssessment.style.IReportStyle _reportStyle;
        /// <summary>
        /// Stays null until a caller assigns a template.
        /// </summary>
        public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;
    }
}
