namespace NetworkAssessment
{
    /// <summary>The shares of one computer; Shares holds one share per line.</summary>
    public class NetworkShares
    {
        public string ComputerName { get; set; }
        public string Shares { get; set; }
    }
}
