/*
 * One scanned host's result; MacAddress and Hostname start empty until later steps fill them.
 */
namespace NetworkAssessment.OpenPorts.Models
{
    public class OpenPortsData
    {
        public string Ip { get; set; }
        public string ApplianceId { get; set; }
        public string MacAddress { get; set; } = string.Empty;
        public string DetectedDate { get; set; }
        public string Hostname { get; set; } = string.Empty;

        public OpenPort OpenPorts { get; set; }
    }
}
