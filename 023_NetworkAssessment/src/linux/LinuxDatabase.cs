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

    /// <summary>Orders by IPv4 address numerically (so 9.0.0.1 comes before 10.0.0.1), then by computer name.</summary>
    public class LinuxDatabaseIpComparer : System.Collections.Generic.IComparer<LinuxDatabase>
    {
        public int Compare(LinuxDatabase x, LinuxDatabase y)
        {
            string[] xOctets = (x.IpAddress ?? "").Split('.');
            string[] yOctets = (y.IpAddress ?? "").Split('.');
            for (int i = 0; i < 4 && i < xOctets.Length && i < yOctets.Length; i++)
            {
                int.TryParse(xOctets[i], out int xOctet);
                int.TryParse(yOctets[i], out int yOctet);
                if (xOctet != yOctet)
                    return xOctet - yOctet;
            }
            return string.Compare(x.ComputerName, y.ComputerName);
        }
    }
}
