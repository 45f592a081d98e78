/*
 * Builds a full detail report as an in-memory byte array. It maps the requested report category to
 * the category text stored in a NetworkLargeFullDetail2 variables holder and attaches any custom
 * template. It then passes these, the assessment inputs and a fresh MemoryStream to
 * GenerateAssessmentDocument, and returns the stream's contents.
 */
using System;
using System.Data.SQLite;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using NetworkAssessment.Openvas;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Utility;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkLargeFullDetail {
        /// <summary>
        /// The category, both report names and the default category constant all hold the same
        /// text, so the plain and cyber risk report names cannot be told apart by value.
        /// </summary>
        public const string category = "Full Detail Report";
        private const string NETWORK_FULL_DETAIL_REPORT_NAME = "Full Detail Report";
        private const string CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_NAME = "Full Detail Report";
        public const string NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Full Detail Report";
        public const string CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Cyber Risk Full Detail Report";
        public const string NIST_FULL_DETAIL_REPORT_CATEGORY_NAME = "NIST CSF Full Detail Report";

        private const int SPLIT_TABLE_AT_ROW_COUNT = 1000;
        
        public static byte[] GenerateAssessmentDocumentBytes(
            Issue.ReportParameterCollection reportParameterCollection,
            ReportTheme theme,
            IReportStyle reportStyle,
            PageChunkManager pcm,
            AssessmentData data,
            OpenVasBuilder openVasBuilder,
            Survey.Model.Survey userIdentificationWorksheet,
            String[] savedServices,
            string passedReportCategoryName = NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME,
            CustomReportTemplate passedCustomReportTemplate = null
            ) 
        {
            NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables nlfdVars = new NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables();
            // A null template, which is the default, is stored unchanged.
            nlfdVars.customReportTemplate = passedCustomReportTemplate;

            //check report name to pass it into the save routine
            if (passedReportCategoryName.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
            {
                nlfdVars.affectedTextCategory = CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME;
            } else if (passedReportCategoryName.Equals(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME))
            {
                nlfdVars.affectedTextCategory = NIST_FULL_DETAIL_REPORT_CATEGORY_NAME;
            }
            else
            {
                nlfdVars.affectedTextCategory = NETWORK_FULL_DETAIL_REPORT_NAME;
            }

            // GenerateAssessmentDocument receives this stream as its output target.
            MemoryStream ms = new MemoryStream();

            NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail.GenerateAssessmentDocument
                (theme, reportStyle, pcm, data, openVasBuilder, userIdentificationWorksheet, ms,
                savedServices, nlfdVars, reportParameterCollection);

            // ToArray copies the stream's entire contents whatever its current position, so the
            // returned bytes are everything written during the call above.
            return ms.ToArray();
        }
    }
}
