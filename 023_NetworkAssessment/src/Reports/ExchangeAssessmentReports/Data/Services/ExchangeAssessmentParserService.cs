/*
 * Implements the parser-service interface by handing the bytes straight to
 * ExchangeAssessmentParser2.ParseEdf and returning its result, with no extra checks.
 */
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Data.Services.Interfaces;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports.Data.Services
{
    public class ExchangeAssessmentParserService : IExchangeAssessmentParserService
    {
        public ExchangeAssessment2 ParseEdf(byte[] inBytes)
        {
            return ExchangeAssessmentParser2.ParseEdf(inBytes);
        }
    }
}
