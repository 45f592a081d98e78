/*
 * Renders a survey's external port use worksheet into an in-memory Excel document and returns its
 * bytes.
 */
using System.IO;
using System.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.UKGDPR;

public class UKGDPRExternalPortUseWorksheet
{
    public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
    {
        var stream = new MemoryStream();
        // Turns on section numbering on the passed survey object itself before rendering.
        data.ShowSectionNumbers = true;

        SurveyResults.GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet(reportStyle, stream, data, true);

        return stream.ToArray();
    }
}
