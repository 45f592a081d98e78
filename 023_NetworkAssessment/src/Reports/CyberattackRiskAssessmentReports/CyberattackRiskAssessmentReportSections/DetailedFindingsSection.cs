/*
 * Builds the "Detailed Findings" container, which renders only a bookmark; all of its content
 * comes from subsections created in the constructor. Nine categories are checked in a fixed order,
 * and that order becomes the order of the subsections. A category gets a
 * DetailedFindingsSubSection when its severity is High or Medium. For four categories, an
 * infographic section for one specific issue type then follows, when infographics are enabled and
 * that issue is present.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Util.Issues.TELBEVAN;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util.GenericReportObjects;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    class DetailedFindingsSection : CyberattackRiskSection
    {
        public DetailedFindingsSection(ReportParameters reportParameters) : base(reportParameters)
        {
            // The bookmark id set here is the one AddSection writes into the document.
            Info = new SectionInfo
            {
                SectionName = IL8NHelper._getstring(category, "S12", "Detailed Findings"),
                BookmarkId = SurveyResults.GetBookmarkId("DetailedFindings")
            };
            // The list must exist before the AddSubsectionIfApplicable calls below, since they
            // append to it.
            Subsections = new List<CyberattackRiskSection>();

            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.SystemConfiguration, TELBEVANIssueType.UnsupportedOS, 
                (parameters, detail) => new UnsupportedOsSection(parameters, detail));

            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.Application);

            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.EndpointProtection, TELBEVANIssueType.MaliciousFileDownload, 
                (parameters, detail) => new LackMaliciousFileProtectionSection(parameters, detail));
            
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.Patching, TELBEVANIssueType.MissingSecurityPatches, 
                (parameters, details) => new MissingCriticalPatchesSection(parameters, details));
            
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.Encryption);
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.SensitiveData);
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.NetworkVulnerability);
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.UserBehavior);
            AddSubsectionIfApplicable(TELBEVANIssueUtil.Category.ExternalThreat, TELBEVANIssueType.AccountCredentialsPotentiallyCompromised,
                (parameters, detail) => new LeakedCredentialsSection(parameters, detail));
        }

        /// <summary>
        /// Lets each call site choose which infographic section class to construct for its issue.
        /// </summary>
        private delegate LargeIssueDetailSection InfographicDelegate(ReportParameters parameters, TELBEVANIssueDetail issueDetail);

        public override void AddSection(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark(Info.BookmarkId, doc);
        }

        public override Section GetOfficeSection()
        {
            return null;
        }

        /// <summary>
        /// The infographic check does not depend on the category's severity. An infographic can
        /// therefore be added even when its category subsection was skipped, and when both are
        /// added the subsection comes first.
        /// </summary>
        private void AddSubsectionIfApplicable(TELBEVANIssueUtil.Category issueCategory, TELBEVANIssueType infographicIssue, InfographicDelegate infographicDelegate)
        {
            AddSubsectionIfApplicable(issueCategory);
            AddInfographicSubsectionIfApplicable(issueCategory, infographicIssue, infographicDelegate);
         }

        private void AddSubsectionIfApplicable(TELBEVANIssueUtil.Category issueCategory)
        {
            if (CategoryHighOrMediumSeverity(issueCategory))
            {
                Subsections.Add(new DetailedFindingsSubSection(ReportParameters, issueCategory));
            }
        }


        private void AddInfographicSubsectionIfApplicable(TELBEVANIssueUtil.Category issueCategory, 
            TELBEVANIssueType infographicIssue, InfographicDelegate sectionDelegate)
        {
            if (ReportParameters.IncludeInfographics)
            {
                // A null result means the issue is absent, and no infographic section is added.
                TELBEVANIssueDetail issue = ReportParameters.GetIssueIfPresent(issueCategory, infographicIssue);
                if (issue != null)
                {
                    Subsections.Add(sectionDelegate(ReportParameters, issue));
                }
            }
        }
    }
}
