/*
 * Adds two public nested enums to the partial MicrosoftCloudReportHelperNA class:
 * OneDriveChartType, with members for total files, active files and storage use, and
 * ApplicationInfoUrlType, with one member per kind of application URL, from logo to terms of
 * service.
 */
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.style;
using NetworkAssessment.Util;

using System.Windows.Forms;


#region
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {

        public enum OneDriveChartType
        {
            TotalFiles,
            ActiveFiles,
            StorageUse
        }

        public enum ApplicationInfoUrlType
        {
            LogoUrl,
            MarketingUrl,
            PrivacyStatementUrl,
            SupportUrl,
            TermsOfServiceUrl
        }

    }
}
#endregion
