/*
 * Builds the baseline SQL Server health report as bytes by handing the theme, style, current and
 * old data to SqlServerHealthReport.
 */
using MindFusion.Drawing;
using Independentsoft.Office.Word;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports {
    public class BaselineSqlServerHealthReport {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data, SqlServer oldData) {
            // Only the fixed title and the true flag set this report apart.
            return new SqlServerHealthReport().GenerateAssessmentDocumentBytes(theme, reportStyle, data, oldData, "Baseline Health Report", true);
        }
    }
}
