namespace NetworkAssessment.linux
{
    /// <summary>A mail server found on a Linux computer.</summary>
    public class LinuxMailServer
    {
        public string MailServerName { get; set; }
        public bool IsActive { get; set; }
        public string ComputerName { get; set; }
        public string IpAddress { get; set; }
    }
}
