using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Utility;

namespace NetworkAssessment
{
    /// <summary>
    /// Class that represents the network assessment Issue. The Issue is captured using the issue detail string and a technology.
    /// </summary>
    public partial class Issue
    {
        /// <summary>
        /// Check if there is an issue of interest in the given data.
        /// </summary>
        /// <param name="issueDetail">Issue details to look for.</param>
        /// <param name="data">Mobile Assessment data.</param>
        /// <remarks>Returns true if an issue is found, false otherwise.</remarks>
        public static bool HasIssue(ref MobileIssueDetail issueDetail, MobileAssessmentData data)
        {
            // The null cast picks the overload that takes a PciIssueDetail, so this runs the
            // general issue check with no payment-card compliance detail; issueDetail is passed by
            // ref and may come back changed.
            return HasIssue(ref issueDetail, data, (PciIssueDetail)null);
        }
    }
}
