/*
 * Builds a change report that compares an older and a newer assessment dataset as a Word document,
 * either written to a caller's stream or returned as bytes. The byte-array overloads make a fresh
 * variables object holding the optional custom template, render into an in-memory stream and
 * return its contents. The stream overload without vulnerability scans forwards to the overload
 * that takes them, passing null for both scans.
 */
using NetworkAssessment.SQLite.Data;
using System.IO;
using System.Linq;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        public const string category = "Assessment Diff Docx";
        /// <summary>
        /// These integer codes name the report kinds accepted by the reportType parameters; their
        /// default of 0 matches the full detail change report.
        /// </summary>
        public const int NetworkFullDetailChangeReportInt = 0;
        public const int GDPRNetworkChangeSummaryReportInt = 1;
        public const int HIPAAChangeSummaryReportInt = 2;
        public const int CyberRiskChangeSummaryReportInt = 3;
        public const int NISTcsfChangeSummaryReportInt = 4;
        public const int CmmcChangeSummaryReportInt = 5;
        public const int UKGDPRChangeSummaryReportInt = 6;

        public static byte[] GenerateAssessmentDocumentBytes(Reports.Customization.ReportTheme theme,
            NetworkAssessment.style.IReportStyle reportStyle,
            AssessmentData oldData,
            AssessmentData newData,
            Openvas.OpenVasBuilder openVasBuilder = null,
            int reportType = 0,
            Openvas.OpenVasBuilder previousOpenVasBuilder = null,
            CustomReportTemplate passedCustomReportTemplate = null,
            PageChunkManager pcm = null)
        {

            // Each call builds its own variables object, and only the custom template is set on it
            // before rendering.
            var networkFullDetailChangeReportVariables = new NetworkFullDetailChangeReportVariables2();
            networkFullDetailChangeReportVariables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream memoryStream = new MemoryStream();
            // No scans are passed here, so this call resolves to the stream overload below, which
            // then supplies null for both scans.
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, oldData, newData, networkFullDetailChangeReportVariables, openVasBuilder, reportType, previousOpenVasBuilder, pcm);

            // ToArray copies the whole written buffer whatever the stream's position, so no rewind
            // is needed after rendering.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Same flow as the overload above, but the current and previous vulnerability scans are
        /// handed through to rendering.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Reports.Customization.ReportTheme theme,
            NetworkAssessment.style.IReportStyle reportStyle,
            AssessmentData oldData,
            AssessmentData newData,
            VulnerabilityScan vulnData,
            VulnerabilityScan oldVulnData,
            Openvas.OpenVasBuilder openVasBuilder = null,
            int reportType = 0,
            Openvas.OpenVasBuilder previousOpenVasBuilder = null,
            CustomReportTemplate passedCustomReportTemplate = null,
            PageChunkManager pcm = null)
        {

            var networkFullDetailChangeReportVariables = new NetworkFullDetailChangeReportVariables2();
            networkFullDetailChangeReportVariables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, oldData, newData, networkFullDetailChangeReportVariables, vulnData, oldVulnData, openVasBuilder, reportType, previousOpenVasBuilder, pcm);

            return memoryStream.ToArray();
        }


        public static void GenerateAssessmentDocument(Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, Openvas.OpenVasBuilder passedOpenVasBuilder = null, int passedReportType = 0, Openvas.OpenVasBuilder passedPreviousOpenVasBuilder = null, PageChunkManager pcm = null)
        {
            // The casts make both null arguments bind to the overload taking two VulnerabilityScan
            // parameters.
            GenerateAssessmentDocument(theme, reportStyle, outStream, oldData, newData, networkFullDetailChangeReportVariables, (VulnerabilityScan)null, (VulnerabilityScan)null, passedOpenVasBuilder, passedReportType, passedPreviousOpenVasBuilder, pcm);
        }
    }
}
