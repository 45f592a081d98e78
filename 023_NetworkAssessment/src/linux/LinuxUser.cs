namespace NetworkAssessment.linux
{
    /// <summary>A local account of a Linux computer (/etc/passwd and /etc/shadow).</summary>
    public class LinuxUser
    {
        public int Id { get; set; }
        public int ComputerId { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string Gecos { get; set; }
        public bool Enabled { get; set; }
        public string LastLogin { get; set; }
        public string PasswordLastSetDate { get; set; }
        public string PasswordExpires { get; set; }
        public string AccountExpires { get; set; }
        public int MinDaysBetweenPasswordChange { get; set; }
        public int MaxDaysBetweenPasswordChange { get; set; }
        public int NumDaysWarningBeforePasswordChange { get; set; }
    }
}
