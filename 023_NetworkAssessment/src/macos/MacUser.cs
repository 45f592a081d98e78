/*
 * One local macOS user account on a computer; the last-login and password-set times are kept as
 * text.
 */
namespace NetworkAssessment.macos
{
    public class MacUser
    {
        public int UID;
        public string UserName = "";
        public string RealName = "";
        public bool Enabled;
        public string ShellPath = "";
        public string LastLogin = "";
        public int ComputerId;
        public string PasswordLastSetTime = "";
    }
}
