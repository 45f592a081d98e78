namespace NetworkAssessment.linux
{
    /// <summary>A web server service found on a Linux computer.</summary>
    public class LinuxWebServer
    {
        public string ServiceName { get; set; }
        public string Version { get; set; }
        public string Ports { get; set; }
        public bool ProcessRunning { get; set; }
        public bool Serving { get; set; }
    }
}
