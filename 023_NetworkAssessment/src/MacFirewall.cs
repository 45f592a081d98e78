/*
 * Stores a Mac's firewall mode, logging and stealth mode settings as text.
 */
namespace NetworkAssessment
{
    public class MacFirewall:Diffable
    {
        public string mode = "";
        public string firewallLogging = "";
        public string stealthMode = "";
    }
}
