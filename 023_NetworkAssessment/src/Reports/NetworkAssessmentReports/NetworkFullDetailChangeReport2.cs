/*
 * Produces change reports that compare an older assessment with a newer one, either as a byte
 * array or written to a caller's stream. The byte overloads make a fresh variables object holding
 * any custom template, render into an in-memory stream and return what was written. The stream
 * overload without scan data passes null for both scans to the scan-taking overload of this
 * partial class. The integer codes choose the report variant and supply the values of the
 * ReportType enum.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System.IO;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        public const string category = "Assessment Diff Docx";

        /// <summary>
        /// Report type codes run from 0 to 6. Each ReportType member takes its value from one of
        /// them, so casting a member to int gives the code these methods accept.
        /// </summary>
        public const int NetworkFullDetailChangeReportInt = 0;

        public const int GDPRNetworkChangeSummaryReportInt = 1;

        public const int HIPAAChangeSummaryReportInt = 2;
        public const int CyberRiskChangeSummaryReportInt = 3;
        public const int NISTcsfChangeSummaryReportInt = 4;
        public const int CmmcChangeSummaryReportInt = 5;
        public const int UKGDPRChangeSummaryReportInt = 6;

        public enum ReportType
        {
            Full_Detail_Change = NetworkFullDetailChangeReportInt,
            Full_Detail_Change_GDPR = GDPRNetworkChangeSummaryReportInt,
            Full_Detail_Change_HIPAA = HIPAAChangeSummaryReportInt,
            Full_Detail_Change_CyberRisk = CyberRiskChangeSummaryReportInt,
            Full_Detail_Change_NISTCSF = NISTcsfChangeSummaryReportInt,
            Full_Detail_Change_CMMC = CmmcChangeSummaryReportInt,
            Full_Detail_Change_UKGDPR = UKGDPRChangeSummaryReportInt
        }

        /// <summary>
        /// Returns true only for code 0, the plain full-detail change report. Every compliance
        /// variant, codes 1 to 6, returns false.
        /// </summary>
        public static bool GetRenameNoDomainToOther(int reportType)
        {
            return reportType == NetworkFullDetailChangeReportInt;
        }
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, OpenVasBuilder openVasBuilder = null, int reportType = NetworkFullDetailChangeReportInt, OpenVasBuilder previousOpenVasBuilder = null, CustomReportTemplate passedCustomReportTemplate = null, PageChunkManager pcm = null)
        {
            // Each call gets its own variables object, so nothing set during one generation
            // carries into the next. Only the custom template is set before rendering, and it may
            // be null.
            NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables = new NetworkFullDetailChangeReportVariables2();
            networkFullDetailChangeReportVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, oldData, newData, networkFullDetailChangeReportVariables, openVasBuilder, reportType, previousOpenVasBuilder, pcm);
            // ToArray copies every byte written, whatever the stream's current position, so the
            // caller gets the whole document.
            return memoryStream.ToArray();
        }

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData, OpenVasBuilder openVasBuilder = null, int reportType = NetworkFullDetailChangeReportInt, OpenVasBuilder previousOpenVasBuilder = null, CustomReportTemplate passedCustomReportTemplate = null, PageChunkManager pcm = null)
        {
            NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables = new NetworkFullDetailChangeReportVariables2();
            networkFullDetailChangeReportVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream memoryStream = new MemoryStream();
            // The current and previous vulnerability scans are passed on unchanged, along with the
            // old and new assessment data.
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, oldData, newData, networkFullDetailChangeReportVariables, vulnData, oldVulnData, openVasBuilder, reportType, previousOpenVasBuilder, pcm);
            return memoryStream.ToArray();
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, OpenVasBuilder passedOpenVasBuilder = null, int passedReportType = NetworkFullDetailChangeReportInt, OpenVasBuilder passedPreviousOpenVasBuilder = null, PageChunkManager pcm = null)
        {
            // The casts bind the two nulls to the VulnerabilityScan parameters, so the scan-taking
            // overload runs with no vulnerability data for either assessment.
            GenerateAssessmentDocument(theme, reportStyle, outStream, oldData, newData, networkFullDetailChangeReportVariables, (VulnerabilityScan)null, (VulnerabilityScan)null, passedOpenVasBuilder, passedReportType, passedPreviousOpenVasBuilder, pcm);
        }
    }
}
