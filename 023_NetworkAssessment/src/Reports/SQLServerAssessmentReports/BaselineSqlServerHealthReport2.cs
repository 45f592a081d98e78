using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Should maintain a common style and ordering across
    /// customers so that reports have a similar format, making it
    /// easier to answer specific questions raised by our customers.
    /// </summary>
    public class BaselineSqlServerHealthReport2
    {
        public BaselineSqlServerHealthReport2()
        {
        }

        
        /// <summary>
        /// Delegates to SqlServerHealthReport2 with the fixed title "Baseline Health Report" and
        /// the flag set to true. The baseline report differs from the general one only in those two
        /// arguments.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, SqlServer data, SqlServer oldData)
        {
            return new SqlServerHealthReport2().GenerateAssessmentDocumentBytes(reportParameterCollection, theme, reportStyle, data, oldData, "Baseline Health Report", true);
        }
    }
}
