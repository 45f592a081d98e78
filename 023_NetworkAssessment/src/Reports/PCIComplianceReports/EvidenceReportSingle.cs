/*
 * Produces the single evidence report as a Word document by handing every input to
 * EvidenceReport.GenerateAssessmentDocument. Callers can either supply their own output stream or
 * get the finished document back as a byte array, which is filled through an in-memory stream. The
 * class also holds public static counters, which are mutable state shared across calls rather than
 * tied to one report.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.PCIComplianceReports;
using NetworkAssessment.Survey.Model;
using System.Net.NetworkInformation;
using NetworkAssessment.style;
using Independentsoft.Office;
using NetworkAssessment;
using System.IO;
using Document = Independentsoft.Office.Word.Document;
using TableRow = Independentsoft.Office.Word.TableRow;
using TableCell = Independentsoft.Office.Word.TableCell;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using Utility;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// These counters are static, so their values stay alive between report runs and are shared
        /// by every caller in the process.
        /// </summary>
        public static int _inactiveUsers;
        public static int _inactiveComputers;
        public static int _populatedOuCount;
        public static int _offlineDcCount;
        public static int _onlineDcCount;
        public static int _adminCount;
        public static int _domainAdminCount;
        public static int _potentialRiskCount;
        public static int _severeRiskCount;
        public static int _insecurePorts;
        public static int _osSupportedCount = 0;
        public static int _osExtendedSupportCount = 0;
        public static int _osNotSupportedCount = 0;
        public static int _dhcpErrorCount = 0;
        public static int _computersMissingCriticalPatchCount = 0;

        private static IReportStyle _reportStyle;

        /// <summary>
        /// Builds the whole document in memory and returns its bytes, for callers that need a
        /// buffer rather than a stream.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa, ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<Survey.Model.Survey> survey, List<WifiScan> wifiScans, List<OpenVas7Scan> internalScans, string[] savedServices)
        {
            // A MemoryStream grows as the document is written, so the final size does not need to
            // be known in advance.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, ms, data, sa, exchangeData, makeReadOnly, ovb, survey, wifiScans, internalScans, savedServices);

            // ToArray copies every byte written, whatever the stream's current position, so the
            // stream does not need rewinding first.
            return ms.ToArray();
        }

        // The full report is built by EvidenceReport, which writes the same evidence sections.
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, SecurityAssessment sa, ExchangeAssessment2 exchangeData, bool makeReadOnly, OpenVasBuilder ovb, List<Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<OpenVas7Scan> internalScans, string[] savedServices)
        {
            // All arguments pass through unchanged; nothing here flushes or closes outStream, so
            // the caller stays responsible for it.
            EvidenceReport.GenerateAssessmentDocument(theme, reportStyle, outStream, data, sa, exchangeData, makeReadOnly, ovb, surveys, wifiScans, internalScans, savedServices);
        }
    }
}
