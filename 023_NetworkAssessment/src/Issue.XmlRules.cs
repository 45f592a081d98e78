using NetworkAssessment.Openvas;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// The network rules of the XML-era scan (NetworkAssessmentModel), the optional external vulnerability scan and
        /// the OpenVAS 5 scans: an issue is present when the figure its finding sentence (GetIssueRuns) reports is
        /// above zero. In demo mode every issue is present. Types without a figure of their own return false.
        /// </summary>
        public static bool HasIssue(IssueType issueType, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            if (DEMO_MODE) return true;
            switch (issueType)
            {
                case IssueType.InactiveUsers:
                    return data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount() > 0;
                case IssueType.InactiveComputers:
                    return data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount() > 0;
                case IssueType.DomainControllers:
                    return data.GetOfflineDcCount() > 0;
                case IssueType.PasswordStrength:
                    return data.GetSecurityPotentialRiskCount() + data.GetSecuritySevereRiskCount() > 0;
                case IssueType.PasswordPolicies:
                    int neverExpire = 0;
                    data.GetPasswordPolicyPctSetToNeverExpire(ref neverExpire);
                    return neverExpire > 0;
                case IssueType.ListeningPorts:
                    return data.GetInsecurePortCount() > 0;
                case IssueType.OperatingSystemSupport:
                    int supported = 0, extendedSupport = 0, unsupported = 0;
                    data.GetOsSupportedCounts(ref supported, ref extendedSupport, ref unsupported);
                    return extendedSupport > 0 || unsupported > 0;
                case IssueType.MissingPatches:
                    return data.GetComputerCountMissingCriticalPatches() > 0;
                case IssueType.EndpointSecurity:
                    bool installed = false, updated = false;
                    int unprotected = 0;
                    data.GetEndpointSecurityValues(ref installed, ref updated, ref unprotected);
                    return unprotected > 0;
                case IssueType.ExternalVulnerabilities:
                    if (vulnData != null && vulnData.HostList.Count > 0 && vulnData.ScanDetails.securityHoles + vulnData.ScanDetails.securityWarnings > 0)
                        return true;
                    if (scans != null)
                        foreach (OpenVas5Scan scan in scans)
                            if (scan.resultHigh + scan.resultMedium > 0) return true;
                    return false;
                default:
                    return false;
            }
        }
    }
}
