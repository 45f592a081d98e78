using System.Collections.Generic;
using System.IO;
using NetworkAssessment.OpenPorts.Models;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface IHostNameFinderService
    {
        void SetHostNames(List<OpenPortsData> openPortsDataList, TextReader scanResultTextReader);
    }
}
