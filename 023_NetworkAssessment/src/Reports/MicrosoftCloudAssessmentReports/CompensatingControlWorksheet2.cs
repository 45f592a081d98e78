/*
 * Sets section numbering on the survey and renders it through the shared modern report generator
 * into an in-memory stream, then returns that stream's contents as a byte array.
 */
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Util;
using System;
using System.IO;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

using System.Linq;
using NetworkAssessment.IL8N;

using NetworkAssessment.Reports;

using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using DateTime = System.DateTime;
using Independentsoft.Office.Drawing;


using System.Data.Common;
using static System.Net.Mime.MediaTypeNames;
using System.Runtime;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class CompensatingControlWorksheet2
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream ms = new MemoryStream();

            // This is set on the survey object before rendering, so numbered sections are in
            // effect when the generator reads it.
            data.ShowSectionNumbers = true;

            ReportModernUtil.GenerateSurveyResultsGDPRDocumentReportModernization(theme, reportStyle, ms, data, true, false);

            // ToArray copies whatever the stream holds, whatever the current position.
            return ms.ToArray();
        }
    }
}
