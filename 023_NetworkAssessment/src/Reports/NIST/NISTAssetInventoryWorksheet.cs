using ComplianceMonitor.Core;
using MindFusion.Diagramming;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkDetective.Model;
using NetworkSurveyModerniser.Conversion;
using NetworkSurveyModerniser.Output;
using NetworkSurveyModerniser.Parsers;
using NetworkSurveyModerniser.Parsers.AD;
using NetworkSurveyModerniser.Parsers.HYPERV;
using NetworkSurveyModerniser.Parsers.NetworkConfiguration;
using NetworkSurveyModerniser.Parsers.NIST;
using NetworkSurveyModerniser.Parsers.Office365;
using NetworkSurveyModerniser.Parsers.Printer;
using NetworkSurveyModerniser.Parsers.SecurityPolicy;
using NetworkSurveyModerniser.Parsers.Server;
using NetworkSurveyModerniser.Parsers.VMWARE;
using NetworkSurveyModerniser.SchemaInstance;
using NetworkSurveyModerniser.SchemaModel.AD;
using NetworkSurveyModerniser.SchemaModel.AD.IPI;
using NetworkSurveyModerniser.SchemaModel.HYPERV;
using NetworkSurveyModerniser.SchemaModel.Microsoft365;
using NetworkSurveyModerniser.SchemaModel.NetworkConfiguration;
using NetworkSurveyModerniser.SchemaModel.NIST;
using NetworkSurveyModerniser.SchemaModel.Printer;
using NetworkSurveyModerniser.SchemaModel.SecurityPolicy;
using NetworkSurveyModerniser.SchemaModel.Server;
using NetworkSurveyModerniser.SchemaModel.VMWARE;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// Produces the asset inventory worksheet as spreadsheet bytes through the shared
    /// survey-results Excel generator.
    /// </summary>
    public class NISTAssetInventoryWorksheet
    {

        /// <summary>
        /// This method mutates its input: it sets data.ShowSectionNumbers to true on the passed
        /// survey, and later use of that object sees the change.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream memStream = new MemoryStream();
            data.ShowSectionNumbers = true;

            // The last argument is the same true flag the other NIST worksheets pass. The memory
            // stream is never disposed, but ToArray still returns the full contents.
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memStream, data, true);

            //Return memStream
            return memStream.ToArray();
        }
    }
}
