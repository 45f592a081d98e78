namespace NetworkAssessment.linux
{
    /// <summary>A line of a Linux computer's login history (last).</summary>
    public class LinuxLastLogin
    {
        public string user = "";
        public string tty = "";
        public string loginFrom = "";
        public string date = "";
        public string time = "";
    }
}
