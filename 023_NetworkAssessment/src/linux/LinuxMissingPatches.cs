using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.linux
{
    /// <summary>Missing-update counts of one Linux computer, by the score LinuxCompPkgPatchData gives each pending package.</summary>
    public class LinuxComputerPatchInfo
    {
        public int ComputerId { get; set; }
        public int DomainId { get; set; }
        public string ComputerName { get; set; }
        public string IPAddress { get; set; }
        public string OperatingSystem { get; set; }
        public bool HasPatchData { get; set; }
        public int MissingCriticalSecurity { get; set; }
        public int MissingImportantPatches { get; set; }
        public int MissingOtherPatches { get; set; }

        public int GetMissingTotalPatches()
        {
            return MissingCriticalSecurity + MissingImportantPatches + MissingOtherPatches;
        }
    }

    /// <summary>
    /// Missing updates of every Linux computer of one domain, with the domain totals. A computer
    /// has patch data when its packages or pending updates were collected.
    /// </summary>
    public class LinuxMissingPatches
    {
        public Dictionary<int, LinuxComputerPatchInfo> ComputerIdsAndLinuxComputerPatchInfosDict { get; } = new Dictionary<int, LinuxComputerPatchInfo>();
        public int DomainMissingCriticalSecurityUpdates { get; private set; }
        public int DomainMissingImportantPatches { get; private set; }
        public int DomainMissingOtherPatches { get; private set; }

        public LinuxMissingPatches(AssessmentData ad, int domainId)
        {
            List<int> idsWithPackages = ad.GetLinuxComputerIdsWithLinuxPackagesForDomain(domainId);
            foreach (LinuxNameIpOs computer in ad.GetLinuxComputerIdsAndNameIpOsDictForDomain(domainId).Values)
            {
                var info = new LinuxComputerPatchInfo
                {
                    ComputerId = computer.Id,
                    DomainId = domainId,
                    ComputerName = computer.Name,
                    IPAddress = computer.Ip,
                    OperatingSystem = computer.Os,
                    HasPatchData = idsWithPackages.Contains(computer.Id)
                };
                foreach (LinuxCompPkgPatchData patchData in ad.GetLinuxPatches(computer.Id))
                {
                    info.HasPatchData = true;
                    foreach (MbsaIssue issue in patchData.issues)
                    {
                        if (issue.Score == LinuxCompPkgPatchData.FAILED_CRITICAL_SECURITY)
                            info.MissingCriticalSecurity++;
                        else if (issue.Score == LinuxCompPkgPatchData.FAILED_CRITICAL)
                            info.MissingImportantPatches++;
                        else
                            info.MissingOtherPatches++;
                    }
                }
                DomainMissingCriticalSecurityUpdates += info.MissingCriticalSecurity;
                DomainMissingImportantPatches += info.MissingImportantPatches;
                DomainMissingOtherPatches += info.MissingOtherPatches;
                ComputerIdsAndLinuxComputerPatchInfosDict[computer.Id] = info;
            }
        }
    }
}
