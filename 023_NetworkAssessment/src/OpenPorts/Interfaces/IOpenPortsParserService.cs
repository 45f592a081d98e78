using System.Collections.Generic;
using System.IO;
using NetworkAssessment.OpenPorts.Models;

namespace NetworkAssessment.OpenPorts.Interfaces
{
    public interface IOpenPortsParserService
    {
        List<OpenPortsData> GetOpenPorts(byte[] scanBytes, string applianceId);
    }
}
