using System.Collections.Generic;
using System.IO;
using NetworkAssessment.OpenPorts.Models;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface IOpenPortsFinderService
    {
        List<OpenPortsData> GetOpenPortsData(string openPortsDataString, string applianceId);
    }
}
