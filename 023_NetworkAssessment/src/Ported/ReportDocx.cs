/*
 * Builds an assessment report, either into a caller-supplied stream or into a memory stream
 * returned as bytes; every overload shown forwards to the six-argument GenerateAssessmentDocument,
 * with null vulnerability data and scans when none are given.
 */
using Ionic.BZip2;
using MindFusion.Charting;
using MindFusion.Charting.Labeling;
using MindFusion.Charting.WinForms;
using NetworkAssessment.Ported;
using NetworkAssessment.style;
using Newtonsoft.Json;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        static style.IReportStyle _reportStyle;
        public static Byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, NetworkAssessmentModel data, bool onlySummary)
        {
            MemoryStream mem = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, mem, data, onlySummary);
            // ToArray copies the whole buffer regardless of the stream position, so no rewind is
            // needed after writing.
            return mem.ToArray();
        }

        public static Byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, bool onlySummary)
        {
            MemoryStream mem = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, mem, data, onlySummary, vulnData, scans);
            return mem.ToArray();
        }

        public static void GenerateAssessmentDocument(style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, bool onlySummary)
        {
            // Passing null for both vulnerability inputs selects the report without scan data.
            GenerateAssessmentDocument(reportStyle, outStream, data, onlySummary, null, null);
        }
    }
}
