namespace NetworkAssessment.linux
{
    /// <summary>A memory slot of a Linux computer (dmidecode).</summary>
    public class LinuxMemoryBank
    {
        public string name = "";
        public string size = "";
        public string speed = "";
        public string form = "";
        public string detail = "";
        public bool available;
    }
}
