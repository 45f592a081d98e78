/*
 * Builds a technical assessment report entirely in memory and returns it as a byte array. Each
 * call creates its own variables object holding the optional custom template and the full detail
 * category name. That object, the scan data, the surveys and the style are passed to
 * GenerateAssessmentDocument together with a MemoryStream, whose contents are then returned.
 */
using System.IO;
using System.Drawing;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Charts;
using Independentsoft.Office.Spreadsheet.Charts;
using Independentsoft.Office.Spreadsheet;
using Microsoft.Win32;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Customization;
using Point = System.Drawing.Point;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Openvas;
using System.Windows.Forms;
using NetworkAssessment.style;
using FileInfo = System.IO.FileInfo;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        public const string category = "Technical Assessment";
        public const string NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Full Detail Report";
        public const string CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Cyber Risk Full Detail Report";

        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, OpenVasBuilder openVasBuilder, Survey.Model.Survey userIdentificationWorksheet, string[] savedServices, Survey.Model.Survey applicationInventorySurvey, Survey.Model.Survey assetInventorySurvey, Survey.Model.Survey userAccessSurvey, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // Created per call, so the template and category settings are not shared between
            // reports.
            NetworkLargeFullDetail2Variables nfdv = new NetworkLargeFullDetail2Variables();
            nfdv.customReportTemplate = passedCustomReportTemplate;

            // Every report built here labels affected text with the network category, not the
            // cyber risk one.
            nfdv.affectedTextCategory = NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME;

            MemoryStream ms = new MemoryStream();

            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, pcm, data, openVasBuilder, userIdentificationWorksheet, ms, savedServices, nfdv, applicationInventorySurvey, assetInventorySurvey, userAccessSurvey);


            // ToArray copies all bytes written, whatever the stream's position, and still works if
            // the stream was closed.
            return ms.ToArray();
        }
    }
}
