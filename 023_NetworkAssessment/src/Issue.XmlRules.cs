using NetworkAssessment.Openvas;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// The network rules of the XML-era scan (NetworkAssessmentModel), the optional external vulnerability scan and
        /// the OpenVAS 5 scans: an issue is present when the figure its finding sentence (GetIssueRuns) reports is
        /// above zero. In demo mode every issue is present. Types without a figure of their own have none.
        /// </summary>
        public static bool HasIssue(IssueType issueType, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            if (DEMO_MODE) return true;
            return GetIssueFigure(issueType, data, vulnData, scans) > 0;
        }

        /// <summary>An issue has improved when the figure it reports is lower in the new data than in the old.</summary>
        public static bool HasIssueImproved(IssueType issueType, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans)
        {
            return GetIssueFigure(issueType, newData, newVulnData, newScans) < GetIssueFigure(issueType, oldData, oldVulnData, oldScans);
        }

        private static int GetIssueFigure(IssueType issueType, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            switch (issueType)
            {
                case IssueType.InactiveUsers:
                    return data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
                case IssueType.InactiveComputers:
                    return data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount();
                case IssueType.OrganizationalUnits:
                    return data.GetPopulatedOuCount();
                case IssueType.DomainControllers:
                    return data.GetOfflineDcCount();
                case IssueType.PasswordStrength:
                    return data.GetSecurityPotentialRiskCount() + data.GetSecuritySevereRiskCount();
                case IssueType.PasswordPolicies:
                    int neverExpire = 0;
                    data.GetPasswordPolicyPctSetToNeverExpire(ref neverExpire);
                    return neverExpire;
                case IssueType.ListeningPorts:
                    return data.GetInsecurePortCount();
                case IssueType.OperatingSystemSupport:
                    int supported = 0, extendedSupport = 0, unsupported = 0;
                    data.GetOsSupportedCounts(ref supported, ref extendedSupport, ref unsupported);
                    return extendedSupport + unsupported;
                case IssueType.MissingPatches:
                    return data.GetComputerCountMissingCriticalPatches();
                case IssueType.EndpointSecurity:
                    bool installed = false, updated = false;
                    int unprotected = 0;
                    data.GetEndpointSecurityValues(ref installed, ref updated, ref unprotected);
                    return unprotected;
                case IssueType.ExternalVulnerabilities:
                    int found = 0;
                    if (vulnData != null && vulnData.HostList.Count > 0)
                        found += vulnData.ScanDetails.securityHoles + vulnData.ScanDetails.securityWarnings;
                    if (scans != null)
                        foreach (OpenVas5Scan scan in scans)
                            found += scan.resultHigh + scan.resultMedium;
                    return found;
                default:
                    return 0;
            }
        }
    }
}
