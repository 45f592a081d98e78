/*
 * Groups a report style, three lists of IssueDetail entries and a flag into one object, all as
 * public mutable fields.
 */
using System.Collections.Generic;
using System.Web;
using NetworkAssessment.style;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.UKGDPR
{
    public class DataProtectionImpactAssessmentVariables
    {
        /// <summary>
        /// Neither the style nor the lists are initialised here, so they stay null until a caller
        /// assigns them.
        /// </summary>
        public IReportStyle _reportStyle;
        public List<IssueDetail> UKGDPRIssues;
        public List<IssueDetail> ISO27001Issues;
        public List<IssueDetail> OverallIssues;
        /// <summary>
        /// Starts false unless a caller sets it.
        /// </summary>
        public bool isForSnapshotBrivolorReport = false;
    }
}
