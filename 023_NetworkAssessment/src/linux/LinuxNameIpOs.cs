namespace NetworkAssessment.linux
{
    /// <summary>A Linux computer's name, first IPv4 address and best operating-system text.</summary>
    public class LinuxNameIpOs
    {
        public string Name { get; set; }
        public string Ip { get; set; }
        public string Os { get; set; }
        public int Id { get; set; }

        public LinuxNameIpOs(string name, string ip, string os, int id)
        {
            Name = name;
            Ip = ip;
            Os = os;
            Id = id;
        }
    }
}
