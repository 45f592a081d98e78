using Xunit;

namespace NetworkAssessment.Tests
{
    // The disk-space issue rule (NetworkIssueType.DiskSpace): up to 5 GB a disk is low at a tenth free or less,
    // above 5 GB only under 0.5 GB free.
    public class DiskSpaceRuleTests
    {
        [Theory]
        [InlineData("4", "0.4", true)]
        [InlineData("4", "0.41", false)]
        [InlineData("500", "0.49", true)]
        [InlineData("500", "0.5", false)]
        public void LowDiskSpaceFollowsTheSizeRule(string totalGb, string freeGb, bool low)
        {
            double total = 0;
            Assert.Equal(low, new Disk { Total = totalGb, Avail = freeGb }.IsLowDiskSpace(ref total));
            Assert.Equal(double.Parse(totalGb), total);
        }
    }
}
