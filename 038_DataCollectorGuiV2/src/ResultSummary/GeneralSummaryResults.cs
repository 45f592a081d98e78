using System.Collections.Generic;

namespace DataCollectorGuiV2.ResultSummary
{
    /// <summary>The totals of the last results summary, which its printed pages read.</summary>
    public static class GeneralSummaryResults
    {
        public static List<DomainSummary> domainSummaryList = new List<DomainSummary>();
        public static int nonAdComputers = 0;
        public static int nonAdPrinters = 0;
        public static int serversSql = 0;
        public static int serversWeb = 0;
        public static int serversTime = 0;
        public static int serversExchange = 0;
    }
}
