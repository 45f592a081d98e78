namespace NetworkDetectiveHelper.RSOP
{
    /// <summary>A local or domain account that has a profile on the computer.</summary>
    public class RsopAccountData
    {
        public string sid = "";
        public string sidType = "";
        public string name = "";
        public string domain = "";
        public string localAccount = "";
    }
}
