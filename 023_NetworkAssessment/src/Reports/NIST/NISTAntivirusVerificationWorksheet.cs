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
    /// Produces the worksheet as a spreadsheet in memory from the survey data, using the same table
    /// generator as the application and asset inventory worksheets.
    /// </summary>
    public class NISTAntivirusVerificationWorksheet
    {

        /// <summary>
        /// This method mutates its input: it sets data.ShowSectionNumbers to true and leaves it
        /// that way after returning. Unlike the two sibling worksheets, it is an instance method.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
        {
            MemoryStream memStream = new MemoryStream();
            data.ShowSectionNumbers = true;

            // The trailing true is the same flag value the sibling worksheets pass. ToArray copies
            // the buffer without the stream being rewound or closed.
            SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, memStream, data, true);

            //Return memStream
            return memStream.ToArray();
        }
    }
}
