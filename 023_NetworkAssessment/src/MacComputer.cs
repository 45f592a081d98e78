/*
 * Gathers everything collected for one Mac into a single object. Hardware, software, diagnostics,
 * firewall, last login and DNS settings are single parts. Network interfaces, memory banks,
 * applications and mount points are lists. Every member starts non-null and empty.
 */
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class MacComputer:Diffable
    {
        public MacHardware hardware = new MacHardware();
        public MacSoftware software = new MacSoftware();
        public MacDiagnostics diagnostics = new MacDiagnostics();
        public List<MacNetwork> networkList = new List<MacNetwork>();
        public List<MacMemoryBank> memoryBankList = new List<MacMemoryBank>();
        public MacFirewall firewall = new MacFirewall();
        public List<MacApp> appList = new List<MacApp>();
        public MacLastLogin lastLogin = new MacLastLogin();
        public List<MacMountPoint> mountPointList = new List<MacMountPoint>();
        public MacResolvConf resolvConf = new MacResolvConf();
    }
}
