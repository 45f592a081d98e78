/*
 * Builds a survey-results Excel workbook in memory and returns it as a byte array. It turns on
 * ShowSectionNumbers on the passed survey, then hands the style, stream and survey to
 * SurveyResults.GenerateSurveyResultsExcelInformTables.
 */
using MindFusion.Common.WinForms;
using MindFusion.Drawing;

using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Charts;
using Independentsoft.Office.Spreadsheet.Drawings;
using MindFusion.Common;
using NetworkAssessment;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
	public class ApplicationInventoryReview
	{
		public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, Survey.Model.Survey data)
		{
			var stream = new MemoryStream();

            data.ShowSectionNumbers = true;

			SurveyResults.GenerateSurveyResultsExcelInformTables(reportStyle, stream, data, true);

			return stream.ToArray();
		}
	}
}
