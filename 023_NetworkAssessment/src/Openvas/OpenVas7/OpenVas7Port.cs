/*
 * Per-port totals of high, medium, low and log findings, summed by OpenVas7Scan.GetPortList.
 */
namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Port
    {
        public int Port { get; set; }
        public string Description { get; set; }
        public int HighCount { get; set; }
        public int MediumCount { get; set; }
        public int LowCount { get; set; }
        public int LogCount { get; set; }
    }
}
