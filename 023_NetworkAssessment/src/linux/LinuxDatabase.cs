namespace NetworkAssessment.linux
{
    /// <summary>A database server found on a Linux computer.</summary>
    public class LinuxDatabase
    {
        public string DatabaseName { get; set; }
        public string Version { get; set; }
        public bool IsActive { get; set; }
        public string ComputerName { get; set; }
        public string IpAddress { get; set; }
    }
}
