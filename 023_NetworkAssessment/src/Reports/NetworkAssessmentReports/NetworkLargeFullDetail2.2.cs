/*
 * Builds a full-detail network assessment report and returns it as a byte array.
 * GenerateAssessmentDocumentBytes maps the requested category name to one of three affected-text
 * categories and stores it, with the custom template, in a new NetworkLargeFullDetail2Variables.
 * It then passes that object and a memory stream to GenerateAssessmentDocument and returns what
 * was written. GetRenameNoDomainToOther reads that stored category and returns true only for the
 * plain network category.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.IO;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        public const string category = "Full Detail Report";
        /// <summary>
        /// category, this constant, CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_NAME and
        /// NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME all hold the same text, so an Equals against
        /// any one of them matches the same strings.
        /// </summary>
        private const string NETWORK_FULL_DETAIL_REPORT_NAME = "Full Detail Report";
        private const string CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_NAME = "Full Detail Report";
        public const string NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Full Detail Report";
        public const string CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME = "Cyber Risk Full Detail Report";
        public const string NIST_FULL_DETAIL_REPORT_CATEGORY_NAME = "NIST CSF Full Detail Report";

        public const bool OUTPUT_LINUX_VALUES = true;
        private const int SPLIT_TABLE_AT_ROW_COUNT = 1000;

        public static bool GetRenameNoDomainToOther(NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // A null variables object or an empty category gives false.
            if (networkLargeFullDetail2Variables != null && !String.IsNullOrEmpty(networkLargeFullDetail2Variables.affectedTextCategory))
            {
                // For example, "Full Detail Report" gives true, while "NIST CSF Full Detail
                // Report" gives false.
                return networkLargeFullDetail2Variables.affectedTextCategory.Equals(NETWORK_FULL_DETAIL_REPORT_NAME);
            }

            return false;
        }
        
        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, OpenVasBuilder openVasBuilder, Survey.Model.Survey userIdentificationWorksheet, String[] savedServices, string passedReportCategoryName = NETWORK_FULL_DETAIL_REPORT_NAME, CustomReportTemplate passedCustomReportTemplate = null)
        {
            NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables = new NetworkLargeFullDetail2Variables();
            networkLargeFullDetail2Variables.customReportTemplate = passedCustomReportTemplate;

            // Only exact, case-sensitive matches select the cyber risk or NIST category; any other
            // value, including an unknown name, falls through to the network category.
            if (passedReportCategoryName.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
            {
                networkLargeFullDetail2Variables.affectedTextCategory = CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME;
            }
            else if (passedReportCategoryName.Equals(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME))
            {
                networkLargeFullDetail2Variables.affectedTextCategory = NIST_FULL_DETAIL_REPORT_CATEGORY_NAME;
            }
            else
            {
                networkLargeFullDetail2Variables.affectedTextCategory = NETWORK_FULL_DETAIL_REPORT_NAME;
            }

            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, pcm, data, openVasBuilder, userIdentificationWorksheet, ms, savedServices, networkLargeFullDetail2Variables, reportParameterCollection);
            // ToArray returns the stream's entire contents regardless of its current position.
            return ms.ToArray();
        }
    }
}
