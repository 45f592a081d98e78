using NetworkAssessment.Exchange2.Data;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports.Data.Services.Interfaces
{
    public interface IExchangeAssessmentParserService
    {
        ExchangeAssessment2 ParseEdf(byte[] inBytes);
    }
}
