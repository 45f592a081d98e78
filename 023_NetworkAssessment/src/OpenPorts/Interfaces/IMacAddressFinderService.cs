using System.Collections.Generic;
using System.IO;
using NetworkAssessment.OpenPorts.Models;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface IMacAddressFinderService
    {
        void SetMacAddress(List<OpenPortsData> openPortsDataList, string macAddressDataString);
    }
}
