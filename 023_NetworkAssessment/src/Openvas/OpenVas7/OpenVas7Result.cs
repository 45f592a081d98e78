/*
 * One finding's descriptive text, CVSS score and quality-of-detection value. Every string starts
 * empty, cvss starts at 0.0 and qod at -1. A KnownExploitedVulnerability object is created with
 * each instance, so it is never null.
 */
using NetworkAssessment.KnownExploitedVulnerabilities.Models;

namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Result
    {
        public string summary = "";
        public string bids = "";
        public string cves = "";
        public string severity = "";
        public string vulnerabilityInsight = "";
        public string vulnerabilityDetectionMethod = "";
        public string impact = "";
        public string references = "";
        public string solution = "";
        public double cvss = 0.0;
        public string vulnerabilityDetectionResult = "";
        public string productDetectionResult = "";
        public int qod = -1;
        public KnownExploitedVulnerability knownExploitedVulnerability = new KnownExploitedVulnerability();
    }
}
