using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>Orders network devices by the IP address of their scan record, numerically.</summary>
    public class NetworkDeviceComparerByIp : IComparer<NetworkDevice>
    {
        public int Compare(NetworkDevice x, NetworkDevice y)
        {
            return string.Compare(NetworkAssessmentModel.MakeSortableIp(x.scanRecord.Ip), NetworkAssessmentModel.MakeSortableIp(y.scanRecord.Ip), System.StringComparison.Ordinal);
        }
    }
}
