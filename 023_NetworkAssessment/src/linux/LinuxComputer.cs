/*
 * One Linux machine's inventory. Every list and the resolver object are created with the instance,
 * so callers can add entries without null checks.
 */
using System.Collections.Generic;

namespace NetworkAssessment.linux
{
    public class LinuxComputer
    {
        public List<LinuxCpu> cpus = new List<LinuxCpu>();
        public List<LinuxLastLogin> lastLogins = new List<LinuxLastLogin>();
        public List<LinuxMemoryBank> memoryBanks = new List<LinuxMemoryBank>();
        public List<LinuxMountPoint> mountPoints = new List<LinuxMountPoint>();
        public List<LinuxNic> nics = new List<LinuxNic>();
        public List<LinuxPackage> packages = new List<LinuxPackage>();
        public LinuxResolvConf resolvConf = new LinuxResolvConf();
        public List<LinuxFirewall> firewalls = new List<LinuxFirewall>();
    }
}
