namespace NetworkAssessment
{
    /// <summary>A host found serving HTTP(S), with its listening ports.</summary>
    public class WebServer
    {
        public string ComputerName { get; set; }
        public string DomainName { get; set; }
        public string IpAddress { get; set; }
        public string ListeningPorts { get; set; }
        public string ServerType { get; set; }
    }
}
