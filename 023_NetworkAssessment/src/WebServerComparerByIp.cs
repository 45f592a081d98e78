using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>Orders web servers by IP address, numerically.</summary>
    public class WebServerComparerByIp : IComparer<WebServer>
    {
        public int Compare(WebServer x, WebServer y)
        {
            return string.Compare(NetworkAssessmentModel.MakeSortableIp(x.IpAddress), NetworkAssessmentModel.MakeSortableIp(y.IpAddress), System.StringComparison.Ordinal);
        }
    }
}
