using System.Collections.Generic;
using System.IO;
using NetworkAssessment.OpenPorts.Models;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface ICollectionDetailService
    {
        void SetOpenPortDetectedDate(List<OpenPortsData> openPortsDataList, string macAddressDataString);
    }
}
