using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.10: the unsupported-OS rule on one computer: an end-of-life Windows is reported with the computer as a
    // line item and the previous report's items carried over as resolved; a supported one is not; an issue code the
    // global overrides ignore is not reported unless the site's overrides keep it.
    public class IssueRuleTests
    {
        private static bool Check(string os, IssueDetail old, Issue.ReportParameterCollection overrides, out NetworkIssueDetail detail)
        {
            var computer = new Computer { Name = "PC1", IpAddresses = "10.0.0.5", osBestValue = os, HasEnabledAccess = true, WmiWorks = true };
            detail = new NetworkIssueDetail { IssueType = Issue.NetworkIssueType.UnsupportedOs };
            return Issue.HasIssue(ref detail, new AssessmentData(), computer, true, old, new string[0], overrides);
        }

        [Fact]
        public void UnsupportedOsRule()
        {
            var old = new NetworkIssueDetail();
            Issue.AddExtraInformation(old, "OLDPC / 10.0.0.9 / Microsoft Windows 7 Professional");

            Assert.True(Check("Microsoft Windows XP Professional", old, null, out NetworkIssueDetail detail));
            Assert.Equal(97, detail.Score);
            Assert.Equal("NetworkIssueType.UnsupportedOs", detail.IssueCodeId);
            Assert.Equal(new[] { "PC1 / 10.0.0.5 / Microsoft Windows XP Professional" }, detail.LineItemsUnresolved);
            Assert.Equal(new[] { "OLDPC / 10.0.0.9 / Microsoft Windows 7 Professional" }, detail.LineItemsResolved);

            Assert.False(Check("Microsoft Windows Server 2019 Standard", null, null, out detail));
            Assert.Equal(0, detail.Score);

            var ignored = new List<string> { "NetworkIssueType.UnsupportedOs=IGNORE" };
            Assert.False(Check("Microsoft Windows XP Professional", null, new Issue.ReportParameterCollection(ignored, new List<string>()), out detail));
            Assert.True(Check("Microsoft Windows XP Professional", null,
                new Issue.ReportParameterCollection(ignored, new List<string> { "NetworkIssueType.UnsupportedOs=KEEP" }), out detail));
        }
    }
}
