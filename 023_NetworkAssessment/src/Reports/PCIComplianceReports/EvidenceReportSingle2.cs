/*
 * Produces the single evidence report as a Word document by passing every input unchanged to
 * EvidenceReport.GenerateAssessmentDocument. Output goes either to a caller-supplied stream or to
 * an in-memory stream whose contents are returned as a byte array. The class also holds public
 * static counters and a private static style field, which are shared by every caller in the
 * process rather than kept per report.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.TableStyles;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        /// <summary>
        /// Static counters starting at zero hold a single value per process, so a value left by one
        /// report stays visible to the next unless something resets it.
        /// </summary>
        public static int _inactiveUsers = 0;
        public static int _inactiveComputers = 0;
        public static int _populatedOuCount = 0;
        public static int _offlineDcCount = 0;
        public static int _onlineDcCount = 0;
        public static int _adminCount = 0;
        public static int _domainAdminCount = 0;
        public static int _potentialRiskCount = 0;
        public static int _severeRiskCount = 0;
        public static int _insecurePorts = 0;
        public static int _osSupportedCount = 0;
        public static int _osExtendedSupportCount = 0;
        public static int _osNotSupportedCount = 0;
        public static int _dhcpErrorCount = 0;
        public static int _computersMissingCriticalPatchCount = 0;
        /// <summary>
        /// This private static style field is separate from the reportStyle parameter that the
        /// methods below pass on.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
            IReportStyle reportStyle,
            AssessmentData data,
            SecurityAssessment sa,
            ExchangeAssessment2 exchangeData,
            bool makeReadOnly,
            OpenVasBuilder ovb,
            List<Survey.Model.Survey> survey,
            List<WifiScan> wifiScans,
            List<OpenVas7Scan>
            internalScans,
            string[] savedServices)
        {
            // ToArray copies every written byte regardless of the stream's current position, so
            // the returned array holds the whole document even when writing leaves the position at
            // the end.
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, stream, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, internalScans, savedServices);
            return stream.ToArray();
        }

        // The full report is built by EvidenceReport, which writes the same evidence sections.
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, SecurityAssessment sa, ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<OpenVas7Scan> internalScans, string[] savedServices)
        {
            // Every argument is forwarded in the same order with no checks here, so handling of
            // null or empty inputs is left to EvidenceReport.
            EvidenceReport.GenerateAssessmentDocument(theme, reportStyle, outStream, data, sa, exchangeData, makeReadOnly, ovb, surveys, wifiScans, internalScans, savedServices);
        }
    }
}
